/*
 * Exposes the interactive form of a Doc. It keeps a lazily built, cached collection of top-level
 * fields and can find a field by dotted full name by walking down through child fields. Three
 * boolean form settings are kept in the Doc's info store rather than in this object. Stamp and
 * Refresh both drop the cache, so the next Fields access reloads the fields from the document.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf6.Objects;

namespace WebAlvetor.ABCpdf6 {
	[Category("Component"), Description("XForm Class.")]
	public class XForm {
		internal Doc mDoc;
		/// <summary>
		/// Cache of the top-level field collection; null means it is rebuilt from the document's
		/// object soup on the next Fields access.
		/// </summary>
		internal Fields mFields;
		internal XForm(Doc inDoc) {
			mDoc = inDoc;
		}
		[Category("Settings"), Description("All top level fields in the form.")]
		public virtual Fields Fields {
			get {
				// Built at most once per cache lifetime; Field.GetKids(0, ...) supplies the
				// top-level set.
				if (mFields == null) {
					mFields = Field.GetKids(0, mDoc.ObjectSoup);
				}
				return mFields;
			}
		}
		[Category("Settings"), Description("Whether values should be formatted before insertion into fields.")]
		public virtual bool FormatFields {
			get {
				// Read and written through the Doc's info at ID 0, so the setting follows the Doc
				// and not this wrapper.
				return mDoc.GetInfoBool(0, am.bkj(1512981548));
			}
			set {
				mDoc.SetInfo(0, am.bkj(1512981548), value);
			}
		}
		[Category("Settings"), Description("Whether field appearances should be pre-generated.")]
		public virtual bool GenerateAppearances {
			get {
				return mDoc.GetInfoBool(0, am.bkj(1512981555));
			}
			set {
				mDoc.SetInfo(0, am.bkj(1512981555), value);
			}
		}
		[Category("Settings"), Description("Whether the viewer should automatically regenerate field appearances.")]
		public virtual bool NeedAppearances {
			get {
				return mDoc.GetInfoBool(0, am.bkj(1512981529));
			}
			set {
				mDoc.SetInfo(0, am.bkj(1512981529), value);
			}
		}
		[Category("Settings"), Description("The full names of all the fields in the document.")]
		public string[] GetFieldNames() {
			return mDoc.ObjectSoup.Catalog.GetFieldNames();
		}
		[Category("Settings"), Description("Returns a particular field referenced by full name.")]
		public Field this[string name] {
			get {
				Field result = null;
				// Full names are dot-separated. For "a.b.c" the loop looks up Fields["a"], then
				// that field's Kids["b"], then its Kids["c"]. A missing part returns null at once
				// instead of indexing into null, and a null name throws before the loop starts.
				string[] parts = name.Split(new char[] { '.' });
				for (int i = 0; i < parts.Length; i++) {
					result = (i == 0 ? Fields[parts[i]] : result.Kids[parts[i]]);
					if (result == null) {
						break;
					}
				}
				return result;
			}
		}
		[Category("Settings"), Description("Stamp all fields into the document.")]
		public void Stamp() {
			mDoc.GetInfo(mDoc.Root, am.bkj(1512981555));
			foreach (Field f in Fields) {
				// Null entries in the collection are skipped.
				if (f != null) {
					f.Stamp();
				}
			}
			// The cache is dropped so the next Fields access rebuilds the collection from the
			// document after stamping.
			mFields = null;
		}
		[Category("Settings"), Description("Refresh and reload the document fields.")]
		public void Refresh() {
			mFields = null;
		}
	}
}
