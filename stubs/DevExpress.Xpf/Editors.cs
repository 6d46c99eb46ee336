// Stand-in for DevExpress WPF Editors (DevExpress.Xpf.Editors): the editors derive from the nearest WPF control and keep
// what the program relies on: EditValue and Text in step, EditValueChanged raised on a change only, a numeric mask that
// takes numbers only, Validate, the ComboBoxEdit's DisplayMember/ValueMember/EditValue/SelectedItem, SelectedIndexChanged
// on every change of the selected item.
using System;
using System.Collections;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors.Settings")]

namespace DevExpress.Xpf.Editors
{
    public enum MaskType { None, Numeric }

    public delegate void EditValueChangedEventHandler(object sender, EditValueChangedEventArgs e);

    public class EditValueChangedEventArgs : RoutedEventArgs
    {
    }

    public delegate void ValidateEventHandler(object sender, ValidationEventArgs e);

    public class ValidationEventArgs : RoutedEventArgs
    {
        public ValidationEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; }
        public object ErrorContent { get; set; }
        public bool IsValid { get; set; } = true;
    }

    public class TextEdit : TextBox
    {
        private bool _syncing;
        private object _editValue;
        private string _text = "";

        public TextEdit()
        {
            TextChanged += (s, e) =>
            {
                if (_syncing) return;
                object value = ParseText(Text);
                if (MaskType == MaskType.Numeric && value is string)
                {
                    // a numeric mask takes no text that is not a number: the text before stands again, the caret where it was
                    int caret = CaretIndex - (Text.Length - _text.Length);
                    ShowText(_text);
                    CaretIndex = Math.Max(0, Math.Min(caret, Text.Length));
                    return;
                }
                _text = Text;
                SetEditValue(value, false);
            };
        }

        public event EditValueChangedEventHandler EditValueChanged;
        public event ValidateEventHandler Validate;

        public MaskType MaskType { get; set; }

        /// <summary>The inner text box the spell checker works on: the editor itself.</summary>
        public TextBox EditCore => this;

        public object EditValue
        {
            get { return _editValue; }
            set { SetEditValue(value, true); }
        }

        private object ParseText(string text)
        {
            if (string.IsNullOrEmpty(text)) return null;
            decimal number;
            if (MaskType == MaskType.Numeric && decimal.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out number)) return number;
            return text;
        }

        private void SetEditValue(object value, bool updateText)
        {
            object old = _editValue;
            _editValue = value is string && (string)value == "" ? null : value;
            string text = value == null ? "" : Convert.ToString(value, CultureInfo.CurrentCulture);
            if (updateText && !Says(text, value))
            {
                ShowText(text);
                CaretIndex = Text.Length;
            }
            if (!Equals(old, _editValue)) EditValueChanged?.Invoke(this, new EditValueChangedEventArgs());
        }

        /// <summary>Whether the text already says the value: its text, or, for a value that is not text, the same number.</summary>
        private bool Says(string text, object value)
        {
            decimal typed, number;
            return text == Text || (!(value is string) && decimal.TryParse(Text, NumberStyles.Any, CultureInfo.CurrentCulture, out typed)
                && decimal.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out number) && typed == number);
        }

        private void ShowText(string text)
        {
            _syncing = true;
            Text = text;
            _text = text;
            _syncing = false;
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            if (Validate == null) return;
            // A failed validation shows as DevExpress does: a red border and the error as the tool tip.
            var args = new ValidationEventArgs(EditValue);
            Validate(this, args);
            ClearValue(BorderBrushProperty);
            ToolTip = null;
            if (!args.IsValid)
            {
                BorderBrush = Brushes.Red;
                ToolTip = args.ErrorContent;
            }
        }
    }

    public class ComboBoxEdit : ComboBox
    {
        public ComboBoxEdit()
        {
            Items = new ListItemCollection(this);
        }

        public event RoutedEventHandler SelectedIndexChanged;

        public new ListItemCollection Items { get; }

        public string DisplayMember
        {
            get { return DisplayMemberPath; }
            set { DisplayMemberPath = value; }
        }

        public string ValueMember
        {
            get { return SelectedValuePath; }
            set { SelectedValuePath = value; }
        }

        public bool IsTextEditable
        {
            get { return IsEditable; }
            set { IsEditable = value; }
        }

        public object SelectedItemValue => SelectedItem;

        /// <summary>The selected item; with a ValueMember, an item given selects the list's item of the same value.</summary>
        public new object SelectedItem
        {
            get { return base.SelectedItem; }
            set
            {
                if (string.IsNullOrEmpty(ValueMember) || value == null) base.SelectedItem = value;
                else SelectedValue = value.GetType().GetProperty(ValueMember)?.GetValue(value, null);
            }
        }

        /// <summary>The ValueMember value of the selected item (the item itself without a ValueMember); setting it selects that item.</summary>
        public object EditValue
        {
            get { return string.IsNullOrEmpty(ValueMember) ? SelectedItem : SelectedValue; }
            set
            {
                if (string.IsNullOrEmpty(ValueMember)) SelectedItem = value;
                else SelectedValue = value;
            }
        }

        /// <summary>The display text of the selected item; setting it selects the item with that text.</summary>
        public new string Text
        {
            get { return SelectedItem == null ? "" : DisplayText(SelectedItem); }
            set
            {
                int index = -1;
                for (int i = 0; i < base.Items.Count; i++)
                {
                    if (DisplayText(base.Items[i]) == value) { index = i; break; }
                }
                SelectedIndex = index;
            }
        }

        private string DisplayText(object item)
        {
            if (item == null) return "";
            if (string.IsNullOrEmpty(DisplayMemberPath)) return item.ToString();
            var property = item.GetType().GetProperty(DisplayMemberPath);
            return Convert.ToString(property == null ? item : property.GetValue(item, null));
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (SelectedItem == null) return;
            SelectedIndexChanged?.Invoke(this, new RoutedEventArgs(SelectionChangedEvent, this));
        }

        /// <summary>The ComboBoxEdit's item list: strings (or any items) added in code.</summary>
        public class ListItemCollection
        {
            private readonly ComboBoxEdit _owner;

            internal ListItemCollection(ComboBoxEdit owner)
            {
                _owner = owner;
            }

            public void Clear()
            {
                _owner.ItemsSource = null;
                ((ComboBox)_owner).Items.Clear();
            }

            public void AddRange(IEnumerable items)
            {
                _owner.ItemsSource = null;
                foreach (object item in items) ((ComboBox)_owner).Items.Add(item);
            }
        }
    }

    public class CheckEdit : CheckBox
    {
    }

    public class ListBoxRadioButton : RadioButton
    {
    }

    public class DateEdit : DatePicker
    {
        public event EditValueChangedEventHandler EditValueChanged;

        public DateEdit()
        {
            SelectedDateChanged += (s, e) => EditValueChanged?.Invoke(this, new EditValueChangedEventArgs());
        }

        public DateTime DateTime
        {
            get { return SelectedDate ?? DateTime.MinValue; }
            set { SelectedDate = value == DateTime.MinValue ? (DateTime?)null : value; }
        }

        /// <summary>The selected date (null when none); a date or a date's text selects it.</summary>
        public object EditValue
        {
            get { return SelectedDate; }
            set
            {
                DateTime date;
                if (value is DateTime) SelectedDate = (DateTime)value;
                else if (value != null && DateTime.TryParse(value.ToString(), CultureInfo.CurrentCulture, DateTimeStyles.None, out date)) SelectedDate = date;
                else SelectedDate = null;
            }
        }

        /// <summary>The text selected in the editor's text box.</summary>
        public string SelectedText => (GetTemplateChild("PART_TextBox") as TextBox)?.SelectedText ?? "";
    }
}

namespace DevExpress.Xpf.Editors.Settings
{
    /// <summary>Makes a grid column show and edit its value with a check box.</summary>
    public class CheckEditSettings
    {
    }
}
