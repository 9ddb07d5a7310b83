using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	///<summary>Rubber stamp annotation dictionary.</summary>
	public class RubberStampAnnotationElement : MarkupAnnotationElement {
		#region Constructors (4) 

		/// <summary>Construct empty element.</summary>
		public RubberStampAnnotationElement()
			: base() {
			// Annotations default to indirect objects; the relation constructor can still switch
			// this afterwards.
			Indirect = true;
		}

		/// <summary>Construct element using atom and host.</summary>
		/// <param name="atom">Atom.</param>
		/// <param name="host">Host.</param>
		public RubberStampAnnotationElement(Atom atom, IndirectObject host)
			: this() {
			if (!Assign(atom, host))
				throw new ArgumentException(StringTable.Get(1512992882));
		}

		/// <summary>Construct element using indirect object.</summary>
		/// <param name="obj">Indirect object.</param>
		public RubberStampAnnotationElement(IndirectObject obj)
			: this() {
			if (!Assign(obj))
				throw new ArgumentException(StringTable.Get(1512992830));
		}

		/// <summary>Construct element in the same document as a related element.</summary>
		/// <param name="relation">Related element.</param>
		/// <param name="options">Creation options.</param>
		public RubberStampAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		#endregion Constructors 

		#region Public methods (3) 

		/// <summary>Create a clone of this element.</summary>
		public override object Clone() {
			return Element.Clone(this, Indirect);
		}

		/// <summary>Flag required entries.</summary>
		/// <param name="entries">Entries.</param>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Subtype is required here on top of whatever the markup base requires.
			entries.AddRange(new string[] { StringTable.Get(1512964490) });
		}

		/// <summary>Determine PDF version compatibility for an entry.</summary>
		/// <param name="entry">Entry.</param>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) {
				return version;
			}

			// Subtype and Name date from the first version, while IT is only valid from PDF 2.0.
			if (entry == StringTable.Get(1512964490)) return PDFVersion.PDF10;
			if (entry == StringTable.Get(1512998614)) return PDFVersion.PDF10;
			if (entry == StringTable.Get(1512991598)) return PDFVersion.PDF20;
			return version;
		}

		/// <summary>Validate an element.</summary>
		/// <param name="validation">Validation.</param>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(StringTable.Get(1512964490));
				string subtype = EntrySubtype;
				// A missing Subtype and a wrong Subtype are reported separately; a null value is
				// never compared against the expected name.
				if (null == subtype) {
					validation.ReportMissingRequiredEntry();
				}
				if (subtype != null && subtype != StringTable.Get(1513010038))
					validation.ReportIncorrectEntryValue(subtype);
				validation.Start(StringTable.Get(1512998614));
				// Reading the entry is enough to surface a malformed value through the exception
				// handler below; the value itself is not checked.
				_ = EntryName;
				validation.Start(StringTable.Get(1512991598));
				_ = EntryIT;
			} catch (Exception e) {
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion Public methods 

		#region Public properties (2) 

		/// <summary>Name entry.</summary>
		public string EntryName {
			get { return GetName(StringTable.Get(1512998614)); }
			set { SetName(StringTable.Get(1512998614), value); }
		}

		/// <summary>IT entry.</summary>
		public override string EntryIT {
			get { return GetName(StringTable.Get(1512991598)); }
			set { SetName(StringTable.Get(1512991598), value); }
		}

		#endregion Public properties 

		#region Internal methods (1) 

		/// <summary>Clear cached entries.</summary>
		public override void ClearCache() {
			// No cached fields of its own, so only the base cache needs clearing.
			base.ClearCache();
		}

		#endregion Internal methods 
	}

}
