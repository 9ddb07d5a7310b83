/*
 * Extends ColorSpaceElement with a profile stream read from position 1 of the underlying atom
 * rather than from a named key. Validate reports a missing stream, otherwise validates it. Any
 * entry the base class does not version is reported as PDF13.
 */
using System;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements;

public class ICCBasedColorSpaceElement : ColorSpaceElement {
	public ICCBasedColorSpaceElement() {
	}

	public ICCBasedColorSpaceElement(Atom atom, IndirectObject host) : this() {
		if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
	}

	public ICCBasedColorSpaceElement(IndirectObject obj) : this() {
		if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
	}

	public ICCBasedColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
		if (options == CreationOptions.Indirect) Indirect = true;
		if (options == CreationOptions.Direct) Indirect = false;
		Create(relation.Host);
	}

	public override PDFVersion GetEntryVersion(string entry) {
		PDFVersion ev = base.GetEntryVersion(entry);
		if (ev != PDFVersion.PDFNone) return ev;
		return PDFVersion.PDF13;
	}

	public override void Validate(Validation validation) {
		try {
			if (!validation.Start(this)) return;
			base.Validate(validation);
			ValidationContext = validation;
			validation.Start(am.bkj(1512991627));
			var EntryAttributes_ = EntryAttributes;
			if (EntryAttributes_ == null) validation.ReportMissingRequiredEntry();
			if (EntryAttributes_ != null) EntryAttributes_.Validate(validation);
		}
		catch (Exception exc) {
			validation.ReportException(this, exc);
		}
		finally {
			ValidationContext = null;
			validation.Finish(this);
		}
	}

	public ICCProfileStreamElement EntryAttributes {
		// Reads and writes by index 1 with no factory. Nothing is cached, so each get goes back to
		// the atom.
		get => GetElement<ICCProfileStreamElement>(1, true, null);
		set => SetElement(1, true, null, value);
	}
}
