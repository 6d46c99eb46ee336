/*
 * Maps a LookupTypeID and LookupID pair to the OldID that the element tables use.
 */
namespace CalculationEngine.Models
{
    public class Lookups
    {
        public int LookupID { get; set; }
        public int LookupTypeID { get; set; }
        public string LookupFieldName { get; set; }
        public string LookupValue1 { get; set; }
        public string LookupValue2 { get; set; }
        public int? zOrder { get; set; }
        public int? OldID { get; set; }
    }
}
