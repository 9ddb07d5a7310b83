/*
 * Wraps a Lab colour-space attribute dictionary holding three numeric arrays, exposed as
 * IList<double> views that the getters cache in typed array fields. Assign accepts only dictionary
 * atoms, GetRequiredEntries marks the white-point key as required, and GetEntryVersion maps all
 * three keys to PDF10. Validate checks array lengths and value ranges: the white point needs three
 * positive numbers, the black point three non-negative numbers, and the range four numbers.
 * ClearCache drops the cached arrays so later reads rebuild them from the dictionary.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Collections;

using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Forms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.FileFormats;
using WebAlvetor.ABCpdf11.Operations;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class LabColorSpaceAttributesElement : Element
	{
		#region protected subelements

		/// <summary>
		/// Cached numeric array wrappers; the Validate loops set their ValidationContext through
		/// these fields, so they must already hold the objects the getters returned.
		/// </summary>
		[DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double>		mEntryWhitePoint						= null;
		[DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double>		mEntryBlackPoint						= null;
		[DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double>		mEntryRange								= null;

		#endregion
		#region constructors

		public LabColorSpaceAttributesElement()
		{
		}

		public LabColorSpaceAttributesElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		public LabColorSpaceAttributesElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

		public LabColorSpaceAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			Create(relation.Host);
		}

		#endregion
		#region cloning
 
		public override bool Assign(Atom atom, IndirectObject host)
		{
			if (!base.Assign(atom, host))
			{
				return false;
			}
			// Only a dictionary atom is accepted once base binding succeeds, so the (atom, host)
			// constructor throws for any other atom.
			return Atom is DictAtom;
		}

		public override object Clone()
        {
			return Element.Clone<LabColorSpaceAttributesElement>(this, Indirect);
        }

		#endregion
		#region version

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Only the key behind EntryWhitePoint is required.
			entries.AddRange(new string[] { am.bkj(1512991701) });
		}
	
		public override PDFVersion GetEntryVersion(string entry)
        {
			PDFVersion retv = base.GetEntryVersion(entry);
			if (retv != 0)
            {
				return retv;
            }

			if (entry == am.bkj(1512991701))
			{
				return PDFVersion.PDF10;
			}
			if (entry == am.bkj(1512991674))
			{
				return PDFVersion.PDF10;
			}
			if (entry == am.bkj(1513007229))
			{
				return PDFVersion.PDF10;
			}
			return retv;
        }
		#endregion
		#region validate

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(am.bkj(1512991701));
				{
					IList<double>	value		= EntryWhitePoint;
					if (value == null)
					{
						validation.ReportMissingRequiredEntry();
					}
					int vlen;
					if (value != null)
					{
						vlen = value.Count;
						// A wrong count is reported and the items are still checked: a two-item
						// array gives one count error and then two value checks.
						if (vlen != 3)
						{
							validation.ReportIncorrectNumberOfEntries(3, vlen);
						}
						try
						{
							// value is the object held in mEntryWhitePoint, so the field is
							// non-null inside this branch.
							mEntryWhitePoint.ValidationContext = ValidationContext;
							for (int i = 0; i < vlen; i++)
							{
								var vi = value[i];
								// Zero and negative numbers fail: [0.9505, 1.0, 0] reports one
								// incorrect value, the text of 0.
								if (vi <= 0)
								{
									validation.ReportIncorrectEntryValue(vi.ToString());
								}
							}
						}
						finally
						{
							mEntryWhitePoint.ValidationContext = null;
						}
					}
				}
				validation.Start(am.bkj(1512991674));
				{
					IList<double>	value		= EntryBlackPoint;
					int vlen;
					if (value != null)
					{
						vlen = value.Count;
						if (vlen != 3)
						{
							validation.ReportIncorrectNumberOfEntries(3, vlen);
						}
						try
						{
							mEntryBlackPoint.ValidationContext = ValidationContext;
							for (int i = 0; i < vlen; i++)
							{
								var vi = value[i];
								// Unlike the white point, zero is allowed here: [0, 0, 0] passes,
								// while [-0.1, 0, 0] reports one value.
								if (vi < 0)
								{
									validation.ReportIncorrectEntryValue(vi.ToString());
								}
							}
						}
						finally
						{
							mEntryBlackPoint.ValidationContext = null;
						}
					}
				}
				validation.Start(am.bkj(1513007229));
				{
					IList<double>	value		= EntryRange;
					if (value != null)
					{
						int vlen = value.Count;
						// Range expects exactly four numbers; a five-item array reports an
						// expected count of 4 against an actual count of 5.
						if (vlen != 4)
						{
							validation.ReportIncorrectNumberOfEntries(4, vlen);
						}
						try
						{
							mEntryRange.ValidationContext = ValidationContext;
							for (int i = 0; i < vlen; i++)
							{
								var vi = value[i];
							}
						}
						finally
						{
							mEntryRange.ValidationContext = null;
						}
					}
				}
			}
			catch (Exception x)
			{
				validation.ReportException(this, x);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}		
		}
		#endregion
		#region value property accessors

		/// <summary>
		/// Accesses the value of the WhitePoint entry.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Required: This entry is required.
		/// </para>
		/// </remarks>
		public IList<double> EntryWhitePoint
		{
			get
			{
				if (mEntryWhitePoint == null)
				{
					// Builds a double array for the key, restricted to AtomicTypes.Numbers; the
					// cache stays null when the key is absent, so the lookup repeats.
					mEntryWhitePoint								= GetAtomicArrayElement<double>(am.bkj(1512991701), false, AtomicTypes.Numbers);
				}
				return mEntryWhitePoint;
			}
			set
			{
				// Passes the current cached wrapper along with the new list and keeps the returned
				// wrapper as the cache.
				mEntryWhitePoint									= SetAtomicArrayElement<double>(am.bkj(1512991701), AtomicTypes.Numbers, mEntryWhitePoint, value);
			}
		}
		/// <summary>
		/// Accesses the value of the BlackPoint entry.
		/// Optional: This entry is optional.
		/// </summary>
		public IList<double> EntryBlackPoint
		{
			get
			{
				if (mEntryBlackPoint == null)
				{
					mEntryBlackPoint								= GetAtomicArrayElement<double>(am.bkj(1512991674), false, AtomicTypes.Numbers);
				}
				return mEntryBlackPoint;
			}
			set
			{
				mEntryBlackPoint									= SetAtomicArrayElement<double>(am.bkj(1512991674), AtomicTypes.Numbers, mEntryBlackPoint, value);
			}
		}
		/// <summary>
		/// Accesses the value of the Range entry.
		/// Optional: This entry is optional.
		/// </summary>
		public IList<double> EntryRange
		{
			get
			{
				if (mEntryRange == null)
				{
					mEntryRange										= GetAtomicArrayElement<double>(am.bkj(1513007229), false, AtomicTypes.Numbers);
				}
				return mEntryRange;
			}
			set
			{
				mEntryRange											= SetAtomicArrayElement<double>(am.bkj(1513007229), AtomicTypes.Numbers, mEntryRange, value);
			}
		}

		#endregion

		public override void ClearCache()
		{
			base.ClearCache();
			// Resetting all three fields makes each getter rebuild its array from the dictionary
			// on the next read.
			mEntryWhitePoint										= null;
			mEntryBlackPoint										= null;
			mEntryRange												= null;
		}
	}
}
