/*
 * Wraps a PDF dictionary as typed properties that read and write its named entries by key, reports
 * the PDF version each entry needs, and checks the entries against their allowed values. An
 * instance either binds an existing atom or indirect object, throwing when it is not a dictionary,
 * or creates a new dictionary in another element's host. Validate opens each entry with Start
 * before reading it and collects problems in the Validation object instead of throwing. The Window
 * sub-dictionary is cached in a field that ClearCache resets.
 */
namespace WebAlvetor.ABCpdf14.Elements {
	using System;
	using WebAlvetor.ABCpdf14.Atoms;
	using WebAlvetor.ABCpdf14.Objects;
	//
	public class D3DActivationElement : Element {
		/// <summary>
		/// Cached wrapper for the Window entry. The first read of EntryWindow fills it, and
		/// ClearCache resets it to null.
		/// </summary>
		protected RichMediaWindowElement mEntryWindow;
		public D3DActivationElement() : base() {
		}
		/// <summary>
		/// Throws when Assign rejects the atom, which the override below does whenever the bound
		/// atom is not a dictionary.
		/// </summary>
		public D3DActivationElement (Atom atom, IndirectObject host) : this() {
			if (!this.Assign (atom, host)) { throw new System.ArgumentException ("Cannot create element from atom"); }
		}
		public D3DActivationElement(IndirectObject obj) : this() {
			if (!this.Assign (obj)) { throw new System.ArgumentException ("Cannot create element from object"); }
		}
		/// <summary>
		/// With Default, Indirect keeps whatever the base constructor set. The new dictionary is
		/// created in the relation's host, so a null relation throws here.
		/// </summary>
		public D3DActivationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) { this.Indirect = true; }
			if (options == CreationOptions.Direct) { this.Indirect = false; }
			this.Create(relation.Host);
		}
		/// <inheritdoc/>
		public override bool Assign(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host) {
			// Both steps must hold: the base binding must succeed and the bound atom must be a
			// dictionary. Otherwise this returns false, which the constructors turn into an
			// ArgumentException.
			return (base.Assign (atom, host) && this.Atom is DictAtom);
		}
		public override object Clone() { return Clone<D3DActivationElement>(this, this.Indirect); }
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion entryVersion = base.GetEntryVersion(entry);
			// A version the base class knows wins; the switch below versions only the entries it
			// leaves at None.
			if (entryVersion != PDFVersion.None) { return entryVersion; }
			switch (entry) {
				case "A":
				case "AIS":
				case "D":
				case "DIS":
					entryVersion = PDFVersion.PDF10;
					break;
				case "TB":
				case "NP":
					entryVersion = PDFVersion.PDF17;
					break;
				case "Style":
				case "Window":
				case "Transparent":
					entryVersion = PDFVersion.PDF17Extension3;
					break;
			}
			return entryVersion;
		}
		public override void Validate(Validation validation) {
			try {
				// Returning here still runs the finally block, so Finish is called and the context
				// is cleared even when this element is skipped.
				if (!validation.Start(this)) { return; }
				//
				base.Validate (validation);
				//
				this.ValidationContext = validation;
				//
				validation.Start("A");
				// Each name check lets an absent entry (null) pass. Any name other than the listed
				// constants is reported as an incorrect value.
				var A = this.EntryA;
				if (A != ActivationStrengthEnum.Text &&
					A != ActivationStrengthEnum.HyperLink &&
					A != ActivationStrengthEnum.Container &&
					A != null) { validation.ReportIncorrectEntryValue(A); }
				//
				validation.Start("AIS");
				var AIS = this.EntryAIS;
				if (AIS != AfterActivationStateEnum.Hidden &&
					AIS != AfterActivationStateEnum.Shown &&
					AIS != null) { validation.ReportIncorrectEntryValue(AIS); }
				//
				validation.Start("D");
				var D = this.EntryD;
				if (D != DeactivationStyleEnum.None &&
					D != DeactivationStyleEnum.Fade &&
					D != DeactivationStyleEnum.Hyperlink &&
					D != null) { validation.ReportIncorrectEntryValue(D); }
				//
				validation.Start("DIS");
				// DIS accepts the restore constant or either of the two constants that AIS
				// accepts.
				var DIS = this.EntryDIS;
				if (DIS != AfterDeactivationStateEnum.Restore &&
					DIS != AfterActivationStateEnum.Hidden &&
					DIS != AfterActivationStateEnum.Shown &&
					DIS != null) { validation.ReportIncorrectEntryValue(DIS); }
				//
				validation.Start("TB");
				var TB = this.EntryTB;   // optional
				//
				validation.Start("NP");
				var NP = this.EntryNP;   // optional
				//
				validation.Start("Style");
				var Style = this.EntryStyle;   // optional
				if (Style != NavigationStyleEnum.Windowed &&
					Style != NavigationStyleEnum.Unwindowed &&
					Style != null) { validation.ReportIncorrectEntryValue(Style); }
				//
				validation.Start("Window");
				var Window = this.EntryWindow;   // optional
				// The window sub-dictionary is validated recursively with the same Validation
				// object, only when present.
				if (Window != null) { Window.Validate (validation); }
				//
				validation.Start("Transparent");
				var Transparent = this.EntryTransparent;   // optional
				//
			} catch (Exception e) {
				// Any exception raised while reading entries is reported against this element and
				// does not leave Validate.
				validation.ReportException(this, e);
			} finally {
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}
		public string EntryA {
			get{ return this.GetName("A"); }
			set{ this.SetName("A", value); }
		}
		public string EntryAIS {
			get{ return this.GetName("AIS"); }
			set{ this.SetName("AIS", value); }
		}
		public string EntryD {
			get{ return this.GetName("D"); }
			set{ this.SetName("D", value); }
		}
		public string EntryDIS {
			get{ return this.GetName("DIS"); }
			set{ this.SetName("DIS", value); }
		}
		public bool? EntryTB {
			get{ return this.GetBool("TB"); }
			set{ this.SetBool("TB", value); }
		}
		public bool? EntryNP {
			get{ return this.GetBool("NP"); }
			set{ this.SetBool("NP", value); }
		}
		public string EntryStyle {
			get{ return this.GetName("Style"); }
			set{ this.SetName("Style", value); }
		}
		public RichMediaWindowElement EntryWindow {
			// Reads the dictionary only while the cache is empty. The setter replaces the cache
			// with the element SetElement returns.
			get{ if (this.mEntryWindow == null) { this.mEntryWindow = this.GetElement<RichMediaWindowElement>("Window", false, null); }; return this.mEntryWindow; }
			set{ this.mEntryWindow = this.SetElement<RichMediaWindowElement>("Window", false, null, value); }
		}
		public bool? EntryTransparent {
			get{ return this.GetBool("Transparent"); }
			set{ this.SetBool("Transparent", value); }
		}
		public override void ClearCache() {
			base.ClearCache();
			// Clearing the cached window makes the next EntryWindow read rebuild it from the
			// dictionary.
			this.mEntryWindow = null;
		}
	}
}
