using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operations;
namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>A class representing MarkInformation objects in the structure tree</summary>
	public class MarkInformationElement : Element {
		/// <summary>Initializes an empty object</summary>
		public MarkInformationElement() {}
		/// <summary>Initializes an object with an Atom and Host</summary>
		/// <param name="atom">Atom of arbitrary type.</param>
		/// <param name="host">IndirectObject that should be host to Atom&apos;s contents.</param>
		public MarkInformationElement(Atom atom, IndirectObject host) : this() {
			// A failed Assign would leave an unusable element, so construction throws instead of
			// returning it.
			if (!Assign(atom, host)) {
				throw new System.ArgumentException(am.bkj(1512992882));
			}
		}
		/// <summary>Initializes an object from an existing IndirectObject</summary>
		/// <param name="obj">IndirectObject object.</param>
		public MarkInformationElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new System.ArgumentException(am.bkj(1512992830));
			}
		}
		/// <summary>Initializes an object with another Element</summary>
		/// <param name="relation">Element that provides the required host.</param>
		/// <param name="options">CreationOptions object.</param>
		public MarkInformationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// With Default, Indirect keeps the value the parameterless constructor gave it. Only
			// the explicit Indirect and Direct options override it.
			if (options == CreationOptions.Indirect) {
				this.Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				this.Indirect = false;
			}
			// Indirect is settled before Create runs in the relation's host.
			Create(relation.Host);
		}
		/// <summary>Assign an Atom and an IndirectObject</summary>
		/// <param name="atom">Atom of arbitrary type.</param>
		/// <param name="host">IndirectObject that should be host to Atom&apos;s contents.</param>
		/// <returns>True or False depending on sucess</returns>
		/// <since>7.0</since>
		public override bool Assign(Atom atom, IndirectObject host) {
			// Assign succeeds only when the base assignment succeeds and the atom is a dictionary.
			// Any other atom type makes the constructors below throw.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>Make a duplicate of this element</summary>
		public override object Clone() {
			return Element.Clone<MarkInformationElement>(this, this.Indirect);
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion (entry);
			// A version known to the base class wins. The entries below are consulted only when
			// the base returns the default value.
			if (version != default(PDFVersion)) {
				return version;
			}
			if (entry == am.bkj(1513008388)) {
				version = PDFVersion.PDF10;
			} else if (entry == am.bkj(1513009527)) {
				version = PDFVersion.PDF16;
			} else if (entry == am.bkj(1513008401)) {
				// This version combines the introducing version with a deprecation flag, so
				// callers should test flags rather than compare for equality.
				version = PDFVersion.PDF16 | PDFVersion.PDF20Deprecated;
			}
			return version;
		}
		/// <summary>Specify if the object is valid</summary>
		/// <param name="validation">Validation object.</param>
		public override void Validate(Validation validation) {
			try {
				{
				// Returning here still passes through the finally block, so Finish is called for
				// every Start on this element.
				if (!validation.Start(this)) {
					return;
				};
				base.Validate (validation);
				// ValidationContext is set after base validation and cleared in finally. It is
				// non-null only while this element's own entries are checked.
				this.ValidationContext = validation;
				validation.Start(am.bkj(1513008388));
				{
					// The flag is read but not tested. Any exception the read raises is reported
					// through the catch block.
					bool? v = this.EntryMarked;
				}
				validation.Start(am.bkj(1513009527));
				{
					bool? v = this.EntryUserProperties;
				}
				validation.Start(am.bkj(1513008401));
				{
					bool? v = this.EntrySuspects;
				}
				}
			} catch (System.Exception x) {
				validation.ReportException(this, x);
			} finally {
				this.ValidationContext = null;
				validation.Finish (this);
			}
		}
		/// <summary>Get or set the Marked entry of the MarkInformation dictionary</summary>
		/// <remarks>
		/// A flag indicating whether the document conforms to Tagged PDF conventions. If true, the document conforms to Tagged PDF
		/// conventions and conforming readers can rely on the logical structure hierarchy and page content order. If false or absent,
		/// the document might or might not conform to Tagged PDF conventions and logical structure hierarchy or page content order
		/// cannot be relied on.
		/// </remarks>
		public bool? EntryMarked {
			get {
				return this.GetBool(am.bkj(1513008388));
			}
			set {
				this.SetBool(am.bkj(1513008388), value);
			}
		}
		/// <summary>Get or set the UserProperties entry of the MarkInformation dictionary</summary>
		/// <remarks>
		/// A flag indicating whether the document uses structural attributes (strong structure) and contains user properties (see 14.7.5.3,
		/// &ldquo;User properties&rdquo;): true if it does or false if it does not. The best practice is to not have a UserProperties entry in MarkInformation
		/// if such an entry does not exist. Conforming readers can rely on the document not containing any structural attributes that would change
		/// the visual appearance of the document if their owner objects are ignored.
		/// </remarks>
		public bool? EntryUserProperties {
			get {
				return this.GetBool(am.bkj(1513009527));
			}
			set {
				this.SetBool(am.bkj(1513009527), value);
			}
		}
		/// <summary>Get or set the Suspects entry of the MarkInformation dictionary</summary>
		/// <remarks>
		/// A flag indicating whether the document may not conform to Tagged PDF conventions. This might occur
		/// if the document contains tagged content streams that are not reflected in the structure tree. (For example, this might happen if
		/// the document&apos;s content has been edited using a program that does not recognize tagged PDF.)
		/// </remarks>
		public bool? EntrySuspects {
			get {
				return this.GetBool(am.bkj(1513008401));
			}
			set {
				this.SetBool(am.bkj(1513008401), value);
			}
		}
		/// <summary>Clear any cached variable</summary>
		public override void ClearCache() {
			// This class caches nothing of its own, so only the base cache is cleared.
			base.ClearCache();
		}
	}
}
