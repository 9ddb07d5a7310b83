using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// MatrixElement is a wrapper for a Matrix (6 element array ). 
    /// For additional details see <see cref="Element"/>, 
    /// <see cref="StreamElement"/> and the namespace documentation.
    /// </summary>
	public class MatrixElement : Element
	{
        /// <summary>
        /// Used internally.
        /// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] AtomicArrayElement<double> mElements;

        /// <summary>
        /// Constructs new uninitialized instance of MatrixElement. 
        /// For additional details see <see cref="Element"/>, 
        /// <see cref="StreamElement"/> and the namespace documentation.
        /// </summary>
		public MatrixElement() : base() { }

        /// <summary>
        /// Used internally.
        /// For additional details see <see cref="Element"/>, 
        /// <see cref="StreamElement"/> and the namespace documentation.
        /// </summary>
		public MatrixElement(Atom atom, IndirectObject host) : this()
		{
			// Throws when the atom is not an array.
			if (!Assign(atom, host)) throw new System.ArgumentException(am.bkj(1512992882));
		}

        /// <summary>
        /// Used internally.
        /// For additional details see <see cref="Element"/>, 
        /// <see cref="StreamElement"/> and the namespace documentation.
        /// </summary>
		public MatrixElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new System.ArgumentException(am.bkj(1512992830));
		}

        /// <summary>
        /// MatrixElement constructor. 
        /// For additional details see <see cref="Element"/>, 
        /// <see cref="StreamElement"/> and the namespace documentation.
        /// </summary>
		public MatrixElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only the Indirect and Direct options change the flag.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

        /// <summary>
        /// Used internally. This method prepares a new empty Element with a given parent.
        /// For additional details see <see cref="Element"/>, 
        /// <see cref="StreamElement"/> and the namespace documentation.
        /// </summary>
		protected override void Create(IndirectObject host)
		{
			// A new matrix starts as an empty array, so it fails validation until six numbers are
			// added.
			Assign(new ArrayAtom(), host);
		}

		/// <summary>
        /// Used to change the MatrixElement wrapper to refer to a new atom and host. 
        /// For additional details see <see cref="Element"/>, 
        /// <see cref="StreamElement"/> and the namespace documentation.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Unlike the dictionary wrappers, this class accepts only array atoms.
			mElements = null;
			return base.Assign(atom, host) && Atom is ArrayAtom;
		}

		/// <summary>
		/// Perfoms Validation Check - used internally
		/// </summary>
		public override void Validate(Validation validation)
		{
            try 
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;

                validation.Start(am.bkj(1512977176));
                // A missing array or any length other than six is reported; for example, a
                // five-number array reports that six were expected and five were found.
                IList<double> t = Elements;
                if (t == null) validation.ReportMissingRequiredEntry();
                else if (t.Count != 6) validation.ReportIncorrectNumberOfEntries(6, t.Count);
            } 
            catch(Exception ex) 
            {
				validation.ReportException(this, ex);
            } 
            finally 
            {
                ValidationContext = null;
                validation.Finish(this);
            }
		}

        /// <summary>
        /// Used to retrieve or set array elements.
        /// </summary>
       /// <remarks>
       /// Bulk changing the array on retrieval requires
       /// assigning to elements array when changes are complete. 
       /// </remarks>
        public IList<double> Elements
        {
            get
            {
                if (mElements == null) 
                {
                    // The list wraps the array atom directly, so edits write straight through to
                    // the PDF array.
                    mElements = new AtomicArrayElement<double>(Atom, Host);
                    // Restricting the list to numbers keeps non-numeric atoms out of the matrix.
                    if (mElements != null) mElements.AtomicTypes = AtomicTypes.Numbers;
                }
                return mElements;
            }
            set
            {
                if (mElements == null) 
                {
                    // Reading the getter first builds the wrapper, so the setter can then fill it.
                    IList<double> t = Elements;
                }
                if (mElements == null) return;
                // Assignment replaces the whole contents; assigning null leaves an empty array,
                // which validation then reports.
                List<double> copy = value != null ? new List<double>(value) : null;
                mElements.Clear();
                if (copy != null) foreach (double c in copy) mElements.Add(c);
            }
        }



	}
}
