/*
 * Wraps the attributes dictionary of a calibrated RGB colour space, exposing four number arrays
 * through lazily cached wrappers. Constructors bind the element to an atom or object, or create a
 * new one under a relation's host, and throw ArgumentException when binding fails, including for
 * any atom that is not a dictionary. Validate checks the keys in a fixed order, reporting a
 * missing white point, arrays of the wrong length and white or black point values out of range.
 * Each wrapper receives the shared validation context only while its values are read. ClearCache
 * discards all four wrappers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operators;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// CalRGBColorSpaceAttributesElement can be thought of as the /ColorSpace element's /CalRGB sub-element
	/// </summary>
	public class CalRGBColorSpaceAttributesElement : Element
	{
		/***********************************************************************************************/
		#region Constructors & Overrides

		/// <seealso cref="T:WebAlvetor.ABCpdf11.Elements.CalRGBColorSpaceAttributesElement" />
		public CalRGBColorSpaceAttributesElement()
			: base() { }

		/// <summary>
		/// Create element from an atom.
		/// </summary>
		/// <param name="atom"></param>
		/// <param name="host"></param>
		/// <exception cref="ArgumentException"></exception>
		public CalRGBColorSpaceAttributesElement(Atom atom, IndirectObject host)
			: this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882)); }

		/// <summary>
		/// Create element from an object.
		/// </summary>
		/// <param name="obj"></param>
		/// <exception cref="ArgumentException"></exception>
		public CalRGBColorSpaceAttributesElement(IndirectObject obj)
			: this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }

		/// <summary>
		/// Create a direct or indirect element from scratch.
		/// <para>By default the element will share the indirectness of the relation on which it is based.</para>
		/// </summary>
		/// <param name="relation"></param>
		public CalRGBColorSpaceAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Indirect is set before Create runs, so the new element is made with the chosen
			// indirectness; CreationOptions.Default leaves the base constructor's value untouched.
			// A null relation fails at relation.Host.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <seealso cref="M:WebAlvetor.ABCpdf11.Elements.Element.Assign(WebAlvetor.ABCpdf11.Atoms.Atom,WebAlvetor.ABCpdf11.Objects.IndirectObject)" />
		public override bool Assign(Atom atom, IndirectObject host)
			=> base.Assign(atom, host) && Atom is DictAtom;

		/// <seealso cref="M:WebAlvetor.ABCpdf11.Elements.Element.Clone" />
		public override object Clone()
			=> Clone(this, Indirect);

		/// <seealso cref="M:WebAlvetor.ABCpdf11.Elements.Element.GetRequiredEntries(System.Collections.Generic.List{System.String})" />
		internal override void GetRequiredEntries(List<string> entries)
		{
			// The base list is filled first; the white-point key is then added as the one required
			// entry of this dictionary.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkj(1512991701) });
		}

		/// <seealso cref="M:WebAlvetor.ABCpdf11.Elements.Element.GetEntryVersion(System.String)" />
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version known to the base always wins; only when it returns PDFNone are the four
			// keys of this class mapped, each to PDF10, and an unknown key still ends as PDFNone.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.PDFNone) return version;

			if (entry == am.bkj(1512991701)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512991674)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512966041)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512977176)) version = PDFVersion.PDF10;
			return version;
		}

		/// <seealso cref="M:WebAlvetor.ABCpdf11.Elements.Element.Validate(WebAlvetor.ABCpdf11.Validation)" />
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start returns false no check runs, but the finally block still clears
				// ValidationContext and calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Assigned after base validation and cleared in finally, so it is set only during
				// these checks; any exception is passed to ReportException instead of escaping.
				ValidationContext = validation;

				// check WhitePoint
				validation.Start(am.bkj(1512991701));
				IList<double> wp = EntryWhitePoint; // required
				// A missing white point is reported and its checks skipped; the other three arrays
				// are optional and skipped silently when absent.
				if (wp == null) validation.ReportMissingRequiredEntry();
				if (wp != null)
				{
					// The count report does not stop the loop, so an array of four numbers gives
					// one length report and four value checks.
					int n = wp.Count; if (n != 3) validation.ReportIncorrectNumberOfEntries(3, n);
					try
					{
						// The getter above has just filled this field, so it is non-null; finally
						// detaches the context even if a read throws.
						mEntryWhitePoint.ValidationContext = this.ValidationContext;
						for (int i = 0; i < n; i++)
						{
							double val = wp[i];
							// White-point numbers must be above zero: [0.95, 1.0, 0] reports only
							// the 0.
							if (val <= 0.0) validation.ReportIncorrectEntryValue(val.ToString());
						}
					}
					finally { mEntryWhitePoint.ValidationContext = null; }
				}

				// check BlackPoint
				validation.Start(am.bkj(1512991674));
				IList<double> bp = EntryBlackPoint;
				if (bp != null)
				{
					int n = bp.Count; if (n != 3) validation.ReportIncorrectNumberOfEntries(3, n);
					try
					{
						mEntryBlackPoint.ValidationContext = this.ValidationContext;
						for (int i = 0; i < n; i++)
						{
							double val = bp[i];
							// Black-point numbers may be zero; only negatives are reported, so [0,
							// 0, 0] passes.
							if (val < 0.0) validation.ReportIncorrectEntryValue(val.ToString());
						}
					}
					finally { mEntryBlackPoint.ValidationContext = null; }
				}

				// check Gamma
				validation.Start(am.bkj(1512966041));
				IList<double> gamma = EntryGamma;
				if (gamma != null)
				{
					// Gamma here is an array of three rather than a single number, and only its
					// length is checked.
					int n = gamma.Count; if (n != 3) validation.ReportIncorrectNumberOfEntries(3, n);
					try
					{
						mEntryGamma.ValidationContext = this.ValidationContext;
						for (int i = 0; i < n; i++)
						{
							double val = gamma[i];
							// any value is allowed
						}
					}
					finally { mEntryGamma.ValidationContext = null; }
				}

				// check Matrix
				validation.Start(am.bkj(1512977176));
				IList<double> matrix = EntryMatrix;
				if (matrix != null)
				{
					// The matrix must hold nine numbers; a six-entry array reports 9 expected and
					// 6 found.
					int n = matrix.Count; if (n != 9) validation.ReportIncorrectNumberOfEntries(9, n);
					try
					{
						mEntryMatrix.ValidationContext = this.ValidationContext;
						for (int i = 0; i < n; i++)
						{
							double val = matrix[i];
							// any value is allowed
						}
					}
					finally { mEntryMatrix.ValidationContext = null; }
				}
			}
			catch (Exception exception) { validation.ReportException(this, exception); }
			finally { ValidationContext = null; validation.Finish(this); }
		}

		#endregion
		/***********************************************************************************************/
		#region Public

		/// <summary>
		/// Gets or sets the /WhitePoint entry.
		/// </summary>
		public IList<double> EntryWhitePoint
		{
			// The wrapper is fetched once and cached until ClearCache; a null lookup leaves the
			// field null, so each later get looks again.
			get { if (mEntryWhitePoint == null) mEntryWhitePoint = GetAtomicArrayElement<double>(am.bkj(1512991701), false, AtomicTypes.Numbers); return mEntryWhitePoint; }
			// The current cached wrapper goes in, and whatever SetAtomicArrayElement returns
			// replaces it.
			set { mEntryWhitePoint = SetAtomicArrayElement(am.bkj(1512991701), AtomicTypes.Numbers, mEntryWhitePoint, value); }
		}
		/// <summary>
		/// Hidden from debugger views; the public property shows the same data.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryWhitePoint;

		/// <summary>
		/// Gets or sets the /BlackPoint entry.
		/// </summary>
		public IList<double> EntryBlackPoint
		{
			get { if (mEntryBlackPoint == null) mEntryBlackPoint = GetAtomicArrayElement<double>(am.bkj(1512991674), false, AtomicTypes.Numbers); return mEntryBlackPoint; }
			set { mEntryBlackPoint = SetAtomicArrayElement(am.bkj(1512991674), AtomicTypes.Numbers, mEntryBlackPoint, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryBlackPoint;

		/// <summary>
		/// Gets or sets the /Gamma entry.
		/// </summary>
		public IList<double> EntryGamma
		{
			// Cached the same way as the white point, so edits made straight to the dictionary
			// stay unseen until ClearCache.
			get { if (mEntryGamma == null) mEntryGamma = GetAtomicArrayElement<double>(am.bkj(1512966041), false, AtomicTypes.Numbers); return mEntryGamma; }
			set { mEntryGamma = SetAtomicArrayElement(am.bkj(1512966041), AtomicTypes.Numbers, mEntryGamma, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryGamma;

		/// <summary>
		/// Gets or sets the /Matrix entry.
		/// </summary>
		public IList<double> EntryMatrix
		{
			// Read as plain numbers; Validate checks only for nine entries.
			get { if (mEntryMatrix == null) mEntryMatrix = GetAtomicArrayElement<double>(am.bkj(1512977176), false, AtomicTypes.Numbers); return mEntryMatrix; }
			set { mEntryMatrix = SetAtomicArrayElement(am.bkj(1512977176), AtomicTypes.Numbers, mEntryMatrix, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryMatrix;

		/// <seealso cref="M:WebAlvetor.ABCpdf11.Elements.Element.ClearCache" />
		public override void ClearCache()
		{
			// Base state is cleared first, then the four wrappers, so the next get of each array
			// rebuilds it from the current atom.
			base.ClearCache();
			mEntryWhitePoint = null;
			mEntryBlackPoint = null;
			mEntryGamma = null;
			mEntryMatrix = null;
		}

		#endregion
		/***********************************************************************************************/
	}
}
