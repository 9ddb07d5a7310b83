/*
 * Wraps a dictionary holding a Type name, a required Subtype name drawn from a fixed list, an
 * array entry, an entry that may be a name or an array, and two numeric entries. Name and number
 * entries are read from the dictionary on every access. The array entry and the name-or-array
 * entry are cached wrappers that ClearCache drops. Validate checks Type against one allowed name,
 * Subtype against fifteen known names, and the name form of FC against one allowed name. It also
 * validates every item of the AC array and of FC in its array form.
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
	public class RenderModeElement : Element {

		#region properties

	#region property EntryType {
		/// <summary>
		/// Gets or sets the EntryType property.
		/// </summary>
		/// <value>This type is > NameAtom</value>
		public string EntryType {
			get {
				// Not cached; each get calls GetName and each set calls SetName with this key.
				return GetName(am.bkj(1512978064));
			}
			set {
				SetName(am.bkj(1512978064), value);
			}
		}
	#endregion //EntryType

	#region property EntrySubtype {
		/// <summary>
		/// Gets or sets the EntrySubtype property.
		/// </summary>
		/// <value>This type is > NameAtom</value>
		public string EntrySubtype {
			get {
				return GetName(am.bkj(1512964490));
			}
			set {
				SetName(am.bkj(1512964490), value);
			}
		}
	#endregion //EntrySubtype

	#region property EntryAC {
		/// <summary>
		/// Gets or sets the EntryAC property.
		/// </summary>
		/// <value>This type is > ArrayElement | Element</value>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryAC;
		public ArrayElement<Element> EntryAC {
			get {
				if (mEntryAC == null) {
					// Built once with the autodetect factory and cached, so each item's element
					// type is chosen from its own content.
					mEntryAC = GetArrayElement<Element>(am.bkj(1512993904), false, false, false, ElementFactories.AutodetectFactory);
				}
				return mEntryAC;
			}
			set {
				mEntryAC = SetArrayElement<Element>(am.bkj(1512993904), false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}
	#endregion //EntryAC

	#region property EntryFC {
		/// <summary>
		/// Gets or sets the EntryFC property.
		/// </summary>
		/// <value>This type is > NameAtom | ArrayElement | Element</value>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryFC;
		public Element EntryFC {
			get {
				if (mEntryFC == null) {
					// A name becomes a plain Element on the unresolved atom, and an array goes
					// through GetArrayElement. Any other kind, or a missing entry, leaves the
					// cache null, so the getter returns null.
					Atom atom = DictAtom[am.bkj(1513019649)];
					Atom resolvedAtom = Host.Resolve(atom);
					if (resolvedAtom != null) {
						if (resolvedAtom is NameAtom) {
							mEntryFC = new Element(atom, Host);
						} else if (resolvedAtom is ArrayAtom) {
							mEntryFC = GetArrayElement<Element>(am.bkj(1513019649), false, false, false, ElementFactories.AutodetectFactory);
						}
					}
				}
				return mEntryFC;
			}
			set {
				// A non-name, non-null value is cast with as to ArrayElement<Element>, so a value
				// of any other type reaches SetArrayElement as null.
				if (value != null && value.Atom is NameAtom) {
					mEntryFC = SetElement<Element>(am.bkj(1513019649), false, ElementFactories.AutodetectFactory, value);
				} else if (value != null) {
					mEntryFC = SetArrayElement<Element>(am.bkj(1513019649), false, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
				} else {
					mEntryFC = SetElement<Element>(am.bkj(1513019649), false, null, null);
				}
			}
		}
	#endregion //EntryFC

	#region property EntryO {
		/// <summary>
		/// Gets or sets the EntryO property.
		/// </summary>
		/// <value>This type is > NumericAtom</value>
		public System.Nullable<double> EntryO {
			get {
				// Returns null when GetReal finds no value; there is no cache, and EntryCV works
				// the same way.
				return GetReal(am.bkj(1512994265));
			}
			set {
				SetReal(am.bkj(1512994265), value);
			}
		}
	#endregion //EntryO

	#region property EntryCV {
		/// <summary>
		/// Gets or sets the EntryCV property.
		/// </summary>
		/// <value>This type is > NumericAtom</value>
		public System.Nullable<double> EntryCV {
			get {
				return GetReal(am.bkj(1513019678));
			}
			set {
				SetReal(am.bkj(1513019678), value);
			}
		}
	#endregion //EntryCV

		#endregion //properties

		#region object

	#region constructor RenderModeElement
		public RenderModeElement() {
		}
		public RenderModeElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) {
				throw new ArgumentException(am.bkj(1512992882));
			}
		}
		public RenderModeElement(IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkj(1512992830));
			}
		}
	#endregion //constructor RenderModeElement
	#region constructor RenderModeElement
		/// <param name="relation">Relative object in the same document for creation.</param>
		/// <param name="options">CreationOption specifying how to create element.</param>
		public RenderModeElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			Create(relation.Host);
		}
	#endregion //constructor RenderModeElement

	#region method Assign
		/// <param name="atom">Atom of an existing element, or null to use IndirectObject.</param>
		/// <param name="host">IndirectObject containing the atom.</param>
		public override bool Assign(Atom atom, IndirectObject host) {
			// Both conditions must hold: base assignment must succeed and the bound atom must be a
			// dictionary.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
	#endregion //method Assign
	#region method Clone

		public override object Clone() {
			return Element.Clone<RenderModeElement>(this, Indirect);
		}
	#endregion //method Clone
	#region method GetRequiredEntries
		internal override void GetRequiredEntries(List<String> entries) {
			base.GetRequiredEntries(entries);
			// Only Subtype is added as required; Type is checked when present but may be absent.
			entries.AddRange(new string[] { am.bkj(1512964490) });
		}
	#endregion //method GetRequiredEntries

		#endregion //object

		#region validation

	#region method GetEntryVersion
		/// <summary>
		/// All six keys map to PDF 1.0.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			//assume self version is correct and supplied above
			if (version != default(PDFVersion)) {
				return version;
			}
			if (entry == am.bkj(1512978064)) {
				version = PDFVersion.PDF10;
			} else if (entry == am.bkj(1512964490)) {
				version = PDFVersion.PDF10;
			} else if (entry == am.bkj(1512993904)) {
				version = PDFVersion.PDF10;
			} else if (entry == am.bkj(1513019649)) {
				version = PDFVersion.PDF10;
			} else if (entry == am.bkj(1512994265)) {
				version = PDFVersion.PDF10;
			} else if (entry == am.bkj(1513019678)) {
				version = PDFVersion.PDF10;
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
				validation.Start(am.bkj(1512978064));//Type
				string Type = EntryType;
				// An absent Type passes; a present Type other than the single allowed name is
				// reported as incorrect.
				if (Type != am.bkj(1513012653) && Type != null) {
					validation.ReportIncorrectEntryValue(Type);
				}
				//Required
				validation.Start(am.bkj(1512964490));//Subtype
				string Subtype = EntrySubtype;
				if (Subtype == null) {
					validation.ReportMissingRequiredEntry();
				}
				if (Subtype != null) {
					// The list is rebuilt on each call. Array.IndexOf compares strings with
					// ordinal equality, so the match is case-sensitive, and a miss returns -1,
					// which is then reported.
					string[] knownSubtypes = new string[] {
						am.bkj(1513019671), am.bkj(1513019449), am.bkj(1513021003),
						am.bkj(1512998448), am.bkj(1513021145), am.bkj(1513020983),
						am.bkj(1513020954), am.bkj(1513021155), am.bkj(1513021172),
						am.bkj(1513021019), am.bkj(1513020973), am.bkj(1513021417),
						am.bkj(1513021103), am.bkj(1513021066), am.bkj(1513021079)
					};
					if (Array.IndexOf(knownSubtypes, Subtype) < 0) {
						validation.ReportIncorrectEntryValue(Subtype);
					}
				}
				validation.Start(am.bkj(1512993904));//AC
				IList<Element> AC = EntryAC;
				if (AC != null) {
					int AC_i, AC_n = AC.Count;
					try {
						// Lends the context to the cached field, which reading EntryAC has just
						// filled, and clears it in finally even if an item throws.
						mEntryAC.ValidationContext = ValidationContext;
						for (AC_i = 0; AC_i < AC_n; AC_i++) {
							Element item = AC[AC_i];
							if (item != null) {
								item.Validate(validation);
							}
						}
					} finally {
						mEntryAC.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1513019649));//FC
				Element FC = EntryFC;
				// Only the name form is checked against its single allowed value; the null guard
				// skips a name with no text.
				if (FC != null && FC.Atom is NameAtom) {
					String FCName = (FC.Atom as NameAtom).Text;
					if (FCName != am.bkj(1512993865) && FCName != null) {
						validation.ReportIncorrectEntryValue(FCName);
					}
				}
				// The array form is found by reflection on the runtime type, and the cast then
				// works for the ArrayElement<Element> the getter builds. Any exception in this
				// block is caught below and reported against this element.
				if (FC != null && FC.GetType().IsGenericType && FC.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>)) {
					IList<Element> FCS = (IList<Element>)FC;
					if (FCS != null) {
						int FC_i, FC_n = FCS.Count;
						for (FC_i = 0; FC_i < FC_n; FC_i++) {
							Element item = FCS[FC_i];
							if (item != null) {
								item.Validate(validation);
							}
						}
					}
				}
				validation.Start(am.bkj(1512994265));//O
				double? O = EntryO;
				validation.Start(am.bkj(1513019678));//CV
				double? CV = EntryCV;
			} catch (Exception e) {
				// Reports the exception against this element, so the remaining checks stop while
				// the finally block still runs.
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
			// Drops the base cache and the two element caches; Type, Subtype, O and CV have no
			// fields to clear.
			base.ClearCache();
			mEntryAC = null;
			mEntryFC = null;
		}
	#endregion //method ClearCache

		#endregion //cache

		#region class ElementFactories

	#region class FactoryCache
		/// <summary>
		/// Holds one Factory reference shared by all instances.
		/// </summary>
		static private class FactoryCache { public static Element.Factory Factory; }
	#endregion //class FactoryCache

		#endregion //class ElementFactories
	} //class RenderModeElement
} //ns
