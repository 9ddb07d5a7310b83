using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// Wraps a native PDF OPI dictionary.
	/// </summary>
	/// <seealso cref="WebAlvetor.ABCpdf13.Elements.OpiElement" />
	public class Version20OpiElement : OpiElement {
		#region Constructors

		/// <summary>
		/// Creates an OPI element.
		/// </summary>
		public Version20OpiElement() : base() {
		}

		/// <summary>
		/// Creates an OPI element instance referencing a true PDF element.
		/// </summary>
		/// <param name="atom">PDF atom</param>
		/// <param name="host">Host indirect object</param>
		public Version20OpiElement(Atoms.Atom atom, Objects.IndirectObject host) : this() {
			// Assign rejects an atom that does not fit this element, so a failed match surfaces as
			// an exception and a half-built wrapper is never returned.
			if (!Assign(atom, host)) throw new ArgumentException(Internal.CreationFailed);
		}

		/// <summary>
		/// Creates an OPI element referencing a true PDF element.
		/// </summary>
		/// <param name="obj">Indirect object</param>
		public Version20OpiElement(Objects.IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(Internal.CreationFailed);
		}
		/// <summary>
		/// Creates an OPI element based on an existing element.
		/// </summary>
		/// <param name="relation">Element to use as a basis</param>
		/// <param name="options">Extracts the element from its host if Direct, otherwise references the exact same indirect object</param>
		public Version20OpiElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Default leaves Indirect at its inherited setting, and only the explicit options
			// override it before the new dictionary is created in the relation's host.
			if (options == CreationOptions.Indirect) Indirect = true;
			else if (options == CreationOptions.Direct) Indirect = false;
			// Only the relation's host is used, so the new element starts empty and copies none of
			// the relation's entries.
			Create(relation.Host);
		}

		#endregion

		#region Standard Stuff

		/// <summary>
		/// Returns a copy of this Element.
		/// </summary>
		/// <returns>Copy of this Element</returns>
		public override object Clone() {
			return Element.Clone(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Version and F are the two entries that Validate reports as missing when absent; the
			// base list is kept and extended, not replaced.
			entries.AddRange(new string[] { NotableEntries.OpiElement.Version, NotableEntries.Version20OpiElement.F });
		}
		/// <summary>
		/// Returns the PDF version when a particular entry was added, or PDF10 otherwise.
		/// </summary>
		/// <param name="entry">PDF name</param>
		public override PDFVersion GetEntryVersion(string entry) {
			// start by getting measurement for Element - works for all derived entries
			var version = base.GetEntryVersion(entry);
			// A version already set by the base for a shared entry takes precedence, so this
			// switch only applies when the base answered None.
			if (version != PDFVersion.None) return version;
			switch (entry) {
				case NotableEntries.Element.Type:
				case NotableEntries.OpiElement.Version:
				case NotableEntries.Version20OpiElement.F:
				case NotableEntries.Version20OpiElement.MainImage:
				case NotableEntries.Version20OpiElement.Tags:
				case NotableEntries.Version20OpiElement.Size:
				case NotableEntries.Version20OpiElement.CropRect:
				case NotableEntries.Version20OpiElement.Overprint:
				case NotableEntries.Version20OpiElement.Inks:
				case NotableEntries.Version20OpiElement.IncludedImageDimensions:
				// Every listed entry maps to PDF10.
				case NotableEntries.Version20OpiElement.IncludedImageQuality: version = PDFVersion.PDF10; break;
			}
			return version;
		}

		/// <summary>
		/// Validates the current element.
		/// </summary>
		public override void Validate(Validation validation) {
			try {
				// Start returns false when this element is not to be checked now, and returning
				// here still passes through the finally block, so Finish runs even then.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// The context is set after the base check so that child arrays and nested reports
				// within this method can reach it; the finally block clears it again.
				ValidationContext = validation;
				validation.Start(NotableEntries.Element.Type);
				var entryType = EntryType;
				switch (entryType) {
					case NotableEntries.OpiElement.Type_For_Version20OpiElement: break;
					default: {
						// An absent Type is accepted, and only a Type other than the one for this
						// dictionary is reported.
						if (entryType != null) validation.ReportIncorrectEntryValue(entryType);
						break;
					}
				};
				validation.Start(NotableEntries.OpiElement.Version);
				// Version is only checked for presence here, so any numeric value passes.
				if (!EntryVersion.HasValue) validation.ReportMissingRequiredEntry();
				validation.Start(NotableEntries.Version20OpiElement.F);
				var entryFValueNotNull = EntryF;
				if (entryFValueNotNull == null) validation.ReportMissingRequiredEntry();
				if (entryFValueNotNull != null) entryFValueNotNull.Validate(validation);
				validation.Start(NotableEntries.Version20OpiElement.MainImage);
				// MainImage and Overprint are read so that a read failure is caught and reported,
				// but no rule is applied to their values.
				var EntryMainImage = this.EntryMainImage;
				validation.Start(NotableEntries.Version20OpiElement.Tags);
				int i, EntryTagsCount;
				var EntryTags = this.EntryTags;
				if (EntryTags != null) {
					EntryTagsCount = EntryTags.Count;
					try {
						// The array gets the context only while its items are checked, and the
						// finally block clears it even when an item throws.
						mEntryTags.ValidationContext = ValidationContext;
						for (i = 0; i < EntryTagsCount; i++) {
							var item = EntryTags[i];
							if (item != null) item.Validate(validation);
						}
					} finally { mEntryTags.ValidationContext = null; }
				}
				validation.Start(NotableEntries.Version20OpiElement.Size);
				int j, EntrySizeCount;
				var EntrySize = this.EntrySize;
				if (EntrySize != null) {
					EntrySizeCount = EntrySize.Count;
					// Size must hold exactly two numbers; a wrong count is reported and the items
					// are still read.
					if (EntrySizeCount != 2) validation.ReportIncorrectNumberOfEntries(2, EntrySizeCount);
					try {
						mEntrySize.ValidationContext = ValidationContext;
						for (j = 0; j < EntrySizeCount; j++) {
							var item = EntrySize[j];
						}
					} finally { mEntrySize.ValidationContext = null; }
				}
				validation.Start(NotableEntries.Version20OpiElement.CropRect);
				var EntryCropRect = this.EntryCropRect;
				if (EntryCropRect != null) EntryCropRect.Validate(validation);
				validation.Start(NotableEntries.Version20OpiElement.Overprint);
				var EntryOverprint = this.EntryOverprint;
				validation.Start(NotableEntries.Version20OpiElement.Inks);
				int k, EntryInksCount;
				var EntryInks = this.EntryInks;
				// Inks may be either a name or an array, which matches the two forms the EntryInks
				// getter builds.
				if (EntryInks != null && EntryInks.Atom is Atoms.NameAtom) {
					var EntryInksName = ((Atoms.NameAtom)EntryInks.Atom).Text;
				}
				// Only the array form has items to validate, and a name form skips this block.
				if (EntryInks != null && EntryInks.GetType().IsGenericType && EntryInks.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>)) {
					var EntryInksArray = EntryInks as IList<Element>;
					if (EntryInksArray != null) {
						EntryInksCount = EntryInksArray.Count;
						for (k = 0; k < EntryInksCount; k++) {
							var item = EntryInksArray[k];
							if (item != null) item.Validate(validation);
						}
					}
				}
				validation.Start(NotableEntries.Version20OpiElement.IncludedImageDimensions);
				int l, EntryIncludedImageDimensionsCount;
				var EntryIncludedImageDimensions = this.EntryIncludedImageDimensions;
				if (EntryIncludedImageDimensions != null) {
					EntryIncludedImageDimensionsCount = EntryIncludedImageDimensions.Count;
					// Like Size, this entry must hold exactly two values.
					if (EntryIncludedImageDimensionsCount != 2) validation.ReportIncorrectNumberOfEntries(2, EntryIncludedImageDimensionsCount);
					try {
						mEntryIncludedImageDimensions.ValidationContext = ValidationContext;
						for (l = 0; l < EntryIncludedImageDimensionsCount; l++) {
							var item = EntryIncludedImageDimensions[l];
						}
					} finally { mEntryIncludedImageDimensions.ValidationContext = null; }
				}
				validation.Start(NotableEntries.Version20OpiElement.IncludedImageQuality);
				var EntryIncludedImageQuality = this.EntryIncludedImageQuality;
				// Quality must lie in 1 to 3 inclusive, so 0 or 4 is reported. A null value makes
				// both comparisons false, so an absent entry passes.
				if (EntryIncludedImageQuality < 1 /* INCLUSIVE */) { validation.ReportIncorrectEntryValue("" + EntryIncludedImageQuality); }
				if (EntryIncludedImageQuality > 3 /* INCLUSIVE */) { validation.ReportIncorrectEntryValue("" + EntryIncludedImageQuality); }
			} catch (Exception e) {
				// Any exception during checking becomes a report against this element rather than
				// escaping to the caller.
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion
			
		#region Top-Level Entries

		/// <summary>
		/// Gets or sets the /F entry.
		/// </summary>
		public FileSpecificationElement EntryF {
			get {
				// The wrapper is built once and cached; ClearCache drops it so the next read wraps
				// the dictionary again.
				if (mEntryF == null) mEntryF = GetElement<FileSpecificationElement>(NotableEntries.Version20OpiElement.F, false, ElementFactories.FileSpecificationFactory);
				return mEntryF;
			}
			set { mEntryF = SetElement(NotableEntries.Version20OpiElement.F, false, ElementFactories.FileSpecificationFactory, value); }
		}
		/// <summary>
		/// Gets or sets the /MainImage entry.
		/// </summary>
		public string EntryMainImage {
			get { return GetString(NotableEntries.Version20OpiElement.MainImage); }
			set { SetString(NotableEntries.Version20OpiElement.MainImage, value); }
		}
		/// <summary>
		/// Gets or sets the /Tags entry.
		/// </summary>
		public ArrayElement<Element> EntryTags {
			get {
				if (mEntryTags == null) mEntryTags = GetArrayElement<Element>(NotableEntries.Version20OpiElement.Tags, false, false, false, ElementFactories.AutodetectFactory);
				return mEntryTags;
			}
			set { mEntryTags = SetArrayElement(NotableEntries.Version20OpiElement.Tags, false, false, false, ElementFactories.AutodetectFactory, value); }
		}
		/// <summary>
		/// Gets or sets the /Size entry.
		/// </summary>
		public IList<double> EntrySize {
			get {
				if (mEntrySize == null) mEntrySize = GetAtomicArrayElement<double>(NotableEntries.Version20OpiElement.Size, false, AtomicTypes.Numbers);
				return mEntrySize;
			}
			set { mEntrySize = SetAtomicArrayElement(NotableEntries.Version20OpiElement.Size, AtomicTypes.Numbers, mEntrySize, value); }
		}
		/// <summary>
		/// Gets or sets the /CropRect entry.
		/// </summary>
		public RectangleElement EntryCropRect {
			get {
				if (mEntryCropRect == null) mEntryCropRect = GetElement<RectangleElement>(NotableEntries.Version20OpiElement.CropRect, false, null);
				return mEntryCropRect;
			}
			set { mEntryCropRect = SetElement(NotableEntries.Version20OpiElement.CropRect, false, null, value); }
		}
		/// <summary>
		/// Gets or sets the /Overprint entry.
		/// </summary>
		public bool? EntryOverprint {
			get { return GetBool(NotableEntries.Version20OpiElement.Overprint); }
			set { SetBool(NotableEntries.Version20OpiElement.Overprint, value); }
		}
		/// <summary>
		/// Gets or sets the /Inks entry.
		/// </summary>
		public Element EntryInks {
			get {
				if (mEntryInks == null) {
					// The raw value is kept for the name case so that an indirect reference wraps
					// the same reference rather than the resolved atom.
					var entryValue = DictAtom[NotableEntries.Version20OpiElement.Inks];
					var entryResolved = Host.Resolve(entryValue);
					if (entryResolved != null) {
						if (entryResolved is Atoms.NameAtom) {
							mEntryInks = new Element(entryValue, Host);
						} else if (entryResolved is Atoms.ArrayAtom) {
							// Any other resolved kind, such as a number, leaves the field null, so
							// the getter returns null and tries again on the next read.
							mEntryInks = GetArrayElement<Element>(NotableEntries.Version20OpiElement.Inks, false, false, false, ElementFactories.AutodetectFactory);
						}
					}
				}
				return mEntryInks;
			}
			set {
				// Names are tested first, so a name element is stored as a name even when wrapped
				// in a general Element. A null value removes the entry.
				if (value != null && value.Atom is Atoms.NameAtom) { mEntryInks = SetElement(NotableEntries.Version20OpiElement.Inks, false, ElementFactories.AutodetectFactory, value); }
				else if (value is ArrayElement<Element>) { mEntryInks = SetArrayElement(NotableEntries.Version20OpiElement.Inks, false, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>); }
				else if (value != null) { mEntryInks = SetElement(NotableEntries.Version20OpiElement.Inks, false, ElementFactories.AutodetectFactory, value); }
				else { mEntryInks = SetElement(NotableEntries.Version20OpiElement.Inks, false, null, (Element)null); }
			}
		}
		/// <summary>
		/// Gets or sets the /IncludedImageDimensions entry.
		/// </summary>
		public IList<int> EntryIncludedImageDimensions {
			get {
				if (mEntryIncludedImageDimensions == null) mEntryIncludedImageDimensions = GetAtomicArrayElement<int>(NotableEntries.Version20OpiElement.IncludedImageDimensions, false, AtomicTypes.Numbers);
				return mEntryIncludedImageDimensions;
			}
			set { mEntryIncludedImageDimensions = SetAtomicArrayElement(NotableEntries.Version20OpiElement.IncludedImageDimensions, AtomicTypes.Numbers, mEntryIncludedImageDimensions, value); }
		}
		/// <summary>
		/// Gets or sets the /IncludedImageQuality entry.
		/// </summary>
		public int? EntryIncludedImageQuality {
			get { return GetNum(NotableEntries.Version20OpiElement.IncludedImageQuality); }
			set { SetNum(NotableEntries.Version20OpiElement.IncludedImageQuality, value); }
		}

		#endregion

		#region ClearCache

		/// <summary>
		/// Called to force an element to forget any long-term buffered data.
		/// </summary>
		public override void ClearCache() {
			// Each cached wrapper is dropped so the next read rebuilds it from the dictionary.
			// Fields backed by Get and Set calls hold no cache here.
			base.ClearCache();
			// clear child objects
			mEntryF = null;
			mEntryTags = null;
			mEntrySize = null;
			mEntryCropRect = null;
			mEntryInks = null;
			mEntryIncludedImageDimensions = null;
		}

		#endregion

		#region Fields

		/// <summary>
		/// Field for EntryF.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;
		/// <summary>
		/// Field for EntryTags.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryTags;
		/// <summary>
		/// Field for EntrySize.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntrySize;
		/// <summary>
		/// Field for EntryCropRect.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryCropRect;
		/// <summary>
		/// Field for EntryInks.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryInks;
		/// <summary>
		/// Field for EntryIncludedImageDimensions.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryIncludedImageDimensions;
		#endregion
	}
}
