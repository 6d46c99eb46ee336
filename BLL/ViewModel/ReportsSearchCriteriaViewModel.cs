/*
 * Report search criteria as entered: the inspection date and the damage bounds stay strings, and
 * UseInspectionDate and NoPhotos are flags.
 */
namespace BLL.ViewModel
{
    public class ReportsSearchCriteriaViewModel
    {
        public string StructureType { get; set; }

        public string InspectionDate { get; set; }

        public bool UseInspectionDate { get; set; }

        public string SelectField { get; set; }

        public string SearchFor { get; set; }

        public bool NoPhotos { get; set; }

        public string MinDamage { get; set; }

        public string MaxDamage { get; set; }
    }
}
