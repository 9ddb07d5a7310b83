/*
 * Wraps PDF dictionary atoms in typed Element subclasses: MediaCriteriaElement,
 * MediaDurationElement, the MediaOffsetElement family with its frame, marker and time subclasses,
 * and MediaPermissionsElement. Each exposes dictionary entries as properties that read and write
 * through the Element base helpers. Sub-element and list properties cache their wrapper in a
 * protected field on first read, and setters replace that cache with what the base setter returns.
 * ClearCache drops those caches so the next read goes back to the dictionary. Validate checks the
 * entries in a fixed order, telling the Validation object which key it is on before each check,
 * and resets ValidationContext and calls Finish in a finally block. GetEntryVersion and
 * GetRequiredEntries feed the base class its per-key version and presence rules.
 */
namespace WebAlvetor.ABCpdf12.Elements {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics;
	using WebAlvetor.ABCpdf12;
	using WebAlvetor.ABCpdf12.Atoms;
	using WebAlvetor.ABCpdf12.Objects;
	using am = WebAlvetor.ABCpdf12.Localize;

	/// <summary>
	/// Exposes eleven dictionary entries. A name, four nullable booleans and a nullable int are
	/// read straight from the dictionary on every access. Two untyped sub-elements, a
	/// SoftwareIdentifierElement array and two string lists are cached in fields; one list holds
	/// names and the other holds strings. No GetRequiredEntries override exists here, so Validate
	/// only checks values that are present.
	/// </summary>
	public class MediaCriteriaElement : Element {
		/// <summary>
		/// Cached wrapper for EntryD. Null means it has not been read yet or was dropped by
		/// ClearCache, and the getter then reloads it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryD = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryZ = null;
		/// <summary>
		/// Cached array wrapper for EntryV. Validate sets its ValidationContext through this field,
		/// relying on the EntryV getter having filled it just before.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<SoftwareIdentifierElement> mEntryV = null;
		/// <summary>
		/// Cached list for EntryP. The setter passes it back into SetAtomicArrayElement together
		/// with the new value.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryP = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryL = null;

		//================================================================================
		public MediaCriteriaElement() { }

		//================================================================================
		public MediaCriteriaElement(Atom atom, IndirectObject host) : this() {
			// Throws when base.Assign rejects the atom or when the atom is not a dictionary,
			// because the Assign override below demands a DictAtom.
			if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}

		//================================================================================
		public MediaCriteriaElement(IndirectObject obj) : this() {
			// A false result from the base Assign overload for indirect objects becomes an
			// ArgumentException, so a constructed instance has passed Assign.
			if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		//================================================================================
		public MediaCriteriaElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// CreationOptions.Indirect and Direct force the Indirect flag; any other option, such
			// as Default, leaves the value the base already holds.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// Creates the new element in the same host as relation; relation must not be null
			// because its Host is read here.
			Create(relation.Host);
		}

