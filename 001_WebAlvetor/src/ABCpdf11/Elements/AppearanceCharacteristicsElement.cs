using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.POIs;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// An AppearanceCharacteristicsElement object represents a PDF
	/// appearance characteristics dictionary.
	/// </summary>
	public class AppearanceCharacteristicsElement : Element
	{
		/// <summary>
		/// Create an AppearanceCharacteristicsElement. 
		/// </summary>
		public AppearanceCharacteristicsElement()
		{
		}

		/// <summary>
		/// Create an AppearanceCharacteristicsElement.
		/// </summary>
		/// <param name="atom">An existing atom for this AppearanceCharacteristicsElement.</param>
		/// <param name="host">The parized PDF file which contains the AppearanceCharacteristicsElement.</param>
		public AppearanceCharacteristicsElement( Atom atom, IndirectObject host )
			: this()
		{
			// Assign fails when the base class rejects the atom or the atom is not a dictionary,
			// so a non-dictionary atom throws here instead of producing an unusable wrapper.
			if( !Assign( atom, host ) )
				throw new ArgumentException( WebAlvetor.ABCpdf11.Localize.GetString( "JBGCompressor0" ) );
		}

		/// <summary>
		/// Create an AppearanceCharacteristicsElement.
		/// </summary>
		/// <param name="obj">An IndirectObject containing the entries of the AppearanceCharacteristicsElement.</param>
		public AppearanceCharacteristicsElement( IndirectObject obj )
			: this()
		{
			// The same dictionary check applies when wrapping an indirect object, so an object
			// whose value is not a dictionary throws.
			if( !Assign( obj ) )
				throw new ArgumentException( WebAlvetor.ABCpdf11.Localize.GetString( "JBGCompressor0" ) );
		}

		/// <summary>
		/// Create an AppearanceCharacteristicsElement.
		/// </summary>
		/// <param name="relation">The element used to determine the host object for the new linked AppearanceCharacteristicsElement.</param>
		/// <param name="options">Specifies how the AppearanceCharacteristicsElement will be added to the host object. The default is <see cref="CreationOptions.Default">CreationOptions.Default</see>.</param>
		public AppearanceCharacteristicsElement( Element relation, CreationOptions options = CreationOptions.Default )
			: this()
		{
			// Only Indirect and Direct override the storage choice; any other option leaves
			// Indirect as it stands.
			if( options == CreationOptions.Indirect ) Indirect = true;
			if( options == CreationOptions.Direct ) Indirect = false;
			// The new dictionary is created in the host of the related element, so the relation
			// must already have a host.
			Create( relation.Host );
		}

		/// <summary>
		/// Assign an object to this AppearanceCharacteristicsElement.
		/// </summary>
		/// <param name="atom">The object to assign to this AppearanceCharacteristicsElement.</param>
		/// <param name="host">The parized PDF file which contains this AppearanceCharacteristicsElement.</param> 
		/// <returns>Returns true if the assignment succeeds.</returns>
		public override bool Assign( Atom atom, IndirectObject host )
		{
			// Both conditions must hold, and the dictionary test reads Atom after the base has
			// assigned it, so the order cannot be swapped.
			return base.Assign( atom, host ) && Atom is DictAtom;
		}

		/// <summary>
		/// Clone the AppearanceCharacteristicsElement.
		/// </summary>
		/// <returns>A duplicate that can be added back to the host file.</returns>
		public override object Clone()
		{
			return Elements.Element.Clone( this, Indirect );
		}

		/// <summary>
		/// Get the minimum required PDF version for an AppearanceCharacteristicsElement entry.
		/// </summary>
		/// <param name="entry">The name of the entry.</param>
		public override PDFVersion GetEntryVersion( string entry )
		{
			// A version known to the base class wins; the entries below are only consulted when
			// the base answers PDFUnknown.
			PDFVersion version = base.GetEntryVersion( entry );
			if( version != PDFVersion.PDFUnknown ) return version;

			switch( entry )
			{
				case "R": return PDFVersion.PDF10;
				case "BC": return PDFVersion.PDF10;
				case "BG": return PDFVersion.PDF10;
				case "CA": return PDFVersion.PDF10;
				case "RC": return PDFVersion.PDF10;
				case "AC": return PDFVersion.PDF10;
				case "I": return PDFVersion.PDF10;
				case "RI": return PDFVersion.PDF10;
				case "IX": return PDFVersion.PDF10;
				case "IF": return PDFVersion.PDF10;
				case "TP": return PDFVersion.PDF10;
			}

			// Entries not listed here fall through as PDFUnknown.
			return version;
		}

		/// <summary>
		/// Validate this AppearanceCharacteristicsElement.
		/// </summary>
		/// <param name="validation">The validation state used during validation.</param>
		public override void Validate( Validation validation )
		{
			try
			{
				// When Start declines the element, the method returns at once, but the finally
				// block still clears the context and calls Finish.
				if( !validation.Start( this ) ) return;

				base.Validate( validation );

				// The context is set so that entry-level reports, such as a missing indirect
				// reference, go to this validation run.
				ValidationContext = validation;

				// Reading R and TP only exercises the getters, so a read that throws is caught
				// below and reported as an exception.
				validation.Start( "R" ); int? R = EntryR;
				validation.Start( "BC" ); IList<double> BC = EntryBC;
				if( BC != null )
				{
					int iBC, cBC = BC.Count;
					try
					{
						// The cached array borrows the context just for the loop and always drops
						// it in the finally, even if a read throws.
						mEntryBC.ValidationContext = ValidationContext;
						for( iBC = 0; iBC < cBC; iBC++ )
						{
							double dBC = BC[iBC];
							// Colour components must lie in the range 0 to 1; a value such as 1.5
							// or -0.2 is reported, while the endpoints 0.0 and 1.0 pass.
							if( dBC < 0.0 ) validation.ReportIncorrectEntryValue( dBC.ToString() );
							if( dBC > 1.0 ) validation.ReportIncorrectEntryValue( dBC.ToString() );
						}
					}
					finally { mEntryBC.ValidationContext = null; }
				}
				validation.Start( "BG" ); IList<double> BG = EntryBG;
				if( BG != null )
				{
					int iBG, cBG = BG.Count;
					try
					{
						// The background colour is checked in the same way as the border colour,
						// with the same 0 to 1 range.
						mEntryBG.ValidationContext = ValidationContext;
						for( iBG = 0; iBG < cBG; iBG++ )
						{
							double dBG = BG[iBG];
							if( dBG < 0.0 ) validation.ReportIncorrectEntryValue( dBG.ToString() );
							if( dBG > 1.0 ) validation.ReportIncorrectEntryValue( dBG.ToString() );
						}
					}
					finally { mEntryBG.ValidationContext = null; }
				}
				validation.Start( "CA" ); string CA = EntryCA;
				validation.Start( "RC" ); string RC = EntryRC;
				validation.Start( "AC" ); string AC = EntryAC;
				validation.Start( "I" ); FormXObjectElement I = EntryI;
				if( I != null )
				{
					// An icon stream that has no reference is stored directly in the dictionary,
					// so it is reported before the stream itself is validated.
					if( I.Ref == null && ValidationContext != null ) ValidationContext.ReportNotIndirectObject();
					I.Validate( validation );
				}
				validation.Start( "RI" ); FormXObjectElement RI = EntryRI;
				if( RI != null )
				{
					if( RI.Ref == null && ValidationContext != null ) ValidationContext.ReportNotIndirectObject();
					RI.Validate( validation );
				}
				validation.Start( "IX" ); FormXObjectElement IX = EntryIX;
				if( IX != null )
				{
					if( IX.Ref == null && ValidationContext != null ) ValidationContext.ReportNotIndirectObject();
					IX.Validate( validation );
				}
				validation.Start( "IF" ); IconFitElement IF = EntryIF;
				if( IF != null )
				{
					IF.Validate( validation );
				}
				validation.Start( "TP" ); int? TP = EntryTP;
			}
			catch( Exception ex ) { validation.ReportException( this, ex ); }
			finally
			{
				// Clearing the context here stops later accessor use outside validation from
				// reporting into a finished run.
				ValidationContext = null;
				validation.Finish( this );
			}
		}

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected AtomicArrayElement<double> mEntryBC;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected AtomicArrayElement<double> mEntryBG;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected FormXObjectElement mEntryI;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected FormXObjectElement mEntryRI;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected FormXObjectElement mEntryIX;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected IconFitElement mEntryIF;

		/// <summary>
		/// Access to the entry 'R'.
		/// </summary>
		public int? EntryR
		{
			get { return GetNum( "R" ); }
			set { SetNum( "R", value ); }
		}
		/// <summary>
		/// Access to the entry 'BC'.
		/// </summary>
		public IList<double> EntryBC
		{
			get
			{
				// The array is cached on first read; a null result is not cached, so the entry is
				// looked up again on the next read.
				if( mEntryBC == null ) mEntryBC = GetAtomicArrayElement<double>( "BC", false, AtomicTypes.Numbers );
				return mEntryBC;
			}
			// The setter returns the element to cache, keeping the field in step with what was
			// written.
			set { mEntryBC = SetAtomicArrayElement<double>( "BC", AtomicTypes.Numbers, mEntryBC, value ); }
		}
		/// <summary>
		/// Access to the entry 'BG'.
		/// </summary>
		public IList<double> EntryBG
		{
			get
			{
				if( mEntryBG == null ) mEntryBG = GetAtomicArrayElement<double>( "BG", false, AtomicTypes.Numbers );
				return mEntryBG;
			}
			set { mEntryBG = SetAtomicArrayElement<double>( "BG", AtomicTypes.Numbers, mEntryBG, value ); }
		}
		/// <summary>
		/// Access to the entry 'CA'.
		/// </summary>
		public string EntryCA
		{
			get { return GetString( "CA" ); }
			set { SetString( "CA", value ); }
		}
		/// <summary>
		/// Access to the entry 'RC'.
		/// </summary>
		public string EntryRC
		{
			get { return GetString( "RC" ); }
			set { SetString( "RC", value ); }
		}
		/// <summary>
		/// Access to the entry 'AC'.
		/// </summary>
		public string EntryAC
		{
			get { return GetString( "AC" ); }
			set { SetString( "AC", value ); }
		}
		/// <summary>
		/// Access to the entry 'I'.
		/// </summary>
		public FormXObjectElement EntryI
		{
			get
			{
				// Icons are fetched as indirect objects; the cached element is reused until
				// ClearCache runs.
				if( mEntryI == null ) mEntryI = GetElement<FormXObjectElement>( "I", true, null );
				return mEntryI;
			}
			set { mEntryI = SetElement<FormXObjectElement>( "I", true, null, value ); }
		}
		/// <summary>
		/// Access to the entry 'RI'.
		/// </summary>
		public FormXObjectElement EntryRI
		{
			get
			{
				if( mEntryRI == null ) mEntryRI = GetElement<FormXObjectElement>( "RI", true, null );
				return mEntryRI;
			}
			set { mEntryRI = SetElement<FormXObjectElement>( "RI", true, null, value ); }
		}
		/// <summary>
		/// Access to the entry 'IX'.
		/// </summary>
		public FormXObjectElement EntryIX
		{
			get
			{
				if( mEntryIX == null ) mEntryIX = GetElement<FormXObjectElement>( "IX", true, null );
				return mEntryIX;
			}
			set { mEntryIX = SetElement<FormXObjectElement>( "IX", true, null, value ); }
		}
		/// <summary>
		/// Access to the entry 'IF'.
		/// </summary>
		public IconFitElement EntryIF
		{
			get
			{
				// The icon fit dictionary is fetched as a direct entry, unlike the icon streams.
				if( mEntryIF == null ) mEntryIF = GetElement<IconFitElement>( "IF", false, null );
				return mEntryIF;
			}
			set { mEntryIF = SetElement<IconFitElement>( "IF", false, null, value ); }
		}
		/// <summary>
		/// Access to the entry 'TP'.
		/// </summary>
		public int? EntryTP
		{
			get { return GetNum( "TP" ); }
			set { SetNum( "TP", value ); }
		}
		/// <summary>
		/// Clear the cache.
		/// </summary>
		public override void ClearCache()
		{
			// Dropping the cached wrappers forces the next read to reflect the underlying
			// dictionary again.
			base.ClearCache();
			mEntryBC = null;
			mEntryBG = null;
			mEntryI = null;
			mEntryRI = null;
			mEntryIX = null;
			mEntryIF = null;
		}
	}
}
