/*
 * One row of the commercial element table; GetElementList returns its Element and Percentage when
 * all four IDs match.
 */
namespace CalculationEngine.Models
{
    public class CommercialElementLookup
    {
        public string Element { get; set; }
        public decimal Percentage { get; set; }
        public int StructureUseID { get; set; }
        public int SprinklerID { get; set; }
        public int ConveyanceID { get; set; }
        public int StoryID { get; set; }
    }
}
