/*
 * Gives typed access to a PDF object stream: an element backed by a StreamObject whose dictionary
 * holds the Type, N and First entries and an optional Extends link to another stream of the same
 * kind. Unlike the dictionary-only elements, it defaults to indirect, and Create and Assign both
 * insist on a StreamObject. Version lookup and validation first consult the base class and then
 * the attached StreamElement before applying the rules for these entries. EntryExtends is cached
 * until ClearCache runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class ObjectStreamElement : Element
	{
		/// <summary>
		/// Cache for EntryExtends; it stays null while the lookup finds nothing, so each read
		/// retries the dictionary.
		/// </summary>
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] protected ObjectStreamElement mEntryExtends;
		
		/// <summary>
		/// The relation constructor can still switch to direct with CreationOptions.Direct, but
		/// Default keeps this true.
		/// </summary>
		public ObjectStreamElement()
		{
			Indirect = true;
		}
		public ObjectStreamElement( Atom atom, IndirectObject host ) : this()
		{
			if ( !Assign( atom, host ) ) throw new ArgumentException( WebAlvetor.ABCpdf13.am.bkj(1512992882) );
		}
		public ObjectStreamElement( IndirectObject obj ) : this()
		{
			if ( !Assign( obj ) ) throw new ArgumentException( WebAlvetor.ABCpdf13.am.bkj(1512992830) );
		}
		public ObjectStreamElement( Element relation, CreationOptions options = CreationOptions.Default ) : this()
		{
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;
			Create( relation.Host );
		}
		/// <summary>
		/// A new StreamObject is created in the host's Soup, so a freshly created element passes
		/// the StreamObject check in Assign.
		/// </summary>
		protected override void Create( IndirectObject host )
		{
			Assign( new StreamObject( host.Soup ) );
		}
		/// <summary>
		/// Rejects anything whose underlying Object is not a StreamObject, even when the atom is a
		/// dictionary.
		/// </summary>
		public override bool Assign( Atom atom, IndirectObject host )
		{
			return base.Assign( atom, host ) && ( Object is StreamObject );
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

				WebAlvetor.ABCpdf13.am.bkj(1512993842), // N

				WebAlvetor.ABCpdf13.am.bkj(1513006861), // First
			} );
		}
		public override PDFVersion GetEntryVersion( string entry )
		{
			PDFVersion version = base.GetEntryVersion( entry );
			if ( version != PDFVersion.Unknown ) return version;

			// Lookup order is base class, then stream element, then the local table. For example,
			// the Extends key gets PDF10 only when neither of the first two answers.
			StreamElement stmElem = StreamElement;
			if ( stmElem != null ) { version = stmElem.GetEntryVersion( entry ); if ( version != PDFVersion.Unknown ) return version; }

			if (entry==WebAlvetor.ABCpdf13.am.bkj(1512978064)) { version=PDFVersion.PDF10; } // Type
			else if (entry==WebAlvetor.ABCpdf13.am.bkj(1512993842)) { version=PDFVersion.PDF10; } // N
			else if (entry==WebAlvetor.ABCpdf13.am.bkj(1513006861)) { version=PDFVersion.PDF10; } // First
			else if (entry==WebAlvetor.ABCpdf13.am.bkj(1513006873)) { version=PDFVersion.PDF10; } // Extends

			return version;
		}
		public override void Validate( Validation validation )
		{ 
			try
			{
				if ( !validation.Start( this ) ) return;
				
				base.Validate( validation );
				
				ValidationContext = validation;

				StreamElement stmElem = StreamElement;
				// The stream is validated before any entry is started, so a missing stream is
				// reported at element level rather than under a named entry.
				if ( stmElem != null ) stmElem.Validate( validation );
				if ( stmElem == null ) validation.ReportMissingRequiredEntry();
					
				validation.Start( WebAlvetor.ABCpdf13.am.bkj(1512978064) ); // Type
				string entryType = EntryType;
				if ( entryType == null ) validation.ReportMissingRequiredEntry();
				if ( !( entryType == WebAlvetor.ABCpdf13.am.bkj(1513013015) ) && entryType != null ) validation.ReportIncorrectEntryValue( entryType );

				validation.Start( WebAlvetor.ABCpdf13.am.bkj(1512993842) ); // N
				// N and First are checked only for presence; their numeric values are not
				// range-checked here.
				if ( EntryN == null ) validation.ReportMissingRequiredEntry();

				validation.Start( WebAlvetor.ABCpdf13.am.bkj(1513006861) ); // First
				if ( EntryFirst == null ) validation.ReportMissingRequiredEntry();

				validation.Start( WebAlvetor.ABCpdf13.am.bkj(1513006873) ); // Extends
				ObjectStreamElement entryExtends = EntryExtends;
				if ( entryExtends != null )
				{
					// Extends must be indirect. Validating it recurses along the chain, and each
					// level returns early whenever validation.Start declines it.
					if ( entryExtends.Ref == null && ValidationContext != null ) ValidationContext.ReportNotIndirectObject();
					entryExtends.Validate( validation );
				}
			}
			catch ( Exception ex ) { validation.ReportException( this, ex ); }
			finally 
			{
				ValidationContext = null;
				validation.Finish( this );
			}
		}
		
		public StreamElement StreamElement { get { return GetStreamElement(); } }

		public string EntryType // Type
		{
			get { return GetName( WebAlvetor.ABCpdf13.am.bkj(1512978064) ); }
			set { SetName( WebAlvetor.ABCpdf13.am.bkj(1512978064), value ); }
		}

		public int? EntryN // N
		{
			get { return GetNum( WebAlvetor.ABCpdf13.am.bkj(1512993842) ); }
			set { SetNum( WebAlvetor.ABCpdf13.am.bkj(1512993842), value); }
		}

		public int? EntryFirst // First
		{
			get { return GetNum( WebAlvetor.ABCpdf13.am.bkj(1513006861) ); }
			set { SetNum( WebAlvetor.ABCpdf13.am.bkj(1513006861), value); }
		}

		public ObjectStreamElement EntryExtends // Extends
		{
			get { return mEntryExtends == null ? mEntryExtends = GetElement<ObjectStreamElement>( WebAlvetor.ABCpdf13.am.bkj(1513006873), true, null ) : mEntryExtends; }
			set { mEntryExtends = SetElement<ObjectStreamElement>( WebAlvetor.ABCpdf13.am.bkj(1513006873), true, null, value ); }
		}
#endregion

		public override void ClearCache()
		{
			base.ClearCache();
			mEntryExtends = null;
		}
    }
}
