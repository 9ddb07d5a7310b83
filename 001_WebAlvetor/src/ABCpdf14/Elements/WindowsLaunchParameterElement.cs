using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>
	/// Concrete class for file launch action parameter dictionaries.
	/// </summary>
	/// <remarks>
	/// This class is a wrapper for a PDF file launch action parameter dictionary (section 8.5.3 of the PDF Reference Manual)
	/// </remarks>
	public class WindowsLaunchParameterElement : Element {
		/// <summary>
		/// Creates a new object.
		/// </summary>
		public WindowsLaunchParameterElement() { }
		/// <summary>
		/// Wraps an existing object.
		/// </summary>
		/// <param name="atom">The atom used to construct the element.</param>
		/// <param name="host">
		/// The indirect object defining the collection to
		/// which the object belongs. When the main document body is the intended
		/// relation, the Doc's Object property may be more appropriate.
		/// </param>
		/// <exception cref="ArgumentException">If the atom is not a valid
		/// retainer for this type of entity.</exception>
		public WindowsLaunchParameterElement(Atom atom, IndirectObject host) : this() {
			// Wrapping fails unless the atom is a dictionary, as required by the Assign override
			// below.
			if(!Assign(atom,host)) { throw new System.ArgumentException("Wrong atom type"); }
		}
		/// <summary>
		/// Wraps an existing object.
		/// </summary>
		/// <param name="obj">The indirect object described by the element.</param>
		/// <exception cref="ArgumentException">If the indirect object is not a valid
		/// retainer for this type of entity.</exception>
		public WindowsLaunchParameterElement(IndirectObject obj) : this() {
			if(!Assign(obj)) { throw new System.ArgumentException("Wrong host type"); }
		}
		/// <summary>
		/// Creates a new object. The host defines the collection
		/// to which the object belongs.
		/// </summary>
		/// <param name="relation">An object that's part of the Doc that will own this element.</param>
		/// <param name="options"></param>
		/// <exception cref="ArgumentException">If the element or the Doc...Object aren't indirect.</exception>
		public WindowsLaunchParameterElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if(options == CreationOptions.Indirect) { Indirect = true; }
			if(options == CreationOptions.Direct) { Indirect = false; }
			// Create uses the relation's host, so the new element belongs to the same document as
			// the relation.
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host) {
			// base.Assign runs first, so Atom is read only after a successful assign; any
			// non-dictionary atom makes the constructors throw.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Creates a copy of the object.
		/// </summary>
		/// <returns></returns>
		/// <remarks>
		/// <para>If the element is indirect, the result will
		/// be indirect also. The underlying atom will be
		/// shared, provided the element is not detached before
		/// the method is called.</para></remarks>
		public override object Clone() {
			return Element.Clone<WindowsLaunchParameterElement>(this, Indirect);
		}

		///<summary>
		/// Gets a list of entries which for an element of the given type must
		/// be present unless marked with a ShouldBeIndirect or is of the indicated PDF version.
		///</summary>
		/// <remarks>
		/// <para>
		/// Where a version is indicated. The sense is that the atom can be omitted altogether
		/// for an element of lower version, but that it must exist if one is creating a
		/// file at least that version.
		/// </para><para>
		/// Entries which must be indirect for some values (parents of widgets etc.)
		/// are not included.</para><para>
		/// The list is not ordered.
		/// </para>
		/// </remarks>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// F is the only required entry; D, O and P are optional.
			entries.AddRange(new string[] {"F"});
		}

		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version=base.GetEntryVersion(entry);
			// Every entry this class knows is PDF10; any other version comes from the base class.
			if(version!=PDFVersion.None) { return version; }
			switch(entry) {
				case "F": { return PDFVersion.PDF10; }
					case "D": { return PDFVersion.PDF10; }
					case "O": { return PDFVersion.PDF10; }
					case "P": { return PDFVersion.PDF10; }
			}
			return version;
		}

		/// <summary>
		/// Verifies the integrity of the element.
		/// This method generally should be used in conjunction with
		/// the Audit method of the Doc class itself or a container.
		/// </summary>
		/// <param name="validation">
		/// <para>
		/// A class for recording validation issues. This method verifies
		/// only integrity of references, caches,
		/// types of inner elements, and array sizes. It does not perform deep
		/// validation, limiting itself to the element only.
		/// </para><para>
		/// The 'validation' parameter
		/// also determines whether the process should catch exceptions, and
		/// whether to abort if any issues are found. This permits
		/// doc/element<c>.Validation()</c> to be a safe test for whether the
		/// element is valid.
		/// </para>
		/// </param>
		public override void Validate(Validation validation) {
			try {
				if(!validation.Start(this)) { return; }
				base.Validate(validation);
				ValidationContext=validation;
				validation.Start("F");
				// Only F is checked. D, O and P are read so that a read which throws is reported
				// through the catch block, but their values are never tested.
				if(EntryF==null) { validation.ReportMissingRequiredEntry(); }
				validation.Start("D");
				string d=EntryD;
				validation.Start("O");
				string o=EntryO;
				validation.Start("P");
				string p=EntryP;

			} catch(System.Exception e) {
				validation.ReportException(this,e);
			} finally {
				// Clearing ValidationContext in the finally block keeps it from leaking after an
				// early return or an exception.
				ValidationContext=null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Gets or sets the F entry.
		/// </summary>
		/// <remarks>
		/// A file specification (section Section 3.9, “File Specifications” of the PDF Reference Manual) identifying an application to be launched or
		/// a document to be opened. As with all file specification dictionaries,
		/// the FS entry in the containing remote goto action dictionary may
		/// further qualify this (F) entry with a file system specification.
		/// </remarks>
		public string EntryF {
			get { return GetString("F"); }
			set { SetString("F",value); }
		}

		/// <summary>
		/// Gets or sets the D entry.
		/// </summary>
		/// <remarks>
		/// The default directory.
		/// </remarks>
		public string EntryD {
			get { return GetString("D"); }
			set { SetString("D",value); }
		}
		/// <summary>
		/// Gets or sets the O entry.
		/// </summary>
		/// <remarks>
		/// The parameter to be passed to the application or file.
		/// </remarks>
		public string EntryO {
			get { return GetString("O"); }
			set { SetString("O",value); }
		}
		/// <summary>
		/// Gets or sets the P entry.
		/// </summary>
		/// <remarks>
		/// An operation to be performed:
		/// open (open the file) or print (print the file).
		/// This entry is ignored if the application or file to be
		/// launched is not a document that can be opened or printed.
		/// </remarks>
		public string EntryP {
			get { return GetString("P"); }
			set { SetString("P",value); }
		}
		public override void ClearCache() {
			base.ClearCache();
		}
	}
}
