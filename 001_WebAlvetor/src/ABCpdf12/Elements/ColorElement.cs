/*
 * Wraps a PDF array of numbers as a color and converts between it and XColor. Components builds an
 * AtomicArrayElement of numbers over the array atom on first use and caches it. The setter clears
 * that list in place and appends the new values. GetColor copies the components into a new XColor,
 * and SetColor writes an XColor's components back through the Components setter.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Objects;
using mq=WebAlvetor.ABCpdf12.Atoms;
using nm=WebAlvetor.ABCpdf12.Operations;
using om=WebAlvetor.ABCpdf12.Internal;
using my=WebAlvetor.ABCpdf12.Encryption.Core;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Encryption;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Operations;
namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Wrapper for a PDF color element (an array of doubles). You are not expected
    /// to instantiate this class yourself.
    /// </summary>
	public class ColorElement : Element
	{
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private AtomicArrayElement<double> mComponents;
		public ColorElement() {}
        public ColorElement(mq.Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) {
                throw new ArgumentException("Not a valid ABCpdfColor array");
            }
        }
        public ColorElement(IndirectObject obj) : this() { if (!Assign(obj)) {
                throw new ArgumentException("Not a valid ABCpdfColor array");
            }
        }
		public ColorElement(Element relation,
			CreationOptions options = CreationOptions.Default)
			: this()
		{
            if (options == CreationOptions.Indirect) { Indirect = true; }
            if (options == CreationOptions.Direct) { Indirect = false; }
            Create(relation.Host);
		}
		/// <summary>
		/// Create makes a new empty array atom, so a newly created color has no components until
		/// some are added.
		/// </summary>
		protected override void Create(IndirectObject host)
		{
            Assign(new ArrayAtom(), host);
		}
		#region Overrides
		public override bool Assign(mq.Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is mq.ArrayAtom;
		}
        public IList<double> Components
        {
            get
            {
                if (mComponents == null)
                {
                    // The wrapper is built over this element's own array atom and host, rather
                    // than fetched from a dictionary key.
                    mComponents = new AtomicArrayElement<double> (Atom, Host);
                    mComponents.AtomicTypes = AtomicTypes.Numbers;
                }
                return mComponents;
            }
            set
            {
                // Reading Components first makes sure the cached wrapper exists; if it is still
                // null, the assignment is dropped.
                if (mComponents == null)
                {
                    IList<double> val = Components;
                }
                if (mComponents == null)
                {
                    return;
                }
                // Existing items are cleared before the copy, so assigning null empties the list;
                // for example, setting {0.2, 0.4} on a three-value array leaves two values.
                mComponents.Clear();
                if (value != null) { foreach (double n in value) {
                    mComponents.Add(n);
                }
                }
            }
        }
        public XColor GetColor()
        {
            IList<double> vals = Components;
            XColor x = new XColor();
            x.ColorSpace = ColorOperatorType.ColorSpace;
#pragma warning disable 0612
            x.Components.Clear();
            foreach (double n in Components) {
                x.Components.Add(n);
            }
#pragma warning restore 0612
            return x;
        }
        /// <summary>
        /// Only the incoming color's components are stored, not its color space, and the same
        /// XColor instance is returned.
        /// </summary>
        public XColor SetColor(XColor color)
        {
            Components = color.Components;
            return color;
        }
		#endregion
	}
}
