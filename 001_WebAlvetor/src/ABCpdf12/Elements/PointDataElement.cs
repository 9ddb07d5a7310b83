#region Using
using System;
using System.Collections.Generic;
#endregion

namespace WebAlvetor.ABCpdf12.Elements {

	#region PointDataElement Object
	/// <summary>Defines the geospatial information content of a PDF file.</summary>
	public class PointDataElement : Element {

		/// <summary>For internal use.</summary>
		public PointDataElement() { }

		/// <summary>Construction from an Atom.</summary>
		public PointDataElement(Atoms.Atom atom, Objects.IndirectObject host) : this() { if (!Assign(atom, host)) throw new System.ArgumentException(am.bkj(1512992882)); }

		/// <summary>Construction from an IndirectObject.</summary>
		public PointDataElement(Objects.IndirectObject obj) : this() { if (!Assign(obj)) throw new System.ArgumentException(am.bkj(1512992830)); }

		/// <summary>Create a direct or indirect object.</summary>
		public PointDataElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
		/// <summary>Assignment from an Atom.</summary>
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host) {
			// Point data must be a dictionary; any other atom makes assignment fail.
			return base.Assign(atom, host) && Atom is Atoms.DictAtom;
		}
		/// <summary>Clone.</summary>
		public override object Clone() { return Clone<PointDataElement>(this, Indirect); }

		/// <summary>Get required entries.</summary>
		internal override void GetRequiredEntries(List<string> entries) {
			// Base entries come first and these four are appended, so the list may contain
			// duplicates if the base already names any of them.
			base.GetRequiredEntries(entries);
			// All four entries checked in Validate are required, and each one that is absent is
			// reported as missing.
			entries.AddRange(new string[] {
				am.bkj(1512978064),
				am.bkj(1512964490),
				am.bkj(1512965828),
				am.bkj(1513019456),
			});
		}
		/// <summary>Look up the minimum required PDF version for this entry.</summary>
		public override PDFVersion GetEntryVersion(string entry) {
			// Test for sub element or array.
			PDFVersion r = base.GetEntryVersion(entry);
			if (r != default(PDFVersion)) return r;
			// Every entry of this dictionary has the same minimum version because the dictionary
			// type comes from a single extension level.
			if (entry == am.bkj(1512978064)) return PDFVersion.PDF17Extension3; // "Type" Name
			if (entry == am.bkj(1512964490)) return PDFVersion.PDF17Extension3; // "Subtype" Name
			if (entry == am.bkj(1512965828)) return PDFVersion.PDF17Extension3; // "Names" Array
			if (entry == am.bkj(1513019456)) return PDFVersion.PDF17Extension3; // "XPTS" Array
			return r;
		}
		/// <summary>For internal use.</summary>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);

				ValidationContext = validation;

				// "Type" Name
				validation.Start(am.bkj(1512978064));
				string pdType = EntryType;
				if (pdType == null) validation.ReportMissingRequiredEntry();
				// A missing value gets only the missing report, because of the null check, and not
				// a wrong-value report too.
				if (pdType != am.bkj(1513012436) && pdType != null) validation.ReportIncorrectEntryValue(pdType);

				// "Subtype" Name
				validation.Start(am.bkj(1512964490));
				string pdSubtype = EntrySubtype;
				if (pdSubtype == null) validation.ReportMissingRequiredEntry();
				// Same rule as Type: a null value reports it missing, and any value other than the
				// one expected reports it as incorrect.
				if (pdSubtype != am.bkj(1513009986) && pdSubtype != null) validation.ReportIncorrectEntryValue(pdSubtype);

				// "Names" Array
				validation.Start(am.bkj(1512965828));
				IList<string> Names = EntryNames;
				if (Names == null) validation.ReportMissingRequiredEntry();
				if (Names != null) {
					// The count is read once before the loop, so the loop sees the array as it was
					// at the start.
					int Names_Count = Names.Count;
					try {
						// The array element shares this validation context only while its values
						// are being checked, and the finally block always clears it.
						mEntryNames.ValidationContext = ValidationContext;
						for (int Names_Idx = 0; Names_Idx < Names_Count; ++Names_Idx) {
							string Names_Val = Names[Names_Idx];
							// Each name must be one of three allowed values, and null items are
							// skipped; this loop checks neither order nor duplicates.
							if (Names_Val != am.bkj(1513019487)
							&& Names_Val != am.bkj(1513019477)
							&& Names_Val != am.bkj(1513019427)
							&& Names_Val != null) validation.ReportIncorrectEntryValue(Names_Val);
						}
					} finally {
						mEntryNames.ValidationContext = null;
					}
				}

