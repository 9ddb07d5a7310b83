using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operations;
namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>A class representing MarkupAnnotation objects</summary>
	public class MarkupAnnotationElement : AnnotationElement {
		/// <summary>Cached value for EntryPopup</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PopUpAnnotationElement mEntryPopup = null;
		/// <summary>Cached value for EntryRC</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryRC = null;
		/// <summary>Cached value for EntryIRT</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AnnotationElement mEntryIRT = null;
		/// <summary>Cached value for EntryExData</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ExternalDataElement mEntryExData = null;
		/// <summary>Initializes an empty object</summary>
		public MarkupAnnotationElement() {
			// Markup annotations default to indirect. The relation constructor can still switch to
			// direct through its options.
			this.Indirect = true;
		}
		/// <summary>Initializes an object with an Atom and Host</summary>
		/// <param name="atom">Atom of arbitrary type.</param>
		/// <param name="host">IndirectObject that should be host to Atom&apos;s contents.</param>
		public MarkupAnnotationElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) {
				throw new System.ArgumentException(am.bkj(1512992882));
			}
		}
		/// <summary>Initializes an object from an existing IndirectObject</summary>
		/// <param name="obj">IndirectObject object.</param>
		public MarkupAnnotationElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new System.ArgumentException(am.bkj(1512992830));
			}
		}
		/// <summary>Initializes an object with another Element</summary>
		/// <param name="relation">Element that provides the required host.</param>
		/// <param name="options">CreationOptions object.</param>
		public MarkupAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) {
				this.Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				this.Indirect = false;
			}
			Create(relation.Host);
		}
		/// <summary>Make a duplicate of this element</summary>
		public override object Clone() {
			return Element.Clone<MarkupAnnotationElement>(this, this.Indirect);
		}
		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries) {
			base.GetRequiredEntries (entries);
			// Subtype is added to the base annotation's required entries.
			entries.AddRange(new string[] { am.bkj(1512964490) });
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion (entry);
			if (version != default(PDFVersion)) {
				return version;
			}
			if (entry == am.bkj(1512964490)) {
				// Subtype reports an extension-level version, not a plain PDF version.
				version = PDFVersion.PDF17Extension3;
			} else if (entry == am.bkj(1512991442)) {
				version = PDFVersion.PDF11;
			} else if (entry == am.bkj(1512993931)) {
				version = PDFVersion.PDF13;
			} else if (entry == am.bkj(1512993915)) {
				version = PDFVersion.PDF15;
			} else if (entry == am.bkj(1512991744)) {
				version = PDFVersion.PDF15;
			} else if (entry == am.bkj(1513005791)) {
				version = PDFVersion.PDF15;
			} else if (entry == am.bkj(1513005781)) {
				version = PDFVersion.PDF15;
			} else if (entry == am.bkj(1513010644)) {
				version = PDFVersion.PDF16;
			} else if (entry == am.bkj(1512991598)) {
				version = PDFVersion.PDF16;
			} else if (entry == am.bkj(1513011063)) {
				version = PDFVersion.PDF17;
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
				validation.Start(am.bkj(1512964490));
				// Only the presence of Subtype is checked here. Its value is left to the base
				// class.
				if (this.EntrySubtype == null) {
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(am.bkj(1512991442));
				{
					string v = this.EntryT;
				}
				validation.Start(am.bkj(1512993931));
				{
					PopUpAnnotationElement e = this.EntryPopup;
					if (e != null) {
						// Popup must be indirect. A direct one is reported but still validated.
						if (e.Ref == null && this.ValidationContext != null) {
							this.ValidationContext.ReportNotIndirectObject();
						};
						e.Validate (validation);
					}
				}
				validation.Start(am.bkj(1512993915));
				{
					Element v = this.EntryRC;
					// The text of a string-form RC is read but not checked. Both string and stream
					// forms go on to element validation.
					if (v != null && v.Atom is StringAtom) {
						string s = ((StringAtom)v.Atom).Text;
					}
					if (v != null) {
						v.Validate (validation);
					}
				}
				validation.Start(am.bkj(1512991744));
				{
					string v = this.EntryCreationDate;
				}
				validation.Start(am.bkj(1513005791));
				{
					AnnotationElement e = this.EntryIRT;
					if (e != null) {
						// IRT must be indirect, like Popup.
						if (e.Ref == null && this.ValidationContext != null) {
							this.ValidationContext.ReportNotIndirectObject();
						};
						e.Validate (validation);
					}
				}
				validation.Start(am.bkj(1513005781));
				{
					string v = this.EntrySubj;
				}
				validation.Start(am.bkj(1513010644));
				{
					string s = this.EntryRT;
					// RT may be absent. When present, it must be one of exactly two names.
					if (s != null && s != am.bkj(1512987189) && s != am.bkj(1513012268)) {
						validation.ReportIncorrectEntryValue(s);
					}
				}
				validation.Start(am.bkj(1513011063));
				{
					// ExData is validated without an indirect check, unlike Popup and IRT.
					ExternalDataElement e = this.EntryExData;
					if (e != null) {
						e.Validate (validation);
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
		/// <summary>Get or set the T entry of the MarkupAnnotation dictionary</summary>
		/// <remarks>
		/// The text label that should be displayed in the title bar of the annotation’s pop-up window when open and active. This entry
		/// shall identify the user who added the annotation.
		/// </remarks>
		public string EntryT {
			get {
				return this.GetString(am.bkj(1512991442));
			}
			set {
				this.SetString(am.bkj(1512991442), value);
			}
		}
		/// <summary>Get or set the Popup entry of the MarkupAnnotation dictionary</summary>
		/// <remarks>
		/// A pop-up annotation (see 12.5.6.14, &ldquo;Pop-up Annotations&rdquo;) for entering or editing the text associated with this annotation.
		/// </remarks>
		public PopUpAnnotationElement EntryPopup {
			get {
				if (this.mEntryPopup == null) {
					this.mEntryPopup = this.GetElement<PopUpAnnotationElement>(am.bkj(1512993931), true);
				}
				return this.mEntryPopup;
			}
			set {
				this.mEntryPopup = this.SetElement(am.bkj(1512993931), true, value);
			}
		}
		/// <summary>Get or set the RC entry of the MarkupAnnotation dictionary</summary>
		/// <remarks>
		/// A rich text string shall be presented in the pop-up window when the user opens it (see 12.7.3.4, &ldquo;Rich Text Strings&rdquo;).
		/// </remarks>
		/// <notes>This element is assigned an Autodetect factory.</notes>
		public Element EntryRC {
			get {
				if (this.mEntryRC == null) {
					// The raw atom is kept so that a string can be wrapped as it stands. It is
					// resolved only to decide whether RC is a string or a stream.
					Atom ad = this.DictAtom[am.bkj(1512993915)];
					Atom a = this.Host.Resolve(ad);
					if (a != null) {
						if (a is StringAtom) {
							this.mEntryRC = new Element(ad, this.Host);
						} else {
							// Any non-string RC value is read as a text stream.
							this.mEntryRC = this.GetElement<TextStreamElement>(am.bkj(1512993915), true);
						}
					}
				}
				return this.mEntryRC;
			}
			set {
				// A string RC is stored with false and any other element with true. Null clears
				// the entry using false.
				if (value != null && value.Atom is StringAtom) {
					this.mEntryRC = this.SetElement(am.bkj(1512993915), false, value);
				} else if (value is TextStreamElement) {
					this.mEntryRC = this.SetElement(am.bkj(1512993915), true, value as TextStreamElement);
				} else if (value != null) {
					this.mEntryRC = this.SetElement(am.bkj(1512993915), true, value);
				} else {
					this.mEntryRC = this.SetElement(am.bkj(1512993915), false, null);
				}
			}
		}
		/// <summary>Get or set the CreationDate entry of the MarkupAnnotation dictionary</summary>
		/// <remarks>The date and time when the annotation was created.</remarks>
		public string EntryCreationDate {
			get {
				return this.GetString(am.bkj(1512991744));
			}
			set {
				this.SetString(am.bkj(1512991744), value);
			}
		}
		/// <summary>Get or set the IRT entry of the MarkupAnnotation dictionary</summary>
		/// <remarks>
		/// (In Reply To) A reference to the annotation that this annotation is in reply to.
		/// </remarks>
		/// <notes>This element is assigned an Autodetect factory.</notes>
		public AnnotationElement EntryIRT {
			get {
				if (this.mEntryIRT == null) {
					// The autodetect factory chooses the annotation wrapper type, so the returned
					// object may be a subclass of AnnotationElement.
					this.mEntryIRT = this.GetElement<AnnotationElement>(am.bkj(1513005791), true, ElementFactories.AutodetectFactory);
				}
				return this.mEntryIRT;
			}
			set {
				this.mEntryIRT = this.SetElement<AnnotationElement>(am.bkj(1513005791), true, ElementFactories.AutodetectFactory, value);
			}
		}
		/// <summary>Get or set the Subj entry of the MarkupAnnotation dictionary</summary>
		/// <remarks>Text representing a short description of the subject being addressed by the annotation.</remarks>
		public string EntrySubj {
			get {
				return this.GetString(am.bkj(1513005781));
			}
			set {
				this.SetString(am.bkj(1513005781), value);
			}
		}
		/// <summary>Get or set the RT entry of the MarkupAnnotation dictionary</summary>
		/// <remarks>A name specifying the relationship (the &ldquo;reply type”) between this annotation and one specified by IRT.</remarks>
		public string EntryRT {
			get {
				return this.GetName(am.bkj(1513010644));
			}
			set {
				this.SetName(am.bkj(1513010644), value);
			}
		}
		/// <summary>Get or set the IT entry of the MarkupAnnotation dictionary</summary>
		/// <remarks>A name describing the intent of the markup annotation; see 12.5.6.2, &ldquo;Markup Annotations.&rdquo;</remarks>
		public virtual string EntryIT {
			// EntryIT is virtual so that specific markup annotation classes can override how the
			// intent is read or written.
			get {
				return this.GetName(am.bkj(1512991598));
			}
			set {
				this.SetName(am.bkj(1512991598), value);
			}
		}
		/// <summary>Get or set the ExData entry of the MarkupAnnotation dictionary</summary>
		/// <remarks>A dictionary containing attributes that specify the annotation’s associated external data.</remarks>
		public ExternalDataElement EntryExData {
			get {
				if (this.mEntryExData == null) {
					this.mEntryExData = this.GetElement<ExternalDataElement>(am.bkj(1513011063));
				}
				return this.mEntryExData;
			}
			set {
				this.mEntryExData = this.SetElement(am.bkj(1513011063), false, value);
			}
		}
		/// <summary>Clear any cached variable</summary>
		public override void ClearCache() {
			base.ClearCache();
			// All four cached wrappers are dropped together with the base cache.
			this.mEntryPopup = null;
			this.mEntryRC = null;
			this.mEntryIRT = null;
			this.mEntryExData = null;
		}
	}
}
