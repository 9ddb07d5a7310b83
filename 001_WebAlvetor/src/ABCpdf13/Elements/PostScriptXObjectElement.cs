/*
 * Wraps an XObject dictionary that needs a subtype and may hold a Level1 stream, and flags its
 * entries as obsolescent and deprecated. GetEntryVersion combines the version of each entry that
 * reaches its switch with the PDF17Obsolescent and PDF20Deprecated flags. Validate reports a
 * missing or unexpected subtype and requires the Level1 stream to be an indirect object. The
 * stream wrapper is cached in mEntryLevel1 until ClearCache.
 */
using System;
namespace WebAlvetor.ABCpdf13.Elements
{
    using WebAlvetor.ABCpdf13.Atoms;
    using WebAlvetor.ABCpdf13.Objects;
    using System.Diagnostics;
    using System.Collections.Generic;

    public class PostScriptXObjectElement : XObjectElement
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected StreamElement? mEntryLevel1;

        public PostScriptXObjectElement() : base() { Indirect = true; }
        public PostScriptXObjectElement(Atom? atom, IndirectObject? host) : this() { if (!Assign(atom, host)) { throw new ArgumentException(Sgmt.gc0); } }
        public PostScriptXObjectElement(IndirectObject obj) : this() { if (!Assign(obj)) { throw new ArgumentException(Sgmt.gc1); } }
        public PostScriptXObjectElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
        public override object Clone() { return Element.Clone<PostScriptXObjectElement>(this, Indirect); }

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
					// This case sets version instead of returning, so the flags below are still
					// added.
					version = PDFVersion.PDF10;
					break;
				case Sgmt.gc3: // "Level1" 
					version = PDFVersion.PDF10;
					break;
			}

			// Both flags are ORed onto every key that reaches this line, including unlisted keys,
			// which then carry only the flags on a zero version. A key the base class knows
			// returns earlier without the flags.
			return version | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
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
					StreamElement? EntryLevel1T = EntryLevel1;

					if (EntryLevel1T != null)
					{
						// A direct Level1 stream is reported as not indirect, but it is still
						// validated.
						if (EntryLevel1T.Ref == null)
						{
							ValidationContext?.ReportNotIndirectObject();
						}

						EntryLevel1T.Validate(validation);
					}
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

		public string? EntrySubtype
		{
			get
			{
				// Not cached: each get reads the name from the dictionary again.
				return GetName(Sgmt.gc2);
			}

			set
			{
				SetName(Sgmt.gc2, value);
			}
		}

		public StreamElement? EntryLevel1
		{
			get
			{
				// The stream is read once and kept until ClearCache or the setter replaces it.
				mEntryLevel1 ??= GetElement<StreamElement>(Sgmt.gc3, true, null);
				return mEntryLevel1;
			}

			set
			{
				mEntryLevel1 = SetElement<StreamElement>(Sgmt.gc3, true, null, value);
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();
			mEntryLevel1 = null;
		}
	}
}
