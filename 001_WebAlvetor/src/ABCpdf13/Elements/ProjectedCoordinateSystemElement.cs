/*
 * Wraps a dictionary that needs a type and may hold an EPSG integer and a WKT string, with each of
 * these keys versioned as PDF17Extension3. Assign accepts only dictionary atoms, so the two
 * constructors that call it throw for any other atom. Nothing is cached: each property reads or
 * writes the dictionary directly, and Validate checks only the type value.
 */
using System;
namespace WebAlvetor.ABCpdf13.Elements
{
    using WebAlvetor.ABCpdf13.Atoms;
    using WebAlvetor.ABCpdf13.Objects;
    using System.Collections.Generic;

    public class ProjectedCoordinateSystemElement : Element
	{
        /// <summary>
        /// Unlike the annotation elements, this constructor leaves Indirect as the base class sets
        /// it.
        /// </summary>
        public ProjectedCoordinateSystemElement() : base() { }
        public ProjectedCoordinateSystemElement(Atom? atom, IndirectObject? host) : this() { if (!Assign(atom, host)) { throw new ArgumentException(Sgmt.gc0); } }
        public ProjectedCoordinateSystemElement(IndirectObject obj) : this() { if (!Assign(obj)) { throw new ArgumentException(Sgmt.gc1); } }
        public ProjectedCoordinateSystemElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
        /// <summary>
        /// Base assignment must succeed first. The &amp;&amp; check then rejects any atom that is
        /// not a DictAtom, making the assigning constructors throw ArgumentException.
        /// </summary>
        public override bool Assign(Atom? atom, IndirectObject? host) { return base.Assign(atom, host) && Atom is DictAtom; }
        public override object Clone() { return Element.Clone<ProjectedCoordinateSystemElement>(this, Indirect); }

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
				case Sgmt.gc2: // "Type" 
					return PDFVersion.PDF17Extension3;
				case Sgmt.gc3: // "EPSG" 
					return PDFVersion.PDF17Extension3;
				case Sgmt.gc4: // "WKT" 
					return PDFVersion.PDF17Extension3;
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
					string? EntryTypeT = EntryType;

					if (EntryTypeT == null)
					{
						validation.ReportMissingRequiredEntry();
					}
					else
					{
						switch (EntryTypeT)
						{
							// Sgmt.gc5 is the only type accepted.
							case Sgmt.gc5:
								break;

							default:
								
								validation.ReportIncorrectEntryValue(EntryTypeT);
							
								break;
						}
					}
				}

				validation.Start(Sgmt.gc3);
				{
					// EPSG and WKT are only read, so a failing read reaches the catch below.
					// Neither value is range- or format-checked.
					_ = EntryEPSG;
				}

				validation.Start(Sgmt.gc4);
				{
					_ = EntryWKT;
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

		public string? EntryType
		{
			get
			{
				return GetName(Sgmt.gc2);
			}

			set
			{
				SetName(Sgmt.gc2, value);
			}
		}

		public int? EntryEPSG
		{
			get
			{
				// The entry is exposed as a nullable int and is read again on each get.
				return GetNum(Sgmt.gc3);
			}

			set
			{
				SetNum(Sgmt.gc3, value);
			}
		}

		public string? EntryWKT
		{
			get
			{
				return GetString(Sgmt.gc4);
			}

			set
			{
				SetString(Sgmt.gc4, value);
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
