/*
 * Wraps an action whose own two keys, S and F, are declared required, versioned at PDF10 and
 * checked by Validate. Only the F wrapper, a file specification, is cached, and ClearCache resets
 * it.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class ImportDataActionElement : ActionElement
	{

	#region Constructors

		/// <summary>
		/// Unlike the image element, this constructor leaves Indirect at whatever the base class
		/// sets, so CreationOptions.Default does not force an indirect object.
		/// </summary>
		public ImportDataActionElement()
		{
		}

		public ImportDataActionElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		public ImportDataActionElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

		/// <summary>
		/// relation supplies the host for the new object; Indirect changes only for the Indirect or
		/// Direct option.
		/// </summary>
		public ImportDataActionElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			//
			if (options == CreationOptions.Direct) Indirect = false;
			//
			Create(relation.Host);
		}

		public override object Clone()
		{
			return Element.Clone<ImportDataActionElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			//
			entries.AddRange(new string[] { am.bkj(1512988249),
			                                am.bkj(1512980394)});
		}

	#endregion

		public override PDFVersion GetEntryVersion(string entry)
		{
			// Base versions win; S and F fall back to PDF10, and any other key returns 0.
			PDFVersion version = base.GetEntryVersion(entry);
			//
			if (version != 0)
			{
				return version;
			}
			//
			if (entry == am.bkj(1512988249) || // S
				entry == am.bkj(1512980394))   // F
			{
				version = PDFVersion.PDF10;
			}
			//
			return version;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// The finally block still calls Finish and clears ValidationContext when Start
				// returns false.
				if (!validation.Start(this)) return;
				//
				base.Validate(validation);
				//
				ValidationContext = validation;
				//
                validation.Start(am.bkj(1512988249)); // S
				{
					string s = EntryS;
					//
					if (s == null) validation.ReportMissingRequiredEntry();
					// S must be present and equal one fixed name; a missing S gets only the
					// missing-entry report.
					if (s != am.bkj(1512993061) && s != null) validation.ReportIncorrectEntryValue(s);
				}
				//
                validation.Start(am.bkj(1512980394)); // F
				{
					FileSpecificationElement e = EntryF;
					//
					if (e == null) validation.ReportMissingRequiredEntry();
					//
					if (e != null) e.Validate(validation);
				}
				//
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				//
				validation.Finish(this);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF = null;

	#region Entries

		public FileSpecificationElement EntryF
		{
			get
			{
				if (mEntryF == null)
				{
					// F
					mEntryF = GetElement<FileSpecificationElement>(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory);
				}
				return mEntryF;
			}
			set
			{
				// F
				mEntryF = SetElement<FileSpecificationElement>(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory, value);
			}
		}

	#endregion

		public override void ClearCache()
		{
			base.ClearCache();
			//
			mEntryF = null;
		}
	}
}
