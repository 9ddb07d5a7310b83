/*
 * Gives a document's interactive form an object interface in which fields are read lazily from the
 * document's object soup, cached, and found by dotted full name. Form-wide flags live in the
 * document's info store on object 0, so every setter writes straight through to the Doc. Stamp and
 * Refresh both drop the cached field list, so the next Fields access reloads it.
 */
namespace WebAlvetor.ABCpdf7 {
	using System;

	using System.ComponentModel;

	using WebAlvetor.ABCpdf14.Internal;
	using WebAlvetor.ABCpdf7.Objects;

	using am = WebAlvetor.ABCpdf14.Internal.Delegates;

	/// <summary>
	/// XForm Class.
	/// </summary>
	[Category("Component"), Description("XForm Class.")]
	public class XForm {
		internal Doc mDoc;

		/// <summary>
		/// Cache of top-level fields; null means not yet loaded, or cleared by Stamp or Refresh.
		/// </summary>
		internal Fields mFields = null;
		internal XForm( Doc inDoc ) {
			mDoc = inDoc;
			}

		[Category("Settings"), Description("All top level fields in the form.")]
		virtual public Fields Fields { get {
			// Loaded on first access from object 0 of the soup, then reused until cleared.
			if ( mFields==null )
				mFields=Field.GetKids( 0, mDoc.ObjectSoup );
			return mFields;
			} }

		[Category("Settings"), Description("Whether values should be formatted before insertion into fields.")]
		virtual public bool FormatFields { get {
			return mDoc.GetInfoBool( 0, am.bkj(1512981548) );
			} set {
			mDoc.SetInfo( 0, am.bkj(1512981548), value );
			} }

		[Category("Settings"), Description("The format provider for formatting dates and times.")]
		virtual public IFormatProvider DateTimeFormat { get {
			return mDoc.mFormDateTimeFormat;
			} set {
			mDoc.SetFormDateTimeFormat( value );
			} }

		[Category("Settings"), Description("Whether field appearances should be pre-generated.")]
		virtual public bool GenerateAppearances { get {
			return mDoc.GetInfoBool( 0, am.bkj(1512981555) );
			} set {
			mDoc.SetInfo( 0, am.bkj(1512981555), value );
			} }

		[Category("Settings"), Description("Whether the viewer should automatically regenerate field appearances.")]
		virtual public bool NeedAppearances { get {
			return mDoc.GetInfoBool( 0, am.bkj(1512981529) );
			} set {
			mDoc.SetInfo( 0, am.bkj(1512981529), value );
			} }

		[Category("Settings"), Description("The full names of all the fields in the document.")]
		public string[] GetFieldNames() {
			return mDoc.ObjectSoup.Catalog.GetFieldNames();
			}

		[Category("Settings"), Description("Returns a particular field referenced by full name.")]
		public Field this[ string name ] { get {
			Field o=null;
			// Walks the dotted path: for "a.b", "a" is looked up in the top-level Fields, then "b"
			// in that field's Kids. A missing segment ends the loop with null, and a null name
			// throws on Split.
			string[] names=name.Split('.');
			for ( int i=0;i<names.Length;i++ ) {
				o=i==0?Fields[ names[ i ] ]:o.Kids[ names[ i ] ];
				if ( o==null )
					break;
				}
			return o;
			} }

		[Category("Settings"), Description("Stamp all fields into the document.")]
		public void Stamp() {
			mDoc.GetInfo( mDoc.Root, am.bkj(1512981555) );
			foreach( Field item in Fields ) {
				if ( item!=null )
					item.Stamp();
				}
			// Cleared after stamping so the next Fields access reloads from the document.
			mFields=null;
			}

		[Category("Settings"), Description("Refresh and reload the document fields.")]
		public void Refresh() {
			mFields=null;
			}

		[Category("Settings"), Description("Make fields unique across pages, duplicating fields if necessary.")]
		public void MakeFieldsUnique() {
			MakeFieldsUnique(null);
			}
		
		/// <summary>
		/// Make fields unique across pages, duplicating fields if necessary.
		/// </summary>
		[Category("Settings"), Description("Make fields unique across pages, duplicating fields if necessary.")]
		public void MakeFieldsUnique(String token) {
			// A null token falls back to a fixed default before the call into the inner document.
			mDoc.mDoc.MakeFieldsUnique(token??am.bkj(1512981987));
			// Keeps mDoc reachable until the inner call has returned.
			GC.KeepAlive(mDoc);
			}
		}
	}
