using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;
using System.IO;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>PDF 1.6 TABLE 3.8 Optional parameters for DCTDecode filter</summary>
	public class DctParametersElement : ParameterElement {

		/// <summary>Default constructor</summary>
		public DctParametersElement () {
		}

		/// <summary>
		/// Wraps an existing atom and throws if the base assignment fails; unlike the other two
		/// wrappers, this class does not require the atom to be a dictionary.
		/// </summary>
		public DctParametersElement (WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host) : this () {
			if (!this.Assign (atom, host)) {
				throw new System.ArgumentException (am.bkj (1512992882));
			}
		}

		/// <summary>Creates an element by deep copying the indirect object provided.</summary>
		/// <param name="obj">The indirect object to be copied into the element.</param>
		public DctParametersElement (WebAlvetor.ABCpdf14.Objects.IndirectObject obj) : this () {
			if (!this.Assign (obj)) {
				throw new System.ArgumentException (am.bkj (1512992830));
			}
		}

		/// <summary>Creates an element on deep copy of the provided relation.</summary>
		/// <param name="relation">The relation to be copied into the element.</param>
		public DctParametersElement (WebAlvetor.ABCpdf14.Elements.Element relation, CreationOptions options = CreationOptions.Default) : this () {
			// CreationOptions.Default keeps the indirect setting chosen by the base class.
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			this.Create (relation.Host);
		}

		/// <summary>Returns the element deeply cloned.</summary>
		public override object Clone () {
			return WebAlvetor.ABCpdf14.Elements.Element.Clone (this, Indirect);
		}

		/// <summary>Provides version information of the specified entry by checking versions attributes of element, which can be ElementEntryVersionPDFAttribute or ElementEntryVersionExtensionAttribute.</summary>
		/// <parm name="entry">Name of the entry for which version information is to be provided.</parm>
		/// <returns>Version information of the specified entry, None if version information is not available.</returns>
		public override PDFVersion GetEntryVersion (string entry) {
			// A version found by the base class takes priority over the entry table below.
			PDFVersion res = base.GetEntryVersion (entry);
			if (res != PDFVersion.None) {
				return res;
			}
			// ColorTransform is the only entry this class versions itself; others come from the
			// base or return None.
			if (entry == am.bkj (1513011771)) {
				return PDFVersion.PDF10;
			}
			return PDFVersion.None;
		}

		public override void Validate (Validation validation) {
			try {
				if (!validation.Start (this)) {
					return;
				}
				// The base validation runs first, so the shared parameter checks are reported
				// before ColorTransform.
				base.Validate (validation);
				this.ValidationContext = validation;
				validation.Start (am.bkj (1513011771));
				System.Nullable<int> numeric = this.EntryColorTransform;
				// Only 0 and 1 are accepted; for example 2 or -1 is reported, and a missing value
				// passes because the default depends on component count.
				switch (numeric) {
					case var potentialPatternVariable16 when potentialPatternVariable16.GetValueOrDefault () < 0 && potentialPatternVariable16.HasValue:
					case var potentialPatternVariable17 when potentialPatternVariable17.GetValueOrDefault () > 1 && potentialPatternVariable17.HasValue:
						validation.ReportIncorrectEntryValue (numeric.ToString ());
						break;
				}
			}
			catch (Exception error) {
				validation.ReportException (this, error);
			}
			finally {
				this.ValidationContext = null;
				validation.Finish (this);
			}
		}

		/// <summary>A code specifying the color transformation that shall be applied to the encoded data before decoding;
		/// Defined codes include:
		/// 0 - No transformation.
		/// 1 - If the image has three color components, RGB values shall be transformed to YUV before encoding and transformed back before decoding. 
		/// If the image has four components, CMYK values shall be transformed to YUVK before encoding and transformed back before decoding. 
		/// Default value: 1 if the image has at least three components, 0 otherwise.</summary>
		public System.Nullable<int> EntryColorTransform {
			get { return this.GetNum (am.bkj (1513011771)); }
			set { this.SetNum (am.bkj (1513011771), value); }
		}

		/// <summary>Clears all cached buffered elements.</summary>
		public override void ClearCache () {
			// Nothing is cached in this class, so only the base cache is cleared.
			base.ClearCache ();
		}
	}
}
