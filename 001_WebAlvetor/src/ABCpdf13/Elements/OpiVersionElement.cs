/*
 * Gives typed access to a PDF dictionary whose two optional entries, keyed as labelled 1.3 and
 * 2.0, hold version-specific sub-elements. It adds no required entries, so a dictionary with
 * neither key passes these checks. Each sub-element is read lazily, cached in a field until
 * ClearCache runs, and validated recursively when present. GetEntryVersion maps both keys to PDF12
 * once the base class answers Unknown.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class OpiVersionElement : Element
	{
		/// <summary>
		/// Caches for Entry13 and Entry20; each stays null while its key is absent, so later reads
		/// look the key up again.
		/// </summary>
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] protected Version13OpiElement mEntry13;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] protected Version20OpiElement mEntry20;
		
		public OpiVersionElement() {}
		public OpiVersionElement( Atom atom, IndirectObject host ) : this()
		{
			if ( !Assign( atom, host ) ) throw new ArgumentException( WebAlvetor.ABCpdf13.am.bkj(1512992882) );
		}
		public OpiVersionElement( IndirectObject obj ) : this()
		{
			if ( !Assign( obj ) ) throw new ArgumentException( WebAlvetor.ABCpdf13.am.bkj(1512992830) );
		}
		public OpiVersionElement( Element relation, CreationOptions options = CreationOptions.Default ) : this()
		{
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;
			Create( relation.Host );
		}

		/// <summary>
		/// Wrapping fails, and the constructors throw, unless the atom is a DictAtom.
		/// </summary>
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

			// Both keys map to PDF12 here; any other key stays Unknown unless the base class knows
			// it.
			if (entry==WebAlvetor.ABCpdf13.am.bkj(1513010935)) { version=PDFVersion.PDF12; } // 1.3
			else if (entry==WebAlvetor.ABCpdf13.am.bkj(1513010893)) { version=PDFVersion.PDF12; } // 2.0

			return version;
		}
		public override void Validate( Validation validation )
		{ 
			try
			{
				if ( !validation.Start( this ) ) return;
				
				base.Validate( validation );
				
				ValidationContext = validation;

                validation.Start( WebAlvetor.ABCpdf13.am.bkj(1513010935) ); // 1.3
				Version13OpiElement entry13 = Entry13;
				// Absence of either sub-element is not reported; each one is validated only when
				// present.
				if ( entry13 != null ) entry13.Validate( validation );

				validation.Start( WebAlvetor.ABCpdf13.am.bkj(1513010893) ); // 2.0
				Version20OpiElement entry20 = Entry20;
				if ( entry20 != null ) entry20.Validate( validation );
			}
			catch ( Exception ex ) { validation.ReportException( this, ex ); }
			finally 
			{
				ValidationContext = null;
				validation.Finish( this );
			}
		}
		
		public Version13OpiElement Entry13 // 1.3
		{
			get { return mEntry13 == null ? mEntry13 = GetElement<Version13OpiElement>( WebAlvetor.ABCpdf13.am.bkj(1513010935), false, null ) : mEntry13; }
			set { mEntry13 = SetElement<Version13OpiElement>( WebAlvetor.ABCpdf13.am.bkj(1513010935), false, null, value ); }
		}

		public Version20OpiElement Entry20 // 2.0
		{
			get { return mEntry20 == null ? mEntry20 = GetElement<Version20OpiElement>( WebAlvetor.ABCpdf13.am.bkj(1513010893), false, null ) : mEntry20; }
			set { mEntry20 = SetElement<Version20OpiElement>( WebAlvetor.ABCpdf13.am.bkj(1513010893), false, null, value ); }
		}
#endregion

		/// <summary>
		/// Both caches are reset so the next read of either entry reloads it from the dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntry13 = null;
            mEntry20 = null;
		}
    }
}
