/*
 * Wraps an indexed color space held as an array. The base color space, HiVal and lookup are read
 * at positions 1, 2 and 3 on every access, with no caching in this class. Validate requires all
 * three and keeps HiVal between 0 and 255.
 */
using System;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public class IndexedColorSpaceElement : ColorSpaceElement
	{

	#region Constructors

		public IndexedColorSpaceElement()
		{
		}
		
		public IndexedColorSpaceElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		public IndexedColorSpaceElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

		public IndexedColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			//
			if (options == CreationOptions.Direct) Indirect = false;
			//
			Create(relation.Host);
		}

	#endregion

		public override PDFVersion GetEntryVersion(string entry)
		{
			// Any entry the base class does not version is treated as PDF10, so this method never
			// returns 0 on its own.
			PDFVersion version = base.GetEntryVersion(entry);
			//
			if (version != 0)
			{
				return version;
			}
			//
			return PDFVersion.PDF10;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still runs the finally block, so Finish is called even when Start
				// declines the element.
				if (!validation.Start(this)) return;
				//
				base.Validate(validation);
				//
				ValidationContext = validation;
				//
                validation.Start(am.bkj(1513009123));
				{
					// A missing base color space is reported; a present one is validated
					// recursively through its own Validate.
					ColorSpaceElement e = EntryBaseColorSpace;
                    //
                    if (e == null)
                    {
                        validation.ReportMissingRequiredEntry();
                    }
                    else
                    {
                        e.Validate(validation);
                    }
				}
                //
                validation.Start(am.bkj(1513009140));
				{
					int? n = EntryHiVal;
                    //
                    if (!n.HasValue) validation.ReportMissingRequiredEntry();
					// HiVal must lie in 0 to 255 inclusive, so 0 and 255 pass while -1 or 256 are
					// reported, with the key rather than the value. A missing HiVal gets only the
					// missing-entry report, since the range test needs a value.
					if (n.HasValue && (n.GetValueOrDefault().CompareTo(0) < 0 || n.GetValueOrDefault().CompareTo(255) > 0)) validation.ReportIncorrectEntryValue(am.bkj(1513009140));
				}
				//
                validation.Start(am.bkj(1513009088));
				{
					Element e = EntryLookup;
                    //
                    if (e == null) validation.ReportMissingRequiredEntry();
					//
					if (e != null) e.Validate(validation);
				}
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				//
				validation.Finish(this);
			}
		}

	#region Entries

		public ColorSpaceElement EntryBaseColorSpace
		{
			get
			{
				// The integers are array positions, not dictionary keys, and the result is not
				// cached here, so each read goes back to the array through the color-space
				// factory.
				return GetElement<ColorSpaceElement>(1, false, ElementFactories.ColorSpaceFactory);
			}
			set
			{
				SetElement<ColorSpaceElement>(1, false, ElementFactories.ColorSpaceFactory, value);
			}
		}

		public int? EntryHiVal
		{
			get
			{
				// HiVal is read straight from ArrayAtom at position 2, and the setter writes the
				// same slot.
				return GetNum(ArrayAtom, 2);
			}
			set
			{
				SetNum(ArrayAtom, 2, value);
			}
		}

		public Element EntryLookup
		{
			get
			{
				// The lookup at position 3 is exposed as a plain Element because the lookup
				// factory chooses its concrete wrapper.
				return GetElement<Element>(3, false, ElementFactories.IndexedColorSpaceLookupFactory);
			}
			set
			{
				SetElement<Element>(3, false, ElementFactories.IndexedColorSpaceLookupFactory, value);
			}
		}

		#endregion

	}
}
