/*
 * Gives the spell checker one IEditControlAdapter view of text, selection and on-screen geometry
 * over a WPF TextBox, a DevExpress TextEdit and a RichTextBox. The checker asks for the first and
 * last visible character indices, line start and finish indices, and points for drawing error
 * boxes, and each adapter answers from its control's layout API. TextEditAdapter holds no geometry
 * logic of its own: it forwards to a TextBoxAdapter over the TextEdit's inner TextBox and
 * translates points between the two controls' coordinate spaces. RichTextBoxAdapter counts
 * characters through AsYouTypeRichTextBoxHelper rather than raw TextPointer symbol offsets, so raw
 * offsets go through ConvertToInnerPosition, and TextPosition records whether such conversion is
 * still needed.
 */
using System;
using System.Windows.Controls;
using DevExpress.Xpf.Core.Native;
using DevExpress.XtraSpellChecker.Parser;
using System.Windows;
using System.Windows.Threading;
using DevExpress.Xpf.Editors;
using System.Windows.Documents;
namespace DevExpress.Xpf.SpellChecker.Native {
	/// <summary>
	/// A character offset paired with a flag, exposed as NeedConvert, saying whether
	/// ConvertToInnerPosition must still map it. The one-argument constructor and Zero both set the
	/// flag to true.
	/// </summary>
	struct TextPosition {
		public static readonly TextPosition Zero = new TextPosition(0, true);
		int value;
		bool canConvert;
		public TextPosition(int value)
			: this(value, true) {
		}
		public TextPosition(int value, bool canConvert) {
			this.value = value;
			this.canConvert = canConvert;
		}
		public int Value { get { return value; } }
		public bool NeedConvert { get { return canConvert; } }
	}
	/// <summary>
	/// Base defaults suit controls whose offsets index Text directly: GetOriginalText returns Text,
	/// ConvertToInnerPosition returns the value unchanged, and only offset 0 counts as the text
	/// start.
	/// </summary>
	abstract class EditControlAdapterBase : IEditControlAdapter {
		readonly Control editor;
		protected EditControlAdapterBase(Control editor) {
			this.editor = editor;
		}
		public Dispatcher Dispatcher { get { return Editor.Dispatcher; } }
		internal Control Editor { get { return editor; } }
		public virtual string GetOriginalText() {
			return Text;
		}
		public virtual int ConvertToInnerPosition(TextPosition position) {
			return position.Value;
		}
		public virtual bool IsTextStartPosition(int position) {
			return position == 0;
		}
		/// <summary>
		/// Looks up the editor's ScrollViewer and returns the system horizontal scroll bar height
		/// while that bar is visible, else 0. The last-visible-line searches subtract it so a line
		/// hidden under the bar is not treated as visible.
		/// </summary>
		protected double GetHorizontalScrollBarHeight() {
			var scrollViewer = LayoutHelper.FindElementByType<ScrollViewer>(Editor);
			return scrollViewer.ComputedHorizontalScrollBarVisibility == Visibility.Visible ? SystemParameters.HorizontalScrollBarHeight : 0;
		}
		#region IEditControlAdapter Members
		public abstract string Text { get; }
		public abstract bool IsReadOnly { get; set; }
		public abstract int SelectionStart { get; }
		public abstract int SelectionLength { get; }
		public abstract Position GetFirstVisibleCharacterPosition();
		public abstract Position GetLastVisibleCharacterPosition();
		public abstract int GetPrevLineStartIndexFromCharacterIndex(int index);
		public abstract int GetLineFinishIndexFromCharacterIndex(int index);
		public abstract Point GetPointFromCharacterIndex(int index, bool isWordFinishPosition);
		public abstract Point GetLineStartPositionFromCharacterIndex(int index);
		public abstract Point GetLineFinishPositionFromCharacterIndex(int index);
		public abstract bool IsCharactersInSameLine(int firstCharIndex, int secondCharIndex);
		public abstract Position GetPositionFromPoint(Point point);
		public abstract int GetLinesCount();
		#endregion
	}
	class TextBoxAdapter : EditControlAdapterBase {
		internal TextBox Editor { get { return base.Editor as TextBox; } }
		public TextBoxAdapter(TextBox editor)
			: base(editor) {
		}
		public override string Text { get { return Editor.Text; } }
		public override bool IsReadOnly {
			get { return Editor.IsReadOnly; }
			set { Editor.IsReadOnly = value; }
		}
		public override int SelectionStart { get { return Editor.SelectionStart; } }
		public override int SelectionLength { get { return Editor.SelectionLength; } }
		int GetLineStartIndex(int index) {
			int lineIndex = Editor.GetLineIndexFromCharacterIndex(index);
			return Editor.GetCharacterIndexFromLineIndex(lineIndex);
		}
		int GetLineFinishIndex(int characterIndex) {
			int lineIndex = Editor.GetLineIndexFromCharacterIndex(characterIndex);
			int lineStartIndex = Editor.GetCharacterIndexFromLineIndex(lineIndex);
			int lineLength = Editor.GetLineLength(lineIndex);
			int lineFinishIndex = lineStartIndex + lineLength - 1;
			string line = Text.Substring(lineStartIndex, lineFinishIndex - lineStartIndex + 1);
			if(line.Contains(Environment.NewLine))
				lineFinishIndex -= Environment.NewLine.Length;
			return lineFinishIndex;
		}
		/// <summary>
		/// UpdateLayout comes first so line indices and rectangles reflect the current text and
		/// scroll offset. It returns null for empty text, for an out-of-range first visible line,
		/// or when that line's bottom lies below the content area. Layout exceptions are rethrown
		/// as InvalidOperationException carrying the editor's layout state.
		/// </summary>
		public override Position GetFirstVisibleCharacterPosition() {
			Editor.UpdateLayout();
			if(string.IsNullOrEmpty(Text))
				return null;
			int firstVisibleLineIndex = Editor.GetFirstVisibleLineIndex();
			if(firstVisibleLineIndex < 0 || firstVisibleLineIndex >= Editor.LineCount)
				return null;
			Position position;
			try {
				int characterIndexFromLine = Editor.GetCharacterIndexFromLineIndex(firstVisibleLineIndex);
				Rect lineBounds = Editor.GetRectFromCharacterIndex(characterIndexFromLine);
				if(ErrorBoxesCalculator.CompareCoordinates(lineBounds.Bottom, Editor.ActualHeight - Editor.Padding.Bottom) > 0)
					return null;
				position = new IntPosition(characterIndexFromLine);
			} catch(Exception ex) {
				string message = string.Format("IsArrangeValid={0}, IsMeasureValid={1}, Parent={2}, TemplateParent={3}, IsEnabled={4}, IsInitialized={5}, Visibility={6}, IsVisible={7}",
					Editor.IsArrangeValid,
					Editor.IsMeasureValid,
					Editor.Parent,
					Editor.TemplatedParent,
					Editor.IsEnabled,
					Editor.IsInitialized,
					Editor.Visibility,
					Editor.IsVisible);
				throw new InvalidOperationException(message, ex);
			}
			return position;
		}
		/// <summary>
		/// The result is the last visible line's finish index. When that is the final character of
		/// the text and a letter or digit, it is pushed to Text.Length: for "hello", 4 becomes 5,
		/// so the trailing word is bounded by the end of the text.
		/// </summary>
		public override Position GetLastVisibleCharacterPosition() {
			Editor.UpdateLayout();
			if(string.IsNullOrEmpty(Text))
				return null;
			int characterPosition = GetLastVisibleLineStartIndex();
			if(characterPosition < 0)
				return null;
			int lastVisibleIndex = GetLineFinishIndex(characterPosition);
			if(lastVisibleIndex == Text.Length - 1 && char.IsLetterOrDigit(Text[lastVisibleIndex]))
				lastVisibleIndex = Text.Length;
			return new IntPosition(lastVisibleIndex);
		}
		int GetLastVisibleLineStartIndex() {
			int characterIndex = 0;
			int lineIndex = Editor.GetLastVisibleLineIndex();
			if(lineIndex < 0 || lineIndex >= Editor.LineCount)
				return -1;
			try {
				characterIndex = Editor.GetCharacterIndexFromLineIndex(lineIndex);
				Rect lineRect = Editor.GetRectFromCharacterIndex(characterIndex);
				var scrollBarHeight = GetHorizontalScrollBarHeight();
				while(ErrorBoxesCalculator.CompareCoordinates(lineRect.Bottom, Editor.ActualHeight - Editor.Padding.Bottom - scrollBarHeight) > 0) {
					if(lineIndex < 0)
						return -1;
					characterIndex = Editor.GetCharacterIndexFromLineIndex(lineIndex);
					lineRect = Editor.GetRectFromCharacterIndex(characterIndex);
					lineIndex--;
				}
				return characterIndex;
			} catch(Exception ex) {
				string message = string.Format("IsArrangeValid={0}, IsMeasureValid={1}, Parent={2}, TemplateParent={3}, IsEnabled={4}, IsInitialized={5}, Visibility={6}, IsVisible={7}",
					Editor.IsArrangeValid,
					Editor.IsMeasureValid,
					Editor.Parent,
					Editor.TemplatedParent,
					Editor.IsEnabled,
					Editor.IsInitialized,
					Editor.Visibility,
					Editor.IsVisible);
				throw new InvalidOperationException(message, ex);
			}
		}
		/// <summary>
		/// Math.Abs keeps the probe non-negative on the first line: a line start of 0 gives Abs(-1)
		/// = 1, which lies on the first line, so the result is 0. Otherwise lineStart - 1 is the
		/// last character of the previous line, e.g. a line starting at 8 probes index 7 and
		/// returns the previous line's start.
		/// </summary>
		public override int GetPrevLineStartIndexFromCharacterIndex(int index) {
			Editor.UpdateLayout();
			int lineStartIndex = GetLineStartIndex(index);
			return GetLineStartIndex(Math.Abs(lineStartIndex - 1));
		}
		public override int GetLineFinishIndexFromCharacterIndex(int index) {
			Editor.UpdateLayout();
			return GetLineFinishIndex(index);
		}
		/// <summary>
		/// isWordFinishPosition is not used here; the point is always the bottom-left of the
		/// character's rectangle.
		/// </summary>
		public override Point GetPointFromCharacterIndex(int index, bool isWordFinishPosition) {
			Editor.UpdateLayout();
			return Editor.GetRectFromCharacterIndex(index).BottomLeft;
		}
		public override Point GetLineStartPositionFromCharacterIndex(int index) {
			Editor.UpdateLayout();
			return Editor.GetRectFromCharacterIndex(GetLineStartIndex(index)).BottomLeft;
		}
		/// <summary>
		/// Uses the finish index that excludes the newline, so the bottom-right corner is the right
		/// edge of the last visible glyph.
		/// </summary>
		public override Point GetLineFinishPositionFromCharacterIndex(int index) {
			Editor.UpdateLayout();
			int lineFinish = GetLineFinishIndex(index);
			return Editor.GetRectFromCharacterIndex(lineFinish).BottomRight;
		}
		public override bool IsCharactersInSameLine(int firstCharIndex, int secondCharIndex) {
			return Editor.GetLineIndexFromCharacterIndex(firstCharIndex) == Editor.GetLineIndexFromCharacterIndex(secondCharIndex);
		}
		public override Position GetPositionFromPoint(Point point) {
			return new IntPosition(Editor.GetCharacterIndexFromPoint(point, true));
		}
		/// <summary>
		/// The count is the line index of the last character plus one, and 0 for empty text.
		/// </summary>
		public override int GetLinesCount() {
			if(string.IsNullOrEmpty(Text)) {
				return 0;
			}
			return Editor.GetLineIndexFromCharacterIndex(Text.Length - 1) + 1;
		}
	}
	class TextEditAdapter : EditControlAdapterBase {
		TextEdit Editor { get { return base.Editor as TextEdit; } }
		internal TextBox InnerEditor { get { return Editor.EditCore as TextBox; } }
		IEditControlAdapter innerAdapter;
		/// <summary>
		/// Rebuilds the cached TextBoxAdapter whenever the TextEdit's EditCore is no longer the
		/// TextBox it wraps, so forwarding always reaches the live inner editor.
		/// </summary>
		IEditControlAdapter InnerAdapter {
			get {
				if (((TextBoxAdapter)innerAdapter).Editor != InnerEditor)
					innerAdapter = new TextBoxAdapter(InnerEditor);
				return innerAdapter;
			}
		}
		public TextEditAdapter(TextEdit editor)
			: base(editor) {
			innerAdapter = new TextBoxAdapter(InnerEditor);
		}
		/// <summary>
		/// Null TextEdit text becomes an empty string, so callers can index and measure Text
		/// without a null check.
		/// </summary>
		public override string Text {
			get {
				string text = Editor.Text;
				return text == null ? string.Empty : text;
			}
		}
		public override bool IsReadOnly {
			get { return Editor.IsReadOnly; }
			set { Editor.IsReadOnly = value; }
		}
		public override int SelectionStart {
			get { return Editor.SelectionStart; }
		}
		public override int SelectionLength {
			get { return Editor.SelectionLength; }
		}
		/// <summary>
		/// Throws only for types derived from TextEdit whose EditCore is not a TextBox. An exact
		/// TextEdit passes the check even then.
		/// </summary>
		void CheckCompatibility() {
			Type editorType = Editor.GetType();
			if(editorType != typeof(TextEdit) && ((TextBoxAdapter)InnerAdapter).Editor == null)
				throw new InvalidOperationException("An error occurred while the spelling was being checked. Text operations implemented in the control cause the spelling checker not to function correctly.");
		}
		public override Position GetFirstVisibleCharacterPosition() {
			CheckCompatibility();
			return InnerAdapter.GetFirstVisibleCharacterPosition();
		}
		public override Position GetLastVisibleCharacterPosition() {
			CheckCompatibility();
			return InnerAdapter.GetLastVisibleCharacterPosition();
		}
		public override int GetPrevLineStartIndexFromCharacterIndex(int index) {
			CheckCompatibility();
			return InnerAdapter.GetPrevLineStartIndexFromCharacterIndex(index);
		}
		public override int GetLineFinishIndexFromCharacterIndex(int index) {
			CheckCompatibility();
			return InnerAdapter.GetLineFinishIndexFromCharacterIndex(index);
		}
		/// <summary>
		/// The inner adapter answers in TextBox coordinates; TranslatePoint maps them into the
		/// TextEdit's space. GetPositionFromPoint applies the reverse mapping before hit-testing.
		/// </summary>
		public override Point GetPointFromCharacterIndex(int index, bool isWordFinishPosition) {
			CheckCompatibility();
			return InnerEditor.TranslatePoint(InnerAdapter.GetPointFromCharacterIndex(index, isWordFinishPosition), Editor);
		}
		public override Point GetLineStartPositionFromCharacterIndex(int index) {
			CheckCompatibility();
			return InnerEditor.TranslatePoint(InnerAdapter.GetLineStartPositionFromCharacterIndex(index), Editor);
		}
		public override Point GetLineFinishPositionFromCharacterIndex(int index) {
			CheckCompatibility();
			return InnerEditor.TranslatePoint(InnerAdapter.GetLineFinishPositionFromCharacterIndex(index), Editor);
		}
		public override bool IsCharactersInSameLine(int firstCharIndex, int secondCharIndex) {
			CheckCompatibility();
			return InnerAdapter.IsCharactersInSameLine(firstCharIndex, secondCharIndex);
		}
		public override Position GetPositionFromPoint(Point point) {
			CheckCompatibility();
			return InnerAdapter.GetPositionFromPoint(Editor.TranslatePoint(point, InnerEditor));
		}
		public override int GetLinesCount() {
			CheckCompatibility();
			return InnerAdapter.GetLinesCount();
		}
	}
	/// <summary>
	/// Character offsets here are counted by AsYouTypeRichTextBoxHelper. CreateHelper is virtual
	/// and is called from the constructor, so an override runs before any derived constructor body.
	/// </summary>
	class RichTextBoxAdapter : EditControlAdapterBase {
		AsYouTypeRichTextBoxHelper helper;
		RichTextBox Editor { get { return base.Editor as RichTextBox; } }
		internal AsYouTypeRichTextBoxHelper Helper { get { return helper; } }
		public RichTextBoxAdapter(RichTextBox editor)
			: base(editor) {
			helper = CreateHelper();
		}
		/// <summary>
		/// Text is the helper's text, and helper offsets index into it. GetOriginalText instead
		/// returns the plain TextRange text of the whole document.
		/// </summary>
		public override string Text { get { return Helper.GetText(); } }
		public override bool IsReadOnly {
			get { return Editor.IsReadOnly; }
			set { Editor.IsReadOnly = value; }
		}
		public override int SelectionStart {
			get {
				Helper.Invalidate(false);
				return Helper.GetOffset(Editor.Document.ContentStart, Editor.Selection.Start);
			}
		}
		/// <summary>
		/// The end offset is measured after invalidating the helper, and SelectionStart invalidates
		/// and measures again before the subtraction.
		/// </summary>
		public override int SelectionLength {
			get {
				Helper.Invalidate(false);
				int end = Helper.GetOffset(Editor.Document.ContentStart, Editor.Selection.End);
				return end - SelectionStart;
			}
		}
		public override string GetOriginalText() {
			return new TextRange(Editor.Document.ContentStart, Editor.Document.ContentEnd).Text;
		}
		protected virtual AsYouTypeRichTextBoxHelper CreateHelper() {
			return new AsYouTypeRichTextBoxHelper(Editor);
		}
		TextPointer GetPointerFromCharacterIndex(TextPointer start, int index) {
			return Helper.GetPointerFromCharacterIndex(start, index, LogicalDirection.Forward);
		}
		/// <summary>
		/// Hit-tests the top-left padding corner with snapping, then steps down one line at a time
		/// while the character's top is above the top padding. It returns null if no further line
		/// exists or if the found character's bottom is below the bottom padding. The pointer and
		/// its offset are cached in the helper before returning.
		/// </summary>
		public override Position GetFirstVisibleCharacterPosition() {
			Helper.Invalidate(true);
			if(string.IsNullOrEmpty(Text))
				return null;
			TextPointer firstCharacterPosition = Editor.GetPositionFromPoint(new Point(Editor.Padding.Left, Editor.Padding.Top), true);
			Rect charRect = firstCharacterPosition.GetCharacterRect(LogicalDirection.Forward);
			while(charRect.Top < Editor.Padding.Top) {
				firstCharacterPosition = firstCharacterPosition.GetLineStartPosition(1);
				if(firstCharacterPosition == null)
					return null;
				charRect = firstCharacterPosition.GetCharacterRect(LogicalDirection.Forward);
			}
			int firstCharacterOffset = Helper.GetOffset(Editor.Document.ContentStart, firstCharacterPosition);
			if(charRect.Bottom > Editor.ActualHeight - Editor.Padding.Bottom)
				return null;
			Helper.CachePosition(firstCharacterPosition, firstCharacterOffset, true);
			return new IntPosition(firstCharacterOffset);
		}
		/// <summary>
		/// Hit-tests near the bottom-right of the padded content area. While the character's bottom
		/// is below the content height minus any horizontal scroll bar, it jumps to the start of
		/// the current line and steps one insertion position back, which lands at the end of the
		/// previous line. It returns null once no earlier position exists.
		/// </summary>
		public override Position GetLastVisibleCharacterPosition() {
			if(string.IsNullOrEmpty(Text))
				return null;
			Helper.Invalidate(false);
			double editorWidth = Editor.ActualWidth - Editor.Padding.Left - Editor.Padding.Right;
			double editorHeight = Editor.ActualHeight - Editor.Padding.Top - Editor.Padding.Bottom;
			TextPointer lastCharacterPosition = Editor.GetPositionFromPoint(new Point(editorWidth, editorHeight), true);
			Rect charRect = lastCharacterPosition.GetCharacterRect(LogicalDirection.Forward);
			var scrollBarHeight = GetHorizontalScrollBarHeight();
			while(charRect.Bottom > editorHeight - scrollBarHeight) {
				lastCharacterPosition = lastCharacterPosition.GetLineStartPosition(0);
				lastCharacterPosition = lastCharacterPosition.GetNextInsertionPosition(LogicalDirection.Backward);
				if(lastCharacterPosition == null)
					return null;
				charRect = lastCharacterPosition.GetCharacterRect(LogicalDirection.Forward);
			}
			return new IntPosition(Helper.GetOffset(Editor.Document.ContentStart, lastCharacterPosition));
		}
		/// <summary>
		/// A null pointer gives 0. On the first line there is no previous line, so the current
		/// line's start is returned instead.
		/// </summary>
		public override int GetPrevLineStartIndexFromCharacterIndex(int index) {
			TextPointer characterPosition = GetPointerFromCharacterIndex(Editor.Document.ContentStart, index);
			if(characterPosition == null)
				return 0;
			TextPointer lineStartPosition = characterPosition.GetLineStartPosition(-1);
			if(lineStartPosition == null)
				lineStartPosition = characterPosition.GetLineStartPosition(0);
			int lineStart = Helper.GetOffset(Editor.Document.ContentStart, lineStartPosition);
			return lineStart;
		}
		/// <summary>
		/// The finish is the insertion position just before the next line's start. The last line,
		/// or an index with no pointer, yields Text.Length.
		/// </summary>
		public override int GetLineFinishIndexFromCharacterIndex(int index) {
			TextPointer characterPosition = GetPointerFromCharacterIndex(Editor.Document.ContentStart, index);
			if(characterPosition == null)
				return Text.Length;
			TextPointer nextLineStartPosition = characterPosition.GetLineStartPosition(1);
			if(nextLineStartPosition == null)
				return Text.Length;
			return Helper.GetOffset(Editor.Document.ContentStart, nextLineStartPosition.GetNextInsertionPosition(LogicalDirection.Backward));
		}
		/// <summary>
		/// For a word's finish the Backward direction measures the character before the pointer,
		/// i.e. the word's last character. The pointer and index are cached in the helper first.
		/// </summary>
		public override Point GetPointFromCharacterIndex(int index, bool isWordFinishPosition) {
			TextPointer characterPosition = GetPointerFromCharacterIndex(Editor.Document.ContentStart, index);
			Helper.CachePosition(characterPosition, index, false);
			LogicalDirection direction = isWordFinishPosition ? LogicalDirection.Backward : LogicalDirection.Forward;
			return characterPosition.GetCharacterRect(direction).BottomLeft;
		}
		public override Point GetLineStartPositionFromCharacterIndex(int index) {
			TextPointer characterPosition = GetPointerFromCharacterIndex(Editor.Document.ContentStart, index);
			return characterPosition.GetLineStartPosition(0).GetCharacterRect(LogicalDirection.Forward).BottomLeft;
		}
		/// <summary>
		/// Measuring backward from the next line's start, or from ContentEnd on the last line,
		/// gives the right edge of this line's last character.
		/// </summary>
		public override Point GetLineFinishPositionFromCharacterIndex(int index) {
			TextPointer characterPosition = GetPointerFromCharacterIndex(Editor.Document.ContentStart, index);
			return (characterPosition.GetLineStartPosition(1) ?? Editor.Document.ContentEnd).GetCharacterRect(LogicalDirection.Backward).BottomRight;
		}
		public override bool IsCharactersInSameLine(int firstCharIndex, int secondCharIndex) {
			TextPointer firstCharacterPosition = GetPointerFromCharacterIndex(Editor.Document.ContentStart, firstCharIndex);
			TextPointer secondCharacterPosition = GetPointerFromCharacterIndex(Editor.Document.ContentStart, secondCharIndex);
			return firstCharacterPosition.GetLineStartPosition(0).CompareTo(secondCharacterPosition.GetLineStartPosition(0)) == 0;
		}
		/// <summary>
		/// GetOffsetToPosition counts raw TextPointer symbols, including element boundaries, so the
		/// value is wrapped in a TextPosition that needs conversion and mapped to a helper offset.
		/// </summary>
		public override Position GetPositionFromPoint(Point point) {
			Helper.Invalidate(false);
			int index = Editor.Document.ContentStart.GetOffsetToPosition(Editor.GetPositionFromPoint(point, true));
			return new IntPosition(ConvertToInnerPosition(new TextPosition(index)));
		}
		/// <summary>
		/// Maps a raw symbol offset to a pointer, clamping to ContentEnd when the offset lies past
		/// the document, then measures it with the helper. Positions already marked as converted
		/// are returned unchanged.
		/// </summary>
		public override int ConvertToInnerPosition(TextPosition position) {
			if(!position.NeedConvert)
				return position.Value;
			TextPointer pointer = Editor.Document.ContentStart.GetPositionAtOffset(position.Value);
			if(pointer == null)
				pointer = Editor.Document.ContentEnd;
			Helper.Invalidate(false);
			return Helper.GetOffset(Editor.Document.ContentStart, pointer);
		}
		/// <summary>
		/// GetLineStartPosition(int.MaxValue, out line) moves forward as far as it can and reports
		/// how many lines it actually moved; adding 1 counts the starting line. A document with no
		/// context position after ContentStart has 0 lines.
		/// </summary>
		public override int GetLinesCount() {
			TextPointer contentStart = Editor.Document.ContentStart.GetNextContextPosition(LogicalDirection.Forward);
			if(contentStart == null)
				return 0;
			int line;
			contentStart.GetLineStartPosition(int.MaxValue, out line);
			return line + 1;
		}
		/// <summary>
		/// The position is a raw symbol offset from ContentStart. It counts as the text start when
		/// it is at or before the first insertion position, so structural symbols ahead of the
		/// first character also qualify. Negative offsets return false.
		/// </summary>
		public override bool IsTextStartPosition(int position) {
			if(position < 0)
				return false;
			TextPointer start = Editor.Document.ContentStart.GetInsertionPosition(LogicalDirection.Forward);
			TextPointer tp = Editor.Document.ContentStart.GetPositionAtOffset(position);
			return tp.CompareTo(start) <= 0;
		}
	}
}
