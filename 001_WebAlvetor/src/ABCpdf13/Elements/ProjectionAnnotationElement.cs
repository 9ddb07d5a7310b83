/*
 * Wraps a markup annotation dictionary that needs a subtype and may hold an IT name. When the base
 * class gives zero, GetEntryVersion reports the subtype as PDF17Extension3 and IT as PDF16.
 * Validate reports a missing or unexpected subtype and only reads IT. EntryIT overrides the
 * inherited property so that it reads and writes this class's own key each time, with no cache.
 */
using System;
namespace WebAlvetor.ABCpdf13.Elements
{
    using WebAlvetor.ABCpdf13.Atoms;
    using WebAlvetor.ABCpdf13.Objects;
    using System.Collections.Generic;

    public class ProjectionAnnotationElement : MarkupAnnotationElement
	{
        /// <summary>
        /// Starts out indirect. The relation constructor can force Direct.
        /// </summary>
        public ProjectionAnnotationElement() : base() { Indirect = true; }
        public ProjectionAnnotationElement(Atom? atom, IndirectObject? host) : this() { if (!Assign(atom, host)) { throw new ArgumentException(Sgmt.gc0); } }
        public ProjectionAnnotationElement(IndirectObject obj) : this() { if (!Assign(obj)) { throw new ArgumentException(Sgmt.gc1); } }
        public ProjectionAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
        public override object Clone() { return Element.Clone<ProjectionAnnotationElement>(this, Indirect); }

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
					return PDFVersion.PDF17Extension3;
				case Sgmt.gc3: // "IT" 
					return PDFVersion.PDF16;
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
							// Only Sgmt.gc4 is accepted as subtype.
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
					// IT is read, but any name passes here, unlike the three-name check in the
					// polyline element.
					_ = EntryIT;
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

		public override string? EntryIT
		{
			get
			{
				// Each get goes straight to GetName with Sgmt.gc3, so there is no cached field to
				// clear.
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
