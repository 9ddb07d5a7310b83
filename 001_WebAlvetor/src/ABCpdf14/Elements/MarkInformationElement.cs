using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// MarkInformationElement is a wrapper for a Mark Information Dictionary. 
    /// For additional details see ClassElement, 
    /// StructureElement and the namespace documentation.
    /// </summary>
	public class MarkInformationElement : Element
	{
        /// <summary>
        /// Constructs new uninitialized instance of MarkInformationElement .
        /// For additional details see ClassElement, 
        /// StructureElement and the namespace documentation.
        /// </summary>
		public MarkInformationElement() : base() { }

        /// <summary>
        /// Used internally.
        /// For additional details see ClassElement, 
        /// StructureElement and the namespace documentation.
        /// </summary>
		public MarkInformationElement(Atom atom, IndirectObject host) : this()
		{
			// Assign fails when the atom is not a dictionary, so a wrapper is never left holding
			// another kind of object.
			if (!Assign(atom, host)) throw new System.ArgumentException(am.bkj(1512992882));
		}

        /// <summary>
        /// Used internally.
        /// For additional details see ClassElement, 
        /// StructureElement and the namespace documentation.
        /// </summary>
		public MarkInformationElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new System.ArgumentException(am.bkj(1512992830));
		}

        /// <summary>
        /// MarkInformationElement constructor 
        /// For additional details see ClassElement, 
        /// StructureElement and the namespace documentation.
        /// </summary>
		public MarkInformationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only the explicit Indirect and Direct options change the flag; Default keeps
			// whatever the base constructor set.
			if (options == CreationOptions.Indirect) Indirect = true; 
			if (options == CreationOptions.Direct) Indirect = false;
			// The new dictionary is created in the relation's host, so both objects belong to the
			// same document.
			Create(relation.Host);
		}



		/// <summary>
        /// Used to change the MarkInformationElement wrapper to refer to a new atom and host... 
        /// For additional details see ClassElement, 
        /// StructureElement and the namespace documentation.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base assignment runs first; the result is true only when it succeeds and the
			// atom is a dictionary.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

        /// <summary>
        /// Deep copy
        /// </summary>
        public override object Clone()
        {
            return Element.Clone<MarkInformationElement>(this, Indirect);
        }

        /// <summary>
        /// Used internally.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion v = base.GetEntryVersion(entry);
            // Any version the base class already knows about takes precedence over the entries
            // listed here.
            if (v != 0) return v;
            if (entry == am.bkj(1513008388)) v = PDFVersion.PDF10; // "Marked"
            else if (entry == am.bkj(1513009527)) v = PDFVersion.PDF16; // "UserProperties"
            else if (entry == am.bkj(1513008401)) v = PDFVersion.PDF16 | PDFVersion.PDF20Deprecated; // "Suspects"

            // An entry not named here yields zero, which callers can read as unknown.
            return v;
        }

		/// <summary>
		/// Used internally.
		/// </summary>
		public override void Validate(Validation validation)
		{
            try 
            {
                // When Start returns false the element is not checked again, but the finally block
                // still calls Finish.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // The context is set only for the duration of this call and is cleared in finally,
                // even when an exception occurs.
                ValidationContext = validation;

                validation.Start(am.bkj(1513008388));
                {
                    // Reading each entry is enough to check it, because a value of the wrong type
                    // surfaces through the getter.
                    bool? t = EntryMarked;
                }
                validation.Start(am.bkj(1513009527));
                {
                    bool? t = EntryUserProperties;
                }
                validation.Start(am.bkj(1513008401));
                {
                    bool? t = EntrySuspects;
                }
            } 
            catch(Exception ex) 
            {
				// Exceptions are reported against this element rather than rethrown, so validation
				// of the rest of the document continues.
				validation.ReportException(this, ex);
            } 
            finally 
            {
                ValidationContext = null;
                validation.Finish(this);
            }
		}

        /// <summary>
        /// (Optional; PDF 1.0) A flag indicating whether the document conforms to Tagged PDF conventions
        /// </summary>
        public bool? EntryMarked
        {
            get
            {
                return GetBool(am.bkj(1513008388));
            }
            set
            {
                SetBool(am.bkj(1513008388), value);
            }
        }

        /// <summary>
        /// (Optional; PDF 1.6) A flag indicating whether the document contains structure elements that store user properties
        /// </summary>
        public bool? EntryUserProperties
        {
            get
            {
                return GetBool(am.bkj(1513009527));
            }
            set
            {
                SetBool(am.bkj(1513009527), value);
            }
        }

        /// <summary>
        /// (Optional; PDF 1.6; deprecated in PDF 2.0) A flag indicating whether the document contains suspect tagged content
        /// </summary>
        public bool? EntrySuspects
        {
            get
            {
                return GetBool(am.bkj(1513008401));
            }
            set
            {
                SetBool(am.bkj(1513008401), value);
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
