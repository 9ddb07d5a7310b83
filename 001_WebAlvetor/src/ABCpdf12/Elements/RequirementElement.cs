using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {

	/// <summary>
	/// Requirement.
	/// Read/write only.
	/// </summary>
	public class RequirementElement : Element {
		
		///<summary>Internal.</summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected ArrayElement< RequirementHandlerElement > mEntryRH;
		///<summary>Internal.</summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected Element mEntryV;
		///<summary>Internal.</summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected EncryptionElement mEntryEncrypt;
		///<summary>Internal.</summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected SignatureElement mEntryDigSig;

		//Constructors

		///<summary>Internal.</summary>
		public RequirementElement() {
		}
		///<summary>Internal.</summary>
		public RequirementElement( Atom atom, IndirectObject host ) : this() {			//internal
			if ( !Assign( atom, host ) )
				throw new ArgumentException( "Illegal PDF element" );
		}
		/// <summary>
		/// Internal.
		/// </summary>
		public RequirementElement( IndirectObject obj ) : this() {						//internal
			if ( !Assign( obj ) )
				throw new ArgumentException( "Illegal PDF element" );
		}
		/// <summary>
		/// Create an element for a given PDF document.
		/// </summary>
		/// <param name="relation">Element to associate new element with.</param>
		/// <param name="options">Whether to create an indirect object.</param>
		public RequirementElement( Element relation, CreationOptions options = CreationOptions.Default ) : this() {
			if ( options == CreationOptions.Indirect )
				Indirect = true;
			if ( options == CreationOptions.Direct )
				Indirect = false;
			Create( relation.Host );
		}

		///<summary>Internal.</summary>
		public override bool Assign( Atom atom, IndirectObject host ) {				//internal
			// Requirement objects must be dictionaries; other atoms make construction throw.
			return base.Assign( atom, host ) && Atom is DictAtom;
		}
		///<summary>Internal.</summary>
		public override object Clone() {
			return Clone<RequirementElement>( this, Indirect );
		}
		///<summary>Internal.</summary>
		internal override void GetRequiredEntries( List<string> entries ) {
			base.GetRequiredEntries( entries );
			// Only S is required; Encrypt and DigSig are optional.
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
				case "RH": result = PDFVersion.PDF10; break;
				// V, Penalty and DigSig report PDF 2.0; the other entries report PDF 1.0.
				case "V": result = PDFVersion.PDF20; break;
				case "Penalty": result = PDFVersion.PDF20; break;
				case "Encrypt": result = PDFVersion.PDF10; break;
				case "DigSig": result = PDFVersion.PDF20; break;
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
				if ( val_Type != "Requirement" && val_Type != null )
					validation.ReportIncorrectEntryValue( val_Type );
				validation.Start( "S" );
				string val_S = EntryS;
				if ( val_S == null )
					validation.ReportMissingRequiredEntry();
				// EnableJavaScripts is the only accepted S; a missing S is reported only as
				// missing.
				if ( val_S != "EnableJavaScripts" && val_S != null )
					validation.ReportIncorrectEntryValue( val_S );
				validation.Start( "RH" );
				ArrayElement< RequirementHandlerElement > val_RH = EntryRH;
				if ( val_RH != null ) {
					// The count is taken once, so items added during the loop are not validated.
					int val_RH_length = val_RH.Count;
					try {
						// Each handler sees this element's context, and the finally resets it even
						// if an item throws.
						mEntryRH.ValidationContext = ValidationContext;
						for ( int index_RH = 0; index_RH < val_RH_length; index_RH++ ) {
							RequirementHandlerElement item_RH = val_RH[index_RH];
							// Null items are skipped, not reported.
							if ( item_RH != null )
								item_RH.Validate( validation );
						}
					} finally {
						mEntryRH.ValidationContext = null;
					}
				}
				validation.Start( "V" );
				Element val_V = EntryV;
				if ( val_V != null ) {
					NameAtom val_V_atom = val_V.Atom as NameAtom;
					if ( val_V_atom != null ) {
						string V_text = val_V_atom.Text;
					}
				}
				// V is validated whether it holds a name or a dictionary.
				if ( val_V != null ) 
					val_V.Validate( validation );
				validation.Start( "Penalty" );
				// Penalty is read but its value is not checked.
				int? val_Penalty = EntryPenalty;
				validation.Start( "Encrypt" );
				// Encrypt and DigSig are optional and are validated only when present.
				EncryptionElement val_Encrypt = EntryEncrypt;
				if ( val_Encrypt != null )
					val_Encrypt.Validate( validation );
				validation.Start( "DigSig" );
				var val_DigSig = EntryDigSig;
				if ( val_DigSig != null )
					val_DigSig.Validate( validation );
			} catch ( Exception thrown ) {
				validation.ReportException( this, thrown );
			} finally {
				ValidationContext = null;
				validation.Finish( this );
			}
		}

		/// <summary>
		/// Get or set the Type entry. Value is always Requirement.
		/// Sample value: "Requirement"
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
		/// Get or set the S entry. Name of requirement.
		/// Sample value: "EnableJavaScripts"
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
		/// Get or set the RH entry. Array of requirement handler dictionaries.
		/// Sample value: "ARRAY 570 1 [DICT 571 19]/Parent OBJ 565 1/Requirement OBJ 568 7 0 R"
		/// </summary>
		public ArrayElement< RequirementHandlerElement > EntryRH {
			get {
				if ( mEntryRH == null )
					mEntryRH = GetArrayElement<RequirementHandlerElement>( "RH", false, false, false, null );
				return mEntryRH;
			}
			set {
				mEntryRH = SetArrayElement<RequirementHandlerElement>( "RH", false, false, false, null, value );
			}
		}

		/// <summary>
		/// Get or set the V entry. Encryption version.
		/// Type is PDFName or PDFDictionary.
		/// Sample value: "R6"
		/// </summary>
		public Element EntryV {
			get {
				if ( mEntryV == null ) {
					Atom atom = DictAtom[ "V" ];
					// Resolving follows a reference, while the raw atom is kept for a name value.
					Atom resolved = Host.Resolve( atom );
					if ( resolved != null ) {
						// A name becomes a plain Element; anything else is read as an
						// ExtensionsElement.
						if ( resolved is NameAtom )
							mEntryV = new Element( atom, Host );
						else 
							mEntryV = GetElement<ExtensionsElement>( "V" );
					}
				}
				return mEntryV;
			}
			set {
				// Every branch stores V directly; null removes the entry.
				if ( value != null && value.Atom is NameAtom ) 
					mEntryV = SetElement<Element>( "V", false, ElementFactories.AutodetectFactory, value );
				else if ( value is ExtensionsElement ) 
					mEntryV = SetElement<ExtensionsElement>( "V", false, null, value as ExtensionsElement );
				else if ( value != null ) 
					mEntryV = SetElement<Element>( "V", false, ElementFactories.AutodetectFactory, value );
				else
					mEntryV = SetElement<Element>( "V", false, null, null );
			}
		}

		/// <summary>
		/// Get or set the Penalty entry. Optional penalty associated with non-compliance.
		/// Sample value: 0
		/// </summary>
		public int? EntryPenalty {
			get {
				return GetNum( "Penalty" );
			}
			set {
				SetNum( "Penalty", value );
			}
		}

		/// <summary>
		/// Get or set the Encrypt entry. Security handler specific.
		/// Sample value: "DICT 770 10"
		/// </summary>
		public EncryptionElement EntryEncrypt {
			get {
				if ( mEntryEncrypt == null )
					mEntryEncrypt = GetElement<EncryptionElement>( "Encrypt", false, ElementFactories.EncryptionElementFromAtom );
				return mEntryEncrypt;
			}
			set {
				mEntryEncrypt = SetElement<EncryptionElement>( "Encrypt", false, ElementFactories.EncryptionElementFromAtom, value );
			}
		}

		/// <summary>
		/// Get or set the DigSig entry. Digital or electronic signature used when authenticating and authorising certain actions.
		/// Sample value: "DICT 777 1"
		/// </summary>
		public SignatureElement EntryDigSig {
			get {
				if ( mEntryDigSig == null )
					mEntryDigSig = GetElement<SignatureElement>( "DigSig", false );
				return mEntryDigSig;
			}
			set {
				mEntryDigSig = SetElement<SignatureElement>( "DigSig", false, null, value );
			}
		}

		///<summary>Internal.</summary>
		public override void ClearCache() {											//internal
			base.ClearCache();
			// All four cached entries are reset together so none outlives a change to the
			// dictionary.
			mEntryRH = null;
			mEntryV = null;
			mEntryEncrypt = null;
			mEntryDigSig = null;
		}
	}
}
