/*
 * Wraps a movie annotation, adding Subtype, T, Movie and A handling to the inherited annotation
 * entries. Movie is loaded lazily as a MovieElement. A is loaded either as a plain Element over a
 * boolean or as a MovieActivationElement, both from this document. Validate requires Subtype to be
 * Movie and the Movie entry to be present, then validates Movie and A recursively with the same
 * Validation object. ClearCache drops both cached fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Represents M PDF element.
    /// </summary>
    public class MovieAnnotationElement : AnnotationElement
    {
        /// <summary />
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MovieElement mEntryMovie;
        /// <summary />
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryA;

        /// <summary>
        /// Create new instance.
        /// </summary>
        public MovieAnnotationElement()
        {
            // Annotations of this type start out indirect, and the clone constructor below keeps
            // that unless it is given CreationOptions.Direct.
            Indirect = true;
        }
        /// <summary>
        /// Create new instance that covers atom and host.
        /// </summary>
        public MovieAnnotationElement(Atom atom, IndirectObject host)
            : this()
        {
            if (!Assign(atom, host))
                throw new ArgumentException(nameof(atom));
        }
        /// <summary>
        /// Create new instance that covers indirect object.
        /// </summary>
        public MovieAnnotationElement(IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(nameof(obj));
        }
        /// <summary>
        /// Create new instance as a clone of supplied element.
        /// </summary>
        public MovieAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            // Only Host is taken from relation, and its entries are not copied.
            Create(relation.Host);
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
            // Subtype and Movie are appended to the inherited required keys.
            entries.AddRange(new string[] { "Subtype", "Movie" });
        }
        /// <summary />
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            // Unlike MovieElement and MovieActivationElement, no PDF17Obsolescent flag is added
            // here, either to a base-decided version or to the PDF10 of the four listed keys.
            if (version != PDFVersion.Auto)
                return version;
            switch (entry)
            {
                case "Subtype": // !Required
                case "T":
                case "Movie": // !Required
                case "A":
                    version = PDFVersion.PDF10;
                    break;
            }
            return version;
        }
        /// <summary />
        public override void Validate(Validation validation)
        {
            try
            {
                // An early return still runs the finally block, so ValidationContext is cleared
                // and Finish(this) is called.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                ValidationContext = validation;
                {
                    string subtype;
                    MovieElement movie;
                    Element a;

                    validation.Start("Subtype");
                    subtype = EntrySubtype;

                    // A missing Subtype is reported as a missing required entry. A present value
                    // other than "Movie" (case-sensitive) is reported with its value, so "Widget"
                    // gives one report and null gives only the missing-entry report.
                    if (subtype == null)
                        validation.ReportMissingRequiredEntry();
                    if (!(subtype == "Movie") && (subtype != null))
                        validation.ReportIncorrectEntryValue(subtype);

                    validation.Start("T");
                    // T is read but not checked, and an exception from the read is reported by the
                    // catch block.
                    var _ = EntryT;

                    validation.Start("Movie");
                    movie = EntryMovie;
                    // The movie dictionary is required. When present it is validated in full, so
                    // its own F and Aspect checks report through the same Validation object.
                    if (movie == null)
                        validation.ReportMissingRequiredEntry();
                    if (movie != null)
                        movie.Validate(validation);

                    validation.Start("A");
                    a = EntryA;
                    if (a != null && a != null)
                        a.Validate(validation);
                }
            }
            catch (Exception ex)
            {
                // An exception in any entry check is reported against this annotation and skips
                // the checks after it.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        /// <summary>
        /// Gets or sets T entry.<br />
        /// This entry is optional.
        /// </summary>
        public string EntryT
        {
            get
            { return GetString("T"); }
            set
            { SetString("T", value); }
        }
        /// <summary>
        /// Gets or sets Movie entry.<br />
        /// This entry is required.
        /// </summary>
        public MovieElement EntryMovie
        {
            get
            {
                if (mEntryMovie == null)
                {
                    // No factory is passed; the result is kept until ClearCache nulls the field.
                    mEntryMovie = GetElement<MovieElement>("Movie", false, null);
                }

                return mEntryMovie;
            }
            set
            {
                mEntryMovie = SetElement("Movie", false, null, value);
            }
        }
        /// <summary>
        /// Gets or sets A entry.<br />
        /// This entry is optional.
        /// </summary>
        public Element EntryA
        {
            get
            {
                if (mEntryA == null)
                {
                    Atom a = DictAtom["A"];
                    Atom b = Host.Resolve(a);
                    // A boolean A keeps a plain Element over the unresolved atom. Any other
                    // present value is loaded as a MovieActivationElement. An absent entry leaves
                    // the cache null, so the lookup repeats on the next get.
                    if (b != null)
                    {
                        if (b is BoolAtom)
                            mEntryA = new Element(a, Host);
                        else
                            mEntryA = GetElement<MovieActivationElement>("A", false, null);
                    }
                }

                return mEntryA;
            }
            set
            {
                // The write path follows the value. A boolean atom goes through the autodetect
                // factory and a MovieActivationElement through the typed overload. Any other
                // non-null element goes through the autodetect factory, and null through the
                // two-argument overload.
                if (value != null && (value.Atom is BoolAtom))
                    mEntryA = SetElement("A", false, ElementFactories.AutodetectFactory, value);
                else
                {
                    if ((value is MovieActivationElement))
                        mEntryA = (MovieActivationElement)SetElement<MovieActivationElement>("A", false, null, value as MovieActivationElement);
                    else
                    {
                        if (value != null)
                            mEntryA = (Element)SetElement("A", false, ElementFactories.AutodetectFactory, value);
                        else
                            mEntryA = SetElement<Element>("A", false);
                    }
                }
            }
        }

        /// <summary />
        public override void ClearCache()
        {
            // Both cached entries are dropped after the base cache, so the getters reload them.
            base.ClearCache();
            mEntryMovie = null;
            mEntryA = null;
        }
    }
}
