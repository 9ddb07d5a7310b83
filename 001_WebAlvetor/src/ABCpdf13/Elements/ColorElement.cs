using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>Class implementing a generic array of color component values. It can be converted to and from XColor as necessary.</summary>
    public class ColorElement : Element
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ColorElement()
        {
        }

        /// <summary>
        /// Constructor. Creates an ColorElement with the specified atom and host.
        /// </summary>
        /// <param name="atom">The atom representing, or containing, this element</param>
        /// <param name="host">The host document that this element belongs to</param>
        /// <remarks>
        /// Atom and host must be such that the created element can access its parent, if it has one.
        /// </remarks>
        public ColorElement(Atoms.Atom atom, Objects.IndirectObject host)
            : this()
        {
            if (!Assign(atom, host))
                throw new System.ArgumentException(am.bkj(1512992882));
        }

        /// <summary>
        /// Constructor. Creates an ColorElement from the specified indirect object.
        /// </summary>
        /// <param name="obj">An indirect object from which to create the element</param>
        public ColorElement(Objects.IndirectObject obj)
            : this()
        {
            if (!Assign(obj))
                throw new System.ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Constructor. Creates an ColorElement with the specified relation element, optionally being indirect.
        /// </summary>
        /// <param name="relation">A relation element; it can be any element deriving from WebAlvetor.ABCpdf13.Elements.Element but is commonly a WebAlvetor.ABCpdf13.Elements.SpecialElement.</param>
        /// <param name="options">Creation options, if this is WebAlvetor.ABCpdf13.Elements.CreationOptions.Indirect the created element is indirect.</param>
        public ColorElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            if (options == Elements.CreationOptions.Indirect)
                Indirect = true;
            if (options == Elements.CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        /// <summary>Create a new element. Called by implementing class's constructor.</summary>
        /// <param name="host">The pdf object (file) to which this element belongs</param>
        protected override void Create(Objects.IndirectObject host)
        {
            // A new array atom is used because Assign accepts only arrays for this element.
            Assign(new Atoms.ArrayAtom(), host);
        }

        /// <summary>Assign a ColorElement to the implementing object. Called by implementing class's constructor.</summary>
        /// <param name="atom">The pdf atom (could be a pdf array (ArrayAtom) or reference to an array (RefAtom))</param>
        /// <param name="host">The pdf object (file) to which this element belongs</param>
        public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
        {
            // Only an array atom is accepted once the base Assign succeeds.
            return base.Assign(atom, host) && Atom is Atoms.ArrayAtom;
        }

        /// <summary>The color's component values</summary>
        public IList<double> Components
        {
            get {
                if (mComponents == null)
                {
                    // The wrapper covers this element's own array atom, not an entry looked up by
                    // key.
                    mComponents = new AtomicArrayElement<double>(Atom, Host);
                    if (mComponents!=null)
                        mComponents.AtomicTypes = AtomicTypes.Numbers;
                }
                return mComponents;
            }
            set
            {
                if (mComponents == null)
                    _ = this.Components;
                if (mComponents == null)
                    return;
                // Existing values are cleared first. A null value therefore leaves an empty array
                // rather than removing it.
                mComponents.Clear();
                if (value != null)
                    foreach (double n1 in value)
                        mComponents.Add(n1);
            }
        }
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private AtomicArrayElement<double> mComponents;

        /// <summary>Method to create a XColor from the element.</summary>
        public XColor GetColor()
        {                      
            IList<double> is2 = Components;
            XColor color = new XColor();
            color.ColorSpace = ColorOperatorType.ColorSpace;
            color.Components.Clear();
            // Values are copied one by one, so later edits to the XColor do not touch this array.
            foreach (double n3 in Components)
                color.Components.Add(n3);
            return color;
        }

        /// <summary>Method to set the element based on an XColor. It is already assumed that the color space being referred to is correct.</summary>
        public XColor SetColor(XColor color)
        {
            // Only the component values are stored. The color's space is not written to this
            // element.
            Components = color.Components;
            return color;
        }
    }
}
