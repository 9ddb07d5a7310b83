/*
 * Keeps only the XObject and font resources that a page's content, and any form XObjects it draws,
 * actually use. Scan reads each content stream, resolves every used name through the Resorcerer
 * and recurses into forms, storing one RezInfo per object ID in _infos. Purge must follow the Scan
 * calls: it rewrites each recorded object's Resources from those entries. PurgeFonts must be set
 * before Scan, since it decides whether fonts are collected.
 */
using System;
using System.Collections.Generic;
using System.Text;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Operations
{
	class ResourcePurger
	{
		public bool PurgeImages, PurgeFonts;
		private Resorcerer _resorcerer = new Resorcerer();

		/// <summary>
		/// Keyed by indirect object ID; the first page that reaches an object owns its entry.
		/// </summary>
		internal Dictionary<int, RezInfo> _infos = new Dictionary<int, RezInfo>();
		internal class RezInfo
		{
			public readonly Page Page;
			public readonly IndirectObject IO;

			private RezInfo() { }
			/// <summary>
			/// Fonts stays null when fonts are not purged, and ScanObject then skips font
			/// collection.
			/// </summary>
			public RezInfo(Page page, IndirectObject io, bool purgeFonts)
			{
				Page = page;
				IO = io;
				XObjs = new();
				Fonts = purgeFonts ? new() : null;
			}

			/// <summary>
			/// Keys are resource names; values are null placeholders until ScanObject resolves
			/// them.
			/// </summary>
			public Dictionary<string, AtomAndObject> XObjs, Fonts;


			public string ToStringDbg()
			{
				var ret = new StringBuilder("RezInfo:\r\n");
				ret.AppendLine($"   Page ID: {(Page != null ? Page.ID.ToString() : "null")}");
				ret.AppendLine($"   IO ID: {(IO != null ? IO.ID.ToString() : "null")}");
				AppendItems("XObjs", XObjs, ret);
				AppendItems("Fonts", Fonts, ret);
				ret.AppendLine("---");
				return ret.ToString();
			}
			private void AppendItems(string name, Dictionary<string, AtomAndObject> items, StringBuilder sb)
			{
				if (items == null)
				{
					sb.AppendLine($"{name} (null)");
					return;
				}
				sb.AppendLine($"{name}:");
				foreach (var item in items)
				{
					var key = item.Key == null ? "null" : item.Key;
					var value = "null";
					if (item.Value != null)
					{
						var atomText = "AtomAndObject" + (item.Value.Atom != null ? item.Value.Atom.ToString() : "null");
						var objectText = $"Object {(item.Value.Object != null ? item.Value.Object.ID.ToString() : "null")}";
						value = $"{{{atomText}, {objectText}}}";
					}
					sb.AppendLine($"      '{key}': {value}");
				}
				sb.AppendLine("");
			}
		}

		public ResourcePurger() { }

		public void Scan(Page page)
		{
			ScanObject(page, page, new());
		}

		/// <summary>
		/// The done set is shared across the recursion of one Scan call, so cyclic or repeated form
		/// references are visited once.
		/// </summary>
		void ScanObject(Page p, IndirectObject io, HashSet<int> done)
		{
			if(io == null || done.Contains(io.ID))
				return;
			done.Add(io.ID);

			var asPage = io as Page;
			var asForm = io as FormXObject;

			RezInfo ri = null;
			_infos.TryGetValue(io.ID, out ri);
			if (ri == null)
			{
				ri = new RezInfo(p, io, PurgeFonts);
				_infos[io.ID] = ri;
			}
			// A form shared with an earlier-scanned page keeps that page's entry and is not
			// rescanned here.
			if (ri.Page.ID != p.ID)
				return;

			byte[] data = asPage != null ? asPage.GetContentData() : null;
			if (asForm != null)
			{
				// The first call, with no buffer, gives the decompressed length; the second fills
				// the buffer.
				data = new byte[asForm.CopyDecompressedData(null, 0, int.MaxValue)];
				asForm.CopyDecompressedData(data, 0, int.MaxValue);
			}
			var content = ArrayAtom.FromContentStream(data);

			foreach (var op in OpAtom.Find(content, new string[] { "" }))
			{
				// Only a name operand is recorded; any other operand is ignored.
				var q = OpAtom.GetParameter(content, op.Item2) as NameAtom;
				if (q != null)
					ri.XObjs[q.Text] = null;
			}

			if (ri.Fonts != null)
			{
				foreach (var op in OpAtom.Find(content, new string[] { "" }))
				{
					var parameters = OpAtom.GetParameters(content, op.Item2);
					if (parameters != null)
					{
						// The first operand is cast directly, so a non-name operand throws.
						var q = (NameAtom)parameters[0];
						ri.Fonts[q.Text] = null;
					}
				}
			}

			// Replaces the null placeholders with resolved entries; an unresolvable name throws
			// rather than being dropped.
			if (ri.XObjs != null)
			{
				var xobjs = new Dictionary<string, AtomAndObject>();
				foreach (var kvp in ri.XObjs)
				{
					var aao = _resorcerer.GetResource(io, p, ResourceType.XObject, kvp.Key);
					if (aao == null)
						throw new Exception($"{io.ID}: AtomAndObject not found for {kvp.Key}");
					xobjs[kvp.Key] = aao;
				}
				ri.XObjs = xobjs;
			}

			if (ri.Fonts != null)
			{
				var fonts = new Dictionary<string, AtomAndObject>();
				foreach (var kvp in ri.Fonts)
				{
					var aao = _resorcerer.GetResource(io, p, ResourceType.Font, kvp.Key);
					if (aao == null)
						throw new Exception($"{io.ID}: Font AtomAndObject not found for {kvp.Key}");
					fonts[kvp.Key] = aao;
				}
				ri.Fonts = fonts;
			}

			// Only forms are scanned further, since they have their own content and resources.
			foreach (var kvp in ri.XObjs)
			{
				if (kvp.Value.Object is FormXObject)
					ScanObject(p, kvp.Value.Object, done);
			}
		}

		public void Purge()
		{
			// Runs for every recorded object before any dictionary is rewritten.
			foreach (var kvp in _infos)
				IndirectObject.MakeResourcesSelfContained(kvp.Value.IO);

			foreach (var kvp in _infos)
			{
				var inf = kvp.Value;

				var rez = inf.IO.Resolve(Atom.GetItem(inf.IO.Atom, "Resources")) as DictAtom;

				if (PurgeImages)
				{
					// The existing XObject dictionary is replaced by an empty one, and only the
					// scanned names are copied back as clones.
					var dic = (DictAtom)Atom.SetItem(rez, "XObject", new DictAtom());
					foreach (var item in inf.XObjs)
						dic[item.Key] = item.Value.Atom.Clone();
				}

				if (PurgeFonts)
				{
					var dic = (DictAtom)Atom.SetItem(rez, "Font", new DictAtom());
					foreach (var item in inf.Fonts)
						dic[item.Key] = item.Value.Atom.Clone();
				}
			}
		}
	}
}
