/*
 * Wraps a PDF stream: construction and Create back the element with a StreamObject, and Assign
 * rejects anything that is not one. The stream dictionary entries (Length, Filter, DecodeParms, F,
 * FFilter, FDecodeParms, DL) are exposed as typed properties, and the array and element values are
 * cached in fields until ClearCache. Both decode-parameter arrays are built through
 * ParameterFactory, which picks a parameter type from the filter name at the same index. As a
 * result, DecodeParms depends on Filter, and FDecodeParms depends on FFilter. GetEntryVersion
 * raises the Filter and FFilter versions for JPXDecode or Crypt. Validate checks that Length is
 * present, the filter names, each parameter dictionary, F, and a nonnegative DL.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
	public class StreamElement : Element {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<string> mEntryFilter = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<ParameterElement> mEntryDecodeParms = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected FileSpecificationElement mEntryF = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<string> mEntryFFilter = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<ParameterElement> mEntryFDecodeParms = null;

		/// <summary>
		/// Streams start out indirect. Only the CreationOptions constructor can switch this to
		/// direct.
		/// </summary>
		public StreamElement() { Indirect = true; }
		public StreamElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) throw new ArgumentException("Invalid cast.");
		}
		public StreamElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException("Invalid cast.");
		}
		public StreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		/// <summary>
		/// Only the host's Soup is used. A fresh StreamObject is assigned as this element's object.
		/// </summary>
		protected override void Create(IndirectObject host) { Assign(new StreamObject(host.Soup)); }
		public override bool Assign(Atom atom, IndirectObject host) {
			// The base Assign runs first. The element is accepted only when the resulting Object
			// is a StreamObject.
			return base.Assign(atom, host) && Object is StreamObject;
		}
		public override object Clone() {
			return Element.Clone(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { "Length" });
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Auto) return version;
			switch (entry) {
				// The version is derived from the current filter list rather than being fixed, so
				// it changes when Filter changes.
				case "Filter":          return FilterToVersion(EntryFilter, PDFVersion.PDF10);
				case "DecodeParms":     return PDFVersion.PDF10;
				case "F":               return PDFVersion.PDF12;
				case "FFilter":         return FilterToVersion(EntryFFilter, PDFVersion.PDF12);
				case "Length":          return PDFVersion.PDF10;
				case "FDecodeParms":    return PDFVersion.PDF12;
				case "DL":              return PDFVersion.PDF15;
            }
            return PDFVersion.Auto;
        }
		/// <summary>
		/// Flags are ORed onto the starting version, never replaced. For example, Filter
		/// [FlateDecode, JPXDecode] with PDF10 yields PDF10 | PDF15, while a null list or a list
		/// without JPXDecode or Crypt returns the version unchanged.
		/// </summary>
		static PDFVersion FilterToVersion(IList<string> filter, PDFVersion version) {
			if (filter != null)
				foreach (string s in filter)
					if (s == "JPXDecode" || s == "Crypt") version |= PDFVersion.PDF15;
			return version;
		}
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("Length");
				// Length is required and counts as present whenever it reads back as a number.
				if (!EntryLength.HasValue) validation.ReportMissingRequiredEntry();
				validation.Start("Filter");
				// Reading the property fills mEntryFilter, so the try block below can use that
				// field directly.
				IList<string> EntryFilter = this.EntryFilter;
				if (EntryFilter != null) {
					int __EntryFilter_Count = EntryFilter.Count;
					try {
						mEntryFilter.ValidationContext = ValidationContext;
						for (int __index = 0; __index < __EntryFilter_Count; __index++) {
							string EntryFilter_ = EntryFilter[__index];
							// Null items are skipped, and a name outside these ten is reported
							// item by item.
							if (EntryFilter_ != null)
								switch (EntryFilter_) {
									case "ASCIIHexDecode":
									case "CCITTFaxDecode":
									case "DCTDecode":
									case "JPXDecode":
									case "LZWDecode":
									case "FlateDecode":
									case "JBIG2Decode":
									case "ASCII85Decode":
									case "RunLengthDecode":
									case "Crypt":
										break;
									default:
										validation.ReportIncorrectEntryValue(EntryFilter_);
										break;
								}
						}
					} finally {
						mEntryFilter.ValidationContext = null;
					}
				}
				validation.Start("DecodeParms");
				ArrayElement<ParameterElement> EntryDecodeParms = this.EntryDecodeParms;
				if (EntryDecodeParms != null) {
					int __EntryDecodeParms_Count = EntryDecodeParms.Count;
					try {
						// Reading items here may call ParameterFactory. That factory reports count
						// mismatches through this element's ValidationContext, which is set for
						// the whole walk.
						mEntryDecodeParms.ValidationContext = ValidationContext;
						for (int __index = 0; __index < __EntryDecodeParms_Count; __index++) {
							ParameterElement EntryDecodeParm = EntryDecodeParms[__index];
							if (EntryDecodeParm != null)
								if (EntryDecodeParm != null) EntryDecodeParm.Validate(validation);
						}
					} finally {
						mEntryDecodeParms.ValidationContext = null;
					}
				}
				validation.Start("F");
				// F is optional and is validated as a nested file specification when present.
				FileSpecificationElement EntryF = this.EntryF;
				if (EntryF != null) EntryF.Validate(validation);
				validation.Start("FFilter");
				IList<string> EntryFFilter = this.EntryFFilter;
				if (EntryFFilter != null) {
					int __EntryFFilter_Count = EntryFFilter.Count;
					try {
						mEntryFFilter.ValidationContext = ValidationContext;
						for (int __index = 0; __index < __EntryFFilter_Count; __index++) {
							string EntryFFilter_ = EntryFFilter[__index];
							if (EntryFFilter_ != null)
								switch (EntryFFilter_) {
									case "ASCIIHexDecode":
									case "CCITTFaxDecode":
									case "DCTDecode":
									case "JPXDecode":
									case "LZWDecode":
									case "FlateDecode":
									case "JBIG2Decode":
									case "ASCII85Decode":
									case "RunLengthDecode":
									case "Crypt":
										break;
									default:
										validation.ReportIncorrectEntryValue(EntryFFilter_);
										break;
								}
						}
					} finally {
						mEntryFFilter.ValidationContext = null;
					}
				}
				validation.Start("FDecodeParms");
				ArrayElement<ParameterElement> EntryFDecodeParms = this.EntryFDecodeParms;
				if (EntryFDecodeParms != null) {
					int __EntryFDecodeParms_Count = EntryFDecodeParms.Count;
					try {
						mEntryFDecodeParms.ValidationContext = ValidationContext;
						for (int __index = 0; __index < __EntryFDecodeParms_Count; __index++) {
							ParameterElement EntryFDecodeParm = EntryFDecodeParms[__index];
							if (EntryFDecodeParm != null) EntryFDecodeParm.Validate(validation);
						}
					} finally {
						mEntryFDecodeParms.ValidationContext = null;
					}
				}
				validation.Start("DL");
				int? EntryDL = this.EntryDL;
				// DL may be absent, but a negative value is reported, passed as its text form.
				if (EntryDL != null && EntryDL < 0) validation.ReportIncorrectEntryValue(EntryDL.ToString());
			} catch (Exception ex) {
				validation.ReportException(this, ex);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// Length is returned as a nullable int. Validate treats null as a missing required entry.
		/// </summary>
		public int? EntryLength {
			get { return GetNum("Length"); }
			set { SetNum("Length", value); }
		}
		public IList<string> EntryFilter {
			get {
				if (mEntryFilter == null) mEntryFilter = GetAtomicArrayElement<string>("Filter", true, AtomicTypes.Names);
				return mEntryFilter;
			}
			set {
				mEntryFilter = SetAtomicArrayElement<string>("Filter", AtomicTypes.Names, mEntryFilter, value);
			}
		}
		public ArrayElement<ParameterElement> EntryDecodeParms {
			get {
				// Each item is built by ParameterFactory against EntryFilter, so a Filter list
				// with fewer names than DecodeParms has dictionaries yields null items.
				if (mEntryDecodeParms == null) mEntryDecodeParms = GetArrayElement<ParameterElement>("DecodeParms", false, true, true, new Factory(ParameterFactory));
				return mEntryDecodeParms;
			}
			set {
				mEntryDecodeParms = SetArrayElement<ParameterElement>("DecodeParms", false, true, true, new Factory(ParameterFactory), value);
			}
		}
		public FileSpecificationElement EntryF {
			get {
				if (mEntryF == null) mEntryF = GetElement<FileSpecificationElement>("F", false, ElementFactories.FileSpecificationFactory);
				return mEntryF;
			}
			set {
				mEntryF = SetElement<FileSpecificationElement>("F", false, ElementFactories.FileSpecificationFactory, value);
			}
		}
		public IList<string> EntryFFilter {
			get {
				if (mEntryFFilter == null) mEntryFFilter = GetAtomicArrayElement<string>("FFilter", true, AtomicTypes.Names);
				return mEntryFFilter;
			}
			set {
				mEntryFFilter = SetAtomicArrayElement<string>("FFilter", AtomicTypes.Names, mEntryFFilter, value);
			}
		}
		public ArrayElement<ParameterElement> EntryFDecodeParms {
			get {
				// The lambda reads EntryFFilter each time an item is built, so parameter types
				// always follow the current FFilter list rather than Filter.
				if (mEntryFDecodeParms == null) mEntryFDecodeParms = GetArrayElement<ParameterElement>("FDecodeParms", false, true, false, new Factory((atom, host, tag) => ParameterFactory(atom, host, tag, EntryFFilter)));
				return mEntryFDecodeParms;
			}
			set {
				mEntryFDecodeParms = SetArrayElement<ParameterElement>("FDecodeParms", false, true, false, new Factory((atom, host, tag) => ParameterFactory(atom, host, tag, EntryFFilter)), value);
			}
		}
		public int? EntryDL {
			get { return GetNum("DL"); }
			set { SetNum("DL", value); }
		}

		/// <summary>
		/// Picks the typed parameter dictionary for the Filter name at the same position, taking
		/// tag as that item's index. FDecodeParms entries consult FFilter instead.
		/// </summary>
		ParameterElement ParameterFactory(Atom atom, IndirectObject host, object tag) => ParameterFactory(atom, host, tag, EntryFilter);

		/// <summary>
		/// The atom is resolved first so that indirect references are judged by what they point to.
		/// A null atom yields a plain ParameterElement. A dictionary is typed by filter[tag], where
		/// tag must be an int index. Any other atom, or an unlisted filter name, yields null. For
		/// example, with [ASCII85Decode, FlateDecode], item 1 becomes a FlateParametersElement.
		/// Item 2 finds index 2 &gt;= count 2, reports (3, 2) during validation, and returns null.
		/// </summary>
		ParameterElement ParameterFactory(Atom atom, IndirectObject host, object tag, IList<string> filter) {
			Atom resolve = host.Resolve(atom);
			if (resolve is NullAtom) return new ParameterElement(atom, host);
			if (resolve is DictAtom) {
				int index = (int)tag;
				int filterCount = filter == null ? 0 : filter.Count;
				if (index >= filterCount) {
					// The mismatch is reported only while Validate is running. Outside validation,
					// the extra dictionary quietly becomes a null item.
					if (ValidationContext != null) ValidationContext.ReportIncorrectNumberOfEntries(index + 1, filterCount);
					return null;
				}
				string entry = filter[index];
				if (entry != null)
					switch (entry) {
						case "ASCIIHexDecode":
						case "JPXDecode":
						case "ASCII85Decode":
						case "RunLengthDecode":
							return new ParameterElement(atom, host);
						case "LZWDecode":
							return new LzwParametersElement(atom, host);
						case "FlateDecode":
							return new FlateParametersElement(atom, host);
						case "CCITTFaxDecode":
							return new CcittParametersElement(atom, host);
						case "JBIG2Decode":
							return new Jbig2ParametersElement(atom, host);
						case "DCTDecode":
							return new DctParametersElement(atom, host);
						case "Crypt":
							return new CryptParametersElement(atom, host);
					}
			}
			return null;
		}

		public override void ClearCache() {
			base.ClearCache();
			// All five caches are cleared together because ParameterFactory reads Filter or FFilter
			// when it builds parameter entries.
			mEntryFilter = null;
			mEntryDecodeParms = null;
			mEntryF = null;
			mEntryFFilter = null;
			mEntryFDecodeParms = null;
		}
	}
}
