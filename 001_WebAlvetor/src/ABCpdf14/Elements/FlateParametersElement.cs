using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>Represents the filter parameters Flate.Filter</summary>
	/// <remarks>
	/// Some filters may have an optional counterpart called a predictor, which compensates 
	/// for the compression filter's effectiveness when it is applied to sample data for an image. 
	/// Predictors are based on a simple delta encoding algorithm; that is, each sample 
	/// value is replaced with the difference between it and some measure of the value of a previous
	/// sample (for example, the preceding sample). A decoder can restore the original
	/// sample values by replacing each sample difference with the sum of it and its
	/// predecessor. The predictor filters work by predicting how the next sample will behave
	/// and then encoding only the amount by which the prediction is incorrect.
	/// </remarks>
	/// <seealso cref = "FlateFilterElement"/>
	public class FlateParametersElement : ParameterElement {
		/// <summary>Create an FlateParametersElement</summary>
		public FlateParametersElement() {}
		
		/// <summary>Create an FlateParametersElement from an <see cref="Atom" /></summary>
		/// <param name="atom">Atom to reference.</param>
		/// <param name="host">IndiretObject which contains the Atom.</param>
		public FlateParametersElement(Atom atom, IndirectObject host)
			: this() {
				// Fails when the atom cannot be assigned to a parameter element.
				if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>Create an FlateParametersElement from an <see cref="IndirectObject" />.</summary>
		/// <param name="obj">IndirectObject to reference.</param>
		public FlateParametersElement(IndirectObject obj)
			: this() {
				// An object that cannot be assigned is rejected with an exception.
				if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>Create a FlateParametersElement that is a relation of relation.</summary>
		/// <param name="relation">Element to create a relation for.</param>
		/// <param name="options">How the objects should be created.</param>
		public FlateParametersElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
				// With Default the base class decides between direct and indirect, since the
				// parameterless constructor sets nothing.
				if (options == CreationOptions.Indirect) Indirect = true;
				if (options == CreationOptions.Direct) Indirect = false;
				Create(relation.Host);
		}

		/// <summary>ICloneable Support</summary>
		public override Object Clone() { return Clone<FlateParametersElement>(this, Indirect);}

		/// <summary>Gets the version of an entry. The result is a best guess unless it is PdfVersion.Unknown, 
		/// which is definitive.</summary>
		/// <param name = "entry">Entry to check version for.</param>
		/// <returns/>
		public override PDFVersion GetEntryVersion(string entry) {
			// Base class versions take priority over the rules below.
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;

			if (entry == am.bkj(1513010628)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512991845)) version = (EntryColors.GetValueOrDefault()<=4 ? PDFVersion.PDF10 : PDFVersion.PDF12);
			else if (entry == am.bkj(1512974987)) version = (EntryBitsPerComponent.GetValueOrDefault()<16 ? PDFVersion.PDF10 : PDFVersion.PDF15);
			else if (entry == am.bkj(1512992385)) version = PDFVersion.PDF10;
			return version;
		}

		/// <summary>Validity check</summary>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				#region entry Predictor==n
				validation.Start(am.bkj(1513010628));
				var vPredictor = EntryPredictor;
				// Only 1, 2 and 10 to 15 are accepted; an absent predictor is not checked.
				if (vPredictor!=null) switch ((Int32)vPredictor) {
                               case 1: break;
                               case 2: break;
                               case 10: break;
                               case 11: break;
                               case 12: break;
                               case 13: break;
                               case 14: break;
                               case 15: break;
                               default: validation.ReportIncorrectEntryValue(vPredictor.ToString()); break;
                           }
				#endregion
				
				#region entry Colors==n
				validation.Start(am.bkj(1512991845));
				var vColors = EntryColors;
				#endregion
				
				#region entry BitsPerComponent==n
				validation.Start(am.bkj(1512974987));
				var vBitsPerComponent = EntryBitsPerComponent;
				// Any value other than 1, 2, 4, 8 or 16 is always reported.
				if (vBitsPerComponent!=null) switch ((Int32)vBitsPerComponent) {
                              // Each listed value is also reported when the predictor is absent or
                              // at most 1, so bits per component is accepted only when a predictor
                              // greater than 1 is present; the same rule repeats for 2, 4, 8 and
                              // 16.
                              case 1: if (vPredictor.GetValueOrDefault()<=1) validation.ReportIncorrectEntryValue(vBitsPerComponent.ToString()); break;
                              case 2: if (vPredictor.GetValueOrDefault()<=1) validation.ReportIncorrectEntryValue(vBitsPerComponent.ToString()); break;
                              case 4: if (vPredictor.GetValueOrDefault()<=1) validation.ReportIncorrectEntryValue(vBitsPerComponent.ToString()); break;
                              case 8: if (vPredictor.GetValueOrDefault()<=1) validation.ReportIncorrectEntryValue(vBitsPerComponent.ToString()); break;
                              case 16: if (vPredictor.GetValueOrDefault()<=1) validation.ReportIncorrectEntryValue(vBitsPerComponent.ToString()); break;
                              default: validation.ReportIncorrectEntryValue(vBitsPerComponent.ToString()); break;
                           }
				#endregion
				
				#region entry Columns==n
				validation.Start(am.bkj(1512992385));
				var vColumns = EntryColumns;
				// Null compares false, so an absent value passes; zero also passes and only a
				// negative value is reported.
				if (vColumns<0) validation.ReportIncorrectEntryValue(vColumns.ToString());
				#endregion
			} catch (Exception exception) {
				// Exceptions become findings on this element.
				validation.ReportException(this,exception);
			} finally {
				// Cleared before Finish so later reads do not report into a finished run.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#region entries

		/// <summary>Gets or sets entry Predictor.</summary>
		/// <remarks>
		/// A code that selects the predictor algorithm, if any (see Section 3.3.3, “Predictor
		/// Filter Implementation”). If the predictor value is greater than 1, data is first
		/// decoded using the filter specified by the Filter entry and then post-processed
		/// to recover the original sample data.
		/// </remarks>
		public int? EntryPredictor {
			get {return GetNum(am.bkj(1513010628));}
			set{SetNum(am.bkj(1513010628), value);}
		}

		/// <summary>Gets or sets entry Colors.</summary>
		/// <remarks>
		/// The number of interleaved color components per sample.
		/// Valid values are 1, 3, and 4. For example, some types of TIFF-encoded CCITT4 or
		/// LZW image data use RGB (three component) data samples; thus, for these images a
		/// value of 3 would be expected for this parameter. This parameter is used only if the
		/// predictor selector (Predictor) is greater than 1. (Default value: 1.)
		/// </remarks>
		public int? EntryColors {
			// Absent reads as null; the version lookup above treats that as 0.
			get {return GetNum(am.bkj(1512991845));}
			set{SetNum(am.bkj(1512991845), value);}
		}

		/// <summary>Gets or sets entry BitsPerComponent.</summary>
		/// <remarks>
		/// The number of bits used to represent each color component in a
		/// sample. Valid values are 1, 2, 4, 8, and 16. For example, a TIFF-encoded color image
		/// may use 8 bits to represent each of three color components. This parameter is
		/// used only if the predictor selector (Predictor) is greater than 1. For PDF 1.5
		/// and later, 16 bits per component is allowed for the Flate and LZW predictors; for
		/// PDF 1.4 and earlier, the limit is 8.(Default value: 8.)
		/// </remarks>
		public int? EntryBitsPerComponent {
			get {return GetNum(am.bkj(1512974987));}
			set{SetNum(am.bkj(1512974987), value);}
		}

		/// <summary>Gets or sets entry Columns.</summary>
		/// <remarks>
		/// The number of samples in each row. This parameter is used only if the
		/// predictor selector (Predictor) is greater than 1. (Default value: 1.)
		/// </remarks>
		public int? EntryColumns {
			get {return GetNum(am.bkj(1512992385));}
			set{SetNum(am.bkj(1512992385), value);}
		}
		#endregion

		/// <summary>Clear all cached data</summary>
		public override void ClearCache() {base.ClearCache();}
	}
}
