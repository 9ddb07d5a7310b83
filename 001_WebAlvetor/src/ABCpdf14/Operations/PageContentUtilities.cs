#region Using directives
using System;
using System.Text;
using System.Collections.Generic;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

#endregion



namespace WebAlvetor.ABCpdf14.Operations {
	#region PageContentUtilities
	internal sealed class PageContentUtilities {
		#region Constructor
		public PageContentUtilities() {
		}
		#endregion

		#region Internal Static
		internal static void DoPreflight(Doc doc) {
			doc.SetInfo(0, "/PDF-1.7", true);
		}
		#endregion

		#region Static Helpers
		/// <summary>
		/// Checks the page content, then every form XObject reachable from it. Objects whose IDs
		/// are added to skip are not visited again, which keeps nested or cyclic forms from being
		/// walked twice.
		/// </summary>
		internal static bool PageNeedsDeInline(Page page, bool includeAnnotations, HashSet<int> skip) {
			if (DataNeedsDeInline(page.GetContentData()))
				return true;
			List<FormXObject> stack;
			List<FormXObject> forms = new List<FormXObject>();
			foreach (Atom key in page.GetResourcesByType("XObject", includeAnnotations, true, true, true, skip)) {
				IndirectObject obj = page.ResolveObj(key);
				if (obj != null)
					skip.Add(obj.ID);
				if (obj is FormXObject)
					forms.Add((FormXObject)obj);
			}
			stack = new List<FormXObject>(forms);
			while (stack.Count > 0) {
				FormXObject fx = stack[stack.Count - 1];
				stack.RemoveAt(stack.Count - 1);
				var xobjects = new HashSet<Atom>();
				fx.GetResourceMap("XObject", true, true, skip, xobjects);
				foreach (Atom key in xobjects) {
					IndirectObject o = page.ResolveObj(key);
					if (o != null && !skip.Contains(o.ID)) {
						skip.Add(o.ID);
						if (o is FormXObject) {
							forms.Add((FormXObject)o);
							stack.Add((FormXObject)o);
						}
					}
				}
			}

			// A form whose data cannot be decompressed is treated as having no inline images
			// rather than failing the check.
			foreach (FormXObject fx in forms) {
				byte[] fxData = null;
				try {
					int length = fx.CopyDecompressedData(null, 0, int.MaxValue);
					if (length > 0) {
						fxData = new byte[length];
						fx.CopyDecompressedData(fxData, 0, int.MaxValue);
					}
				} catch {
					fxData = null;
				}
				if (DataNeedsDeInline(fxData)) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns true if data contains content possibly requiring DeInline() to get accurate
		/// and efficient results. The test does not parse the data so there can be occasional false positives,
		/// but such cases are fast and harmless.
		/// </summary>
		internal static bool DataNeedsDeInline(byte[] data) {
			if (data == null)
				return false;
			// The loop ends when no further "BI" is found or fewer than 16 bytes remain after a
			// match.
			for (int i = 0; i >= 0; i++) {
				i = Utilities.IndexOf(data, "BI", i, data.Length - i);
				if (i < 0 || data.Length - i < 16)
					break;
				String s = Encoding.ASCII.GetString(data, i, 16);
				// Text after the marker must start with whitespace followed by a name or nothing,
				// as after an inline-image begin, or the match is ignored.
				if (s.StartsWith("/Length"))
					s = s.Substring(6);
				else
					s = s.Substring(2);
				if (Char.IsWhiteSpace(s[0])) {
					s = s.Trim();
					if (s.Length == 0 || s[0] == '/')
						return true;
				}
			}
			return false;
		}
		#endregion
	}
	#endregion
}
