/*
 * Wraps an annotation dictionary that needs a subtype and may hold an MN name, and caches nothing
 * of its own. GetEntryVersion answers PDF10 for those two keys when the base class gives zero.
 * Validate reports a missing or unexpected subtype and only reads MN. ClearCache just calls the
 * base, because MN is fetched from the dictionary on every access.
 */
using System;
namespace WebAlvetor.ABCpdf13.Elements
{
    using WebAlvetor.ABCpdf13.Atoms;
    using WebAlvetor.ABCpdf13.Objects;
    using System.Collections.Generic;

    public class PrintersMarkAnnotationElement : AnnotationElement
	{
        /// <summary>
        /// Starts out indirect, like the other annotation elements.
        /// </summary>
        public PrintersMarkAnnotationElement() : base() { Indirect = true; }
        public PrintersMarkAnnotationElement(Atom? atom, IndirectObject? host) : this() { if (!Assign(atom, host)) { throw new ArgumentException(Sgmt.gc0); } }
        public PrintersMarkAnnotationElement(IndirectObject obj) : this() { if (!Assign(obj)) { throw new ArgumentException(Sgmt.gc1); } }
        public PrintersMarkAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
        public override object Clone() { return Element.Clone<PrintersMarkAnnotationElement>(this, Indirect); }

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{
				Sgmt.gc2});

		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);

			if (version != (0))
			{
				return version;
			}

			switch (entry)
			{
				case Sgmt.gc2: // "Subtype" 
					return PDFVersion.PDF10;
				case Sgmt.gc3: // "MN" 
					return PDFVersion.PDF10;
			}

			return (0);
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
				{
					return;
				}

				base.Validate(validation);

				ValidationContext = validation;

				validation.Start(Sgmt.gc2);
				{
					string? EntrySubtypeT = EntrySubtype;

					if (EntrySubtypeT == null)
					{
						validation.ReportMissingRequiredEntry();
					}
					else
					{
						switch (EntrySubtypeT)
						{
							// Sgmt.gc4 is the only subtype accepted.
							case Sgmt.gc4:
								break;

							default:
								
								validation.ReportIncorrectEntryValue(EntrySubtypeT);
							
								break;
						}
					}
				}

				validation.Start(Sgmt.gc3);
				{
					// MN is read so that a failing read reaches the catch below. Its value is not
					// checked.
					_ = EntryMN;
				}
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public string? EntryMN
		{
			get
			{
				// Read from the dictionary each time. There is no cached field behind this
				// property.
				return GetName(Sgmt.gc3);
			}

			set
			{
				SetName(Sgmt.gc3, value);
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