				// "XPTS" Array
				validation.Start(am.bkj(1513019456));
				ArrayElement<Element> XPTS = EntryXPTS;
				if (XPTS == null) validation.ReportMissingRequiredEntry();
				if (XPTS != null) {
					int XPTS_Count = XPTS.Count;
					try {
						// The field is used directly because reading EntryXPTS just above has
						// already filled it.
						mEntryXPTS.ValidationContext = ValidationContext;
						for (int XPTS_Idx = 0; XPTS_Idx < XPTS_Count; ++XPTS_Idx) {
							Element XPTS_Val = XPTS[XPTS_Idx];
							// Each item goes to its own Validate; null items are skipped without a
							// report.
							if (XPTS_Val != null) XPTS_Val.Validate(validation);
						}
					} finally {
						mEntryXPTS.ValidationContext = null;
					}
				}

			} catch (Exception e) {
				validation.ReportException(this, e);
			} finally {
				// Cleanup.
				ValidationContext = null;
				validation.Finish(this);
			}
		}




		/// <summary>The string ‘Geospatial’.</summary>
		public string EntryType {
			// Type and Subtype are read from the dictionary every time and not cached, so
			// ClearCache has nothing to reset for them.
			get { return GetName(am.bkj(1512978064)); }
			set { SetName(am.bkj(1512978064), value); }
		}

		/// <summary>The string ‘GEO’.</summary>
		public string EntrySubtype {
			get { return GetName(am.bkj(1512964490)); }
			set { SetName(am.bkj(1512964490), value); }
		}

		/// <summary>Names that identify the types of georeferenced point data present in the XPTS array that follows. All entries shall be present executly once, in the order shown.</summary>
		public IList<string> EntryNames {
			// The property is typed as IList, but the cached object is the AtomicArrayElement that
			// Validate uses to set the context.
			get { if (mEntryNames == null) mEntryNames = GetAtomicArrayElement<string>(am.bkj(1512965828), false, AtomicTypes.Names); return mEntryNames; }
			set { mEntryNames = SetAtomicArrayElement<string>(am.bkj(1512965828), AtomicTypes.Names, mEntryNames, value); }
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		/// <summary>Names that identify the types of georeferenced point data present in the XPTS array that follows. All entries shall be present executly once, in the order shown.</summary>
		protected AtomicArrayElement<string> mEntryNames;

		/// <summary>An array of floating-point pairs each of which stand for the 2D world coordinates of the locations not obeying the       projection function. Only the recipient viewer application can understand how to compute the world coordinate from the       point datum data. That is, the point datum is expected to be meaningful to the viewer application, as opposed to being       meaningful to general PDF viewers. PDF simply provides the format.</summary>
		public ArrayElement<Element> EntryXPTS {
			// The autodetect factory picks the element type for each item, so items can be of
			// different element types.
			get { if (mEntryXPTS == null) mEntryXPTS = GetArrayElement<Element>(am.bkj(1513019456), false, false, false, ElementFactories.AutodetectFactory); return mEntryXPTS; }
			set { mEntryXPTS = SetArrayElement(am.bkj(1513019456), false, false, false, ElementFactories.AutodetectFactory, value); }
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		/// <summary>An array of floating-point pairs each of which stand for the 2D world coordinates of the locations not obeying the       projection function. Only the recipient viewer application can understand how to compute the world coordinate from the       point datum data. That is, the point datum is expected to be meaningful to the viewer application, as opposed to being       meaningful to general PDF viewers. PDF simply provides the format.</summary>
		protected ArrayElement<Element> mEntryXPTS;
		/// <summary>Clear internal object cache.</summary>
		public override void ClearCache() { base.ClearCache(); mEntryNames = null; mEntryXPTS = null; }
	}
	#endregion
}
