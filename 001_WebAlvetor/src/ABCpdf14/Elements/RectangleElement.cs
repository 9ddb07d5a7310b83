/*
 * Wraps a PDF array as a rectangle of four numbers ordered left, bottom, right, top. Elements
 * exposes the array as a cached list of doubles, and GetRect and SetRect convert between that list
 * and an XRect. Validate reports any count other than four.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Elements {

	/// <summary>
	///		General rectangle that is expected to be made up of 4 numbers.
	/// </summary>
	public class RectangleElement : Element {

		#region Fields
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private AtomicArrayElement<double> mElements;
		#endregion

		public RectangleElement() {}

		public RectangleElement(Atoms.Atom atom, Objects.IndirectObject host) : this() {
			if (!Assign(atom, host)) {
				throw new System.ArgumentException(am.bkj(1512992882));
			}
		}

		public RectangleElement(Objects.IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new System.ArgumentException(am.bkj(1512992830));
			}
		}

		public RectangleElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == (CreationOptions.Indirect)) Indirect = true;
			if (options == (CreationOptions.Direct)) Indirect = false;
			Create(relation.Host);
		}

		#region Methods
		/// <summary>
		/// A newly created rectangle is an empty array, so it fails the count check in Validate
		/// until SetRect or Elements fills it.
		/// </summary>
		override protected void Create(Objects.IndirectObject host) {
			Assign(new Atoms.ArrayAtom(), host);
		}

		override public bool Assign(Atoms.Atom atom, Objects.IndirectObject host) {
			return base.Assign(atom, host) && (Atom is Atoms.ArrayAtom);
		}

		/// <summary>
		///		Check document and warn if alterations are required for PDF compliance.
		/// </summary>
		#pragma warning disable 197
		override public void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1512994341));
				// For example, a three-number array is reported through
				// ReportIncorrectNumberOfEntries(4, 3).
				IList<double> allElements = Elements;
				if (allElements == null) {
					validation.ReportMissingRequiredEntry();
				} else if (allElements.Count != 4) {
					validation.ReportIncorrectNumberOfEntries(4, allElements.Count);
				}
				return;
			} catch (System.Exception ex) {
				validation.ReportException(this, ex); return;
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#pragma warning restore 197
		#endregion

		#region Entries
		/// <summary>
		///		Direct access to the individual array elements.
		/// </summary>
		public IList<double> Elements {
			get {
				if (mElements == null) {
					// The wrapper sits on this element's own array atom, is typed to numbers and
					// is kept until ClearCache.
					mElements = new AtomicArrayElement<double>(Atom, Host);
					if (mElements != null) mElements.AtomicTypes = AtomicTypes.Numbers;
				}
				return mElements;
			}
			set {
				if (mElements == null) { var temp = Elements; }
				if (mElements == null) return;
				// The input is copied before Clear, so assigning the list to itself, as in
				// r.Elements = r.Elements, keeps its numbers instead of emptying them; null just
				// empties the array.
				List<double> copy = value != null ? new List<double>(value) : null;
				mElements.Clear();
				if (copy != null) {
					foreach (double d in copy) mElements.Add(d);
				}
			}
		}

		/// <summary>
		///		Rectangle represented by the object's data.
		/// </summary>
		public XRect GetRect() {
			IList<double> values = Elements;
			// No count check is made here, and at least four numbers are expected: for example, [0
			// 0 612 792] gives Left 0, Bottom 0, Right 612, Top 792.
			return new XRect { Left = values[0], Bottom = values[1], Right = values[2], Top = values[3] };
		}
		/// <summary>
		///		Rectangle to be written to the object's data.
		/// </summary>
		public XRect SetRect(XRect rect) {
			IList<double> allElements = Elements;
			// Replaces all existing numbers, writing them in the same order GetRect reads, and
			// returns the given rect unchanged.
			allElements.Clear();
			allElements.Add(rect.Left);
			allElements.Add(rect.Bottom);
			allElements.Add(rect.Right);
			allElements.Add(rect.Top);
			return rect;
		}
		#endregion

		#region Caching
		override public void ClearCache() {
			base.ClearCache();
			mElements = null;
		}
		#endregion
	}
}
