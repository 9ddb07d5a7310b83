using System;
using System.ComponentModel;

using Objects=WebAlvetor.ABCpdf8.Objects;

namespace WebAlvetor.ABCpdf8
{
	/// <summary>
	/// Document form capsule, provides collective field control for a document.
	/// </summary>
	[Category("Component"), Description("XForm Class.")]
	public class XForm
	{
		internal Doc		mDoc;
		/// <summary>
		/// Lazily filled by Fields and cleared by Stamp and Refresh. Null means it must be reloaded
		/// from the object soup.
		/// </summary>
		internal Objects.Fields mFields;

		internal XForm(Doc inDoc) {
			mDoc = inDoc;
		}

		/// <summary>
		/// All top level fields in the form.
		/// </summary>
		[Category("Settings"), Description("All top level fields in the form.")]
		public virtual Objects.Fields Fields {
			get {
				// Built on first use and reused until Stamp or Refresh clears it. Changes made to
				// the document by other means stay hidden until then.
				if(mFields == null) {
					mFields = Objects.Field.GetKids(0, mDoc.ObjectSoup);
				}
				return mFields;
			}
		}

		/// <summary>
		/// Whether values should be formatted before insertion into fields.
		/// </summary>
		[Category("Settings"), Description("Whether values should be formatted before insertion into fields.")]
		public virtual bool FormatFields { 
			// Stored as document info on object 0, the same place the setter writes. The other
			// flags below follow the same pattern.
			get { return mDoc.GetInfoBool(0, am.bkj(1512981548)); } 
			set { mDoc.SetInfo(0, am.bkj(1512981548), value); }
		}

		/// <summary>
		/// The format provider for formatting dates and times in fields.
		/// </summary>
		[Category(@"Settings"), Description("The format provider for formatting dates and times.")]
		public virtual System.IFormatProvider DateTimeFormat { 
			get { return mDoc.mFormDateTimeFormat; }
			set { mDoc.SetFormDateTimeFormat(value); }
		}

		/// <summary>
		/// Whether field appearances should be pre-generated.
		/// </summary>
		[Category(@"Settings"), Description(@"Whether field appearances should be pre-generated.")]
		public virtual bool GenerateAppearances { 
			get { return mDoc.GetInfoBool(0, am.bkj(1512981555)); } 
			set { mDoc.SetInfo(0, am.bkj(1512981555), value); }
		}

		/// <summary>
		/// Whether the viewer should automatically regenerate field appearances.
		/// </summary>
		[Category(@"Settings"), Description(@"Whether the viewer should automatically regenerate field appearances.")]
		public virtual bool NeedAppearances { 
			get { return mDoc.GetInfoBool(0, am.bkj(1512981529)); } 
			set { mDoc.SetInfo(0, am.bkj(1512981529), value); }
		}

		/// <summary>
		/// The full names of all the fields in the document.
		/// </summary>
		[Category("Settings"), Description("The full names of all the fields in the document.")]
		public string[] GetFieldNames()
		{
			return mDoc.ObjectSoup.Catalog.GetFieldNames();
		}

		/// <summary>
		/// Returns a particular field referenced by full name.
		/// </summary>
		[Category("Settings"), Description("Returns a particular field referenced by full name.")]
		public Objects.Field this[string name] {
			get {
				Objects.Field field = null;
				// The name is a dotted full name, such as "a.b.c". The first part is looked up
				// among the top-level fields and each later part among the previous field's Kids.
				// A null name throws here.
				string[] parts = name.Split('.');
				for(int e = 0; e != parts.Length; e++) {
					field = (e == 0 ? Fields[parts[e]] : field.Kids[parts[e]]);
					// A missing part ends the walk, so the indexer returns null instead of
					// dereferencing a null field.
					if(field == null) {
						break;
					}
				}
				return field;
			}
		}

		/// <summary>
		/// Stamp all fields into the document.
		/// </summary>
		[Category("Settings"), Description("Stamp all fields into the document.")]
		public void Stamp()
		{
			mDoc.GetInfo(mDoc.Root, am.bkj(1512981555));

			// stamp all fields
			foreach(Objects.Field t_field in Fields) {
				// Null entries in the collection are skipped.
				if(t_field != null) {
					t_field.Stamp();
				}
			}

			// lose local field cache
			mFields = null;
		}

		/// <summary>
		/// Refresh and reload the document fields.
		/// </summary>
		[Category("Settings"), Description("Refresh and reload the document fields.")]
		public void Refresh()
		{
			mFields = null;
		}
	
		/// <summary>
		/// Make fields unique across pages, duplicating fields if necessary.
		/// </summary>
		[Category("Settings"), Description("Make fields unique across pages, duplicating fields if necessary.")]
		public void MakeFieldsUnique() { MakeFieldsUnique(null); }
		/// <summary>
		/// Make fields unique across pages, duplicating fields if necessary.
		/// </summary>
		[Category("Settings"), Description("Make fields unique across pages, duplicating fields if necessary.")]
		public void MakeFieldsUnique(string token)
		{
			// A null token falls back to "[P]".
			mDoc.mDoc.MakeFieldsUnique(token ?? "[P]");
			// Keeps the Doc reachable until the native call has returned, so it cannot be
			// collected while its inner document is still in use.
			GC.KeepAlive(mDoc);
		}
	}
}
