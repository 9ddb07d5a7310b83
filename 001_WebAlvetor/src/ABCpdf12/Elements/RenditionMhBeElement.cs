using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
	/// <summary>
	/// Rendition MhBe entry element.
	/// Read/write only.
	/// </summary>
	public class RenditionMhBeElement : Element {
		
		///<summary>Internal.</summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected MediaCriteriaElement mEntryC;

		//Constructors

		///<summary>Internal.</summary>
		public RenditionMhBeElement() {
		}
		///<summary>Internal.</summary>
		public RenditionMhBeElement( Atom atom, IndirectObject host ) : this() {			//internal
			// The dictionary check in Assign makes this constructor throw for any non-dictionary
			// atom.
			if ( !Assign( atom, host ) )
				throw new ArgumentException( "Illegal PDF element" );
		}
		/// <summary>
		/// Internal.
		/// </summary>
		public RenditionMhBeElement( IndirectObject obj ) : this() {						//internal
			if ( !Assign( obj ) )
				throw new ArgumentException( "Illegal PDF element" );
		}
		/// <summary>
		/// Create an element for a given PDF document.
		/// </summary>
		/// <param name="relation">Element to associate new element with.</param>
		/// <param name="options">Whether to create an indirect object.</param>
		public RenditionMhBeElement( Element relation, CreationOptions options = CreationOptions.Default ) : this() {
			if ( options == CreationOptions.Indirect )
				Indirect = true;
			if ( options == CreationOptions.Direct )
				Indirect = false;
			Create( relation.Host );
		}

		///<summary>Internal.</summary>
		public override bool Assign( Atom atom, IndirectObject host ) {				//internal
			// Both base assignment and a dictionary atom are required.
			return base.Assign( atom, host ) && Atom is DictAtom;
		}
		///<summary>Internal.</summary>
		public override object Clone() {
			return Clone<RenditionMhBeElement>( this, Indirect );
		}
		///<summary>Internal.</summary>
		public override PDFVersion GetEntryVersion( string entry ) {
			PDFVersion result = base.GetEntryVersion( entry );
			if ( result != PDFVersion.None )
				return result;
			switch ( entry ) {
				// C is the only entry versioned here; every other entry returns the base result or
				// None.
				case "C": result = PDFVersion.PDF10; break;
			}
			return result;
		}
		///<summary>Internal.</summary>
		public override void Validate( Validation validation ) {
			try {
				if ( !validation.Start( this ) )
					return;
				base.Validate( validation );
				// The context lives only between base validation and finally, so nested validation
				// sees it while C is checked.
				ValidationContext = validation;
				validation.Start( "C" );
				var val_C = EntryC;
				// A missing C is never reported because no entries are required here.
				if ( val_C != null )
					val_C.Validate( validation );
			} catch ( Exception thrown ) {
				validation.ReportException( this, thrown );
			} finally {
				ValidationContext = null;
				validation.Finish( this );
			}
		}

		/// <summary>
		/// Get or set the C entry. Media criteria.
		/// Sample value: "DICT 217 13"
		/// </summary>
		public MediaCriteriaElement EntryC {
			get {
				if ( mEntryC == null )
					mEntryC = GetElement<MediaCriteriaElement>( "C", false );
				return mEntryC;
			}
			set {
				mEntryC = SetElement<MediaCriteriaElement>( "C", false, null, value );
			}
		}

		///<summary>Internal.</summary>
		public override void ClearCache() {											//internal
			base.ClearCache();
			// Dropping the cached C makes the next read go back to the dictionary.
			mEntryC = null;
		}
	}
}
