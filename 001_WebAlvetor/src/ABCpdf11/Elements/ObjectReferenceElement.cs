/*
 * Wraps a PDF dictionary atom as an object-reference element. The constructors bind it to an
 * existing atom or indirect object, or create a fresh one under a relation's host, and they reject
 * anything that is not a DictAtom. One entry is exposed as a name string and two as lazily cached
 * child elements; ClearCache drops those caches so later reads go back to the underlying objects.
 * Validate checks the entries in a fixed order and reports missing or wrong values to the
 * Validation object. GetEntryVersion and GetRequiredEntries add this type's keys to what the base
 * class supplies.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {

	//	An object reference.
	public class ObjectReferenceElement : Element {
		public ObjectReferenceElement() {
		}
		//	Initialize a new instance of ObjectReferenceElement from an atom and a host.
		public ObjectReferenceElement( Atom atom , IndirectObject host ) : this() {
			// Assign here is the override below, so an atom that is not a DictAtom also makes this
			// constructor throw.
			if ( !Assign( atom , host ) ) {
				throw new ArgumentException( WebAlvetor.ABCpdf11.Strings.Get ( 1512992882 ) );
			}
		}
		//	Initialize a new instance of ObjectReferenceElement from an IndirectObject.
		public ObjectReferenceElement( IndirectObject obj ) : this() {
			if ( !Assign( obj ) ) {
				throw new ArgumentException( WebAlvetor.ABCpdf11.Strings.Get ( 1512992830 ) );
			}
		}
		//	Initialize a new instance of ObjectReferenceElement from a relation and a specific set of creation options.
		public ObjectReferenceElement( Element relation , Element.CreationOptions options = WebAlvetor.ABCpdf11.Elements.Element.CreationOptions.Default ) : this() {
			// Default matches neither test, so Indirect stays as the parameterless constructor
			// left it; Create then builds the new object in the relation's host.
			if ( options == WebAlvetor.ABCpdf11.Elements.Element.CreationOptions.Indirect ) {
				Indirect = true;
				
			}
			if ( options == WebAlvetor.ABCpdf11.Elements.Element.CreationOptions.Direct ) {
				Indirect = false;
				
			}
			Create( relation.Host );
		}
		public override bool Assign( Atom atom , IndirectObject host ) {
			// The base binding must succeed first, and only then is the atom's type checked; both
			// conditions must hold.
			return base.Assign( atom , host ) && ( Atom is DictAtom );
		}
	#region clone
	//	Create a deep copy Element which inherits the document.
	public override object Clone() {
		return Element.Clone<ObjectReferenceElement> ( this , Indirect );
	}
	#endregion
	#region required entries

		internal override void GetRequiredEntries ( List<string> entries ) {
			base.GetRequiredEntries ( entries );
			// Appends after the base entries, so the list holds the base keys first and then this
			// type's two keys.
			entries.AddRange ( new string[] { WebAlvetor.ABCpdf11.Strings.Get ( 1512978064 ) , WebAlvetor.ABCpdf11.Strings.Get ( 1513006903 ) } );
		}

	#endregion
	#region version information


		public override PDFVersion GetEntryVersion ( string entry ) {
			PDFVersion ver = base.GetEntryVersion ( entry );
			// A version known to the base class wins; this type's three keys all map to PDF10, and
			// any other key falls through to None.
			if ( ver != PDFVersion.None ) return ver;
			if ( entry == WebAlvetor.ABCpdf11.Strings.Get ( 1512978064 ) ) return PDFVersion.PDF10;
			if ( entry == WebAlvetor.ABCpdf11.Strings.Get ( 1513005823 ) ) return PDFVersion.PDF10;
			if ( entry == WebAlvetor.ABCpdf11.Strings.Get ( 1513006903 ) ) return PDFVersion.PDF10;
			return ver;
		}
	#endregion
	#region validation

		public override void Validate ( Validation validation ) {
			try {
				// Returning here still runs the finally block, so Finish is called for every
				// Start(this), even one that declined.
				if ( !validation.Start ( this ) ) return;
				base.Validate ( validation );
				// Set so the checks below can report through ValidationContext; the finally block
				// clears it whether validation ends normally or by exception.
				ValidationContext = validation;
				validation.Start ( WebAlvetor.ABCpdf11.Strings.Get ( 1512978064 ) );
				string _type = EntryType;
				// A missing Type is reported as missing, and a present value other than the
				// expected name is reported as incorrect.
				if ( _type == null ) validation.ReportMissingRequiredEntry ();
				else if ( _type != WebAlvetor.ABCpdf11.Strings.Get ( 1513012412 ) ) validation.ReportIncorrectEntryValue ( _type );
				validation.Start ( WebAlvetor.ABCpdf11.Strings.Get ( 1513005823 ) );
				PageObjectElement _pg = EntryPg;
				if ( _pg != null ) {
					// A page element with no Ref is flagged as not indirect before it is validated
					// itself.
					if ( _pg.Ref == null && ValidationContext != null ) ValidationContext.ReportNotIndirectObject ();
					_pg.Validate ( validation );
				}
				validation.Start ( WebAlvetor.ABCpdf11.Strings.Get ( 1513006903 ) );
				Element eObj = EntryObj;
				if ( eObj == null ) validation.ReportMissingRequiredEntry ();
				// The referenced object is only recorded with Seen; it is not validated here.
				if ( eObj != null && ValidationContext != null ) ValidationContext.Seen ( eObj.Ref );
			}
			catch ( Exception ex ) {
				// Any exception from the entry checks is reported against this element, and the
				// remaining entries are skipped.
				validation.ReportException ( this , ex );
			}
			finally {
				ValidationContext = null;
				validation.Finish ( this );
			}
		}
		#endregion

		#region EntryType accessor


		//	This accessor will return a String:
		//	Required Entry: Yes
		//	Since version: 1.0
		public string EntryType {
			get {
				return GetName ( WebAlvetor.ABCpdf11.Strings.Get ( 1512978064 ) );
			}
			set {
				SetName ( WebAlvetor.ABCpdf11.Strings.Get ( 1512978064 ) , value );
			}
		}
		#endregion
		#region EntryPg accessor
		[DebuggerBrowsable ( DebuggerBrowsableState.Never )]
		protected PageObjectElement mEntryPg;
		//	This accessor will return a PageObject:
		//	Content: PageObject (indirect ref|null)

		public PageObjectElement EntryPg {
			get {
				// Cached after the first non-null read; while the entry is absent the cache stays
				// null, so each get looks it up again.
				if ( mEntryPg == null ) mEntryPg = GetElement<PageObjectElement> ( WebAlvetor.ABCpdf11.Strings.Get ( 1513005823 ) , true , null );
				return mEntryPg;
			}
			set {
				// The setter caches whatever SetElement returns, so later gets see the stored
				// element.
				mEntryPg = SetElement<PageObjectElement> ( WebAlvetor.ABCpdf11.Strings.Get ( 1513005823 ) , true , null , value );
			}
		}
		#endregion
		#region EntryObj accessor
		[DebuggerBrowsable ( DebuggerBrowsableState.Never )]
		protected Element mEntryObj;
		/// This accessor will return a Element:
		/// Content: Specified object contents.
		/// Object: Normally required.
		public Element EntryObj {
			get {
				if ( mEntryObj == null ) mEntryObj = GetElement<Element> ( WebAlvetor.ABCpdf11.Strings.Get ( 1513006903 ) ,false, null );
				return mEntryObj;
			}
			set {
				mEntryObj = SetElement<Element> ( WebAlvetor.ABCpdf11.Strings.Get ( 1513006903 ) ,false, null,value );
			}
		}
		#endregion

		#region ClearCache
		//	Clear value caches so current soup changes are honored.
		public override void ClearCache() {
			base.ClearCache();
// Only the two element caches need resetting, because EntryType reads through GetName on every
// access.
mEntryPg = null;
mEntryObj = null;
		}
		#endregion

	}
}
