/*
 * Gives typed access to a PDF dictionary with an optional Type name and a required real-number
 * Version, and checks it against the PDF rules. As in the other elements, the constructors wrap an
 * existing DictAtom or object, or create a new one in the host of a related element. This class
 * keeps no cached child elements, so both entries are read straight from the dictionary on each
 * access.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class OpiElement : Element
	{
		
		public OpiElement() {}
		public OpiElement( Atom atom, IndirectObject host ) : this()
		{
			if ( !Assign( atom, host ) ) throw new ArgumentException( WebAlvetor.ABCpdf13.am.bkj(1512992882) );
		}
		public OpiElement( IndirectObject obj ) : this()
		{
			if ( !Assign( obj ) ) throw new ArgumentException( WebAlvetor.ABCpdf13.am.bkj(1512992830) );
		}
		public OpiElement( Element relation, CreationOptions options = CreationOptions.Default ) : this()
		{
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;
			Create( relation.Host );
		}

		public override bool Assign( Atom atom, IndirectObject host )
		{
			// Both the base assignment and the DictAtom check must succeed; otherwise the wrapping
			// constructors throw.
			return base.Assign( atom, host ) && ( Atom is DictAtom );
		}

		public override object Clone()
		{
		    return Element.Clone(this,Indirect);
		}
		
		
#region Entries

		/// <summary>
		/// Only Version is added as required; Type may be absent.
		/// </summary>
		internal override void GetRequiredEntries( List<string> entries )
		{
			base.GetRequiredEntries( entries );
			entries.AddRange( new string[]
			{
				WebAlvetor.ABCpdf13.am.bkj(1512991578), // Version
			} );
		}
		public override PDFVersion GetEntryVersion( string entry )
		{
			PDFVersion version = base.GetEntryVersion( entry );
			if ( version != PDFVersion.Unknown ) return version;

			if (entry==WebAlvetor.ABCpdf13.am.bkj(1512978064)) { version=PDFVersion.PDF10; } // Type
			else if (entry==WebAlvetor.ABCpdf13.am.bkj(1512991578)) { version=PDFVersion.PDF10; } // Version

			return version;
		}
		public override void Validate( Validation validation )
		{ 
			try
			{
				if ( !validation.Start( this ) ) return;
				
				base.Validate( validation );
				
				ValidationContext = validation;

				validation.Start( WebAlvetor.ABCpdf13.am.bkj(1512978064) ); // Type
				string entryType = EntryType;
				// A missing Type is not reported; only a present value other than the expected
				// name is flagged.
				if ( !( entryType == WebAlvetor.ABCpdf13.am.bkj(1513007999) ) && entryType != null ) validation.ReportIncorrectEntryValue( entryType );

				validation.Start( WebAlvetor.ABCpdf13.am.bkj(1512991578) ); // Version
				// Validate treats a null EntryVersion as a missing Version entry; its numeric
				// value is not checked.
				if ( EntryVersion == null ) validation.ReportMissingRequiredEntry();
			}
			catch ( Exception ex ) { validation.ReportException( this, ex ); }
			finally 
			{
				ValidationContext = null;
				validation.Finish( this );
			}
		}
		
		public string EntryType // Type
		{
			get { return GetName( WebAlvetor.ABCpdf13.am.bkj(1512978064) ); }
			set { SetName( WebAlvetor.ABCpdf13.am.bkj(1512978064), value ); }
		}

		public double? EntryVersion // Version
		{
			get { return GetReal( WebAlvetor.ABCpdf13.am.bkj(1512991578) ); }
			set { SetReal( WebAlvetor.ABCpdf13.am.bkj(1512991578), value); }
		}
#endregion

		/// <summary>
		/// No fields of its own are cached, so only the base cache is cleared.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
		}
    }
}
