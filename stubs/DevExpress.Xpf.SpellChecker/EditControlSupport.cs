// Stand-in for the parts of the DevExpress spell checker that the text-control adapters in DevExpress.Xpf.SpellChecker/Native
// (EditControlAdapters.cs) build on: the adapter interface, the layout and coordinate helpers, and the RichTextBox helper.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using DevExpress.XtraSpellChecker.Parser;

namespace DevExpress.Xpf.SpellChecker.Native
{
    interface IEditControlAdapter
    {
        string Text { get; }
        bool IsReadOnly { get; }
        Position GetFirstVisibleCharacterPosition();
        Position GetLastVisibleCharacterPosition();
        int GetPrevLineStartIndexFromCharacterIndex(int index);
        int GetLineFinishIndexFromCharacterIndex(int index);
        Point GetPointFromCharacterIndex(int index, bool isWordFinishPosition);
        Point GetLineStartPositionFromCharacterIndex(int index);
        Point GetLineFinishPositionFromCharacterIndex(int index);
        bool IsCharactersInSameLine(int firstCharIndex, int secondCharIndex);
        Position GetPositionFromPoint(Point point);
        int GetLinesCount();
    }

    static class ErrorBoxesCalculator
    {
        /// <summary>Compares two screen coordinates, taking those less than a hundredth of a pixel apart as equal.</summary>
        public static int CompareCoordinates(double first, double second)
        {
            return Math.Abs(first - second) < 0.01 ? 0 : first.CompareTo(second);
        }
    }

    /// <summary>Reads the text of a RichTextBox and maps character offsets to text pointers.</summary>
    class AsYouTypeRichTextBoxHelper
    {
        private readonly RichTextBox _editor;

        public AsYouTypeRichTextBoxHelper(RichTextBox editor)
        {
            _editor = editor;
        }

        public string GetText()
        {
            return new TextRange(_editor.Document.ContentStart, _editor.Document.ContentEnd).Text;
        }

        public void Invalidate(bool layout)
        {
            if (layout) _editor.UpdateLayout();
        }

        public int GetOffset(TextPointer start, TextPointer position)
        {
            return new TextRange(start, position).Text.Length;
        }

        public TextPointer GetPointerFromCharacterIndex(TextPointer start, int index, LogicalDirection direction)
        {
            TextPointer pointer = start.GetInsertionPosition(direction);
            while (pointer != null && GetOffset(start, pointer) < index) pointer = pointer.GetNextInsertionPosition(direction);
            return pointer;
        }

        public void CachePosition(TextPointer position, int offset, bool isFirst)
        {
        }
    }
}

namespace DevExpress.Xpf.Core.Native
{
    public static class LayoutHelper
    {
        public static T FindElementByType<T>(FrameworkElement root) where T : FrameworkElement
        {
            if (root is T) return (T)root;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(root); i++)
            {
                var child = VisualTreeHelper.GetChild(root, i) as FrameworkElement;
                T found = child == null ? null : FindElementByType<T>(child);
                if (found != null) return found;
            }
            return null;
        }
    }
}
