/*
 * Wraps an optional content configuration dictionary with two text strings, two names and seven
 * array entries; the arrays are read lazily into protected cache fields. Group arrays use a null
 * factory, while Order and RBGroups pass AutodetectFactory so their items can be of any Element
 * type. Validate goes through the entries in a fixed order and checks name values against small
 * sets of allowed names. It iterates each array with that array's ValidationContext set only for
 * the duration of the loop. GetEntryVersion maps every key to PDF10 except Locked, which needs
 * PDF16, and ClearCache drops all seven caches.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements {

	//	An optional content configuration dictionary.
	public class OptionalContentConfigElement : Element {
		public OptionalContentConfigElement() {
		}
		//	Initialize a new instance of OptionalContentConfigElement from an atom and a host.
		public OptionalContentConfigElement( Atom atom , IndirectObject host ) : this() {
			// Assign rejects atoms that are not DictAtoms, so such an atom makes this constructor
			// throw.
			if ( !Assign( atom , host ) ) {
				throw new ArgumentException( WebAlvetor.ABCpdf11.Strings.Get ( 1512992882 ) );
			}
		}
		//	Initialize a new instance of OptionalContentConfigElement from an IndirectObject.
		public OptionalContentConfigElement( IndirectObject obj ) : this() {
			if ( !Assign( obj ) ) {
				throw new ArgumentException( WebAlvetor.ABCpdf11.Strings.Get ( 1512992830 ) );
			}
		}
		public OptionalContentConfigElement( Element relation , Element.CreationOptions options = WebAlvetor.ABCpdf11.Elements.Element.CreationOptions.Default ) : this() {
			if ( options == WebAlvetor.ABCpdf11.Elements.Element.CreationOptions.Indirect ) {
				Indirect = true;
				
			}
			if ( options == WebAlvetor.ABCpdf11.Elements.Element.CreationOptions.Direct ) {
				Indirect = false;
				
			}
			// Neither option test matches Default, so Indirect keeps its value from the
			// parameterless constructor.
			Create( relation.Host );
		}
		public override bool Assign( Atom atom , IndirectObject host ) {
			return base.Assign( atom , host ) && ( Atom is DictAtom );
		}
	#region clone
	//	Create a deep copy Element which inherits the document.
	public override object Clone() {
		return Element.Clone<OptionalContentConfigElement> ( this , Indirect );
	}
	#endregion
	#region version information


		public override PDFVersion GetEntryVersion ( string entry ) {
			PDFVersion ver = base.GetEntryVersion ( entry );
			if ( ver != PDFVersion.None ) return ver;
			// Eleven keys are listed, one for each accessor, and only the last one returns
			// something other than PDF10.
			if ( entry == WebAlvetor.ABCpdf11.Strings.Get ( 1512998614 ) ) return PDFVersion.PDF10;
			if ( entry == WebAlvetor.ABCpdf11.Strings.Get ( 1513011538 ) ) return PDFVersion.PDF10;
			if ( entry == WebAlvetor.ABCpdf11.Strings.Get ( 1513006315 ) ) return PDFVersion.PDF10;
			if ( entry == WebAlvetor.ABCpdf11.Strings.Get ( 1513008748 ) ) return PDFVersion.PDF10;
			if ( entry == WebAlvetor.ABCpdf11.Strings.Get ( 1513008741 ) ) return PDFVersion.PDF10;
			if ( entry == WebAlvetor.ABCpdf11.Strings.Get ( 1513008678 ) ) return PDFVersion.PDF10;
			if ( entry == WebAlvetor.ABCpdf11.Strings.Get ( 1512994352 ) ) return PDFVersion.PDF10;
			if ( entry == WebAlvetor.ABCpdf11.Strings.Get ( 1513006324 ) ) return PDFVersion.PDF10;
			if ( entry == WebAlvetor.ABCpdf11.Strings.Get ( 1513006272 ) ) return PDFVersion.PDF10;
			if ( entry == WebAlvetor.ABCpdf11.Strings.Get ( 1513006291 ) ) return PDFVersion.PDF10;
			// Locked is the one entry that needs PDF16.
			if ( entry == WebAlvetor.ABCpdf11.Strings.Get ( 1513006331 ) ) return PDFVersion.PDF16;
			return ver;
		}
	#endregion
	#region validation

		public override void Validate ( Validation validation ) {
			try {
				// Returning here still runs the finally block, so Finish is called even when Start
				// declined.
				if ( !validation.Start ( this ) ) return;
				base.Validate ( validation );
				ValidationContext = validation;
				validation.Start ( WebAlvetor.ABCpdf11.Strings.Get ( 1512998614 ) );
				// The value is read and discarded because these text strings have no allowed-value
				// rule, but an exception while reading still reaches the catch.
				_ = EntryName;
				validation.Start ( WebAlvetor.ABCpdf11.Strings.Get ( 1513011538 ) );
				_ = EntryCreator;
				validation.Start ( WebAlvetor.ABCpdf11.Strings.Get ( 1513006315 ) );
				string _baseState = EntryBaseState;
				// Three names are accepted, two of them the same strings used as the ON and OFF
				// keys; a missing BaseState passes, and any other name is reported as incorrect.
				if ( _baseState != WebAlvetor.ABCpdf11.Strings.Get ( 1513008748 ) && _baseState != WebAlvetor.ABCpdf11.Strings.Get ( 1513008741 ) && _baseState != WebAlvetor.ABCpdf11.Strings.Get ( 1513006242 ) && _baseState != null ) validation.ReportIncorrectEntryValue ( _baseState );
				validation.Start ( WebAlvetor.ABCpdf11.Strings.Get ( 1513008748 ) );
				ArrayElement<OptionalContentGroupElement> _ON = EntryON;
				if ( _ON != null ) {
					// Count is taken once, so the loop covers the items present when this entry's
					// check began.
					int _ONCount = _ON.Count;
					OptionalContentGroupElement _elemON;
					try{ 
						// The getter just filled mEntryON, so this is the same array as _ON; its
						// context is set for the loop and cleared in finally even if an item
						// throws.
						mEntryON.ValidationContext = ValidationContext;
						for ( int i = 0 ; i < _ONCount ; i ++ ) {
							_elemON = _ON[i];
							// Null items are skipped rather than reported.
							if ( _elemON != null ) _elemON.Validate ( validation );
						}
					}
					finally{
						mEntryON.ValidationContext = null;
					}
				}
				validation.Start ( WebAlvetor.ABCpdf11.Strings.Get ( 1513008741 ) );
				// Same pattern as ON: each present group in OFF is validated while the array's
				// context is set.
				var _OFF = EntryOFF;
				if ( _OFF != null ) {
					int _OFFCount = _OFF.Count;
					OptionalContentGroupElement _elemOFF;
					try{ 
						mEntryOFF.ValidationContext = ValidationContext;
						for ( int i = 0 ; i < _OFFCount ; i ++ ) {
							_elemOFF = _OFF[i];
							if ( _elemOFF != null ) _elemOFF.Validate ( validation );
						}
					}
					finally{
						mEntryOFF.ValidationContext = null;
					}
				}
				validation.Start ( WebAlvetor.ABCpdf11.Strings.Get ( 1513008678 ) );
				var _intent = EntryIntent;
				if ( _intent != null ) {
					int _intentCount = _intent.Count;
					string _elemintent;
					try{ 
						mEntryIntent.ValidationContext = ValidationContext;
						for ( int i = 0 ; i < _intentCount ; i ++ ) {
							_elemintent = _intent[i];
							// Each intent name must be one of three values, and null items pass;
							// each bad item is reported on its own, so two bad names give two
							// reports.
							if ( _elemintent != WebAlvetor.ABCpdf11.Strings.Get ( 1512991901 ) && _elemintent != WebAlvetor.ABCpdf11.Strings.Get ( 1513006258 ) && _elemintent != WebAlvetor.ABCpdf11.Strings.Get ( 1513010203 ) && _elemintent != null ) validation.ReportIncorrectEntryValue ( _elemintent );
						}
					}
					finally{
						mEntryIntent.ValidationContext = null;
					}
				}
				validation.Start ( WebAlvetor.ABCpdf11.Strings.Get ( 1512994352 ) );
				var _AS = EntryAS;
				if ( _AS != null ) {
					int _ASCount = _AS.Count;
					UsageApplicationElement _elemAS;
					try{ 
						mEntryAS.ValidationContext = ValidationContext;
						for ( int i = 0 ; i < _ASCount ; i ++ ) {
							_elemAS = _AS[i];
							// Usage application items are checked through their own Validate.
							if ( _elemAS != null ) _elemAS.Validate ( validation );
						}
					}
					finally{
						mEntryAS.ValidationContext = null;
					}
				}
				validation.Start ( WebAlvetor.ABCpdf11.Strings.Get ( 1513006324 ) );
				var _order = EntryOrder;
				if ( _order != null ) {
					int _orderCount = _order.Count;
					Element _elemorder;
					try{ 
						mEntryOrder.ValidationContext = ValidationContext;
						for ( int i = 0 ; i < _orderCount ; i ++ ) {
							_elemorder = _order[i];
							// Order items come from AutodetectFactory, so each item runs the
							// Validate override of whatever type was detected for it.
							if ( _elemorder != null ) _elemorder.Validate ( validation );
						}
					}
					finally{
						mEntryOrder.ValidationContext = null;
					}
				}
				validation.Start ( WebAlvetor.ABCpdf11.Strings.Get ( 1513006272 ) );
				string _listMode = EntryListMode;
				// ListMode accepts either of two names or no value at all.
				if ( _listMode != WebAlvetor.ABCpdf11.Strings.Get ( 1513006223 ) && _listMode != WebAlvetor.ABCpdf11.Strings.Get ( 1513006238 ) && _listMode != null ) validation.ReportIncorrectEntryValue ( _listMode );
				validation.Start ( WebAlvetor.ABCpdf11.Strings.Get ( 1513006291 ) );
				var _RBGroups = EntryRBGroups;
				if ( _RBGroups != null ) {
					int _RBGroupsCount = _RBGroups.Count;
					Element _elemRBGroups;
					try{ 
						mEntryRBGroups.ValidationContext = ValidationContext;
						for ( int i = 0 ; i < _RBGroupsCount ; i ++ ) {
							_elemRBGroups = _RBGroups[i];
							// RBGroups items are also autodetected and validated one by one, with
							// null items skipped.
							if ( _elemRBGroups != null ) _elemRBGroups.Validate ( validation );
						}
					}
					finally{
						mEntryRBGroups.ValidationContext = null;
					}
				}
				// Locked groups are validated like ON and OFF; nothing here compares the PDF16
				// requirement with the document's version.
				validation.Start ( WebAlvetor.ABCpdf11.Strings.Get ( 1513006331 ) );
				var _locked = EntryLocked;
				if ( _locked != null ) {
					int _lockedCount = _locked.Count;
					OptionalContentGroupElement _elemlocked;
					try{ 
						mEntryLocked.ValidationContext = ValidationContext;
						for ( int i = 0 ; i < _lockedCount ; i ++ ) {
							_elemlocked = _locked[i];
							if ( _elemlocked != null ) _elemlocked.Validate ( validation );
						}
					}
					finally{
						mEntryLocked.ValidationContext = null;
					}
				}
			}
			catch ( Exception ex ) {
				// An exception anywhere in the entries above ends the walk, so the later entries
				// go unchecked.
				validation.ReportException ( this , ex );
			}
			finally {
				// Clearing here keeps the context from outliving this call, whether it ended
				// early, normally or by exception.
				ValidationContext = null;
				validation.Finish ( this );
			}
		}
		#endregion

		#region EntryName accessor


		//	This accessor will return a System.String:
		//	Valid Content: text string
		//	Required: No
		//	Since version: 1.0
		public string EntryName {
			get {
				// Read as a text string through GetString, unlike the name-valued entries, which
				// use GetName.
				return GetString ( WebAlvetor.ABCpdf11.Strings.Get ( 1512998614 ) );
				}
			set {
				SetString ( WebAlvetor.ABCpdf11.Strings.Get ( 1512998614 ) , value );
				}
		}
		#endregion
		#region EntryCreator accessor


		//	This accessor will return a System.String:
		//	Valid Content: text string
		//	Required: No
		//	Since version: 1.0
		public string EntryCreator {
			get {
				return GetString ( WebAlvetor.ABCpdf11.Strings.Get ( 1513011538 ) );
				}
			set {
				SetString ( WebAlvetor.ABCpdf11.Strings.Get ( 1513011538 ) , value );
				}
		}
		#endregion
		#region EntryBaseState accessor


		//	This accessor will return a System.String:
		//	Required Entry: No
		//	Since version: 1.0
		public string EntryBaseState {
			get {
				// Returns the name string that Validate compares against the three allowed values.
				return GetName ( WebAlvetor.ABCpdf11.Strings.Get ( 1513006315 ) );
			}
			set {
				SetName ( WebAlvetor.ABCpdf11.Strings.Get ( 1513006315 ) , value );
			}
		}
		#endregion
		#region EntryON accessor
		[DebuggerBrowsable ( DebuggerBrowsableState.Never )]
		protected ArrayElement<OptionalContentGroupElement> mEntryON;
		//	This accessor will return a Array<OptionalContentGroup>:
		//	Content: Array of Optional Content Group
		//	Object: Optional

		public ArrayElement<OptionalContentGroupElement> EntryON {
			get {
				// Cached after the first non-null read; until then each get looks the key up
				// again.
				if ( mEntryON == null ) mEntryON = GetArrayElement<OptionalContentGroupElement> ( WebAlvetor.ABCpdf11.Strings.Get ( 1513008748 ) , false , false , false ,  null );
				return mEntryON;
			}
			set {
				mEntryON = SetArrayElement<OptionalContentGroupElement> ( WebAlvetor.ABCpdf11.Strings.Get ( 1513008748 ) , false , false , false ,  null , value );
			}
		}
		#endregion
		#region EntryOFF accessor
		[DebuggerBrowsable ( DebuggerBrowsableState.Never )]
		protected ArrayElement<OptionalContentGroupElement> mEntryOFF;
		//	This accessor will return a Array<OptionalContentGroup>:
		//	Content: Array of Optional Content Group
		//	Object: Optional

		public ArrayElement<OptionalContentGroupElement> EntryOFF {
			get {
				if ( mEntryOFF == null ) mEntryOFF = GetArrayElement<OptionalContentGroupElement> ( WebAlvetor.ABCpdf11.Strings.Get ( 1513008741 ) , false , false , false ,  null );
				return mEntryOFF;
			}
			set {
				mEntryOFF = SetArrayElement<OptionalContentGroupElement> ( WebAlvetor.ABCpdf11.Strings.Get ( 1513008741 ) , false , false , false ,  null , value );
			}
		}
		#endregion
		#region EntryIntent accessor
		[DebuggerBrowsable ( DebuggerBrowsableState.Never )]
		protected AtomicArrayElement<string> mEntryIntent;
		//	This accessor will return a list of names:
		//	Required Entry: No
		//	Since version: 1.0

		public IList<string> EntryIntent {
			get {
				// Items are read as names, which gives strings that Validate compares directly.
				if ( mEntryIntent == null ) mEntryIntent = GetAtomicArrayElement<string> ( WebAlvetor.ABCpdf11.Strings.Get ( 1513008678 ) , true , AtomicTypes.Names );
				return mEntryIntent;
			}
			set {
				// The current cache is passed in along with the new list, and whatever
				// SetAtomicArrayElement returns becomes the cache.
				mEntryIntent = SetAtomicArrayElement<string> ( WebAlvetor.ABCpdf11.Strings.Get ( 1513008678 ) , AtomicTypes.Names , mEntryIntent , value );
			}
		}
		#endregion
		#region EntryAS accessor
		[DebuggerBrowsable ( DebuggerBrowsableState.Never )]
		protected ArrayElement<UsageApplicationElement> mEntryAS;
		//	This accessor will return a Array<UsageApplication>:
		//	Content: Array of Usage Application
		//	Object: Optional

		public ArrayElement<UsageApplicationElement> EntryAS {
			get {
				if ( mEntryAS == null ) mEntryAS = GetArrayElement<UsageApplicationElement> ( WebAlvetor.ABCpdf11.Strings.Get ( 1512994352 ) , false , false , false ,  null );
				return mEntryAS;
			}
			set {
				mEntryAS = SetArrayElement<UsageApplicationElement> ( WebAlvetor.ABCpdf11.Strings.Get ( 1512994352 ) , false , false , false ,  null , value );
			}
		}
		#endregion
		#region EntryOrder accessor
		[DebuggerBrowsable ( DebuggerBrowsableState.Never )]
		protected ArrayElement<Element> mEntryOrder;
		//	This accessor will return a Array<Element>:
		//	Content: Array of Optional Content Group or array
		//	Object: Optional

		public ArrayElement<Element> EntryOrder {
			get {
				// AutodetectFactory lets each item come back as whichever Element type the factory
				// detects for it.
				if ( mEntryOrder == null ) mEntryOrder = GetArrayElement<Element> ( WebAlvetor.ABCpdf11.Strings.Get ( 1513006324 ) , false , false , false ,  ElementFactories.AutodetectFactory );
				return mEntryOrder;
			}
			set {
				mEntryOrder = SetArrayElement<Element> ( WebAlvetor.ABCpdf11.Strings.Get ( 1513006324 ) , false , false , false ,  ElementFactories.AutodetectFactory , value );
			}
		}
		#endregion
		#region EntryListMode accessor


		//	This accessor will return a System.String:
		//	Required Entry: No
		//	Since version: 1.0
		public string EntryListMode {
			get {
				return GetName ( WebAlvetor.ABCpdf11.Strings.Get ( 1513006272 ) );
			}
			set {
				SetName ( WebAlvetor.ABCpdf11.Strings.Get ( 1513006272 ) , value );
			}
		}
		#endregion
		#region EntryRBGroups accessor
		[DebuggerBrowsable ( DebuggerBrowsableState.Never )]
		protected ArrayElement<Element> mEntryRBGroups;
		//	This accessor will return a Array<Element>:
		//	Content: Array of Optional Content Group or array
		//	Object: Optional

		public ArrayElement<Element> EntryRBGroups {
			get {
				if ( mEntryRBGroups == null ) mEntryRBGroups = GetArrayElement<Element> ( WebAlvetor.ABCpdf11.Strings.Get ( 1513006291 ) , false , false , false ,  ElementFactories.AutodetectFactory );
				return mEntryRBGroups;
			}
			set {
				mEntryRBGroups = SetArrayElement<Element> ( WebAlvetor.ABCpdf11.Strings.Get ( 1513006291 ) , false , false , false ,  ElementFactories.AutodetectFactory , value );
			}
		}
		#endregion
		#region EntryLocked accessor
		[DebuggerBrowsable ( DebuggerBrowsableState.Never )]
		protected ArrayElement<OptionalContentGroupElement> mEntryLocked;
		//	This accessor will return a Array<OptionalContentGroup>:
		//	Content: Array of Optional Content Group
		//	Object: Optional
		//	Since version: 1.6

		public ArrayElement<OptionalContentGroupElement> EntryLocked {
			get {
				// Cached like the other group arrays, with a null factory and the same three false
				// flags.
				if ( mEntryLocked == null ) mEntryLocked = GetArrayElement<OptionalContentGroupElement> ( WebAlvetor.ABCpdf11.Strings.Get ( 1513006331 ) , false , false , false ,  null );
				return mEntryLocked;
			}
			set {
				mEntryLocked = SetArrayElement<OptionalContentGroupElement> ( WebAlvetor.ABCpdf11.Strings.Get ( 1513006331 ) , false , false , false ,  null , value );
			}
		}
		#endregion

		#region ClearCache
		//	Clear value caches so current soup changes are honored.
		public override void ClearCache() {
			base.ClearCache();
// All seven array caches are reset; the four string accessors read through on every access and
// need no reset.
mEntryON = null;
mEntryOFF = null;
mEntryIntent = null;
mEntryAS = null;
mEntryOrder = null;
mEntryRBGroups = null;
mEntryLocked = null;
		}
		#endregion

	}
}
