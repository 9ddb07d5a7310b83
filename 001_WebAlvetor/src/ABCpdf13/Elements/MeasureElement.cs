using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operations;
namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>A class representing Measure objects.</summary>
	public class MeasureElement : Element {
		/// <summary>Initializes an empty object</summary>
		public MeasureElement() {}
		/// <summary>Initializes an object with an Atom and Host</summary>
		/// <param name="atom">Atom of arbitrary type.</param>
		/// <param name="host">IndirectObject that should be host to Atom&apos;s contents.</param>
		public MeasureElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) {
				throw new System.ArgumentException(am.bkj(1512992882));
			}
		}
		/// <summary>Initializes an object from an existing IndirectObject</summary>
		/// <param name="obj">IndirectObject object.</param>
		public MeasureElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new System.ArgumentException(am.bkj(1512992830));
			}
		}
		/// <summary>Initializes an object with another Element</summary>
		/// <param name="relation">Element that provides the required host.</param>
		/// <param name="options">CreationOptions object.</param>
		public MeasureElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) {
				this.Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				this.Indirect = false;
			}
			Create(relation.Host);
		}
		/// <summary>Assign an Atom and an IndirectObject</summary>
		/// <param name="atom">Atom of arbitrary type.</param>
		/// <param name="host">IndirectObject that should be host to Atom&apos;s contents.</param>
		/// <returns>True or False depending on sucess</returns>
		/// <since>7.0</since>
		public override bool Assign(Atom atom, IndirectObject host) {
			// Only dictionary atoms are accepted. Any other atom type makes the constructors
			// throw.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>Make a duplicate of this element</summary>
		public override object Clone() {
			return Element.Clone<MeasureElement>(this, this.Indirect);
		}
		/// <summary>
		/// Both entries report the earliest version. A newer version known to the base class still
		/// takes precedence.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion (entry);
			if (version != default(PDFVersion)) {
				return version;
			}
			if (entry == am.bkj(1512978064)) {
				version = PDFVersion.PDF10;
			} else if (entry == am.bkj(1512964490)) {
				version = PDFVersion.PDF10;
			}
			return version;
		}
		/// <summary>Specify if the object is valid</summary>
		/// <param name="validation">Validation object.</param>
		public override void Validate(Validation validation) {
			try {
				{
				if (!validation.Start(this)) {
					return;
				};
				base.Validate (validation);
				this.ValidationContext = validation;
				validation.Start(am.bkj(1512978064));
				{
					string s = this.EntryType;
					// Type is optional. When present, it must equal the single expected name.
					if (s != null && s != am.bkj(1513008052)) {
						validation.ReportIncorrectEntryValue(s);
					}
				}
				validation.Start(am.bkj(1512964490));
				{
					string s = this.EntrySubtype;
					// Subtype is optional. When present, it must be one of exactly two names, and
					// any other measurement system is reported as incorrect.
					if (s != null && s != am.bkj(1513010065) && s != am.bkj(1512998134)) {
						validation.ReportIncorrectEntryValue(s);
					}
				}
				}
			} catch (System.Exception x) {
				validation.ReportException(this, x);
			} finally {
				this.ValidationContext = null;
				validation.Finish (this);
			}
		}
		/// <summary>Get or set the Type entry of the Measure dictionary</summary>
		/// <remarks>The type of PDF object that this dictionary describes; if present, shall be Measure for a measure dictionary.</remarks>
		public string EntryType {
			get {
				return this.GetName(am.bkj(1512978064));
			}
			set {
				this.SetName(am.bkj(1512978064), value);
			}
		}
		/// <summary>Get or set the Subtype entry of the Measure dictionary</summary>
		/// <remarks>The name of the measurement system (that is, the format of the dictionary that follows). For objects designed
		/// according to 12.9, &ldquo;Extending Measurement Properties&rdquo;; examples include follows:
		/// <para>RL: rectilinear measure</para>
		/// <para>GEO: geospatial measure</para>
		/// <para/></remarks>
		public string EntrySubtype {
			get {
				return this.GetName(am.bkj(1512964490));
			}
			set {
				this.SetName(am.bkj(1512964490), value);
			}
		}
		/// <summary>Clear any cached variable</summary>
		public override void ClearCache() {
			// This class caches nothing of its own, so only the base cache is cleared.
			base.ClearCache();
		}
	}
}
