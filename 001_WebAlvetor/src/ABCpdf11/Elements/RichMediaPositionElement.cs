/*
 * Wraps a dictionary with a type name, horizontal and vertical alignment names, and horizontal and
 * vertical offsets read as nullable reals. It keeps no cached children, so every property reads or
 * writes the dictionary directly through GetName and GetReal. Validate checks the type name,
 * limits both alignments to the same three names and reports negative offsets. Failures are
 * collected on the validation object rather than thrown.
 */
namespace WebAlvetor.ABCpdf11.Elements
{

	public class RichMediaPositionElement : WebAlvetor.ABCpdf11.Elements.Element
	{
		public RichMediaPositionElement()
		{
		}

		public RichMediaPositionElement(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new System.ArgumentException(StringTable.Get(1512992882));
			}
			return;
		}

		public RichMediaPositionElement(WebAlvetor.ABCpdf11.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new System.ArgumentException(StringTable.Get(1512992830));
			}
			return;
		}

		public RichMediaPositionElement(WebAlvetor.ABCpdf11.Elements.Element relation, CreationOptions options = CreationOptions.Default) : this()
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

		public override bool Assign(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host)
		{
			// An atom that is not a dictionary fails here, which makes the atom constructor throw
			// ArgumentException.
			return base.Assign(atom, host) && ((Atom is WebAlvetor.ABCpdf11.Atoms.DictAtom) != false);
		}

		public override object Clone()
		{
			return WebAlvetor.ABCpdf11.Elements.Element.Clone<WebAlvetor.ABCpdf11.Elements.RichMediaPositionElement>(this, Indirect);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0)
			{
				return version;
			}
			if (!(entry == StringTable.Get(1512978064)))
			{
				if (entry != StringTable.Get(1513020449))
				{
					if (entry != StringTable.Get(1513020466))
					{
						if (entry != StringTable.Get(1513020431))
						{
							if (entry != StringTable.Get(1513020441))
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
				version = PDFVersion.PDF17Extension3;
				return version;
			}
			version = PDFVersion.PDF17Extension3;
			return version;
		}

		public override void Validate(WebAlvetor.ABCpdf11.Validation validation)
		{
			string entryHAlign;
			string entryVAlign;
			double? entryHOffset;
			double? entryVOffset;

			try
			{
				// A false Start skips every check, yet the finally block still calls Finish.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(StringTable.Get(1512978064));
				string entryType = EntryType;
				if ((entryType != StringTable.Get(1513012591)) && (entryType != null))
				{
					validation.ReportIncorrectEntryValue(entryType);
				}
				validation.Start(StringTable.Get(1513020449));
				entryHAlign = EntryHAlign;
				// An absent alignment passes. A present name outside the three allowed values is
				// reported with its own text.
				if ((entryHAlign != StringTable.Get(1513020907)) && (entryHAlign != StringTable.Get(1513020902)) && (entryHAlign != StringTable.Get(1513020915)) && (entryHAlign != null))
				{
					validation.ReportIncorrectEntryValue(entryHAlign);
				}
				validation.Start(StringTable.Get(1513020466));
				entryVAlign = EntryVAlign;
				// Vertical alignment accepts the same three names as horizontal.
				if ((entryVAlign != StringTable.Get(1513020907)) && (entryVAlign != StringTable.Get(1513020902)) && (entryVAlign != StringTable.Get(1513020915)) && (entryVAlign != null))
				{
					validation.ReportIncorrectEntryValue(entryVAlign);
				}
				validation.Start(StringTable.Get(1513020431));
				entryHOffset = EntryHOffset;
				// A lifted comparison with a null operand is false, so an absent offset passes,
				// while a negative value is reported.
				if (entryHOffset < 0.0)
				{
					validation.ReportIncorrectEntryValue(entryHOffset.ToString());
				}
				validation.Start(StringTable.Get(1513020441));
				entryVOffset = EntryVOffset;
				// Same rule as the horizontal offset. For example, -2.5 is reported as its
				// ToString text, while 0.0 passes because the test is strict.
				if (entryVOffset < 0.0)
				{
					validation.ReportIncorrectEntryValue(entryVOffset.ToString());
				}
				return;
			}
			catch (System.Exception e)
			{
				// Exceptions from reading any key are reported against this element.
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

		public string EntryHAlign
		{
			get
			{
				return GetName(StringTable.Get(1513020449));
			}
			set
			{
				SetName(StringTable.Get(1513020449), value);
			}
		}

		public string EntryVAlign
		{
			get
			{
				return GetName(StringTable.Get(1513020466));
			}
			set
			{
				SetName(StringTable.Get(1513020466), value);
			}
		}

		public double? EntryHOffset
		{
			get
			{
				return GetReal(StringTable.Get(1513020431));
			}
			set
			{
				SetReal(StringTable.Get(1513020431), value);
			}
		}

		public double? EntryVOffset
		{
			get
			{
				return GetReal(StringTable.Get(1513020441));
			}
			set
			{
				SetReal(StringTable.Get(1513020441), value);
			}
		}

		public override void ClearCache()
		{
			// This class holds no cached fields, so only the base cache is cleared.
			base.ClearCache();
		}
	}
}
