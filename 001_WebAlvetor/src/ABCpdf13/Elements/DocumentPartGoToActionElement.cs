using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	///------------------------------------------------------------------------
	///	<summary>
	///		Element that wraps the document part GoTo action dictionary
	///		specification, ISO32000-12.6.4.9
	///	</summary>
	///------------------------------------------------------------------------
	public class DocumentPartGoToActionElement : ActionElement
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DocumentPartElement mEntryDp;

		///--------------------------------------------------------------------
		///	<summary>
		///		Constructs an instance ready for Assign
		///	</summary>
		///--------------------------------------------------------------------
		public DocumentPartGoToActionElement() : base()
		{
		}

		///--------------------------------------------------------------------
		///	<summary>
		///		Constructs an instance initialised with an Atom and host IndirectObject
		///	</summary>
		///--------------------------------------------------------------------
		public DocumentPartGoToActionElement(Atom atom, IndirectObject host) : this()
		{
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
		public DocumentPartGoToActionElement(IndirectObject obj) : this()
		{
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
		public DocumentPartGoToActionElement(
            Element relation,
            CreationOptions options = CreationOptions.Default)
			: this()
		{
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;

			Create(relation.Host);
		}

		public override object Clone()
		{
			return Clone<DocumentPartGoToActionElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<String> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new String[] { am.bkj(1512988249), am.bkj(1513012904) });
		}

		public override PDFVersion GetEntryVersion(String entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if ( version != PDFVersion.PDFNone ) return version;
            if ( entry == am.bkj(1512988249) ) return PDFVersion.PDF20/*S*/;
            if ( entry == am.bkj(1513012904) ) return PDFVersion.PDF20/*Dp*/;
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
				if ( !validation.Start(this) )
				{
					return;
				}

				base.Validate(validation);

				ValidationContext = validation;

				validation.Start(am.bkj(1512988249));
				String entrys = EntryS;
				// A missing S is reported only once; the value check below is skipped for null.
				if ( entrys == null ) validation.ReportMissingRequiredEntry();
				if ( entrys != am.bkj(1512993101) && entrys != null )
				{
					validation.ReportIncorrectEntryValue(entrys);
				}

				validation.Start(am.bkj(1513012904));
				DocumentPartElement entrydp = EntryDp;
				// Dp is required and must reference an indirect document part.
				if ( entrydp == null ) validation.ReportMissingRequiredEntry();
				if ( entrydp != null )
				{
					if ( entrydp.Ref == null && ValidationContext != null ) ValidationContext.ReportNotIndirectObject();
					entrydp.Validate(validation);
				}
			}

			catch ( Exception exception )
			{
				validation.ReportException(this, exception);
			}

			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		///--------------------------------------------------------------------
		/// <summary>
		///		Dp entry
		///	</summary>
		///--------------------------------------------------------------------
		public DocumentPartElement EntryDp
		{
			get
			{
				if ( mEntryDp == null )
					mEntryDp = GetElement<DocumentPartElement>(am.bkj(1513012904), true, null);
				return mEntryDp;
			}
			set
			{
				mEntryDp = (DocumentPartElement)SetElement<DocumentPartElement>(am.bkj(1513012904), true, null, value);
			}
		}


		///--------------------------------------------------------------------
		/// <summary>
		///		Calls base and clears any references
        ///		cached by the instance.
		/// </summary>
		///--------------------------------------------------------------------
		public override void ClearCache()
		{
			base.ClearCache();

			// Clears the cached Dp wrapper so that the next read reloads it from the dictionary.
			mEntryDp = null;
		}

	}
}
