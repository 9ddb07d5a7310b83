/*
 * Wraps an action dictionary whose one known entry is the destination D, read lazily through
 * EntryD with the autodetecting factory and cached in mEntryD. The version table asks the base
 * class first and otherwise maps only that key to PDF11. Validate reports a missing D as a
 * required-entry error, validates D when present, and reports any exception instead of throwing
 * it.
 */
namespace WebAlvetor.ABCpdf12.Elements
{
	using System;
	using System.Diagnostics;

	using WebAlvetor.ABCpdf12.Objects;

	public class DestinationActionElement : Element
	{
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected DestinationElement				mEntryD;

		public					DestinationActionElement()
		{
			// AnyEntryOK is switched on for every instance; unlike the view element, Indirect is
			// not set here.
			AnyEntryOK = true;
		}

		public					DestinationActionElement(WebAlvetor.ABCpdf12.Atoms.Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(Local.GetValue(175));
			}
		}

		public					DestinationActionElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(Local.GetValue(74));
			}
		}

		public					DestinationActionElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			Create(relation.Host);
		}

		public override bool	Assign(WebAlvetor.ABCpdf12.Atoms.Atom atom, IndirectObject host)
		{
			// Accepted only when base assignment succeeds and the atom is a dictionary atom.
			return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf12.Atoms.DictAtom;
		}

		#region Element Members

		public override PDFVersion	GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion (entry);
			if(ret != PDFVersion.None)
				return ret;
			// Key 102 is the one EntryD reads; every other key not known to the base class yields
			// None.
			if ((entry == Local.GetValue(102)))
				return PDFVersion.PDF11;
			return PDFVersion.None;
		}

		public override void	Validate(WebAlvetor.ABCpdf12.Validation validation)
		{
			try
			{
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(Local.GetValue(102));
				DestinationElement	entryD = EntryD;
				// A missing D is reported, and nothing further is validated for it.
				if (entryD == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (entryD != null)
				{
					entryD.Validate(validation);
				}
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		public	DestinationElement				EntryD
		{
			get
			{
				if (mEntryD == null)
				{
					// Cached after the first read; the setter replaces the cache with whatever
					// SetElement returns.
					mEntryD = GetElement<DestinationElement>(Local.GetValue(102), false, ElementFactories.AutodetectFactory);
				}
				return mEntryD;
			}
			set
			{
				mEntryD = SetElement<DestinationElement>(Local.GetValue(102), false, ElementFactories.AutodetectFactory, value);
			}
		}
	}
}
