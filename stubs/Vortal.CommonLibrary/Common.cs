// Stands in for the maker's Vortal.CommonLibrary: the application, session and process information.
using System;

namespace Vortal.CommonLibrary.Common
{
    public enum ApplicationNamesEnum
    {
        CMSCore
    }

    public class ApplicationInfo
    {
        public ApplicationNamesEnum ClientApplicationName { get; set; }
        public DateTime ClientApplicationDateTime { get; set; }
    }

    public class SessionInfo
    {
        public string CultureCode { get; set; }
        public string TimeZoneCode { get; set; }
        public string LanguageCode { get; set; }
        public string ResponsibleUser { get; set; }
        public string LoggedCompanyCode { get; set; }
    }

    public class ProcessInfo
    {
    }
}