		//================================================================================
		public override bool Assign(Atom atom, IndirectObject host) {
			// Rejects non-dictionary atoms even when the base accepts them. The && short-circuits,
			// so Atom is only inspected after base.Assign has succeeded.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		//================================================================================
		public override object Clone() {
			// Passes the current Indirect flag and the concrete type to Element.Clone, so the
			// result is typed as this class.
			return Element.Clone<MediaCriteriaElement>(this, Indirect);
		}

		//================================================================================
		public string EntryType {
			// Read through GetName, so the entry is handled as a PDF name; Validate accepts it
			// missing or equal to one expected name.
			get { return GetName(am.bkj(1512978064)); }
			set { SetName(am.bkj(1512978064), value); }
		}

		//================================================================================
		public bool? EntryA {
			// These boolean properties have no cache: each get and set goes straight to the
			// dictionary through GetBool and SetBool. They never go stale, and ClearCache has
			// nothing to reset for them.
			get { return GetBool(am.bkj(1512987307)); }
			set { SetBool(am.bkj(1512987307), value); }
		}

		//================================================================================
		public bool? EntryC {
			get { return GetBool(am.bkj(1512994742)); }
			set { SetBool(am.bkj(1512994742), value); }
		}

		//================================================================================
		public bool? EntryO {
			get { return GetBool(am.bkj(1512994265)); }
			set { SetBool(am.bkj(1512994265), value); }
		}

		//================================================================================
		public bool? EntryS {
			get { return GetBool(am.bkj(1512988249)); }
			set { SetBool(am.bkj(1512988249), value); }
		}

		//================================================================================
		public int? EntryR {
			// Read through GetNum as a nullable int, uncached like the booleans above.
			get { return GetNum(am.bkj(1512987189)); }
			set { SetNum(am.bkj(1512987189), value); }
		}

		//================================================================================
		public Element EntryD {
			get {
				// Lazy load. Only a null cache triggers GetElement, so an absent entry leaves the
				// field null and is looked up again on every read.
				if (mEntryD == null) mEntryD = GetElement<Element>(am.bkj(1512994389), false, null);
				return mEntryD;
			}
			// Stores SetElement's return value rather than value itself, so the cache holds
			// whatever wrapper the base wrote.
			set { mEntryD = SetElement<Element>(am.bkj(1512994389), false, null, value); }
		}

		//================================================================================
		public Element EntryZ {
			get {
				if (mEntryZ == null) mEntryZ = GetElement<Element>(am.bkj(1513005666), false, null);
				return mEntryZ;
			}
			set { mEntryZ = SetElement<Element>(am.bkj(1513005666), false, null, value); }
		}

		//================================================================================
		public ArrayElement<SoftwareIdentifierElement> EntryV {
			get {
				// The three false flags and the null are passed to the base helper as they stand;
				// the result is cached the same way as EntryD.
				if (mEntryV == null) mEntryV = GetArrayElement<SoftwareIdentifierElement>(am.bkj(1512991402), false, false, false, null);
				return mEntryV;
			}
			set { mEntryV = SetArrayElement<SoftwareIdentifierElement>(am.bkj(1512991402), false, false, false, null, value); }
		}

		//================================================================================
		public IList<string> EntryP {
			get {
				// Loaded with AtomicTypes.Names, so items are handled as PDF names; EntryL below
				// uses AtomicTypes.Strings instead.
				if (mEntryP == null) mEntryP = GetAtomicArrayElement<string>(am.bkj(1512964928), false, AtomicTypes.Names);
				return mEntryP;
			}
			// Hands the existing cached list and the new value to SetAtomicArrayElement, then
			// caches what it returns.
			set { mEntryP = SetAtomicArrayElement<string>(am.bkj(1512964928), AtomicTypes.Names, mEntryP, value); }
		}

		//================================================================================
		public IList<string> EntryL {
			get {
				if (mEntryL == null) mEntryL = GetAtomicArrayElement<string>(am.bkj(1512998431), false, AtomicTypes.Strings);
				return mEntryL;
			}
			set { mEntryL = SetAtomicArrayElement<string>(am.bkj(1512998431), AtomicTypes.Strings, mEntryL, value); }
		}

		//================================================================================
		public override PDFVersion GetEntryVersion(string entry) {
			// The base mapping wins whenever it returns anything other than Default.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Default) return version;
		// Every key this class declares maps to PDF10. Any other key falls through and keeps the
		// Default the base returned; for example, the key read by EntryR gives PDF10.
		if (entry == am.bkj(1512978064)) version = PDFVersion.PDF10;
		else if (entry == am.bkj(1512987307)) version = PDFVersion.PDF10;
		else if (entry == am.bkj(1512994742)) version = PDFVersion.PDF10;
		else if (entry == am.bkj(1512994265)) version = PDFVersion.PDF10;
		else if (entry == am.bkj(1512988249)) version = PDFVersion.PDF10;
		else if (entry == am.bkj(1512987189)) version = PDFVersion.PDF10;
		else if (entry == am.bkj(1512994389)) version = PDFVersion.PDF10;
		else if (entry == am.bkj(1513005666)) version = PDFVersion.PDF10;
		else if (entry == am.bkj(1512991402)) version = PDFVersion.PDF10;
		else if (entry == am.bkj(1512964928)) version = PDFVersion.PDF10;
		else if (entry == am.bkj(1512998431)) version = PDFVersion.PDF10;
			return version;
		}

		//================================================================================
		public override void Validate(Validation validation) {
			try {
				// When Start(this) is false the method returns at once, yet the finally block
				// still clears ValidationContext and calls Finish, keeping Start and Finish
				// paired.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Stored so that nested wrappers such as mEntryV can be handed the same context;
				// the finally block sets it back to null.
				ValidationContext = validation;
				// The report calls below take no entry key. Each check is therefore preceded by
				// Start with that entry's key, which marks the entry the following reports
				// concern.
				validation.Start(am.bkj(1512978064));
				string entryType = EntryType;
				// A missing type is accepted; only a present type that differs from the one
				// expected name is reported.
				if (entryType != am.bkj(1513010140) && entryType != null) validation.ReportIncorrectEntryValue(entryType);
				validation.Start(am.bkj(1512987307));
				EntryA.GetValueOrDefault();
				validation.Start(am.bkj(1512994742));
				EntryC.GetValueOrDefault();
				validation.Start(am.bkj(1512994265));
				EntryO.GetValueOrDefault();
				validation.Start(am.bkj(1512988249));
				EntryS.GetValueOrDefault();
				validation.Start(am.bkj(1512987189));
				EntryR.GetValueOrDefault();
				validation.Start(am.bkj(1512994389));
				Element entryD = EntryD;
				// Sub-elements validate themselves against the same Validation object. An absent
				// entry is skipped without a report, since this class declares no required
				// entries.
				if (entryD != null) entryD.Validate(validation);
				validation.Start(am.bkj(1513005666));
				Element entryZ = EntryZ;
				if (entryZ != null) entryZ.Validate(validation);
				validation.Start(am.bkj(1512991402));
				ArrayElement<SoftwareIdentifierElement> entryV = EntryV;
				if (entryV != null) {
					int entryVLength = entryV.Count;
					try {
						// Sets the array wrapper's context through mEntryV, which the EntryV
						// getter has just filled. The inner finally resets it even if an item's
						// Validate throws.
						mEntryV.ValidationContext = ValidationContext;
						for (int entryVPos = 0; entryVPos < entryVLength; entryVPos++) {
							SoftwareIdentifierElement entryVEntry = entryV[entryVPos];
							// Null items are skipped rather than reported.
							if (entryVEntry != null) entryVEntry.Validate(validation);
						}
					} finally {
						mEntryV.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512964928));
				IList<string> entryP = EntryP;
				if (entryP != null) {
					int entryPLength = entryP.Count;
					try {
						// As with EntryV, the list wrapper holds the context only while its items
						// are read and loses it in the inner finally.
						mEntryP.ValidationContext = ValidationContext;
						for (int entryPPos = 0; entryPPos < entryPLength; entryPPos++) {
							string entryPEntry = entryP[entryPPos];
						}
					} finally {
						mEntryP.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512998431));
				IList<string> entryL = EntryL;
				if (entryL != null) {
					int entryLLength = entryL.Count;
					try {
						mEntryL.ValidationContext = ValidationContext;
						for (int entryLPos = 0; entryLPos < entryLLength; entryLPos++) {
							string entryLEntry = entryL[entryLPos];
						}
					} finally {
						mEntryL.ValidationContext = null;
					}
				}
			} catch (Exception e) {
				// An exception in any check is reported against this element instead of
				// propagating. It stops the remaining checks of this element but not the caller's
				// wider validation.
				validation.ReportException(this, e);
			} finally {
				// Cleared before Finish so no context outlives the pass, whether it ended
				// normally, early or by exception.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		//================================================================================
		public override void ClearCache() {
			// Drops every cached wrapper after the base clears its own state, so the next property
			// read reloads from the dictionary.
			base.ClearCache();
			mEntryD = null;
			mEntryZ = null;
			mEntryV = null;
			mEntryP = null;
			mEntryL = null;
		}
	}

	/// <summary>
	/// Dictionary wrapper with a name EntryType, a name EntryS and a cached TimespanElement EntryT.
	/// EntryS and EntryT are added to the required entries. Validate reports a missing EntryS and
	/// validates EntryT only when it is present.
	/// </summary>
	public class MediaDurationElement : Element {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected TimespanElement mEntryT = null;

		//================================================================================
		public MediaDurationElement() { }

		//================================================================================
		public MediaDurationElement(Atom atom, IndirectObject host) : this() {
			// Same contract as the other wrappers: throws ArgumentException unless the atom is a
			// dictionary that the base accepts.
			if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}

		//================================================================================
		public MediaDurationElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		//================================================================================
		public MediaDurationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Same Indirect handling as MediaCriteriaElement; the element is created in relation's
			// host.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		//================================================================================
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		//================================================================================
		public override object Clone() {
			return Element.Clone<MediaDurationElement>(this, Indirect);
		}

		//================================================================================
		public string EntryType {
			get { return GetName(am.bkj(1512978064)); }
			set { SetName(am.bkj(1512978064), value); }
		}

		//================================================================================
		public string EntryS {
			get { return GetName(am.bkj(1512988249)); }
			set { SetName(am.bkj(1512988249), value); }
		}

		//================================================================================
		public TimespanElement EntryT {
			get {
				// Cached like the other sub-elements; a missing entry leaves mEntryT null, and the
				// next read looks it up again.
				if (mEntryT == null) mEntryT = GetElement<TimespanElement>(am.bkj(1512991442), false, null);
				return mEntryT;
			}
			set { mEntryT = SetElement<TimespanElement>(am.bkj(1512991442), false, null, value); }
		}

		//================================================================================
		internal override void GetRequiredEntries(List<string> entries) {
			// Appends this class's keys after the base's, so callers receive the combined list in
			// one call; the keys are the ones read by EntryS and EntryT.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				am.bkj(1512988249),
				am.bkj(1512991442),
			});
		}

		//================================================================================
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Default) return version;
		// The type, EntryS and EntryT keys all map to PDF10; other keys keep Default.
		if (entry == am.bkj(1512978064)) version = PDFVersion.PDF10;
		else if (entry == am.bkj(1512988249)) version = PDFVersion.PDF10;
		else if (entry == am.bkj(1512991442)) version = PDFVersion.PDF10;
			return version;
		}

