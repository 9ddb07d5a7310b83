namespace WebAlvetor.ABCpdf13.Elements {
	using System;
	using System.Collections.Generic;

	using WebAlvetor.ABCpdf13.Objects;
	using WebAlvetor.ABCpdf13.Atoms;

	/// <summary>
	/// Represents a slideshow element.
	/// </summary>
	public class SlideshowElement : Element {
		#region Construction

		/// <summary>
		/// SlideshowElement()
		/// </summary>
		public SlideshowElement() { }

		/// <summary>
		/// SlideshowElement(atom, host)
		/// </summary>
		/// <param name="atom">atom</param>
		/// <param name="host">host</param>
		public SlideshowElement(Atom atom, IndirectObject host)
			: this() {
			// Throws when the atom is rejected or is not a dictionary, the same rule as in the
			// other elements.
			if (!Assign(atom, host)) {
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		/// <summary>
		/// SlideshowElement(obj)
		/// </summary>
		/// <param name="obj">indirect object</param>
		public SlideshowElement(IndirectObject obj)
			: this() {
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

		/// <summary>
		/// SlideshowElement()
		/// </summary>
		public SlideshowElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;

			Create(relation.Host);
		}

		#endregion

		#region Operations

		/// <summary>
		/// Assigns an atom to this element.
		/// Ensures the atom has the appropriate type.
		/// </summary>
		/// <param name="atom">atom</param>
		/// <param name="host">host</param>
		public override Boolean Assign(Atom atom, IndirectObject host) {
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Clone()
		/// </summary>
		public override object Clone() {
			return Clone<SlideshowElement>(this, Indirect);
		}

		/// <summary>
		/// GetRequiredEntries(entries)
		/// </summary>
		/// <param name="entries">entries</param>
		internal override void GetRequiredEntries(List<String> entries) {
			base.GetRequiredEntries(entries);
			// All four entries are required, and Validate reports each one that is missing.
			entries.AddRange(new String[] { am.bkj(1512978064), am.bkj(1512964490), am.bkj(1512976504), am.bkj(1513018159) });
		}

		/// <summary>
		/// GetEntryVersion(entry)
		/// </summary>
		/// <param name="entry">entry</param>
		public override PDFVersion GetEntryVersion(String entry) {
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown) return version;

			// Slideshow
			if (entry == am.bkj(1512978064)) version = PDFVersion.PDF14; // Type
			else if (entry == am.bkj(1512964490)) version = PDFVersion.PDF14; // Subtype
			else if (entry == am.bkj(1512976504)) version = PDFVersion.PDF14; // Resources
			else if (entry == am.bkj(1513018159)) version = PDFVersion.PDF14; // StartResource

			return version;
		}

		/// <summary>
		/// Validate(validation)
		/// </summary>
		/// <param name="validation">validation</param>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);

				ValidationContext = validation;

				validation.Start(am.bkj(1512978064));
				var type = EntryType;
				if (type == null) validation.ReportMissingRequiredEntry();
				// A null Type is reported once as missing; the second test skips null so it is not
				// reported again as a wrong value.
				if (type != am.bkj(1513012509) && type != null) validation.ReportIncorrectEntryValue(type);

				validation.Start(am.bkj(1512964490));
				var subtype = EntrySubtype;
				if (subtype == null) validation.ReportMissingRequiredEntry();
				if (subtype != am.bkj(1512998892) && subtype != null) validation.ReportIncorrectEntryValue(subtype);

				validation.Start(am.bkj(1512976504));
				var resources = EntryResources;
				if (resources == null) validation.ReportMissingRequiredEntry();
				// Resources is validated in depth only when present; a missing value has already
				// been reported above.
				if (resources != null) resources.Validate(validation);

				validation.Start(am.bkj(1513018159));
				var startresource = EntryStartResource;
				// StartResource is only checked for presence, not for naming an entry in
				// Resources.
				if (startresource == null) validation.ReportMissingRequiredEntry();
			}
			catch (Exception ex) { validation.ReportException(this, ex); }
			finally { ValidationContext = null; validation.Finish(this); }
		}

		#endregion

		#region Accessors

		/// <summary>
		/// Gets or sets the 'Type' entry.
		/// </summary>
		public String EntryType {
			get { return GetName(am.bkj(1512978064)); }
			set { SetName(am.bkj(1512978064), value); }
		}

		/// <summary>
		/// Gets or sets the 'Subtype' (S) entry.
		/// </summary>
		public String EntrySubtype {
			get { return GetName(am.bkj(1512964490)); }
			set { SetName(am.bkj(1512964490), value); }
		}

		/// <summary>
		/// Gets or sets the 'Resources' entry.
		/// </summary>
		public NameTreeNodeElement<Element> EntryResources {
			get {
				if (mEntryResources == null) {
					mEntryResources = GetElement<NameTreeNodeElement<Element>>(am.bkj(1512976504), false, null);
					// The factory is cleared after a successful read so tree nodes come back as
					// plain elements instead of typed ones.
					if (mEntryResources != null) mEntryResources.ElementFactory = null;
				}
				return mEntryResources;
			}
			set { mEntryResources = SetElement<NameTreeNodeElement<Element>>(am.bkj(1512976504), false, null, value); }
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected NameTreeNodeElement<Element> mEntryResources;

		/// <summary>
		/// Gets or sets the 'StartResource' entry.
		/// </summary>
		public String EntryStartResource {
			get { return GetString(am.bkj(1513018159)); }
			set { SetString(am.bkj(1513018159), value); }
		}

		/// <summary>
		/// ClearCache()
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			// Only Resources is cached; the name and string entries are read from the dictionary
			// each time.
			mEntryResources = null;
		}

		#endregion
	}
}
