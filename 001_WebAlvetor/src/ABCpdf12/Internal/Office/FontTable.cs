/*
 * Builds the font table part of a Word package and embeds font data into it. The constructor
 * creates the part, links it from the main document and starts the XML tree. AddFont checks and
 * prepares each new font, records it by identity and appends its entry, calling FontNameInUse to
 * pick the listed name and EmbedFont to write the font bytes to a related part. Dispose writes the
 * tree into the part, so every AddFont call must come before it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Diagnostics;
using System.IO.Packaging;
using WebAlvetor.FlashWrite;
using WebAlvetor.ABCpdf12.Exporters;

namespace WebAlvetor.ABCpdf12.Internal.Office {
	// Word-specific font table
internal sealed class FontTable<ProxyFactoryT, PathT> : IDisposable
where ProxyFactoryT : ProxyObjects.IProxyFactory<ProxyFactoryT, PathT>, new()
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	WordExporter<ProxyFactoryT, PathT> _mSuper;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	SortedDictionary<IntPtr, Font> _mFonts;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	Dictionary<string, int> _mNames;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	XmlDocument _mIndexDoc;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	PackagePart _mIndexPart;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	XmlElement _mIndexRoot;

	public FontTable(WordExporter<ProxyFactoryT, PathT> super) {
		_mSuper = super;
		_mFonts = new SortedDictionary<IntPtr, Font>(IntPtrComparer.NewInstance());
		_mNames = new Dictionary<string, int>();

		_mIndexPart = _mSuper.XmlPackage.CreatePart(new Uri(OfficeConstants.FontTablePartPath, UriKind.Relative), Template.WordFontsContentType, _mSuper.Compression);
		// The exporter's counter also supplies EmbedFont's part numbers and relationship ids.
		string prId = OfficeConstants.RelId + _mSuper.NextRelIdCounter();
		_mSuper.MainDocumentPart.CreateRelationship(new Uri(OfficeConstants.FontTablePartRelPath, UriKind.Relative), TargetMode.Internal, WordExporterBase.RelationshipsNS + OfficeConstants.RelFontTableRelType, prId);

		_mIndexDoc = new XmlDocument(super.NameSpaceManager.NameTable);
		_mIndexRoot = _mIndexDoc.CreateElement(OfficeConstants.RootName, WordExporterBase.WordprocessingNS);
		_mIndexRoot.SetAttribute(OfficeConstants.NsDefName, OfficeConstants.RelNS);
		_mIndexDoc.AppendChild(_mIndexRoot);
	}

	public void Dispose() {
		// The null check keeps a second Dispose from writing again; that call then finds both
		// collections already empty.
		if (_mIndexPart != null) {
			_mSuper.WriteToPart(_mIndexDoc, _mIndexPart);
			_mIndexPart = null;
		}
		foreach (Font font in _mFonts.Values)
			if (font != null)
				font.Dispose();
		_mFonts.Clear();
		_mNames.Clear();
	}

	/// <summary>
	/// Returns null when the font has no FullName, is Type3, or cannot be converted, substituted or
	/// measured; such fonts are not stored, so every later call with them repeats the checks.
	/// </summary>
	public Font AddFont(OpenXmlFactory parts, Font font) {
        if (font.FullName == null)
            return null;

		Font oldFont;
        if (_mFonts.TryGetValue(font.Identity, out oldFont))
            return oldFont; // already added

		if (font.FontType == WebAlvetor.ABCpdf12.Exporters.Font.TFontType.Type3)
			return null;

		// With Always, only substitution is tried; otherwise conversion comes first and
		// substitution is the fallback.
		if (_mSuper.FontSubstitution == XSaveOptions.FontSubstitutionType.Always) {
			if (!font.Substitute())
				return null;
		} else {
			if (!font.Convert() && !font.Substitute())
				return null;
		}

        if (!font.LoadMetrics())
            return null;

		string embeddedRelationship = null;
		string embeddedName = null;
        if (font.IsEmbeddable && !font.IsSubstituted)
            embeddedName = EmbedFont(font, out embeddedRelationship);
		
		// Stored before FontNameInUse runs, because that method reads the font back by identity.
		_mFonts.Add(font.Identity, font);

		XmlElement child2 = parts.NewElementWithAttributes(_mIndexDoc, _mIndexRoot, parts.NewParam(OfficeConstants.FontName), parts.NewParam(OpenXmlConstants.NameAttribute, FontNameInUse(font)));
		// One embed element, chosen by testing Bold with Italic, then Bold, then Italic, carries
		// EmbedFont's relationship id and its GUID text formatted into the key attribute.
		if (embeddedRelationship != null) {
			if (font.Bold && font.Italic)
				parts.NewElementWithAttributes(_mIndexDoc, child2, parts.NewParam(OfficeConstants.FontEmbedBoldItalic), parts.NewParam(OpenXmlConstants.RelIdAttribute, embeddedName.ToString(), OfficeConstants.RelNS), parts.NewParam(OpenXmlConstants.KeyAttribute, string.Format(OfficeConstants.HiddenKey, embeddedRelationship)));
            else if (font.Bold)
				parts.NewElementWithAttributes(_mIndexDoc, child2, parts.NewParam(OfficeConstants.FontEmbedBold), parts.NewParam(OpenXmlConstants.RelIdAttribute, embeddedName.ToString(), OfficeConstants.RelNS), parts.NewParam(OpenXmlConstants.KeyAttribute, string.Format(OfficeConstants.HiddenKey, embeddedRelationship)));
            else if (font.Italic)
				parts.NewElementWithAttributes(_mIndexDoc, child2, parts.NewParam(OfficeConstants.FontEmbedItalic), parts.NewParam(OpenXmlConstants.RelIdAttribute, embeddedName.ToString(), OfficeConstants.RelNS), parts.NewParam(OpenXmlConstants.KeyAttribute, string.Format(OfficeConstants.HiddenKey, embeddedRelationship)));
            else
				parts.NewElementWithAttributes(_mIndexDoc, child2, parts.NewParam(OfficeConstants.FontEmbedRegular), parts.NewParam(OpenXmlConstants.RelIdAttribute, embeddedName.ToString(), OfficeConstants.RelNS), parts.NewParam(OpenXmlConstants.KeyAttribute, string.Format(OfficeConstants.HiddenKey, embeddedRelationship)));
		}

		return font;
	}

	// Find the appropriate name for this font, either the FamilyName or a unique name that combines the FamilyName with, potentially, some index.
    internal string FontNameInUse(Font font) {
        if (font.NameInUse == null) {
            Font originalFont = _mFonts[font.Identity];
            if (originalFont.NameInUse == null) {
                if (originalFont.IsSubstituted) {
                    originalFont.NameInUse = originalFont.FamilyName;
                } else {
					int count;
					_mNames.TryGetValue(originalFont.Name, out count);
					if (count <= 0) {
                        originalFont.NameInUse = originalFont.Name;
					} else {
						while (true) {
                            originalFont.NameInUse = originalFont.Name + "_" + count;
							int count2;
							_mNames.TryGetValue(originalFont.NameInUse, out count2);
							if (count2 <= 0) // select this name
								break;
							count++;
						}
						_mNames[originalFont.NameInUse] = 1;
					}
					_mNames[originalFont.Name] = count + 1;
				}
			}
            // Another object with the same identity copies the stored font's name.
            if (!object.ReferenceEquals(font, originalFont))
                font.NameInUse = originalFont.NameInUse;
		}
        return font.NameInUse;
    }

	/// <summary>
	/// Names the part from a new counter number, using the TrueType extension and content type only
	/// for TrueType fonts, and relates it to the font table part, which must not yet be disposed.
	/// Returns the relationship id; rId gets the GUID text.
	/// </summary>
	string EmbedFont(Font font, out string rId) {
		int partNameIndex = _mSuper.NextRelIdCounter();
		string rId1 = OfficeConstants.RelId + partNameIndex.ToString();

		Uri partUri = new Uri(string.Format(OfficeConstants.FontPartPathFormat, partNameIndex, font.FontType == WebAlvetor.ABCpdf12.Exporters.Font.TFontType.TrueType ? OfficeConstants.FontTrueTypeExt : OfficeConstants.FontObfuscatedExt), UriKind.Relative);
		string contentType = font.FontType == WebAlvetor.ABCpdf12.Exporters.Font.TFontType.TrueType ? Template.WordTrueTypeFontContentType : Template.WordObfuscatedFontContentType;
		PackagePart fontPart = _mSuper.XmlPackage.CreatePart(partUri, contentType, _mSuper.Compression);
		_mIndexPart.CreateRelationship(partUri, TargetMode.Internal, WordExporterBase.RelationshipsNS + OfficeConstants.RelFontRelType, rId1);

		rId = EmbedFont(font.Stream, fontPart.GetStream(FileMode.Create, FileAccess.Write));
		return rId1;
	}

	/// <summary>
	/// XORs the first 32 bytes with a 16-byte key from a fresh GUID and copies the rest unchanged.
	/// The key reads the 32 hex digits backwards in pairs: digits ending ...A1B2 give key[0]=0xB2
	/// and key[1]=0xA1. Byte j uses key[j % 16]. Returns the GUID uppercased with hyphens.
	/// </summary>
	string EmbedFont(Stream sourceFontStream, Stream fontPartStream) {
		Guid rId = Guid.NewGuid();
		string rIdStr = rId.ToString("N").ToUpperInvariant();
		byte[] key = new byte[16];
		for (int i = 0; i < key.Length; i++)
			key[i] = Convert.ToByte(rIdStr.Substring(rIdStr.Length - (i + 1) * 2, 2), 16);

		byte[] keyBuffer = new byte[32];
		sourceFontStream.Read(keyBuffer, 0, 32);
		for (int j = 0; j < 32; j++) {
			int keyIndex = j % key.Length;
			keyBuffer[j] = (byte) (keyBuffer[j] ^ key[keyIndex]);
		}
		fontPartStream.Write(keyBuffer, 0, 32);

		FileUtils.StreamToStream(sourceFontStream, fontPartStream);
		return rId.ToString().ToUpperInvariant();
	}
}
}
