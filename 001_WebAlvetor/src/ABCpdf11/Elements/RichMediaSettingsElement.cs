/*
 * Wraps a dictionary holding a type name and two optional child dictionaries, one read as an
 * activation element and one as a deactivation element. Both children are cached in fields until
 * ClearCache. Validate checks the type name, then validates each child that is present, in that
 * order.
 */
using System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements
{

	public class RichMediaSettingsElement : WebAlvetor.ABCpdf11.Elements.Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected RichMediaActivationElement mEntryActivation;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected RichMediaDeactivationElement mEntryDeactivation;

		public RichMediaSettingsElement()
		{
		}

		public RichMediaSettingsElement(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new System.ArgumentException(StringTable.Get(1512992882));
			}
			return;
		}

		public RichMediaSettingsElement(WebAlvetor.ABCpdf11.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new System.ArgumentException(StringTable.Get(1512992830));
			}
			return;
		}

		public RichMediaSettingsElement(WebAlvetor.ABCpdf11.Elements.Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// With CreationOptions.Default neither branch runs, so Indirect keeps whatever this
			// class's empty parameterless constructor leaves.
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

		public override bool Assign(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host)
		{
			// A successful base assign and a dictionary atom are both required. Otherwise the atom
			// and object constructors throw ArgumentException.
			return base.Assign(atom, host) && ((Atom is WebAlvetor.ABCpdf11.Atoms.DictAtom) != false);
		}

		public override object Clone()
		{
			return WebAlvetor.ABCpdf11.Elements.Element.Clone<WebAlvetor.ABCpdf11.Elements.RichMediaSettingsElement>(this, Indirect);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// A non-zero base version wins. Otherwise the type, activation and deactivation keys
			// give PDF17Extension3, and any other key returns zero.
			if (version != 0)
			{
				return version;
			}
			if (!(entry == StringTable.Get(1512978064)))
			{
				if (entry != StringTable.Get(1513020855))
				{
					if (entry != StringTable.Get(1513020804))
					{
						return version;
					}
					version = PDFVersion.PDF17Extension3;
					return version;
				}
				version = PDFVersion.PDF17Extension3;
				return version;
			}
			version = PDFVersion.PDF17Extension3;
			return version;
		}

		public override void Validate(WebAlvetor.ABCpdf11.Validation validation)
		{
			RichMediaActivationElement entryActivation;
			RichMediaDeactivationElement entryDeactivation;

			try
			{
				// A false Start skips all checks, but the finally block still reaches Finish.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(StringTable.Get(1512978064));
				string entryType = EntryType;
				// An absent type passes. Only a present value other than the one allowed name is
				// reported.
				if ((entryType != StringTable.Get(1513012615)) && (entryType != null))
				{
					validation.ReportIncorrectEntryValue(entryType);
				}
				validation.Start(StringTable.Get(1513020855));
				entryActivation = EntryActivation;
				// Each child is validated only when present. A missing child is not reported.
				if ((entryActivation != null))
				{
					entryActivation.Validate(validation);
				}
				validation.Start(StringTable.Get(1513020804));
				entryDeactivation = EntryDeactivation;
				if ((entryDeactivation != null))
				{
					entryDeactivation.Validate(validation);
				}
				return;
			}
			catch (System.Exception e)
			{
				validation.ReportException(this, e);
				return;
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public string EntryType
		{
			get
			{
				return GetName(StringTable.Get(1512978064));
			}
			set
			{
				SetName(StringTable.Get(1512978064), value);
			}
		}

		public RichMediaActivationElement EntryActivation
		{
			get
			{
				if ((mEntryActivation == null))
				{
					// An absent key leaves the cache null, so the lookup repeats on each read.
					mEntryActivation = GetElement<RichMediaActivationElement>(StringTable.Get(1513020855), false, (WebAlvetor.ABCpdf11.Elements.Element.Factory) null);
				}
				return mEntryActivation;
			}
			set
			{
				// The cache takes SetElement's result.
				mEntryActivation = SetElement<RichMediaActivationElement>(StringTable.Get(1513020855), false, (WebAlvetor.ABCpdf11.Elements.Element.Factory) null, value);
			}
		}

		public RichMediaDeactivationElement EntryDeactivation
		{
			get
			{
				if ((mEntryDeactivation == null))
				{
					mEntryDeactivation = GetElement<RichMediaDeactivationElement>(StringTable.Get(1513020804), false, (WebAlvetor.ABCpdf11.Elements.Element.Factory) null);
				}
				return mEntryDeactivation;
			}
			set
			{
				mEntryDeactivation = SetElement<RichMediaDeactivationElement>(StringTable.Get(1513020804), false, (WebAlvetor.ABCpdf11.Elements.Element.Factory) null, value);
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();
			// Resetting both caches makes the next reads fetch the children from the dictionary
			// again.
			mEntryActivation = null;
			mEntryDeactivation = null;
		}
	}
}
