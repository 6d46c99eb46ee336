/*
 * Holds search and sort options as plain strings, including FromDate, ToDate, MinDamage and
 * MaxDamage, so parsing and validation fall to whoever reads them. ProprtiesOnly is the only typed
 * flag.
 */
namespace BLL.ViewModel
{
    public class SearchCriteriaViewModel
    {
        public string StructureType { get; set; }

        public string CustomField { get; set; }

        public string SortValue { get; set; }

        public string FromDate { get; set; }

        public string ToDate { get; set; }

        public string SelectField { get; set; }

        public string SortOrder { get; set; }

        public string SearchFor { get; set; }

        public bool ProprtiesOnly { get; set; }

        public string MinDamage { get; set; }

        public string MaxDamage { get; set; }

    }
}
