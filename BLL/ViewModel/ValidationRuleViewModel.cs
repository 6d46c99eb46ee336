/*
 * One validation entry: the control and field it concerns, a pin colour and message, an object
 * value, and the tab it belongs to.
 */
namespace BLL.ViewModel
{
    public class ValidationRuleViewModel
    {
        public string ControlName { get; set; }

        public string FieldName { get; set; }

        public string PinColor { get; set; }

        public string PinMessage { get; set; }

        public string ObjectValue { get; set; }

        public string TabName { get; set; }

    }
}
