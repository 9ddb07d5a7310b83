/*
 * Builds the Word font table part and embeds font data for the fonts the exporter uses. The
 * constructor creates fontTable.xml, links it from the main document and starts an in-memory fonts
 * element. AddFont converts or substitutes each new font, records it by identity and appends a
 * font element; for embeddable fonts that were not substituted, EmbeddedFont and EmbedFontData
 * also write a font part. FontNameInUse gives each distinct font a unique name, adding a numeric
 * suffix when needed. Dispose writes the XML to the part and disposes every recorded font, so
 * fonts added after Dispose are not written.
 */
using ProxyObjects = WebAlvetor.ABCpdf12.Exporters.Internal.ProxyObjects;
using Kernel = WebAlvetor.ABCpdf12.Kernel;
using WebAlvetor.ABCpdf12.Atoms;
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Xml;
using System.IO.Packaging;
using System.IO;
using System.Text;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Internal;

#nullable enable

namespace WebAlvetor.ABCpdf12.Internal.Office
{
	internal sealed class FontTable : IDisposable {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private WordExporter mExporter;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SortedDictionary<nint, WebAlvetor.ABCpdf12.Exporters.Font> mFontsByIdentity;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Dictionary<string, int> mFontCounters;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XmlDocument mRootDocument;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PackagePart? mRootEntry;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XmlElement mRootElement;

