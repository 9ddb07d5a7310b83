/*
 * Wraps a PDF array of four numbers, stored in the order left, bottom, right, top. Elements wraps
 * the same array atom as a numeric list and caches it. GetRect and SetRect read and write the
 * rectangle through that list. Validate reports a count other than four.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Resources;

namespace WebAlvetor.ABCpdf11.Elements {
	public class RectangleElement	: Element {
		#region Creation/Destruction
		public RectangleElement():base(){}
		public RectangleElement(Atom atom, IndirectObject host):this(){
			if(!Assign(atom,host))throw new ArgumentException(am.bkj(1512992882));
		}
		public RectangleElement(IndirectObject obj):this(){
			if(!Assign(obj))throw new ArgumentException(am.bkj(1512992830));
		}
		public RectangleElement(Element relation, CreationOptions options = CreationOptions.Default):this() {
			if(options == CreationOptions.Indirect) Indirect = true;
			if(options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion
		#region Overrides
		/// <summary>
		/// A new rectangle starts as an empty array, so it fails the four-entry check until SetRect
		/// or Elements fills it.
		/// </summary>
		protected override void Create(IndirectObject host) {
			Assign(new ArrayAtom(),host);
		}
		public override bool Assign(Atom atom, IndirectObject host) {
			// Non-array atoms are refused, which makes the atom constructors throw.
			return base.Assign(atom,host)&&(Atom is ArrayAtom);
		}
		public override void Validate(Validation validation) {
			try {
				if(!validation.Start(this))return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1512994341));
				IList<double> array = Elements; if(array==null)validation.ReportMissingRequiredEntry();
				else if(array.Count!=4)validation.ReportIncorrectNumberOfEntries(4,array.Count);
			}
			catch(Exception e) {validation.ReportException(this,e);}
			finally {ValidationContext = null; validation.Finish(this);}
		}
		#endregion
		#region Elements
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private AtomicArrayElement<double> mElements;
		public IList<double> Elements {
			get {
				if(mElements==null) {
					mElements = new AtomicArrayElement<double>(Atom,Host);
					if(mElements!=null)mElements.AtomicTypes = AtomicTypes.Numbers;
				}
				return mElements;
			}
			set {
				// Going through the getter creates the wrapper if it is not cached yet.
				if(mElements==null)mElements = (AtomicArrayElement<double>)this.Elements;
				if(mElements==null)return;
				// The old numbers are cleared first, so a null value leaves an empty array.
				mElements.Clear();
				if(value!=null)foreach(double point in value)mElements.Add(point);
			}
		}
		#endregion
		#region Rect
		public XRect GetRect() {
			IList<double> array = Elements;
			// There is no count check here. An array of 0 0 612 792 gives Left 0, Bottom 0, Right
			// 612 and Top 792.
			return new XRect() {Left = array[0], Bottom = array[1], Right = array[2], Top = array[3]};
		}

		public XRect SetRect(XRect rect) {
			IList<double> array = Elements;
			// Replaces the array with the four numbers; the same rect is returned for chaining.
			array.Clear(); array.Add(rect.Left); array.Add(rect.Bottom); array.Add(rect.Right); array.Add(rect.Top);
			return rect;
		}
		#endregion
	}
}
