using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Operations;

namespace WebAlvetor.ABCpdf13.Elements
{
    // Entries in an annotation dictionary PDF 1.0
    // Text annotation
    /// <since>PDF 1.0</since>
    public class TextAnnotationElement : MarkupAnnotationElement
    {
        /// <summary>
        /// Initializes a new instance of the TextAnnotationElement class.
        /// </summary>
        public TextAnnotationElement()
        {
            // Text annotations default to indirect objects; the constructors that take an atom or
            // an indirect object keep that default and let Assign decide.
            Indirect = true;
        }
        /// <summary>
        /// Initializes a new instance of the TextAnnotationElement class from the specified atom/host pair.
        /// </summary>
        /// <param name="atom">The atom that defines the TextAnnotationElement.</param>
        /// <param name="host">The host for the atom.</param>
        /// <exception cref="System.ArgumentException">The parameters do not describe a TextAnnotationElement.</exception>
        public TextAnnotationElement(Atoms.Atom atom, Objects.IndirectObject host)
            : this()
        {
            // Assign returns false when the atom/host pair cannot back this element; the
            // constructor throws rather than leave a half-built wrapper.
            if (!Assign(atom, host))
                throw new System.ArgumentException(StringTable.Get(1512992882));
        }

        /// <summary>
        /// Initializes a new TextAnnotationElement with an indirect object.
        /// </summary>
        /// <param name="obj">The indirect object containing a TextAnnotationElement.</param>
        /// <exception cref="System.ArgumentException">The parameters do not describe a TextAnnotationElement.</exception>
        public TextAnnotationElement(Objects.IndirectObject obj)
            : this()
        {
            // Same rule as the atom/host constructor: an object that Assign rejects throws
            // ArgumentException instead of yielding an empty element.
            if (!Assign(obj))
                throw new System.ArgumentException(StringTable.Get(1512992830));
        }

        /// <summary>
        /// Initializes a new instance of the TextAnnotationElement class with the specified options
        /// </summary>
        /// <param name="relation">The element the new element will share a host with.</param>
        /// <param name="options">Control whether the new element is direct or indirect.</param>
        public TextAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // CreationOptions.Default matches neither branch, so the indirect default from the
            // parameterless constructor stays in force.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            // Create runs only after Indirect is settled, so the new dictionary is made in the
            // right form and placed in the relation's host.
            Create(relation.Host);
        }

        /// <include file='Examples2.xml' path='//method[@name="Clone"]/*'/>
        public override object Clone() => Element.Clone(this, Indirect);

        // Return entry names that correspond to any entry in the PDF specification required
        // for this element type, this version or any previous version.
        internal override void GetRequiredEntries(List<string> entries)
        {
            // The base list comes first; this type appends its own required keys, and a key
            // the base already lists appears twice. StateModel is required only when State is
            // present.
            base.GetRequiredEntries(entries);
            entries.Add(StringTable.Get(1512964490));
            if (EntryState != null)
                entries.Add(StringTable.Get(1513015872));
        }

