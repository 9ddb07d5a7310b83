using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operations;
namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>A class representing MarkedContentReference objects in the structure tree</summary>
	public class MarkedContentReferenceElement : Element {
		/// <summary>Cached value for EntryPg</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PageObjectElement mEntryPg = null;
		/// <summary>Cached value for EntryStm</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FormXObjectElement mEntryStm = null;
		/// <summary>Cached value for EntryStmOwn</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryStmOwn = null;
		/// <summary>Initializes an empty object</summary>
		public MarkedContentReferenceElement() {}
		/// <summary>Initializes an object with an Atom and Host</summary>
		/// <param name="atom">Atom of arbitrary type.</param>
		/// <param name="host">IndirectObject that should be host to Atom&apos;s contents.</param>
		public MarkedContentReferenceElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) {
				throw new System.ArgumentException(am.bkj(1512992882));
			}
		}
		/// <summary>Initializes an object from an existing IndirectObject</summary>
		/// <param name="obj">IndirectObject object.</param>
		public MarkedContentReferenceElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new System.ArgumentException(am.bkj(1512992830));
			}
		}
		/// <summary>Initializes an object with another Element</summary>
		/// <param name="relation">Element that provides the required host.</param>
		/// <param name="options">CreationOptions object.</param>
		public MarkedContentReferenceElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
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
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>Make a duplicate of this element</summary>
		public override object Clone() {
			return Element.Clone<MarkedContentReferenceElement>(this, this.Indirect);
		}
		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries) {
			base.GetRequiredEntries (entries);
			// Type and MCID are required here. These are the same two entries Validate reports as
			// missing when absent.
			entries.AddRange(new string[] { am.bkj(1512978064), am.bkj(1513005792) });
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion (entry);
			if (version != default(PDFVersion)) {
				return version;
			}
			if (entry == am.bkj(1512978064)) {
				version = PDFVersion.PDF10;
			} else if (entry == am.bkj(1513005823)) {
				version = PDFVersion.PDF10;
			} else if (entry == am.bkj(1513005812)) {
				version = PDFVersion.PDF10;
			} else if (entry == am.bkj(1513005762)) {
				version = PDFVersion.PDF10;
			} else if (entry == am.bkj(1513005792)) {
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
					// A missing Type is reported as missing. Any present value other than the
					// single expected name is reported as incorrect.
					if (s == null) {
						validation.ReportMissingRequiredEntry();
					} else if (s != am.bkj(1513009915)) {
						validation.ReportIncorrectEntryValue(s);
					}
				}
				validation.Start(am.bkj(1513005823));
				{
					PageObjectElement e = this.EntryPg;
					if (e != null) {
						// The page must be an indirect object. A direct one is reported but is
						// still validated.
						if (e.Ref == null && this.ValidationContext != null) {
							this.ValidationContext.ReportNotIndirectObject();
						};
						e.Validate (validation);
					}
				}
				validation.Start(am.bkj(1513005812));
				{
					FormXObjectElement e = this.EntryStm;
					if (e != null) {
						// Stm follows the same rule as Pg: it must be indirect, and it is
						// validated either way.
						if (e.Ref == null && this.ValidationContext != null) {
							this.ValidationContext.ReportNotIndirectObject();
						};
						e.Validate (validation);
					}
				}
				validation.Start(am.bkj(1513005762));
				{
					// StmOwn is only recorded as seen and is not validated here.
					Element e = this.EntryStmOwn;
					if (e != null && this.ValidationContext != null) {
						this.ValidationContext.Seen(e.Ref);
					}
				}
				validation.Start(am.bkj(1513005792));
				{
					int? v = this.EntryMCID;
					// Only the absence of MCID is reported. Its numeric value is not
					// range-checked.
					if (v == null) {
						validation.ReportMissingRequiredEntry();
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
		/// <summary>Get or set the Type entry of the MarkedContentReference dictionary</summary>
		/// <remarks>
		/// The type of PDF object that this dictionary describes; shall be MCR (see 14.7.5.4, &ldquo;Marked-content sequence reference&rdquo;).
		/// </remarks>
		public string EntryType {
			get {
				return this.GetName(am.bkj(1512978064));
			}
			set {
				this.SetName(am.bkj(1512978064), value);
			}
		}
		/// <summary>Get or set the Pg entry of the MarkedContentReference dictionary</summary>
		/// <remarks>
		/// A page object denoting the page on which the graphics objects in question appear.
		/// </remarks>
		public PageObjectElement EntryPg {
			get {
				// Only a non-null result is cached, so a missing Pg entry is looked up again on
				// every access.
				if (this.mEntryPg == null) {
					this.mEntryPg = this.GetElement<PageObjectElement>(am.bkj(1513005823), true);
				}
				return this.mEntryPg;
			}
			set {
				// The cache takes whatever SetElement returns, so it stays in step with the
				// dictionary.
				this.mEntryPg = this.SetElement(am.bkj(1513005823), true, value);
			}
		}
		/// <summary>Get or set the Stm entry of the MarkedContentReference dictionary</summary>
		/// <remarks>
		/// A content stream containing the marked content sequence with which this structure element is associated.
		/// </remarks>
		public FormXObjectElement EntryStm {
			get {
				if (this.mEntryStm == null) {
					this.mEntryStm = this.GetElement<FormXObjectElement>(am.bkj(1513005812), true);
				}
				return this.mEntryStm;
			}
			set {
				this.mEntryStm = this.SetElement(am.bkj(1513005812), true, value);
			}
		}
		/// <summary>Get or set the StmOwn entry of the MarkedContentReference dictionary</summary>
		/// <remarks>
		/// An optional annotation or page object containing the marked content sequence with which this structure element is associated.
		/// </remarks>
		public Element EntryStmOwn {
			get {
				if (this.mEntryStmOwn == null) {
					// Unlike Pg and Stm, StmOwn is read without the true flag and written with
					// false.
					this.mEntryStmOwn = this.GetElement<Element>(am.bkj(1513005762));
				}
				return this.mEntryStmOwn;
			}
			set {
				this.mEntryStmOwn = this.SetElement(am.bkj(1513005762), false, value);
			}
		}
		/// <summary>Get or set the MCID entry of the MarkedContentReference dictionary</summary>
		/// <remarks>
		/// The marked-content identifier (see 14.6, &ldquo;Marked Content&rdquo;) of the marked-content sequence or annotation.
		/// </remarks>
		public int? EntryMCID {
			get {
				return this.GetNum(am.bkj(1513005792));
			}
			set {
				this.SetNum(am.bkj(1513005792), value);
			}
		}
		/// <summary>Clear any cached variable</summary>
		public override void ClearCache() {
			base.ClearCache();
			// Every cached wrapper must be reset here. Otherwise a stale element would outlive
			// changes to the underlying dictionary.
			this.mEntryPg = null;
			this.mEntryStm = null;
			this.mEntryStmOwn = null;
		}
	}
}
