/*
 * Wraps a page tree node dictionary and exposes its entries as typed properties. Element-valued
 * entries (Parent, Kids, Resources, MediaBox, CropBox) are wrapped on first read and cached in
 * fields until a setter replaces them or ClearCache drops them. Plain values (Type, Count, Rotate)
 * are read from the dictionary on every access. Validate walks the entries in a fixed order,
 * calling validation.Start for each name before checking it. It recurses into the parent, each kid
 * and the optional Resources, MediaBox and CropBox elements.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf13.Deltas;
using WebAlvetor.ABCpdf13.Xps;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
    public class PageTreeNodeElement : Element
    {
        /// <summary>
        /// When true, Validate reports a present Parent as an unknown entry name; when false, an
        /// absent Parent is reported as missing. Nothing in this class sets it.
        /// </summary>
        internal bool ValidateAsRoot { get; set; }

        /// <summary>
        /// Cache fields, one per element-valued entry; ClearCache resets all five so the next
        /// getter call builds a fresh wrapper.
        /// </summary>
        protected PageTreeNodeElement mEntryParent;
        protected ArrayElement<Element> mEntryKids;
        protected ResourceElement mEntryResources;
        protected RectangleElement mEntryMediaBox;
        protected RectangleElement mEntryCropBox;

        /// <summary>
        /// Construct an empty element of this class.
        /// </summary>
        public PageTreeNodeElement()
        : base()
        {
            // Nodes default to indirect; the relation constructor changes this only for the
            // Indirect or Direct option, so CreationOptions.Default leaves it true.
            Indirect = true;
        }

        /// <summary>
        /// Construct an element of this class from the given atom and host.
        /// </summary>
        public PageTreeNodeElement(Atom atom, IndirectObject host)
        : this()
        {
            // The constructor throws ArgumentException when Assign returns false, for example for
            // an array atom.
            if (!Assign(atom, host)) throw new ArgumentException(new UMess("KIOAGHL_IaguxZtkd~Jfersc"));
        }

        /// <summary>
        /// Construct an element of this class from the given indirect object.
        /// </summary>
        public PageTreeNodeElement(IndirectObject obj)
        : this()
        {
            if (!Assign(obj)) throw new ArgumentException(new UMess("KIOAGHL_IaguxHobjZkd~Jfersc"));
        }

        /// <summary>
        /// Construct an element of this class based on the given relation.
        /// </summary>
        /// <param name="relation">Relation element.</param>
        /// <param name="options">Element creation options.</param>
        public PageTreeNodeElement(Element relation, CreationOptions options = CreationOptions.Default)
        : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // Creates the new dictionary in the relation's host, so a null relation fails here.
            Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The && short-circuits, so Atom is tested only after base.Assign succeeds; any
            // non-dictionary atom makes Assign return false.
            return base.Assign(atom, host)
                // atom must be a DictAtom, otherwise assignment fails
                && Atom is DictAtom;
        }

        public override object Clone()
        {
            return Element.Clone<PageTreeNodeElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { "Type", "Parent", "Kids", "Count" });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ver = base.GetEntryVersion(entry);
            // A version known to the base class wins. Otherwise "Kids" yields PDF10, and an
            // unlisted name such as "Foo" falls through and returns NONE.
            if (ver != PDFVersion.NONE) return ver;
            switch (entry)
            {
                case "Type":
                    return PDFVersion.PDF10;
                case "Parent":
                    return PDFVersion.PDF10;
                case "Kids":
                    return PDFVersion.PDF10;
                case "Count":
                    return PDFVersion.PDF10;
                case "Resources":
                    return PDFVersion.PDF10;
                case "MediaBox":
                    return PDFVersion.PDF10;
                case "CropBox":
                    return PDFVersion.PDF10;
                case "Rotate":
                    return PDFVersion.PDF10;

            }
            return ver;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // Even on this early return the finally block runs, so Finish is called and
                // ValidationContext cleared on every path.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start("Type");
                string stm = EntryType;
                if (stm == null) validation.ReportMissingRequiredEntry();
                // A null Type is reported only as missing; any other value, such as "Page", is
                // reported as incorrect.
                if (stm != "Pages" && stm != null) validation.ReportIncorrectEntryValue(stm);
                validation.Start("Parent");
                PageTreeNodeElement p = EntryParent;
                if (ValidateAsRoot && p != null) validation.ReportUnknownEntryName("Parent");
                else if (!ValidateAsRoot && p == null) validation.ReportMissingRequiredEntry();
                if (p != null)
                {
                    // A parent wrapper with no Ref is reported as not indirect, but it is still
                    // validated.
                    if (p.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    p.Validate(validation);
                }
                validation.Start("Kids");
                ArrayElement<Element> kids = EntryKids;
                if (kids == null) validation.ReportMissingRequiredEntry();
                if (kids != null)
                {
                    try
                    {
                        // The getter caches into mEntryKids, so this is the same array as kids.
                        // Its context is set only for the loop and reset in finally, even if a
                        // kid's Validate throws.
                        mEntryKids.ValidationContext = ValidationContext;
                        for (int i = 0, ic = kids.Count; i < ic; i++)
                        {
                            Element kid = kids[i];
                            // Null items are skipped. Each item was built by
                            // PageOrPageNodeFactory, so its own Validate override runs.
                            if (kid != null) kid.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntryKids.ValidationContext = null;
                    }
                }
                validation.Start("Count");
                // Only presence is checked; the value is not compared with the number of kids.
                if (EntryCount == null) validation.ReportMissingRequiredEntry();
                validation.Start("Resources");
                ResourceElement r = EntryResources;
                if (r != null) r.Validate(validation); // opt
                validation.Start("MediaBox");
                RectangleElement mb = EntryMediaBox;
                if (mb != null) mb.Validate(validation); // opt
                validation.Start("CropBox");
                RectangleElement cb = EntryCropBox;
                if (cb != null) cb.Validate(validation); // opt
                validation.Start("Rotate");
                // Rotate is read but not checked, so only an exception thrown while reading it
                // gets reported.
                int? rot = EntryRotate; // opt
            }
            catch (Exception ex)
            {
                // An exception stops the remaining entry checks for this node and is reported
                // against it instead of propagating.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Type.
        /// </summary>
        public string EntryType
        {
            get
            {
                return GetName("Type");
            }
            set
            {
                SetName("Type", value);
            }
        }

        /// <summary>
        /// Parent.
        /// </summary>
        public PageTreeNodeElement EntryParent
        {
            get
            {
                if (mEntryParent == null)
                    mEntryParent = GetElement<PageTreeNodeElement>("Parent", true, null);
                return mEntryParent;
            }
            set
            {
                mEntryParent = SetElement<PageTreeNodeElement>("Parent", true, null, value);
            }
        }

        /// <summary>
        /// Kids.
        /// </summary>
        public ArrayElement<Element> EntryKids
        {
            get
            {
                if (mEntryKids == null)
                    mEntryKids = GetArrayElement<Element>("Kids", true, false, false, ElementFactories.PageOrPageNodeFactory);
                return mEntryKids;
            }
            set
            {
                mEntryKids = SetArrayElement<Element>("Kids", true, false, false, ElementFactories.PageOrPageNodeFactory, value);
            }
        }

        /// <summary>
        /// Count.
        /// </summary>
        public int? EntryCount
        {
            get
            {
                return GetNum("Count");
            }
            set
            {
                SetNum("Count", value);
            }
        }

        /// <summary>
        /// Resources.
        /// </summary>
        public ResourceElement EntryResources
        {
            get
            {
                if (mEntryResources == null)
                    mEntryResources = GetElement<ResourceElement>("Resources", false, null);
                return mEntryResources;
            }
            set
            {
                mEntryResources = SetElement<ResourceElement>("Resources", false, null, value);
            }
        }

        /// <summary>
        /// MediaBox.
        /// </summary>
        public RectangleElement EntryMediaBox
        {
            get
            {
                if (mEntryMediaBox == null)
                    mEntryMediaBox = GetElement<RectangleElement>("MediaBox", false, null);
                return mEntryMediaBox;
            }
            set
            {
                mEntryMediaBox = SetElement<RectangleElement>("MediaBox", false, null, value);
            }
        }

        /// <summary>
        /// CropBox.
        /// </summary>
        public RectangleElement EntryCropBox
        {
            get
            {
                if (mEntryCropBox == null)
                    mEntryCropBox = GetElement<RectangleElement>("CropBox", false, null);
                return mEntryCropBox;
            }
            set
            {
                mEntryCropBox = SetElement<RectangleElement>("CropBox", false, null, value);
            }
        }

        /// <summary>
        /// Rotate.
        /// </summary>
        public int? EntryRotate
        {
            get
            {
                return GetNum("Rotate");
            }
            set
            {
                SetNum("Rotate", value);
            }
        }



        /// <summary>
        /// Removes any cached element wrappers. This may be useful if a wrapper is no longer attached
        /// to a document.
        /// </summary>
        public override void ClearCache()
        {
            // After the base cache, all five entry caches are cleared; Type, Count and Rotate have
            // no cache to clear.
            base.ClearCache();
            mEntryParent = null;
            mEntryKids = null;
            mEntryResources = null;
            mEntryMediaBox = null;
            mEntryCropBox = null;
        }



    }
}
