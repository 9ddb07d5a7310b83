using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>Reprents a File Attachment Text Annotation</summary>
	/// <seealso cref = "AnnotationElement"/>
	public class FileAttachmentAnnotationElement : MarkupAnnotationElement {
		/// <summary>File this annotation associates with</summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryFS;

		/// <summary>Create an FileAttachmentAnnotationElement</summary>
		public FileAttachmentAnnotationElement() { Indirect = true;}
		
		/// <summary>Create an <see cref="FileAttachmentAnnotationElement" /> from an <see cref="Atom" /></summary>
		/// <param name="atom">Atom to reference.</param>
		/// <param name="host">IndiretObject which contains the Atom.</param>
		public FileAttachmentAnnotationElement(Atom atom, IndirectObject host)
			: this() {
				// Assign returning false means the atom does not fit this element, so construction
				// fails rather than leaving an unassigned view.
				if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>Create an <see cref="FileAttachmentAnnotationElement" /> from an <see cref="IndirectObject" />.</summary>
		/// <param name="obj">IndirectObject to reference.</param>
		public FileAttachmentAnnotationElement(IndirectObject obj)
			: this() {
				// Same rule as the atom constructor: an object that cannot be assigned is rejected
				// with an exception.
				if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>Create a<see cref="FileAttachmentAnnotationElement" /> that is a relation of relation.</summary>
		/// <param name="relation">Element to create a relation for.</param>
		/// <param name="options">How the objects should be created.</param>
		public FileAttachmentAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
				// Default leaves the value set by the parameterless constructor, so this
				// annotation is indirect unless Direct is asked for.
				if (options == CreationOptions.Indirect) Indirect = true;
				if (options == CreationOptions.Direct) Indirect = false;
				// The new dictionary is created in the relation's host, so both share one
				// document.
				Create(relation.Host);
		}

        /// <summary>ICloneable support</summary>
		public override Object Clone() { return Clone<FileAttachmentAnnotationElement>(this, Indirect);}

		/// <summary>Gets all required entries. Empty enumeration if no entries are required.</summary>
		internal override void GetRequiredEntries(List<string> entries) {
			// The base list is kept and extended, so required entries of every ancestor still
			// apply.
			base.GetRequiredEntries(entries);	// inherited required so adds to entries not replaces or clones
			entries.AddRange(new []{am.bkj(1512964490), am.bkj(1513010685)});
		}

		/// <summary>Gets the version of an entry. The result is a best guess unless it is PdfVersion.Unknown, 
		/// which is definitive.</summary>
		/// <param name = "entry">Entry to check version for.</param>
		/// <returns/>
		public override PDFVersion GetEntryVersion(string entry) {
			// A version known to a base class wins; the entries below are only looked up when the
			// base reports Unknown.
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;

			// An entry not listed here keeps Unknown, which callers treat as definitive.
			if (entry == am.bkj(1512964490)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1513010685)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512998614)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512991598)) version = PDFVersion.PDF16;
			return version;
		}

		/// <summary>Validity check</summary>
		public override void Validate(Validation validation) {
			try {
				// A false Start means this element is not to be checked again, so validation ends
				// here; the finally block still calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set after the base check so that reports from the entry getters below go to this
				// validation run; it is cleared in finally.
				ValidationContext = validation;

				#region entry Subtype==FileAttachment
				validation.Start(am.bkj(1512964490));
				var vSubtype = EntrySubtype;
				if (vSubtype==null) validation.ReportMissingRequiredEntry();
				// Null is reported only once, as missing, not also as a wrong value.
				if (vSubtype!=am.bkj(1513009260) && vSubtype!=null) validation.ReportIncorrectEntryValue(vSubtype);
				#endregion
				
				#region entry FS==<<FileSpecificationDictionary>>
				validation.Start(am.bkj(1513010685));
				var vFS = EntryFS;
				if (vFS==null) validation.ReportMissingRequiredEntry();
				// The file specification is checked inside the same run, so its problems are
				// reported under this annotation's entry.
				if (vFS!=null) vFS.Validate(validation);
				#endregion
				
				#region entry Name=string
				validation.Start(am.bkj(1512998614)); 
				// Reading the entry is the whole check; any error the getter reports goes through
				// ValidationContext.
				var vName = EntryName;
				#endregion
				
				#region entry IT==string
				validation.Start(am.bkj(1512991598));
				var vIT = EntryIT;
				#endregion
				
			} catch (Exception exception) {
				// An exception from any getter is recorded as a finding instead of ending the
				// caller's validation.
				validation.ReportException(this,exception);
			} finally {
				// Clearing the context before Finish stops later getter calls from reporting into
				// a finished run.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#region entries
		/// <summary>Gets or sets entry FS.</summary>
		/// <remarks>
		/// A file specification (see “File Specifications” on page 116) giving the 
		/// location of the file associated with this annotation.
		/// </remarks>
		public FileSpecificationElement EntryFS {
			// The element is cached after the first read; ClearCache must drop it when the
			// underlying dictionary changes.
			get { return mEntryFS ?? (mEntryFS = GetElement<FileSpecificationElement>(am.bkj(1513010685), false, ElementFactories.FileSpecificationFactory));}
			// The cache takes what SetElement returns, so it always mirrors what was stored.
			set {mEntryFS = SetElement(am.bkj(1513010685), false, ElementFactories.FileSpecificationFactory, value);}
		}

		/// <summary>Gets or sets entry Name.</summary>
		/// <remarks>
		/// The name of an icon that is used in displaying the annotation. Standard names 
		/// are Graph, Paperclip, PushPin, and Tag(see “File Attachment Annotation Icons,”
		/// below). A custom icon (for example, one existing within an external file) can 
		/// also be used. (Default value: PushPin.) Although annotations function
		/// as cosmetic overlays on the page, they may be subject to the page rotation given
		/// by the Rotate entry (see Table 3.25), much like icons such as thumbnails are. The
		/// appearance stream matrix rotates with the page, and when the rotation is 90° or
		/// 270°, the FA icon flips between portrait and landscape format.
		/// </remarks>
		public System.String EntryName {
			get { return GetName(am.bkj(1512998614));}
			set {SetName(am.bkj(1512998614), value);}
		}

		/// <summary>Gets or sets entry IT.</summary>
		/// <remarks>
		/// A name describing the intent of the file attachment annotation (see “Predefined 
		/// File Attachment Annotations,” below). The names for 
		/// predefined types are GraphPushPin, and Paperclip (default value); additional 
		/// names may be added in the future. A conforming reader need not 
		/// recognize any names; if it encounters an unrecognized one, it should use the 
		/// default intent of PushPin.
		/// </remarks>
		public override System.String EntryIT {
			get { return GetName(am.bkj(1512991598));}
			set {SetName(am.bkj(1512991598), value);}
		}
		#endregion

       	/// <summary>Clear all cached data</summary>
		public override void ClearCache() {
			base.ClearCache();
            // The base cache is cleared first, then the file specification held here, so the next
            // read rebuilds it from the dictionary.
            mEntryFS = null;
		}
	}
}
