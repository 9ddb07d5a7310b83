/*
 * Wraps a small animation-style dictionary as typed accessors over four entries, reports the PDF
 * version each needs, and validates their values. It binds only to dictionaries, so the atom and
 * object constructors throw otherwise. Every entry is read straight from the dictionary on each
 * access, so nothing is cached.
 */
namespace WebAlvetor.ABCpdf14.Elements {
	using System;
	using WebAlvetor.ABCpdf14.Atoms;
	using WebAlvetor.ABCpdf14.Objects;
	//
	public class D3DAnimationStyleElement : Element {
		public D3DAnimationStyleElement() : base() {
		}
		public D3DAnimationStyleElement (Atom atom, IndirectObject host) : this() {
			if (!this.Assign (atom, host)) { throw new System.ArgumentException ("Cannot create element from atom"); }
		}
		public D3DAnimationStyleElement(IndirectObject obj) : this() {
			if (!this.Assign (obj)) { throw new System.ArgumentException ("Cannot create element from object"); }
		}
		/// <summary>
		/// With Default, Indirect keeps the base constructor's setting. A null relation throws when
		/// its Host is read.
		/// </summary>
		public D3DAnimationStyleElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) { this.Indirect = true; }
			if (options == CreationOptions.Direct) { this.Indirect = false; }
			this.Create(relation.Host);
		}
		/// <inheritdoc/>
		public override bool Assign(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host) {
			// Returns false unless the base binding succeeds and the atom is a dictionary, which
			// makes the constructors throw.
			return (base.Assign (atom, host) && this.Atom is DictAtom);
		}
		public override object Clone() { return Clone<D3DAnimationStyleElement>(this, this.Indirect); }
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion entryVersion = base.GetEntryVersion(entry);
			// A version the base class knows is returned as is; all four known entries are
			// valid from PDF 1.0.
			if (entryVersion != PDFVersion.None) { return entryVersion; }
			switch (entry) {
				case "Type":
				case "Subtype":
				case "PC":
				case "TM":
					entryVersion = PDFVersion.PDF10;
					break;
			}
			return entryVersion;
		}
		public override void Validate(Validation validation) {
			try {
				// An early return still reaches the finally block, so Finish runs and the context
				// is cleared.
				if (!validation.Start(this)) { return; }
				//
				base.Validate (validation);
				//
				this.ValidationContext = validation;
				//
				validation.Start("Type");
				var Type = this.EntryType;   // optional
				// Type may be absent. When present it must equal TypeEnum.D3D.
				if (Type != TypeEnum.D3D &&
					Type != null) { validation.ReportIncorrectEntryValue(Type); }
				//
				validation.Start("Subtype");
				// Subtype may be absent, or else must be one of the three listed constants.
				var Subtype = this.EntrySubtype;   // optional
				if (Subtype != SubtypeEnum.Linear &&
					Subtype != SubtypeEnum.EaseIn &&
					Subtype != SubtypeEnum.EaseOut &&
					Subtype != null) { validation.ReportIncorrectEntryValue(Subtype); }
				//
				validation.Start("PC");
				var PC = this.EntryPC;   // optional
				//
				validation.Start("TM");
				var TM = this.EntryTM;   // optional
				// TM is nullable, so an absent TM makes the comparison false and nothing is
				// reported. A present value of 0 or -1 is reported, while 2.5 passes.
				if (TM <= 0) { validation.ReportIncorrectEntryValue(TM.ToString()); }
				//
			} catch (Exception e) {
				// Any exception from an entry read is reported against this element rather than
				// thrown.
				validation.ReportException(this, e);
			} finally {
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}
		public string EntryType {
			get{ return this.GetName("Type"); }
			set{ this.SetName("Type", value); }
		}
		public string EntrySubtype {
			get{ return this.GetName("Subtype"); }
			set{ this.SetName("Subtype", value); }
		}
		public int? EntryPC {
			get{ return this.GetNum("PC"); }
			set{ this.SetNum("PC", value); }
		}
		public double? EntryTM {
			get{ return this.GetReal("TM"); }
			set{ this.SetReal("TM", value); }
		}
		/// <summary>
		/// This class caches no fields, so only the base cache is cleared.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
		}
	}
}
