/*
 * One row of the residential element table; GetElementList returns its Element and Percentage when
 * all seven ID fields equal the converted selection IDs.
 */
namespace CalculationEngine.Models
{
    public class ResedentialElementLookup
    {
        public string Element { get; set; }
        public decimal Percentage { get; set; }
        public int ResidenceID { get; set; }
        public int FoundationID { get; set; }
        public int SuperstructureID { get; set; }
        public int RoofCoveringID { get; set; }
        public int ExteriorFinishID { get; set; }
        public int HvacID { get; set; }
        public int StoryID { get; set; }
    }
}
