/*
 * Builds the ISpell, OpenOffice and Hunspell dictionaries as WPF dependency objects whose files
 * are named by URIs. Each source makes its dictionary through CreateDictionary. In LoadCore it
 * opens the companion streams from their URIs, hands them with the main dictionary stream to the
 * dictionary's LoadFromStream, and closes the companion streams afterwards. The OpenOffice source
 * reuses the whole ISpell property set and loading path and only swaps the dictionary instance.
 * The CaseSensitive and Encoding change callbacks copy new values straight into a dictionary that
 * already exists.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows;
using DevExpress.XtraSpellChecker;
using DevExpress.Xpf.SpellChecker.Native;

namespace DevExpress.Xpf.SpellChecker {
	public class SpellCheckerISpellDictionarySource : DictionarySource<SpellCheckerISpellDictionary> {
		public SpellCheckerISpellDictionarySource() {
		}
		/// <summary>
		/// DictionarySourceBase.ValidateUri is passed as the property-changed callback, so it runs
		/// each time GrammarUri is set to a new value.
		/// </summary>
		public static readonly DependencyProperty GrammarUriProperty =
			  DependencyProperty.Register("GrammarUri", typeof(Uri), typeof(SpellCheckerISpellDictionarySource),
			  new PropertyMetadata(DictionarySourceBase.ValidateUri));
		public Uri GrammarUri {
			get { return (Uri)GetValue(GrammarUriProperty); }
			set { SetValue(GrammarUriProperty, value); }
		}
		/// <summary>
		/// The alphabet URI is optional at load time, unlike GrammarUri; LoadCore tolerates a null
		/// alphabet stream.
		/// </summary>
		public static readonly DependencyProperty AlphabetUriProperty =
			  DependencyProperty.Register("AlphabetUri", typeof(Uri), typeof(SpellCheckerISpellDictionarySource),
			  new PropertyMetadata(DictionarySourceBase.ValidateUri));
		public Uri AlphabetUri {
			get { return (Uri)GetValue(AlphabetUriProperty); }
			set { SetValue(AlphabetUriProperty, value); }
		}
		public static readonly DependencyProperty CaseSensitiveProperty =
			DependencyProperty.Register("CaseSensitive", typeof(bool), typeof(SpellCheckerISpellDictionarySource),
			new PropertyMetadata(false, OnCaseSensitiveChanged));
		/// <summary>
		/// The new value reaches the dictionary only when one has already been created; before that
		/// the callback does nothing beyond the stored property value.
		/// </summary>
		private static void OnCaseSensitiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			SpellCheckerISpellDictionarySource source = (SpellCheckerISpellDictionarySource)d;
			if(source.Dictionary != null)
				source.Dictionary.CaseSensitive = (bool)e.NewValue;
		}
		public bool CaseSensitive {
			get { return (bool)GetValue(CaseSensitiveProperty); }
			set { SetValue(CaseSensitiveProperty, value); }
		}
		public static readonly DependencyProperty EncodingProperty =
			DependencyProperty.Register("Encoding", typeof(Encoding), typeof(SpellCheckerISpellDictionarySource),
			new PropertyMetadata(null, OnEncodingChanged));
		/// <summary>
		/// A null encoding is ignored, so the dictionary keeps whatever encoding it had; setting
		/// null never clears it.
		/// </summary>
		private static void OnEncodingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			SpellCheckerISpellDictionarySource source = (SpellCheckerISpellDictionarySource)d;
			if(source.Dictionary != null) {
				Encoding encoding = (Encoding)e.NewValue;
				if(encoding != null)
					source.Dictionary.Encoding = encoding;
			}
		}
		public Encoding Encoding {
			get { return (Encoding)GetValue(EncodingProperty); }
			set { SetValue(EncodingProperty, value); }
		}
		/// <summary>
		/// The grammar stream is required: when GetStream yields null,
		/// UriValidator.RaiseResourceNotFoundException is called with GrammarUri. The alphabet may
		/// be null. The finally block closes the grammar and any alphabet stream even when
		/// LoadFromStream fails. dictionaryStream is not closed here, so it remains the caller's to
		/// dispose.
		/// </summary>
		internal override void LoadCore(Stream dictionaryStream) {
			Stream grammar = GetStream(GrammarUri);
			if(grammar == null) UriValidator.RaiseResourceNotFoundException(GrammarUri);
			Stream alphabet = GetStream(AlphabetUri);
			try {
				Dictionary.LoadFromStream(dictionaryStream, grammar, alphabet);
			}
			finally {
				grammar.Close();
				if(alphabet != null)
					alphabet.Close();
			}
		}
		internal override SpellCheckerISpellDictionary CreateDictionary() {
			return new SpellCheckerISpellDictionary();
		}
	}
	/// <summary>
	/// Inherits GrammarUri, AlphabetUri, CaseSensitive, Encoding and LoadCore unchanged; only the
	/// dictionary created differs.
	/// </summary>
	public class SpellCheckerOpenOfficeDictionarySource : SpellCheckerISpellDictionarySource {
		public SpellCheckerOpenOfficeDictionarySource() {
		}
		internal override SpellCheckerISpellDictionary CreateDictionary() {
			return new SpellCheckerOpenOfficeDictionary();
		}
	}
	public class HunspellDictionarySource : DictionarySource<HunspellDictionary> {
		public HunspellDictionarySource() {
		}
		public static readonly DependencyProperty GrammarUriProperty =
			DependencyProperty.Register("GrammarUri", typeof(Uri), typeof(HunspellDictionarySource),
			new PropertyMetadata(DictionarySourceBase.ValidateUri));
		public Uri GrammarUri {
			get { return (Uri)GetValue(GrammarUriProperty); }
			set { SetValue(GrammarUriProperty, value); }
		}
		/// <summary>
		/// Same pattern as the ISpell source but with no alphabet: a missing grammar stream is
		/// reported through UriValidator, and the grammar stream is closed in finally whether or
		/// not loading succeeds.
		/// </summary>
		internal override void LoadCore(Stream dictionaryStream) {
			Stream grammar = GetStream(GrammarUri);
			if(grammar == null) UriValidator.RaiseResourceNotFoundException(GrammarUri);
			try {
				Dictionary.LoadFromStream(dictionaryStream, grammar);
			}
			finally {
				grammar.Close();
			}
		}
		internal override HunspellDictionary CreateDictionary() {
			return new HunspellDictionary();
		}
	}
	/// <summary>
	/// The message embeds the URI, e.g. a URI of "dict/en.aff" gives: Resource "dict/en.aff" not
	/// found.
	/// </summary>
	public class ResourceNotFoundException : Exception {
		public ResourceNotFoundException(Uri resource)
			: base(string.Format("Resource \"{0}\" not found.", resource)) {
		}
	}
}
