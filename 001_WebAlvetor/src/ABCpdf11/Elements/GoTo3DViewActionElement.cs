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
	/// Typed wrapper over a go-to-3D-view action dictionary. TA and V are read lazily and cached.
	/// </summary>
	public class GoTo3DViewActionElement : ActionElement {
		/// <summary>Storage for typed Element stored in protected Dictionary member.</summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AnnotationElement mEntryTA;
		/// <summary>Storage for typed Element stored in protected Dictionary member.</summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryV;

		/// <summary>Constructor.</summary>
		public GoTo3DViewActionElement()
			: base() {
		}
		/// <summary>Constructor.</summary>
		/// <param name="atom">Underlying atom.</param>
		/// <param name="host">Host document.</param>
		public GoTo3DViewActionElement(Atom atom, IndirectObject host)
			: this() {
			// An atom this type cannot wrap is rejected at construction instead of producing an
			// unusable element.
			if (!Assign(atom, host)) {
				throw new System.ArgumentException(am.bkj(1512992882));
			}
		}
		/// <summary>Constructor.</summary>
		/// <param name="obj">IndirectObject to wrap.</param>
		public GoTo3DViewActionElement(IndirectObject obj)
			: this() {
			if (!Assign(obj)) {
				throw new System.ArgumentException(am.bkj(1512992830));
			}
		}
		/// <summary>Constructor.</summary>
		/// <param name="relation">Related element.</param>
		/// <param name="options">Construction options.</param>
		public GoTo3DViewActionElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			// Only the explicit Indirect or Direct options override the base choice. Default
			// leaves it unchanged.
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
			return (Element.Clone<GoTo3DViewActionElement>(this, Indirect));
		}
		/// <summary>Internal use: get required entries for validation.</summary>
		/// <param name="entries">List of entries.</param>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// S, TA and V are all required entries for this action.
			entries.AddRange(new string[] {
				am.bkj(1512988249), // S
				am.bkj(1513009624), // TA
				am.bkj(1512991402), // V
			});
		}
		/// <summary>Get version in which an entry was introduced.</summary>
		/// <param name="entry">Entry name.</param>
		/// <returns>Version.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			// Base versions take precedence, and this table is consulted only when the base
			// reports Unknown.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown) {
				return (version);
			}
			if (entry == am.bkj(1512988249)) { // S
				version = PDFVersion.PDF10;
			} else if (entry == am.bkj(1513009624)) { // TA
				version = PDFVersion.PDF10;
			} else if (entry == am.bkj(1512991402)) { // V
				version = PDFVersion.PDF10;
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
				// S must equal one fixed action name. A present value that differs is reported
				// with the value found.
				if (e_S != null && e_S != am.bkj(1512993051)) {
					validation.ReportIncorrectEntryValue(e_S);
				}
				validation.Start(am.bkj(1513009624)); // TA
				AnnotationElement e_TA = EntryTA;
				// TA is required, and a present annotation is validated recursively.
				if (e_TA == null) {
					validation.ReportMissingRequiredEntry();
				}
				if (e_TA != null) {
					e_TA.Validate(validation);
				}
				validation.Start(am.bkj(1512991402)); // V
				Element e_V = EntryV;
				// V may be a number, a name, a string or a view dictionary. Only the name form has
				// its value checked against the allowed set.
				if (e_V != null && e_V.Atom is NumAtom) {
					double e_V_Num = ((NumAtom)e_V.Atom).Num;
				}
				if (e_V != null && e_V.Atom is NameAtom) {
					string e_V_Name = ((NameAtom)e_V.Atom).Text;
					if (e_V_Name != null && e_V_Name != am.bkj(1512980394) && e_V_Name != am.bkj(1512998431) && e_V_Name != am.bkj(1512993842) && e_V_Name != am.bkj(1512964928) && e_V_Name != am.bkj(1512994389)) {
						validation.ReportIncorrectEntryValue(e_V_Name);
					}
				}
				if (e_V != null && e_V.Atom is StringAtom) {
					string e_V_Text = ((StringAtom)e_V.Atom).Text;
				}
				if (e_V != null && e_V != null) {
					e_V.Validate(validation);
				}
			}
			catch (System.Exception ex) {
				// Exceptions, for example from resolving V, become validation reports instead of
				// escaping.
				validation.ReportException(this, ex);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>Typed element for TA dictionary entry.</summary>
		public AnnotationElement EntryTA {
			get {
				if (mEntryTA == null) {
					// The autodetect factory picks the concrete annotation type from the
					// dictionary contents.
					mEntryTA = GetElement<AnnotationElement>(am.bkj(1513009624), false, (Element.Factory)ElementFactories.AutodetectFactory);
				}
				return mEntryTA;
			}
			set { mEntryTA = SetElement<AnnotationElement>(am.bkj(1513009624), false, (Element.Factory)ElementFactories.AutodetectFactory, value); }
		}
		/// <summary>Typed element for V dictionary entry.</summary>
		public Element EntryV {
			get {
				if (mEntryV == null) {
					// The raw atom is kept for Element, but the type test uses the resolved atom,
					// so an indirect reference to a number, name or string is still treated as a
					// simple value.
					Atom atom = DictAtom[am.bkj(1512991402)];
					Atom atomResolved = Host.Resolve(atom);
					// An absent V leaves the cache null, so the next get looks it up again.
					if (atomResolved != null) {
						if (atomResolved is NumAtom) {
							mEntryV = new Element(atom, Host);
						} else if (atomResolved is NameAtom) {
							mEntryV = new Element(atom, Host);
						} else if (atomResolved is StringAtom) {
							mEntryV = new Element(atom, Host);
						} else {
							// Anything that is not a number, name or string is treated as a 3D
							// view dictionary.
							mEntryV = GetElement<D3DViewElement>(am.bkj(1512991402), false, null);
						}
					}
				}
				return mEntryV;
			}
			set {
				if (value != null && value.Atom is NumAtom) {
					mEntryV = SetElement<Element>(am.bkj(1512991402), false, (Element.Factory)ElementFactories.AutodetectFactory, value);
				} else if (value != null && value.Atom is NameAtom) {
					mEntryV = SetElement<Element>(am.bkj(1512991402), false, (Element.Factory)ElementFactories.AutodetectFactory, value);
				} else if (value != null && value.Atom is StringAtom) {
					mEntryV = SetElement<Element>(am.bkj(1512991402), false, (Element.Factory)ElementFactories.AutodetectFactory, value);
				} else if (value is D3DViewElement) {
					mEntryV = SetElement<D3DViewElement>(am.bkj(1512991402), false, null, (D3DViewElement)value);
				} else if (value != null) {
					mEntryV = SetElement<Element>(am.bkj(1512991402), false, (Element.Factory)ElementFactories.AutodetectFactory, value);
				} else {
					// Null removes V from the dictionary.
					mEntryV = SetElement<Element>(am.bkj(1512991402), false, null, (Element)null);
				}
			}
		}
		/// <summary>Clear cached state. Should be called if the underlying object is changed by any mechanism other than the element modification API.</summary>
		public override void ClearCache() {
			// Both cached entries must be cleared, or EntryTA and EntryV return stale wrappers
			// after an outside edit.
			base.ClearCache();
			mEntryTA = null;
			mEntryV = null;
		}
	}
}