		public FontTable(WordExporter exporter) {
			mExporter = exporter;
			mFontsByIdentity = new SortedDictionary<nint, WebAlvetor.ABCpdf12.Exporters.Font>(WebAlvetor.FlashWrite.IntPtrComparer.NewInstance());
			mFontCounters = new Dictionary<string, int>();
			mRootEntry = mExporter.XmlPackage.CreatePart(new Uri("/word/fontTable.xml", UriKind.Relative), "application/vnd.openxmlformats-officedocument.wordprocessingml.fontTable+xml", mExporter.Compression);
			// Draws its relationship id from the same exporter counter that images and embedded
			// fonts use.
			string relIdTable = "rId" + mExporter.NextRelIdCounter().ToString();
			mExporter.MainDocumentPart.CreateRelationship(new Uri("fontTable.xml", UriKind.Relative), TargetMode.Internal, "http://schemas.openxmlformats.org/officeDocument/2006/relationships/fontTable", relIdTable);
			mRootDocument = new XmlDocument(exporter.NameSpaceManager.NameTable);
			mRootElement = mRootDocument.CreateElement("w", "fonts", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			mRootElement.SetAttribute("xmlns:r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
			mRootDocument.AppendChild(mRootElement);
		}

		public void Dispose() {
			if (mRootEntry != null) {
				// Writes the accumulated XML only once; clearing mRootEntry stops a second Dispose
				// from writing again.
				mExporter.WriteToPart(mRootDocument, mRootEntry);
				mRootEntry = null;
			}
			foreach (WebAlvetor.ABCpdf12.Exporters.Font font in mFontsByIdentity.Values) {
				if (font != null) {
					font.Dispose();
				}
			}
			mFontsByIdentity.Clear();
			mFontCounters.Clear();
		}

		public WebAlvetor.ABCpdf12.Exporters.Font? AddFont(OpenXmlFactory xml, WebAlvetor.ABCpdf12.Exporters.Font font) {
			// Fonts without a full name are skipped outright.
			if (font.FullName == null) {
				return null;
			}
			WebAlvetor.ABCpdf12.Exporters.Font? existingFont;
			// A repeated identity returns the font recorded earlier, not the argument.
			if (mFontsByIdentity.TryGetValue(font.Identity, out existingFont)) {
				return existingFont;
			}
			// Type3 fonts are rejected. Rejected fonts are never recorded, so the same identity is
			// tried again on every call.
			if (font.FontType == WebAlvetor.ABCpdf12.Exporters.Font.TFontType.Type3) {
				return null;
			}
			// With substitution forced, only Substitute is tried; otherwise Convert comes first
			// and Substitute is the fallback, and failing both rejects the font.
			if (mExporter.FontSubstitution == XSaveOptions.FontSubstitutionType.Always) {
				if (!font.Substitute()) {
					return null;
				}
			} else {
				if (!font.Convert() && !font.Substitute()) {
					return null;
				}
			}
			if (!font.LoadMetrics()) {
				return null;
			}
			string? embeddedSubstitute = null;
			string? relIdSubstitute = null;
			// Only embeddable fonts that were not substituted are embedded; substituted fonts are
			// referenced by name alone.
			if ((font.IsEmbeddable && !font.IsSubstituted)) {
				relIdSubstitute = EmbeddedFont(font, out embeddedSubstitute);
			}
			// Recorded before FontNameInUse runs, because that method looks the identity up with
			// the indexer and would otherwise throw KeyNotFoundException.
			mFontsByIdentity.Add(font.Identity, font);
			XmlElement element = xml.NewElementWithAttributes(mRootDocument, mRootElement, xml.NewParam("font"), new OpenXmlFactory.XmlParam[] {
				xml.NewParam("Name", FontNameInUse(font))
			});
			if (embeddedSubstitute != null) {
				// The embed element follows the style: bold and italic together give
				// embedBoldItalic, then bold alone, then italic alone, else regular. fontKey is
				// the GUID in braces, produced by the doubled braces in the format string.
				if (font.Bold && font.Italic) {
					xml.NewElementWithAttributes(mRootDocument, element, xml.NewParam("embedBoldItalic"), new OpenXmlFactory.XmlParam[] { xml.NewParam("id", relIdSubstitute!.ToString(), "http://schemas.openxmlformats.org/officeDocument/2006/relationships"), xml.NewParam("fontKey", string.Format("{{{0}}}", embeddedSubstitute))});
				} else if (font.Bold) {
					xml.NewElementWithAttributes(mRootDocument, element, xml.NewParam("embedBold"), new OpenXmlFactory.XmlParam[] { xml.NewParam("id", relIdSubstitute!.ToString(), "http://schemas.openxmlformats.org/officeDocument/2006/relationships"), xml.NewParam("fontKey", string.Format("{{{0}}}", embeddedSubstitute))});
				} else if (font.Italic) {
					xml.NewElementWithAttributes(mRootDocument, element, xml.NewParam("embedItalic"), new OpenXmlFactory.XmlParam[] { xml.NewParam("id", relIdSubstitute!.ToString(), "http://schemas.openxmlformats.org/officeDocument/2006/relationships"), xml.NewParam("fontKey", string.Format("{{{0}}}", embeddedSubstitute))});
				} else {
					xml.NewElementWithAttributes(mRootDocument, element, xml.NewParam("embedRegular"), new OpenXmlFactory.XmlParam[] { xml.NewParam("id", relIdSubstitute!.ToString(), "http://schemas.openxmlformats.org/officeDocument/2006/relationships"), xml.NewParam("fontKey", string.Format("{{{0}}}", embeddedSubstitute))});
				}
			}
			return font;
		}

		internal string FontNameInUse(WebAlvetor.ABCpdf12.Exporters.Font font) {
			if (font.NameInUse == null) {
				// The name is settled once on the recorded font for this identity and then copied
				// to any other instance with the same identity.
				WebAlvetor.ABCpdf12.Exporters.Font rootFont = mFontsByIdentity[font.Identity];
				if (rootFont.NameInUse == null) {
					// Substituted fonts take their family name with no counter, so two substituted
					// fonts of one family share a name.
					if (rootFont.IsSubstituted) {
						rootFont.NameInUse = rootFont.FamilyName;
					} else {
						int numInstances;
						// For three distinct fonts named Arial, the first finds no count, keeps
						// Arial and sets the count to 1; the second tries Arial 1, finds it free,
						// and the count becomes 2; the third gets Arial 2.
						mFontCounters.TryGetValue(rootFont.Name!, out numInstances);
						if (numInstances <= 0) {
							rootFont.NameInUse = rootFont.Name;
						} else {
							// If a generated name is already taken, e.g. by a real font named
							// Arial 1 registered earlier, the suffix keeps rising until a free
							// name turns up; that name is then marked as used.
							for (;;) {
								rootFont.NameInUse = rootFont.Name + " " + numInstances.ToString();
								int nameInstances;
								mFontCounters.TryGetValue(rootFont.NameInUse!, out nameInstances);
								if (nameInstances <= 0) {
									break;
								}
								++numInstances;
							}
							mFontCounters[rootFont.NameInUse] = 1;
						}
						mFontCounters[rootFont.Name!] = numInstances + 1;
					}
				}
				if ((object)font != (object)rootFont) {
					font.NameInUse = rootFont.NameInUse;
				}
			}
			return font.NameInUse!;
		}

		private string EmbeddedFont(WebAlvetor.ABCpdf12.Exporters.Font font, out string embeddedSubstitute) {
			int nextId = mExporter.NextRelIdCounter();
			string relId = "rId" + nextId.ToString();
			// The part name and relationship id share one counter value: 9 gives rId9 and
			// /word/fonts/font9.ttf for TrueType, or font9.odttf with the other content type
			// shown.
			PackagePart embedEntry = mExporter.XmlPackage.CreatePart(new Uri(string.Format("/word/fonts/font{0}.{1}", nextId, (font.FontType == WebAlvetor.ABCpdf12.Exporters.Font.TFontType.TrueType) ? "ttf" : "odttf"), UriKind.Relative), (font.FontType == WebAlvetor.ABCpdf12.Exporters.Font.TFontType.TrueType) ? "application/x-font-ttf" : "application/vnd.openxmlformats-officedocument.obfuscatedFont", mExporter.Compression);
			// The relationship hangs off the font table part rather than the main document, so
			// mRootEntry must still be set; after Dispose this throws.
			mRootEntry!.CreateRelationship(embedEntry.Uri, TargetMode.Internal, "http://schemas.openxmlformats.org/officeDocument/2006/relationships/font", relId);
			embeddedSubstitute = EmbedFontData(font.Stream!, embedEntry.GetStream(FileMode.Create, FileAccess.Write));
			return relId;
		}

		private string EmbedFontData(Stream src, Stream dst) {
			// A fresh GUID for each embedded font supplies the key bytes.
			Guid guid = Guid.NewGuid();
			string guidString = guid.ToString("N").ToUpperInvariant();
			byte[] guidData = new byte[16];
			int i;
			for (i = 0; i != guidData.Length; ++i) {
				// Key bytes are the 32 hex digits read two at a time from the end: byte 0 comes
				// from the last two digits and byte 15 from the first two.
				guidData[i] = Convert.ToByte(guidString.Substring(guidString.Length - ((i + 1) * 2), 2), 16);
			}
			byte[] header = new byte[32];
			src.Read(header, 0, 32);
			// Only the first 32 bytes are changed, each XORed with key byte i mod 16, so every key
			// byte is used twice; the rest of the stream is copied unchanged.
			for (i = 0; i != 32; ++i) {
				int j = i % guidData.Length;
				header[i] ^= guidData[j];
			}
			dst.Write(header, 0, 32);
			FileUtils.StreamToStream(src, dst);
			// Returns the GUID in its hyphenated uppercase form, which AddFont writes as the
			// fontKey.
			return guid.ToString().ToUpperInvariant();
		}
	}
}
