/*
 * Models an action dictionary that refers to a file specification and a destination. Its entries
 * are exposed either as cached element wrappers or as plain values read on each access. EntryD
 * looks at the resolved atom to choose between a plain Element for name or string values and a
 * DestinationElement for anything else. GetRequiredEntries adds three keys to the base list.
 * Validate reports each of those keys that is missing, checks the S value against one allowed
 * name, and then validates the nested elements.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Encryption;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operators;
namespace WebAlvetor.ABCpdf13.Elements {
	public class RemoteGoToActionElement : ActionElement {

		#region properties

	#region property EntryF {
		/// <summary>
		/// Gets or sets the EntryF property.
		/// </summary>
		/// <value>This type is > FileSpecificationElement</value>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;
		/// <summary>
		/// Same lazy pattern as the array entries, but for a single FileSpecificationElement; a
		/// null result is not cached, so the next get looks the entry up again.
		/// </summary>
		public FileSpecificationElement EntryF {
			get {
				if (mEntryF == null) {
					mEntryF = GetElement<FileSpecificationElement>(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory);
				}
				return mEntryF;
			}
			set {
				mEntryF = SetElement<FileSpecificationElement>(am.bkj(1512980394), false, ElementFactories.FileSpecificationFactory, value);
			}
		}
	#endregion //EntryF

	#region property EntryD {
		/// <summary>
		/// Gets or sets the EntryD property.
		/// </summary>
		/// <value>This type is > NameAtom | StringAtom | Element</value>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryD;
		public Element EntryD {
			get {
				if (mEntryD == null) {
					// Host.Resolve is used only to test the kind of value. The plain Element is
					// built on the original atom, so it keeps the form held in the dictionary.
					Atom atom = DictAtom[am.bkj(1512994389)];
					Atom resolvedAtom = Host.Resolve(atom);
					// When the entry is absent, mEntryD stays null and each get repeats the
					// lookup.
					if (resolvedAtom != null) {
						if (resolvedAtom is NameAtom) {
							mEntryD = new Element(atom, Host);
						} else if (resolvedAtom is StringAtom) {
							mEntryD = new Element(atom, Host);
						} else {
							mEntryD = GetElement<DestinationElement>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory);
						}
					}
				}
				return mEntryD;
			}
			set {
				// The branches mirror the getter. Name and string values are stored as plain
				// elements, and DestinationElement values are stored with their own type. Any
				// other non-null value is stored as a plain Element, and null is passed on with
				// neither factory nor value.
				if (value != null && value.Atom is NameAtom) {
					mEntryD = SetElement<Element>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory, value);
				} else if (value != null && value.Atom is StringAtom) {
					mEntryD = SetElement<Element>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory, value);
				} else if (value is DestinationElement) {
					mEntryD = SetElement<DestinationElement>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory, value as DestinationElement);
				} else if (value != null) {
					mEntryD = SetElement<Element>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory, value);
				} else {
					mEntryD = SetElement<Element>(am.bkj(1512994389), false, null, null);
				}
			}
		}
	#endregion //EntryD

	#region property EntryNewWindow {
		/// <summary>
		/// Gets or sets the EntryNewWindow property.
		/// </summary>
		/// <value>This type is > BoolAtom</value>
		public System.Nullable<bool> EntryNewWindow {
			get {
				// Not cached: every get and set goes straight to GetBool or SetBool, and null
				// stands for no value.
				return GetBool(am.bkj(1513011178));
			}
			set {
				SetBool(am.bkj(1513011178), value);
			}
		}
	#endregion //EntryNewWindow

	#region property EntrySD {
		/// <summary>
		/// Gets or sets the EntrySD property.
		/// </summary>
		/// <value>This type is > DestinationElement</value>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DestinationElement mEntrySD;
		public DestinationElement EntrySD {
			get {
				if (mEntrySD == null) {
					// Unlike EntryF, this getter passes a null factory to GetElement.
					mEntrySD = GetElement<DestinationElement>(am.bkj(1513007513), false, null);
				}
				return mEntrySD;
			}
			set {
				mEntrySD = SetElement<DestinationElement>(am.bkj(1513007513), false, null, value);
			}
		}
	#endregion //EntrySD

		#endregion //properties

		#region object

	#region constructor RemoteGoToActionElement
		public RemoteGoToActionElement() {
		}
		public RemoteGoToActionElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException(am.bkj(1512992882));
			}
		}
		public RemoteGoToActionElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkj(1512992830));
			}
		}
	#endregion //constructor RemoteGoToActionElement
	#region constructor RemoteGoToActionElement
		/// <param name="relation">Relative object in the same document for creation.</param>
		/// <param name="options">CreationOption specifying how to create element.</param>
		public RemoteGoToActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			Create(relation.Host);
		}
	#endregion //constructor RemoteGoToActionElement

	#region method Clone
		public override object Clone() {
			return Element.Clone<RemoteGoToActionElement>(this, Indirect);
		}
	#endregion //method Clone
	#region method GetRequiredEntries
		internal override void GetRequiredEntries(List<String> entries) {
			base.GetRequiredEntries(entries);
			// These are the same three keys that Validate marks as required: the key EntryS is
			// checked under, and the keys used by EntryF and EntryD.
			entries.AddRange(new string[] { am.bkj(1512988249), am.bkj(1512980394), am.bkj(1512994389) });
		}
	#endregion //method GetRequiredEntries

		#endregion //object

		#region validation

	#region method GetEntryVersion
		/// <summary>
		/// The three required keys map to 1.0, while the NewWindow key maps to 1.2 and the SD key
		/// to 2.0.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			//assume self version is correct and supplied above
			if (version != default(PDFVersion)) {
				return version;
			}
			if (entry == am.bkj(1512988249)) {
				version = PDFVersion.PDF10;
			} else if (entry == am.bkj(1512980394)) {
				version = PDFVersion.PDF10;
			} else if (entry == am.bkj(1512994389)) {
				version = PDFVersion.PDF10;
			} else if (entry == am.bkj(1513011178)) {
				version = PDFVersion.PDF12;
			} else if (entry == am.bkj(1513007513)) {
				version = PDFVersion.PDF20;
			}
			return version;
		}
	#endregion //method GetEntryVersion

	#region method Validate
		public override void Validate(Validation validation) {
			try {
				if (validation.Start(this) == false) {
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				//Required
				validation.Start(am.bkj(1512988249));//S
				string S = EntryS;
				// A missing value and a wrong value are reported separately. The null guard on the
				// next test stops a missing S from also being reported as incorrect.
				if (S == null) {
					validation.ReportMissingRequiredEntry();
				}
				if (S != am.bkj(1512993199) && S != null) {
					validation.ReportIncorrectEntryValue(S);
				}
				//Required
				validation.Start(am.bkj(1512980394));//F
				// A missing F is reported, but validation carries on with the later entries.
				FileSpecificationElement F = EntryF;
				if (F == null) {
					validation.ReportMissingRequiredEntry();
				}
				if (F != null) {
					F.Validate(validation);
				}
				//Required
				validation.Start(am.bkj(1512994389));//D
				// Validate is called on D whatever form it takes, whether a plain Element or a
				// DestinationElement.
				Element D = EntryD;
				if (D == null) {
					validation.ReportMissingRequiredEntry();
				}
				if (D != null && D.Atom is NameAtom) {
					String DName = (D.Atom as NameAtom).Text;
				}
				if (D != null && D.Atom is StringAtom) {
					String DString = (D.Atom as StringAtom).Text;
				}
				if (D != null) {
					D.Validate(validation);
				}
				validation.Start(am.bkj(1513011178));//NewWindow
				bool? NewWindow = EntryNewWindow;
				validation.Start(am.bkj(1513007513));//SD
				// SD is optional, so only its presence triggers nested validation and its absence
				// is not reported.
				DestinationElement SD = EntrySD;
				if (SD != null) {
					SD.Validate(validation);
				}
			} catch (Exception e) {
				// Reports the exception against this action, and the finally block below still
				// clears the context and calls Finish.
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
	#endregion //method Validate

		#endregion //validation

		#region cache

	#region method ClearCache
		/// After clearing the internal cache, cached elements will be created from scratch when next accessed.
		public override void ClearCache() {
			// EntryNewWindow has no backing field, so only the three element caches are dropped.
			base.ClearCache();
			mEntryF = null;
			mEntryD = null;
			mEntrySD = null;
		}
	#endregion //method ClearCache

		#endregion //cache

		#region class ElementFactories

	#region class FactoryCache
		/// <summary>
		/// Two static Factory slots, shared by all instances.
		/// </summary>
		static private class FactoryCache {
			public static Element.Factory FirstFactory;
			public static Element.Factory SecondFactory;
		}
	#endregion //class FactoryCache

		#endregion //class ElementFactories
	} //class RemoteGoToActionElement
} //ns
