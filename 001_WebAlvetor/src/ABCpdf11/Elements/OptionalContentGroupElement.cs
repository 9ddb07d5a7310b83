using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// This class represents the optional content group dictionary.
    /// </summary>
    public class OptionalContentGroupElement : Element
    {
        /// <summary>
        /// The type of PDF object that this dictionary describes.
        /// </summary>
        public string EntryType
        {
            get
            {
                return GetName(PdfName.Type);
            }
            set
            {
                SetName(PdfName.Type, value);
            }
        }

        /// <summary>
        /// The name of the optional content group.
        /// Corresponds to the value of the Name entry in the group's optional content configuration dictionary. 
        /// For a discussion of uniqueness, see Appendix E.
        /// </summary>
        public string EntryName
        {
            get
            {
                return GetString(PdfName.Name);
            }
            set
            {
                SetString(PdfName.Name, value);
            }
        }

        /// <summary>
        /// Indicate the kind of content controlled by the group; for example, foreground, background, logo, artwork.
        /// May be or an array containing any combination of the values listed above. 
        /// Viewer applications should provide a user interface for selectively turning content groups 
        /// on and off. 
        /// In some cases, several such groups may have overlapping or geographically coincident content.
        /// (This is common in CAD drawings, for example, where changing a floor covering from carpet to wood 
        /// requires hiding both the Carpet and Furnishings layers to see the Wood layer beneath.) 
        /// Turning these layers on or off individually rarely produces the desired effect; 
        /// instead, the viewer application should provide viewing choices that allow multiple groups 
        /// to be turned off and on at the same time. 
        /// To support such a capability, optional content may be labelled with intents that the Viewer can use 
        /// in determining visibility of content whose group was also turned off or on. 
        /// This determination is made by applying a radio-button group paradigm to determine visibility, 
        /// where any configuration of a group with the same Intent as any other group turns the other group's content visible.
        /// </summary>
        public IList<string> EntryIntent
        {
            get
            {
                // Cached after the first read so later calls return the same wrapper; the second
                // argument is true here, unlike the Usage entry, and ClearCache drops the cache so
                // the next read re-reads the dictionary.
                return mEntryIntent ?? (mEntryIntent = GetAtomicArrayElement<string>(PdfName.Intent, true, AtomicTypes.Names));
            }
            set
            {
                // The setter returns the new wrapper and stores it, so the cache never keeps
                // pointing at an array that has been replaced.
                mEntryIntent = SetAtomicArrayElement<string>(PdfName.Intent, AtomicTypes.Names, mEntryIntent, value);
            }
        }
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryIntent;

        /// <summary>
        /// A usage dictionary describing the nature of the content controlled by the group.
        /// It can also be used while exporting content from the document.
        /// </summary>
        public OptionalContentUsageElement EntryUsage
        {
            get
            {
                // Read lazily and held until ClearCache runs; a missing Usage entry returns null,
                // and because the cache test is a null check, that absent entry is looked up again
                // on every read.
                return mEntryUsage ?? (mEntryUsage = GetElement<OptionalContentUsageElement>(PdfName.Usage, false, null));
            }
            set
            {
                mEntryUsage = SetElement<OptionalContentUsageElement>(PdfName.Usage, false, null, value);
            }
        }
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OptionalContentUsageElement mEntryUsage;

        // CONSTRUCTORS

        /// <summary>
        /// Default constructor.
        /// </summary>
        public OptionalContentGroupElement()
        {
            // A group starts out indirect; the relation constructor can still make it direct when
            // CreationOptions.Direct is passed.
            Indirect = true;
        }

        /// <summary>
        /// Constructor to initialize an instance from an atom and the host.
        /// </summary>
        public OptionalContentGroupElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
        {
            // A failed Assign throws, so a constructed group always wraps a dictionary atom.
            if (!Assign(atom, host)) throw new ArgumentException(Res.Exceptions.wkOptionalContentGroupElement);
        }

        /// <summary>
        /// Constructor to initialize an instance from a minimal indirect object.
        /// </summary>
        public OptionalContentGroupElement(Objects.IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(Res.Exceptions.wkOptionalContentGroupElement);
        }

        /// <summary>
        /// Constructor to create a new OptionalContentGroup object in the PDF document of the passed element.
        /// </summary>
        /// <param name="relation">An element relative to which the new content will be created.</param>
        /// <param name="options">The creation options.</param>
        public OptionalContentGroupElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Any option other than Indirect or Direct keeps the indirect setting made by the
            // default constructor.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        /// <summary>
        /// Assigns a non empty atom and its host to this instance.
        /// </summary>
        /// <returns>Returns true on success, false if the atom is of an incompatible type or does not conform.</returns>
        public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
        {
            // Base assignment must succeed first; any atom that is not a dictionary is rejected
            // even when the base accepts it.
            return base.Assign(atom, host) && Atom is Atoms.DictAtom;
        }

        /// <summary>
        /// Creates a new element of the same type with clones of all the contents. The clone will be indirect.
        /// </summary>
        public override object Clone()
        {
            // The Indirect value of this instance is passed on to the clone.
            return Clone<OptionalContentGroupElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Type and Name are the entries a group must have, and Validate reports either one
            // when it is missing.
            entries.AddRange(new string[] { PdfName.Type, PdfName.Name });
        }

        /// <summary>
        /// Get a minimum required PDF version for the entry.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ver = base.GetEntryVersion(entry);
            // A version already known to the base class wins; only entries the base does not know
            // are mapped here.
            if (ver != PDFVersion.None) return ver;
            if (entry == PdfName.Type || entry == PdfName.Name || entry == PdfName.Intent || entry == PdfName.Usage)
                return PDFVersion.PDF10;
            // Entries outside this list fall through with the None version given by the base.
            return ver;
        }

        /// <summary>
        /// Validate this element against a set of rules and constraints defined by the passed validation information.
        /// Validation results are reported to the Validate Started/Finished events.
        /// </summary>
        public override void Validate(Validation validation)
        {
            try
            {
                // When Start returns false nothing is checked, but the finally block still calls
                // Finish for this element.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // Set after the base check so that nested array wrappers can report against this
                // element during the entry checks.
                ValidationContext = validation;

                validation.Start(PdfName.Type);
                var type = EntryType;
                if (type == null) validation.ReportMissingRequiredEntry();
                // A null type skips the switch default, so a missing Type is reported once as
                // missing and not a second time as incorrect.
                switch (type)
                {
                    case PdfName.OCGroupValue: break;
                    default:
                        if (type != null) validation.ReportIncorrectEntryValue(type);
                        break;
                }

                validation.Start(PdfName.Name);
                if (EntryName == null) validation.ReportMissingRequiredEntry();

                validation.Start(PdfName.Intent);
                var intent = EntryIntent;
                // Intent is optional; with no Intent entry nothing is reported.
                if (intent != null)
                {
                    var cnt = intent.Count;
                    try
                    {
                        // The array wrapper takes the context only for the loop, and the finally
                        // clears it even if an item throws.
                        mEntryIntent.ValidationContext = ValidationContext;
                        for (int k = 0; k < cnt; k++)
                        {

                            switch (intent[k])
                            {
                                case PdfName.OCViewValue:
                                case PdfName.OCDesignValue:
                                    break;
                                default:
                                    // Only the View and Design names are accepted; a null item is
                                    // skipped without a report.
                                    if (intent[k] != null) validation.ReportIncorrectEntryValue(intent[k]);
                                    break;
                            }
                        }
                    }
                    finally
                    {
                        mEntryIntent.ValidationContext = null;
                    }
                }

                validation.Start(PdfName.Usage);
                var usage = EntryUsage;
                if (usage != null)
                {
                    // The usage dictionary is validated in the same pass and reports through the
                    // same validation object.
                    usage.Validate(validation);
                }
            }
            catch (Exception x)
            {
                // An exception thrown by any check is reported against this element instead of
                // leaving Validate, and the checks after it are skipped.
                validation.ReportException(this, x);
            }
            finally
            {
                // The context is always cleared and Finish always runs, even after an early return
                // or an exception.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        public override void ClearCache()
        {
            base.ClearCache();
            // The cached wrappers are dropped so the next read builds them again from the current
            // dictionary.
            mEntryIntent = null;
            mEntryUsage = null;
        }
    }
}
