/*
 * Wraps a dictionary atom whose two optional entries each hold a version-specific OPI
 * subdictionary, exposed as Version13OpiElement and Version20OpiElement. Both children are read
 * lazily and cached in protected fields until ClearCache resets them or a setter replaces them.
 * Validate visits the 1.3 entry and then the 2.0 entry and calls each child's own Validate when
 * that child is present. It reports nothing when either is absent. No keys are added to the
 * required list, and GetEntryVersion maps both keys to PDF12.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {
	//	An OPI subdictionary keyed by OPI version.
	public class OpiVersionElement : Element {
		public OpiVersionElement() {
		}
		//	Initialize a new instance of OpiVersionElement from an atom and a host.
		public OpiVersionElement( Atom atom , IndirectObject host ) : this() {
			if ( !Assign( atom , host ) ) {
				throw new ArgumentException( WebAlvetor.ABCpdf11.Strings.Get ( 1512992882 ) );
			}
		}
		//	Initialize a new instance of OpiVersionElement from an IndirectObject.
		public OpiVersionElement( IndirectObject obj ) : this() {
			if ( !Assign( obj ) ) {
				throw new ArgumentException( WebAlvetor.ABCpdf11.Strings.Get ( 1512992830 ) );
			}
		}
		/// <summary>
		/// Default keeps the parameterless constructor's Indirect setting; Create builds the object
		/// under the relation's host.
		/// </summary>
		public OpiVersionElement( Element relation , Element.CreationOptions options = WebAlvetor.ABCpdf11.Elements.Element.CreationOptions.Default ) : this() {
			if ( options == WebAlvetor.ABCpdf11.Elements.Element.CreationOptions.Indirect ) {
				Indirect = true;
				
			}
			if ( options == WebAlvetor.ABCpdf11.Elements.Element.CreationOptions.Direct ) {
				Indirect = false;
				
			}
			Create( relation.Host );
		}
		public override bool Assign( Atom atom , IndirectObject host ) {
			// The base binding must succeed before the DictAtom check applies.
			return base.Assign( atom , host ) && ( Atom is DictAtom );
		}
	#region clone
	//	Create a deep copy Element which inherits the document.
	public override object Clone() {
		return Element.Clone<OpiVersionElement> ( this , Indirect );
	}
	#endregion
	#region version information


		public override PDFVersion GetEntryVersion ( string entry ) {
			PDFVersion ver = base.GetEntryVersion ( entry );
			if ( ver != PDFVersion.None ) return ver;
			// Both version keys map to PDF12, but only when the base class does not already return
			// a version for them.
			if ( entry == WebAlvetor.ABCpdf11.Strings.Get ( 1513010935 ) ) return PDFVersion.PDF12;
			if ( entry == WebAlvetor.ABCpdf11.Strings.Get ( 1513010893 ) ) return PDFVersion.PDF12;
			return ver;
		}
	#endregion
	#region validation

		public override void Validate ( Validation validation ) {
			try {
				// Returning here still runs the finally block, so Finish pairs with every
				// Start(this).
				if ( !validation.Start ( this ) ) return;
				base.Validate ( validation );
				ValidationContext = validation;
				validation.Start ( WebAlvetor.ABCpdf11.Strings.Get ( 1513010935 ) );
				Version13OpiElement _v13 = Entry13;
				// An absent entry is not reported, since neither subdictionary is required.
				if ( _v13 != null ) _v13.Validate ( validation );
				validation.Start ( WebAlvetor.ABCpdf11.Strings.Get ( 1513010893 ) );
				Version20OpiElement _v20 = Entry20;
				if ( _v20 != null ) _v20.Validate ( validation );
			}
			catch ( Exception ex ) {
				// An exception from either child's validation ends the walk and is reported
				// against this element.
				validation.ReportException ( this , ex );
			}
			finally {
				ValidationContext = null;
				validation.Finish ( this );
			}
		}
		#endregion

		#region Entry13 accessor
		[DebuggerBrowsable ( DebuggerBrowsableState.Never )]
		protected Version13OpiElement mEntry13;
		//	This accessor will return a Version13Opi:
		//	Content: Version13Opi (dict)
		//	Object: Optional
		//	Since version: 1.2

		public Version13OpiElement Entry13 {
			get {
				// Cached on the first non-null read; the setter replaces the cache with the
				// element SetElement returns.
				if ( mEntry13 == null ) mEntry13 = GetElement<Version13OpiElement> ( WebAlvetor.ABCpdf11.Strings.Get ( 1513010935 ) ,false, null );
				return mEntry13;
			}
			set {
				mEntry13 = SetElement<Version13OpiElement> ( WebAlvetor.ABCpdf11.Strings.Get ( 1513010935 ) ,false, null,value );
			}
		}
		#endregion
		#region Entry20 accessor
		[DebuggerBrowsable ( DebuggerBrowsableState.Never )]
		protected Version20OpiElement mEntry20;
		//	This accessor will return a Version20Opi:
		//	Content: Version20Opi (dict)
		//	Object: Optional
		//	Since version: 1.2

		public Version20OpiElement Entry20 {
			get {
				if ( mEntry20 == null ) mEntry20 = GetElement<Version20OpiElement> ( WebAlvetor.ABCpdf11.Strings.Get ( 1513010893 ) ,false, null );
				return mEntry20;
			}
			set {
				mEntry20 = SetElement<Version20OpiElement> ( WebAlvetor.ABCpdf11.Strings.Get ( 1513010893 ) ,false, null,value );
			}
		}
		#endregion

		#region ClearCache
		//	Clear value caches so current soup changes are honored.
		public override void ClearCache() {
			base.ClearCache();
// Both child caches are dropped so the next get reads the dictionary again.
mEntry13 = null;
mEntry20 = null;
		}
		#endregion

	}
}
