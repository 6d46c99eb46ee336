// Stand-in for the DevExpress spell checker (DevExpress.XtraSpellChecker and DevExpress.Xpf.SpellChecker): an
// OpenOffice (Hunspell) dictionary loaded through WeCantSpell.Hunspell, and a SpellChecker that reads the text controls
// of its container through the text-control adapters in DevExpress.Xpf.SpellChecker/Native and shows the words it does not know with suggestions.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.SpellChecker.Native;
using DevExpress.XtraSpellChecker;
using WeCantSpell.Hunspell;

namespace DevExpress.XtraSpellChecker
{
    public enum SpellCheckMode { OnDemand, AsYouType }

    public enum SpellingFormType { Outlook, Modal }

    public enum StopCheckingReason { Default }

    public delegate void AfterCheckEventHandler(object sender, AfterCheckEventArgs e);

    public class AfterCheckEventArgs : EventArgs
    {
    }

    public abstract class SpellCheckerDictionaryBase
    {
        internal WordList Words { get; set; }
        public CultureInfo Culture { get; set; }

        internal bool Check(string word)
        {
            return Words == null || Words.Check(word);
        }

        internal IEnumerable<string> Suggest(string word)
        {
            return Words == null ? Enumerable.Empty<string>() : Words.Suggest(word);
        }
    }

    public class SpellCheckerISpellDictionary : SpellCheckerDictionaryBase
    {
        public bool CaseSensitive { get; set; }
        public Encoding Encoding { get; set; }

        /// <summary>Loads the word list and its affix rules; without them the dictionary knows every word.</summary>
        public void LoadFromStream(Stream dictionaryStream, Stream grammarStream, Stream alphabetStream)
        {
            if (dictionaryStream == null || grammarStream == null) return;
            Words = WordList.CreateFromStreams(dictionaryStream, grammarStream);
        }
    }

    public class SpellCheckerOpenOfficeDictionary : SpellCheckerISpellDictionary
    {
    }

    public class HunspellDictionary : SpellCheckerDictionaryBase
    {
        public void LoadFromStream(Stream dictionaryStream, Stream grammarStream)
        {
            if (dictionaryStream == null || grammarStream == null) return;
            Words = WordList.CreateFromStreams(dictionaryStream, grammarStream);
        }
    }
}

namespace DevExpress.XtraSpellChecker.Parser
{
    public abstract class Position
    {
    }

    public class IntPosition : Position
    {
        /// <summary>
        /// The position is dropped in this stub, while a DevExpress IntPosition keeps its integer
        /// value.
        /// </summary>
        public IntPosition(int position)
        {
        }
    }
}

namespace DevExpress.Xpf.SpellChecker
{
    public class SpellChecker
    {
        private static readonly Regex Word = new Regex(@"[A-Za-z]+(?:'[A-Za-z]+)*");

        public Collection<SpellCheckerDictionaryBase> Dictionaries { get; } = new Collection<SpellCheckerDictionaryBase>();
        public CultureInfo Culture { get; set; }
        public SpellCheckMode SpellCheckMode { get; set; }
        public SpellingFormType SpellingFormType { get; set; }
        public Control ParentContainer { get; set; }

        public event AfterCheckEventHandler AfterCheck;

        /// <summary>Checks every editable text control of the container and shows the unknown words with suggestions.</summary>
        public void CheckContainer()
        {
            var found = new List<string>();
            foreach (TextBox box in TextControls(ParentContainer))
            {
                IEditControlAdapter adapter = box is TextEdit ? (IEditControlAdapter)new TextEditAdapter((TextEdit)box) : new TextBoxAdapter(box);
                if (adapter.IsReadOnly || !box.IsEnabled || !box.IsVisible) continue;
                foreach (Match match in Word.Matches(adapter.Text))
                {
                    if (Dictionaries.All(d => d.Check(match.Value)) || found.Any(f => f.StartsWith(match.Value + ":"))) continue;
                    found.Add(match.Value + ": " + string.Join(", ", Dictionaries.SelectMany(d => d.Suggest(match.Value)).Take(3)));
                }
            }
            // This stub lists the unknown words in a message box, whereas DevExpress opens its
            // spelling form, where each word can be changed or ignored.
            MessageBox.Show(found.Count == 0 ? "The spelling check is complete." : "Words not found in the dictionary:\n\n" + string.Join("\n", found),
                "Spelling", MessageBoxButton.OK, MessageBoxImage.Information);
            AfterCheck?.Invoke(this, new AfterCheckEventArgs());
        }

        private static IEnumerable<TextBox> TextControls(DependencyObject parent)
        {
            if (parent == null) yield break;
            foreach (object child in LogicalTreeHelper.GetChildren(parent))
            {
                if (child is TextBox) yield return (TextBox)child;
                else if (child is DependencyObject)
                {
                    foreach (TextBox box in TextControls((DependencyObject)child)) yield return box;
                }
            }
        }
    }

    public abstract class DictionarySourceBase : DependencyObject
    {
        internal static void ValidateUri(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var uri = e.NewValue as Uri;
            if (uri != null && uri.IsAbsoluteUri && uri.IsFile && !File.Exists(uri.LocalPath)) UriValidator.RaiseResourceNotFoundException(uri);
        }
    }

    public abstract class DictionarySource<TDictionary> : DictionarySourceBase where TDictionary : SpellCheckerDictionaryBase
    {
        public TDictionary Dictionary { get; internal set; }

        protected Stream GetStream(Uri uri)
        {
            if (uri == null) return null;
            if (uri.IsAbsoluteUri && uri.IsFile) return File.Exists(uri.LocalPath) ? File.OpenRead(uri.LocalPath) : null;
            var resource = Application.GetResourceStream(uri);
            return resource == null ? null : resource.Stream;
        }

        internal abstract void LoadCore(Stream dictionaryStream);
        internal abstract TDictionary CreateDictionary();
    }
}

namespace DevExpress.Xpf.SpellChecker.Native
{
    internal static class UriValidator
    {
        public static void RaiseResourceNotFoundException(Uri uri)
        {
            throw new ResourceNotFoundException(uri);
        }
    }
}