		//================================================================================
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1512978064));
				string entryType = EntryType;
				// Expects a different type name from MediaCriteriaElement's; a null type still
				// passes.
				if (entryType != am.bkj(1513010100) && entryType != null) validation.ReportIncorrectEntryValue(entryType);
				validation.Start(am.bkj(1512988249));
				string entryS = EntryS;
				// A missing EntryS is reported as a missing required entry. A present one must
				// equal one of three names, and the third is the same key that names EntryT.
				if (entryS == null) validation.ReportMissingRequiredEntry();
				else if (entryS != am.bkj(1512993850) && entryS != am.bkj(1512980394) && entryS != am.bkj(1512991442)) validation.ReportIncorrectEntryValue(entryS);
				validation.Start(am.bkj(1512991442));
				TimespanElement entryT = EntryT;
				// Only a present EntryT is validated; this class reports nothing when it is
				// absent.
				if (entryT != null) entryT.Validate(validation);
			} catch (Exception e) {
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		//================================================================================
		public override void ClearCache() {
			base.ClearCache();
			// Only the EntryT cache needs clearing; the name entries are read fresh each time.
			mEntryT = null;
		}
	}

	/// <summary>
	/// Base for the frame, marker and time offset wrappers. It holds the type and EntryS name
	/// entries and requires EntryS. It accepts three EntryS values, which are the same keys the
	/// subclasses use for EntryT, EntryF and EntryM.
	/// </summary>
	public class MediaOffsetElement : Element {
		//================================================================================
		public MediaOffsetElement() { }

		//================================================================================
		public MediaOffsetElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}

		//================================================================================
		public MediaOffsetElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		//================================================================================
		public MediaOffsetElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		//================================================================================
		public override bool Assign(Atom atom, IndirectObject host) {
			// Inherited unchanged by the three offset subclasses, so they also reject
			// non-dictionary atoms.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		//================================================================================
		public override object Clone() {
			return Element.Clone<MediaOffsetElement>(this, Indirect);
		}

		//================================================================================
		public string EntryType {
			get { return GetName(am.bkj(1512978064)); }
			set { SetName(am.bkj(1512978064), value); }
		}

		//================================================================================
		public string EntryS {
			get { return GetName(am.bkj(1512988249)); }
			set { SetName(am.bkj(1512988249), value); }
		}

		//================================================================================
		internal override void GetRequiredEntries(List<string> entries) {
			// Adds EntryS only; each subclass calls this and then appends its own keys.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				am.bkj(1512988249),
			});
		}

		//================================================================================
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Default) return version;
		if (entry == am.bkj(1512978064)) version = PDFVersion.PDF10;
		else if (entry == am.bkj(1512988249)) version = PDFVersion.PDF10;
			return version;
		}

		//================================================================================
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1512978064));
				string entryType = EntryType;
				// The three subclasses check the same expected type name, so a subclass instance
				// is judged by this check and its own in the same way.
				if (entryType != am.bkj(1513005690) && entryType != null) validation.ReportIncorrectEntryValue(entryType);
				validation.Start(am.bkj(1512988249));
				string entryS = EntryS;
				// A missing EntryS is reported. A present value must equal one of three keys, each
				// of them the key of one subclass's own entry: EntryT, EntryF or EntryM.
				if (entryS == null) validation.ReportMissingRequiredEntry();
				else if (entryS != am.bkj(1512991442) && entryS != am.bkj(1512980394) && entryS != am.bkj(1512994750)) validation.ReportIncorrectEntryValue(entryS);
			} catch (Exception e) {
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		//================================================================================
		public override void ClearCache() {
			base.ClearCache();
		}
	}

	/// <summary>
	/// Frame offset. It adds a required nullable int EntryF, and Validate narrows EntryS to the one
	/// value equal to EntryF's own key.
	/// </summary>
	public class MediaOffsetFrameElement : MediaOffsetElement {
		//================================================================================
		public MediaOffsetFrameElement() { }

		//================================================================================
		public MediaOffsetFrameElement(Atom atom, IndirectObject host) : this() {
			// No Assign override exists here, so MediaOffsetElement's DictAtom check decides
			// whether this throws.
			if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}

		//================================================================================
		public MediaOffsetFrameElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		//================================================================================
		public MediaOffsetFrameElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		//================================================================================
		public override object Clone() {
			return Element.Clone<MediaOffsetFrameElement>(this, Indirect);
		}

		//================================================================================
		public int? EntryF {
			// Uncached numeric entry; its key is also the only EntryS value this class's Validate
			// accepts.
			get { return GetNum(am.bkj(1512980394)); }
			set { SetNum(am.bkj(1512980394), value); }
		}

		//================================================================================
		internal override void GetRequiredEntries(List<string> entries) {
			// base.GetRequiredEntries adds EntryS first; this override then appends its own EntryS
			// and EntryF keys.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				am.bkj(1512988249),
				am.bkj(1512980394),
			});
		}

		//================================================================================
		public override PDFVersion GetEntryVersion(string entry) {
			// Keys the base chain already maps are returned unchanged from the early exit; EntryF
			// maps to PDF10 here.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Default) return version;
		if (entry == am.bkj(1512978064)) version = PDFVersion.PDF10;
		else if (entry == am.bkj(1512988249)) version = PDFVersion.PDF10;
		else if (entry == am.bkj(1512980394)) version = PDFVersion.PDF10;
			return version;
		}

		//================================================================================
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				// Calls MediaOffsetElement.Validate, which has its own Start(this) and
				// Finish(this) pair and its own catch. Its checks on EntryType and the three-way
				// EntryS run before the narrower checks below.
				base.Validate(validation);
				// Set again after base.Validate, because MediaOffsetElement.Validate clears
				// ValidationContext in its finally block.
				ValidationContext = validation;
				validation.Start(am.bkj(1512978064));
				string entryType = EntryType;
				if (entryType != am.bkj(1513005690) && entryType != null) validation.ReportIncorrectEntryValue(entryType);
				validation.Start(am.bkj(1512988249));
				string entryS = EntryS;
				// EntryS must equal EntryF's key here. A value the base accepted, such as EntryT's
				// key, is still reported by this check.
				if (entryS == null) validation.ReportMissingRequiredEntry();
				else if (entryS != am.bkj(1512980394)) validation.ReportIncorrectEntryValue(entryS);
				validation.Start(am.bkj(1512980394));
				int? entryF = EntryF;
				// EntryF is only checked for presence; any integer passes.
				if (entryF == null) validation.ReportMissingRequiredEntry();
			} catch (Exception e) {
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		//================================================================================
		public override void ClearCache() {
			base.ClearCache();
		}
	}

	/// <summary>
	/// Marker offset. It adds a required string EntryM, and Validate requires EntryS to equal
	/// EntryM's key.
	/// </summary>
	public class MediaOffsetMarkerElement : MediaOffsetElement {
		//================================================================================
		public MediaOffsetMarkerElement() { }

		//================================================================================
		public MediaOffsetMarkerElement(Atom atom, IndirectObject host) : this() {
			// Relies on the inherited MediaOffsetElement.Assign, so a non-dictionary atom makes
			// this throw.
			if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}

		//================================================================================
		public MediaOffsetMarkerElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		//================================================================================
		public MediaOffsetMarkerElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		//================================================================================
		public override object Clone() {
			return Element.Clone<MediaOffsetMarkerElement>(this, Indirect);
		}

		//================================================================================
		public string EntryM {
			// Read with GetString, so the value is handled as a PDF string rather than a name, and
			// it is not cached.
			get { return GetString(am.bkj(1512994750)); }
			set { SetString(am.bkj(1512994750), value); }
		}

		//================================================================================
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				am.bkj(1512988249),
				am.bkj(1512994750),
			});
		}

		//================================================================================
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Default) return version;
		if (entry == am.bkj(1512978064)) version = PDFVersion.PDF10;
		else if (entry == am.bkj(1512988249)) version = PDFVersion.PDF10;
		else if (entry == am.bkj(1512994750)) version = PDFVersion.PDF10;
			return version;
		}

		//================================================================================
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Restored after base.Validate for the same reason as in MediaOffsetFrameElement.
				ValidationContext = validation;
				validation.Start(am.bkj(1512978064));
				string entryType = EntryType;
				if (entryType != am.bkj(1513005690) && entryType != null) validation.ReportIncorrectEntryValue(entryType);
				validation.Start(am.bkj(1512988249));
				string entryS = EntryS;
				// The only accepted EntryS value is the key that EntryM reads; the base's other
				// two allowed values are reported here.
				if (entryS == null) validation.ReportMissingRequiredEntry();
				else if (entryS != am.bkj(1512994750)) validation.ReportIncorrectEntryValue(entryS);
				validation.Start(am.bkj(1512994750));
				string entryM = EntryM;
				// EntryM is only checked for presence.
				if (entryM == null) validation.ReportMissingRequiredEntry();
			} catch (Exception e) {
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		//================================================================================
		public override void ClearCache() {
			base.ClearCache();
		}
	}

	/// <summary>
	/// Time offset. It adds a required TimespanElement EntryT, cached in the same way as in
	/// MediaDurationElement, and Validate requires EntryS to equal EntryT's key.
	/// </summary>
	public class MediaOffsetTimeElement : MediaOffsetElement {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected TimespanElement mEntryT = null;

		//================================================================================
		public MediaOffsetTimeElement() { }

		//================================================================================
		public MediaOffsetTimeElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}

		//================================================================================
		public MediaOffsetTimeElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		//================================================================================
		public MediaOffsetTimeElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		//================================================================================
		public override object Clone() {
			return Element.Clone<MediaOffsetTimeElement>(this, Indirect);
		}

		//================================================================================
		public TimespanElement EntryT {
			get {
				// A missing entry leaves the cache null, so it is looked up again on each read.
				if (mEntryT == null) mEntryT = GetElement<TimespanElement>(am.bkj(1512991442), false, null);
				return mEntryT;
			}
			set { mEntryT = SetElement<TimespanElement>(am.bkj(1512991442), false, null, value); }
		}

		//================================================================================
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				am.bkj(1512988249),
				am.bkj(1512991442),
			});
		}

		//================================================================================
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Default) return version;
		if (entry == am.bkj(1512978064)) version = PDFVersion.PDF10;
		else if (entry == am.bkj(1512988249)) version = PDFVersion.PDF10;
		else if (entry == am.bkj(1512991442)) version = PDFVersion.PDF10;
			return version;
		}

		//================================================================================
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Restored after base.Validate, which clears ValidationContext in its own finally
				// block.
				ValidationContext = validation;
				validation.Start(am.bkj(1512978064));
				string entryType = EntryType;
				if (entryType != am.bkj(1513005690) && entryType != null) validation.ReportIncorrectEntryValue(entryType);
				validation.Start(am.bkj(1512988249));
				string entryS = EntryS;
				if (entryS == null) validation.ReportMissingRequiredEntry();
				else if (entryS != am.bkj(1512991442)) validation.ReportIncorrectEntryValue(entryS);
				validation.Start(am.bkj(1512991442));
				TimespanElement entryT = EntryT;
				// Unlike MediaDurationElement, a missing EntryT is reported here; a present one
				// then validates itself.
				if (entryT == null) validation.ReportMissingRequiredEntry();
				if (entryT != null) entryT.Validate(validation);
			} catch (Exception e) {
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		//================================================================================
		public override void ClearCache() {
			base.ClearCache();
			// Drops the EntryT cache after the base clears its state.
			mEntryT = null;
		}
	}

	/// <summary>
	/// Holds a type name and an uncached string EntryTF, neither of them required. Validate reports
	/// only a present type that differs from this class's expected name.
	/// </summary>
	public class MediaPermissionsElement : Element {
		//================================================================================
		public MediaPermissionsElement() { }

		//================================================================================
		public MediaPermissionsElement(Atom atom, IndirectObject host) : this() {
			// Throws unless the atom is a dictionary accepted by the base, as with the other
			// wrappers.
			if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}

		//================================================================================
		public MediaPermissionsElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		//================================================================================
		public MediaPermissionsElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		//================================================================================
		public override bool Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		//================================================================================
		public override object Clone() {
			return Element.Clone<MediaPermissionsElement>(this, Indirect);
		}

		//================================================================================
		public string EntryType {
			get { return GetName(am.bkj(1512978064)); }
			set { SetName(am.bkj(1512978064), value); }
		}

		//================================================================================
		public string EntryTF {
			// Read as a PDF string through GetString on every access.
			get { return GetString(am.bkj(1513005640)); }
			set { SetString(am.bkj(1513005640), value); }
		}

		//================================================================================
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Default) return version;
		// Both declared keys map to PDF10; other keys keep whatever the base returned.
		if (entry == am.bkj(1512978064)) version = PDFVersion.PDF10;
		else if (entry == am.bkj(1513005640)) version = PDFVersion.PDF10;
			return version;
		}

		//================================================================================
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1512978064));
				string entryType = EntryType;
				// The expected type name is specific to this class; a missing type passes.
				if (entryType != am.bkj(1513009827) && entryType != null) validation.ReportIncorrectEntryValue(entryType);
				validation.Start(am.bkj(1513005640));
				string entryTF = EntryTF;
			} catch (Exception e) {
				// As in the other wrappers, an exception is reported against this element and does
				// not reach the caller.
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		//================================================================================
		public override void ClearCache() {
			base.ClearCache();
		}
	}
} // namespace WebAlvetor.ABCpdf12.Elements
