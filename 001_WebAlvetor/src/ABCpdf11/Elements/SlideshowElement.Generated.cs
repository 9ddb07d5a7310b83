using System;
using System.Text;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operations;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// SlideshowElement Element.
    /// </summary>
	public class SlideshowElement : Element
	{
		#region ivars

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<Element> mEntryResources;

		#endregion

		#region Object Management

        /// <summary>
        /// Initialize a new <i>SlideshowElement</i>.
        /// </summary>
		public SlideshowElement() {}
        /// <summary>
        /// Copy an existing <i>SlideshowElement</i>.
        /// </summary>
		public SlideshowElement(Atom atom, IndirectObject host) : this()
        {
            // set a new atom,
            if (!Assign(atom, host)) throw new ArgumentException(StringTable.Get(1512992882));
        }
        /// <summary>
        /// Copy an existing <i>SlideshowElement</i>.
        /// </summary>
        public SlideshowElement(IndirectObject obj) : this()
        {
            // set a new object,
            if (!Assign(obj)) throw new ArgumentException(StringTable.Get(1512992830));
        }

		/// <summary>
		/// Initialize a new <i>SlideshowElement</i>.
		/// </summary>
        public SlideshowElement(Element relation, CreationOptions options= CreationOptions.Default) : this()
		{
			// Default keeps whatever Indirect value the base class chose; only Indirect and Direct
			// override it.
			if (options == CreationOptions.Indirect) Indirect= true;
            if (options == CreationOptions.Direct) Indirect= false;
            Create(relation.Host);
		}

		/// <summary>
		/// Assign an <i>SlideshowElement</i>.
		/// </summary>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Only a dictionary atom is accepted; anything else makes the atom and object
            // constructors throw.
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        public override object Clone()
        {
            return Clone<SlideshowElement>(this, Indirect);
        }

        #endregion

        #region Core Operations

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);

			entries.AddRange(new string[] {StringTable.Get(1512978064),StringTable.Get(1512964490),StringTable.Get(1512976504),StringTable.Get(1513018159)});

		}

		/// <summary>
		/// Return the PDF Version in which the requested entry was introduced.
		/// </summary>
		/// <param name="entry">The entry.</param>
		/// <returns>Required PDF Version</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion r= base.GetEntryVersion(entry);
			// A non-None answer from the base class is kept; the table below only versions entries
			// that the base leaves at None.
			if (r != PDFVersion.None) return(r);

			// All four entries are required and all appeared in PDF 1.4.
			if (entry == StringTable.Get(1512978064)) r= PDFVersion.PDF14;
			else if (entry == StringTable.Get(1512964490)) r= PDFVersion.PDF14;
			else if (entry == StringTable.Get(1512976504)) r= PDFVersion.PDF14;
			else if (entry == StringTable.Get(1513018159)) r= PDFVersion.PDF14;

			return (r);
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
                ValidationContext= validation;

				validation.Start(StringTable.Get(1512978064));
{
string __sv= EntryType;
// A missing required entry is reported, and the value check that follows skips null so it is not
// reported twice.
if (__sv == null) validation.ReportMissingRequiredEntry();
if (__sv != StringTable.Get(1513012509) && __sv != null) validation.ReportIncorrectEntryValue(__sv);
}


				validation.Start(StringTable.Get(1512964490));
{
string __sv= EntrySubtype;
if (__sv == null) validation.ReportMissingRequiredEntry();
if (__sv != StringTable.Get(1512998892) && __sv != null) validation.ReportIncorrectEntryValue(__sv);
}


				validation.Start(StringTable.Get(1512976504));
{
NameTreeNodeElement<Element> __sv= EntryResources;
// Resources is validated only when present; absence has already been reported as a missing entry.
if (__sv == null) validation.ReportMissingRequiredEntry();
if (__sv != null) __sv.Validate(validation);
}


				validation.Start(StringTable.Get(1513018159));
{
string __sv= EntryStartResource;
// Only presence is checked; the name is not matched against the resources tree.
if (__sv == null) validation.ReportMissingRequiredEntry();
}


			}
			catch (Exception exception) { validation.ReportException(this, exception); }
            finally
            {
                ValidationContext= null;
                validation.Finish(this);
            }
		}

        #endregion

        #region Entries

        /// <summary>
		/// Entry <b>/Type</b>: Unknown Encoding {Name( )}
        /// </summary>
		public string EntryType
		{
			get { return(GetName(StringTable.Get(1512978064))); }
			set { SetName(StringTable.Get(1512978064), value); }
		}

        /// <summary>
		/// Entry <b>/Subtype</b>: Unknown Encoding {Name( )}
        /// </summary>
		public string EntrySubtype
		{
			get { return(GetName(StringTable.Get(1512964490))); }
			set { SetName(StringTable.Get(1512964490), value); }
		}

        /// <summary>
		/// Entry <b>/Resources</b>: Unknown Encoding {NameTreeNode<Element>(, )}
        /// </summary>
		public NameTreeNodeElement<Element> EntryResources
		{
			// The element factory is cleared on the name tree so its values are read as plain
			// elements rather than being turned into typed wrappers.
			get { if (mEntryResources == null) { mEntryResources = GetElement<NameTreeNodeElement<Element>>(StringTable.Get(1512976504), false, null); if (mEntryResources != null) mEntryResources.ElementFactory= null; }
            return (mEntryResources); }
			set { mEntryResources = SetElement(StringTable.Get(1512976504), false, null, value); }
		}

        /// <summary>
		/// Entry <b>/StartResource</b>: Unknown Encoding {Text}
        /// </summary>
		public string EntryStartResource
		{
			get { return(GetString(StringTable.Get(1513018159))); }
			set { SetString(StringTable.Get(1513018159), value); }
		}

		#endregion

        #region Cache Management

        public override void ClearCache()
        {
            base.ClearCache();

			mEntryResources= null;
        }

        #endregion
    }
}
