using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {

	/// <summary>
	/// Wraps a folder dictionary; the constructors accept only a dictionary atom and throw
	/// ArgumentException when assignment fails.
	/// </summary>
	public class FolderElement : Element {
		//<inheritdoc cref="DOC_FolderElement" />
		public FolderElement() : base() {
			// Folders are indirect by default, since Parent, Child and Next must reference them as
			// indirect objects.
			Indirect = true;
		}

		//<inheritdoc cref="DOC_FolderElement" />
		public FolderElement(Atom atom, IndirectObject? host) : this() {
			if (!Assign(atom, host)) {
				throw new System.ArgumentException(am._("DOC_Construction"));
			}
		}

		//<inheritdoc cref="DOC_FolderElement" />
		public FolderElement(IndirectObject? obj) : this() {
			if (!Assign(obj)) {
				throw new System.ArgumentException(am._("DOC_Construction"));
			}
		}

		//<inheritdoc cref="DOC_FolderElement" />
		public FolderElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Default leaves the indirect setting from the parameterless constructor, so a folder
			// made this way stays indirect unless Direct is asked for.
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}

			if (options == CreationOptions.Direct) {
				Indirect = false;
			}

			// The new dictionary is created in the same host as the relation element.
			Create(relation.Host);
		}

		#region Implementation

		//<inheritdoc />
		public override bool Assign(Atom? atom, IndirectObject? host) {
			// Base assignment may succeed on any atom, but only a dictionary is accepted here.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		//<inheritdoc />
		public override object Clone() {
			return Clone<FolderElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(System.Collections.Generic.List<string>? entries) {
			base.GetRequiredEntries(entries);
			// Parent is listed as required, though its own comment allows the root folder to omit
			// it.
			entries!.AddRange(new string[] { "ID", "Name", "Parent", "Child", "Next" });
		}

		//<inheritdoc />
		public override PDFVersion GetEntryVersion(string entry) {
			// Versions known to the base class take precedence; only unknown entries fall through
			// to this table.
			PDFVersion r = base.GetEntryVersion(entry);
			if (r != PDFVersion.None) {
				return r;
			}

			// Switching on length first and then on one distinguishing character keeps each lookup
			// to one full string compare; a null entry matches no case and yields Unspecified.
			switch (entry?.Length) {
			case 4:
				// Among four-letter names the third character is distinct: Free, Name, Type, Desc,
				// Next.
				switch (entry[2]) {
				case 'e':
					if ("Free" == entry) {
						r = PDFVersion.PDF17Extension3;
					}
					break;
				case 'm':
					if ("Name" == entry) {
						r = PDFVersion.PDF17Extension3;
					}
					break;
				case 'p':
					if ("Type" == entry) {
						r = PDFVersion.PDF17Extension3;
					}
					break;
				case 's':
					if ("Desc" == entry) {
						r = PDFVersion.PDF17Extension3;
					}
					break;
				case 'x':
					if ("Next" == entry) {
						r = PDFVersion.PDF17Extension3;
					}
					break;
				}
				break;
			case 2:
				switch (entry[0]) {
				case 'C':
					if ("CI" == entry) {
						r = PDFVersion.PDF17Extension3;
					}
					break;
				case 'I':
					if ("ID" == entry) {
						r = PDFVersion.PDF17Extension3;
					}
					break;
				}
				break;
			case 5:
				switch (entry[0]) {
				case 'C':
					if ("Child" == entry) {
						r = PDFVersion.PDF17Extension3;
					}
					break;
				case 'T':
					if ("Thumb" == entry) {
						r = PDFVersion.PDF17Extension3;
					}
					break;
				}
				break;
			case 6:
				if ("Parent" == entry) {
					r = PDFVersion.PDF17Extension3;
				}

				break;
			case 12:
				if ("CreationDate" == entry) {
					r = PDFVersion.PDF17Extension3;
				}

				break;
			case 7:
				if ("ModDate" == entry) {
					r = PDFVersion.PDF17Extension3;
				}

				break;
			}

			return r;
		}

		//<inheritdoc />
		public override void Validate(Validation validation) {
			try {
				// When Start declines, Finish still runs in the finally block, so Start and Finish
				// stay paired.
				if (!validation.Start(this)) {
					return;
				}

				base.Validate(validation);
				// Set after base validation so the nested Ref checks below report through this
				// validation run; cleared again in the finally block.
				ValidationContext = validation;
				validation.Start("Type");
				switch (EntryType) {
				case "Folder":
				// Type is optional, so a missing value is accepted; any other name than Folder is
				// reported.
				case null:
					break;
				default:
					validation.ReportIncorrectEntryValue(EntryType!);
					break;
				}

				validation.Start("ID");
				var entryID = EntryID;
				if (entryID == null) {
					validation.ReportMissingRequiredEntry();
				}

				// A null ID compares false here, so a missing ID is reported only once, as
				// missing.
				if (entryID < 0) {
					validation.ReportIncorrectEntryValue(entryID.ToString()!);
				}

				validation.Start("Name");
				var entryName = EntryName;
				if (entryName == null) {
					validation.ReportMissingRequiredEntry();
				}

				validation.Start("Parent");
				var entryParent = EntryParent;
				if (entryParent != null) {
					// A null Ref means the value is stored inline, which these entries do not
					// allow.
					if (entryParent.Ref == null && ValidationContext != null) {
						ValidationContext.ReportNotIndirectObject();
					}

					entryParent.Validate(validation);
				}

				validation.Start("Child");
				var entryChild = EntryChild;
				if (entryChild != null) {
					if (entryChild.Ref == null && ValidationContext != null) {
						ValidationContext.ReportNotIndirectObject();
					}

					entryChild.Validate(validation);
				}

				validation.Start("Next");
				var entryNext = EntryNext;
				if (entryNext != null) {
					if (entryNext.Ref == null && ValidationContext != null) {
						ValidationContext.ReportNotIndirectObject();
					}

					entryNext.Validate(validation);
				}

				validation.Start("CI");
				var entryCI = EntryCI;
				if (entryCI != null) {
					entryCI.Validate(validation);
				}

				validation.Start("Desc");
				// Desc, CreationDate and ModDate are read but have no further checks.
				var entryDesc = EntryDesc;
				validation.Start("CreationDate");
				var entryCreationDate = EntryCreationDate;
				validation.Start("ModDate");
				var entryModDate = EntryModDate;
				validation.Start("Thumb");
				var entryThumb = EntryThumb;
				if (entryThumb != null) {
					if (entryThumb.Ref == null && ValidationContext != null) {
						ValidationContext.ReportNotIndirectObject();
					}

					entryThumb.Validate(validation);
				}

				validation.Start("Free");
				var entryFree = EntryFree;
				if (entryFree != null) {
					int i, iCount = entryFree.Count;
					try {
						// The array reports through the validation context while its items are
						// read; the finally block detaches it even when reading throws.
						mEntryFree!.ValidationContext = ValidationContext;
						for (i = 0; i < iCount; i++) {
							// Reading each item is the check itself, since a non-numeric item is
							// reported by the array through its context.
							double dValue = entryFree[i];
						}
					}
					finally {
						mEntryFree!.ValidationContext = null;
					}
				}
			}
			catch (System.Exception exception) {
				// Any exception is reported against this element instead of escaping, so
				// validation of other objects can carry on.
				validation.ReportException(this, exception);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Entries
		/// <summary>
		/// Entry Type of type string?;
		/// </summary>
		/// <value>
		/// (Optional) The name of the type of PDF object that this dictionary describes; if present, must be Folder for a folder dictionary.
		/// </value>
		//<inheritdoc cref="DOCM_EntryType" />
		public string? EntryType {
			get {
				return GetName("Type");
			}
			set {
				SetName("Type", value);
			}
		}

		/// <summary>
		/// Entry ID of type int?;
		/// </summary>
		/// <value>
		/// (Required) A arbitrary integer, which should be greater than or equal to 0.
		/// </value>
		//<inheritdoc cref="DOC_EntryID" />
		public int? EntryID {
			get {
				return GetNum("ID");
			}
			set {
				SetNum("ID", value);
			}
		}

		/// <summary>
		/// Entry Name of type string?;
		/// </summary>
		/// <value>
		/// (Required) The title of the folder.
		/// </value>
		//<inheritdoc cref="DOC_EntryName" />
		public string? EntryName {
			get {
				return GetString("Name");
			}
			set {
				SetString("Name", value);
			}
		}

		/// <summary>
		/// Entry Parent of type FolderElement?;
		/// </summary>
		/// <value>
		/// (Required except for root folder; must be indirect) The folder at the next higher level, which will reference to this folder through one of its Child entries.
		/// </value>
		//<inheritdoc cref="DOC_EntryParent" />
		public FolderElement? EntryParent {
			get {
				if (mEntryParent == null) {
					// Cached after the first read; ClearCache must reset it or stale objects
					// remain after the dictionary changes.
					mEntryParent = GetElement<FolderElement>("Parent", true, null);
				}

				return mEntryParent;
			}
			set {
				// The setter refreshes the cache from what SetElement returns, keeping field and
				// dictionary in step.
				mEntryParent = SetElement("Parent", true, null, value);
			}
		}

		/// <summary>
		/// Entry Child of type FolderElement?;
		/// </summary>
		/// <value>
		/// (Optional; must be indirect) The first folder at the next lower level.
		/// </value>
		//<inheritdoc cref="DOC_EntryChild" />
		public FolderElement? EntryChild {
			get {
				if (mEntryChild == null) {
					mEntryChild = GetElement<FolderElement>("Child", true, null);
				}

				return mEntryChild;
			}
			set {
				mEntryChild = SetElement("Child", true, null, value);
			}
		}

		/// <summary>
		/// Entry Next of type FolderElement?;
		/// </summary>
		/// <value>
		/// (Optional; must be indirect) The folder at the same level.
		/// </value>
		//<inheritdoc cref="DOC_EntryNext" />
		public FolderElement? EntryNext {
			get {
				if (mEntryNext == null) {
					mEntryNext = GetElement<FolderElement>("Next", true, null);
				}

				return mEntryNext;
			}
			set {
				mEntryNext = SetElement("Next", true, null, value);
			}
		}

		/// <summary>
		/// Entry CI of type CollectionItemElement?;
		/// </summary>
		/// <value>
		/// (Optional) A collection item dictionary.
		/// </value>
		//<inheritdoc cref="DOC_EntryCI" />
		public CollectionItemElement? EntryCI {
			get {
				if (mEntryCI == null) {
					mEntryCI = GetElement<CollectionItemElement>("CI", false, null);
				}

				return mEntryCI;
			}
			set {
				mEntryCI = SetElement("CI", false, null, value);
			}
		}

		/// <summary>
		/// Entry Desc of type string?;
		/// </summary>
		/// <value>
		/// (Optional) A description of the folder.
		/// </value>
		//<inheritdoc cref="DOC_EntryDesc" />
		public string? EntryDesc {
			get {
				return GetString("Desc");
			}
			set {
				SetString("Desc", value);
			}
		}

		/// <summary>
		/// Entry CreationDate of type string?;
		/// </summary>
		/// <value>
		/// (Optional) The date and time when the folder was created, represented as in a text string using PDFDocEncoding. See associated text for format details.
		/// </value>
		//<inheritdoc cref="DOC_EntryCreationDate" />
		public string? EntryCreationDate {
			get {
				return GetString("CreationDate");
			}
			set {
				SetString("CreationDate", value);
			}
		}

		/// <summary>
		/// Entry ModDate of type string?;
		/// </summary>
		/// <value>
		/// (Optional) The date and time when the folder was last modified, represented as in a text string using PDFDocEncoding. See associated text for format details.
		/// </value>
		//<inheritdoc cref="DOC_EntryModDate" />
		public string? EntryModDate {
			get {
				return GetString("ModDate");
			}
			set {
				SetString("ModDate", value);
			}
		}

		/// <summary>
		/// Entry Thumb of type ImageXObjectElement?;
		/// </summary>
		/// <value>
		/// (Optional; must be indirect) A thumbnail image representing the folder.
		/// </value>
		//<inheritdoc cref="DOC_EntryThumb" />
		public ImageXObjectElement? EntryThumb {
			get {
				if (mEntryThumb == null) {
					mEntryThumb = GetElement<ImageXObjectElement>("Thumb", true, null);
				}

				return mEntryThumb;
			}
			set {
				mEntryThumb = SetElement("Thumb", true, null, value);
			}
		}

		/// <summary>
		/// Entry Free of type System.Collections.Generic.IList&lt;double&gt;;
		/// </summary>
		/// <value>
		/// (Optional) An array of numbers.
		/// </value>
		public System.Collections.Generic.IList<double>? EntryFree {
			get {
				if (mEntryFree == null) {
					// The list is backed by the stored array, so it is cached like the dictionary
					// entries and reset in ClearCache.
					mEntryFree = GetAtomicArrayElement<double>("Free", false, WebAlvetor.ABCpdf14.Elements.AtomicTypes.Numbers);
				}

				return mEntryFree;
			}
			set {
				mEntryFree = SetAtomicArrayElement("Free", WebAlvetor.ABCpdf14.Elements.AtomicTypes.Numbers, mEntryFree, value);
			}
		}

		#endregion

		#region Internal

		//<inheritdoc />
		public override void ClearCache() {
			// Every cached field must be cleared here; a field added later and left out would keep
			// returning old values.
			base.ClearCache();
			mEntryParent = null;
			mEntryChild = null;
			mEntryNext = null;
			mEntryCI = null;
			mEntryThumb = null;
			mEntryFree = null;
		}

		#region Data
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FolderElement? mEntryParent;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FolderElement? mEntryChild;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FolderElement? mEntryNext;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected CollectionItemElement? mEntryCI;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ImageXObjectElement? mEntryThumb;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double>? mEntryFree;
		#endregion
		#endregion
	}
}
