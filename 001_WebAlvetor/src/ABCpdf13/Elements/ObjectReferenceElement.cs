/*
 * Gives typed access to a PDF dictionary that holds a Type name, an optional page element under Pg
 * and a required element of any kind under Obj, and checks it against the PDF rules for those
 * entries. Constructors either wrap an existing atom or object, which must be a DictAtom, or
 * create a new one in the host of a related element. Pg and Obj are read lazily and cached in
 * fields until ClearCache runs. GetRequiredEntries, GetEntryVersion and Validate each call the
 * base class first and then add the rules for these entries.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class ObjectReferenceElement : Element
	{
		/// <summary>
		/// Cache for EntryPg, filled on its first read and reset by ClearCache; while the lookup
		/// returns null the field stays null, so every read queries the dictionary again.
		/// </summary>
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] protected PageObjectElement mEntryPg;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] protected Element mEntryObj;
		
		public ObjectReferenceElement() {}
		/// <summary>
		/// Throws ArgumentException when Assign rejects the atom, which for this class includes any
		/// atom that is not a DictAtom.
		/// </summary>
		public ObjectReferenceElement( Atom atom, IndirectObject host ) : this()
		{
			if ( !Assign( atom, host ) ) throw new ArgumentException( WebAlvetor.ABCpdf13.am.bkj(1512992882) );
		}
		public ObjectReferenceElement( IndirectObject obj ) : this()
		{
			if ( !Assign( obj ) ) throw new ArgumentException( WebAlvetor.ABCpdf13.am.bkj(1512992830) );
		}
		/// <summary>
		/// Direct and Indirect override the Indirect flag before Create runs, while Default leaves
		/// the value set by the parameterless constructor.
		/// </summary>
		public ObjectReferenceElement( Element relation, CreationOptions options = CreationOptions.Default ) : this()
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

		internal override void GetRequiredEntries( List<string> entries )
		{
			base.GetRequiredEntries( entries );
			entries.AddRange( new string[]
			{
				WebAlvetor.ABCpdf13.am.bkj(1512978064), // Type

				WebAlvetor.ABCpdf13.am.bkj(1513006903), // Obj
			} );
		}
		/// <summary>
		/// The local table is consulted only when the base class answers Unknown; the listed keys
		/// map to PDF10, and any other key stays Unknown.
		/// </summary>
		public override PDFVersion GetEntryVersion( string entry )
		{
			PDFVersion version = base.GetEntryVersion( entry );
			if ( version != PDFVersion.Unknown ) return version;

			if (entry==WebAlvetor.ABCpdf13.am.bkj(1512978064)) { version=PDFVersion.PDF10; } // Type
			else if (entry==WebAlvetor.ABCpdf13.am.bkj(1513005823)) { version=PDFVersion.PDF10; } // Pg
			else if (entry==WebAlvetor.ABCpdf13.am.bkj(1513006903)) { version=PDFVersion.PDF10; } // Obj

			return version;
		}
		public override void Validate( Validation validation )
		{ 
			try
			{
				// Returning here still runs the finally block, so ValidationContext is cleared and
				// Finish is called even for a declined element.
				if ( !validation.Start( this ) ) return;
				
				base.Validate( validation );
				
				ValidationContext = validation;

				validation.Start( WebAlvetor.ABCpdf13.am.bkj(1512978064) ); // Type
				string entryType = EntryType;
				if ( entryType == null ) validation.ReportMissingRequiredEntry();
				// Only a present Type that differs from the single expected name is reported as
				// incorrect; the null case was reported on the line above.
				if ( !( entryType == WebAlvetor.ABCpdf13.am.bkj(1513012412) ) && entryType != null ) validation.ReportIncorrectEntryValue( entryType );

                validation.Start( WebAlvetor.ABCpdf13.am.bkj(1513005823) ); // Pg
				PageObjectElement entryPg = EntryPg;
				if ( entryPg != null )
				{
					// A page element without a Ref is reported as not indirect, and it is then
					// validated recursively either way.
					if ( entryPg.Ref == null && ValidationContext != null ) ValidationContext.ReportNotIndirectObject();
					entryPg.Validate( validation );
				}

				validation.Start( WebAlvetor.ABCpdf13.am.bkj(1513006903) ); // Obj
				Element entryObj = EntryObj;
				if ( entryObj == null ) validation.ReportMissingRequiredEntry();
				// Obj is not validated recursively; its Ref is only passed to Seen on the context.
				if ( entryObj != null && ValidationContext != null ) ValidationContext.Seen( entryObj.Ref );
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

		public PageObjectElement EntryPg // Pg
		{
			get { return mEntryPg == null ? mEntryPg = GetElement<PageObjectElement>( WebAlvetor.ABCpdf13.am.bkj(1513005823), true, null ) : mEntryPg; }
			set { mEntryPg = SetElement<PageObjectElement>( WebAlvetor.ABCpdf13.am.bkj(1513005823), true, null, value ); }
		}

		public Element EntryObj // Obj
		{
			get { return mEntryObj == null ? mEntryObj = GetElement<Element>( WebAlvetor.ABCpdf13.am.bkj(1513006903), false, null ) : mEntryObj; }
			set { mEntryObj = SetElement<Element>( WebAlvetor.ABCpdf13.am.bkj(1513006903), false, null, value ); }
		}
#endregion

		public override void ClearCache()
		{
			base.ClearCache();
			mEntryPg = null;
			mEntryObj = null;
		}
    }
}
