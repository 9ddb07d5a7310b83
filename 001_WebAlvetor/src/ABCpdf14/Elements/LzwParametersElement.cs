using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

#nullable enable
namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// A LZW parameters element for LZW encoded streams. This element defines parameters for a specific image 
	/// filter in the filter pipeline of an encoded stream.
	/// </summary>
	public class LzwParametersElement : ParameterElement
    {
        #region Constructors
        /// <summary>
        /// Construct a new element.
        /// </summary>
        public LzwParametersElement()
        {
        }

        /// <summary>
        /// Construct a new element by assigning to an existing atom in a sub-object.
        /// </summary>
        /// <param name="atom">Atom to take assignment.</param>
		/// <param name="host">Object that atom is a member of.</param>
        public LzwParametersElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                throw new System.ArgumentException(am.bkj(1512992882));
            }
        }

        /// <summary>
        /// Construct a new element by assigning to an existing object.
        /// </summary>
        /// <param name="obj">Object to take assignment.</param>
        public LzwParametersElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new System.ArgumentException(am.bkj(1512992830));
            }
        }

        /// <summary>
        /// Construct a new element and add it to a document.
        /// </summary>
        /// <param name="relation">Element that will host this element.</param>
        /// <param name="options">Creation options.</param>
        public LzwParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			Create(relation.Host!);
        }
        #endregion

        /// <summary>Clone this element.</summary>
        public override object Clone()
        {
            return Element.Clone<LzwParametersElement>(this, Indirect);
        }

        /// <summary>Get the minimum version of PDF required by an entry in this element.</summary>
        /// <param name="entry">Entry name.</param>
        /// <returns>Minimum PDF version.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            var v = base.GetEntryVersion(entry);
            if (v != PDFVersion.None)
            {
                return v;
            }

            // Colors above 4 and BitsPerComponent of 16 raise the required version, so the version
            // depends on the current values. With no Colors entry the default of 1 gives PDF 1.0,
            // and a BitsPerComponent of 16 gives PDF 1.5.
            if (entry == am.bkj(1513010628)) v = PDFVersion.PDF10;
            else if (entry == am.bkj(1512991845)) v = (EntryColors ?? 1) <= 4 ? PDFVersion.PDF10 : PDFVersion.PDF13;
            else if (entry == am.bkj(1512974987)) v = (EntryBitsPerComponent ?? 8) < 16 ? PDFVersion.PDF10 : PDFVersion.PDF15;
            else if (entry == am.bkj(1512992385)) v = PDFVersion.PDF10;
            else if (entry == am.bkj(1513008420)) v = PDFVersion.PDF10;

            return v;
        }

        /// <summary>Validate any contained object references and all child elements.</summary>
        /// <param name="validation">Element used for validation context.</param>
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

                validation.Start(am.bkj(1513010628));
                var entryPredictor = EntryPredictor;
                if (entryPredictor != null)
                {
                    // Only 1, 2 and 10 to 15 are accepted; any other number is reported.
                    switch (entryPredictor)
                    {
                        case 1:
                        case 2:
                        case 10:
                        case 11:
                        case 12:
                        case 13:
                        case 14:
                        case 15:
                            break;
                        default:
                            validation.ReportIncorrectEntryValue(entryPredictor.ToString()!);
                            break;
                    }
                }

                validation.Start(am.bkj(1512991845));
                var entryColors = EntryColors;
                // A missing Colors value is allowed; an explicit 0 or negative value is reported.
                if (entryColors != null && entryColors < 1)
                {
                    validation.ReportIncorrectEntryValue(entryColors.ToString()!);
                }

                validation.Start(am.bkj(1512974987));
                var entryBitsPerComponent = EntryBitsPerComponent;
                if (entryBitsPerComponent != null)
                {
                    switch (entryBitsPerComponent)
                    {
                        case 1:
                        case 2:
                        case 4:
                        case 8:
                        case 16:
                            // A listed bit depth is still reported when no predictor, or predictor
                            // 1, is in effect, because the setting only matters with prediction.
                            if ((entryPredictor ?? 1) <= 1)
                            {
                                validation.ReportIncorrectEntryValue(entryBitsPerComponent.ToString()!);
                            }
                            break;
                        default:
                            validation.ReportIncorrectEntryValue(entryBitsPerComponent.ToString()!);
                            break;
                    }
                }

                validation.Start(am.bkj(1512992385));
                var entryColumns = EntryColumns;
                // Zero is accepted; only negative column counts are reported.
                if (entryColumns != null && entryColumns < 0)
                {
                    validation.ReportIncorrectEntryValue(entryColumns.ToString()!);
                }

                validation.Start(am.bkj(1513008420));
                var entryEarlyChange = EntryEarlyChange;
                // Only 0 and 1 are valid, so a value such as 2 is reported.
                if (entryEarlyChange != null && (entryEarlyChange < 0 || entryEarlyChange > 1))
                {
                    validation.ReportIncorrectEntryValue(entryEarlyChange.ToString()!);
                }
            }
            catch (System.Exception ex)
            {
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// A predictor (Predictor) - Optional; PDF 1.0
        /// <para>The field is not inheritable.</para>
		/// </summary>

        public int? EntryPredictor
        {
            get
            {
                return GetNum(am.bkj(1513010628));
            }
            set
            {
                SetNum(am.bkj(1513010628), value);
            }
        }

		/// <summary>
		/// The number of color components in a sample (Colors) - Optional; PDF 1.3
		/// <para>The field is not inheritable.</para>
		/// </summary>
        /// <remarks>The value must be >= 1.</remarks>
        public int? EntryColors
        {
            get
            {
                return GetNum(am.bkj(1512991845));
            }
            set
            {
                SetNum(am.bkj(1512991845), value);
            }
        }

        /// <summary>
        /// The number of bits used to represent each *color* component in a sample (BitsPerComponent) - Optional; PDF 1.5
        /// <para>The field is not inheritable.</para>
		/// </summary>
        /// <remarks>The value must be 1, 2, 4, 8 or 16.</remarks>
        public int? EntryBitsPerComponent
        {
            get
            {
                return GetNum(am.bkj(1512974987));
            }
            set
            {
                SetNum(am.bkj(1512974987), value);
            }
        }

        /// <summary>
        /// The number of samples in a row (Columns) - Optional; PDF 1.0
        /// <para>The field is not inheritable.</para>
		/// </summary>
        /// <remarks>The value must be >= 0.</remarks>
        public int? EntryColumns
        {
            get
            {
                return GetNum(am.bkj(1512992385));
            }
            set
            {
                SetNum(am.bkj(1512992385), value);
            }
        }

        /// <summary>
        /// The code length change (EarlyChange) - Optional; PDF 1.0
        /// <para>The field is not inheritable.</para>
		/// </summary>
        /// <remarks>The value must be 0 or 1.</remarks>
        public int? EntryEarlyChange
        {
            get
            {
                return GetNum(am.bkj(1513008420));
            }
            set
            {
                SetNum(am.bkj(1513008420), value);
            }
        }


        /// <summary>Clear all cached element references.</summary>
        public override void ClearCache()
        {
            // This class caches no child elements, so it has nothing of its own to clear.
            base.ClearCache();
        }
    }
}
