using System;
#nullable enable

#pragma warning disable 1591
namespace WebAlvetor.ABCpdf11.Elements {
#pragma warning restore 1591

	/// <summary>
	/// Represents a DocMDP transform parameters element.
	/// </summary>
	public class DocMDPTransformParametersElement : TransformParametersElement {

		/// <summary>
		/// Creates a DocMDP transform parameters element.
		/// </summary>
		public DocMDPTransformParametersElement() : base() {
		}

		/// <summary>
		/// Creates a DocMDP transform parameters element from the supplied atom.
		/// </summary>
		/// <param name="atom">The atom to parse the DocMDP transform parameters element from. This can either 
		/// be a dictionary atom or a reference atom to a dictionary atom.</param>
		/// <param name="host">The PDF document that the atom relates to. This is used to resolve references 
		/// for modification and can be null if no modification is required.</param>
		public DocMDPTransformParametersElement(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject? host) : this() {
			// Construction fails outright rather than leaving an element bound to an atom that
			// Assign rejected.
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>
		/// Create a DocMDP transform parameters from the supplied indirect object. If the indirect object 
		/// contains more than 1 object it will only be used if it is a dictionary.
		/// </summary>
		public DocMDPTransformParametersElement(WebAlvetor.ABCpdf11.Objects.IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>
		/// Creates a new copy of DocMDP transform parameters relation, and inserts it into the relation's PDF document.
		/// </summary>
		/// <param name="relation">An related element that helps to define the destination of the copied non-root 
		/// objects. The element's <see cref="Element.Host" qualifyHint="false"/> property cannot be null.</param>
		public DocMDPTransformParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Default leaves Indirect as set by the parameterless constructor; only the explicit
			// options override it.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;

			// Throws if relation is null, since Host is read without a check.
			Create(relation.Host);
		}

		/// <summary>
		/// Create a copy of the current element
		/// </summary>
		public override object Clone() {
			// Passes the current Indirect flag so the copy keeps the same direct or indirect
			// placement.
			return Element.Clone<DocMDPTransformParametersElement>(this, Indirect);
		}

		/// <summary>
		/// Get the minimum PDF version that a named entry can be exported into PDF from.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			// Entries known to the base class take precedence; a zero result means the base does
			// not recognise the entry.
			var res = base.GetEntryVersion(entry);
			if (res != 0)
				return res;

			if (entry == am.bkj(1512978064))
				return PDFVersion.PDF10;

			if (entry == am.bkj(1512964928))
				return PDFVersion.PDF10;

			if (entry == am.bkj(1512991402))
				return PDFVersion.PDF10;

			// Zero signals an entry this class does not recognise, letting derived classes or
			// callers fall through.
			return 0;
		}

		/// <summary>
		/// Implements the Validate method specified in the <see cref="Element"/> object, applicable element 
		/// levels are published below.
		/// </summary>
		public override void Validate(Validation validation) {
			// Each entry is validated in turn under its own Start call so reports are attributed
			// to that entry name.
			try {
				if (!validation.Start(this))
					return;

				base.Validate(validation);
				// Set after base validation so base checks run without this element's context, and
				// cleared in finally.
				ValidationContext = validation;

				validation.Start(am.bkj(1512978064));
				{
					string? entry = EntryType;
					if (entry != am.bkj(1513011633) && entry != null)
						validation.ReportIncorrectEntryValue(entry);
				}

				validation.Start(am.bkj(1512964928));
				{
					var entry = EntryP;
					// P must lie in the range 1 to 3; a missing value is null, compares false both
					// ways and is not reported.
					if (entry < (1))
						validation.ReportIncorrectEntryValue(entry.ToString());
					if (entry > (3))
						validation.ReportIncorrectEntryValue(entry.ToString());
				}

				validation.Start(am.bkj(1512991402));
				{
					string? entry = EntryV;
					// A missing V entry is allowed; only a present value outside the two accepted
					// names is reported.
					if (entry != am.bkj(1513011611) && entry != am.bkj(1512979699) && entry != null)
						validation.ReportIncorrectEntryValue(entry);
				}
			} catch (Exception ex) {
				// Any exception is reported against this element instead of propagating, so
				// validation of siblings can continue.
				validation.ReportException(this, ex);
			} finally {
				ValidationContext = null;
				// Finish runs even when Start returned false, keeping Start and Finish paired.
				validation.Finish(this);
			}
		}

		#region Data Accessors

		/// <summary>
		/// Optional. An integer value indicating which author changes to the document are permitted.
		/// </summary>
		/// <remarks>
		/// <para>Permitted values range from 1 to 3.</para>
		/// </remarks>
		public int? EntryP {
			get {
				return GetNum(am.bkj(1512964928));
			}
			set {
				SetNum(am.bkj(1512964928), value);
			}
		}

		/// <summary>
		/// Optional. The version name of the transform parameters.
		/// </summary>
		public string? EntryV {
			get {
				return GetName(am.bkj(1512991402));
			}
			set {
				SetName(am.bkj(1512991402), value);
			}
		}
		#endregion

		/// <summary>
		/// Clears cached properties held in the element. This is useful when sharing elements 
		/// between PDF documents, passing from one PDF document to another. A call to the 
		/// method has the potential to impact performance, so it should be used sparingly.
		/// </summary>
		public override void ClearCache() {
			// No child objects are cached here, so only the base cache needs clearing.
			base.ClearCache();
		}
	}
}
