using System;
using System.Collections.Generic;
using System.Text;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations
{
	/// <summary>
	/// Cache font embeds on a document based on content.
	/// </summary>
	internal class FontCache
	{
		/// <summary>
		/// The document.
		/// </summary>
		private Doc doc;

		/// <summary>
		/// A list of the fonts in the document.
		/// </summary>
		private List<FontObject> fonts = new List<FontObject>();

		/// <summary>
		/// Construct a <see cref="FontCache"/> with the given <see cref="Doc"/>.
		/// </summary>
		/// <param name="doc">The <see cref="Doc"/>.</param>
		public FontCache(Doc doc)
		{
			this.doc = doc;
		}

		/// <summary>
		/// Given a text string, return a <see cref="FontObject"/> that can be used to render it.
		/// Uses the font cache.
		/// </summary>
		/// <param name="text">The text.</param>
		/// <returns>A <see cref="FontObject"/> instance, or null it none could be found.</returns>
		public FontObject GetFont(string text)
		{
			// Both the cache list and document font additions are serialized on the document.
			lock (doc)
			{
				// Reduce the string to its set of characters...
				if (text.Length > 20)
				{
					// Only texts longer than 20 characters are deduplicated, keeping first-seen
					// order; shorter ones are checked as they are.
					StringBuilder builder = new StringBuilder();
					HashSet<char> set = new HashSet<char>();
					foreach (char c in text)
					{
						if (!set.Contains(c))
						{
							builder.Append(c);
						}

						set.Add(c);
					}

					text = builder.ToString();
				}

				// Check the cache...
				foreach (FontObject font in fonts)
				{
					// The first cached font that has a width for every character is reused,
					// regardless of which language it was added for.
					if (CanEncode(font, text))
					{
						return font;
					}
				}

				// Check base fonts...
				bool applyDifferences = false;
				// Stays Unicode when no base encoding covers the text, and that selects a full
				// embed below.
				LanguageType embedLanguage = LanguageType.Unicode;
				// The loop stops after the first pass that matches, so pass 0 is preferred. Within a
				// pass, the first matching language wins.
				for (int pass = 0; pass < 2 && embedLanguage == LanguageType.Unicode; ++pass)
				{
					foreach (LanguageType language in new LanguageType[] {
						LanguageType.Latin,
						LanguageType.Japanese,
						LanguageType.Korean,
						LanguageType.ChineseS,
						LanguageType.ChineseT})
					{
						if (CanEncode(language, pass == 1, text))
						{
							applyDifferences = pass == 1;
							embedLanguage = language;
							break;
						}
					}
				}

				// Embed an appropriate font...
				if (embedLanguage == LanguageType.Latin && !applyDifferences)
				{
					// Helvetica.
					FontObject font = doc.ObjectSoup[doc.AddFont("Helvetica", embedLanguage, false)] as FontObject;
					// Plain Latin text that needs no differences gets the standard Helvetica font
					// without searching installed fonts.
					fonts.Add(font);
					return font;
				}

				// Check candidates...
				foreach (XFont xfont in XFont.FindAll())
				{
					// The first installed font that covers every character is used; fonts after it
					// are not tried.
					if (CanEncode(xfont, text))
					{
						// This is a candidate - full embed it...
						int id;
						if (embedLanguage != LanguageType.Unicode && !applyDifferences)
						{
							id = doc.AddFont(xfont.PostScriptName, embedLanguage, false);
						}
						else
						{
							id = doc.EmbedFont(xfont.PostScriptName, embedLanguage, false, true);
						}

						FontObject font = doc.ObjectSoup[id] as FontObject;
						if (font != null)
						{
							fonts.Add(font);
						}

						// A null from the lookup is returned as is and not cached.
						return font;
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Check if it is possible to encode the given text as encoded text within the given language.
		/// </summary>
		/// <param name="language">The <see cref="LanguageType"/>.</param>
		/// <param name="applyDifferences">True if the encoding is base encoding with differences applied.</param>
		/// <param name="text">The text.</param>
		/// <returns>True if the font can encode the text.</returns>
		private bool CanEncode(LanguageType language, bool applyDifferences, string text)
		{
			IDictionary<char, char> encoding = FontObject.GetEncoding(language, applyDifferences);
			foreach (char c in text)
			{
				if (!encoding.ContainsKey(c))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Check if it is possible to encode the given text as encoded text using a URN font.
		/// </summary>
		/// <param name="font">The <see cref="FontObject"/>.</param>
		/// <param name="text">The text.</param>
		/// <returns>True if the font can encode the text.</returns>
		private bool CanEncode(FontObject font, string text)
		{
			IDictionary<char, int> widths = font.Widths;
			foreach (char c in text)
			{
				if (!widths.ContainsKey(c))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Check if it is possible to encode the given text as unicode.
		/// </summary>
		/// <param name="xfont">The <see cref="XFont"/>.</param>
		/// <param name="text">The text.</param>
		/// <returns>True if the font can encode the text.</returns>
		private bool CanEncode(XFont xfont, string text)
		{
			int[] widths = xfont.Widths;
			foreach (char c in text)
			{
				// Characters beyond the width table, or marked -1, are treated as missing glyphs.
				if (c >= widths.Length || widths[c] == -1)
				{
					return false;
				}
			}

			return true;
		}
	}
}
