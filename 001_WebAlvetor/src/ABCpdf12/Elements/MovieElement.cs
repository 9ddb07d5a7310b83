/*
 * Wraps a movie dictionary holding the movie file (F), an Aspect pair, Rotate and a Poster. F,
 * Aspect and Poster are loaded lazily into protected fields and reset by ClearCache, while Rotate
 * is read through GetNum each time. Poster is either a boolean kept as a plain Element or an image
 * XObject. Validate requires F and validates it recursively, checks that Aspect holds two
 * non-negative numbers, and validates Poster. MovieAnnotationElement in this document reaches this
 * type through its Movie entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Represents Movie PDF element.
    /// </summary>
    public class MovieElement : Element
    {
        /// <summary />
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FileSpecificationElement mEntryF;
        /// <summary />
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<int> mEntryAspect;
        /// <summary />
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryPoster;

        /// <summary>
        /// Create new instance.
        /// </summary>
        public MovieElement() { }
        /// <summary>
        /// Create new instance that covers atom and host.
        /// </summary>
        public MovieElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign succeeds only for a dictionary atom, so constructing over any other atom
            // throws an ArgumentException.
            if (!Assign(atom, host))
                throw new ArgumentException(nameof(atom));
        }
        /// <summary>
        /// Create new instance that covers indirect object.
        /// </summary>
        public MovieElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(nameof(obj));
        }
        /// <summary>
        /// Create new instance as a clone of supplied element.
        /// </summary>
        public MovieElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Indirect and Direct set the flag, and Default leaves the parameterless default; only
            // relation.Host is used.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        /// <summary />
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // A non-dictionary atom makes the assignment fail even when the base accepts it.
            return (base.Assign(atom, host) && (Atom is DictAtom));
        }

        /// <summary />
        public override object Clone()
        {
            return Clone(this, Indirect);
        }
        /// <summary />
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // F is the one key this dictionary adds to the inherited required keys, and Validate
            // reports it as missing when absent.
            entries.AddRange(new string[] { "F" });
        }
        /// <summary />
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            // A base-decided version gets PDF17Obsolescent added, and the four listed keys get
            // PDF10 with the same flag. Any other key for which the base returns Auto stays Auto.
            if (version != PDFVersion.Auto)
                return version | PDFVersion.PDF17Obsolescent;
            switch (entry)
            {
                case "F": // !Required
                case "Aspect":
                case "Rotate":
                case "Poster":
                    version = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
                    break;
            }
            return version;
        }
        /// <summary />
        public override void Validate(Validation validation)
        {
            try
            {
                // The finally block still runs on this early return, so Finish(this) is called and
                // ValidationContext is cleared.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                ValidationContext = validation;
                {
                    FileSpecificationElement file;
                    IList<int> aspect;
                    Element poster;

                    validation.Start("F");
                    file = EntryF;
                    // A missing F is reported, and a present F is validated in full with the same
                    // Validation object.
                    if (file == null)
                        validation.ReportMissingRequiredEntry();
                    if (file != null)
                        file.Validate(validation);

                    validation.Start("Aspect");
                    aspect = EntryAspect;
                    if (aspect != null)
                    {
                        // A count other than two is reported, for example expected 2, found 3, and
                        // the present values are still checked.
                        int num = aspect.Count;
                        if (num != 2)
                            validation.ReportIncorrectNumberOfEntries(2, num);
                        try
                        {
                            // aspect is the object the getter cached in mEntryAspect, so the field
                            // is non-null here. Its context is set only for the loop and cleared
                            // in finally even if a read throws.
                            mEntryAspect.ValidationContext = ValidationContext;
                            for (int i = 0; i < num; i++)
                            {
                                int num2 = aspect[i];
                                // Aspect values may be zero but not negative: [640, 480] and [0,
                                // 0] pass, while [640, -1] reports "-1".
                                if (num2 < 0)
                                    validation.ReportIncorrectEntryValue(num2.ToString());
                            }
                        }
                        finally { mEntryAspect.ValidationContext = null; }
                    }
                    validation.Start("Rotate");
                    // Rotate is read but not checked, and a throwing read is reported by the catch
                    // block.
                    var _ = EntryRotate;

                    validation.Start("Poster");
                    poster = EntryPoster;
                    if (poster != null && poster != null)
                        poster.Validate(validation);
                }
            }
            catch (Exception ex)
            {
                // An exception in any entry aborts the remaining checks and is reported against
                // this element.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        /// <summary>
        /// Gets or sets F entry.<br />
        /// This entry is required.
        /// </summary>
        public FileSpecificationElement EntryF
        {
            get
            {
                if (mEntryF == null)
                {
                    // The file specification factory decides the wrapper type for F, and the
                    // result is cached until ClearCache.
                    mEntryF = GetElement<FileSpecificationElement>("F", false, ElementFactories.FileSpecificationFactory);
                }

                return mEntryF;
            }
            set
            {
                mEntryF = SetElement("F", false, ElementFactories.FileSpecificationFactory, value);
            }
        }
        /// <summary>
        /// Gets or sets Aspect entry.<br />
        /// This entry is optional.
        /// </summary>
        public IList<int> EntryAspect
        {
            get
            {
                // The array is loaded once and kept in mEntryAspect, which Validate uses as the
                // same object as its local aspect.
                if (mEntryAspect == null)
                    mEntryAspect = GetAtomicArrayElement<int>("Aspect", false, AtomicTypes.Numbers);
                return mEntryAspect;
            }
            set
            {
                // The cached array is passed to SetAtomicArrayElement with the new value, and the
                // field takes the returned object.
                mEntryAspect = SetAtomicArrayElement<int>("Aspect", AtomicTypes.Numbers, mEntryAspect, value);
            }
        }
        /// <summary>
        /// Gets or sets Rotate entry.<br />
        /// This entry is optional.
        /// </summary>
        public int? EntryRotate
        {
            get { return GetNum("Rotate"); }
            set { SetNum("Rotate", value); }
        }
        /// <summary>
        /// Gets or sets Poster entry.<br />
        /// This entry is optional.
        /// </summary>
        public Element EntryPoster
        {
            get
            {
                if (mEntryPoster == null)
                {
                    Atom a = DictAtom["Poster"];
                    Atom b = Host.Resolve(a);
                    // A boolean Poster becomes a plain Element over the unresolved atom. Any other
                    // present value is loaded as an ImageXObjectElement through GetElement with
                    // true as its second argument, where the other getters in this document pass
                    // false.
                    if (b != null)
                    {
                        if (b is BoolAtom)
                            mEntryPoster = new Element(a, Host);
                        else
                            mEntryPoster = GetElement<ImageXObjectElement>("Poster", true, null);
                    }
                }

                return mEntryPoster;
            }
            set
            {
                // The write path follows the value. A boolean atom uses the autodetect factory
                // with false, and an ImageXObjectElement uses the typed overload with true. Any
                // other non-null element uses the autodetect factory with true, and null uses the
                // two-argument overload with false. The getter also pairs images with true, so
                // changing this flag means changing both sides.
                if (value != null && (value.Atom is BoolAtom))
                    mEntryPoster = SetElement("Poster", false, ElementFactories.AutodetectFactory, value);
                else
                {
                    if ((value is ImageXObjectElement))
                        mEntryPoster = (ImageXObjectElement)SetElement<ImageXObjectElement>("Poster", true, null, value as ImageXObjectElement);
                    else
                    {
                        if (value != null)
                            mEntryPoster = (Element)SetElement("Poster", true, ElementFactories.AutodetectFactory, value);
                        else
                            mEntryPoster = SetElement<Element>("Poster", false);
                    }
                }
            }
        }

        /// <summary />
        public override void ClearCache()
        {
            // Base caches go first, then the three fields are nulled so F, Aspect and Poster
            // reload on their next get.
            base.ClearCache();
            mEntryF = null;
            mEntryAspect = null;
            mEntryPoster = null;
        }
    }
}
