using System;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>Transform parameters used when the signature transform method is DocMDP.</summary>
	/// <remarks>This element provides more specific access to the data than the SignatureReferenceElement entry which is defined
	/// as an Element to allow arbitrary extensions.</remarks>
	public class DocMDPTransformParametersElement : TransformParametersElement {
		/// <summary>Create a new, blank element.</summary>
		/// <remarks>Blank elements enable you to describe indirect objects. Use it to create a top-level
		/// container and then call Create for any child elements.
		/// This is useful when creating indirect objects, but is not desirable when creating direct objects
		/// as the object will not be associated with a host of indirect objects.</remarks>
		public DocMDPTransformParametersElement() { }

		/// <summary>Create an element of a specific type that points to an atom.</summary>
		/// <remarks>This is, in part, an internal function. ABCpdf uses it during parsing.
		/// Programmatic assignments are not guaranteed to result in valid objects.
		/// It is recommended that you use Create to create new objects.</remarks>
		/// <param name="atom">Initial content.</param>
		/// <param name="host">The host of indirect objects.</param>
		public DocMDPTransformParametersElement(Atom atom,IndirectObject host) : this() {
			if (!Assign(atom,host)) throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>Create an element of a specific type that points to an IndirectObject.</summary>
		/// <remarks>Associates the element with a parent IndirectObject and
		/// encapsulates the atom of that IndirectObject.
		/// Programmatic assignments are not guaranteed to result in valid objects.
		/// It is recommended that you use Create to create new objects.</remarks>
		/// <param name="obj">Indirect object to use.</param>
		public DocMDPTransformParametersElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>Create an element that is logically related to the specified element.</summary>
		/// <remarks>Use this to create a new element that can be used as part of an existing structure.
		/// The new element will be in an indirect object if the related element has an indirect host, and
		/// will be in "free space" otherwise.</remarks>
		/// <param name="relation">Item to which the new element is being added.</param>
		/// <param name="options">Forces object type, if set to something other than Default.</param>
		public DocMDPTransformParametersElement(Element relation,CreationOptions options=CreationOptions.Default) : this() { 
			if (options==CreationOptions.Indirect) Indirect=true;
			else if (options==CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}

		/// <summary>Clones the entire element, resulting in a completely independent copy, detached from any
		/// underlying objects.</summary>
		/// <remarks>You can build detached elements into PDF objects by passing them to Element.Create. Clone
		/// is useful when you have an element that you wish to embed in more than one place.</remarks>
		/// <returns>Deep copy of the element.</returns>
		public override object Clone() { return Clone<DocMDPTransformParametersElement>(this,Indirect); }

		/// <summary>
		/// A nonzero result from the base class wins; only entries the base does not know fall
		/// through to this element's own list.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion res=base.GetEntryVersion(entry);
			if (res!=0) return res;
			if (entry==am.bkj(1512978064)) return PDFVersion.PDF10;
			if (entry==am.bkj(1512964928)) return PDFVersion.PDF10;
			if (entry==am.bkj(1512991402)) return PDFVersion.PDF10;
			return res;
		}
		public override void Validate(Validation validation) {
			try {
				// Start returns false when this element should not be walked again, so a cycle or
				// repeat visit ends here without checking entries.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set after the base check so nested checks can report against this element; the
				// finally block clears it even on an exception.
				ValidationContext=validation;
				validation.Start(am.bkj(1512978064));
				string entryType=EntryType;
				if (entryType!=am.bkj(1513011633) && entryType!=null) validation.ReportIncorrectEntryValue(entryType);
				validation.Start(am.bkj(1512964928));
				// A null P is absent and passes; a present value must lie in the range 1 to 3
				// inclusive, so 0 or 4 is reported.
				int? entryP=EntryP;
				// Lifted comparison with null yields false, so the null test here only makes the
				// intent explicit.
				if (entryP<1 && entryP!=null) validation.ReportIncorrectEntryValue(entryP.ToString());
				if (entryP>3 && entryP!=null) validation.ReportIncorrectEntryValue(entryP.ToString());
				validation.Start(am.bkj(1512991402));
				string entryV=EntryV;
				// V may be absent or one of two permitted names; any other name is reported as an
				// incorrect value.
				if (entryV!=am.bkj(1513011611) && entryV!=am.bkj(1512979699) && entryV!=null) validation.ReportIncorrectEntryValue(entryV);
			} catch (Exception e) {
				validation.ReportException(this,e);
			} finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}

		/// <summary>Gets/sets the P entry.</summary>
		public int? EntryP {
			get { return GetNum(am.bkj(1512964928)); }
			set { SetNum(am.bkj(1512964928),value); }
		}

		/// <summary>Gets/sets the V entry.</summary>
		public string EntryV {
			get { return GetName(am.bkj(1512991402)); }
			set { SetName(am.bkj(1512991402),value); }
		}

		/// <summary>Clears all cached results related to this element and all its children.</summary>
		public override void ClearCache() { base.ClearCache(); }
	}
}
