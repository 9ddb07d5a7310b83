/*
 * Wraps a dictionary atom that holds calibrated RGB attributes and exposes its four numeric-array
 * entries through cached AtomicArrayElement fields. Each getter fills its cache field on first
 * read, and each setter replaces it with the element SetAtomicArrayElement returns. ClearCache
 * empties all four fields, so the next reads fetch from the atom again. Validate reports a missing
 * WhitePoint, wrong array lengths (3 for WhitePoint, BlackPoint and Gamma, 9 for Matrix) and
 * WhitePoint or BlackPoint values out of range, attaching the validation context to each cached
 * array while its items are read.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>
	/// CalRGB (17) Color Space Attributes Element.
	/// </summary>
	public class CalRGBColorSpaceAttributesElement : Element {
		#region Constructor
		/// <summary>
		/// The cache fields stay null until their getter first runs or after ClearCache, and
		/// Validate reads them only after calling the matching getter.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryWhitePoint;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryBlackPoint;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryGamma;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryMatrix;
		/// <summary>
		/// Create CalRGB (17) Color Space Attributes Element.
		/// </summary>
		public CalRGBColorSpaceAttributesElement() {
		}
		/// <summary>
		/// Create CalRGB (17) Color Space Attributes Element from the passed Atom.
		/// </summary>
		/// <param name="atom">The atom to create the element from.</param>
		/// <param name="host">The defining PDF document.</param>
		public CalRGBColorSpaceAttributesElement(Atom atom, IndirectObject host)
			: this() {
				// Assign fails for atoms that are not dictionaries, so this constructor throws
				// instead of building an element over another atom kind.
				if (!Assign(atom,host))
					throw new ArgumentException("am.bkj(1512992882)");
		}
		/// <summary>
		/// Create CalRGB (17) Color Space Attributes Element from the passed IndirectObject.
		/// </summary>
		/// <param name="obj">The object to create the element from.</param>
		public CalRGBColorSpaceAttributesElement(IndirectObject obj)
			: this() {
				if (!Assign(obj))
					throw new ArgumentException("am.bkj(1512992830)");
		}
		/// <summary>
		/// Create CalRGB (17) Color Space Attributes Element based on the specificied relation.
		/// </summary>
		/// <param name="relation">The parent element.</param>
		/// <param name="options">Direct or Indirect Create Option.</param>
		public CalRGBColorSpaceAttributesElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
				// With CreationOptions.Default neither branch runs, so Indirect keeps the value
				// the parameterless constructor left.
				if (options == CreationOptions.Indirect)
					Indirect = true;
				if (options == CreationOptions.Direct)
					Indirect = false;
				// Only the relation's Host is used, so the new element is created in the same
				// document as its parent.
				Create(relation.Host);
		}
		public override bool Assign(Atom atom, IndirectObject host) {
			// The && short-circuits, so the dictionary check runs only after base.Assign succeeds,
			// and a non-dictionary atom makes the result false.
			return base.Assign(atom,host) && Atom is DictAtom;
		}
		public override object Clone() {
			return Clone<CalRGBColorSpaceAttributesElement>(this,Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Only the WhitePoint key is required; BlackPoint, Gamma and Matrix may be absent.
			entries.AddRange(new string[]{"am.bkj(1512991701)"});
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.None)
				return v;
			// Each of the four known keys maps to PDF10; any other key returns the None from the
			// base.
			if (entry == "am.bkj(1512991701)")
				v = PDFVersion.PDF10;
			else if (entry == "am.bkj(1512991674)")
				v = PDFVersion.PDF10;
			else if (entry == "am.bkj(1512966041)")
				v = PDFVersion.PDF10;
			else if (entry == "am.bkj(1512977176)")
				v = PDFVersion.PDF10;
			return v;
		}
		public override void Validate(Validation validation) {
			try {
				// A false Start returns at once, but the outer finally still clears the context
				// and calls Finish.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// The context stays set for the checks below and is reset to null in the outer
				// finally, even when an exception is reported.
				ValidationContext = validation;
				validation.Start("am.bkj(1512991701)");
				IList<double> WhitePoint = EntryWhitePoint;
				if (WhitePoint == null)
					validation.ReportMissingRequiredEntry();
				if (WhitePoint != null) {
					int n = WhitePoint.Count;
					if (n != 3)
						validation.ReportIncorrectNumberOfEntries(3,n);
					int i;
					try {
						// The getter call above has filled mEntryWhitePoint, so it is non-null
						// here; its context is removed in the inner finally.
						mEntryWhitePoint.ValidationContext = ValidationContext;
						for(i=0;i<n;i++) {
							double t = WhitePoint[i];
							// White point values must be strictly positive: 0.0 or -1 is reported,
							// 0.95 passes, and each bad item is reported on its own.
							if (t <= 0.0)
								validation.ReportIncorrectEntryValue(t.ToString());
						}
					}
					finally {mEntryWhitePoint.ValidationContext = null;}
				}
				validation.Start("am.bkj(1512991674)");
				IList<double> BlackPoint = EntryBlackPoint;
				if (BlackPoint != null) {
					int n = BlackPoint.Count;
					if (n != 3)
						validation.ReportIncorrectNumberOfEntries(3,n);
					int i;
					try {
						mEntryBlackPoint.ValidationContext = ValidationContext;
						for(i=0;i<n;i++) {
							double t = BlackPoint[i];
							// Black point values may be zero: 0.0 passes, -0.1 is reported.
							if (t < 0.0)
								validation.ReportIncorrectEntryValue(t.ToString());
						}
					}
					finally {mEntryBlackPoint.ValidationContext = null;}
				}
				validation.Start("am.bkj(1512966041)");
				IList<double> Gamma = EntryGamma;
				// An absent Gamma entry is not reported, since it is optional.
				if (Gamma != null) {
					int n = Gamma.Count;
					if (n != 3)
						validation.ReportIncorrectNumberOfEntries(3,n);
					int i;
					try {
						mEntryGamma.ValidationContext = ValidationContext;
						for(i=0;i<n;i++) {
							double t = Gamma[i];
						}
					}
					finally {mEntryGamma.ValidationContext = null;}
				}
				validation.Start("am.bkj(1512977176)");
				IList<double> Matrix = EntryMatrix;
				if (Matrix != null) {
					int n = Matrix.Count;
					// Matrix must hold nine numbers; an array of 6 reports (9, 6), and its items
					// are still read.
					if (n != 9)
						validation.ReportIncorrectNumberOfEntries(9,n);
					int i;
					try {
						mEntryMatrix.ValidationContext = ValidationContext;
						for(i=0;i<n;i++) {
							double t = Matrix[i];
						}
					}
					finally {mEntryMatrix.ValidationContext = null;}
				}
			
			}
			catch (Exception ex) {
				// Any exception thrown during the checks is recorded against this element instead
				// of leaving Validate.
				validation.ReportException(this,ex);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		#region Entries
		/// <summary>
		/// Access to the WhitePoint entry.
		/// </summary>
		public IList<double> EntryWhitePoint {
			get			{
				// The array is fetched from the atom only once, and later reads reuse the cached
				// element.
				if (mEntryWhitePoint == null)
					mEntryWhitePoint = GetAtomicArrayElement<double>("am.bkj(1512991701)",false,AtomicTypes.Numbers);
				return mEntryWhitePoint;
			}
			// Storing the returned element keeps the cache in line with the entry just written.
			set			{mEntryWhitePoint = SetAtomicArrayElement<double>("am.bkj(1512991701)",AtomicTypes.Numbers,mEntryWhitePoint,value);}
		}
		/// <summary>
		/// Access to the BlackPoint entry.
		/// </summary>
		public IList<double> EntryBlackPoint {
			get			{
				if (mEntryBlackPoint == null)
					mEntryBlackPoint = GetAtomicArrayElement<double>("am.bkj(1512991674)",false,AtomicTypes.Numbers);
				return mEntryBlackPoint;
			}
			set			{mEntryBlackPoint = SetAtomicArrayElement<double>("am.bkj(1512991674)",AtomicTypes.Numbers,mEntryBlackPoint,value);}
		}
		/// <summary>
		/// Access to the Gamma entry.
		/// </summary>
		public IList<double> EntryGamma {
			get			{
				if (mEntryGamma == null)
					mEntryGamma = GetAtomicArrayElement<double>("am.bkj(1512966041)",false,AtomicTypes.Numbers);
				return mEntryGamma;
			}
			set			{mEntryGamma = SetAtomicArrayElement<double>("am.bkj(1512966041)",AtomicTypes.Numbers,mEntryGamma,value);}
		}
		/// <summary>
		/// Access to the Matrix entry.
		/// </summary>
		public IList<double> EntryMatrix {
			get			{
				if (mEntryMatrix == null)
					mEntryMatrix = GetAtomicArrayElement<double>("am.bkj(1512977176)",false,AtomicTypes.Numbers);
				return mEntryMatrix;
			}
			set			{mEntryMatrix = SetAtomicArrayElement<double>("am.bkj(1512977176)",AtomicTypes.Numbers,mEntryMatrix,value);}
		}
		public override void ClearCache() {
			base.ClearCache();
			// Nulling the caches makes the next getter calls reread the entries from the atom.
			mEntryWhitePoint = null;
			mEntryBlackPoint = null;
			mEntryGamma = null;
			mEntryMatrix = null;
		}
		#endregion
	}
}
