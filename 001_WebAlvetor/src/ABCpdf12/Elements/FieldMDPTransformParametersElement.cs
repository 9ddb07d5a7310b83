/*
 * Wraps a dictionary as a transform-parameters element with three entries of its own, read through
 * EntryAction, EntryFields and EntryV, and checks them together with the inherited EntryType in
 * Validate. EntryAction and EntryV are names read from the dictionary on each access. EntryFields
 * is a list of strings cached in mEntryFields until ClearCache. Validate reports a missing
 * EntryAction and any value outside the accepted names. GetEntryVersion uses its own table only
 * when the base class answers 0.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Targets;

namespace WebAlvetor.ABCpdf12.Elements
{
	public class FieldMDPTransformParametersElement : TransformParametersElement
	{
		/// <summary>
		/// Cache for EntryFields. Null means the entry has not been read yet or is absent, so the
		/// getter reads the dictionary again.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryFields;

		/// <summary>
		/// Unlike FieldElement, Indirect is left as the base constructor set it.
		/// </summary>
		public FieldMDPTransformParametersElement()
			: base()
		{
		}

		public FieldMDPTransformParametersElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		public FieldMDPTransformParametersElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		public FieldMDPTransformParametersElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		public override object Clone()
		{
			return Clone<FieldMDPTransformParametersElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// The required keys are those read by EntryAction and EntryFields, appended after the
			// base class's.
			entries.AddRange(new string[]
				{
					am.bkj(1512993224),
					am.bkj(1513011008),
				});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			// Unless the base class answers, the keys read by EntryType, EntryAction, EntryFields
			// and EntryV map to PDF10. Any other entry returns 0.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0)
				return version;

			if (entry == am.bkj(1512978064)
				|| entry == am.bkj(1512993224)
				|| entry == am.bkj(1513011008)
				|| entry == am.bkj(1512991402))
				version = PDFVersion.PDF10;

			return version;
		}

		public override void Validate(Element.Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1512978064));
				var entryType = EntryType;
				// EntryType may be absent; only a present value other than the one accepted name
				// is reported.
				if (entryType != am.bkj(1513011633) && entryType != null)
					validation.ReportIncorrectEntryValue(entryType);
				validation.Start(am.bkj(1512993224));
				var entryAction = EntryAction;
				// A missing EntryAction is reported as a missing required entry. The check below
				// allows null, so the same absence is not reported a second time as an incorrect
				// value.
				if (entryAction == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (entryAction != am.bkj(1513010203)
					&& entryAction != am.bkj(1513010193)
					&& entryAction != am.bkj(1513010659)
					&& entryAction != null)
					validation.ReportIncorrectEntryValue(entryAction);
				validation.Start(am.bkj(1513011008));
				var entryFields = EntryFields;
				if (entryFields != null)
				{
					int entryFieldsCount = entryFields.Count;
					try
					{
						mEntryFields.ValidationContext = ValidationContext;
						for (int entryFieldsR = 0; entryFieldsR < entryFieldsCount; entryFieldsR++)
						{
							var entryFieldsE = entryFields[entryFieldsR];
						}
					}
					finally
					{
						mEntryFields.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512991402));
				var entryV = EntryV;
				// A missing EntryV is accepted; a value other than the two listed names is
				// reported.
				if (entryV != am.bkj(1513011611)
					&& entryV != am.bkj(1512979699)
					&& entryV != null)
					validation.ReportIncorrectEntryValue(entryV);
			}
			catch (Exception x)
			{
				// Exceptions are reported against this element instead of thrown, and any
				// remaining entries go unchecked.
				validation.ReportException(this, x);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public string EntryAction
		{
			get
			{
				string _result = GetName(am.bkj(1512993224));
				return _result;
			}
			set
			{
				SetName(am.bkj(1512993224), value);
			}
		}
		public IList<string> EntryFields
		{
			get
			{
				if (mEntryFields == null)
					mEntryFields = GetAtomicArrayElement<string>(am.bkj(1513011008), false, AtomicTypes.Strings);
				IList<string> _result = mEntryFields;
				return _result;
			}
			set
			{
				// The existing cache is passed in along with the new list, and the return value of
				// SetAtomicArrayElement replaces it.
				mEntryFields = SetAtomicArrayElement<string>(am.bkj(1513011008), AtomicTypes.Strings, mEntryFields, (IList<string>)value);
			}
		}
		public string EntryV
		{
			get
			{
				string _result = GetName(am.bkj(1512991402));
				return _result;
			}
			set
			{
				SetName(am.bkj(1512991402), value);
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();
			// Only the EntryFields cache needs clearing, because the name entries are never
			// cached.
			mEntryFields = null;
		}
	}
}
