/*
 * Wraps a document part dictionary whose entries link to a parent part, child parts, start and end
 * pages, a DPM element and an array of file specifications. Each linked entry is read lazily into
 * a protected field and reused until ClearCache sets that field to null. Validate checks the Type
 * name and requires a Parent. For Parent, Start and End it reports a value that lacks an indirect
 * reference before validating it recursively. The two arrays are walked element by element, with
 * the array's ValidationContext pointed at this element's context while the walk runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	///------------------------------------------------------------------------
	///	<summary>
	///		Element that wraps the document part dictionary file specification,
	///		ISO32000-14.11.4
	///	</summary>
	///------------------------------------------------------------------------
	public class DocumentPartElement : Element
	{
		/// <summary>
		/// Caches for the Entry properties. A null field means the next getter call fetches the
		/// entry again.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DocumentPartElement mEntryParent;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryDParts;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PageObjectElement mEntryStart;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PageObjectElement mEntryEnd;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryDPM;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryAF;

		///--------------------------------------------------------------------
		///	<summary>
		///		Constructs an instance ready for Assign
		///	</summary>
		///--------------------------------------------------------------------
		public DocumentPartElement() : base()
		{
			// A new part is indirect unless the relation constructor receives
			// CreationOptions.Direct.
			Indirect = true;
		}

		///--------------------------------------------------------------------
		///	<summary>
		///		Constructs an instance initialised with an Atom and host IndirectObject
		///	</summary>
		///--------------------------------------------------------------------
		public DocumentPartElement(Atom atom, IndirectObject host) : this()
		{
			// The Assign override below rejects atoms that are not dictionaries, so this
			// constructor throws for them.
			if ( !Assign(atom, host) )
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		///------------------------------------------------------------------------
		/// <summary>
		///		Constructs an instance initialised with an indirect object
		/// </summary>
		///
		/// <param name="obj">
		///		The indirect object to initialise the instance from
		/// </param>
		///------------------------------------------------------------------------
		public DocumentPartElement(IndirectObject obj) : this()
		{
			// Assign(IndirectObject) comes from the base class; a false result becomes an
			// ArgumentException.
			if ( !Assign(obj) ) throw new ArgumentException(am.bkj(1512992830));
		}

		///--------------------------------------------------------------------
		///	<summary>
		///		Constructs an instance initialised with a relation
		///	</summary>
		///
		/// <param name="relation">
		///		Element to create within
		/// </param>
		/// <param name="options">
		///		Explicitly creation options which will override
		///		a relations direct or indirect setting
		/// </param>
		///--------------------------------------------------------------------
		public DocumentPartElement(
            Element relation,
            CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Example: CreationOptions.Default keeps Indirect true from this(), Direct sets it to
			// false, and Indirect leaves it true.
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;

			// relation must be non-null, and the new dictionary is created in its Host.
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// base.Assign runs first, and the DictAtom test is reached only when it succeeds.
			return base.Assign(atom, host)
				&& Atom is DictAtom
			;
		}

		public override object Clone()
		{
			return Clone<DocumentPartElement>(this, Indirect);
		}

		/// <summary>
		/// This entry is treated as required, as Validation reports Parent when it is missing.
		/// </summary>
		internal override void GetRequiredEntries(List<String> entries)
		{
			// The base requirements are kept, and the key used by EntryParent is appended after
			// them.
			base.GetRequiredEntries(entries);
			entries.AddRange(new String[] { am.bkj(1512976456) });
		}

		public override PDFVersion GetEntryVersion(String entry)
		{
			// Only keys the base class does not know reach the tests below, and each of those
			// reports PDF20.
			PDFVersion version = base.GetEntryVersion(entry);
			if ( version != PDFVersion.PDFNone ) return version;
            if ( entry == am.bkj(1512978064) ) return PDFVersion.PDF20/*Type*/;
            if ( entry == am.bkj(1512976456) ) return PDFVersion.PDF20/*Parent*/;
            if ( entry == am.bkj(1513012963) ) return PDFVersion.PDF20/*DParts*/;
            if ( entry == am.bkj(1513012988) ) return PDFVersion.PDF20/*Start*/;
            if ( entry == am.bkj(1513012936) ) return PDFVersion.PDF20/*End*/;
            if ( entry == am.bkj(1513012934) ) return PDFVersion.PDF20/*DPM*/;
            if ( entry == am.bkj(1512994759) ) return PDFVersion.PDF20/*AF*/;
			return PDFVersion.PDFNone;
		}

		///--------------------------------------------------------------------
		///	<summary>
		///		Validates the element, reporting any problems found
		///	</summary>
		///
		///	<param name="validation">
		///		The validation context for the element
		///	</param>
		///--------------------------------------------------------------------
		public override void Validate(Validation validation)
		{
			try
			{
				// An early return still runs the finally block, so Finish(this) and the
				// ValidationContext reset happen on this path too.
				if ( !validation.Start(this) )
				{
					return;
				}

				base.Validate(validation);

				ValidationContext = validation;

				validation.Start(am.bkj(1512978064));
				String entrytype = EntryType;
				// Type is optional: null passes, and any name other than the single accepted one
				// is reported.
				if ( entrytype != am.bkj(1513012956) && entrytype != null )
				{
					validation.ReportIncorrectEntryValue(entrytype);
				}

				validation.Start(am.bkj(1512976456));
				DocumentPartElement entryparent = EntryParent;
				// A missing Parent is reported and then skipped. A Parent that is present is
				// checked for an indirect reference and then validated recursively.
				if ( entryparent == null ) validation.ReportMissingRequiredEntry();
				if ( entryparent != null )
				{
					// A null Ref is reported through ReportNotIndirectObject. ValidationContext
					// was set above, so the null test on it only guards the call.
					if ( entryparent.Ref == null && ValidationContext != null ) ValidationContext.ReportNotIndirectObject();
					entryparent.Validate(validation);
				}

				validation.Start(am.bkj(1513012963));
				ArrayElement<Element> entrydparts = EntryDParts;
				if ( entrydparts != null )
				{
					// Count is read once, before the loop runs.
					Int32 count = entrydparts.Count;
					try
					{
						// mEntryDParts is the array the EntryDParts getter just cached, so this
						// sets the context on the array being walked. The inner finally resets it
						// to null even if a child Validate throws; that exception then reaches the
						// outer catch.
						this.mEntryDParts.ValidationContext = this.ValidationContext;
						for ( Int32 i = 0; i < count; ++i )
						{
							// Each item is cast to Element, and null slots are skipped without a
							// report.
							Element val = (Element)entrydparts[i];
							if ( val != null ) val.Validate(validation);
						}
					}
					finally
					{
						this.mEntryDParts.ValidationContext = null;
					}
				}

				validation.Start(am.bkj(1513012988));
				// Start is optional. When present it gets the same indirect-reference check as
				// Parent, and End below is handled the same way.
				PageObjectElement entrystart = EntryStart;
				if ( entrystart != null )
				{
					if ( entrystart.Ref == null && ValidationContext != null ) ValidationContext.ReportNotIndirectObject();
					entrystart.Validate(validation);
				}

				validation.Start(am.bkj(1513012936));
				PageObjectElement entryend = EntryEnd;
				if ( entryend != null )
				{
					if ( entryend.Ref == null && ValidationContext != null ) ValidationContext.ReportNotIndirectObject();
					entryend.Validate(validation);
				}

				validation.Start(am.bkj(1513012934));
				// DPM is validated as a plain Element, with no indirect-reference check.
				Element entrydpm = EntryDPM;
				if ( entrydpm != null ) entrydpm.Validate(validation);

				validation.Start(am.bkj(1512994759));
				// AF follows the same pattern as DParts, with FileSpecificationElement children
				// and the AF array's context set for the duration of the walk.
				ArrayElement<FileSpecificationElement> entryaf = EntryAF;
				if ( entryaf != null )
				{
					Int32 count = entryaf.Count;
					try
					{
						this.mEntryAF.ValidationContext = this.ValidationContext;
						for ( Int32 i = 0; i < count; ++i )
						{
							FileSpecificationElement val = (FileSpecificationElement)entryaf[i];
							if ( val != null ) val.Validate(validation);
						}
					}
					finally
					{
						this.mEntryAF.ValidationContext = null;
					}
				}
			}

			catch ( Exception exception )
			{
				// Any exception from a getter or child Validate is reported here, and the entries
				// after it are not checked in this pass.
				validation.ReportException(this, exception);
			}

			finally
			{
				// Cleared before Finish, so the context does not outlive this call on any path.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		///--------------------------------------------------------------------
		/// <summary>
		///		Type entry
		///	</summary>
		///--------------------------------------------------------------------
		public String EntryType
		{
			get
			{
				return GetName(am.bkj(1512978064));
			}
			set
			{
				SetName(am.bkj(1512978064), value);
			}
		}

		///--------------------------------------------------------------------
		/// <summary>
		///		Parent entry
		///	</summary>
		///--------------------------------------------------------------------
		public DocumentPartElement EntryParent
		{
			get
			{
				// This passes true, as Start and End also do; those three are the entries Validate
				// checks for an indirect reference.
				if ( mEntryParent == null )
					mEntryParent = GetElement<DocumentPartElement>(am.bkj(1512976456), true, null);
				return mEntryParent;
			}
			set
			{
				mEntryParent = (DocumentPartElement)SetElement<DocumentPartElement>(am.bkj(1512976456), true, null, value);
			}
		}

		///--------------------------------------------------------------------
		/// <summary>
		///		DParts entry
		///	</summary>
		///--------------------------------------------------------------------
		/// <summary xml:space="preserve">
		///		Array of <see cref="Element"/>
		/// </summary>
		///--------------------------------------------------------------------
		public ArrayElement<Element> EntryDParts
		{
			get
			{
				if ( mEntryDParts == null )
					mEntryDParts = GetArrayElement<Element>(am.bkj(1513012963), true, false, false, ElementFactories.AutodetectFactory);
				return mEntryDParts;
			}
			set
			{
				// The cache takes the value SetArrayElement returns, cast to
				// ArrayElement<Element>.
				mEntryDParts = (ArrayElement<Element>)SetArrayElement<Element>(am.bkj(1513012963), true, false, false, ElementFactories.AutodetectFactory, value);
			}
		}

		///--------------------------------------------------------------------
		/// <summary>
		///		Start entry
		///	</summary>
		///--------------------------------------------------------------------
		public PageObjectElement EntryStart
		{
			get
			{
				if ( mEntryStart == null )
					mEntryStart = GetElement<PageObjectElement>(am.bkj(1513012988), true, null);
				return mEntryStart;
			}
			set
			{
				mEntryStart = (PageObjectElement)SetElement<PageObjectElement>(am.bkj(1513012988), true, null, value);
			}
		}

		///--------------------------------------------------------------------
		/// <summary>
		///		End entry
		///	</summary>
		///--------------------------------------------------------------------
		public PageObjectElement EntryEnd
		{
			get
			{
				if ( mEntryEnd == null )
					mEntryEnd = GetElement<PageObjectElement>(am.bkj(1513012936), true, null);
				return mEntryEnd;
			}
			set
			{
				mEntryEnd = (PageObjectElement)SetElement<PageObjectElement>(am.bkj(1513012936), true, null, value);
			}
		}

		///--------------------------------------------------------------------
		/// <summary>
		///		DPM entry
		///	</summary>
		///--------------------------------------------------------------------
		public Element EntryDPM
		{
			get
			{
				if ( mEntryDPM == null )
					mEntryDPM = GetElement<Element>(am.bkj(1513012934), false, null);
				return mEntryDPM;
			}
			set
			{
				mEntryDPM = (Element)SetElement<Element>(am.bkj(1513012934), false, null, value);
			}
		}

		///--------------------------------------------------------------------
		/// <summary>
		///		AF entry
		///	</summary>
		///--------------------------------------------------------------------
		/// <summary xml:space="preserve">
		///		Array of <see cref="FileSpecificationElement"/>
		/// </summary>
		///--------------------------------------------------------------------
		public ArrayElement<FileSpecificationElement> EntryAF
		{
			get
			{
				// FileSpecificationFactory builds each child, which matches the
				// FileSpecificationElement cast in the Validate loop.
				if ( mEntryAF == null )
					mEntryAF = GetArrayElement<FileSpecificationElement>(am.bkj(1512994759), false, false, false, ElementFactories.FileSpecificationFactory);
				return mEntryAF;
			}
			set
			{
				mEntryAF = (ArrayElement<FileSpecificationElement>)SetArrayElement<FileSpecificationElement>(am.bkj(1512994759), false, false, false, ElementFactories.FileSpecificationFactory, value);
			}
		}


		///--------------------------------------------------------------------
		///	<summary>
		///		Calls base and clears any references cached
		///		by the instance. 
		/// </summary>
		///--------------------------------------------------------------------
		public override void ClearCache()
		{
			// The base cache is cleared first, then all six fields, so every Entry getter looks up
			// its key again on its next use.
			base.ClearCache();

			mEntryParent = null;
			mEntryDParts = null;
			mEntryStart = null;
			mEntryEnd = null;
			mEntryDPM = null;
			mEntryAF = null;
		}
	}
}
