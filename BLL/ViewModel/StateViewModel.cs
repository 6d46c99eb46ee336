/*
 * Pairs a state's numeric ID with its abbreviation and full name.
 */
namespace BLL.ViewModel
{
    public class StateViewModel
    {
        public int StateID { get; set; }

        public string StateAbb { get; set; }

        public string State { get; set; }
    }
}
