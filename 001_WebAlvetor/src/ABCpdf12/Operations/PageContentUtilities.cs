using System;
using System.Collections.Generic;

using am = WebAlvetor.AnyMap18h.AnyMap;
using an = WebAlvetor.ABCpdf12.Atoms;
using on = WebAlvetor.ABCpdf12.Objects;
using win = WebAlvetor.ABCpdf14.Internal;


namespace WebAlvetor.ABCpdf12.Operations {
	// page content utils
	internal sealed class PageContentUtilities {
		public PageContentUtilities() {
		}
		// preflight the document to remove layers and inlines
		internal static void DoPreflight(Doc doc) {
			// see if need to read doc again to remove inlines - we're only interested in rendering, so can strip all layers
			bool hasLayers = false;
			// Stops at the first page that has any layer; there is no need to scan the rest.
			int nCallerPage = doc.PageNumber;
			for (int p = 1; p <= doc.PageCount; p++) {
				doc.PageNumber = p;
				foreach (on.StreamObject o in ((on.Page)doc.ObjectSoup[doc.Page]).GetLayers()) {
					if (o is on.Layer) {
						hasLayers = true;
						break;
					}
				}
				if (hasLayers) break;
			}
			doc.PageNumber = nCallerPage;
			// if so, read it again
			if (hasLayers) {
				// The settings below are captured before the reread and restored in finally, so
				// that the document looks unchanged to the caller even if Read throws.
				bool bLinearize = doc.SaveOptions.Linearize;
				bool bRemap = doc.SaveOptions.Remap;
				bool bTopDown = doc.TopDown;
				UnitType eUnits = doc.Units;
				string sData = doc.String;
				string sEncryption = doc.Encryption.String;
				int nPage = nCallerPage;
				int nLayer = doc.Layer;
				string sRect = doc.Rect.String;
				string sPos = doc.Pos.String;
				try {
					// Encryption, linearization and remapping are turned off so that GetData
					// produces output Read can load straight back in, with the same object
					// numbering.
					doc.Encryption.Type = 0;
					doc.SaveOptions.Linearize = false;
					doc.SaveOptions.Remap = false;
					doc.Read(doc.GetData());
				} finally {
					doc.SaveOptions.Linearize = bLinearize;
					doc.SaveOptions.Remap = bRemap;
					doc.TopDown = bTopDown;
					doc.Units = eUnits;
					doc.String = sData;
					doc.Encryption.String = sEncryption;
					doc.PageNumber = nPage;
					doc.Layer = nLayer;
					doc.Rect.String = sRect;
					doc.Pos.String = sPos;
				}
			}
		}

		// look for inline images in page
		internal static bool PageNeedsDeInline(on.Page page, bool includeAnnotations, HashSet<int> skip) {
			// flatten the annotations temporarily so we can search them
			page.Flatten(true, true);
			if (DataNeedsDeInline(page.GetContentData())) return true;
			// might need to de-inline inside forms, as more image ops might become visible
			foreach (an.Atom a in page.GetResourcesByType(am.bkj(1512967730), includeAnnotations, true, true, true, skip)) {
				on.StreamObject so = page.ResolveObj(a) as on.StreamObject;
				if (so != null) {
					string s = an.Atom.GetName(page.Resolve(an.Atom.GetItem(so.Atom, am.bkj(1512964490))));
					if (s != null && s == am.bkj(1512987384) && so != null) {
						// just in case
						byte[] baFormContentData = null;
						try {
							// The first call, made without a buffer, only measures the size
							// needed. Any decode failure leaves the data null, which counts as no
							// inline image.
							int len = so.CopyDecompressedData(null, 0, int.MaxValue);
							if (len > 0) {
								baFormContentData = new byte[len];
								so.CopyDecompressedData(baFormContentData, 0, int.MaxValue);
							}
						} catch {
							baFormContentData = null;
						}
						if (DataNeedsDeInline(baFormContentData)) return true;
					}
				}
			}
			return false;
		}
		// scan a block of data for inline images
		internal static bool DataNeedsDeInline(byte[] data) {
			// check for nulls
			if (data == null) return false;
			// Each match moves the search forward; the loop stops when no match is found or fewer
			// than 16 bytes remain, because the check needs a 16-byte window.
			for (int n = 0; n >= 0; n++) {
				// BI
				n = win.Utilities.IndexOf(data, am.bkj(1512987383), n, data.Length - n);
				// if we find a BI
				if (n >= 0 && (data.Length - n) >= 16) {
					// check if BI is followed by whitespace or name (key)
					string a = System.Text.Encoding.ASCII.GetString(data, n, 16);
					// When the longer marker is found, its text is skipped before the following
					// characters are checked.
					if (a.StartsWith(am.bkj(1512987340))) {
						a = a.Substring(6);
					} else {
						a = a.Substring(2);
					}
					if (Char.IsWhiteSpace(a[0])) {
						a = a.Trim();
						// A match counts as an inline image only when whitespace follows it and
						// then either a name or the end of the window; this avoids false hits
						// where the bytes are part of a longer name.
						if (a.Length == 0 || a[0] == '/') return true; // this is an inline image
					}
				} else {
					break;
				}
			}
			return false;
		}
	}
}
