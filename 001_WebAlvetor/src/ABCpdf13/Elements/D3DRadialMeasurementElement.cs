using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Delegates;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operations;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// Dictionary wrapper for a radial measurement in 3D content. Entries are read and written
	/// through typed properties, and array and element entries are cached until ClearCache runs.
	/// </summary>
	public class D3DRadialMeasurementElement : D3DMeasurementElement {
		#region Constructors

		public D3DRadialMeasurementElement() : base() {
		}

		/// <internalonly/>
		public D3DRadialMeasurementElement( Atom atom, IndirectObject host ) : this() {
			// Assign returns false when the atom cannot back this element, and construction then
			// fails instead of yielding an unusable wrapper.
			if ( !Assign( atom, host ) )
				throw new ArgumentException( am.bkj(1512992882) );
		}

		/// <internalonly/>
		public D3DRadialMeasurementElement( IndirectObject obj ) : this() {
			if ( !Assign( obj ) )
				throw new ArgumentException( am.bkj(1512992830) );
		}

		/// <summary>
		/// Constructs a new, empty instance of this element.
		/// </summary>
		/// <param name="relation">The element that determines the new element's host,</param>
		/// <param name="options">Indirectness options.</param>
		public D3DRadialMeasurementElement( Element relation, CreationOptions options = CreationOptions.Default ) : this() {
			// Default leaves Indirect as the base class set it. Only the explicit Indirect and
			// Direct options override it, and this must happen before Create so that creation sees
			// the chosen form.
			if ( options == CreationOptions.Indirect )
				Indirect = true;
			if ( options == CreationOptions.Direct )
				Indirect = false;
			Create( relation.Host );
		}
		#endregion
		#region Interfaces

		/// <summary>
		/// Returns a copy of the element.
		/// </summary>
		/// <returns>The copy of the element.</returns> 
		override public object Clone() {
			// The copy keeps the current Indirect setting, so a direct element is copied as a
			// direct element.
			return Element.Clone<D3DRadialMeasurementElement>( this, Indirect );
		}

		/// <exclude/>
		internal override void GetRequiredEntries( List<string> entries ) {
			// The base entries come first and this class appends its own required keys, so a
			// caller sees the union of both lists.
			base.GetRequiredEntries( entries );
			entries.AddRange( new[] { am.bkj(1512964490), am.bkj(1512976453), am.bkj(1512998862), am.bkj(1512998876), am.bkj(1512998302), am.bkj(1512998295), am.bkj(1512993837), am.bkj(1512998818), am.bkj(1512998843), am.bkj(1512991402), am.bkj(1512994349) } );
		}

		/// <exclude/>
		override public PDFVersion GetEntryVersion( string entry ) {
			// The base class answers for the keys it knows. Only a key it reports as Unknown falls
			// through to the checks here.
			PDFVersion v = base.GetEntryVersion( entry );
			if ( v != PDFVersion.Unknown )
				return v;
			// Single-letter keys are matched as literals before the longer keys are compared, and
			// all of them map to the same version.
			switch( entry ) {
			case "C":
			case "P":
			case "R":
			case "S":
			case "U":
			case "V":
				return PDFVersion.PDF17Extension3;
			}
			if ( entry == am.bkj(1512978064)
				|| entry == am.bkj(1512964490)
				|| entry == am.bkj(1512976453)
				|| entry == am.bkj(1512993837)
				|| entry == am.bkj(1512998862)
				|| entry == am.bkj(1512998876)
				|| entry == am.bkj(1512998793)
				|| entry == am.bkj(1512998302)
				|| entry == am.bkj(1512998295)
				|| entry == am.bkj(1512998818)
				|| entry == am.bkj(1512998843)
				|| entry == am.bkj(1512998252)
				|| entry == am.bkj(1512998790)
				|| entry == am.bkj(1512998815)
				|| entry == am.bkj(1512966457) )
				return PDFVersion.PDF17Extension3;
			// A key this class does not recognise stays Unknown, which lets a caller tell it apart
			// from a versioned entry.
			return PDFVersion.Unknown;
		}
		/// <exclude/>
		override public void Validate( Validation validation ) {
			#pragma warning disable IDE0059
			#pragma warning disable CS1587
			#pragma warning disable CS1591
			#pragma warning disable CS1570
			try {
				// A false return from Start ends validation of this element before any entry is
				// checked.
				if ( !validation.Start( this ) )
					return;
				base.Validate( validation );

				// Set so that the array elements and nested elements below can report against the
				// same validation. The finally block clears it on every path.
				ValidationContext = validation;

				validation.Start( am.bkj(1512978064) );	// 'Type' entry
				string entryType_A8 = EntryType;
				// An absent Type is allowed. Only a present value that differs from the expected
				// name is reported.
				if ( am.bkj(1512998765) != entryType_A8 && entryType_A8 is not null )
					validation.ReportIncorrectEntryValue( entryType_A8 );

				// Required.
				validation.Start( am.bkj(1512964490) );	// 'Subtype' entry
				string entrySubtype_E5 = EntrySubtype;
				if ( entrySubtype_E5 == null )
					validation.ReportMissingRequiredEntry();
				// Missing and wrong values are reported separately, so a null Subtype produces one
				// report and never two.
				if ( am.bkj(1512998245) != entrySubtype_E5 && entrySubtype_E5 is not null )
					validation.ReportIncorrectEntryValue( entrySubtype_E5 );

				// Required.
				validation.Start( am.bkj(1512976453) );	// 'AP' entry
				IList<double> entryAP_E7 = EntryAP;
				if ( entryAP_E7 == null )
					validation.ReportMissingRequiredEntry();
				// Reading each item makes the backing array convert its atoms while its context is
				// set, so conversion problems are reported against this entry. The loop variable
				// itself is never used.
				if ( entryAP_E7 is not null ) {
					int count = entryAP_E7.Count;
					try {
						// Reads outside validation must not report anywhere, so the context is
						// attached only for the duration of the loop.
						mEntryAP.ValidationContext = ValidationContext;
						for ( int i = 0; i < count; i++ ) {
							double val = entryAP_E7[ i ];
						}
					} finally {
						mEntryAP.ValidationContext = null;
					}
				}

				// Required.
				validation.Start( am.bkj(1512998862) );	// 'A1' entry
				IList<double> entryA1_E18 = EntryA1;
				if ( entryA1_E18 == null )
					validation.ReportMissingRequiredEntry();
				if ( entryA1_E18 is not null ) {
					int count = entryA1_E18.Count;
					try {
						mEntryA1.ValidationContext = ValidationContext;
						for ( int i = 0; i < count; i++ ) {
							double val = entryA1_E18[ i ];
						}
					} finally {
						mEntryA1.ValidationContext = null;
					}
				}

				// Required.
				validation.Start( am.bkj(1512998876) );	// 'A2' entry
				IList<double> entryA2_E7 = EntryA2;
				if ( entryA2_E7 == null )
					validation.ReportMissingRequiredEntry();
				if ( entryA2_E7 is not null ) {
					int count = entryA2_E7.Count;
					try {
						mEntryA2.ValidationContext = ValidationContext;
						for ( int i = 0; i < count; i++ ) {
							double val = entryA2_E7[ i ];
						}
					} finally {
						mEntryA2.ValidationContext = null;
					}
				}

				// Optional.
				validation.Start( am.bkj(1512998793) );	// 'N2' entry
				// Optional scalar entries are only read. Reading is enough for a conversion
				// problem to surface under the entry started above it.
				_ = EntryN2;

				// Optional.
				validation.Start( am.bkj(1512998302) );	// 'A3' entry
				IList<double> entryA3_E9 = EntryA3;
				// Optional arrays skip the missing-entry report but still have their items read.
				if ( entryA3_E9 is not null ) {
					int count = entryA3_E9.Count;
					try {
						mEntryA3.ValidationContext = ValidationContext;
						for ( int i = 0; i < count; i++ ) {
							double val = entryA3_E9[ i ];
						}
					} finally {
						mEntryA3.ValidationContext = null;
					}
				}

				// Optional.
				validation.Start( am.bkj(1512998295) );	// 'A4' entry
				IList<double> entryA4_EE = EntryA4;
				if ( entryA4_EE is not null ) {
					int count = entryA4_EE.Count;
					try {
						mEntryA4.ValidationContext = ValidationContext;
						for ( int i = 0; i < count; i++ ) {
							double val = entryA4_EE[ i ];
						}
					} finally {
						mEntryA4.ValidationContext = null;
					}
				}

				// Required.
				validation.Start( am.bkj(1512993837) );	// 'TP' entry
				IList<double> entryTP_EB = EntryTP;
				if ( entryTP_EB == null )
					validation.ReportMissingRequiredEntry();
				if ( entryTP_EB is not null ) {
					int count = entryTP_EB.Count;
					try {
						mEntryTP.ValidationContext = ValidationContext;
						for ( int i = 0; i < count; i++ ) {
							double val = entryTP_EB[ i ];
						}
					} finally {
						mEntryTP.ValidationContext = null;
					}
				}

				// Required.
				validation.Start( am.bkj(1512998818) );	// 'TX' entry
				IList<double> entryTX_E9 = EntryTX;
				if ( entryTX_E9 == null )
					validation.ReportMissingRequiredEntry();
				if ( entryTX_E9 is not null ) {
					int count = entryTX_E9.Count;
					try {
						mEntryTX.ValidationContext = ValidationContext;
						for ( int i = 0; i < count; i++ ) {
							double val = entryTX_E9[ i ];
						}
					} finally {
						mEntryTX.ValidationContext = null;
					}
				}

				// Required.
				validation.Start( am.bkj(1512998843) );	// 'TY' entry
				IList<double> entryTY_E9 = EntryTY;
				if ( entryTY_E9 == null )
					validation.ReportMissingRequiredEntry();
				if ( entryTY_E9 is not null ) {
					int count = entryTY_E9.Count;
					try {
						mEntryTY.ValidationContext = ValidationContext;
						for ( int i = 0; i < count; i++ ) {
							double val = entryTY_E9[ i ];
						}
					} finally {
						mEntryTY.ValidationContext = null;
					}
				}

				// Optional.
				validation.Start( am.bkj(1512998252) );	// 'EL' entry
				_ = EntryEL;

				// Optional.
				validation.Start( am.bkj(1512998790) );	// 'TS' entry
				_ = EntryTS;

				// Optional.
				validation.Start( am.bkj(1512994742) );	// 'C' entry
				IList<double> entryC_E0 = EntryC;
				if ( entryC_E0 is not null ) {
					int count = entryC_E0.Count;
					// The count is reported but the items are still checked, so a list of 4 values
					// triggers one count report plus a report for each value out of range.
					if ( count != 3 )
						validation.ReportIncorrectNumberOfEntries( 3, count );
					try {
						mEntryC.ValidationContext = ValidationContext;
						for ( int i = 0; i < count; i++ ) {
							double val = entryC_E0[ i ];
							// Each component must lie in 0 to 1 inclusive. For example, -0.1 and
							// 1.5 are each reported, while 0 and 1 pass.
							if ( val < 0.0 )
								validation.ReportIncorrectEntryValue( val.ToString() );
							if ( val > 1.0 )
								validation.ReportIncorrectEntryValue( val.ToString() );
						}
					} finally {
						mEntryC.ValidationContext = null;
					}
				}

				// Required.
				validation.Start( am.bkj(1512991402) );	// 'V' entry
				// V and U are checked for presence only, with no range or format rule.
				if ( EntryV == null )
					validation.ReportMissingRequiredEntry();

				// Required.
				validation.Start( am.bkj(1512994349) );	// 'U' entry
				if ( EntryU == null )
					validation.ReportMissingRequiredEntry();

				// Optional.
				validation.Start( am.bkj(1512964928) );	// 'P' entry
				_ = EntryP;

				// Optional.
				validation.Start( am.bkj(1512998815) );	// 'UT' entry
				_ = EntryUT;

				// Optional.
				validation.Start( am.bkj(1512966457) );	// 'SC' entry
				_ = EntrySC;

				// Optional.
				validation.Start( am.bkj(1512987189) );	// 'R' entry
				_ = EntryR;

				// Optional.
				validation.Start( am.bkj(1512988249) );	// 'S' entry
				ProjectionAnnotationElement entryS_EA = EntryS;
				if ( entryS_EA is not null ) {
					// The S element is expected to be indirect. A direct one is reported but is
					// still validated.
					if ( entryS_EA.Ref is null && ValidationContext is not null )
						ValidationContext.ReportNotIndirectObject();
					entryS_EA.Validate( validation );
				}
			} catch ( Exception e ) {
				// A failure while reading any entry is recorded against this element rather than
				// thrown, and Finish still runs.
				validation.ReportException( this, e );
			} finally {
				// Clear the context before Finish so this element does not keep a reference to the
				// finished validation.
				ValidationContext = null;
				validation.Finish( this );
			}
			#pragma warning restore IDE0059
			#pragma warning restore CS1587
			#pragma warning restore CS1591
			#pragma warning restore CS1570
		}

		#endregion
		#region Entries

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryAP = null; // lazy, do not access var directly

		/// <summary>
		/// Gets a list containing the entry associated with the key 'AP'. (required)
		/// </summary>
		public IList<double> EntryAP {
			// The false argument is passed unchanged to GetAtomicArrayElement. After the first
			// read the cached wrapper is returned, and the field stays null until then.
			get { return mEntryAP ??= GetAtomicArrayElement<double>( am.bkj(1512976453), false, AtomicTypes.Numbers ); }
			// The setter replaces the cached wrapper with the value that SetAtomicArrayElement
			// returns, keeping the field and the dictionary in step.
			set { mEntryAP = SetAtomicArrayElement<double>( am.bkj(1512976453), AtomicTypes.Numbers, mEntryAP, value ); }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryA1 = null; // lazy, do not access var directly

		/// <summary>
		/// Gets a list containing the entry associated with the key 'A1'. (required)
		/// </summary>
		public IList<double> EntryA1 {
			get { return mEntryA1 ??= GetAtomicArrayElement<double>( am.bkj(1512998862), false, AtomicTypes.Numbers ); }
			set { mEntryA1 = SetAtomicArrayElement<double>( am.bkj(1512998862), AtomicTypes.Numbers, mEntryA1, value ); }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryA2 = null; // lazy, do not access var directly

		/// <summary>
		/// Gets a list containing the entry associated with the key 'A2'. (required)
		/// </summary>
		public IList<double> EntryA2 {
			get { return mEntryA2 ??= GetAtomicArrayElement<double>( am.bkj(1512998876), false, AtomicTypes.Numbers ); }
			set { mEntryA2 = SetAtomicArrayElement<double>( am.bkj(1512998876), AtomicTypes.Numbers, mEntryA2, value ); }
		}

		/// <summary>
		/// Gets the string entry associated with the key 'N2'. (optional)
		/// </summary>
		public string EntryN2 {
			get { return GetString( am.bkj(1512998793) ); }
			set { SetString( am.bkj(1512998793), value ); }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryA3 = null; // lazy, do not access var directly

		/// <summary>
		/// Gets a list containing the entry associated with the key 'A3'. (optional)
		/// </summary>
		public IList<double> EntryA3 {
			get { return mEntryA3 ??= GetAtomicArrayElement<double>( am.bkj(1512998302), false, AtomicTypes.Numbers ); }
			set { mEntryA3 = SetAtomicArrayElement<double>( am.bkj(1512998302), AtomicTypes.Numbers, mEntryA3, value ); }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryA4 = null; // lazy, do not access var directly

		/// <summary>
		/// Gets a list containing the entry associated with the key 'A4'. (optional)
		/// </summary>
		public IList<double> EntryA4 {
			get { return mEntryA4 ??= GetAtomicArrayElement<double>( am.bkj(1512998295), false, AtomicTypes.Numbers ); }
			set { mEntryA4 = SetAtomicArrayElement<double>( am.bkj(1512998295), AtomicTypes.Numbers, mEntryA4, value ); }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryTP = null; // lazy, do not access var directly

		/// <summary>
		/// Gets a list containing the entry associated with the key 'TP'. (required)
		/// </summary>
		public IList<double> EntryTP {
			get { return mEntryTP ??= GetAtomicArrayElement<double>( am.bkj(1512993837), false, AtomicTypes.Numbers ); }
			set { mEntryTP = SetAtomicArrayElement<double>( am.bkj(1512993837), AtomicTypes.Numbers, mEntryTP, value ); }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryTX = null; // lazy, do not access var directly

		/// <summary>
		/// Gets a list containing the entry associated with the key 'TX'. (required)
		/// </summary>
		public IList<double> EntryTX {
			get { return mEntryTX ??= GetAtomicArrayElement<double>( am.bkj(1512998818), false, AtomicTypes.Numbers ); }
			set { mEntryTX = SetAtomicArrayElement<double>( am.bkj(1512998818), AtomicTypes.Numbers, mEntryTX, value ); }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryTY = null; // lazy, do not access var directly

		/// <summary>
		/// Gets a list containing the entry associated with the key 'TY'. (required)
		/// </summary>
		public IList<double> EntryTY {
			get { return mEntryTY ??= GetAtomicArrayElement<double>( am.bkj(1512998843), false, AtomicTypes.Numbers ); }
			set { mEntryTY = SetAtomicArrayElement<double>( am.bkj(1512998843), AtomicTypes.Numbers, mEntryTY, value ); }
		}

		/// <summary>
		/// Gets the real entry associated with the key 'EL'. (optional)
		/// </summary>
		public double? EntryEL {
			get { return GetReal( am.bkj(1512998252) ); }
			set { SetReal( am.bkj(1512998252), value ); }
		}

		/// <summary>
		/// Gets the real entry associated with the key 'TS'. (optional)
		/// </summary>
		public double? EntryTS {
			get { return GetReal( am.bkj(1512998790) ); }
			set { SetReal( am.bkj(1512998790), value ); }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryC = null; // lazy, do not access var directly

		/// <summary>
		/// Gets a list containing the entry associated with the key 'C'. (optional, 3 entries)
		/// </summary>
		public IList<double> EntryC {
			// Three entries are expected, but the count is enforced only by Validate and never by
			// this property.
			get { return mEntryC ??= GetAtomicArrayElement<double>( am.bkj(1512994742), false, AtomicTypes.Numbers ); }
			set { mEntryC = SetAtomicArrayElement<double>( am.bkj(1512994742), AtomicTypes.Numbers, mEntryC, value ); }
		}

		/// <summary>
		/// Gets the real entry associated with the key 'V'. (required)
		/// </summary>
		public double? EntryV {
			get { return GetReal( am.bkj(1512991402) ); }
			set { SetReal( am.bkj(1512991402), value ); }
		}

		/// <summary>
		/// Gets the string entry associated with the key 'U'. (required)
		/// </summary>
		public string EntryU {
			get { return GetString( am.bkj(1512994349) ); }
			set { SetString( am.bkj(1512994349), value ); }
		}

		/// <summary>
		/// Gets the numeric entry associated with the key 'P'. (optional)
		/// </summary>
		public int? EntryP {
			get { return GetNum( am.bkj(1512964928) ); }
			set { SetNum( am.bkj(1512964928), value ); }
		}

		/// <summary>
		/// Gets the string entry associated with the key 'UT'. (optional)
		/// </summary>
		public string EntryUT {
			get { return GetString( am.bkj(1512998815) ); }
			set { SetString( am.bkj(1512998815), value ); }
		}

		/// <summary>
		/// Gets the boolean entry associated with the key 'SC'. (optional)
		/// </summary>
		public bool? EntrySC {
			get { return GetBool( am.bkj(1512966457) ); }
			set { SetBool( am.bkj(1512966457), value ); }
		}

		/// <summary>
		/// Gets the boolean entry associated with the key 'R'. (optional)
		/// </summary>
		public bool? EntryR {
			get { return GetBool( am.bkj(1512987189) ); }
			set { SetBool( am.bkj(1512987189), value ); }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ProjectionAnnotationElement mEntryS = null; // lazy, do not access var directly

		/// <summary>
		/// Gets the projection annotation element associated with the key 'S'. (optional)
		/// </summary>
		public ProjectionAnnotationElement EntryS {
			// Passes true where the array getters pass false. The resolved element is cached the
			// same way.
			get { return mEntryS ??= GetElement<ProjectionAnnotationElement>( am.bkj(1512988249), true, null ); }
			set { mEntryS = SetElement<ProjectionAnnotationElement>( am.bkj(1512988249), true, null, value ); }
		}

		/// <exclude/>
		override public void ClearCache() {
			// Every lazily cached wrapper is dropped so the next read rebuilds it from the current
			// dictionary. A new cached field must be added to this list, or it will go stale.
			base.ClearCache();
			mEntryAP = null;
			mEntryA1 = null;
			mEntryA2 = null;
			mEntryA3 = null;
			mEntryA4 = null;
			mEntryTP = null;
			mEntryTX = null;
			mEntryTY = null;
			mEntryC = null;
			mEntryS = null;
		}
		#endregion
	}
}
