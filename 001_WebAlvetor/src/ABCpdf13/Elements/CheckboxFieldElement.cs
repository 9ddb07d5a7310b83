using System;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// Contains the details of a checkbox form field.
    /// </summary>
    public class CheckboxFieldElement : FieldElement
    {
        /// <summary>
        /// Constructs a new CheckboxFieldElement.
        /// </summary>
        public CheckboxFieldElement() : base() { Indirect = true; }

        /// <summary>
        /// Creates a new CheckboxFieldElement from an existing Atom and IndirectObject host.
        /// </summary>
        /// <param name="atom">Atom to use</param>
        /// <param name="host">IndirectObject containing the Atom</param>
        public CheckboxFieldElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882)); }

        /// <summary>
        /// Creates a new CheckboxFieldElement from an existing IndirectObject.
        /// </summary>
        /// <param name="obj">IndirectObject to use</param>
        public CheckboxFieldElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }

        /// <summary>
        /// Creates a new CheckboxFieldElement from an existing Element.
        /// </summary>
        /// <param name="relation">Existing element to relate the new element to</param>
        /// <param name="options">CreationOption to apply when creating the element</param>
        public CheckboxFieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }

        /// <summary>
        /// Returns a copy of the Element as a new added indirect object.
        /// </summary>
        public override object Clone()
        {
            // Cloning keeps the current Indirect setting of this instance.
            return Clone<CheckboxFieldElement>(this, Indirect);
        }
        override public void ClearCache()
        {
            base.ClearCache();
        }

    }
}
