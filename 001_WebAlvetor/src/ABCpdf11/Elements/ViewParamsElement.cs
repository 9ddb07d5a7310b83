using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Operations;
using WebAlvetor.ABCpdf11.Objects;
namespace WebAlvetor.ABCpdf11.Elements {
/// <summary>
/// Object A class that holds a ViewParams dictionary.
/// </summary>
public class ViewParamsElement : Element {
	/// <summary>
	/// Current instance of the rich media asset.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected RichMediaInstanceElement mEntryInstance;

	/// <summary>
	/// Dictionary containing key-value pairs used by users to associate their own data with an instance of a rich media asset.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Element mEntryData;

	/// <summary>
	/// Constructor, creates a direct object.
	/// </summary>
	public ViewParamsElement() {
	}
	/// <summary>
	/// Constructor, uses an existing <see cref="Atoms.Atom"/> object.
	/// </summary>
	/// <param name="atom">The <see cref="Atoms.Atom"/> object to use.</param>
	/// <param name="host">Parent <see cref="Objects.IndirectObject"/>.</param>
	public ViewParamsElement(Atom atom, IndirectObject host) : this() {
		// Assign here also requires a dictionary atom, so any other atom type makes construction
		// throw.
		if (!Assign(atom, host)) throw new ArgumentException("Unrecognised Atom object in constructor argument");
	}
	/// <summary>
	/// Constructor, simulates an <see cref="Objects.IndirectObject"/>.
	/// </summary>
	/// <param name="obj">Referring <see cref="Objects.IndirectObject"/>.</param>
	public ViewParamsElement(IndirectObject obj) : this() {
		if (!Assign(obj)) throw new ArgumentException("Unrecognised Object Parameters");
	}
	/// <summary>
	/// Constructor, links to an existing <see cref="Elements.Element"/>.
	/// </summary>
	/// <param name="relation">Related <see cref="Elements.Element"/>.</param>
	/// <param name="options">Object creation <see cref="Elements.CreationOptions"/>.</param>
	public ViewParamsElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
		// Default keeps whatever indirect setting the parameterless constructor left.
		if (options == CreationOptions.Indirect) Indirect = true;
		if (options == CreationOptions.Direct) Indirect = false;
		Create(relation.Host);
	}
	/// <summary>
	/// Assigns an existing <see cref="Atoms.Atom"/> object and host <see cref="Objects.IndirectObject"/> object.
	/// </summary>
	/// <param name="atom">The <see cref="Atoms.Atom"/> to use.</param>
	/// <param name="host">Parent <see cref="Objects.IndirectObject"/>.</param>
	/// <returns>True if the <paramref name="atom"/> was used.</returns>
	public override bool Assign(Atom atom, IndirectObject host) => base.Assign(atom, host) && Atom as DictAtom != null;
	/// <summary>
	/// Clones this element.
	/// </summary>
	/// <returns>The cloned element.</returns>
	public override object Clone() {
	 return Element.Clone<ViewParamsElement>(this, Indirect);
	}
/// <summary>
/// Populates the required entries collection.
/// </summary>
///	<param name = "entries">The required entries collection.</param>
	internal override void GetRequiredEntries(List<string> entries) {
		base.GetRequiredEntries(entries);
		// Both entries are required; Validate reports Instance when it is missing but does not
		// report a missing Data.
		entries.AddRange(new[]{"Instance", "Data"});
	}
	/// <summary>
	/// Gets a version number indicating which version of the PDF supports the particular entry.
	/// </summary>
	/// <param name="entry">Element entry.</param>
	/// <returns>PDF version.</returns>
	/// <remarks>This is a static function, but overridden in the heirachy.</remarks>
	public override PDFVersion GetEntryVersion(string entry) {
		var version = base.GetEntryVersion(entry);
		if (version != PDFVersion.Undefined) return version;
		switch(entry) {
		// Both entries belong to extension level 3 of PDF 1.7, not to any earlier version.
		case "Instance": return PDFVersion.PDF17Extension3;
		case "Data": return PDFVersion.PDF17Extension3;
		}
		return version;
	}
	/// <summary>
	/// Validates the current <see cref="Elements.Element"/>.
	/// </summary>
	/// <param name="validation">The <see cref="Validation"/> object to use.</param>
	public override void Validate(Validation validation) {
		try {
			if (!validation.Start(this)) return;
			base.Validate(validation);
			ValidationContext = validation;
			validation.Start("Instance");
			var entryInstance = EntryInstance;
			if (entryInstance == null)
				validation.ReportMissingRequiredEntry();
			if (entryInstance != null) {
				// Instance must be an indirect object; a direct one is reported, but its content
				// is still validated.
				if (entryInstance.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
				entryInstance.Validate(validation);
			}
			validation.Start("Data");
			Element entryData = EntryData;
			if (entryData != null)
				if (entryData.Atom as StringAtom != null) {
					string text = ((StringAtom)entryData.Atom).Text;
				}
			if (entryData != null) entryData.Validate(validation);
		}
		catch (Exception exception) {
			validation.ReportException(this, exception);
		}
		finally {
			ValidationContext = null;
			validation.Finish(this);
		}
	}
	/// <summary>
	/// Current instance of the rich media asset.
	/// </summary>
	public RichMediaInstanceElement EntryInstance {
		get {
			if (mEntryInstance == null)
				mEntryInstance = GetElement<RichMediaInstanceElement>("Instance", true, null);
			return mEntryInstance;
		}
		set => mEntryInstance = SetElement("Instance", true, null, value);
	}
	/// <summary>
	/// Dictionary containing key-value pairs used by users to associate their own data with an instance of a rich media asset.
	/// </summary>
	public Element EntryData {
		get {
			if (mEntryData == null) {
				var atom = DictAtom["Data"];
				// The value is resolved only to choose its form; the string case keeps the
				// unresolved atom.
				var atom2 = Host.Resolve(atom);
				if (atom2 != null)
					if (atom2 as StringAtom != null) {
						mEntryData = new Element(atom, Host);
					}
					else {
						// Any value that is not a string is read as an indirect stream.
						mEntryData = GetElement<StreamElement>("Data", true, null);
					}
			}
			return mEntryData;
		}
		set {
			if (value is not null && value.Atom as StringAtom != null) {
				// A string is stored as a direct value.
				mEntryData = SetElement("Data", false, ElementFactories.AutodetectFactory, value);
			}
			else if (value is StreamElement) {
				// A stream is stored as an indirect object, since stream data cannot be a direct
				// value.
				mEntryData = SetElement("Data", true, null, value as StreamElement);
			}
			else if (value is not null) {
				mEntryData = SetElement("Data", true, ElementFactories.AutodetectFactory, value);
			}
			else {
				// Null removes the Data entry and clears its cache.
				mEntryData = SetElement<Element>("Data", false, null, null);
			}
		}
	}
	/// <summary>
	/// Clears the element's internal cache.
	/// </summary>
	public override void ClearCache() {
		base.ClearCache();
		mEntryInstance = default;
		mEntryData = default;
	}
}
}
