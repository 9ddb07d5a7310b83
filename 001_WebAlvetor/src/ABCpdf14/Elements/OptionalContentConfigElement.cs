using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements {

/// <summary>A dictionary element that contains representation of specific entries in an OCConfig dict.</summary>
public class OptionalContentConfigElement: Element {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<OptionalContentGroupElement> mEntryON = null;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<OptionalContentGroupElement> mEntryOFF = null;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> mEntryIntent = null;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<UsageApplicationElement> mEntryAS = null;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> mEntryOrder = null;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> mEntryRBGroups = null;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<OptionalContentGroupElement> mEntryLocked = null;

	/// <summary>Creates an uninitialized element, without an atom or soup to contain it. The constructed element must be Create'ed or Assign'ed before use.</summary>
	public OptionalContentConfigElement() { }
	/// <summary>Creates an uninitialized element, without an atom or soup to contain it. The constructed element must be Create'ed or Assign'ed before use.</summary>
	/// <param name="atom">The atom that contains this element.</param>
	/// <param name="host">The indirect object that acts as a host for the Soup this element is found in.</param>
	public OptionalContentConfigElement(Atom atom, IndirectObject host): this() {
		if (!Assign(atom, host)) { throw new ArgumentException(am.bkj(1512992882)); }
	}
	/// <summary>Creates an uninitialized element, without an atom or soup to contain it. The constructed element must be Create'ed or Assign'ed before use.</summary>
	/// <param name="obj">The indirect object that contains this element.</param>
	public OptionalContentConfigElement(IndirectObject obj): this() {
		if (!Assign(obj)) { throw new ArgumentException(am.bkj(1512992830)); }
	}
	/// <summary>Creates an uninitialized element, without an atom or soup to contain it. The constructed element must be Create'ed or Assign'ed before use.</summary>
	/// <param name="relation">The element the one being creates relates to.</param>
	/// <param name="options">The <see cref="CreationOptions"/> with which to create the new object.</param>
	public OptionalContentConfigElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
		if (options == CreationOptions.Indirect) { Indirect = true; }
		if (options == CreationOptions.Direct) { Indirect = false; }
		Create(relation.Host);
	}

	/// <summary>Assigns a specific atom and soup to this element. The atom is checked to see whether it is acceptable to this class, whether it is of the correct type, contains the correct values etc.</summary>
	/// <param name="atom">The atom that contains the element.</param>
	/// <param name="host">The indirect object that acts as a host for the Soup the element is found in.</param>
	/// <returns>Returns true if the assign succeeds, false otherwise.</returns>
	public override bool Assign(Atom atom, IndirectObject host) {
		return base.Assign(atom, host) && (Atom is DictAtom);
	}
	/// <summary>Returns a deep copy of the element.</summary>
	/// <returns>The deep copy.</returns>
	public override object Clone() {
		return Clone<OptionalContentConfigElement>(this, Indirect);
	}
	/// <summary>Gets the PDF specification version in which a given entry became legal.</summary>
	/// <param name="entry">The entry name in question.</param>
	/// <returns>The specification version required to make the given entry legal. <see cref="PDFVersion.None"/> is returned if no version is specified.</returns>
	public override PDFVersion GetEntryVersion(string entry) {
		PDFVersion version = base.GetEntryVersion(entry);
		if (version != PDFVersion.None) { return version; }
		// Every entry except Locked is given PDF 1.0.
		if ((entry == am.bkj(1512998614)) || // Name
			(entry == am.bkj(1513011538)) || // Creator
			(entry == am.bkj(1513006315)) || // BaseState
			(entry == am.bkj(1513008748)) || // ON
			(entry == am.bkj(1513008741)) || // OFF
			(entry == am.bkj(1513008678)) || // Intent
			(entry == am.bkj(1512994352)) || // AS
			(entry == am.bkj(1513006324)) || // Order
			(entry == am.bkj(1513006272)) || // ListMode
			(entry == am.bkj(1513006291))) { // RBGroups
			version = PDFVersion.PDF10;
		} else if (entry == am.bkj(1513006331)) { version = PDFVersion.PDF16; //Locked
		}
		return version;
	}
	/// <summary>Validates the element.</summary>
	/// <param name="validation">The object used to report action progress or errors. May be null if the calling code is not interested in this information.</param>
	public override void Validate(Validation validation) {
		try {
			if (!validation.Start(this)) { return; }
			base.Validate(validation);
			ValidationContext = validation;

			// Name (Optional)
			validation.Start(am.bkj(1512998614));
			// Name and Creator are read only so any exception they throw reaches the catch block;
			// they have no value rule.
			string entryName = EntryName;
			// Creator (Optional)
			validation.Start(am.bkj(1513011538));
			string entryCreator = EntryCreator;
			// BaseState (Optional)
			validation.Start(am.bkj(1513006315));
			string entryBaseState = EntryBaseState;
			// BaseState must be one of three names; null passes because the entry is optional.
			if ((entryBaseState != am.bkj(1513008748)) && (entryBaseState != am.bkj(1513008741)) && (entryBaseState != am.bkj(1513006242)) && (entryBaseState != null)) { validation.ReportIncorrectEntryValue(entryBaseState); }

			// ON (Optional)
			validation.Start(am.bkj(1513008748));
			ArrayElement<OptionalContentGroupElement> entryON = EntryON;
			if (entryON != null) {
				// Count is taken once, so the loop runs over the array as it was when validation
				// began.
				int iCountON = entryON.Count;
				try {
					// Sets the context on the cached field that EntryON has just filled, so the
					// array can report against this validation run; the inner finally always
					// clears it, even when an element throws.
					mEntryON.ValidationContext = ValidationContext;
					for (int i = 0; i < iCountON; i++) {
						OptionalContentGroupElement valueON = entryON[i];
						// Null items are skipped, not reported, so gaps in the array pass
						// validation.
						if (valueON != null) { valueON.Validate(validation); }
					}
				} finally { mEntryON.ValidationContext = null; }
			}
			// OFF (Optional)
			validation.Start(am.bkj(1513008741));
			ArrayElement<OptionalContentGroupElement> entryOFF = EntryOFF;
			if (entryOFF != null) {
				int iCountOFF = entryOFF.Count;
				try {
					mEntryOFF.ValidationContext = ValidationContext;
					for (int i = 0; i < iCountOFF; i++) {
						OptionalContentGroupElement valueOFF = entryOFF[i];
						if (valueOFF != null) { valueOFF.Validate(validation); }
					}
				} finally { mEntryOFF.ValidationContext = null; }
			}
			// AS (Optional)
			validation.Start(am.bkj(1512994352));
			ArrayElement<UsageApplicationElement> entryAS = EntryAS;
			if (entryAS != null) {
				int iCountAS = entryAS.Count;
				try {
					mEntryAS.ValidationContext = ValidationContext;
					for (int i = 0; i < iCountAS; i++) {
						UsageApplicationElement valueAS = entryAS[i];
						if (valueAS != null) { valueAS.Validate(validation); }
					}
				} finally { mEntryAS.ValidationContext = null; }
			}
			// Order (Optional)
			validation.Start(am.bkj(1513006324));
			ArrayElement<Element> entryOrder = EntryOrder;
			if (entryOrder != null) {
				int iCountOrder = entryOrder.Count;
				try {
					// Order items may be nested arrays or groups; the autodetect factory picks
					// each item's element type.
					mEntryOrder.ValidationContext = ValidationContext;
					for (int i = 0; i < iCountOrder; i++) {
						Element valueOrder = entryOrder[i];
						if (valueOrder != null) { valueOrder.Validate(validation); }
					}
				} finally { mEntryOrder.ValidationContext = null; }
			}
			// ListMode (Optional)
			validation.Start(am.bkj(1513006272));
			string entryListMode = EntryListMode;
			// ListMode must be one of two names when it is present.
			if ((entryListMode != am.bkj(1513006223)) && (entryListMode != am.bkj(1513006238)) && (entryListMode != null)) { validation.ReportIncorrectEntryValue(entryListMode); }
			// RBGroups (Optional)
			validation.Start(am.bkj(1513006291));
			ArrayElement<Element> entryRBGroups = EntryRBGroups;
			if (entryRBGroups != null) {
				int iCountRBGroups = entryRBGroups.Count;
				try {
					mEntryRBGroups.ValidationContext = ValidationContext;
					for (int i = 0; i < iCountRBGroups; i++) {
						Element valueRBGroups = entryRBGroups[i];
						if (valueRBGroups != null) { valueRBGroups.Validate(validation); }
					}
				} finally { mEntryRBGroups.ValidationContext = null; }
			}
			// Locked (Optional)
			validation.Start(am.bkj(1513006331));
			ArrayElement<OptionalContentGroupElement> entryLocked = EntryLocked;
			if (entryLocked != null) {
				int iCountLocked = entryLocked.Count;
				try {
					mEntryLocked.ValidationContext = ValidationContext;
					for (int i = 0; i < iCountLocked; i++) {
						OptionalContentGroupElement valueLocked = entryLocked[i];
						if (valueLocked != null) { valueLocked.Validate(validation); }
					}
				} finally { mEntryLocked.ValidationContext = null; }
			}
		} catch (Exception ex) {
			validation.ReportException(this, ex);
		} finally {
			ValidationContext = null;
			validation.Finish(this);
		}
	}


	/// <summary>Accesses the Name entry in a OCConfig dict.</summary>
	/// <remarks><para>Optional. PDF 1.0.</para></remarks>
	public string EntryName {
		get {
			return GetString(am.bkj(1512998614));
		}
		set {
			SetString(am.bkj(1512998614), value);
		}
	}
	/// <summary>Accesses the Creator entry in a OCConfig dict.</summary>
	/// <remarks><para>Optional. PDF 1.0.</para></remarks>
	public string EntryCreator {
		get {
			return GetString(am.bkj(1513011538));
		}
		set {
			SetString(am.bkj(1513011538), value);
		}
	}
	/// <summary>Accesses the BaseState entry in a OCConfig dict.</summary>
	/// <remarks><para>Optional. PDF 1.0.</para></remarks>
	public string EntryBaseState {
		get {
			return GetName(am.bkj(1513006315));
		}
		set {
			SetName(am.bkj(1513006315), value);
		}
	}
	/// <summary>Accesses the ON entry in a OCConfig dict.</summary>
	/// <remarks><para>Optional. PDF 1.0.</para></remarks>
	public ArrayElement<OptionalContentGroupElement> EntryON {
		get {
			if (mEntryON == null) { mEntryON = GetArrayElement<OptionalContentGroupElement>(am.bkj(1513008748)); }
			return mEntryON;
		}
		set {
			mEntryON = SetArrayElement<OptionalContentGroupElement>(am.bkj(1513008748), false, false, false, null, value);
		}
	}
	/// <summary>Accesses the OFF entry in a OCConfig dict.</summary>
	/// <remarks><para>Optional. PDF 1.0.</para></remarks>
	public ArrayElement<OptionalContentGroupElement> EntryOFF {
		get {
			if (mEntryOFF == null) { mEntryOFF = GetArrayElement<OptionalContentGroupElement>(am.bkj(1513008741)); }
			return mEntryOFF;
		}
		set {
			mEntryOFF = SetArrayElement<OptionalContentGroupElement>(am.bkj(1513008741), false, false, false, null, value);
		}
	}
	/// <summary>Accesses the Intent entry in a OCConfig dict.</summary>
	/// <remarks><para>Optional. PDF 1.0.</para></remarks>
	public IList<string> EntryIntent {
		get {
			// Intent is read as a list of names with the extra true flag, so both a single name
			// and an array can be read.
			if (mEntryIntent == null) { mEntryIntent = GetAtomicArrayElement<string>(am.bkj(1513008678), true, AtomicTypes.Names); }
			return mEntryIntent;
		}
		set {
			// The current cached list is passed in so the setter can reuse or replace it.
			mEntryIntent = SetAtomicArrayElement(am.bkj(1513008678), AtomicTypes.Names, mEntryIntent, value);
		}
	}
	/// <summary>Accesses the AS entry in a OCConfig dict.</summary>
	/// <remarks><para>Optional. PDF 1.0.</para></remarks>
	public ArrayElement<UsageApplicationElement> EntryAS {
		get {
			if (mEntryAS == null) { mEntryAS = GetArrayElement<UsageApplicationElement>(am.bkj(1512994352)); }
			return mEntryAS;
		}
		set {
			mEntryAS = SetArrayElement<UsageApplicationElement>(am.bkj(1512994352), false, false, false, null, value);
		}
	}
	/// <summary>Accesses the Order entry in a OCConfig dict.</summary>
	/// <remarks><para>Optional. PDF 1.0.</para></remarks>
	public ArrayElement<Element> EntryOrder {
		get {
			// Order and RBGroups use the autodetect factory because their items are not all of one
			// element type.
			if (mEntryOrder == null) { mEntryOrder = GetArrayElement<Element>(am.bkj(1513006324), false, false, false, ElementFactories.AutodetectFactory); }
			return mEntryOrder;
		}
		set {
			mEntryOrder = SetArrayElement<Element>(am.bkj(1513006324), false, false, false, ElementFactories.AutodetectFactory, value);
		}
	}
	/// <summary>Accesses the ListMode entry in a OCConfig dict.</summary>
	/// <remarks><para>Optional. Shall be AllPages or VisiblePages.</para></remarks>
	public string EntryListMode {
		get {
			return GetName(am.bkj(1513006272));
		}
		set {
			SetName(am.bkj(1513006272), value);
		}
	}
	/// <summary>Accesses the RBGroups entry in a OCConfig dict.</summary>
	/// <remarks><para>Optional. PDF 1.0.</para></remarks>
	public ArrayElement<Element> EntryRBGroups {
		get {
			if (mEntryRBGroups == null) { mEntryRBGroups = GetArrayElement<Element>(am.bkj(1513006291), false, false, false, ElementFactories.AutodetectFactory); }
			return mEntryRBGroups;
		}
		set {
			mEntryRBGroups = SetArrayElement<Element>(am.bkj(1513006291), false, false, false, ElementFactories.AutodetectFactory, value);
		}
	}
	/// <summary>Accesses the Locked entry in a OCConfig dict.</summary>
	/// <remarks><para>Optional. PDF 1.6.</para></remarks>
	public ArrayElement<OptionalContentGroupElement> EntryLocked {
		get {
			if (mEntryLocked == null) { mEntryLocked = GetArrayElement<OptionalContentGroupElement>(am.bkj(1513006331)); }
			return mEntryLocked;
		}
		set {
			mEntryLocked = SetArrayElement<OptionalContentGroupElement>(am.bkj(1513006331), false, false, false, null, value);
		}
	}

	/// <summary>Clears any internal cache ABCpdf maintains to support the element.</summary>
	public override void ClearCache() {
		// All seven cached arrays must be dropped here; a field left out would keep stale data
		// after the dictionary changes.
		base.ClearCache();
		mEntryON = null;
		mEntryOFF = null;
		mEntryIntent = null;
		mEntryAS = null;
		mEntryOrder = null;
		mEntryRBGroups = null;
		mEntryLocked = null;
	}
}

} // End of Elements namespace
