/*
 * Wraps a PDF dictionary atom as a typed element with two optional entries, EntryG and EntryC,
 * each held as a generic Element that is looked up on first read and then cached. Construction
 * either binds an existing atom or object, failing with ArgumentException when the binding is
 * rejected, or creates a fresh dictionary through the Host of another element. GetEntryVersion,
 * Validate and ClearCache extend the base behaviour for these two entries. After a non-null read,
 * the getters keep returning the cached element until ClearCache drops it.
 */
using System;
namespace WebAlvetor.ABCpdf14.Elements {
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14;
	public class WebCaptureCommandSettingsElement : Element {
		#region Public Constructors
		public WebCaptureCommandSettingsElement() {}
		/// <summary>
		/// Assign accepts the atom only when the base binding succeeds and the atom is a DictAtom,
		/// so passing any other kind of atom throws here.
		/// </summary>
		public WebCaptureCommandSettingsElement(Atom atom, IndirectObject host) : this() { 
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}
		public WebCaptureCommandSettingsElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}
		/// <summary>
		/// Direct and Indirect set the Indirect flag before Create runs; Default leaves whatever
		/// value the base constructor set.
		/// </summary>
		public WebCaptureCommandSettingsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()  {
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		#endregion Public Constructors
		#region Public Overridden Methods
		public override bool Assign(Atom atom, IndirectObject host) {
			return (base.Assign(atom, host) && Atom is DictAtom);
		}
		public override Object Clone() {
			return Clone<WebCaptureCommandSettingsElement>(this, Indirect);
		}
		/// <summary>
		/// Defers to the base first. Only when it returns None are this class's two keys checked,
		/// each giving PDF10; any other key returns None.
		/// </summary>
		public override PDFVersion GetEntryVersion(String entry) {
			PDFVersion version = base.GetEntryVersion (entry);
			if (version != PDFVersion.None)
				return version;
			if (entry == am.bkj(1512973970)) {
				version = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1512994742)) {
				version = PDFVersion.PDF10;
			}
			return version;
		}
		public override void Validate(Validation validation) {
			try {
				// A false Start returns early, but the finally block still runs, so Finish is
				// called after every Start.
				if ( !validation.Start(this) )
					return;
				base.Validate(validation);
				ValidationContext = validation;
				// Neither entry is required: a null one is skipped without a report, and a present
				// one is validated with the same Validation object.
				validation.Start(am.bkj(1512973970));
				var entryG = EntryG;
				if (entryG != null)
					entryG.Validate(validation);
				validation.Start(am.bkj(1512994742));
				var entryC = EntryC;
				if (entryC != null)
					entryC.Validate(validation);
			}
			catch (Exception e) {
				// An exception from either child's validation is reported against this element
				// instead of propagating.
				validation.ReportException(this, e);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion Public Overridden Methods
		#region Public Properties
		public Element EntryG {
			get {
				// A null lookup is not cached, so later reads retry it. AnyEntryOK is set on the
				// returned element at every read, not only the first.
				if (mEntryG == null)
					mEntryG = GetElement<Element>(am.bkj(1512973970), false);
				var theElement = mEntryG;
				if (theElement != null)
					theElement.AnyEntryOK = true;
				return theElement;
			}
			set {
				// The cache takes whatever SetElement returns, so the next get sees the new
				// element without a lookup.
				mEntryG = SetElement(am.bkj(1512973970), false, null, value);
			}
		}
		public Element EntryC {
			get {
				if (mEntryC == null)
					mEntryC = GetElement<Element>(am.bkj(1512994742), false);
				var theElement = mEntryC;
				if (theElement != null)
					theElement.AnyEntryOK = true;
				return theElement;
			}
			set {
				mEntryC = SetElement(am.bkj(1512994742), false, null, value);
			}
		}
		#endregion Public Properties
		#region Public Override Methods
		public override void ClearCache() {
			base.ClearCache();
			mEntryG = null;
			mEntryC = null;
		}
		#endregion Public Override Methods
		#region Protected Internal Fields
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryG;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryC;
		#endregion Protected Internal Fields
		#region Internal Properties
		#endregion
	}
}
