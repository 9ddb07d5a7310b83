using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// MeasureElement is a wrapper for a Measure Dictionary (PDF 1.6). 
    /// For additional details see ClassElement, 
    /// StructureElement and the namespace documentation.
    /// </summary>
	public class MeasureElement : Element
	{
        /// <summary>
        /// Constructs new uninitialized instance of MeasureElement .
        /// For additional details see ClassElement, 
        /// StructureElement and the namespace documentation.
        /// </summary>
		public MeasureElement() : base() { }

        /// <summary>
        /// Used internally.
        /// For additional details see ClassElement, 
        /// StructureElement and the namespace documentation.
        /// </summary>
		public MeasureElement(Atom atom, IndirectObject host) : this()
		{
			// Throws when the atom is not a dictionary.
			if (!Assign(atom, host)) throw new System.ArgumentException(am.bkj(1512992882));
		}

        /// <summary>
        /// Used internally.
        /// For additional details see ClassElement, 
        /// StructureElement and the namespace documentation.
        /// </summary>
		public MeasureElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new System.ArgumentException(am.bkj(1512992830));
		}

        /// <summary>
        /// MeasureElement constructor 
        /// For additional details see ClassElement, 
        /// StructureElement and the namespace documentation.
        /// </summary>
		public MeasureElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only the Indirect and Direct options change the flag.
			if (options == CreationOptions.Indirect) Indirect = true; 
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
        /// Used to change the MeasureElement wrapper to refer to a new atom and host... 
        /// For additional details see ClassElement, 
        /// StructureElement and the namespace documentation.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Only dictionary atoms are accepted.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

        /// <summary>
        /// Deep copy
        /// </summary>
        public override object Clone()
        {
            return Element.Clone<MeasureElement>(this, Indirect);
        }

        /// <summary>
        /// Used internally.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != 0) return v;
            // Both entries are listed as PDF 1.0 here, although the class itself wraps a PDF 1.6
            // dictionary.
            if (entry == am.bkj(1512978064)) v = PDFVersion.PDF10; // "Type"
            else if (entry == am.bkj(1512964490)) v = PDFVersion.PDF10; // "Subtype"

            return v;
        }

		/// <summary>
		/// Used internally.
		/// </summary>
		public override void Validate(Validation validation)
		{
            try 
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;

                validation.Start(am.bkj(1512978064));
                // Type is optional, so only a value that is present is checked, and it must equal
                // Measure.
                string t = EntryType;
                if (!(false
                    || t == am.bkj(1513008052) // Measure
                    ) && t != null) validation.ReportIncorrectEntryValue(t);
                validation.Start(am.bkj(1512964490));
                // Subtype is also optional; when present it must be RL or GEO.
                string st = EntrySubtype;
                if (!(false
                    || st == am.bkj(1513010065) // RL
                    || st == am.bkj(1512998134) // GEO
                    ) && st != null) validation.ReportIncorrectEntryValue(st);
            } 
            catch(Exception ex) 
            {
				// Exceptions are reported rather than rethrown, and Finish still runs in the
				// finally block.
				validation.ReportException(this, ex);
            } 
            finally 
            {
                ValidationContext = null;
                validation.Finish(this);
            }
		}

        /// <summary>
        /// (Optional) The type of PDF object that this dictionary describes; if present, must be Measure for a measure dictionary.
        /// </summary>
        public string EntryType
        {
            get
            {
                return GetName(am.bkj(1512978064));
            }
            set
            {
                SetName(am.bkj(1512978064), value);
            }
        }

        /// <summary>
        /// (Optional) The subtype of measure dictionary that specifies the measurement system. 
        /// </summary>
        public string EntrySubtype
        {
            get
            {
                return GetName(am.bkj(1512964490));
            }
            set
            {
                SetName(am.bkj(1512964490), value);
            }
        }

        /// <summary>
        /// Used internally.
        /// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
