using System.Collections.Generic;
using System.Linq;

namespace garvoBex.ImportExport
{
    public static class Extensions
    {
        //USE THIS LIKE foreach (var u in users.OrEmptyIfNull())
        public static IEnumerable<T> OrEmptyIfNull<T>(this IEnumerable<T> source)
        {
            // A null source yields an empty sequence, so a foreach over it runs zero times instead
            // of throwing.
            return source ?? Enumerable.Empty<T>();
        }

        // the import reads percentages such as "45.5": a decimal counts as numeric
        public static bool IsNumeric(this string value)
        {
            return VisualTools.Utilities.IsDecimal(value);
        }

        /// <summary>
        /// Same test as IsNumeric, so "12" and "45.5" pass both.
        /// </summary>
        public static bool IsDecimal(this string value)
        {
            return VisualTools.Utilities.IsDecimal(value);
        }
    }
}
