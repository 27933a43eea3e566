// Stands in for the maker's Vortal.CommonLibrary: a plain business-transaction context that holds nothing.
using System;
using Vortal.CommonLibrary.Common;

namespace Vortal.CommonLibrary.BusinessTransactions
{
    public class BusinessTransaction : IDisposable
    {
        public BusinessTransaction(string transactionName, ApplicationInfo applicationInfo, SessionInfo sessionInfo, ProcessInfo processInfo, bool isReadOnly)
        {
        }

        public bool ShouldCreateLog { get; set; }

        public void Dispose()
        {
        }
    }
}
