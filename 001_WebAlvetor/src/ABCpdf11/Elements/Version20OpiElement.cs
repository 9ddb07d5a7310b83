using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Operations;
using WebAlvetor.ABCpdf11.Objects;
namespace WebAlvetor.ABCpdf11.Elements {
/// <summary>
/// Object A class that holds a version 2.0 dictionary.
/// </summary>
public class Version20OpiElement : OpiElement {
	/// <summary>
	/// F.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected FileSpecificationElement mEntryF;

	/// <summary>
	/// Array of strings including a date, time stamp, version ID, or process ID.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> mEntryTags;

	/// <summary>
	/// Dimensions in points of the place-holding image--that is, the one being substituted for at the time of printing.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> mEntrySize;

	/// <summary>
	/// The rectangle in points that defines the portion of the image to print.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected RectangleElement mEntryCropRect;

	/// <summary>
	/// Included if part of the image uses DeviceN color with named colorants.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element mEntryInks;

	/// <summary>
	/// An array of two integers giving the dimensions of the included image.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<int> mEntryIncludedImageDimensions;

	/// <summary>
	/// Constructor, creates a direct object.
	/// </summary>
	public Version20OpiElement() {
	}
	/// <summary>
	/// Constructor, uses an existing <see cref="Atoms.Atom"/> object.
	/// </summary>
	/// <param name="atom">The <see cref="Atoms.Atom"/> object to use.</param>
	/// <param name="host">Parent <see cref="Objects.IndirectObject"/>.</param>
	public Version20OpiElement(Atom atom, IndirectObject host) : this() {
		// Assign returns false when the atom cannot back this element, so a mismatched atom fails
		// here at construction rather than on a later entry access.
		if (!Assign(atom, host)) throw new ArgumentException("Unrecognised Atom object in constructor argument");
	}
	/// <summary>
	/// Constructor, simulates an <see cref="Objects.IndirectObject"/>.
	/// </summary>
	/// <param name="obj">Referring <see cref="Objects.IndirectObject"/>.</param>
	public Version20OpiElement(IndirectObject obj) : this() {
		// Rejects an indirect object whose content Assign does not accept, so the element is never
		// left unbound.
		if (!Assign(obj)) throw new ArgumentException("Unrecognised Object Parameters");
	}
	/// <summary>
	/// Constructor, links to an existing <see cref="Elements.Element"/>.
	/// </summary>
	/// <param name="relation">Related <see cref="Elements.Element"/>.</param>
	/// <param name="options">Object creation <see cref="Elements.CreationOptions"/>.</param>
	public Version20OpiElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
		// Default leaves Indirect at whatever the parameterless constructor set; only the explicit
		// options change it.
		if (options == CreationOptions.Indirect) Indirect = true;
		if (options == CreationOptions.Direct) Indirect = false;
		// The new dictionary is created in the relation's host, so it belongs to the same document
		// as the related element.
		Create(relation.Host);
	}
	/// <summary>
	/// Clones this element.
	/// </summary>
	/// <returns>The cloned element.</returns>
	public override object Clone() {
	 return Element.Clone<Version20OpiElement>(this, Indirect);
	}
/// <summary>
/// Populates the required entries collection.
/// </summary>
///	<param name = "entries">The required entries collection.</param>
	internal override void GetRequiredEntries(List<string> entries) {
		// Base entries come first, and the two required here are appended after them.
		base.GetRequiredEntries(entries);
		entries.AddRange(new[]{"Version", "F"});
	}
	/// <summary>
	/// Gets a version number indicating which version of the PDF supports the particular entry.
	/// </summary>
	/// <param name="entry">Element entry.</param>
	/// <returns>PDF version.</returns>
	/// <remarks>This is a static function, but overridden in the heirachy.</remarks>
	public override PDFVersion GetEntryVersion(string entry) {
		// A version known to the base class takes precedence; this switch only answers entries the
		// base leaves Undefined.
		var version = base.GetEntryVersion(entry);
		if (version != PDFVersion.Undefined) return version;
		switch(entry) {
		case "Type": return PDFVersion.PDF10;
		case "Version": return PDFVersion.PDF10;
		case "F": return PDFVersion.PDF10;
		case "MainImage": return PDFVersion.PDF10;
		case "Tags": return PDFVersion.PDF10;
		case "Size": return PDFVersion.PDF10;
		case "CropRect": return PDFVersion.PDF10;
		case "Overprint": return PDFVersion.PDF10;
		case "Inks": return PDFVersion.PDF10;
		case "IncludedImageDimensions": return PDFVersion.PDF10;
		case "IncludedImageQuality": return PDFVersion.PDF10;
		}
		// Reaching here means the entry is unknown to both levels, so Undefined is returned.
		return version;
	}
	/// <summary>
	/// Validates the current <see cref="Elements.Element"/>.
	/// </summary>
	/// <param name="validation">The <see cref="Validation"/> object to use.</param>
	public override void Validate(Validation validation) {
		try {
			// When Start declines the element, the finally block still calls Finish, so Start and
			// Finish stay paired.
			if (!validation.Start(this)) return;
			base.Validate(validation);
			// Entry arrays read this context while their items are checked; the finally block
			// clears it so it never outlives this call.
			ValidationContext = validation;
			validation.Start("Type");
			{
				string entryType = EntryType;
				// An absent Type is accepted; only a present value other than OPI is reported.
				if (!(entryType == "OPI" | entryType == null))
					validation.ReportIncorrectEntryValue(entryType);
			}
			validation.Start("Version");
			if (EntryVersion == null)
				validation.ReportMissingRequiredEntry();
			validation.Start("F");
			// Read once so the missing check and the nested validation see the same cached object.
			var entryF = EntryF;
			if (entryF == null)
				validation.ReportMissingRequiredEntry();
			if (entryF != null) entryF.Validate(validation);
			validation.Start("MainImage");
			// Read only so that a failure in conversion is caught and reported under the MainImage
			// entry.
			string entryMainImage = EntryMainImage;
			validation.Start("Tags");
			ArrayElement<Element> entryTags = EntryTags;
			if (entryTags != null) {
				int count = entryTags.Count;
				try {
					// The array gets the context only while its items are read, and the finally
					// block always clears it even if an item throws.
					mEntryTags.ValidationContext = ValidationContext;
					for (int index = 0; index < count; index++) {
						Element element = entryTags[index];
						if (element != null) element.Validate(validation);
					}
				}
				finally {
					mEntryTags.ValidationContext = null;
				}
			}
			validation.Start("Size");
			IList<double> entrySize = EntrySize;
			if (entrySize != null) {
				int count = entrySize.Count;
				// A wrong length is reported, but the items that are present are still read, so
				// their own problems also surface.
				if (count != 2)
					validation.ReportIncorrectNumberOfEntries(2, count);
				try {
					mEntrySize.ValidationContext = ValidationContext;
					for (int index = 0; index < count; index++) {
						// The value is discarded; reading each item is what lets a bad number be
						// reported through the array's context.
						_ = entrySize[index];
					}
				}
				finally {
					mEntrySize.ValidationContext = null;
				}
			}
			validation.Start("CropRect");
			RectangleElement entryCropRect = EntryCropRect;
			if (entryCropRect != null) entryCropRect.Validate(validation);
			validation.Start("Overprint");
			bool? entryOverprint = EntryOverprint;
			validation.Start("Inks");
			Element entryInks = EntryInks;
			if (entryInks != null)
				if ((entryInks.Atom as NameAtom) != null) {
					string text = ((NameAtom)entryInks.Atom).Text;
				}
			if (entryInks != null)
				if (entryInks.GetType().IsGenericType)
					if (entryInks.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>)) {
						IList<Element> elements = (IList<Element>)entryInks;
						if (elements != null) {
							int count = elements.Count;
							for (int index = 0; index < count; index++) {
								Element element = elements[index];
								if (element != null) element.Validate(validation);
							}
						}
					}
			validation.Start("IncludedImageDimensions");
			IList<int> entryIncludedImageDimensions = EntryIncludedImageDimensions;
			if (entryIncludedImageDimensions != null) {
				// For example, [600 800] passes, while a one- or three-item array is reported as a
				// count mismatch.
				int num = entryIncludedImageDimensions.Count;
				if (num != 2)
					validation.ReportIncorrectNumberOfEntries(2, num);
				try {
					mEntryIncludedImageDimensions.ValidationContext = ValidationContext;
					for (int index = 0; index < num; index++) {
						_ = entryIncludedImageDimensions[index];
					}
				}
				finally {
					mEntryIncludedImageDimensions.ValidationContext = null;
				}
			}
			validation.Start("IncludedImageQuality");
			int? entryIncludedImageQuality = EntryIncludedImageQuality;
			// A null value fails both comparisons, so an absent entry is never reported; only
			// values outside 1 to 3 are.
			if (entryIncludedImageQuality < 1)
				validation.ReportIncorrectEntryValue(entryIncludedImageQuality.ToString());
			if (entryIncludedImageQuality > 3)
				validation.ReportIncorrectEntryValue(entryIncludedImageQuality.ToString());
		}
		catch (Exception exception) {
			// Any exception is recorded against this element rather than propagated, so validation
			// of the rest of the document goes on.
			validation.ReportException(this, exception);
		}
		finally {
			// Cleared before Finish so no later access sees a context from a finished pass.
			ValidationContext = null;
			validation.Finish(this);
		}
	}
	/// <summary>
	/// F.
	/// </summary>
	public FileSpecificationElement EntryF {
		get {
			// The entry is looked up once and cached; ClearCache drops the cached value so the
			// next read sees the underlying dictionary again.
			if (mEntryF == null)
				mEntryF = GetElement<FileSpecificationElement>("F", false, ElementFactories.FileSpecificationFactory);
			return mEntryF;
		}
		set => mEntryF = SetElement("F", false, ElementFactories.FileSpecificationFactory, value);
	}
	/// <summary>
	/// The name of the file containing the full-resolution image.
	/// </summary>
	public string EntryMainImage {
		get => GetString("MainImage");
		set => SetString("MainImage", value);
	}
	/// <summary>
	/// Array of strings including a date, time stamp, version ID, or process ID. Not used in version 1.3 or later.
	/// </summary>
	public ArrayElement<Element> EntryTags {
		get {
			if (mEntryTags == null)
				mEntryTags = GetArrayElement<Element>("Tags", false, false, false, ElementFactories.AutodetectFactory);
			return mEntryTags;
		}
		set => mEntryTags = SetArrayElement("Tags", false, false, false, ElementFactories.AutodetectFactory, value);
	}
	/// <summary>
	/// Dimensions in points of the place-holding image--that is, the one being substituted for at the time of printing.
	/// </summary>
	public IList<double> EntrySize {
		get {
			if (mEntrySize == null)
				mEntrySize = GetAtomicArrayElement<double>("Size", false, AtomicTypes.Numbers);
			return mEntrySize;
		}
		// The current cached array is passed in so the setter can reuse or replace it while
		// writing the new numbers.
		set => mEntrySize = SetAtomicArrayElement("Size", AtomicTypes.Numbers, mEntrySize, value);
	}
	/// <summary>
	/// The rectangle in points that defines the portion of the image to print.
	/// </summary>
	public RectangleElement EntryCropRect {
		get {
			if (mEntryCropRect == null)
				mEntryCropRect = GetElement<RectangleElement>("CropRect", false, null);
			return mEntryCropRect;
		}
		set => mEntryCropRect = SetElement("CropRect", false, null, value);
	}
	/// <summary>
	/// A flag indicating whether the entire image is to overprint if printed on a printer that supports overprinting.
	/// </summary>
	public bool? EntryOverprint {
		get => GetBool("Overprint");
		set => SetBool("Overprint", value);
	}
	/// <summary>
	/// Included if part of the image uses <b>DeviceN</b> color with named colorants.
	/// </summary>
	public Element EntryInks {
		get {
			if (mEntryInks == null) {
				// The raw atom may be a reference; it is resolved only to pick the wrapper, while
				// the unresolved atom is what gets stored.
				var atom = DictAtom["Inks"];
				var atom2 = Host.Resolve(atom);
				// Any other resolved type leaves the cache null, so the getter returns null and
				// checks again on the next read.
				if (atom2 != null)
					if (atom2 as NameAtom != null)
						mEntryInks = new Element(atom, Host);
					else if (atom2 as ArrayAtom != null)
						mEntryInks = GetArrayElement<Element>("Inks", false, false, false, ElementFactories.AutodetectFactory);
			}
			return mEntryInks;
		}
		set {
			// A name value is stored directly; every other non-null value is treated as an array.
			if (value is not null && value.Atom as NameAtom != null) {
				mEntryInks = SetElement("Inks", false, ElementFactories.AutodetectFactory, value);
			}
			else if (value is not null) {
				// A non-null value that is neither a name nor an ArrayElement becomes null after
				// the cast and is passed on as null.
				mEntryInks = SetArrayElement("Inks", false, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
			}
			else {
				// Null removes the entry and clears the cache.
				mEntryInks = SetElement<Element>("Inks", false, null, null);
			}
		}
	}
	/// <summary>
	/// An array of two integers giving the dimensions of the included image.
	/// </summary>
	public IList<int> EntryIncludedImageDimensions {
		get {
			if (mEntryIncludedImageDimensions == null)
				mEntryIncludedImageDimensions = GetAtomicArrayElement<int>("IncludedImageDimensions", false, AtomicTypes.Numbers);
			return mEntryIncludedImageDimensions;
		}
		set => mEntryIncludedImageDimensions = SetAtomicArrayElement("IncludedImageDimensions", AtomicTypes.Numbers, mEntryIncludedImageDimensions, value);
	}
	/// <summary>
	/// An integer from 1 (least detail) to 3 giving image-quality hints for the OPI server.
	/// </summary>
	public int? EntryIncludedImageQuality {
		get => GetNum("IncludedImageQuality");
		set => SetNum("IncludedImageQuality", value);
	}
	/// <summary>
	/// Clears the element's internal cache.
	/// </summary>
	public override void ClearCache() {
		base.ClearCache();
		// Every cached entry wrapper is reset here, so a changed dictionary is read fresh on the
		// next access.
		mEntryF = default;
		mEntryTags = default;
		mEntrySize = default;
		mEntryCropRect = default;
		mEntryInks = default;
		mEntryIncludedImageDimensions = default;
	}
}
}
