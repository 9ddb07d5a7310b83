/*
 * Represents a watermark annotation: it extends the general annotation element with a required
 * Watermark subtype and an optional FixedPrint sub-element. Instances default to indirect objects.
 * Validation runs the inherited annotation checks first, then checks the subtype and validates the
 * nested FixedPrint element. The FixedPrint entry is cached after its first read, and ClearCache
 * clears it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Interface;
using WebAlvetor.ABCpdf12.Operations;
using WebAlvetor.ABCpdf12;
using System.Diagnostics.CodeAnalysis;

#pragma warning disable 1591 // disable warnings on XML comments not being present

namespace WebAlvetor.ABCpdf12.Elements
{
    [AtomType(PDFSubtypes.Watermark)]
    public class WatermarkAnnotationElement : AnnotationElement
    {
        /// <summary>
        /// Indirect by default. Only CreationOptions.Direct in the relation constructor turns this
        /// off.
        /// </summary>
        public WatermarkAnnotationElement() : base()
        { Indirect = true; }

        /// <summary>
        /// This class does not override Assign, so whether an atom is accepted is decided by the
        /// inherited AnnotationElement.Assign.
        /// </summary>
        public WatermarkAnnotationElement(Atom atom, IndirectObject host) : this()
        {
            if (Assign(atom, host) == false) throw new ArgumentException(Chilkat.DtObj.DecryptStringB64(Chilkat.DtString.ffirt_Jstyr_hYdTd_VTowIe_tWefC_OMCMh_70yv.string_7TCMh_TAzbW_a1uX7_vMKn8_O7x1P()));
        }

        public WatermarkAnnotationElement(IndirectObject obj) : this()
        {
            if (Assign(obj) == false) throw new ArgumentException(Chilkat.DtObj.DecryptStringB64(Chilkat.DtString.ffirt_Jstyr_hYdTd_VTowIe_tWefC_OMCMh_70yv.string_7TCMh_TAzbW_OYu6k_B0n4f_GYF90()));
        }

        public WatermarkAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

		public override Object Clone()
		{
			return Clone<WatermarkAnnotationElement>(this, Indirect);
		}

		/// <summary>
		/// Adds Subtype to the requirements inherited from the base annotation.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new []{"Subtype"});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown)
				return version;
			switch (entry)
			{
				case "Subtype":
				case "FixedPrint":
                    return PDFVersion.PDF10;
			}
			return version;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (validation.Start(this) == false)
					return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start("Subtype");
                string Subtype = EntrySubtype;
                // A null Subtype is reported as missing here, and the null case below then does
                // nothing, so an absent Subtype gives one report, not two. Any name other than
                // Watermark is flagged as incorrect.
                if (Subtype == null)
                    validation.ReportMissingRequiredEntry();
                switch (Subtype)
                {
                    case "Watermark":
                    case null: break;
                    default: validation.ReportIncorrectEntryValue(Subtype); break;
                }

				validation.Start("FixedPrint");
                FixedPrintElement FixedPrint = EntryFixedPrint;
                if (FixedPrint != null)
                    FixedPrint.Validate(validation);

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

		//========================================================================
		#region Entries

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FixedPrintElement mEntryFixedPrint = null;
        public FixedPrintElement EntryFixedPrint
        {
            // Cached on first read. A null lookup result is stored as null, so the lookup repeats
            // on the next access.
            get { return mEntryFixedPrint ??= GetElement<FixedPrintElement>("FixedPrint"); }
            set { mEntryFixedPrint = SetElement<FixedPrintElement>("FixedPrint", false, null, value); }
        }
		#endregion
		//========================================================================

		public override void ClearCache()
		{
			base.ClearCache();
            // Clears the cached FixedPrint after the base cache so it is re-read from the
            // dictionary.
            mEntryFixedPrint = null;
		}
	}
}
