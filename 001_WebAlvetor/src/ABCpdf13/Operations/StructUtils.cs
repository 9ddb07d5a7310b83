/*
 * Static helpers for PDF structures: removing a named page resource, converting number trees to
 * and from a flat dictionary, parsing semicolon-separated style strings, and reading or replacing
 * the content bytes of pages and form XObjects.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Operations
{
	class StructUtils
	{
		public StructUtils() {}

		/// <summary>
		/// Both the Resources entry and the typed sub-dictionary are resolved, so indirect
		/// references work at either level.
		/// </summary>
		public static void RemoveResource(Page page, string type, string name)
		{
			Atom resources = page.Resolve(Atom.GetItem(page.Atom, "Resources"));
			Atom.RemoveItem(page.Resolve(Atom.GetItem(resources, type)), name);
		}

		public static Dictionary<int, Atom> LoadNumberTree(IndirectObject io, DictAtom root)
		{
			var tree = new Dictionary<int, Atom>();
			LoadNumberTreeSub(io, root, tree);
			return tree;
		}

		/// <summary>
		/// Kids are walked recursively before this node's own Nums, so on duplicate keys the node's
		/// values overwrite its descendants'. Nums is read in pairs and an odd trailing element is
		/// ignored: [0 a 3 b 5] gives {0: a, 3: b}.
		/// </summary>
		private static void LoadNumberTreeSub(IndirectObject io, DictAtom branch, Dictionary<int, Atom> tree)
		{
			if (branch != null)
			{
				ArrayAtom kids = io.Resolve(Atom.GetItem(branch, "Kids")) as ArrayAtom;
				if (kids != null) foreach (Atom kid in kids) LoadNumberTreeSub(io, kid as DictAtom, tree);
				ArrayAtom nums = io.Resolve(Atom.GetItem(branch, "Nums")) as ArrayAtom;
				int i, len = nums == null ? 0 : nums.Count;
				for (i = 0; i + 1 < len; i += 2)
				{
					NumAtom num = nums[i] as NumAtom;
					tree[num.Num] = nums[i + 1];
				}
			}
		}

		/// <summary>
		/// Writes one flat node with keys sorted ascending; the object is added to the soup before
		/// being filled and returned to the caller to reference.
		/// </summary>
		public static IndirectObject SaveNumberTree(Dictionary<int, Atom> tree, ObjectSoup soup)
		{
			var io = IndirectObject.FromString("<</Nums[]>>");
			soup.Add(io);
			var nums = Atom.GetItem(io.Atom, "Nums") as ArrayAtom;
			var keys = new List<int>(tree.Keys);
			keys.Sort();
			foreach (int key in keys)
			{
				nums.Add(key);
				nums.Add(tree[key]);
			}
			return io;
		}

		/// <summary>
		/// Parse a style string into lower-case names and their values.
		/// </summary>
		public static Dictionary<string, string> ParseStyle(string style)
		{
			// Example: "Color: Red; width:2;x" gives {"color": "Red", "width": "2"}; only names
			// are lower-cased, and later duplicates win.
			var results = new Dictionary<string, string>();
			var pairs = style.Split(';');
			foreach (string pair in pairs)
			{
				int i = pair.IndexOf(':');
				// Skips parts with no colon or with the colon first, which have no name.
				if (i <= 0) continue;
				string name = pair.Substring(0, i).Trim().ToLowerInvariant();
				string val = pair.Substring(i + 1).Trim();
				results[name] = val;
			}
			return results;
		}

		/// <summary>
		/// Annotations yield an empty array and any other object type yields null, so callers can
		/// tell unsupported objects apart.
		/// </summary>
		public static Byte[] GetContentData(IndirectObject io)
		{
			Page page = io as Page;
			if (page != null) return page.GetContentData();
			FormXObject xo = io as FormXObject;
			if (xo != null) return xo.GetData(true);
			if (io is Annotation) return new Byte[0];
			return null;
		}

		/// <summary>
		/// A page is handed the full buffer with index and count, while a form XObject receives a
		/// copied slice of count bytes and is recompressed; other objects return null.
		/// </summary>
		public static StreamObject SetContentData(IndirectObject io, Byte[] data, int index, int count)
		{
			Page page = io as Page;
			if (page != null) return page.SetContentData(data, index, count, true);
			FormXObject xo = io as FormXObject;
			if (xo != null)
			{
				Byte[] part = new Byte[count];
				Array.Copy(data, index, part, 0, count);
				xo.SetData(part, true);
				xo.CompressFlate();
				return xo;
			}
			return null;
		}
	}
}
