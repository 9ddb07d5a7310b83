/*
 * Presents the form of a Doc. Form settings live on the document and are read and written through
 * GetInfo and SetInfo on object 0. The field tree is read from the object soup and cached in
 * mFields. Stamp and Refresh clear that cache so the next Fields access rebuilds it, and the
 * indexer walks a dotted full name one level at a time.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf9.Objects;
namespace WebAlvetor.ABCpdf9
{
	[Category("Component")]
	[Description("XForm Class.")]
	public class XForm
	{
		#region Instance Management
		internal XForm(Doc inDoc)
		{
			mDoc = inDoc;
		}
		#endregion
		#region Instance Data
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Doc mDoc;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Fields mFields;
		#endregion
		#region XForm Properties
		[Category("Settings")]
		[Description("All top level fields in the form.")]
		public virtual Fields Fields {
			get {
				if (mFields == null) {
					// On first access the list is built from the kids of object 0 in the object
					// soup. It is then reused until Stamp or Refresh sets it back to null.
					mFields = Field.GetKidsAsFields(0, mDoc.ObjectSoup);
				}
				return mFields;
			}
		}

		[Category("Settings")]
		[Description("Whether values should be formatted before insertion into fields.")]
		public virtual bool FormatFields {
			get {
				return mDoc.GetInfoBool(0, XInfo.FormatFields);
			}
			set {
				mDoc.SetInfo(0, XInfo.FormatFields, value);
			}
		}

		[Category("Settings")]
		[Description("The format provider for formatting dates and times.")]
		public virtual IFormatProvider DateTimeFormat {
			get {
				return mDoc.mFormDateTimeFormat;
			}
			set {
				mDoc.SetFormDateTimeFormat(value);
			}
		}

		[Category("Settings")]
		[Description("Whether field appearances should be pre-generated.")]
		public virtual bool GenerateAppearances {
			get {
				return mDoc.GetInfoBool(0, XInfo.FormGenerateAppearances);
			}
			set {
				mDoc.SetInfo(0, XInfo.FormGenerateAppearances, value);
			}
		}

		[Category("Settings")]
		[Description("Whether the viewer should automatically regenerate field appearances.")]
		public virtual bool NeedAppearances {
			get {
				return mDoc.GetInfoBool(0, XInfo.FormNeedAppearances);
			}
			set {
				mDoc.SetInfo(0, XInfo.FormNeedAppearances, value);
			}
		}
		#endregion
		#region Public Methods
		[Category("Settings")]
		[Description("The full names of all the fields in the document.")]
		public string[] GetFieldNames()
		{
			return mDoc.ObjectSoup.Catalog.GetFieldNames();
		}

		[Category("Settings")]
		[Description("Returns a particular field referenced by full name.")]
		public Field this[string name] {
			get {
				Field field = null;
				// For "a.b.c" the walk looks up Fields["a"], then that field's Kids["b"], then
				// Kids["c"]. If any lookup yields null, the loop stops and null is returned.
				string[] names = name.Split(new char[] { '.' });
				for (int i = 0; i < names.Length; i++) {
					field = i == 0 ? Fields[names[i]] : field.Kids[names[i]];
					if (field == null) {
						break;
					}
				}
				return field;
			}
		}

		[Category("Settings")]
		[Description("Stamp all fields into the document.")]
		public void Stamp()
		{
			// The returned value is not used; the info is read before any field is stamped.
			mDoc.GetInfo(mDoc.Root, XInfo.FormGenerateAppearances);
			foreach (Field field in Fields) {
				// Null entries in the field list are skipped.
				if (field != null) {
					field.Stamp();
				}
			}
			// Dropping the cache after stamping makes the next Fields access read the document
			// again.
			mFields = null;
		}

		[Category("Settings")]
		[Description("Refresh and reload the document fields.")]
		public void Refresh()
		{
			mFields = null;
		}

		[Category("Settings")]
		[Description("Make fields unique across pages, duplicating fields if necessary.")]
		public void MakeFieldsUnique()
		{
			MakeFieldsUnique(null);
		}

		[Category("Settings")]
		[Description("Make fields unique across pages, duplicating fields if necessary.")]
		public void MakeFieldsUnique(string token)
		{
			// A null token falls back to XConst.Id. KeepAlive keeps the Doc reachable until the
			// inner call returns.
			mDoc.mDoc.MakeFieldsUnique(token ?? XConst.Id);
			GC.KeepAlive(mDoc);
		}
		#endregion
	}
}
