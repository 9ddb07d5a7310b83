using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Encapsulates an Matrix Dictionary.
    /// </summary>
    public class MatrixElement : Element
    {

        #region ## Internal Classes

        #endregion

        #region ## Internal Variables

        /// <summary>
        /// Built on first access and then reused; there is no ClearCache here, so it is never reset
        /// by this class.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private AtomicArrayElement<double> mElements;

        #endregion

        #region ## Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MatrixElement"/> class.
        /// </summary>
        public MatrixElement()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MatrixElement"/> class.
        /// </summary>
        /// <param name="atom">The atom.</param>
        /// <param name="host">The host.</param>
        /// <exception cref="System.ArgumentException"></exception>
        public MatrixElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
                throw new ArgumentException(am.bkj(1512992882));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MatrixElement"/> class.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <exception cref="System.ArgumentException"></exception>
        public MatrixElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MatrixElement"/> class.
        /// </summary>
        /// <param name="relation">The Relation.</param>
        /// <param name="options">Indirectness to use for Element. Default uses the default for the derived type. </param>
        public MatrixElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }

        #endregion

        #region ## Element Members

        /// <summary>
        /// A matrix is an array, not a dictionary, so creation assigns an empty array that Assign
        /// will accept.
        /// </summary>
        protected override void Create(IndirectObject host)
        {
            Assign(new ArrayAtom(), host);
        }

        /// <summary>
        /// Assigns the atom to the element.
        /// </summary>
        /// <param name="atom">The atom to assign.</param>
        /// <param name="host">The host to use.</param>
        /// <returns>True if successful.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            return base.Assign(atom, host) && Atom is ArrayAtom;
        }

        /// <summary>
        /// Checks the validity of the element.
        /// </summary>
        /// <param name="validation">The Validation environment.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512977176));
                var elements = this.Elements;
                // A null array and a wrong length are reported separately; for example a 4-number
                // array reports an expected 6 against 4 found.
                if (elements == null) validation.ReportMissingRequiredEntry(); else if (elements.Count != 6) validation.ReportIncorrectNumberOfEntries(6, elements.Count);
            }
            catch (Exception e)
            {
                validation.ReportException(this, e);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion

        #region ## AtomicArrayElement Methods

        new public IList<double> Elements
        {
            get
            {
                if (mElements == null)
                {
                    // The array wraps this element's own atom, so edits through Elements change
                    // the matrix in place.
                    mElements = new AtomicArrayElement<double>(Atom, Host);
                    if (mElements != null) mElements.AtomicTypes = AtomicTypes.Numbers;
                }
                return mElements;
            }
            set
            {
                // Reading the property forces the wrapper into existence before the contents are
                // replaced.
                if (mElements == null) { var foo = this.Elements; }
                if (mElements == null) return;
                // Assigning replaces the contents instead of the wrapper, so existing references
                // to Elements still see the change; null leaves the array empty.
                mElements.Clear();
                if (value == null) return;
                foreach (var v in value) mElements.Add(v);
            }
        }

        #endregion
    }
}
