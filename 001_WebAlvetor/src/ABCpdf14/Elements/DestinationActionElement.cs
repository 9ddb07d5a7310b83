using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;
using System.IO;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>PDF 1.6 TABLE 8.45 Go-To action</summary>
	public class DestinationActionElement : Element {

		[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
		protected DestinationElement mEntryD;

		/// <summary>Default constructor</summary>
		public DestinationActionElement () {
			// Go-To actions accept entries beyond D without them being treated as unknown.
			AnyEntryOK = true;
		}

		/// <summary>
		/// Throws unless the atom can be assigned and is a dictionary.
		/// </summary>
		public DestinationActionElement (WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host) : this () {
			if (!this.Assign (atom, host)) {
				throw new System.ArgumentException (am.bkj (1512992882));
			}
		}

		/// <summary>Creates an element by deep copying the indirect object provided.</summary>
		/// <param name="obj">The indirect object to be copied into the element.</param>
		public DestinationActionElement (WebAlvetor.ABCpdf14.Objects.IndirectObject obj) : this () {
			if (!this.Assign (obj)) {
				throw new System.ArgumentException (am.bkj (1512992830));
			}
		}

		/// <summary>Creates an element on deep copy of the provided relation.</summary>
		/// <param name="relation">The relation to be copied into the element.</param>
		public DestinationActionElement (WebAlvetor.ABCpdf14.Elements.Element relation, CreationOptions options = CreationOptions.Default) : this () {
			// CreationOptions.Default keeps the base indirect setting, because this constructor
			// never sets one itself.
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			this.Create (relation.Host);
		}

		/// <summary>Redirect the element to reference the specified atom.</summary>
		/// <param name="atom">The atom to be referenced.</param>
		/// <param name="host">The host indirect object the atom might belong to.</param>
		public override bool Assign (WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host) {
			// Assignment fails unless the target is a dictionary.
			return base.Assign (atom, host) && this.Atom is WebAlvetor.ABCpdf14.Atoms.DictAtom;
		}

		/// <summary>Provides version information of the specified entry by checking versions attributes of element, which can be ElementEntryVersionPDFAttribute or ElementEntryVersionExtensionAttribute.</summary>
		/// <parm name="entry">Name of the entry for which version information is to be provided.</parm>
		/// <returns>Version information of the specified entry, None if version information is not available.</returns>
		public override PDFVersion GetEntryVersion (string entry) {
			PDFVersion res = base.GetEntryVersion (entry);
			if (res != PDFVersion.None) {
				return res;
			}
			// D reports PDF 1.1, the version that introduced Go-To actions.
			if (entry == am.bkj (1512994389)) {
				return PDFVersion.PDF11;
			}
			return PDFVersion.None;
		}

		public override void Validate (Validation validation) {
			try {
				// Start returning false means this element should not be validated again, for
				// example when it was already visited through another reference.
				if (!validation.Start (this)) {
					return;
				}
				base.Validate (validation);
				this.ValidationContext = validation;
				validation.Start (am.bkj (1512994389));
				WebAlvetor.ABCpdf14.Elements.DestinationElement destinationEntryD = this.EntryD;
				// D is required, so a missing destination is reported; a present one is validated
				// in turn.
				if (destinationEntryD == null) {
					validation.ReportMissingRequiredEntry ();
				}
				if (destinationEntryD != null) {
					destinationEntryD.Validate (validation);
				}
			}
			catch (Exception error) {
				validation.ReportException (this, error);
			}
			finally {
				// Clearing the context and finishing always run, even after an early return or
				// exception.
				this.ValidationContext = null;
				validation.Finish (this);
			}
		}

		/// <summary>Destination to be jumped to</summary>
		public WebAlvetor.ABCpdf14.Elements.DestinationElement EntryD {
			get {
				if (mEntryD == null) {
					// The autodetect factory lets D be wrapped as whichever destination form the
					// stored value matches.
					mEntryD = this.GetElement<WebAlvetor.ABCpdf14.Elements.DestinationElement> (am.bkj (1512994389), false, WebAlvetor.ABCpdf14.Elements.ElementFactories.AutodetectFactory);
				}
				return mEntryD;
			}
			set { mEntryD = this.SetElement<WebAlvetor.ABCpdf14.Elements.DestinationElement> (am.bkj (1512994389), false, WebAlvetor.ABCpdf14.Elements.ElementFactories.AutodetectFactory, value); }
		}
	}
}
