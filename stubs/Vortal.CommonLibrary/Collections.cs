// Stands in for the maker's Vortal.CommonLibrary: its entity list.
using System.Collections.Generic;

namespace Vortal.CommonLibrary.Collections
{
    public class EntityList<T> : List<T>
    {
    }
}
