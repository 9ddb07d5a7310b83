/*
 * Treats an element's own array atom as a list of numeric color components, and creates an empty
 * array when built from a related element. Components wraps that same array, so clearing or adding
 * through the list edits the array itself, and GetColor and SetColor copy components between the
 * array and an XColor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements
{

    public class ColorElement : Element
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AtomicArrayElement<double> mComponents;
        public ColorElement() : base()
        {
        }

        public ColorElement(Atom atom, IndirectObject host) : this()
        {
            if (! this.Assign(atom, host))
                throw new ArgumentException(@"Invalid atom.");
        }

        public ColorElement(IndirectObject obj) : this()
        {
            if (! this.Assign(obj))
                throw new ArgumentException(@"Invalid object.");
        }

        public ColorElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if ((options == CreationOptions.Indirect))
                this.Indirect = true;
            if ((options == CreationOptions.Direct))
                this.Indirect = false;
            this.Create(relation.Host);
        }

        protected override void Create(IndirectObject host)
        {
            // A new color starts as an empty array, which Assign then requires.
            this.Assign(atom:  new ArrayAtom(), host:  host);
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            return base.Assign(atom, host) && this.Atom is ArrayAtom;
        }

        public IList<double> Components
        {
            get
            {
                if (this.mComponents == null)
                {
                    // Typing the wrapper as Numbers makes its items read and write as numbers.
                    this.mComponents = new AtomicArrayElement<double>(this.Atom, this.Host);
                    if (this.mComponents != null)
                        this.mComponents.AtomicTypes = AtomicTypes.Numbers;
                }
                return this.mComponents;
            }
            set
            {
                // Reading the getter first builds the wrapper, so the setter has a list to edit.
                if (this.mComponents == null)
                    _ = this.Components;
                if (this.mComponents == null)
                    return;
                // Replaces every item: the array is emptied, then refilled in order, and a null
                // value leaves it empty.
                this.mComponents.Clear();
                if (value != null)
                {
                    foreach (double component in value)
                        this.mComponents.Add(component);
                }
            }
        }
        public XColor GetColor()
        {
            _ = this.Components;
            // The result is a new XColor whose component list is filled from the array; for
            // example, [0.2 0.4 0.6] gives three components in that order.
            XColor color = new XColor();
            color.ColorSpace = ColorOperatorType.ColorSpace;
            color.Components.Clear();
            foreach (double component in this.Components)
                color.Components.Add(component);
            return color;
        }
        public XColor SetColor(XColor color)
        {
            // Only the components are written, and the same XColor is returned.
            this.Components = color.Components;
            return color;
        }

    }

}
