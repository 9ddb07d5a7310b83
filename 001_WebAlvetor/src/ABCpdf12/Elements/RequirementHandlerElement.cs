using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {

	/// <summary>
	/// A requirement handler.
	/// Read/write only.
	/// </summary>
	public class RequirementHandlerElement : Element {
		
		//Constructors

		///<summary>Internal.</summary>
		public RequirementHandlerElement() {
		}
		///<summary>Internal.</summary>
		public RequirementHandlerElement( Atom atom, IndirectObject host ) : this() {			//internal
			if ( !Assign( atom, host ) )
				throw new ArgumentException( "Illegal PDF element" );
		}
		/// <summary>
		/// Internal.
		/// </summary>
		public RequirementHandlerElement( IndirectObject obj ) : this() {						//internal
			if ( !Assign( obj ) )
				throw new ArgumentException( "Illegal PDF element" );
		}
		/// <summary>
		/// Create an element for a given PDF document.
		/// </summary>
		/// <param name="relation">Element to associate new element with.</param>
		/// <param name="options">Whether to create an indirect object.</param>
		public RequirementHandlerElement( Element relation, CreationOptions options = CreationOptions.Default ) : this() {
			if ( options == CreationOptions.Indirect )
				Indirect = true;
			if ( options == CreationOptions.Direct )
				Indirect = false;
			Create( relation.Host );
		}

		///<summary>Internal.</summary>
		public override bool Assign( Atom atom, IndirectObject host ) {				//internal
			// Requirement handlers must be dictionaries; other atoms make Assign return false.
			return base.Assign( atom, host ) && Atom is DictAtom;
		}
		///<summary>Internal.</summary>
		public override object Clone() {
			return Clone<RequirementHandlerElement>( this, Indirect );
		}
		///<summary>Internal.</summary>
		internal override void GetRequiredEntries( List<string> entries ) {
			base.GetRequiredEntries( entries );
			// Only S is required; Type and Script are optional.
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
				case "Script": result = PDFVersion.PDF10; break;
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
				// A missing Type is accepted; a present one must be RequirementHandler.
				if ( val_Type != "RequirementHandler" && val_Type != null )
					validation.ReportIncorrectEntryValue( val_Type );
				validation.Start( "S" );
				string val_S = EntryS;
				if ( val_S == null )
					validation.ReportMissingRequiredEntry();
				// S may be JS or NoOp; a missing S is reported only as missing.
				if ( val_S != "JS" && val_S != "NoOp" && val_S != null )
					validation.ReportIncorrectEntryValue( val_S );
				validation.Start( "Script" );
				// Script is read but its content is not checked.
				string val_Script = EntryScript;
			} catch ( Exception thrown ) {
				validation.ReportException( this, thrown );
			} finally {
				ValidationContext = null;
				validation.Finish( this );
			}
		}

		/// <summary>
		/// Get or set the Type entry. Value is always RequirementHandler.
		/// Sample value: "RequirementHandler"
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
		/// Get or set the S entry. Requirement type to be handled.
		/// Valid values are "JS" and "NoOp".
		/// Sample value: "JS"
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
		/// Get or set the Script entry. JavaScript to figure out if requirement is met.
		/// Sample value: "function unlock(RHNP,RHIE,RH,dictData,request)[ private.IDSignature = security.generateSignature(request.digitalID); private.uniqueID = security.certProperty(request.digitalID, CERT_UNIQUE_ID); private.keyData = private.IDSignature + private.uniqueID; private.keyHash = util.byteToHex(security.hash(HASH_SHA_256, private.keyData)); if (private.keyHash == "93ca6aa6a1c0f99e6c3b6d112933c3845a83b5d25da9ce86502665c5722e7ebf") return true; else return RHNP;]"
		/// </summary>
		public string EntryScript {
			get {
				// Script is read and written as a string entry.
				return GetString( "Script" );
			}
			set {
				SetString( "Script", value );
			}
		}

		///<summary>Internal.</summary>
		public override void ClearCache() {											//internal
			// There are no cached entries here, so only the base cache is cleared.
			base.ClearCache();
		}
	}
}
