/*
 * Gives typed access to a PDF optional content configuration dictionary: string entries (Name,
 * Creator), name entries (BaseState, ListMode), arrays of content-group elements (ON, OFF,
 * Locked), usage-application elements (AS), autodetected elements (Order, RBGroups), and a name
 * array (Intent). Array entries are read lazily and cached in fields until ClearCache runs.
 * Validate walks the entries in a fixed order. It checks name values against small accepted sets
 * and validates each non-null array element recursively. GetEntryVersion maps Locked to PDF16 and
 * the other listed keys to PDF10.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class OptionalContentConfigElement : Element
	{
		/// <summary>
		/// Caches for the array entries. Each getter fills its field on first read, and Validate
		/// sets and clears ValidationContext on these same objects. A field stays null while its
		/// key is absent.
		/// </summary>
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] protected ArrayElement<OptionalContentGroupElement> mEntryON;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] protected ArrayElement<OptionalContentGroupElement> mEntryOFF;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] protected AtomicArrayElement<string> mEntryIntent;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] protected ArrayElement<UsageApplicationElement> mEntryAS;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] protected ArrayElement<Element> mEntryOrder;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] protected ArrayElement<Element> mEntryRBGroups;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] protected ArrayElement<OptionalContentGroupElement> mEntryLocked;
		
		public OptionalContentConfigElement() {}
		public OptionalContentConfigElement( Atom atom, IndirectObject host ) : this()
		{
			if ( !Assign( atom, host ) ) throw new ArgumentException( WebAlvetor.ABCpdf13.am.bkj(1512992882) );
		}
		public OptionalContentConfigElement( IndirectObject obj ) : this()
		{
			if ( !Assign( obj ) ) throw new ArgumentException( WebAlvetor.ABCpdf13.am.bkj(1512992830) );
		}
		public OptionalContentConfigElement( Element relation, CreationOptions options = CreationOptions.Default ) : this()
		{
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;
			Create( relation.Host );
		}

		public override bool Assign( Atom atom, IndirectObject host )
		{
			return base.Assign( atom, host ) && ( Atom is DictAtom );
		}

		public override object Clone()
		{
		    return Element.Clone(this,Indirect);
		}
		
		
#region Entries
		public override PDFVersion GetEntryVersion( string entry )
		{
			PDFVersion version = base.GetEntryVersion( entry );
			if ( version != PDFVersion.Unknown ) return version;

			// Reached only when the base class answers Unknown. Locked returns PDF16, each key in
			// this list returns PDF10, and an unlisted key returns Unknown.
			if ( entry == WebAlvetor.ABCpdf13.am.bkj(1512998614) // Name
				|| entry == WebAlvetor.ABCpdf13.am.bkj(1513011538) // Creator
				|| entry == WebAlvetor.ABCpdf13.am.bkj(1513006315) // BaseState
				|| entry == WebAlvetor.ABCpdf13.am.bkj(1513008748) // ON
				|| entry == WebAlvetor.ABCpdf13.am.bkj(1513008741) // OFF
				|| entry == WebAlvetor.ABCpdf13.am.bkj(1512994352) // AS
				|| entry == WebAlvetor.ABCpdf13.am.bkj(1513006324) // Order
				|| entry == WebAlvetor.ABCpdf13.am.bkj(1513006272) // ListMode
				|| entry == WebAlvetor.ABCpdf13.am.bkj(1513006291) // RBGroups
				|| entry == WebAlvetor.ABCpdf13.am.bkj(1513008678) ) // Intent
			{
				version = PDFVersion.PDF10;
			}
			else if ( entry == WebAlvetor.ABCpdf13.am.bkj(1513006331) ) // Locked
			{
				version = PDFVersion.PDF16;
			}

			return version;
		}
		public override void Validate( Validation validation )
		{ 
			try
			{
				if ( !validation.Start( this ) ) return;
				
				base.Validate( validation );
				
				ValidationContext = validation;

				 validation.Start( WebAlvetor.ABCpdf13.am.bkj(1512998614) ); // Name
				// The value is discarded; the read happens under the Name entry, so an exception
				// thrown by the getter is reported by the catch below.
				_ = EntryName;

				 validation.Start( WebAlvetor.ABCpdf13.am.bkj(1513011538) ); // Creator
				_ = EntryCreator;

				validation.Start( WebAlvetor.ABCpdf13.am.bkj(1513006315) ); // BaseState
				string entryBaseState = EntryBaseState;
				// Three values are accepted. The first two are the same strings used as the ON and
				// OFF entry keys. Anything else is reported; a missing BaseState is allowed.
				if ( !( entryBaseState == WebAlvetor.ABCpdf13.am.bkj(1513008748) ) && !( entryBaseState == WebAlvetor.ABCpdf13.am.bkj(1513008741) ) && !( entryBaseState == WebAlvetor.ABCpdf13.am.bkj(1513006242) ) && entryBaseState != null ) validation.ReportIncorrectEntryValue( entryBaseState );

				validation.Start( WebAlvetor.ABCpdf13.am.bkj(1513008748) ); // ON
				ArrayElement<OptionalContentGroupElement> entryON = EntryON;
				if ( entryON != null )
				{
					// The count is taken once before the loop. The array's context is set for the
					// duration of the loop, and null entries are skipped.
					int cnt = entryON.Count; 
					try
					{
						// mEntryON is the same object as entryON here, because the getter just
						// stored its result in the field.
						mEntryON.ValidationContext = ValidationContext;
						
						for ( int ii = 0; ii < cnt; ii++ )
						{
							OptionalContentGroupElement el = entryON[ ii ];
							if ( el != null ) el.Validate( validation );
						}
					}
					finally
					{
						// The array's context is cleared even when an element throws. The
						// exception then reaches the outer catch, which reports it and skips every
						// later entry check.
						mEntryON.ValidationContext = null;
					}
				}

				validation.Start( WebAlvetor.ABCpdf13.am.bkj(1513008741) ); // OFF
				ArrayElement<OptionalContentGroupElement> entryOFF = EntryOFF;
				if ( entryOFF != null )
				{
					int cnt = entryOFF.Count; 
					try
					{
						mEntryOFF.ValidationContext = ValidationContext;
						
						for ( int ii = 0; ii < cnt; ii++ )
						{
							OptionalContentGroupElement el = entryOFF[ ii ];
							if ( el != null ) el.Validate( validation );
						}
					}
					finally
					{
						mEntryOFF.ValidationContext = null;
					}
				}

				 // Each usage-application element is validated recursively, following the same
				 // pattern as ON and OFF.
				 validation.Start( WebAlvetor.ABCpdf13.am.bkj(1512994352) ); // AS
				ArrayElement<UsageApplicationElement> entryAS = EntryAS;
				if ( entryAS != null )
				{
					int cnt = entryAS.Count; 
					try
					{
						mEntryAS.ValidationContext = ValidationContext;
						
						for ( int ii = 0; ii < cnt; ii++ )
						{
							UsageApplicationElement el = entryAS[ ii ];
							if ( el != null ) el.Validate( validation );
						}
					}
					finally
					{
						mEntryAS.ValidationContext = null;
					}
				}

				validation.Start( WebAlvetor.ABCpdf13.am.bkj(1513006324) ); // Order
				// Elements of Order are typed by the autodetect factory. Because Validate is
				// virtual, each detected subtype runs its own checks.
				ArrayElement<Element> entryOrder = EntryOrder;
				if ( entryOrder != null )
				{
					int cnt = entryOrder.Count; 
					try
					{
						mEntryOrder.ValidationContext = ValidationContext;
						
						for ( int ii = 0; ii < cnt; ii++ )
						{
							Element el = entryOrder[ ii ];
							if ( el != null ) el.Validate( validation );
						}
					}
					finally
					{
						mEntryOrder.ValidationContext = null;
					}
				}

				validation.Start( WebAlvetor.ABCpdf13.am.bkj(1513006272) ); // ListMode
				string entryListMode = EntryListMode;
				// Only two values are accepted for ListMode, and an absent value is allowed.
				if ( !( entryListMode == WebAlvetor.ABCpdf13.am.bkj(1513006223) ) && !( entryListMode == WebAlvetor.ABCpdf13.am.bkj(1513006238) ) && entryListMode != null ) validation.ReportIncorrectEntryValue( entryListMode );

				validation.Start( WebAlvetor.ABCpdf13.am.bkj(1513006291) ); // RBGroups
				// RBGroups uses the autodetect factory like Order, so its members are validated by
				// their detected types.
				ArrayElement<Element> entryRBGroups = EntryRBGroups;
				if ( entryRBGroups != null )
				{
					int cnt = entryRBGroups.Count; 
					try
					{
						mEntryRBGroups.ValidationContext = ValidationContext;
						
						for ( int ii = 0; ii < cnt; ii++ )
						{
							Element el = entryRBGroups[ ii ];
							if ( el != null ) el.Validate( validation );
						}
					}
					finally
					{
						mEntryRBGroups.ValidationContext = null;
					}
				}

				validation.Start( WebAlvetor.ABCpdf13.am.bkj(1513006331) ); // Locked
				// Locked is checked last, with the same loop and context handling as ON.
				ArrayElement<OptionalContentGroupElement> entryLocked = EntryLocked;
				if ( entryLocked != null )
				{
					int cnt = entryLocked.Count; 
					try
					{
						mEntryLocked.ValidationContext = ValidationContext;
						
						for ( int ii = 0; ii < cnt; ii++ )
						{
							OptionalContentGroupElement el = entryLocked[ ii ];
							if ( el != null ) el.Validate( validation );
						}
					}
					finally
					{
						mEntryLocked.ValidationContext = null;
					}
				}
			}
			catch ( Exception ex ) { validation.ReportException( this, ex ); }
			finally 
			{
				ValidationContext = null;
				validation.Finish( this );
			}
		}
		
		public string EntryName // Name
		{
			get { return GetString( WebAlvetor.ABCpdf13.am.bkj(1512998614) ); }
			set { SetString( WebAlvetor.ABCpdf13.am.bkj(1512998614), value ); }
		}

		public string EntryCreator // Creator
		{
			get { return GetString( WebAlvetor.ABCpdf13.am.bkj(1513011538) ); }
			set { SetString( WebAlvetor.ABCpdf13.am.bkj(1513011538), value ); }
		}

		public string EntryBaseState // BaseState
		{
			get { return GetName( WebAlvetor.ABCpdf13.am.bkj(1513006315) ); }
			set { SetName( WebAlvetor.ABCpdf13.am.bkj(1513006315), value ); }
		}

		public ArrayElement<OptionalContentGroupElement> EntryON // ON
		{
			get { return mEntryON == null ? mEntryON = GetArrayElement<OptionalContentGroupElement>( WebAlvetor.ABCpdf13.am.bkj(1513008748), false, false, false, null ) : mEntryON; }
			set { mEntryON = SetArrayElement<OptionalContentGroupElement>( WebAlvetor.ABCpdf13.am.bkj(1513008748), false, false, false, null, value ); }
		}

		public ArrayElement<OptionalContentGroupElement> EntryOFF // OFF
		{
			get { return mEntryOFF == null ? mEntryOFF = GetArrayElement<OptionalContentGroupElement>( WebAlvetor.ABCpdf13.am.bkj(1513008741), false, false, false, null ) : mEntryOFF; }
			set { mEntryOFF = SetArrayElement<OptionalContentGroupElement>( WebAlvetor.ABCpdf13.am.bkj(1513008741), false, false, false, null, value ); }
		}

		public IList<string> EntryIntent // Intent
		{
			// The getter reads the entry as an array of names. The setter passes the current cache
			// to SetAtomicArrayElement and stores the result as the new cache.
			get { return mEntryIntent == null ? mEntryIntent = GetAtomicArrayElement<string>( WebAlvetor.ABCpdf13.am.bkj(1513008678), true, AtomicTypes.Names ) : mEntryIntent; }
			set { mEntryIntent = SetAtomicArrayElement<string>( WebAlvetor.ABCpdf13.am.bkj(1513008678), AtomicTypes.Names, mEntryIntent, value ); }
		}

		public ArrayElement<UsageApplicationElement> EntryAS // AS
		{
			get { return mEntryAS == null ? mEntryAS = GetArrayElement<UsageApplicationElement>( WebAlvetor.ABCpdf13.am.bkj(1512994352), false, false, false, null ) : mEntryAS; }
			set { mEntryAS = SetArrayElement<UsageApplicationElement>( WebAlvetor.ABCpdf13.am.bkj(1512994352), false, false, false, null, value ); }
		}

		public ArrayElement<Element> EntryOrder // Order
		{
			get { return mEntryOrder == null ? mEntryOrder = GetArrayElement<Element>( WebAlvetor.ABCpdf13.am.bkj(1513006324), false, false, false, ElementFactories.AutodetectFactory ) : mEntryOrder; }
			set { mEntryOrder = SetArrayElement<Element>( WebAlvetor.ABCpdf13.am.bkj(1513006324), false, false, false, ElementFactories.AutodetectFactory, value ); }
		}

		public string EntryListMode // ListMode
		{
			get { return GetName( WebAlvetor.ABCpdf13.am.bkj(1513006272) ); }
			set { SetName( WebAlvetor.ABCpdf13.am.bkj(1513006272), value ); }
		}

		public ArrayElement<Element> EntryRBGroups // RBGroups
		{
			get { return mEntryRBGroups == null ? mEntryRBGroups = GetArrayElement<Element>( WebAlvetor.ABCpdf13.am.bkj(1513006291), false, false, false, ElementFactories.AutodetectFactory ) : mEntryRBGroups; }
			set { mEntryRBGroups = SetArrayElement<Element>( WebAlvetor.ABCpdf13.am.bkj(1513006291), false, false, false, ElementFactories.AutodetectFactory, value ); }
		}

		public ArrayElement<OptionalContentGroupElement> EntryLocked // Locked
		{
			get { return mEntryLocked == null ? mEntryLocked = GetArrayElement<OptionalContentGroupElement>( WebAlvetor.ABCpdf13.am.bkj(1513006331), false, false, false, null ) : mEntryLocked; }
			set { mEntryLocked = SetArrayElement<OptionalContentGroupElement>( WebAlvetor.ABCpdf13.am.bkj(1513006331), false, false, false, null, value ); }
		}
#endregion

		/// <summary>
		/// Every cached array is reset so the next access reloads it from the dictionary; the
		/// string and name entries are not cached and need no reset.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryON = null;
			mEntryOFF = null;
			mEntryIntent = null;
			mEntryAS = null;
			mEntryOrder = null;
			mEntryRBGroups = null;
			mEntryLocked = null;
		}
    }
}
