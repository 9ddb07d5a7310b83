/*
 * Models an object stream as a stream-backed element. The parameterless constructor marks it
 * indirect, Create makes a new StreamObject in the host's soup, and Assign accepts only bound
 * objects that are StreamObjects. Two integer entries and a name entry read straight through to
 * the object, while the Extends entry is a lazily cached ObjectStreamElement that ClearCache
 * resets. GetEntryVersion asks the base class first, then the wrapped stream's own entries, then
 * this type's four keys. Validate checks the stream first and then each entry in turn, recursing
 * into the extended stream when one is present.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {

	//	An object stream.
	public class ObjectStreamElement : Element {
		public ObjectStreamElement() {
			// Every constructor chains here, so an object stream is indirect unless the Direct
			// option later turns this off.
			Indirect = true;
		}
		//	Initialize a new instance of ObjectStreamElement from an atom and a host.
		public ObjectStreamElement( Atom atom , IndirectObject host ) : this() {
			if ( !Assign( atom , host ) ) {
				throw new ArgumentException( WebAlvetor.ABCpdf11.Strings.Get ( 1512992882 ) );
			}
		}
		//	Initialize a new instance of ObjectStreamElement from an IndirectObject.
		public ObjectStreamElement( IndirectObject obj ) : this() {
			if ( !Assign( obj ) ) {
				throw new ArgumentException( WebAlvetor.ABCpdf11.Strings.Get ( 1512992830 ) );
			}
		}
		public ObjectStreamElement( Element relation , Element.CreationOptions options = WebAlvetor.ABCpdf11.Elements.Element.CreationOptions.Default ) : this() {
			// With Default, Indirect stays true from the parameterless constructor.
			if ( options == WebAlvetor.ABCpdf11.Elements.Element.CreationOptions.Indirect ) {
				Indirect = true;
				
			}
			if ( options == WebAlvetor.ABCpdf11.Elements.Element.CreationOptions.Direct ) {
				Indirect = false;
				
			}
			// Runs the override below, so the new element wraps a fresh StreamObject from the
			// relation host's soup.
			Create( relation.Host );
		}
		protected override void Create( IndirectObject host ) {
			// Binds this element to a new StreamObject created in the host's soup.
			Assign ( new StreamObject ( host.Soup ) );
		}
		public override bool Assign( Atom atom , IndirectObject host ) {
			// Unlike the dictionary-only element types, this tests the bound Object, which must be
			// a StreamObject.
			return base.Assign( atom , host ) && ( Object is StreamObject );
		}
	#region clone
	//	Create a deep copy Element which inherits the document.
	public override object Clone() {
		return Element.Clone<ObjectStreamElement> ( this , Indirect );
	}
	#endregion
	#region required entries

		internal override void GetRequiredEntries ( List<string> entries ) {
			base.GetRequiredEntries ( entries );
			// Three keys are required; the fourth key that GetEntryVersion knows is not among
			// them.
			entries.AddRange ( new string[] { WebAlvetor.ABCpdf11.Strings.Get ( 1512978064 ) , WebAlvetor.ABCpdf11.Strings.Get ( 1512993842 ) , WebAlvetor.ABCpdf11.Strings.Get ( 1513006861 ) } );
		}

	#endregion
	#region version information


		public override PDFVersion GetEntryVersion ( string entry ) {
			PDFVersion ver = base.GetEntryVersion ( entry );
			if ( ver != PDFVersion.None ) return ver;
			StreamElement stream = StreamElement;
			// Keys the stream itself knows get their version from the StreamElement before this
			// type's list is tried.
			if ( stream != null && ( ver = stream.GetEntryVersion(entry) ) != PDFVersion.None ) return ver;
			if ( entry == WebAlvetor.ABCpdf11.Strings.Get ( 1512978064 ) ) return PDFVersion.PDF10;
			if ( entry == WebAlvetor.ABCpdf11.Strings.Get ( 1512993842 ) ) return PDFVersion.PDF10;
			if ( entry == WebAlvetor.ABCpdf11.Strings.Get ( 1513006861 ) ) return PDFVersion.PDF10;
			if ( entry == WebAlvetor.ABCpdf11.Strings.Get ( 1513006873 ) ) return PDFVersion.PDF10;
			return ver;
		}
	#endregion
	#region validation

		public override void Validate ( Validation validation ) {
			try {
				if ( !validation.Start ( this ) ) return;
				base.Validate ( validation );
				ValidationContext = validation;
				string _type;
				StreamElement stream = StreamElement;
				// The stream is validated before any dictionary entry, and a null stream is
				// reported as a missing required entry.
				if ( stream != null ) stream.Validate ( validation );
				if ( stream == null ) validation.ReportMissingRequiredEntry ();
				validation.Start ( WebAlvetor.ABCpdf11.Strings.Get ( 1512978064 ) );
				_type = EntryType;
				if ( _type == null ) validation.ReportMissingRequiredEntry ();
				else if ( _type != WebAlvetor.ABCpdf11.Strings.Get ( 1513013015 ) ) validation.ReportIncorrectEntryValue ( _type );
				validation.Start ( WebAlvetor.ABCpdf11.Strings.Get ( 1512993842 ) );
				// Only presence is checked for both integer entries; their values are not compared
				// with anything.
				if ( !EntryN.HasValue ) validation.ReportMissingRequiredEntry ();
				validation.Start ( WebAlvetor.ABCpdf11.Strings.Get ( 1513006861 ) );
				if ( !EntryFirst.HasValue ) validation.ReportMissingRequiredEntry ();
				validation.Start ( WebAlvetor.ABCpdf11.Strings.Get ( 1513006873 ) );
				ObjectStreamElement _extends = EntryExtends;
				if ( _extends != null ) {
					// An extended stream with no Ref is flagged as not indirect, then validated
					// recursively through this same method.
					if ( _extends.Ref == null && ValidationContext != null ) ValidationContext.ReportNotIndirectObject ();
					_extends.Validate ( validation );
				}
			}
			catch ( Exception ex ) {
				// Any exception from the checks above is reported against this element, and the
				// remaining entries are skipped.
				validation.ReportException ( this , ex );
			}
			finally {
				ValidationContext = null;
				validation.Finish ( this );
			}
		}
		#endregion

		#region StreamElement accessor


		//	This accessor will return a StreamElement:
		//	Required Entry: Yes
		public StreamElement StreamElement {
			get {
				// Not cached: each read asks the base class for the stream element again.
				return base.GetStreamElement();
			}
		}
		#endregion

		#region EntryType accessor


		//	This accessor will return a System.String:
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
		#region EntryN accessor


		//	This accessor will return a System.Nullable<System.Int32>:
		//	Content: integer
		//	Object: Normally required
		public int? EntryN {
			get {
				// Validate treats a null result here as the required entry being missing.
				return GetNum ( WebAlvetor.ABCpdf11.Strings.Get ( 1512993842 ) );
				}
			set {
				SetNum ( WebAlvetor.ABCpdf11.Strings.Get ( 1512993842 ) , value );
				}
		}
		#endregion
		#region EntryFirst accessor


		//	This accessor will return a System.Nullable<System.Int32>:
		//	Content: integer
		//	Object: Normally required
		public int? EntryFirst {
			get {
				return GetNum ( WebAlvetor.ABCpdf11.Strings.Get ( 1513006861 ) );
				}
			set {
				SetNum ( WebAlvetor.ABCpdf11.Strings.Get ( 1513006861 ) , value );
				}
		}
		#endregion
		#region EntryExtends accessor
		[DebuggerBrowsable ( DebuggerBrowsableState.Never )]
		protected ObjectStreamElement mEntryExtends;
		//	This accessor will return a ObjectStream:
		//	Content: Stream (indirect ref|null)

		public ObjectStreamElement EntryExtends {
			get {
				// Cached after the first non-null read; ClearCache or the setter replaces it.
				if ( mEntryExtends == null ) mEntryExtends = GetElement<ObjectStreamElement> ( WebAlvetor.ABCpdf11.Strings.Get ( 1513006873 ) , true , null );
				return mEntryExtends;
			}
			set {
				mEntryExtends = SetElement<ObjectStreamElement> ( WebAlvetor.ABCpdf11.Strings.Get ( 1513006873 ) , true , null , value );
			}
		}
		#endregion

		#region ClearCache
		//	Clear value caches so current soup changes are honored.
		public override void ClearCache() {
			base.ClearCache();
// EntryN, EntryFirst and EntryType read through on every access, so only this cache is reset.
mEntryExtends = null;
		}
		#endregion

	}
}
