/*
 * Wraps an annotation dictionary that needs a subtype and may hold a parent annotation and a
 * boolean open flag. The parent wrapper is cached in mEntryParent until ClearCache, while the open
 * flag is read from the dictionary on every access. Validate follows the same sequence as its
 * siblings: start, base checks, per-entry checks, exception report, then finish. It also requires
 * the parent, when present, to be an indirect object.
 */
using System;
namespace WebAlvetor.ABCpdf13.Elements
{
    using WebAlvetor.ABCpdf13.Atoms;
    using WebAlvetor.ABCpdf13.Objects;
    using System.Diagnostics;
    using System.Collections.Generic;

    public class PopUpAnnotationElement : AnnotationElement
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AnnotationElement? mEntryParent;

        /// <summary>
        /// Starts out indirect. The relation constructor keeps this setting under
        /// CreationOptions.Default.
        /// </summary>
        public PopUpAnnotationElement() : base() { Indirect = true; }
        public PopUpAnnotationElement(Atom? atom, IndirectObject? host) : this() { if (!Assign(atom, host)) { throw new ArgumentException(Sgmt.gc0); } }
        public PopUpAnnotationElement(IndirectObject obj) : this() { if (!Assign(obj)) { throw new ArgumentException(Sgmt.gc1); } }
        public PopUpAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
        public override object Clone() { return Element.Clone<PopUpAnnotationElement>(this, Indirect); }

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
				case Sgmt.gc3: // "Parent" 
					return PDFVersion.PDF10;
				case Sgmt.gc4: // "Open" 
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
							// Sgmt.gc5 is the only subtype that passes. Any other value is
							// reported.
							case Sgmt.gc5:
								break;

							default:
								
								validation.ReportIncorrectEntryValue(EntrySubtypeT);
							
								break;
						}
					}
				}

				validation.Start(Sgmt.gc3);
				{
					AnnotationElement? EntryParentT = EntryParent;

					if (EntryParentT != null)
					{
						// A parent with no reference is reported as not indirect, and the parent's
						// own validation still runs afterwards.
						if (EntryParentT.Ref == null)
						{
							ValidationContext?.ReportNotIndirectObject();
						}

						EntryParentT.Validate(validation);
					}
				}

				validation.Start(Sgmt.gc4);
				{
					// The open flag is read so that a failing read reaches the catch below. Its
					// value itself is not checked.
					_ = EntryOpen;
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

		public AnnotationElement? EntryParent
		{
			get
			{
				// The parent is built by ElementFactories.AutodetectFactory and cached until
				// ClearCache or the setter replaces it.
				mEntryParent ??= GetElement<AnnotationElement>(Sgmt.gc3, true, ElementFactories.AutodetectFactory);
				return mEntryParent;
			}

			set
			{
				mEntryParent = SetElement<AnnotationElement>(Sgmt.gc3, true, ElementFactories.AutodetectFactory, value);
			}
		}

		public bool? EntryOpen
		{
			get
			{
				return GetBool(Sgmt.gc4);
			}

			set
			{
				SetBool(Sgmt.gc4, value);
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();
			// Only the parent is cached, so it is the only field reset here.
			mEntryParent = null;
		}
	}
}
