/*
 * Exposes a geospatial measure dictionary as typed properties and checks it against its entry
 * rules. Each Entry property reads its dictionary entry on first access and caches the wrapper in
 * a protected field. Setters write through to the dictionary and replace that cached wrapper.
 * ClearCache drops every cached wrapper so the next read goes back to the dictionary. Validate
 * walks the entries in a fixed order, sharing one Validation object and the ValidationContext
 * property with the nested elements and array wrappers. GetRequiredEntries and GetEntryVersion
 * extend the base class's answers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operations;
using WebAlvetor.ABCpdf11.Fonts;
namespace WebAlvetor.ABCpdf11.Elements {
	public class GeospatialMeasureElement : MeasureElement {
		/// <summary>Storage for typed Element stored in protected Dictionary member.</summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryBounds;
		/// <summary>Storage for typed Element stored in protected Dictionary member.</summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ProjectedCoordinateSystemElement mEntryGCS;
		/// <summary>Storage for typed Element stored in protected Dictionary member.</summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ProjectedCoordinateSystemElement mEntryDCS;
		/// <summary>Storage for typed Element stored in protected Dictionary member.</summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryPDU;
		/// <summary>Storage for typed Element stored in protected Dictionary member.</summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryGPTS;
		/// <summary>Storage for typed Element stored in protected Dictionary member.</summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryLPTS;
		/// <summary>Storage for typed Element stored in protected Dictionary member.</summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryPCSM;

		/// <summary>Constructor.</summary>
		public GeospatialMeasureElement()
			: base() {
		}
		/// <summary>Constructor.</summary>
		/// <param name="atom">Underlying atom.</param>
		/// <param name="host">Host document.</param>
		public GeospatialMeasureElement(Atom atom, IndirectObject host)
			: this() {
			// A false result from Assign makes construction fail with ArgumentException instead of
			// returning an element that wraps nothing.
			if (!Assign(atom, host)) {
				throw new System.ArgumentException(am.bkj(1512992882));
			}
		}
		/// <summary>Constructor.</summary>
		/// <param name="obj">IndirectObject to wrap.</param>
		public GeospatialMeasureElement(IndirectObject obj)
			: this() {
			// Same rule as the atom constructor: if the indirect object cannot be taken on,
			// construction throws.
			if (!Assign(obj)) {
				throw new System.ArgumentException(am.bkj(1512992830));
			}
		}
		/// <summary>Constructor.</summary>
		/// <param name="relation">Related element.</param>
		/// <param name="options">Construction options.</param>
		public GeospatialMeasureElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			// Default matches neither test, so Indirect keeps whatever the parameterless
			// constructor chain left it as; only Indirect and Direct override it.
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			// Create runs after Indirect is chosen, so the new object is made in the chosen form.
			// Only relation's Host is used, and a null relation throws here.
			Create(relation.Host);
		}
		/// <summary>Clone element that may be assigned to a new Doc. Any referenced objects depended on by the Element will
		/// be added transitively.</summary>
		/// <returns>Cloned element.</returns>
		public override object Clone() {
			// Passing the current Indirect setting and the concrete type gives a clone of this
			// class in the same direct or indirect form.
			return (Element.Clone<GeospatialMeasureElement>(this, Indirect));
		}
		/// <summary>Internal use: get required entries for validation.</summary>
		/// <param name="entries">List of entries.</param>
		internal override void GetRequiredEntries(List<string> entries) {
			// The base entries come first, then Subtype, GCS and GPTS are appended; the list is
			// not de-duplicated.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				am.bkj(1512964490), // Subtype
				am.bkj(1513007186), // GCS
				am.bkj(1513007144), // GPTS
			});
		}
		/// <summary>Get version in which an entry was introduced.</summary>
		/// <param name="entry">Entry name.</param>
		/// <returns>Version.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			// The base class's answer wins. Only names it reports as Unknown are looked up here,
			// and a name matched by none of the tests still returns Unknown. For example, PCSM
			// gives PDF20 and Bounds gives PDF17Extension3.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown) {
				return (version);
			}
			if (entry == am.bkj(1512978064)) { // Type
				version = PDFVersion.PDF10;
			} else if (entry == am.bkj(1512964490)) { // Subtype
				version = PDFVersion.PDF17Extension3;
			} else if (entry == am.bkj(1513007113)) { // Bounds
				version = PDFVersion.PDF17Extension3;
			} else if (entry == am.bkj(1513007186)) { // GCS
				version = PDFVersion.PDF17Extension3;
			} else if (entry == am.bkj(1513007130)) { // DCS
				version = PDFVersion.PDF17Extension3;
			} else if (entry == am.bkj(1513007120)) { // PDU
				version = PDFVersion.PDF17Extension3;
			} else if (entry == am.bkj(1513007144)) { // GPTS
				version = PDFVersion.PDF17Extension3;
			} else if (entry == am.bkj(1513007143)) { // LPTS
				version = PDFVersion.PDF17Extension3;
			} else if (entry == am.bkj(1513007154)) { // PCSM
				version = PDFVersion.PDF20;
			}
			return (version);
		}
		/// <summary>Check element valid for required entries, value entries,
		/// value ranges, and object references.</summary>
		/// <param name="validation">Validation information.</param>
		public override void Validate(Validation validation) {
			try {
				// A false Start skips every check, but the outer finally still clears
				// ValidationContext and calls Finish.
				if (!validation.Start(this)) {
					return;
				}
				base.Validate(validation);
				// This is set after the base checks so the array wrappers below can be given the
				// same context. It is cleared in the outer finally.
				ValidationContext = validation;
				validation.Start(am.bkj(1512978064)); // Type
				string e_Type = EntryType;
				// Type is optional: an absent Type passes, and a present Type must equal the
				// single expected name.
				if (e_Type != null && e_Type != am.bkj(1513008052)) {
					validation.ReportIncorrectEntryValue(e_Type);
				}
				validation.Start(am.bkj(1512964490)); // Subtype
				string e_Subtype = EntrySubtype;
				// Subtype is required and, when present, must equal its one expected name, so a
				// missing and a wrong Subtype are reported separately.
				if (e_Subtype == null) {
					validation.ReportMissingRequiredEntry();
				}
				if (e_Subtype != null && e_Subtype != am.bkj(1512998134)) {
					validation.ReportIncorrectEntryValue(e_Subtype);
				}
				validation.Start(am.bkj(1513007113)); // Bounds
				IList<double> e_Bounds = EntryBounds;
				if (e_Bounds != null) {
					int e_Bounds_count = e_Bounds.Count;
					try {
						// The wrapper holds the context only while its items are read. The inner
						// finally resets it even if a read throws.
						mEntryBounds.ValidationContext = ValidationContext;
						for (int e_Bounds_i = 0; e_Bounds_i < e_Bounds_count; e_Bounds_i++) {
							double e_Bounds_item = e_Bounds[e_Bounds_i];
						}
					}
					finally {
						mEntryBounds.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1513007186)); // GCS
				ProjectedCoordinateSystemElement e_GCS = EntryGCS;
				// GCS is required. A present GCS is validated recursively into the same Validation
				// object, so its reports sit under this element.
				if (e_GCS == null) {
					validation.ReportMissingRequiredEntry();
				}
				if (e_GCS != null) {
					e_GCS.Validate(validation);
				}
				validation.Start(am.bkj(1513007130)); // DCS
				ProjectedCoordinateSystemElement e_DCS = EntryDCS;
				if (e_DCS != null) {
					e_DCS.Validate(validation);
				}
				validation.Start(am.bkj(1513007120)); // PDU
				IList<string> e_PDU = EntryPDU;
				if (e_PDU != null) {
					int e_PDU_count = e_PDU.Count;
					// PDU must hold exactly three names. A wrong count is reported, but every item
					// is still checked: with two items this reports (3, 2) and then checks both
					// items.
					if (e_PDU_count != 3) {
						validation.ReportIncorrectNumberOfEntries(3, e_PDU_count);
					}
					try {
						mEntryPDU.ValidationContext = ValidationContext;
						for (int e_PDU_i = 0; e_PDU_i < e_PDU_count; e_PDU_i++) {
							string e_PDU_item = e_PDU[e_PDU_i];
							// Each non-null PDU item must be one of a fixed set of names. Null
							// items pass, and every mismatch is reported with the offending name.
							if (e_PDU_item != null && e_PDU_item != "." && e_PDU_item != "A" && e_PDU_item != "M"
								&& e_PDU_item != am.bkj(1513007598) && e_PDU_item != am.bkj(1513007591)
								&& e_PDU_item != am.bkj(1513007583) && e_PDU_item != am.bkj(1513010832)
								&& e_PDU_item != am.bkj(1513007612) && e_PDU_item != am.bkj(1513007605)
								&& e_PDU_item != am.bkj(1513007552) && e_PDU_item != am.bkj(1513007551)
								&& e_PDU_item != am.bkj(1513007541) && e_PDU_item != am.bkj(1513007530)
								&& e_PDU_item != am.bkj(1513007521) && e_PDU_item != am.bkj(1512994801)
								&& e_PDU_item != am.bkj(1513007491)) {
								validation.ReportIncorrectEntryValue(e_PDU_item);
							}
						}
					}
					finally {
						mEntryPDU.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1513007144)); // GPTS
				IList<double> e_GPTS = EntryGPTS;
				// GPTS is required, and a present GPTS has its items read under the array's
				// validation context.
				if (e_GPTS == null) {
					validation.ReportMissingRequiredEntry();
				}
				if (e_GPTS != null) {
					int e_GPTS_count = e_GPTS.Count;
					try {
						mEntryGPTS.ValidationContext = ValidationContext;
						for (int e_GPTS_i = 0; e_GPTS_i < e_GPTS_count; e_GPTS_i++) {
							double e_GPTS_item = e_GPTS[e_GPTS_i];
						}
					}
					finally {
						mEntryGPTS.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1513007143)); // LPTS
				IList<double> e_LPTS = EntryLPTS;
				if (e_LPTS != null) {
					int e_LPTS_count = e_LPTS.Count;
					try {
						mEntryLPTS.ValidationContext = ValidationContext;
						for (int e_LPTS_i = 0; e_LPTS_i < e_LPTS_count; e_LPTS_i++) {
							double e_LPTS_item = e_LPTS[e_LPTS_i];
						}
					}
					finally {
						mEntryLPTS.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1513007154)); // PCSM
				IList<double> e_PCSM = EntryPCSM;
				if (e_PCSM != null) {
					int e_PCSM_count = e_PCSM.Count;
					// PCSM must hold exactly twelve numbers. With six items this reports (12, 6),
					// and the six items are still read.
					if (e_PCSM_count != 12) {
						validation.ReportIncorrectNumberOfEntries(12, e_PCSM_count);
					}
					try {
						mEntryPCSM.ValidationContext = ValidationContext;
						for (int e_PCSM_i = 0; e_PCSM_i < e_PCSM_count; e_PCSM_i++) {
							double e_PCSM_item = e_PCSM[e_PCSM_i];
						}
					}
					finally {
						mEntryPCSM.ValidationContext = null;
					}
				}
			}
			catch (System.Exception ex) {
				// An exception from any check is reported against this element instead of
				// propagating. Entries after the one that threw are not checked.
				validation.ReportException(this, ex);
			}
			finally {
				// This runs on every path, including the early return, so the context never
				// outlives the call and every Start(this) is paired with Finish.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>Typed element for Bounds dictionary entry.</summary>
		public IList<double> EntryBounds {
			get {
				// A null field means the entry has not been read yet. If the entry is absent, the
				// lookup returns null and is repeated on the next read.
				if (mEntryBounds == null) {
					mEntryBounds = GetAtomicArrayElement<double>(am.bkj(1513007113), false, AtomicTypes.Numbers);
				}
				return mEntryBounds;
			}
			// The old wrapper is passed in and the returned wrapper becomes the cache, so later
			// reads see the new value without a fresh lookup.
			set { mEntryBounds = SetAtomicArrayElement<double>(am.bkj(1513007113), AtomicTypes.Numbers, mEntryBounds, value); }
		}
		/// <summary>Typed element for GCS dictionary entry.</summary>
		public ProjectedCoordinateSystemElement EntryGCS {
			get {
				if (mEntryGCS == null) {
					// GCS and DCS are both wrapped as ProjectedCoordinateSystemElement with no
					// factory, so the wrapper type is fixed rather than detected.
					mEntryGCS = GetElement<ProjectedCoordinateSystemElement>(am.bkj(1513007186), false, null);
				}
				return mEntryGCS;
			}
			set { mEntryGCS = SetElement<ProjectedCoordinateSystemElement>(am.bkj(1513007186), false, null, value); }
		}
		/// <summary>Typed element for DCS dictionary entry.</summary>
		public ProjectedCoordinateSystemElement EntryDCS {
			get {
				if (mEntryDCS == null) {
					mEntryDCS = GetElement<ProjectedCoordinateSystemElement>(am.bkj(1513007130), false, null);
				}
				return mEntryDCS;
			}
			set { mEntryDCS = SetElement<ProjectedCoordinateSystemElement>(am.bkj(1513007130), false, null, value); }
		}
		/// <summary>Typed element for PDU dictionary entry.</summary>
		public IList<string> EntryPDU {
			get {
				if (mEntryPDU == null) {
					// PDU is read as an array of names, while Bounds, GPTS, LPTS and PCSM are read
					// as arrays of numbers.
					mEntryPDU = GetAtomicArrayElement<string>(am.bkj(1513007120), false, AtomicTypes.Names);
				}
				return mEntryPDU;
			}
			set { mEntryPDU = SetAtomicArrayElement<string>(am.bkj(1513007120), AtomicTypes.Names, mEntryPDU, value); }
		}
		/// <summary>Typed element for GPTS dictionary entry.</summary>
		public IList<double> EntryGPTS {
			get {
				if (mEntryGPTS == null) {
					mEntryGPTS = GetAtomicArrayElement<double>(am.bkj(1513007144), false, AtomicTypes.Numbers);
				}
				return mEntryGPTS;
			}
			set { mEntryGPTS = SetAtomicArrayElement<double>(am.bkj(1513007144), AtomicTypes.Numbers, mEntryGPTS, value); }
		}
		/// <summary>Typed element for LPTS dictionary entry.</summary>
		public IList<double> EntryLPTS {
			get {
				if (mEntryLPTS == null) {
					mEntryLPTS = GetAtomicArrayElement<double>(am.bkj(1513007143), false, AtomicTypes.Numbers);
				}
				return mEntryLPTS;
			}
			set { mEntryLPTS = SetAtomicArrayElement<double>(am.bkj(1513007143), AtomicTypes.Numbers, mEntryLPTS, value); }
		}
		/// <summary>Typed element for PCSM dictionary entry.</summary>
		public IList<double> EntryPCSM {
			get {
				if (mEntryPCSM == null) {
					mEntryPCSM = GetAtomicArrayElement<double>(am.bkj(1513007154), false, AtomicTypes.Numbers);
				}
				return mEntryPCSM;
			}
			set { mEntryPCSM = SetAtomicArrayElement<double>(am.bkj(1513007154), AtomicTypes.Numbers, mEntryPCSM, value); }
		}
		/// <summary>Clear cached state. Should be called if the underlying object is changed by any mechanism other than the element modification API.</summary>
		public override void ClearCache() {
			// The base cache is cleared first, then all seven fields here. A cached field added to
			// this class must also be nulled here, or reads after an outside change return stale
			// wrappers.
			base.ClearCache();
			mEntryBounds = null;
			mEntryGCS = null;
			mEntryDCS = null;
			mEntryPDU = null;
			mEntryGPTS = null;
			mEntryLPTS = null;
			mEntryPCSM = null;
		}
	}
}
