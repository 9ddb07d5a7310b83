/*
 * Wraps a free text annotation dictionary, extending the markup annotation element with typed
 * access to its own entries. Nested elements are cached in protected fields after their first
 * successful read and dropped by ClearCache, while strings, names and numbers go straight to the
 * dictionary each time. Validate runs the base checks first, then checks this class's entries in
 * order. It reports through the shared Validation object and clears ValidationContext on every
 * exit.
 */
namespace WebAlvetor.ABCpdf11.Elements
{
	using ws = WebAlvetor.ABCpdf11;
	using System;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf11.Atoms;
	using WebAlvetor.ABCpdf11.Objects;
	using System.Diagnostics;

	public class FreeTextAnnotationElement : MarkupAnnotationElement
	{

		/// <summary>
		/// These cached wrappers back EntryCL, EntryBE, EntryRD and EntryBS. Each stays null until
		/// its entry is first found or set, and ClearCache resets it.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]protected AtomicArrayElement<double> mEntryCL;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]protected BorderEffectElement mEntryBE;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]protected RectangleElement mEntryRD;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]protected BorderStyleElement mEntryBS;

		public FreeTextAnnotationElement()
		{
			Indirect = true;
		}

		public FreeTextAnnotationElement( ws::Atoms.Atom atom, IndirectObject host ) : this()
		{
			if ( !Assign( atom, host ) )
				throw new ArgumentException( ws::am.bkj( 1512992882 ) );
		}

		public FreeTextAnnotationElement( IndirectObject obj ) : this()
		{
			if ( !Assign( obj ) )
				throw new ArgumentException( ws::am.bkj( 1512992830 ) );
		}

		/// <summary>
		/// Direct clears the default Indirect flag before Create places the new dictionary in
		/// relation's host.
		/// </summary>
		public FreeTextAnnotationElement( Element relation, CreationOptions options = CreationOptions.Default ) : this()
		{
			if ( options == CreationOptions.Indirect )
				Indirect = true;
			if ( options == CreationOptions.Direct )
				Indirect = false;
			Create( relation.Host );
		}

		public override Object Clone()
		{
			return Element.Clone<FreeTextAnnotationElement>( this, Indirect );
		}

		/// <summary>
		/// Adds the keys read by EntrySubtype and EntryDA after the base class's list.
		/// </summary>
		internal override void GetRequiredEntries( List<string> entries )
		{
			base.GetRequiredEntries( entries );
			entries.AddRange( new string[]{ ws::am.bkj( 1512964490 ),ws::am.bkj( 1513010233 ) } );
		}

		/// <summary>
		/// The base class answers first, and only a None answer lets this class's keys be matched.
		/// For example, the EntryQ key gives PDF14 and the EntryLE key gives PDF16, while any other
		/// key stays None.
		/// </summary>
		public override PDFVersion GetEntryVersion( String entry )
		{
			var result = base.GetEntryVersion( entry );
			if ( result != PDFVersion.None )
				return result;
			if ( entry == ws::am.bkj( 1512964490 ) ) return PDFVersion.PDF10;
			if ( entry == ws::am.bkj( 1513010233 ) ) return PDFVersion.PDF10;
			if ( entry == ws::am.bkj( 1513010179 ) ) return PDFVersion.PDF14;
			if ( entry == ws::am.bkj( 1513011559 ) ) return PDFVersion.PDF15;
			if ( entry == ws::am.bkj( 1513007989 ) ) return PDFVersion.PDF16;
			if ( entry == ws::am.bkj( 1512991598 ) ) return PDFVersion.PDF16;
			if ( entry == ws::am.bkj( 1512992558 ) ) return PDFVersion.PDF16;
			if ( entry == ws::am.bkj( 1512991640 ) ) return PDFVersion.PDF16;
			if ( entry == ws::am.bkj( 1512992600 ) ) return PDFVersion.PDF16;
			if ( entry == ws::am.bkj( 1513007938 ) ) return PDFVersion.PDF16;
			return result;
		}

