/*
 * Wraps a Lab colour space attribute dictionary whose white point, black point and range are lists
 * of doubles. Each list is an AtomicArrayElement<double> built from number atoms on first read and
 * cached until ClearCache. Assign accepts only dictionary atoms. Validate enforces counts and
 * bounds: WhitePoint is required with three values all above zero, BlackPoint is optional with
 * three values none negative, and Range is optional with four values.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Elements
{
	public class LabColorSpaceAttributesElement : Element
	{
		#region Public Constructors

		public LabColorSpaceAttributesElement()
		{
		}

		public LabColorSpaceAttributesElement(Atoms.Atom atom, Objects.IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		public LabColorSpaceAttributesElement(Objects.IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}
		public LabColorSpaceAttributesElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;

			Create(relation.Host);
		}

		#endregion

		#region Exposed Elements

		/// <summary>
		/// Cached white point list; the public property exposes it only as IList&lt;double&gt;.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryWhitePoint;
		public IList<double> EntryWhitePoint
		{
			get
			{
				if (mEntryWhitePoint == null)
					mEntryWhitePoint = GetAtomicArrayElement<double>(am.bkj(1512991701), false, AtomicTypes.Numbers);
				return mEntryWhitePoint;
			}
			set
			{
				// SetAtomicArrayElement receives the current cached wrapper along with value, and
				// its result replaces the cache.
				mEntryWhitePoint = SetAtomicArrayElement<double>(am.bkj(1512991701), AtomicTypes.Numbers, mEntryWhitePoint, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryBlackPoint;
		public IList<double> EntryBlackPoint
		{
			get
			{
				if (mEntryBlackPoint == null)
					mEntryBlackPoint = GetAtomicArrayElement<double>(am.bkj(1512991674), false, AtomicTypes.Numbers);
				return mEntryBlackPoint;
			}
			set
			{
				mEntryBlackPoint = SetAtomicArrayElement<double>(am.bkj(1512991674), AtomicTypes.Numbers, mEntryBlackPoint, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryRange;
		public IList<double> EntryRange
		{
			get
			{
				if (mEntryRange == null)
					mEntryRange = GetAtomicArrayElement<double>(am.bkj(1513007229), false, AtomicTypes.Numbers);
				return mEntryRange;
			}
			set
			{
				mEntryRange = SetAtomicArrayElement<double>(am.bkj(1513007229), AtomicTypes.Numbers, mEntryRange, value);
			}
		}

		#endregion

		#region Element

		/// <summary>
		/// Refuses non-dictionary atoms even when the base accepts them, so the atom-and-host
		/// constructor throws for such atoms.
		/// </summary>
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			return Element.Clone<LabColorSpaceAttributesElement>(this, Indirect);
		}

		/// <summary>
		/// Only WhitePoint is added as required; BlackPoint and Range are optional.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new[]
				{
					am.bkj(1512991701)
				});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown)
				return version;
			if (entry == am.bkj(1512991701))
				version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512991674))
				version = PDFVersion.PDF10;
			else if (entry == am.bkj(1513007229))
				version = PDFVersion.PDF10;
			return version;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;

				base.Validate(validation);
				ValidationContext = validation;
				{
					validation.Start(am.bkj(1512991701));
					var NUM_LIST_0 = EntryWhitePoint;
					if (NUM_LIST_0 == null)
						validation.ReportMissingRequiredEntry();
					if (NUM_LIST_0 != null)
					{
						var NUM_LIST_0_n = NUM_LIST_0.Count;
						// A wrong count is reported, but the loop still checks every value
						// present. For example, [0.95, 1.0] reports 3 expected against 2 found and
						// then checks both values.
						if (NUM_LIST_0_n != 3)
							validation.ReportIncorrectNumberOfEntries(3, NUM_LIST_0_n);
						try
						{
							mEntryWhitePoint.ValidationContext = ValidationContext;
							for (var j = 0; j < NUM_LIST_0_n; ++j)
							{
								var X_Y_Z_OF_WHITE_POINT = NUM_LIST_0[j];
								// Zero is invalid here: 0.0 is reported, 0.0001 passes, and each
								// bad value is reported as its ToString text.
								if (X_Y_Z_OF_WHITE_POINT <= 0.0)
									validation.ReportIncorrectEntryValue(X_Y_Z_OF_WHITE_POINT.ToString());
							}
						}
						finally
						{
							mEntryWhitePoint.ValidationContext = null;
						}
					}
				}
				{
					validation.Start(am.bkj(1512991674));
					var NUM_LIST_1 = EntryBlackPoint;
					if (NUM_LIST_1 != null)
					{
						var NUM_LIST_1_n = NUM_LIST_1.Count;
						if (NUM_LIST_1_n != 3)
							validation.ReportIncorrectNumberOfEntries(3, NUM_LIST_1_n);
						try
						{
							mEntryBlackPoint.ValidationContext = ValidationContext;
							for (var k = 0; k < NUM_LIST_1_n; ++k)
							{
								var X_Y_Z_OF_BLACK_POINT = NUM_LIST_1[k];
								// Zero is allowed for the black point and only values below 0.0
								// are reported, so [0, 0, 0] passes.
								if (X_Y_Z_OF_BLACK_POINT < 0.0)
									validation.ReportIncorrectEntryValue(X_Y_Z_OF_BLACK_POINT.ToString());
							}
						}
						finally
						{
							mEntryBlackPoint.ValidationContext = null;
						}
					}
				}
				{
					validation.Start(am.bkj(1513007229));
					var ARR2 = EntryRange;
					if (ARR2 != null)
					{
						var ARR2_n = ARR2.Count;
						// Range must hold four numbers. [-100, 100, -100, 100] passes, while
						// [-128, 127] reports 4 expected against 2; the loop below reports nothing
						// about the values themselves.
						if (ARR2_n != 4)
							validation.ReportIncorrectNumberOfEntries(4, ARR2_n);
						try
						{
							mEntryRange.ValidationContext = ValidationContext;
							for (var l = 0; l < ARR2_n; ++l)
							{
								var REC_INDEX = ARR2[l];
							}
						}
						finally
						{
							mEntryRange.ValidationContext = null;
						}
					}
				}
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				// Cleared before Finish so the cached lists, which only borrowed the context, and
				// this element hold no stale Validation.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Clears cached state
		/// </summary>
		public override void ClearCache()
		{
			// All three list caches are dropped, so each list is rebuilt from the dictionary on
			// its next read.
			base.ClearCache();
			mEntryWhitePoint = null;
			mEntryBlackPoint = null;
			mEntryRange = null;
		}
		#endregion
	}
}
