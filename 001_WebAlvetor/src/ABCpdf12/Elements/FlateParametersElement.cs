using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Optional Flate filter parameters represented as prediction element usually used for encoding image streams by predicting the color of the each pixel based on a previous set of pixels.<br/>
    /// </summary>
    public class FlateParametersElement : ParameterElement
	{
        /// <summary>
        /// Pdf Entry constructor.
        /// </summary>
        public FlateParametersElement()
		{
        }
        /// <summary>
        /// Constructor taking the element Atom and it's containing Host object.
        /// </summary>
        /// <param name="atom">The atom of array element containing the stream filter parameter dictionary element.</param>
        /// <param name="host">The <see cref="IndirectObject"/> wrapper for the element Atom.</param>
        public FlateParametersElement(Atom atom, IndirectObject host) : this()
        {
			// assign up parent
			if (!Assign(atom, host))
				throw new ArgumentException(AtomicStrings.badAtomInitialiser);
        }
        /// <summary>
        /// Constructor taking the Atom containing <see cref="IndirectObject"/>.
        /// </summary>
        /// <param name="obj">The <see cref="IndirectObject"/> wrapper for the element Atom.</param>
        public FlateParametersElement(IndirectObject obj) : this()
        {
            // assign up parent
            if (!Assign(obj))
                throw new ArgumentException(AtomicStrings.badAtomInitialiser);
        }
        /// <summary>
		/// An Element constructor which creates a blank Element and adds it to the document of this element.
		/// </summary>
		/// <param name="relation">an Element from a document of which the new created blank element will be part.</param>
        /// <param name="options">The new element is directly added to document if <see cref="CreationOptions.Indirect"/> option is passed. Otherwise, the element is added as an indirect element.</param>
        public FlateParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
            // Default leaves Indirect as the base class sets it, since the parameterless
            // constructor sets nothing.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
		}
        /// <summary>
        /// Clone the FlateParametersElement to an independent duplicate copy.
        /// </summary>
        /// <returns>The cloned Flate parameters element.</returns>
		public override System.Object Clone()
        {
            return Clone(this, Indirect);
        }

        /// <summary>
        /// Get the minimum PDF version required for the entry or the greatest of element nested entry version.
        /// </summary>
        /// <param name="entry">the required entry for the version query.</param>
        /// <returns>The minimum PDF version required for the entry or the greatest of element nested entry version. Return <see cref="PDFVersion.Legacy"/> if this method not implemented for the respecitive entry.</returns>
        public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// Versions from the base class win over the checks below.
			if (version != PDFVersion.Legacy)
				return version;

			if (entry == AtomicStrings.Predictor) return PDFVersion.PDF10;
			// The version depends on the stored value: a missing Colors counts as 0 and gives PDF
			// 1.0, while 5 or more needs PDF 1.3.
			if (entry == AtomicStrings.Colors) return EntryColors.GetValueOrDefault() <= 4 ? PDFVersion.PDF10 : PDFVersion.PDF13;
			// A BitsPerComponent of 16 or more needs PDF 1.5; a missing value counts as 0 and
			// gives PDF 1.0.
			if (entry == AtomicStrings.BitsPerComponent) return EntryBitsPerComponent.GetValueOrDefault() < 16 ? PDFVersion.PDF10 : PDFVersion.PDF15;
			if (entry == AtomicStrings.Columns) return PDFVersion.PDF10;

			return PDFVersion.Legacy;
		}

        /// <summary>
        /// Collect the detected PDF standarad validation errors/warnings for the validator to generate a collective report.
        /// </summary>
        /// <param name="validation">The validation reporter to capture the possible validation error or warning on this element.</param>
        public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;

				base.Validate(validation);

				ValidationContext = validation;

				// check optional Predictor entry
				validation.Start(AtomicStrings.Predictor);
				{
					int? val = EntryPredictor;
					if (val != null)
					switch (val)
					{
						case 1: case 2: break;
						// Only 1, 2 and 10 to 15 are accepted; for example, 3 or 9 is reported as
						// incorrect.
						case 10: case 11: case 12: case 13: case 14: case 15: break;

						default: validation.ReportIncorrectEntryValue(val.ToString()); break;
					}
				}

				// check optional Colors entry
				validation.Start(AtomicStrings.Colors);
                // Colors is read only for type checking by the getter; its range is not checked.
                _ = EntryColors;

                // check optional BitsPerComponent entry
                validation.Start(AtomicStrings.BitsPerComponent);
				{
					int? val = EntryBitsPerComponent;
					if (val != null)
						switch (val)
						{
							case 1: case 2: case 4: case 8: case 16: 
								// A valid bit depth is accepted only with a Predictor above 1; a
								// missing Predictor compares false, so BitsPerComponent is then
								// reported.
								if (EntryPredictor > 1) break;
								validation.ReportIncorrectEntryValue(val.ToString());
								break;

							default: validation.ReportIncorrectEntryValue(val.ToString()); break;
						}
				}

				// check optional Columns entry
				validation.Start(AtomicStrings.Columns);
				{
					int? val = EntryColumns;
					// Zero columns are accepted; only negative values are reported.
					if (val < 0)
                        validation.ReportIncorrectEntryValue(val.ToString());
				}
            }
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				// The context is reset on every path, including an early return and a caught
				// exception.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

        ///<summary>
        /// Optional entry. A code that selects the predictor algorithm, if the prediction data is not embedded in the byte array data itself.<br/>
        /// on Predictor:<br/>
        /// 1: (default) No prediction.<br/>
        /// 2: Enable TIFF encoding.<br/>
        /// 10: Enable PNG prediction, using NONE. The PNG predictors are the only ones that allow using a value greater than 1 for the number of colors per raster unit (pixel).<br/>
        /// 11: Enable PNG prediction, using SUB.<br/>
        /// 12: Enable PNG prediction, using UP.<br/>
        /// 13: Enable PNG prediction, using AVG.<br/>
        /// 14: Enable PNG prediction, using PAETH.<br/>
        /// 15: Like Predictor 14, but the predictor is selected adaptively for each row.<br/>
        /// </summary>
        public int? EntryPredictor {
			get {
                return GetNum(AtomicStrings.Predictor);
            }
            set {
                SetNum(AtomicStrings.Predictor, value);
            }
		}

        /// <summary>
        /// Optional Entry. The number of interleaved color elements per raster unit (typically, pixel) if PNG or TIFF prediction is used.
        /// </summary>
        public int? EntryColors
		{
			get {
                return GetNum(AtomicStrings.Colors);
            }
            set {
                SetNum(AtomicStrings.Colors, value);
            }
		}

        /// <summary>
        /// Optional entry. Bits per component if PNG or TIFF is used.
        /// The number of bits used to represent each color element of a sample: 1, 2, 4, 8 or 16.
        /// </summary>
        public int? EntryBitsPerComponent
		{
			get {
                return GetNum(AtomicStrings.BitsPerComponent);
            }
            set {
                SetNum(AtomicStrings.BitsPerComponent, value);
            }
		}

        /// <summary>
        /// Optional entry. The number of samples in each row if PNG or TIFF prediction is used.
        /// </summary>
        public int? EntryColumns
		{
			get {
                return GetNum(AtomicStrings.Columns);
            }
            set {
                SetNum(AtomicStrings.Columns, value);
            }
		}

        /// <summary>
		///  Clear current objects found of this type in the elements element collection cache.
		///  These objects will then be rebuilt to correspond to the revised structure.
		/// </summary>
        public override void ClearCache()
		{
			// This class caches no entries, so only the base cache is cleared.
			base.ClearCache();
		}
	}
}
