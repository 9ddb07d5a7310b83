/*
 * Wraps a PDF dictionary as a text markup annotation. Its required subtype must be one of four
 * accepted values, and its required quad-point array is exposed as a list of doubles. The array
 * wrapper is cached in mEntryQuadPoints by the getter, replaced by the setter and dropped by
 * ClearCache. Validate lends the wrapper the current validation context while it walks the items.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Represents a PDF TextMarkupAnnotation element.
	/// </summary>
	public class TextMarkupAnnotationElement : MarkupAnnotationElement
	{
		#region cache data
		/// <summary>
		/// Filled lazily by EntryQuadPoints and kept until the setter or ClearCache replaces it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] 
		protected AtomicArrayElement<double> mEntryQuadPoints;
		#endregion

		public TextMarkupAnnotationElement() : base()
		{
			Indirect = true;
		}	
		
		public TextMarkupAnnotationElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(StringTable.Decode(1512992882));
		}

		public TextMarkupAnnotationElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(StringTable.Decode(1512992830));
		}
		
		public TextMarkupAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override object Clone()
		{
			return Clone<TextMarkupAnnotationElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Both the subtype key and the quad-point key are always required.
			entries.AddRange(new string[] { StringTable.Decode(1512964490), StringTable.Decode(1513008471) });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion retVal = base.GetEntryVersion(entry);
			if (retVal != PDFVersion.None) return retVal;
			if (entry == StringTable.Decode(1512964490))
				retVal = PDFVersion.PDF10;
			else if (entry == StringTable.Decode(1513008471))
				retVal = PDFVersion.PDF10;
			else if (entry == StringTable.Decode(1512991598))
				retVal = PDFVersion.PDF16;
			return retVal;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(StringTable.Decode(1512964490));
				string tmpEntry = EntrySubtype;
				if (tmpEntry == null) validation.ReportMissingRequiredEntry();
				// A null value is reported only as missing. Any other value outside the four
				// accepted constants is reported as incorrect.
				if (tmpEntry != StringTable.Decode(1513009942)
					&& tmpEntry != StringTable.Decode(1513009382)
					&& tmpEntry != StringTable.Decode(1513009975)
					&& tmpEntry != StringTable.Decode(1513009398)
					&& tmpEntry != null)
					validation.ReportIncorrectEntryValue(tmpEntry);
				validation.Start(StringTable.Decode(1513008471));
				// Reading EntryQuadPoints fills mEntryQuadPoints, so inside the block below the
				// field is the same object as tmpEntryQuadPoints and is not null.
				IList<double> tmpEntryQuadPoints = EntryQuadPoints;
				if (tmpEntryQuadPoints == null) validation.ReportMissingRequiredEntry();
				if (tmpEntryQuadPoints != null) {
					int tmpEntryQuadPointsCount = tmpEntryQuadPoints.Count;
					try {
						// The array holds the context only while its items are read. The inner
						// finally detaches it even if an item read throws, and the outer catch
						// then reports the exception.
						mEntryQuadPoints.ValidationContext = ValidationContext;
						for (int i = 0; i < tmpEntryQuadPointsCount; i++)
						{
							double tmpItem = tmpEntryQuadPoints[i];
						}
					}
					finally {
						mEntryQuadPoints.ValidationContext = null;
					}
				}
				validation.Start(StringTable.Decode(1512991598));
				string tmpEntryIT = EntryIT;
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

		public IList<double> EntryQuadPoints
		{
			get
			{
				// The lookup runs only while the cache is null. If the lookup yields null, the
				// next read tries again.
				mEntryQuadPoints ??= GetAtomicArrayElement<double>(StringTable.Decode(1513008471), false, AtomicTypes.Numbers);
				return mEntryQuadPoints;
			}
			set
			{
				// The current wrapper is passed in, and whatever SetAtomicArrayElement returns is
				// stored, so the cache follows the written value.
				mEntryQuadPoints = SetAtomicArrayElement<double>(StringTable.Decode(1513008471), AtomicTypes.Numbers, mEntryQuadPoints, value);
			}
		}

		public override string EntryIT
		{
			get
			{
				return GetName(StringTable.Decode(1512991598));
			}
			set
			{
				SetName(StringTable.Decode(1512991598), value);
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the wrapper makes the next EntryQuadPoints read rebuild it from the
			// dictionary.
			mEntryQuadPoints = null;
		}
	}
}