		public override void Validate( Validation validation )
		{
			try
			{
				// An early return still runs the finally block, so Finish is called and
				// ValidationContext is cleared.
				if ( !validation.Start( this ) )
					return;

				base.Validate( validation );

				ValidationContext = validation;

				validation.Start( ws::am.bkj( 1512964490 ) );												// Subtype = FreeText (required)
				var SubtypeValue = EntrySubtype;
				if ( SubtypeValue == null ) 
					validation.ReportMissingRequiredEntry();
				// The expected Subtype name is the same constant that the EntryIT check below
				// accepts first.
				if ( SubtypeValue != null && SubtypeValue != ws::am.bkj( 1513010005 ) )
					validation.ReportIncorrectEntryValue( SubtypeValue );

				validation.Start( ws::am.bkj( 1513010233 ) );												// DA (required)
				var DA = EntryDA;
				// Only presence is checked, and the string content is not parsed.
				if ( DA == null ) 
					validation.ReportMissingRequiredEntry();

				validation.Start( ws::am.bkj( 1513010179 ) );												// Q Optional
				var QValue = EntryQ;
				// Q must lie from 0 to 2 inclusive. A value of 1 passes, while -1 or 3 is reported
				// with its value as text.
				if ( QValue != null )
				{
					if ( QValue < 0 ) validation.ReportIncorrectEntryValue( QValue.ToString() );
					if ( QValue > 2 ) validation.ReportIncorrectEntryValue( QValue.ToString() );
				}

				validation.Start( ws::am.bkj( 1513011559 ) );												// DS Optional if RC is not present
				var DSValue = EntryDS;

				validation.Start( ws::am.bkj( 1513007989 ) );												// CL Optional
				var CLValue = EntryCL;
				if ( CLValue != null )
				{
					// Unlike the form Matrix, there is no count check here. Every item is read
					// once while mEntryCL, which the getter cached, has this validation as its
					// context, and the finally resets that context even on a throw.
					int clCount = CLValue.Count;
					try
					{
						mEntryCL.ValidationContext = ValidationContext;
						for ( int i=0; i < clCount; i++ )
							_ = CLValue[i];
					}
					finally
					{
						mEntryCL.ValidationContext = null;
					}
				}

				validation.Start( ws::am.bkj( 1512991598 ) );												// IT Optional
				var ITValue = EntryIT;
				// An absent IT passes. A present one must equal one of three fixed names.
				if ( ITValue != null
					&& ITValue != ws::am.bkj( 1513010005 )
					&& ITValue != ws::am.bkj( 1513007963 )
					&& ITValue != ws::am.bkj( 1513007917 ) )
					validation.ReportIncorrectEntryValue( ITValue );
				
				validation.Start( ws::am.bkj( 1512992558 ) );												// BE Optional if IT is Absent or FreeText
				var BEValue = EntryBE;
				if ( BEValue != null )
					BEValue.Validate( validation );	

				validation.Start( ws::am.bkj( 1512991640 ) );												// RD Optional if BE is present
				var RDValue = EntryRD;
				if ( RDValue != null )
					RDValue.Validate( validation );	

				validation.Start( ws::am.bkj( 1512992600 ) );												// BS Optional if IT is Absent or FreeText
				var BSValue = EntryBS;
				if ( BSValue != null )
					BSValue.Validate( validation );	

				validation.Start( ws::am.bkj( 1513007938 ) );  												// LE Optional 
				var LEValue = EntryLE;
				// An absent LE passes. Otherwise it must equal one of ten fixed names.
				if ( LEValue != null
					&& LEValue != ws::am.bkj( 1513009366 )
					&& LEValue != ws::am.bkj( 1512992551 )
					&& LEValue != ws::am.bkj( 1512991603 )
					&& LEValue != ws::am.bkj( 1513007354 )
					&& LEValue != ws::am.bkj( 1513007882 )
					&& LEValue != ws::am.bkj( 1513007876 )
					&& LEValue != ws::am.bkj( 1513007892 )
					&& LEValue != ws::am.bkj( 1513007345 )
					&& LEValue != ws::am.bkj( 1513007302 )
					&& LEValue != ws::am.bkj( 1513007317 ) )
					validation.ReportIncorrectEntryValue( LEValue );
			}
			catch ( Exception ex )
			{
				// Exceptions are reported against this annotation and not rethrown.
				validation.ReportException( this, ex );
			}
			finally
			{
				ValidationContext = null;
				validation.Finish( this );
			}
		}

		// Entries
		
		public String EntryDA
		{
			get { return GetString( ws::am.bkj( 1513010233 ) );}
			set 
			{ 
				SetString( ws::am.bkj( 1513010233 ), value );
			}
		}

		public int? EntryQ
		{
			get { return GetNum( ws::am.bkj( 1513010179 ) );}
			set { SetNum( ws::am.bkj( 1513010179 ), value ); }
		}

		public String EntryDS
		{
			get { return GetString( ws::am.bkj( 1513011559 ) );}
			set 
			{ 
				SetString( ws::am.bkj( 1513011559 ), value );
			}
		}

		public IList<double> EntryCL
		{
			get 
			{
				// The array is cached only when found, so a missing entry is looked up again on
				// every read.
				if ( mEntryCL == null )
					mEntryCL = GetAtomicArrayElement<double>( ws::am.bkj( 1513007989 ), false, AtomicTypes.Numbers );
				return mEntryCL; 
			}
			set
			{
				// The current cached array is handed to the setter along with the new values, and
				// the result replaces the cache.
				mEntryCL = SetAtomicArrayElement<double>( ws::am.bkj( 1513007989 ), AtomicTypes.Numbers, mEntryCL, value );
			}
		}
		
		public String EntryIT 
		{
			get { return GetName( ws::am.bkj( 1512991598 ) );}
			set 
			{ 
				SetName( ws::am.bkj( 1512991598 ), value );
			}
		}

		public BorderEffectElement EntryBE
		{
			get
			{
				if ( mEntryBE == null )
					mEntryBE = GetElement<BorderEffectElement>( ws::am.bkj( 1512992558 ), false );
				return mEntryBE; 
			}
			set
			{
				mEntryBE = SetElement<BorderEffectElement>( ws::am.bkj( 1512992558 ), false, null, value );
			}
		}

		public RectangleElement EntryRD
		{
			get
			{
				if ( mEntryRD == null )
					mEntryRD = GetElement<RectangleElement>( ws::am.bkj( 1512991640 ), false );
				return mEntryRD; 
			}
			set
			{
				mEntryRD = SetElement<RectangleElement>( ws::am.bkj( 1512991640 ), false, null, value );
			}
		}

		public BorderStyleElement EntryBS
		{
			get
			{
				if ( mEntryBS == null )
					mEntryBS = GetElement<BorderStyleElement>( ws::am.bkj( 1512992600 ), false );
				return mEntryBS; 
			}
			set
			{
				mEntryBS = SetElement<BorderStyleElement>( ws::am.bkj( 1512992600 ), false, null, value );
			}
		}

		public String EntryLE
		{
			get { return GetName( ws::am.bkj( 1513007938 ) );}
			set 
			{ 
				SetName( ws::am.bkj( 1513007938 ), value );
			}
		}

		public override void ClearCache()
		{				
			// After the base clears its own state, the four wrappers are dropped so later reads
			// rebuild them from the dictionary.
			base.ClearCache();
			mEntryCL = null;
			mEntryBE = null;
			mEntryRD = null;
			mEntryBS = null;
		}
	}
}