        // Return required PDF version for any available entry.
        /// <include file='Examples2.xml' path='//method[@name="GetEntryVersion"]/*'/>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A version known to the base class wins; the local table is consulted only for keys
            // the base reports as None.
            var ver = base.GetEntryVersion(entry);
            if (ver != PDFVersion.None) return ver;
            if (entry == StringTable.Get(1512964490))
                ver = PDFVersion.PDF10;
            else if (entry == StringTable.Get(1513005899))
                ver = PDFVersion.PDF10;
            else if (entry == StringTable.Get(1512998614))
                ver = PDFVersion.PDF10;
            else if (entry == StringTable.Get(1513020789))
                ver = PDFVersion.PDF15;
            else if (entry == StringTable.Get(1513015872))
                ver = PDFVersion.PDF15;
            else if (entry == StringTable.Get(1512991598))
                ver = PDFVersion.PDF16;
            // Keys in neither table come back as PDFVersion.None.
            return ver;
        }

        // Validate this element.
        /// <include file='Examples2.xml' path='//method[@name="Validate"]/*'/>
        public override void Validate(Validation validation)
        {
            try
            {
                // Start returns false when this element should not be checked this time, and the
                // early return skips all entry checks. The finally block still runs Finish.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                // Entry getters use ValidationContext while it is set, so it is assigned after
                // base.Validate and cleared in finally.
                this.ValidationContext = validation;
                //--
                validation.Start(StringTable.Get(1512964490));
                var EntrySubtype_ = EntrySubtype;
                if (EntrySubtype_ == null) validation.ReportMissingRequiredEntry(); // required
                // A missing subtype has already been reported as missing, so the null test stops a
                // second report for the same entry. Any other value than the one expected is
                // reported as incorrect.
                if (EntrySubtype_ != StringTable.Get(1512980017)) if (EntrySubtype_ != null) validation.ReportIncorrectEntryValue(EntrySubtype_);
                //--
                validation.Start(StringTable.Get(1513005899));
                // These entries are optional and have no value rules; reading each one under its
                // own Start makes a read failure surface against that entry.
                var EntryOpen_ = EntryOpen;
                //--
                validation.Start(StringTable.Get(1512998614));
                var EntryName_ = EntryName;
                //--
                validation.Start(StringTable.Get(1513020789));
                var EntryState_ = EntryState;
                //--
                validation.Start(StringTable.Get(1513015872));
                var EntryStateModel_ = EntryStateModel;
                //--
                validation.Start(StringTable.Get(1512991598));
                var EntryIT_ = EntryIT;
            }
            catch (Exception ex)
            {
                // An exception from any getter is reported against this element instead of being
                // thrown, so one bad entry does not stop validation of the whole document.
                validation.ReportException(this, ex);
            }
            finally
            {
                // The context is cleared even after an exception, so later getter calls are not
                // tied to a finished validation.
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        //--

        /// <value>
        /// A boolean indicating whether annotation should be initially displayed in an open state.
        /// </value>
        public bool? EntryOpen
        {
            // Null means the entry is absent; setting null goes through SetBool with null, so
            // absence can be written back.
            get => GetBool(StringTable.Get(1513005899)); // optional
            set => SetBool(StringTable.Get(1513005899), value); // optional
        }

        /// <value>
        /// A string indicating the name of the icon that should be used in displaying the
        /// annotation, one of Comment, Key, Note, Help, NewParagraph, Paragraph or Insert.
        /// </value>
        /// <since>Entry dates back to at least PDF 1.0</since>
        public string EntryName
        {
            // Icon names are read as PDF names, not strings. Values outside the documented list
            // are not rejected here or in Validate.
            get => GetName(StringTable.Get(1512998614)); // optional
            set => SetName(StringTable.Get(1512998614), value); // optional
        }

        /// <value>
        /// A string indicating the state of the annotation.
        /// </value>
        /// <since>PDF 1.5</since>
        public string EntryState
        {
            // State and StateModel are read as strings, while Name and IT are read as names.
            get => GetString(StringTable.Get(1513020789)); // optional
            set => SetString(StringTable.Get(1513020789), value); // optional
        }

        /// <value>
        /// A string indicating the state model corresponding to the state specified by the State
        /// key; one of Marked or Review.
        /// </value>
        public string EntryStateModel
        {
            get => GetString(StringTable.Get(1513015872)); // optional
            set => SetString(StringTable.Get(1513015872), value); // optional
        }

        /// <value>
        /// A name describing the intent of the annotation.
        /// </value>
        /// <since>PDF 1.6</since>
        public override string EntryIT
        {
            // This overrides the markup base property with the same key. Its PDF 1.6 version comes
            // from this class's GetEntryVersion only when the base reports None.
            get => GetName(StringTable.Get(1512991598)); // optional
            set => SetName(StringTable.Get(1512991598), value); // optional
        }

        /// <summary>
        /// This class caches no entries of its own, so only the base cache needs clearing.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
        }
    }
}
