using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Security.Cryptography;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operations;
using WebAlvetor.ABCpdf11.Fonts;
namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// Typed wrapper over a go-to action dictionary. D and SD are read lazily and cached.
	/// </summary>
	public class GoToActionElement : ActionElement {
		/// <summary>Storage for typed Element stored in protected Dictionary member.</summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryD;
		/// <summary>Storage for typed Element stored in protected Dictionary member.</summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected DestinationElement mEntrySD;

		/// <summary>Constructor.</summary>
		public GoToActionElement()
			: base() {
		}
		/// <summary>Constructor.</summary>
		/// <param name="atom">Underlying atom.</param>
		/// <param name="host">Host document.</param>
		public GoToActionElement(Atom atom, IndirectObject host)
			: this() {
			// Rejects at construction any atom this type cannot wrap.
			if (!Assign(atom, host)) {
				throw new System.ArgumentException(am.bkj(1512992882));
			}
		}
		/// <summary>Constructor.</summary>
		/// <param name="obj">IndirectObject to wrap.</param>
		public GoToActionElement(IndirectObject obj)
			: this() {
			if (!Assign(obj)) {
				throw new System.ArgumentException(am.bkj(1512992830));
			}
		}
		/// <summary>Constructor.</summary>
		/// <param name="relation">Related element.</param>
		/// <param name="options">Construction options.</param>
		public GoToActionElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			// Default keeps the base Indirect choice; only Indirect and Direct change it.
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			Create(relation.Host);
		}
		/// <summary>Clone element that may be assigned to a new Doc. Any referenced objects depended on by the Element will
		/// be added transitively.</summary>
		/// <returns>Cloned element.</returns>
		public override object Clone() {
			return (Element.Clone<GoToActionElement>(this, Indirect));
		}
		/// <summary>Internal use: get required entries for validation.</summary>
		/// <param name="entries">List of entries.</param>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// S and D are required. SD is optional.
			entries.AddRange(new string[] {
				am.bkj(1512988249), // S
				am.bkj(1512994389), // D
			});
		}
		/// <summary>Get version in which an entry was introduced.</summary>
		/// <param name="entry">Entry name.</param>
		/// <returns>Version.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			// Base-class versions win, and this table applies only to entries the base reports as
			// Unknown.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown) {
				return (version);
			}
			if (entry == am.bkj(1512988249)) { // S
				version = PDFVersion.PDF10;
			} else if (entry == am.bkj(1512994389)) { // D
				version = PDFVersion.PDF10;
			} else if (entry == am.bkj(1513007513)) { // SD
				// SD is a PDF 2.0 entry, so a document that uses it needs at least that version.
				version = PDFVersion.PDF20;
			}
			return (version);
		}
		/// <summary>Check element valid for required entries, value entries,
		/// value ranges, and object references.</summary>
		/// <param name="validation">Validation information.</param>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1512988249)); // S
				string e_S = EntryS;
				if (e_S == null) {
					validation.ReportMissingRequiredEntry();
				}
				// S must equal one fixed action name. Any other present value is reported.
				if (e_S != null && e_S != am.bkj(1512993221)) {
					validation.ReportIncorrectEntryValue(e_S);
				}
				validation.Start(am.bkj(1512994389)); // D
				Element e_D = EntryD;
				// D may be a name, a string or a destination. A present D is validated whatever
				// its form. A missing D is reported as a missing required entry.
				if (e_D == null) {
					validation.ReportMissingRequiredEntry();
				}
				if (e_D != null && e_D.Atom is NameAtom) {
					string e_D_Text = ((NameAtom)e_D.Atom).Text;
				}
				if (e_D != null && e_D.Atom is StringAtom) {
					string e_D_Text = ((StringAtom)e_D.Atom).Text;
				}
				if (e_D != null && e_D != null) {
					e_D.Validate(validation);
				}
				validation.Start(am.bkj(1513007513)); // SD
				DestinationElement e_SD = EntrySD;
				// SD is optional and is validated only when present.
				if (e_SD != null) {
					e_SD.Validate(validation);
				}
			}
			catch (System.Exception ex) {
				validation.ReportException(this, ex);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>Typed element for D dictionary entry.</summary>
		public Element EntryD {
			get {
				if (mEntryD == null) {
					Atom atom = DictAtom[am.bkj(1512994389)];
					// The type test uses the resolved atom, so an indirect reference to a name or
					// string still yields a plain Element around the original atom.
					Atom atomResolved = Host.Resolve(atom);
					// An absent D leaves the cache null, so each get retries the lookup.
					if (atomResolved != null) {
						if (atomResolved is NameAtom) {
							mEntryD = new Element(atom, Host);
						} else if (atomResolved is StringAtom) {
							mEntryD = new Element(atom, Host);
						} else {
							// Any other form is wrapped as a destination, and the autodetect
							// factory chooses the concrete destination type.
							mEntryD = GetElement<DestinationElement>(am.bkj(1512994389), false, (Element.Factory)ElementFactories.AutodetectFactory);
						}
					}
				}
				return mEntryD;
			}
			set {
				if (value != null && value.Atom is NameAtom) {
					mEntryD = SetElement<Element>(am.bkj(1512994389), false, (Element.Factory)ElementFactories.AutodetectFactory, value);
				} else if (value != null && value.Atom is StringAtom) {
					mEntryD = SetElement<Element>(am.bkj(1512994389), false, (Element.Factory)ElementFactories.AutodetectFactory, value);
				} else if (value is DestinationElement) {
					mEntryD = SetElement<DestinationElement>(am.bkj(1512994389), false, (Element.Factory)ElementFactories.AutodetectFactory, (DestinationElement)value);
				} else if (value != null) {
					mEntryD = SetElement<Element>(am.bkj(1512994389), false, (Element.Factory)ElementFactories.AutodetectFactory, value);
				} else {
					// Null removes D from the dictionary.
					mEntryD = SetElement<Element>(am.bkj(1512994389), false, null, (Element)null);
				}
			}
		}
		/// <summary>Typed element for SD dictionary entry.</summary>
		public DestinationElement EntrySD {
			get {
				if (mEntrySD == null) {
					mEntrySD = GetElement<DestinationElement>(am.bkj(1513007513), false, null);
				}
				return mEntrySD;
			}
			set { mEntrySD = SetElement<DestinationElement>(am.bkj(1513007513), false, null, value); }
		}
		/// <summary>Clear cached state. Should be called if the underlying object is changed by any mechanism other than the element modification API.</summary>
		public override void ClearCache() {
			// Clear both cached entries so the next get rereads the dictionary.
			base.ClearCache();
			mEntryD = null;
			mEntrySD = null;
		}
	}
}
