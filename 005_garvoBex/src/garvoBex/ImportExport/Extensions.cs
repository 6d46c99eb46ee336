using System.Collections.Generic;
using System.Linq;

namespace garvoBex.ImportExport
{
    public static class extensions
    {
        //USE THIS LIKE foreach (var u in users.OrEmptyIfNull())
        public static IEnumerable<T> OrEmptyIfNull<T>(this IEnumerable<T> source)
        {
            return source ?? Enumerable.Empty<T>();
        }
    }
}
