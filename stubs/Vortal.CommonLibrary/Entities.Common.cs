// Stands in for the maker's Vortal.CommonLibrary: a list of entity ids.
using System.Collections.Generic;

namespace Vortal.CommonLibrary.Entities.Common
{
    public class EntityIdListDataRecord : List<long>
    {
    }
}
