/*
 * Wraps a PDF dictionary atom whose Type, when present, must be FWPars, and exposes its D, RT, P,
 * O, T, UC, R and TT entries as typed properties. The two array entries are wrapped lazily in
 * cached AtomicArrayElement fields, and ClearCache discards those fields. The scalar entries are
 * read through base-class getters on every access. Validate walks the entries in a fixed order and
 * calls validation.Start with each key before reading it, so any report lands on that key.
 * GetRequiredEntries adds D as the only required key.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class FloatingWindowParametersElement : Element
	{
		/// <summary>
		/// Cache for the D array wrapper; it stays null until EntryD is first read or set, and
		/// ClearCache resets it.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )] protected AtomicArrayElement<int> mEntryD;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )] protected AtomicArrayElement<string> mEntryTT;
		
		#region Constructors.
		public FloatingWindowParametersElement() {}
		public FloatingWindowParametersElement( Atom atom, IndirectObject host ) : this()
		{
			// Assign succeeds only when the base accepts the atom and the resulting Atom is a
			// dictionary, so any other atom type ends construction with an exception.
			if ( !Assign( atom, host ) ) throw new ArgumentException( "Atoms.13.Err.WrongType" );
		}
		public FloatingWindowParametersElement( IndirectObject obj ) : this()
		{
			if ( !Assign( obj ) ) throw new ArgumentException( "Atoms.13.Err.WrongType" );
		}
		public FloatingWindowParametersElement( Element relation, CreationOptions options = CreationOptions.Default ) : this()
		{
			// CreationOptions.Default changes neither flag, leaving Indirect at whatever value the
			// base class gives it.
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;
			Create( relation.Host );
		}
		
		#endregion
		#region Base class overrides.
		public override bool Assign( Atom atom, IndirectObject host )
		{
			return base.Assign( atom, host ) && Atom is DictAtom;
		}
		public override object Clone() { return Clone<FloatingWindowParametersElement>( this, Indirect ); }
		internal override void GetRequiredEntries( List<string> entries )
		{
			base.GetRequiredEntries( entries );
			entries.AddRange( new string[]{ "D" } );
		}
		public override PDFVersion GetEntryVersion( string entry )
		{
			PDFVersion r = base.GetEntryVersion( entry );
			// A version known to the base class takes precedence; only otherwise do the keys below
			// map to PDF10, and any other key stays Unspecified.
			if ( r != PDFVersion.Unspecified ) return r;
			switch ( entry )
			{
				case "RT": case "P": case "Type": case "O": case "T": case "UC": case "R": case "D": case "TT": return PDFVersion.PDF10;
			}
			return r;
		}
		public override void Validate( Validation validation )
		{
			try
			{
				// The finally block still runs after this early return, so Finish is called for
				// this element either way.
				if ( !validation.Start( this ) ) return;
				base.Validate( validation );
				ValidationContext = validation;
				validation.Start( "Type" );
				string name0 = EntryType;
				// A missing Type (null) is accepted; only a present value other than FWPars is
				// reported.
				if ( name0 != "FWPars" && name0 != null ) validation.ReportIncorrectEntryValue( name0 );
				validation.Start( "D" );
				IList<int> arr0 = EntryD;
				if ( arr0 == null ) validation.ReportMissingRequiredEntry();
				if ( arr0 != null )
				{
					int len
						= arr0.Count
						;
					// For example, D = [5] reports ReportIncorrectNumberOfEntries(2, 1), and the
					// loop still checks that one value; D = [3, -1] passes the count but reports
					// -1.
					if ( len != 2 ) validation.ReportIncorrectNumberOfEntries( 2, len );
					try
					{
						// A non-null EntryD means the getter filled mEntryD, so it can be
						// dereferenced here; the finally clears the context even if reading an
						// element throws.
						mEntryD.ValidationContext = validation;
						for ( int ix = 0; ix < len; ++ix )
						{
							int num1 = arr0[ ix ];
							if ( num1 < 0 ) validation.ReportIncorrectEntryValue( num1.ToString() );
						}
					}
					finally { mEntryD.ValidationContext = null; }
				}
				validation.Start( "RT" );
				// These entries are only read, so a getter that throws is caught below and
				// reported through ReportException for this element.
				int? num2 = EntryRT;
				validation.Start( "P" );
				int? num3 = EntryP;
				validation.Start( "O" );
				int? num4 = EntryO;
				validation.Start( "T" );
				bool? x2 = EntryT;
				validation.Start( "UC" );
				bool? x3 = EntryUC;
				validation.Start( "R" );
				int? num5 = EntryR;
				validation.Start( "TT" );
				IList<string> arr1 = EntryTT;
				if ( arr1 != null )
				{
					int len
						= arr1.Count
						;
					try
					{
						mEntryTT.ValidationContext = validation;
						for ( int ix = 0; ix < len; ++ix )
						{
							string str0 = arr1[ ix ];
						}
					}
					finally { mEntryTT.ValidationContext = null; }
				}
			}
			catch( Exception e ) { validation.ReportException( this, e ); }
			finally
			{
				ValidationContext = null;
				validation.Finish( this );
			}
		}
		
		#endregion
		
		public string EntryType { get { return GetName( "Type" ); } set { SetName( "Type", value ); } }
		public IList<int> EntryD
		{
			get { return mEntryD ?? ( mEntryD = GetAtomicArrayElement<int>( "D", false, AtomicTypes.Numbers ) ); }
			set { mEntryD = SetAtomicArrayElement<int>( "D", AtomicTypes.Numbers, mEntryD, value ); }
		}
		public int? EntryRT { get { return GetNum( "RT" ); } set { SetNum( "RT", value ); } }
		public int? EntryP { get { return GetNum( "P" ); } set { SetNum( "P", value ); } }
		public int? EntryO { get { return GetNum( "O" ); } set { SetNum( "O", value ); } }
		public bool? EntryT { get { return GetBool( "T" ); } set { SetBool( "T", value ); } }
		public bool? EntryUC { get { return GetBool( "UC" ); } set { SetBool( "UC", value ); } }
		public int? EntryR { get { return GetNum( "R" ); } set { SetNum( "R", value ); } }
		public IList<string> EntryTT
		{
			get { return mEntryTT ?? ( mEntryTT = GetAtomicArrayElement<string>( "TT", false, AtomicTypes.Strings ) ); }
			set { mEntryTT = SetAtomicArrayElement<string>( "TT", AtomicTypes.Strings, mEntryTT, value ); }
		}
		
		#region Cache.
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the array wrappers makes the next EntryD or EntryTT call fetch them again
			// through GetAtomicArrayElement.
			mEntryD = null;
			mEntryTT = null;
		}
		
		#endregion
	}
}
