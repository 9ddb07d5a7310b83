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
	/// CalGray (16) Color Space Attributes Element.
	/// </summary>
	public class CalGrayColorSpaceAttributesElement : Element {
		#region Constructor
		/// <summary>
		/// Cached wrapper for the WhitePoint array, built on first read; ClearCache drops it so the
		/// next read goes back to the dictionary.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryWhitePoint;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryBlackPoint;
		/// <summary>
		/// Create CalGray (16) Color Space Attributes Element.
		/// </summary>
		public CalGrayColorSpaceAttributesElement() {
		}
		/// <summary>
		/// Create CalGray (16) Color Space Attributes Element from the passed Atom.
		/// </summary>
		/// <param name="atom">The atom to create the element from.</param>
		/// <param name="host">The defining PDF document.</param>
		public CalGrayColorSpaceAttributesElement(Atom atom, IndirectObject host)
			: this() {
				// A failed Assign, either from the base or because the atom is not a dictionary,
				// stops construction instead of leaving a half-bound element.
				if (!Assign(atom,host))
					throw new ArgumentException("am.bkj(1512992882)");
		}
		/// <summary>
		/// Create CalGray (16) Color Space Attributes Element from the passed IndirectObject.
		/// </summary>
		/// <param name="obj">The object to create the element from.</param>
		public CalGrayColorSpaceAttributesElement(IndirectObject obj)
			: this() {
				if (!Assign(obj))
					throw new ArgumentException("am.bkj(1512992830)");
		}
		/// <summary>
		/// Create CalGray (16) Color Space Attributes Element based on the specificied relation.
		/// </summary>
		/// <param name="relation">The parent element.</param>
		/// <param name="options">Direct or Indirect Create Option.</param>
		public CalGrayColorSpaceAttributesElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
				// Default leaves Indirect as the base set it; only an explicit option overrides
				// it.
				if (options == CreationOptions.Indirect)
					Indirect = true;
				if (options == CreationOptions.Direct)
					Indirect = false;
				Create(relation.Host);
		}
		public override bool Assign(Atom atom, IndirectObject host) {
			// The attributes must be a dictionary; any other atom kind makes Assign fail even if
			// the base accepts it.
			return base.Assign(atom,host) && Atom is DictAtom;
		}
		public override object Clone() {
			return Clone<CalGrayColorSpaceAttributesElement>(this,Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{"am.bkj(1512991701)"});
		}
		/// <summary>
		/// The base decides first and only entries it reports as Any fall through here; unknown
		/// keys stay Any.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.None)
				return v;
			if (entry == "am.bkj(1512991701)")
				v = PDFVersion.PDF10;
			else if (entry == "am.bkj(1512991674)")
				v = PDFVersion.PDF10;
			else if (entry == "am.bkj(1512966041)")
				v = PDFVersion.PDF10;
			return v;
		}
		public override void Validate(Validation validation) {
			try {
				// A false Start means this element is not to be checked now, so validation stops
				// before touching any entry.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("am.bkj(1512991701)");
				IList<double> WhitePoint = EntryWhitePoint;
				if (WhitePoint == null)
					validation.ReportMissingRequiredEntry();
				// WhitePoint needs exactly three numbers and each must be strictly positive, so
				// zero is reported as well as negatives.
				if (WhitePoint != null) {
					int n = WhitePoint.Count;
					if (n != 3)
						validation.ReportIncorrectNumberOfEntries(3,n);
					int i;
					try {
						// The array wrapper shares the context only while its items are read, and
						// the finally clears it even if reading throws.
						mEntryWhitePoint.ValidationContext = ValidationContext;
						for(i=0;i<n;i++) {
							double t = WhitePoint[i];
							if (t <= 0.0)
								validation.ReportIncorrectEntryValue(t.ToString());
						}
					}
					finally {mEntryWhitePoint.ValidationContext = null;}
				}
				validation.Start("am.bkj(1512991674)");
				IList<double> BlackPoint = EntryBlackPoint;
				// BlackPoint is optional; when present it needs three numbers, and zero is allowed
				// because only negatives are reported.
				if (BlackPoint != null) {
					int n = BlackPoint.Count;
					if (n != 3)
						validation.ReportIncorrectNumberOfEntries(3,n);
					int i;
					try {
						mEntryBlackPoint.ValidationContext = ValidationContext;
						for(i=0;i<n;i++) {
							double t = BlackPoint[i];
							if (t < 0.0)
								validation.ReportIncorrectEntryValue(t.ToString());
						}
					}
					finally {mEntryBlackPoint.ValidationContext = null;}
				}
				validation.Start("am.bkj(1512966041)");
				double? Gamma = EntryGamma;
				// Gamma is optional; a null value is skipped, and any value of zero or less is
				// reported.
				if (Gamma <= 0.0 & Gamma != null)
					validation.ReportIncorrectEntryValue(Gamma.ToString());
			
			}
			catch (Exception ex) {
				// An exception is recorded in the report, not rethrown, so one bad entry does not
				// end validation of the document.
				validation.ReportException(this,ex);
			}
			finally {
				// The context is cleared and Finish runs on every path, including the early return
				// when Start declines.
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
				if (mEntryWhitePoint == null)
					mEntryWhitePoint = GetAtomicArrayElement<double>("am.bkj(1512991701)",false,AtomicTypes.Numbers);
				return mEntryWhitePoint;
			}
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
		public double? EntryGamma {
			get			{return GetReal("am.bkj(1512966041)");}
			set			{SetReal("am.bkj(1512966041)",value);}
		}
		/// <summary>
		/// Drops the cached array wrappers so they are rebuilt from the current dictionary; Gamma
		/// is read directly each time and needs no reset.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			mEntryWhitePoint = null;
			mEntryBlackPoint = null;
		}
		#endregion
	}
}
