/*
 * Wraps a dictionary atom as an OPI element that holds an optional Type name and a required
 * real-valued version. Nothing is cached, so reads and writes go straight to the underlying
 * dictionary, and ClearCache only defers to the base class. Validate accepts an absent Type but
 * reports any value other than the expected one, and it reports a missing version. GetEntryVersion
 * maps both keys to PDF10 once the base class has declined them.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {

	//	An open prepress interface.
	public class OpiElement : Element {
		public OpiElement() {
		}
		//	Initialize a new instance of OpiElement from an atom and a host.
		public OpiElement( Atom atom , IndirectObject host ) : this() {
			if ( !Assign( atom , host ) ) {
				// Thrown when Assign fails, including when the atom is not a DictAtom.
				throw new ArgumentException( WebAlvetor.ABCpdf11.Strings.Get ( 1512992882 ) );
			}
		}
		//	Initialize a new instance of OpiElement from an IndirectObject.
		public OpiElement( IndirectObject obj ) : this() {
			if ( !Assign( obj ) ) {
				throw new ArgumentException( WebAlvetor.ABCpdf11.Strings.Get ( 1512992830 ) );
			}
		}
		public OpiElement( Element relation , Element.CreationOptions options = WebAlvetor.ABCpdf11.Elements.Element.CreationOptions.Default ) : this() {
			if ( options == WebAlvetor.ABCpdf11.Elements.Element.CreationOptions.Indirect ) {
				Indirect = true;
				
			}
			if ( options == WebAlvetor.ABCpdf11.Elements.Element.CreationOptions.Direct ) {
				Indirect = false;
				
			}
			// Default matches neither test, so Indirect stays as the parameterless constructor
			// left it.
			Create( relation.Host );
		}
		public override bool Assign( Atom atom , IndirectObject host ) {
			return base.Assign( atom , host ) && ( Atom is DictAtom );
		}
	#region clone
	//	Create a deep copy Element which inherits the document.
	public override object Clone() {
		return Element.Clone<OpiElement> ( this , Indirect );
	}
	#endregion
	#region required entries

		internal override void GetRequiredEntries ( List<string> entries ) {
			base.GetRequiredEntries ( entries );
			// Only the version key is required; the Type key appears in GetEntryVersion but not
			// here.
			entries.AddRange ( new string[] { WebAlvetor.ABCpdf11.Strings.Get ( 1512991578 ) } );
		}

	#endregion
	#region version information


		public override PDFVersion GetEntryVersion ( string entry ) {
			PDFVersion ver = base.GetEntryVersion ( entry );
			if ( ver != PDFVersion.None ) return ver;
			if ( entry == WebAlvetor.ABCpdf11.Strings.Get ( 1512978064 ) ) return PDFVersion.PDF10;
			if ( entry == WebAlvetor.ABCpdf11.Strings.Get ( 1512991578 ) ) return PDFVersion.PDF10;
			return ver;
		}
	#endregion
	#region validation

		public override void Validate ( Validation validation ) {
			try {
				// Returning here still reaches the finally block, so Finish runs even when Start
				// declined this element.
				if ( !validation.Start ( this ) ) return;
				base.Validate ( validation );
				ValidationContext = validation;
				validation.Start ( WebAlvetor.ABCpdf11.Strings.Get ( 1512978064 ) );
				string _type = EntryType;
				// A null Type passes; only a present name that differs from the expected one is
				// reported.
				if ( _type != WebAlvetor.ABCpdf11.Strings.Get ( 1513007999 ) && _type != null ) validation.ReportIncorrectEntryValue ( _type );
				validation.Start ( WebAlvetor.ABCpdf11.Strings.Get ( 1512991578 ) );
				// Only presence is checked, so any real value passes.
				if ( !EntryVersion.HasValue ) validation.ReportMissingRequiredEntry ();
			}
			catch ( Exception ex ) {
				validation.ReportException ( this , ex );
			}
			finally {
				ValidationContext = null;
				validation.Finish ( this );
			}
		}
		#endregion

		#region EntryType accessor


		//	This accessor will return a System.String:
		//	Required Entry: No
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
		#region EntryVersion accessor


		//	This accessor will return a System.Nullable<System.Double>:
		//	Required Entry: Yes
		//	Since version: 1.0
		public double? EntryVersion {
			get {
				// Validate treats a null result as the required version being missing.
				return GetReal ( WebAlvetor.ABCpdf11.Strings.Get ( 1512991578 ) );
				}
			set {
				SetReal ( WebAlvetor.ABCpdf11.Strings.Get ( 1512991578 ) , value );
				}
		}
		#endregion

		#region ClearCache
		//	Clear value caches so current soup changes are honored.
		public override void ClearCache() {
			// Nothing to reset here, because neither accessor keeps a cached field.
			base.ClearCache();
		}
		#endregion

	}
}
