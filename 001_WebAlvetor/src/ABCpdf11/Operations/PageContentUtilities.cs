/*
 * Provides static helpers for page content. DoPreflight checks whether any page holds a Layer
 * stream. If one does, it rereads the whole document from its own saved bytes, with encryption,
 * linearization and remapping turned off, and then puts back the caller's settings.
 * PageNeedsDeInline and DataNeedsDeInline scan a page's content, and its Form XObjects, for inline
 * image markers.
 */
using System.Text;
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Operations {
	/// <summary>
	/// Page content utilities.
	/// </summary>
	internal sealed class PageContentUtilities {
		#region Constructors
		public PageContentUtilities() {
		}
		#endregion
		#region Methods

		internal static void DoPreflight(Doc doc) {
			bool flag = false;
			int callerPage = doc.PageNumber;
			{
				int pageNumber = 1;
				int num = doc.PageCount;
				while (pageNumber <= num) {
					// This changes doc.PageNumber during the scan. The caller's page is kept
					// before it and put back after the scan.
					doc.PageNumber = pageNumber;
					// The scan stops at the first Layer found on any page. When no page has one,
					// the document is left as it was.
					foreach (StreamObject stream in ((Page)(doc.ObjectSoup[doc.Page])).GetLayers()) {
						if (stream as Layer != null) {
							flag = true;
							break;
						}
					}
					if (flag) break;
					pageNumber++;
				}
			}
			// The caller's page is put back whether or not a reread follows. The settings below
			// are saved first, because Read replaces the document state.
			doc.PageNumber = callerPage;
			if (flag) {
				bool linearize = doc.SaveOptions.Linearize;
				bool remap = doc.SaveOptions.Remap;
				bool topDown = doc.TopDown;
				UnitType units = doc.Units;
				string documentID = doc.String;
				string encryptID = doc.Encryption.String;
				int pageNumber = callerPage;
				int layer = doc.Layer;
				string rect = doc.Rect.String;
				string pos = doc.Pos.String;
				try {
					doc.Encryption.Type = EncryptionType.None;
					doc.SaveOptions.Linearize = false;
					doc.SaveOptions.Remap = false;
					// The document is saved to bytes and read straight back in. The finally block
					// then restores each saved setting, including the encryption string, even if
					// the reread fails.
					doc.Read(doc.GetData());
				} finally {
					doc.SaveOptions.Linearize = linearize;
					doc.SaveOptions.Remap = remap;
					doc.TopDown = topDown;
					doc.Units = units;
					doc.String = documentID;
					doc.Encryption.String = encryptID;
					doc.PageNumber = pageNumber;
					doc.Layer = layer;
					doc.Rect.String = rect;
					doc.Pos.String = pos;
				}
			}
		}

		internal static bool PageNeedsDeInline(Page page, bool includeAnnotations, HashSet<int> skip) {
			// Flattens the page first, so its content data is checked as one stream. Each Form
			// XObject found among the resources is then decompressed and checked in turn.
			page.Flatten(true, false);
			if (DataNeedsDeInline(page.GetContentData())) return true;
			foreach (Atom atom in page.GetResourcesByType("XObject", includeAnnotations, true, true, true, skip)) {
				StreamObject xObject = page.ResolveObj(atom) as StreamObject;
				if (xObject != null) {
					string xType = Atom.GetName(page.Resolve(Atom.GetItem(xObject.Atom, "Subtype")));
					if (xType != null && xType == "Form" && xObject != null && xObject.Decompress()) {
						if (DataNeedsDeInline(xObject.GetData())) return true;
					}
				}
			}
			return false;
		}

		internal static bool DataNeedsDeInline(byte[] data) {
			if (data == null) return false;
			// Searches for each "BI" in turn. The index++ moves the next search one byte past the
			// match, so text such as "OBIT" is looked at and then skipped.
			for (int index = 0; index >= 0; index++) {
				index = Utilities.IndexOf(data, "BI", index, data.Length - index);
				// A match with fewer than 16 bytes after its start ends the search with false,
				// because the fixed-size snippet cannot be read.
				if (index < 0 || data.Length - index < 16) return false;
				string snippet = Encoding.ASCII.GetString(data, index, 16);
				// Six characters are skipped when "BI[" starts the snippet, and two otherwise. For
				// example, "BI /W 4" becomes " /W 4…", which trims to text starting with '/' and
				// returns true.
				if (snippet.StartsWith("BI[")) snippet = snippet.Substring(6);
				else snippet = snippet.Substring(2);
				if (Char.IsWhiteSpace(snippet[0])) {
					snippet = snippet.Trim();
					// A "BI" followed by whitespace and then a name, or by nothing but
					// whitespace, counts as an inline image.
					if (snippet.Length == 0 || snippet[0] == '/') return true;
				}
			}
			return false;
		}
		#endregion
	}
}
