using System;
using WebAlvetor.ABCpdf11.Atoms;  
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operations;

namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// Wrapper for LZW filter parameters.
	/// </summary>
	public class LzwParametersElement : ParameterElement {

		/// <summary>
		/// Creates a new instance of a LzwParametersElement.
		/// </summary>
		public LzwParametersElement() {
		}

		/// <summary>
		/// Creates a new instance of a LzwParametersElement wrapping an atom on a host document.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host document.</param>
		/// <exception cref="System.ArgumentException">Thrown if atom is not a valid element for this object.</exception>
		public LzwParametersElement(Atom atom, IndirectObject host) : this() {
			// Assign fails when the atom or host is unsuitable.
			if (!Assign(atom, host)) {
				throw new ArgumentException(Element.NullHostError);
			}
		}

		/// <summary>
		/// Creates a new instance of a LzwParametersElement wrapping an indirect object.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <exception cref="System.ArgumentException">Thrown if object is not a valid element for this object.</exception>
		public LzwParametersElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(Element.NullObjError);
			}
		}

		/// <summary>
		/// Creates a new indirect instance of a LzwParametersElement on the same host as the supplied relation.
		/// </summary>
		/// <param name="relation"></param>
		/// <param name="options">Optional parameter to specify if the instance should be direct.</param>
		public LzwParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Clone the element.
		/// </summary>
		/// <returns>Clone of element.</returns>
		public override object Clone() {
			return Element.Clone<LzwParametersElement>(this, Indirect);
		}

		/// <summary>
		/// Get the PDF version that created an entry.
		/// </summary>
		/// <param name="entry">Entry to get version information for.</param>
		/// <returns>PDF version the entry was introduced in, or PDFVersion.None
		/// if information is unavailable, or the entry is not recognized.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion ret = base.GetEntryVersion(entry);
			// Every LZW parameter key is reported as PDF 1.0.
			if (ret > PDFVersion.None) return ret;
			switch (entry) {
				case "Predictor":
					ret = PDFVersion.PDF10;
					break;
				case "Colors":
					ret = PDFVersion.PDF10;
					break;
				case "BitsPerComponent":
					ret = PDFVersion.PDF10;
					break;
				case "Columns":
					ret = PDFVersion.PDF10;
					break;
				case "EarlyChange":
					ret = PDFVersion.PDF10;
					break;
			};
			return ret;
		}

		/// <summary>
		/// Validate the element and all child elements.  Validation errors will
		/// be added to the validation object.
		/// </summary>
		/// <param name="validation">Validation context, and return validation failures.</param>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				this.ValidationContext = validation;
				{
					// optional entries
					validation.Start("Predictor");
					int? entryPredictor = EntryPredictor;
					validation.Start("Colors");
					// A null Colors compares false with 1, so only a present value below 1 is
					// reported; 0 and -3 both fail.
					int? entryColors = EntryColors; if (entryColors < 1) validation.ReportIncorrectEntryValue(entryColors.ToString()); 
					validation.Start("BitsPerComponent");
					int? entryBitsPerComponent = EntryBitsPerComponent;
					// Null means the entry is absent; otherwise only 1, 2, 4, 8 or 16 is allowed,
					// so 3 or 12 is reported.
					switch (entryBitsPerComponent) { 
						case null: case 1: case 2: case 4: case 8: case 16:
							break;
						default:
							validation.ReportIncorrectEntryValue(entryBitsPerComponent.ToString());
							break;
					}
					validation.Start("Columns");
					// Predictor, Columns and EarlyChange are only read, so a non-numeric value can
					// still fail, but no range is checked.
					int? entryColumns = EntryColumns;
					validation.Start("EarlyChange");
					int? entryEarlyChange = EntryEarlyChange;
				}
			} catch (System.Exception e) {
				validation.ReportException(this, e);
			} finally { this.ValidationContext = null; validation.Finish(this); }
		}

		/// <summary>
		/// Get or set optional Predictor entry (int?).
		/// </summary>
		public int? EntryPredictor {
			get {
				return GetNum("Predictor");
			}
			set {
				SetNum("Predictor", value);
			}
		}

		/// <summary>
		/// Get or set optional Colors entry (int?).
		/// </summary>
		public int? EntryColors {
			get {
				return GetNum("Colors");
			}
			set {
				SetNum("Colors", value);
			}
		}

		/// <summary>
		/// Get or set optional BitsPerComponent entry (int?).
		/// </summary>
		public int? EntryBitsPerComponent {
			get {
				return GetNum("BitsPerComponent");
			}
			set {
				SetNum("BitsPerComponent", value);
			}
		}

		/// <summary>
		/// Get or set optional Columns entry (int?).
		/// </summary>
		public int? EntryColumns {
			get {
				return GetNum("Columns");
			}
			set {
				SetNum("Columns", value);
			}
		}

		/// <summary>
		/// Get or set optional EarlyChange entry (int?).
		/// </summary>
		public int? EntryEarlyChange {
			get {
				return GetNum("EarlyChange");
			}
			set {
				SetNum("EarlyChange", value);
			}
		}

		/// <summary>
		/// Clear cached items.  If you modify the atoms or objects returned by element,
		/// you should clear the cache by using this method.
		/// </summary>
		public override void ClearCache() {
			// Nothing is cached here beyond what the base class holds.
			base.ClearCache();
		}

	}
} // namespace WebAlvetor.ABCpdf11.Elements
