/*
 * Wraps the attributes dictionary of a calibrated grey colour space: two number arrays read
 * through cached wrappers and one optional real read on every access. Constructors bind the
 * element to an atom or object, or create a new one under a relation's host, and throw
 * ArgumentException when binding fails, which includes any atom that is not a dictionary. Validate
 * checks the three keys in turn, reporting a missing white point, wrong array lengths and
 * out-of-range numbers. ClearCache drops the wrappers so later reads rebuild them.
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
	/// CalGrayColorSpaceAttributesElement can be thought of as the /ColorSpace element's /CalGray sub-element
	/// </summary>
	public class CalGrayColorSpaceAttributesElement : Element
	{
		/***********************************************************************************************/
		#region Constructors & Overrides

		/// <seealso cref="T:WebAlvetor.ABCpdf11.Elements.CalGrayColorSpaceAttributesElement" />
		public CalGrayColorSpaceAttributesElement()
			: base() { }

		/// <summary>
		/// Create element from an atom.
		/// </summary>
		/// <param name="atom"></param>
		/// <param name="host"></param>
		/// <exception cref="ArgumentException"></exception>
		public CalGrayColorSpaceAttributesElement(Atom atom, IndirectObject host)
			: this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882)); }

		/// <summary>
		/// Create element from an object.
		/// </summary>
		/// <param name="obj"></param>
		/// <exception cref="ArgumentException"></exception>
		public CalGrayColorSpaceAttributesElement(IndirectObject obj)
			: this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }

		/// <summary>
		/// Create a direct or indirect element from scratch.
		/// <para>By default the element will share the indirectness of the relation on which it is based.</para>
		/// </summary>
		/// <param name="relation"></param>
		public CalGrayColorSpaceAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Indirect is set before Create runs, so the new element gets the chosen indirectness;
			// with CreationOptions.Default neither branch fires and the base constructor's value
			// stands. A null relation fails at relation.Host.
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
			// Base entries come first, then the white-point key is added as this dictionary's only
			// extra required entry.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkj(1512991701) });
		}

		/// <seealso cref="M:WebAlvetor.ABCpdf11.Elements.Element.GetEntryVersion(System.String)" />
		public override PDFVersion GetEntryVersion(string entry)
		{
			// The base mapping wins whenever it knows the key; only on PDFNone are this class's
			// three keys checked, each mapping to PDF10, and any other key returns PDFNone.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.PDFNone) return version;

			if (entry == am.bkj(1512991701)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512991674)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512966041)) version = PDFVersion.PDF10;
			return version;
		}

		/// <seealso cref="M:WebAlvetor.ABCpdf11.Elements.Element.Validate(WebAlvetor.ABCpdf11.Validation)" />
		public override void Validate(Validation validation)
		{
			try
			{
				// A false return from Start skips every check, though the finally block still
				// clears ValidationContext and calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set after base validation and cleared in finally, so it is non-null only during
				// these checks; exceptions go to ReportException instead of propagating.
				ValidationContext = validation;

				// check WhitePoint
				validation.Start(am.bkj(1512991701));
				IList<double> wp = EntryWhitePoint; // required
				if (wp == null) validation.ReportMissingRequiredEntry();
				if (wp != null)
				{
					// A wrong length is reported but every present value is still checked, so a
					// two-number array gives one count report plus checks of both numbers.
					int n = wp.Count; if (n != 3) validation.ReportIncorrectNumberOfEntries(3, n);
					try
					{
						// The getter has just filled this field, so it is non-null here; finally
						// detaches the context even if reading a value throws.
						mEntryWhitePoint.ValidationContext = this.ValidationContext;
						for (int i = 0; i < n; i++)
						{
							double val = wp[i];
							// White-point values must be strictly positive: for [0.95, 1.0, 0]
							// only the 0 is reported.
							if (val <= 0.0) validation.ReportIncorrectEntryValue(val.ToString());
						}
					}
					finally { mEntryWhitePoint.ValidationContext = null; }
				}

				// check BlackPoint
				validation.Start(am.bkj(1512991674));
				IList<double> bp = EntryBlackPoint; // optional
				if (bp != null)
				{
					int n = bp.Count; if (n != 3) validation.ReportIncorrectNumberOfEntries(3, n);
					try
					{
						mEntryBlackPoint.ValidationContext = this.ValidationContext;
						for (int i = 0; i < n; i++)
						{
							double val = bp[i];
							// Zero is allowed here and only negatives are reported, so [0, 0, 0]
							// passes.
							if (val < 0.0) validation.ReportIncorrectEntryValue(val.ToString());
						}
					}
					finally { mEntryBlackPoint.ValidationContext = null; }
				}

				// check Gamma
				validation.Start(am.bkj(1512966041));
				double? z = EntryGamma; // optional
				// The lifted comparison is false for null, so an absent value reports nothing
				// while 0 or -1.5 is reported.
				if (z <= 0.0) validation.ReportIncorrectEntryValue(z.ToString());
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
			// The wrapper is looked up once and cached; a null lookup leaves the field null, so
			// the next get looks again.
			get { if (mEntryWhitePoint == null) mEntryWhitePoint = GetAtomicArrayElement<double>(am.bkj(1512991701), false, AtomicTypes.Numbers); return mEntryWhitePoint; }
			// The cached wrapper is passed in and the field keeps whatever SetAtomicArrayElement
			// returns.
			set { mEntryWhitePoint = SetAtomicArrayElement(am.bkj(1512991701), AtomicTypes.Numbers, mEntryWhitePoint, value); }
		}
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
		public double? EntryGamma
		{
			// No cache here: the value is read from the dictionary on every get.
			get { return GetReal(am.bkj(1512966041)); }
			set { SetReal(am.bkj(1512966041), value); }
		}

		/// <seealso cref="M:WebAlvetor.ABCpdf11.Elements.Element.ClearCache" />
		public override void ClearCache()
		{
			base.ClearCache();
			// Clearing the wrappers makes the next get rebuild them from the current atom.
			mEntryWhitePoint = null;
			mEntryBlackPoint = null;
		}

		#endregion
		/***********************************************************************************************/
	}
}
