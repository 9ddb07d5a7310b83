/*
 * Models a PDF dictionary whose entries can become library atoms, either as a new DictAtom or
 * merged into an existing one. It also assigns resource names to indirect objects. Entries are
 * keyed by string with ordinal comparison, and each keeps the PdfName made for its key. Subclasses
 * can report names taken outside the dictionary through the two virtual hooks.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.FlashEngine {
	internal abstract class PdfData : PdfContent {
		public abstract Atom ToAtom();
	}

	internal class PdfDictionary : PdfData {
		#region DictionaryValue
		[StructLayout(LayoutKind.Auto)]
		protected struct DictionaryValue {
			public PdfName Name;
			public PdfData Value;
			public DictionaryValue(PdfName name, PdfData value) {
				Name = name;
				Value = value;
			}
		}
		#endregion

		protected Dictionary<string, DictionaryValue> _dict;

		// constructor
		public PdfDictionary() {
			_dict = new Dictionary<string, DictionaryValue>(StringComparer.Ordinal);
		}

		// properties

		public int Count {
			get { return _dict.Count; }
		}

		// methods

		public override Atom ToAtom() {
			DictAtom dict = new DictAtom();
			foreach (DictionaryValue fieldValue in _dict.Values)
				dict[fieldValue.Name.AtomKey] = fieldValue.Value.ToAtom();
			return dict;
		}

		public override string ToString() {
			StringBuilder builder = new StringBuilder("<<");
			foreach (DictionaryValue fieldValue in _dict.Values)
				builder.Append(fieldValue.Name).Append(' ').Append(fieldValue.Value.ToString()).Append('\x0a');
			builder.Append(">>");
			return builder.ToString();
		}

		/// <summary>
		/// Plain values overwrite the matching entry in outAtom. A nested dictionary is merged
		/// recursively when outAtom's entry resolves through obj to a DictAtom, and replaces that
		/// entry otherwise.
		/// </summary>
		public void FillAtom(IndirectObject obj, DictAtom outAtom) {
			foreach (DictionaryValue memberValue in _dict.Values) {
				if ((memberValue.Value as PdfDictionary) == null) {
					outAtom[memberValue.Name.AtomKey] = memberValue.Value.ToAtom();
				} else {
					DictAtom resDict = obj.Resolve(outAtom[memberValue.Name.AtomKey]) as DictAtom;
					if (resDict == null) {
						outAtom[memberValue.Name.AtomKey] = ((PdfDictionary) memberValue.Value).ToAtom();
					} else {
						((PdfDictionary) memberValue.Value).FillAtom(obj, resDict);
					}
				}
			}
		}

		protected virtual bool HasExternalKey(string extKey) {
			return false;
		}

		protected virtual string FindExternalReference(IndirectObject obj) {
			return null;
		}

		public virtual void Clear() {
			_dict.Clear();
		}

		/// <summary>
		/// Dictionary.Add throws on a duplicate key, so the reference methods check for a clash
		/// before calling this.
		/// </summary>
		public PdfName Add(string key, PdfData value) {
			PdfName name = new PdfName(key);
			_dict.Add(key, new DictionaryValue(name, value));
			return name;
		}

		public PdfName AddReference(string keyPrefix, ref int keyHint, IndirectObject obj) {
			NumberFormatInfo fi = NumberFormatInfo.InvariantInfo;
			// With prefix "P" and ID 7 the name is "P7"; the external check drops the first
			// character of the name.
			string resName = keyPrefix + obj.ID.ToString(fi);
			if (_dict.ContainsKey(resName) ||
					HasExternalKey(resName.Substring(1)))
				return ReserveReferenceName(keyPrefix, ref keyHint, obj);
			return Add(resName, new PdfReference(obj));
		}

		public PdfName GetReferenceName(string keyPrefix, ref int keyHint, IndirectObject obj) {
			NumberFormatInfo fi = NumberFormatInfo.InvariantInfo;
			string resName = keyPrefix + obj.ID.ToString(fi);

			bool hasKey;
			DictionaryValue resValue;
			PdfReference resRef;
			if (_dict.TryGetValue(resName, out resValue)) {
				resRef = resValue.Value as PdfReference;
				if (resRef != null && resRef.References(obj)) {
					obj = resRef.Object;
					return resValue.Name;
				}
				hasKey = true;
			} else if (_dict.Count <= 0) {
				string extRef = FindExternalReference(obj);
				if (extRef != null)
					return Add("Ext:/" + extRef, new PdfReference(obj));
				return Add(resName, new PdfReference(obj));
			} else {
				hasKey = HasExternalKey(resName.Substring(1));
			}
			// Scans every entry for an existing reference to obj stored under some other name.
			foreach (DictionaryValue value in _dict.Values) {
				resRef = value.Value as PdfReference;
				if (resRef != null && resRef.References(obj)) {
					obj = resRef.Object;
					return value.Name;
				}
			}

			string ext = FindExternalReference(obj);
			if (ext != null)
				return Add("Ext:/" + ext, new PdfReference(obj));
			if (!hasKey)
				return Add(resName, new PdfReference(obj));
			return ReserveReferenceName(keyPrefix, ref keyHint, obj);
		}

		private PdfName ReserveReferenceName(string keyPrefix, ref int keyHint, IndirectObject obj) {
			NumberFormatInfo fi = NumberFormatInfo.InvariantInfo;

			// Tries prefix+hint upward from keyHint, or from 1 when keyHint is not positive,
			// wrapping from int.MaxValue to 1. It returns null after a full cycle with nothing
			// free. With keyHint 0 and "P1" taken, "P2" is used and keyHint becomes 3.
			int startHint = keyHint <= 0 ? 1 : keyHint;
			int hint = startHint;
			do {
				string reserveName = keyPrefix + hint.ToString(fi);
				if (hint >= int.MaxValue)
					hint = 1;
				else
					hint++;
				if (!_dict.ContainsKey(reserveName) &&
						!HasExternalKey(reserveName.Substring(1))) {
					keyHint = hint;
					return Add(reserveName, new PdfReference(obj));
				}
			} while (hint != startHint);
			return null;
		}
	}
}
