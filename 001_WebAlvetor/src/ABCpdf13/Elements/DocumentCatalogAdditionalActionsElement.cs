/*
 * Wraps a PDF dictionary that holds five optional JavaScript action entries, each exposed as a
 * JavaScriptActionElement property that is read once and then cached. Every constructor chains
 * through the parameterless one, then either calls Assign on an existing atom, which rejects
 * anything that is not a DictAtom, or calls Create inside a relation's host. Validate walks the
 * five entries in a fixed order, starts each one on the validation context, and hands it to the
 * child action's own Validate. ClearCache drops the cached children, so the next property read
 * goes back to the dictionary.
 */
using System;
using System.Diagnostics;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	///------------------------------------------------------------------------
	///	<summary>
	///		Element that wraps the document catalog aditional actions dictionary file
	///		specification, ISO32000-7.5.6(0)
	///	</summary>
	///------------------------------------------------------------------------
	public class DocumentCatalogAdditionalActionsElement : Element
	{
		/// <summary>
		/// Cache for EntryWC. Null means the entry has not been read yet or was cleared, and the
		/// getter then refills it. The four fields below work the same way for their own
		/// properties.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected JavaScriptActionElement mEntryWC;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected JavaScriptActionElement mEntryWS;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected JavaScriptActionElement mEntryDS;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected JavaScriptActionElement mEntryWP;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected JavaScriptActionElement mEntryDP;

		///--------------------------------------------------------------------
		///	<summary>
		///		Constructs an instance ready for Assign
		///	</summary>
		///--------------------------------------------------------------------
		public DocumentCatalogAdditionalActionsElement() : base()
		{
		}

		///--------------------------------------------------------------------
		///	<summary>
		///		Constructs an instance initialised with an Atom and host IndirectObject
		///	</summary>
		///--------------------------------------------------------------------
		public DocumentCatalogAdditionalActionsElement(Atom atom, IndirectObject host) : this()
		{
			// This calls the Assign override below, so an atom that is not a DictAtom makes it
			// return false and this constructor throws.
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
		public DocumentCatalogAdditionalActionsElement(IndirectObject obj) : this()
		{
			// Assign(IndirectObject) is not overridden in this class; any failure it reports
			// becomes an ArgumentException here.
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
		public DocumentCatalogAdditionalActionsElement(
            Element relation,
            CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Default matches neither test, so Indirect keeps the value the base constructor gave
			// it. Indirect and Direct override that value before Create runs, so the new
			// dictionary is made with the chosen setting.
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;

			// A null relation throws NullReferenceException here, before anything is created.
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The && short-circuits, so the DictAtom test runs only after base.Assign succeeds,
			// and it checks the Atom property as base.Assign left it.
			return base.Assign(atom, host)
				&& Atom is DictAtom
			;
		}

		public override object Clone()
		{
			return Clone<DocumentCatalogAdditionalActionsElement>(this, Indirect);
		}

		public override PDFVersion GetEntryVersion(String entry)
		{
			// Keys the base class knows take precedence. The action keys below are tested only
			// when the base answers PDFNone, and any other key falls through to PDFNone.
			PDFVersion version = base.GetEntryVersion(entry);
			if ( version != PDFVersion.PDFNone ) return version;
            // Each of the five action keys reports PDF14.
            if ( entry == am.bkj(1513011601) ) return PDFVersion.PDF14/*WC*/;
            if ( entry == am.bkj(1513011566) ) return PDFVersion.PDF14/*WS*/;
            if ( entry == am.bkj(1513011559) ) return PDFVersion.PDF14/*DS*/;
            if ( entry == am.bkj(1513011580) ) return PDFVersion.PDF14/*WP*/;
            if ( entry == am.bkj(1512966652) ) return PDFVersion.PDF14/*DP*/;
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
				// Returning here still runs the finally block, so Finish(this) is called and
				// ValidationContext is reset to null on this path too.
				if ( !validation.Start(this) )
				{
					return;
				}

				base.Validate(validation);

				// This is set after base.Validate, so the context covers only this element's own
				// entry checks. The finally block clears it even after an exception.
				ValidationContext = validation;

				// Each Start names the entry whose checks follow, so any problems the child action
				// reports are filed under that entry. An absent entry is skipped without a report,
				// because none of the five is checked as required.
				validation.Start(am.bkj(1513011601));
				JavaScriptActionElement entrywc = EntryWC;
				if ( entrywc != null ) entrywc.Validate(validation);

				validation.Start(am.bkj(1513011566));
				JavaScriptActionElement entryws = EntryWS;
				if ( entryws != null ) entryws.Validate(validation);

				validation.Start(am.bkj(1513011559));
				JavaScriptActionElement entryds = EntryDS;
				if ( entryds != null ) entryds.Validate(validation);

				validation.Start(am.bkj(1513011580));
				JavaScriptActionElement entrywp = EntryWP;
				if ( entrywp != null ) entrywp.Validate(validation);

				validation.Start(am.bkj(1512966652));
				JavaScriptActionElement entrydp = EntryDP;
				if ( entrydp != null ) entrydp.Validate(validation);
			}

			catch ( Exception exception )
			{
				// An exception from any getter or child Validate ends up here, so the entries
				// after the failing one are not checked in this pass.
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
		///		WC entry
		///	</summary>
		///--------------------------------------------------------------------
		public JavaScriptActionElement EntryWC
		{
			get
			{
				// The lookup runs again whenever the field is null, including after ClearCache. A
				// successful read is reused until then.
				if ( mEntryWC == null )
					mEntryWC = GetElement<JavaScriptActionElement>(am.bkj(1513011601), false, null);
				return mEntryWC;
			}
			set
			{
				// The cache stores the value SetElement returns, cast back to
				// JavaScriptActionElement, and later reads use that value without asking
				// GetElement again.
				mEntryWC = (JavaScriptActionElement)SetElement<JavaScriptActionElement>(am.bkj(1513011601), false, null, value);
			}
		}

		///--------------------------------------------------------------------
		/// <summary>
		///		WS entry
		///	</summary>
		///--------------------------------------------------------------------
		public JavaScriptActionElement EntryWS
		{
			get
			{
				if ( mEntryWS == null )
					mEntryWS = GetElement<JavaScriptActionElement>(am.bkj(1513011566), false, null);
				return mEntryWS;
			}
			set
			{
				mEntryWS = (JavaScriptActionElement)SetElement<JavaScriptActionElement>(am.bkj(1513011566), false, null, value);
			}
		}

		///--------------------------------------------------------------------
		/// <summary>
		///		DS entry
		///	</summary>
		///--------------------------------------------------------------------
		public JavaScriptActionElement EntryDS
		{
			get
			{
				if ( mEntryDS == null )
					mEntryDS = GetElement<JavaScriptActionElement>(am.bkj(1513011559), false, null);
				return mEntryDS;
			}
			set
			{
				mEntryDS = (JavaScriptActionElement)SetElement<JavaScriptActionElement>(am.bkj(1513011559), false, null, value);
			}
		}

		///--------------------------------------------------------------------
		/// <summary>
		///		WP entry
		///	</summary>
		///--------------------------------------------------------------------
		public JavaScriptActionElement EntryWP
		{
			get
			{
				if ( mEntryWP == null )
					mEntryWP = GetElement<JavaScriptActionElement>(am.bkj(1513011580), false, null);
				return mEntryWP;
			}
			set
			{
				mEntryWP = (JavaScriptActionElement)SetElement<JavaScriptActionElement>(am.bkj(1513011580), false, null, value);
			}
		}

		///--------------------------------------------------------------------
		/// <summary>
		///		DP entry
		///	</summary>
		///--------------------------------------------------------------------
		public JavaScriptActionElement EntryDP
		{
			get
			{
				if ( mEntryDP == null )
					mEntryDP = GetElement<JavaScriptActionElement>(am.bkj(1512966652), false, null);
				return mEntryDP;
			}
			set
			{
				mEntryDP = (JavaScriptActionElement)SetElement<JavaScriptActionElement>(am.bkj(1512966652), false, null, value);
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
			// Base state is cleared first. The five fields are then set to null, so each Entry
			// getter repeats its lookup on its next read.
			base.ClearCache();

			mEntryWC = null;
			mEntryWS = null;
			mEntryDS = null;
			mEntryWP = null;
			mEntryDP = null;
		}

	}
}
