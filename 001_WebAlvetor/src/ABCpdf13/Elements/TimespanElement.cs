using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>Parameters for a timespan dictionary.</summary>
    /// <since>PDF 1.1</since>
    public class TimespanElement : Element
    {
        #region Livecycle

        /// <summary>
        /// Initializes a new instance of the TimespanElement class.
        /// </summary>
        public TimespanElement() : base()
		{
        }
        /// <summary>
        /// Initializes a new instance of the TimespanElement class from the specified atom/host pair.
        /// </summary>
        /// <param name="atom">The atom that defines the TimespanElement.</param>
        /// <param name="host">The host for the atom.</param>
        /// <exception cref="System.ArgumentException">The parameters do not describe a TimespanElement.</exception>
        public TimespanElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			// The constructor throws when Assign rejects the pair, including for a non-dictionary
			// atom.
			if (!Assign(atom, host))
				throw new ArgumentException(StringTable.Get(1512992882));
		}
		/// <summary>
        /// Initializes a new TimespanElement in an indirect object.
        /// </summary>
        /// <param name="obj">The indirect object to contain the new TimespanElement.</param>
		public TimespanElement(Objects.IndirectObject obj) : this()
		{
			// The constructor throws when Assign rejects the object.
			if (!Assign(obj))
				throw new ArgumentException(StringTable.Get(1512992830));
		}
		/// <summary>
        /// Initializes a new instance of the TimespanElement class with the specified options
        /// </summary>
        /// <param name="relation">The element the new element will share a host with.</param>
        /// <param name="options">Control whether the new element is direct or indirect.</param>
        public TimespanElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// This class sets no indirect default, so Default keeps the base setting.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// Create runs after Indirect is settled.
			Create(relation.Host);
		}

        #endregion

        //--
        public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
        {
            // Only dictionary atoms are accepted, so the constructors throw for anything else.
            return base.Assign(atom, host) && Atom is Atoms.DictAtom;
        }
        public override object Clone()
        {
            return Element.Clone(this, Indirect);
        }

        #region PDF API

        // Return entry names that correspond to any entry in the PDF specification required
        // for this element type, this version or any previous version.
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Two keys are required on top of the base list.
            entries.AddRange(new string[] { StringTable.Get(1512988249), StringTable.Get(1512991402) });
        }

        // Return required PDF version for any available entry.
        /// <include file='Examples2.xml' path='//method[@name="GetEntryVersion"]/*'/>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Base versions take priority; all local keys map to PDF 1.0.
            var ver = base.GetEntryVersion(entry);
            if (ver != PDFVersion.None) return ver;
            if (entry == StringTable.Get(1512978064))
                ver = PDFVersion.PDF10;
            else if (entry == StringTable.Get(1512988249))
                ver = PDFVersion.PDF10;
            else if (entry == StringTable.Get(1512991402))
                ver = PDFVersion.PDF10;
            return ver;
        }

        // Validate this element.
        /// <include file='Examples2.xml' path='//method[@name="Validate"]/*'/>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                this.ValidationContext = validation;
                //--
                validation.Start(StringTable.Get(1512978064));
                var EntryType_ = EntryType;
                // Type is optional; only a present wrong value is reported.
                if (EntryType_ != StringTable.Get(1513012245)) if (EntryType_ != null) validation.ReportIncorrectEntryValue(EntryType_);

                validation.Start(StringTable.Get(1512988249));
                var EntryS_ = EntryS;
                if (EntryS_ == null) validation.ReportMissingRequiredEntry(); // required
                // A null value skips the value check because it was already reported as missing.
                if (EntryS_ != StringTable.Get(1512988249)) if (EntryS_ != null) validation.ReportIncorrectEntryValue(EntryS_);

                validation.Start(StringTable.Get(1512991402));
                var EntryV_ = EntryV;
                // V is required, but no range is checked, so zero or negative values pass.
                if (EntryV_ == null) validation.ReportMissingRequiredEntry(); // required
            }
            catch (Exception ex)
            {
                // Exceptions are reported, not rethrown.
                validation.ReportException(this, ex);
            }
            finally
            {
                // The context is always cleared in finally.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        //--

        /// <value>
        /// The type of PDF object that this dictionary describes; must be Timespan for a timespan dictionary.
        /// </value>
        public string EntryType
        {
            get => GetName(StringTable.Get(1512978064)); // optional
            set => SetName(StringTable.Get(1512978064), value); // optional
        }

        /// <value>
        /// Standard
        /// </value>
        public string EntryS
        {
            get => GetName(StringTable.Get(1512988249)); // required
            set => SetName(StringTable.Get(1512988249), value); // required
        }

        /// <value>
        /// The length of the timespan, in seconds.
        /// </value>
        public double? EntryV
        {
            // Null means absent. The value is read as a real, so integers come back as doubles.
            get => GetReal(StringTable.Get(1512991402)); // required
            set => SetReal(StringTable.Get(1512991402), value); // required
        }
        /// <summary>
        /// This class caches no entries of its own.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
        }

        #endregion
    }
}
