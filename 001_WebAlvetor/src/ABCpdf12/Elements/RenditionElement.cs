using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {

	/// <summary>
	/// A pdf rendition object. Includes media and media dependent behaviors.
	/// Read/write.
	/// </summary>
	public class RenditionElement : Element {
		
		///<summary>Internal.</summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected Element mEntryMH;
		///<summary>Internal.</summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected Element mEntryBE;

		//Constructors

		///<summary>Internal.</summary>
		 public RenditionElement() {
		}
		///<summary>Internal.</summary>
		public RenditionElement( Atom atom, IndirectObject host ) : this() {			//internal
			// This Assign also requires a dictionary atom, so any other atom type throws here.
			if ( !Assign( atom, host ) )
				throw new ArgumentException( "Illegal PDF element" );
		}
		/// <summary>
		/// Internal.
		/// </summary>
		public RenditionElement( IndirectObject obj ) : this() {						//internal
			if ( !Assign( obj ) )
				throw new ArgumentException( "Illegal PDF element" );
		}
		/// <summary>
		/// Create an element for a given PDF document.
		/// </summary>
		/// <param name="relation">Element to associate new element with.</param>
		/// <param name="options">Whether to create an indirect object.</param>
		public RenditionElement( Element relation, CreationOptions options = CreationOptions.Default ) : this() {
			if ( options == CreationOptions.Indirect )
				Indirect = true;
			if ( options == CreationOptions.Direct )
				Indirect = false;
			Create( relation.Host );
		}

		///<summary>Internal.</summary>
		public override bool Assign( Atom atom, IndirectObject host ) {				//internal
			// Only dictionaries are accepted; a name, array or stream atom makes Assign fail.
			return base.Assign( atom, host ) && Atom is DictAtom;
		}
		///<summary>Internal.</summary>
		public override object Clone() {
			return Clone<RenditionElement>( this, Indirect );
		}
		///<summary>Internal.</summary>
		internal override void GetRequiredEntries( List<string> entries ) {
			base.GetRequiredEntries( entries );
			// Only S is required; Type, N, MH and BE are optional.
			entries.AddRange( new string[] { "S" } );
		}
		///<summary>Internal.</summary>
		public override PDFVersion GetEntryVersion( string entry ) {
			PDFVersion result = base.GetEntryVersion( entry );
			if ( result != PDFVersion.None )
				return result;
			switch ( entry ) {
				case "Type": result = PDFVersion.PDF10; break;
				case "S": result = PDFVersion.PDF10; break;
				case "N": result = PDFVersion.PDF10; break;
				case "MH": result = PDFVersion.PDF10; break;
				case "BE": result = PDFVersion.PDF10; break;
			}
			return result;
		}
		///<summary>Internal.</summary>
		public override void Validate( Validation validation ) {
			try {
				if ( !validation.Start( this ) )
					return;
				base.Validate( validation );
				ValidationContext = validation;
				validation.Start( "Type" );
				string val_Type = EntryType;
				// A missing Type is allowed; any value present must be Rendition.
				if ( val_Type != "Rendition" && val_Type != null )
					validation.ReportIncorrectEntryValue( val_Type );
				validation.Start( "S" );
				string val_S = EntryS;
				if ( val_S == null )
					validation.ReportMissingRequiredEntry();
				// S must be MR or SR; a missing S is reported only as missing.
				if ( val_S != "MR" && val_S != "SR" && val_S != null )
					validation.ReportIncorrectEntryValue( val_S );
				validation.Start( "N" );
				// N is read but not checked, so any string passes.
				string val_N = EntryN;
				validation.Start( "MH" );
				Element val_MH = EntryMH;
				// MH and BE are validated as generic elements, with no type-specific checks here.
				if ( val_MH != null )
					val_MH.Validate( validation );
				validation.Start( "BE" );
				Element val_BE = EntryBE;
				if ( val_BE != null )
					val_BE.Validate( validation );
			} catch ( Exception thrown ) {
				validation.ReportException( this, thrown );
			} finally {
				ValidationContext = null;
				validation.Finish( this );
			}
		}

		/// <summary>
		/// Get or set the Type entry. Value is always Rendition.
		/// Sample value: "Rendition"
		/// </summary>
		public string EntryType {
			get {
				return GetName( "Type" );
			}
			set {
				SetName( "Type", value );
			}
		}

		/// <summary>
		/// Get or set the S entry. Type of rendering.
		/// Valid values are "MR" (media rendition) and "SR" (selector rendition).
		/// Sample value: "MR"
		/// </summary>
		public string EntryS {
			get {
				return GetName( "S" );
			}
			set {
				SetName( "S", value );
			}
		}

		/// <summary>
		/// Get or set the N entry. Friendly name.
		/// Sample value: "3D Model"
		/// </summary>
		public string EntryN {
			get {
				return GetString( "N" );
			}
			set {
				SetString( "N", value );
			}
		}

		/// <summary>
		/// Get or set the MH entry. Media play parameters.
		/// Sample value: "STREAM 29"
		/// </summary>
		public Element EntryMH {
			get {
				if ( mEntryMH == null )
					mEntryMH = GetElement<Element>( "MH", false );
				return mEntryMH;
			}
			set {
				mEntryMH = SetElement<Element>( "MH", false, null, value );
			}
		}

		/// <summary>
		/// Get or set the BE entry. Binary object containing media data.
		/// Sample value: "STREAM 28"
		/// </summary>
		public Element EntryBE {
			get {
				if ( mEntryBE == null )
					mEntryBE = GetElement<Element>( "BE", false );
				return mEntryBE;
			}
			set {
				mEntryBE = SetElement<Element>( "BE", false, null, value );
			}
		}

		///<summary>Internal.</summary>
		public override void ClearCache() {											//internal
			base.ClearCache();
			// Clearing the cache forces MH and BE to be read again on next access.
			mEntryMH = null;
			mEntryBE = null;
		}
	}
}
