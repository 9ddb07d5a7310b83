/*
 * Treats a PDF array of four numbers as a rectangle, ordered left, bottom, right, top. Assign
 * accepts only array atoms, and Create starts from an empty array, so an element made from a
 * relation holds no numbers until Elements or SetRect fills it. Elements wraps the same atom as a
 * numeric list cached in mElements. GetRect and SetRect convert between that list and XRect, and
 * Validate reports any count other than four.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class RectangleElement : Element
	{
		#region 'Constructors'
		public RectangleElement()
			: base()
		{
		}
		public RectangleElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(ABCpdf13.Internal.Metadata.g(ArgMsgs.UnableToAssignAtoms));
		}
		public RectangleElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(ABCpdf13.Internal.Metadata.g(ArgMsgs.UnableToAssignObject));
		}
		public RectangleElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			else if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		protected override void Create(IndirectObject host)
		{
			// The new array is empty, so Validate reports zero entries until four numbers are
			// added.
			Assign(new ArrayAtom(), host);
		}
		#endregion

		#region 'object'
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// An atom the base accepts is still rejected here unless it is an array.
			return
				base.Assign(atom, host) &&
				Atom is ArrayAtom;
		}

		#endregion
		#region 'Element'
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				#region 'object'
				validation.Start("object");
				IList<double> elems = Elements;
				if (elems == null)
					validation.ReportMissingRequiredEntry();
				else if(elems.Count != 4)
					validation.ReportIncorrectNumberOfEntries(4, elems.Count);
				#endregion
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
		#region 'dictionary'
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private AtomicArrayElement<double> mElements = null;
		public IList<double> Elements
		{
			get
			{
				if (mElements == null)
				{
					// The list wraps this element's own Atom and Host and is limited to number
					// atoms.
					mElements = new AtomicArrayElement<double>(Atom, Host);
					if(mElements != null)
						mElements.AtomicTypes = AtomicTypes.Numbers;
				}
				return mElements;
			}
			set
			{
				// The getter builds the list if none exists yet; the setter then clears it and
				// copies value in order, so a null value leaves an empty array.
				if (mElements == null)
					mElements = this.Elements as AtomicArrayElement<double>;
				if (mElements == null)
					return;
				mElements.Clear();
				if (value != null)
					foreach (double v in value)
						mElements.Add(v);
			}
		}
		public XRect GetRect()
		{
			IList<double> elems = Elements;
			// Reads positions 0 to 3 without a count check, so it relies on the four-entry layout
			// that Validate checks.
			return new XRect { Left = elems[0], Bottom = elems[1], Right = elems[2], Top = elems[3] };
		}
		public XRect SetRect(XRect rect)
		{
			IList<double> elems = Elements;
			// Clearing first leaves exactly four numbers whatever the array held before; the same
			// rect is returned to the caller.
			elems.Clear();
			elems.Add(rect.Left);
			elems.Add(rect.Bottom);
			elems.Add(rect.Right);
			elems.Add(rect.Top);
			return rect;
		}
		#endregion
	}
}
