using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {

	/// <summary>
	/// Rendition action element.
	/// Read/write only.
	/// </summary>
	public class RenditionActionElement : ActionElement {
		
		///<summary>Internal.</summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected RenditionElement mEntryR;
		///<summary>Internal.</summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected ScreenAnnotationElement mEntryAN;
		///<summary>Internal.</summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected Element mEntryJS;

		//Constructors

		///<summary>Internal.</summary>
	    public RenditionActionElement() {
		}
		///<summary>Internal.</summary>
		public RenditionActionElement( Atom atom, IndirectObject host ) : this() {			//internal
			// Assign rejects atoms this element cannot represent, so a bad atom fails here rather
			// than on later entry access.
			if ( !Assign( atom, host ) )
				throw new ArgumentException( "Illegal PDF element" );
		}
		/// <summary>
		/// Internal.
		/// </summary>
		public RenditionActionElement( IndirectObject obj ) : this() {						//internal
			if ( !Assign( obj ) )
				throw new ArgumentException( "Illegal PDF element" );
		}
		/// <summary>
		/// Create an element for a given PDF document.
		/// </summary>
		/// <param name="relation">Element to associate new element with.</param>
		/// <param name="options">Whether to create an indirect object.</param>
		public RenditionActionElement( Element relation, CreationOptions options = CreationOptions.Default ) : this() {
			// Default leaves Indirect as it was, so only the explicit Indirect and Direct options
			// override it before Create runs.
			if ( options == CreationOptions.Indirect )
				Indirect = true;
			if ( options == CreationOptions.Direct )
				Indirect = false;
			Create( relation.Host );
		}

		///<summary>Internal.</summary>
		public override object Clone() {
			// Clone keeps the current Indirect setting, so a direct element clones as direct.
			return Clone<RenditionActionElement>( this, Indirect );
		}
		///<summary>Internal.</summary>
		internal override void GetRequiredEntries( List<string> entries ) {
			base.GetRequiredEntries( entries );
			// R, AN, OP and JS are each required only with or without another entry, so only S is
			// listed.
			entries.AddRange( new string[] { "S" } );
		}
		///<summary>Internal.</summary>
		public override PDFVersion GetEntryVersion( string entry ) {
			// An entry the base class already versions keeps the base answer; only unknown entries
			// fall through to the switch.
			PDFVersion result = base.GetEntryVersion( entry );
			if ( result != PDFVersion.None )
				return result;
			switch ( entry ) {
				case "S": result = PDFVersion.PDF10; break;
				case "R": result = PDFVersion.PDF10; break;
				case "AN": result = PDFVersion.PDF10; break;
				case "OP": result = PDFVersion.PDF10; break;
				case "JS": result = PDFVersion.PDF10; break;
			}
			// An entry not named in the switch returns PDFVersion.None.
			return result;
		}
		///<summary>Internal.</summary>
		public override void Validate( Validation validation ) {
			try {
				if ( !validation.Start( this ) )
					return;
				base.Validate( validation );
				// ValidationContext is set only after base validation and cleared in finally, so
				// the base call never sees this element's context.
				ValidationContext = validation;
				validation.Start( "S" );
				string val_S = EntryS;
				if ( val_S == null )
					validation.ReportMissingRequiredEntry();
				// A missing S is reported once as missing, not again as an incorrect value.
				if ( val_S != "Rendition" && val_S != null )
					validation.ReportIncorrectEntryValue( val_S );
				validation.Start( "R" );
				var val_R = EntryR;
				if ( val_R != null )
					val_R.Validate( validation );
				validation.Start( "AN" );
				var val_AN = EntryAN;
				if ( val_AN != null ) {
					// AN must be an indirect reference, so a direct screen annotation is reported,
					// then validated anyway.
					if ( val_AN.Ref == null && ValidationContext != null )
						ValidationContext.ReportNotIndirectObject();
					val_AN.Validate( validation );
				}
				validation.Start( "OP" );
				int? val_OP = EntryOP;
				// A null OP compares false on both bounds, so a missing OP passes; only values
				// outside 0 to 4 are reported.
				if ( val_OP < 0 )
					validation.ReportIncorrectEntryValue( ((int)val_OP).ToString() );
				if ( val_OP > 4 )
					validation.ReportIncorrectEntryValue( ((int)val_OP).ToString() );
				validation.Start( "JS" );
				Element val_JS = EntryJS;
				if ( val_JS != null ) {
					StringAtom val_JS_atom = val_JS.Atom as StringAtom;
					if ( val_JS_atom != null ) {
						string JS_text = val_JS_atom.Text;
					}
				}
				// JS is validated whether it holds a string or a stream.
				if ( val_JS != null ) 
					val_JS.Validate( validation );
			} catch ( Exception thrown ) {
				// Any exception is reported against this element rather than thrown, so validation
				// carries on past a bad entry.
				validation.ReportException( this, thrown );
			} finally {
				ValidationContext = null;
				validation.Finish( this );
			}
		}

		/// <summary>
		/// Get or set the R entry. Indicates rendition object to be played.
		/// Sample value: "STREAM 27"
		/// </summary>
		public RenditionElement EntryR {
			get {
				// The cache is filled only on a non-null result, so a missing R is looked up again
				// on each read.
				if ( mEntryR == null )
					mEntryR = GetElement<RenditionElement>( "R", false, ElementFactories.AutodetectFactory );
				return mEntryR;
			}
			set {
				mEntryR = SetElement<RenditionElement>( "R", false, ElementFactories.AutodetectFactory, value );
			}
		}

		/// <summary>
		/// Get or set the AN entry. Indicates screen annotation associated with rendition.
		/// Sample value: "DICT 217 13"
		/// </summary>
		public ScreenAnnotationElement EntryAN {
			get {
				if ( mEntryAN == null )
					mEntryAN = GetElement<ScreenAnnotationElement>( "AN", true );
				return mEntryAN;
			}
			set {
				mEntryAN = SetElement<ScreenAnnotationElement>( "AN", true, null, value );
			}
		}

		/// <summary>
		/// Get or set the OP entry. Indicates operation to be perform on rendition.
		/// When missing no operation is performed.
		/// 0 - Play the rendition represented by R.
		/// 1 - Stop rendition.
		/// 2 - Pause rendition.
		/// 3 - Resume rendition.
		/// 4 - Play the rendition represented by R, or resume a paused rendition.
		/// Valid values are 0-4.
		/// Sample value: 0
		/// </summary>
		public int? EntryOP {
			get {
				return GetNum( "OP" );
			}
			set {
				SetNum( "OP", value );
			}
		}

		/// <summary>
		/// Get or set the JS entry. Type is PDFString or PDFStream. JavaScript to execute.
		/// Sample value: "STREAM 29"
		/// </summary>
		public Element EntryJS {
			get {
				if ( mEntryJS == null ) {
					// The raw atom is kept, so a string given by reference keeps its reference.
					Atom atom = DictAtom[ "JS" ];
					Atom resolved = Host.Resolve( atom );
					if ( resolved != null ) {
						// A string becomes a plain Element; any other resolved value is read as an
						// indirect StreamElement.
						if ( resolved is StringAtom )
							mEntryJS = new Element( atom, Host );
						else 
							mEntryJS = GetElement<StreamElement>( "JS", true );
					}
				}
				return mEntryJS;
			}
			set {
				// A string value is stored directly and a stream indirectly; passing null removes
				// the entry.
				if ( value != null && value.Atom is StringAtom ) 
					mEntryJS = SetElement<Element>( "JS", false, ElementFactories.AutodetectFactory, value );
				else if ( value is StreamElement ) 
					mEntryJS = SetElement<StreamElement>( "JS", true, null, value as StreamElement );
				else if ( value != null ) 
					mEntryJS = SetElement<Element>( "JS", true, ElementFactories.AutodetectFactory, value );
				else
					mEntryJS = SetElement<Element>( "JS", false, null, null );
			}
		}

		///<summary>Internal.</summary>
		public override void ClearCache() {											//internal
			// Every cached entry is dropped, so the next read reflects the underlying dictionary
			// again.
			base.ClearCache();
			mEntryR = null;
			mEntryAN = null;
			mEntryJS = null;
		}
	}
}
