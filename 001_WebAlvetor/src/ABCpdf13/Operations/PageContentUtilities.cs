using System;
using System.Collections.Generic;
using System.Text;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Filters;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.Operations {
	using Atoms;
	using _ = WebAlvetor.ABCpdf14.Internal.Utilities.Macros;
	internal sealed class PageContentUtilities {
		public PageContentUtilities() {
		}
		/// <summary>
		/// If any page has a layer, the document is saved and re-read so its content can be
		/// rewritten, with the Doc's settings restored afterwards.
		/// </summary>
		internal static void DoPreflight(Doc doc) {
			bool hasLayers = false;
			int callerPage = doc.PageNumber;
			// are there layers
			for (int n = 1; n <= doc.PageCount; n++) {
				doc.PageNumber = n;
				// Stops scanning at the first Layer found; one is enough to trigger the round
				// trip.
				foreach (StreamObject stream in ((Page)doc.ObjectSoup[doc.Page]).GetLayers()) {
					if (stream is Layer) {
						hasLayers = true;
						break;
					}
				}
				if (hasLayers) {
					break;
				}
			}
			doc.PageNumber = callerPage;
			if (hasLayers) {
				int? oldLvl = doc.SaveOptions.CompressionLevel;
				bool oldLin = doc.SaveOptions.Linearize;
				bool oldRemap = doc.SaveOptions.Remap;
				bool oldTop = doc.TopDown;
				UnitType oldUnits = doc.Units;
				string oldStr = doc.String;
				string oldEn = doc.Encryption.String;
				int oldPage = callerPage;
				int oldLayer = doc.Layer;
				string oldRect = doc.Rect.String;
				string oldPos = doc.Pos.String;
				try {
					// remove encryption, or we'll not be able to deinline content streams
					doc.Encryption.Type = 0;
					// no need to linearize or remap in this case
					doc.SaveOptions.Linearize = false;
					doc.SaveOptions.Remap = false;
					// The round trip runs without encryption, linearisation or remapping; the
					// finally block puts the saved options back.
					doc.Read(doc.GetData());
				} finally {
					doc.SaveOptions.CompressionLevel = oldLvl;
					doc.SaveOptions.Linearize = oldLin;
					doc.SaveOptions.Remap = oldRemap;
					doc.TopDown = oldTop;
					doc.Units = oldUnits;
					doc.String = oldStr;
					doc.Encryption.String = oldEn;
					doc.PageNumber = oldPage;
					doc.Layer = oldLayer;
					doc.Rect.String = oldRect;
					doc.Pos.String = oldPos;
				}
			}
		}

		/// <summary>
		/// True when the page content, or any form XObject it reaches, has data that
		/// DataNeedsDeInline flags; skip collects visited object IDs so shared or cyclic XObjects
		/// are checked once.
		/// </summary>
		internal static bool PageNeedsDeInline(Page page, bool includeAnnotations, HashSet<int> skip) {
			// do content streams need fixing
			if (DataNeedsDeInline(page.GetContentData())) {
				return true;
			}
			// do any other streams need fixing (this is not essential, but helps gives "holy grail" compatibility, and
			// is automatic for layers)
			// use the same logic as flatten content, so that all decendants are taken care of
			// and bail on first need to inline
			List<FormXObject> xobjs, pending = new List<FormXObject>();
			foreach (Atom name in page.GetResourcesByType(Names.XObject, includeAnnotations, true, true, true, skip)) {
				IndirectObject iobj = page.ResolveObj(name);
				if (iobj != null) {
					skip.Add(iobj.ID);
				}
				FormXObject obj = iobj as FormXObject;
				if (obj != null) {
					pending.Add(obj);
				}
			}
			xobjs = new List<FormXObject>(pending);
			// Depth-first walk over nested form XObjects, using pending as a stack.
			while (pending.Count > 0) {
				FormXObject obj = pending[pending.Count - 1];
				pending.RemoveAt(pending.Count - 1);
				{
					HashSet<Atom> seen = new HashSet<Atom>();
					obj.GetResourceMap(Names.XObject, true, true, skip, seen);
					foreach (Atom item in seen) {
						IndirectObject iobj = page.ResolveObj(item);
						if (iobj != null && !skip.Contains(iobj.ID)) {
							skip.Add(iobj.ID);
							FormXObject xobj = iobj as FormXObject;
							if (xobj != null) {
								xobjs.Add(xobj);
								pending.Add(xobj);
							}
						}
					}
				}
			}
			foreach (FormXObject xobj in xobjs) {
				byte[] data = null;
				try {
					// First call with a null buffer only gets the length; unreadable data is
					// treated as not needing the rewrite.
					int len = xobj.CopyDecompressedData(null, 0, int.MaxValue);
					if (len > 0) {
						data = new byte[len];
						xobj.CopyDecompressedData(data, 0, int.MaxValue);
					}
				} catch {
					data = null;
				}
				if (DataNeedsDeInline(data)) {
					return true;
				}
			}
			// nothing
			return false;
		}

		internal static bool DataNeedsDeInline(byte[] data) {
			if (data == null) {
				return false;
			}
			// Each match moves the search on by one byte; a negative index from IndexOf ends the
			// loop.
			for (int bidx = 0; bidx >= 0; bidx++) {
				bidx = Utilities.IndexOf(data, _.kci("QwomJKrqEkusmHPpulo"), bidx, data.Length - bidx);
				// Needs 16 bytes after the match to inspect the following text; shorter tails are
				// skipped.
				if (bidx < 0 || data.Length - bidx < 16) {
					break;
				}
				string s = Encoding.ASCII.GetString(data, bidx, 16);
				if (s.StartsWith(_.kci("QwomJKrqjE47mHU"))) {
					s = s.Substring(6);
				} else {
					s = s.Substring(2);
				}
				// Only whitespace followed by nothing or a name counts as a hit.
				if (char.IsWhiteSpace(s[0])) {
					s = s.Trim();
					if (s.Length == 0 || s[0] == '/') {
						return true;
					}
				}
			}
			return false;
		}
	}
}
