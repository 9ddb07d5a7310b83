using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// Wraps a native PDF ViewParams dictionary.
	/// </summary>
	/// <seealso cref="WebAlvetor.ABCpdf13.Atoms.DictAtom" />
	public class ViewParamsElement : Element {
		#region Constructors

		/// <summary>
		/// Creates a view parameters element.
		/// </summary>
		public ViewParamsElement() : base() {
		}

		/// <summary>
		/// Creates a view parameters element instance referencing a true PDF element.
		/// </summary>
		/// <param name="atom">PDF atom</param>
		/// <param name="host">Host indirect object</param>
		public ViewParamsElement(Atoms.Atom atom, Objects.IndirectObject host) : this() {
			// Besides the base check, the Assign override here also requires a dictionary atom, so
			// any other atom type throws.
			if (!Assign(atom, host)) throw new ArgumentException(Internal.CreationFailed);
		}

		/// <summary>
		/// Creates a view parameters element referencing a true PDF element.
		/// </summary>
		/// <param name="obj">Indirect object</param>
		public ViewParamsElement(Objects.IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(Internal.CreationFailed);
		}
		/// <summary>
		/// Creates a view parameters element based on an existing element.
		/// </summary>
		/// <param name="relation">Element to use as a basis</param>
		/// <param name="options">Extracts the element from its host if Direct, otherwise references the exact same indirect object</param>
		public ViewParamsElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Default leaves the Indirect setting unchanged, and only the explicit options
			// override it.
			if (options == CreationOptions.Indirect) Indirect = true;
			else if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Replaces an element with this type if the element conforms correctly.
		/// </summary>
		/// <param name="atom">PDF atom</param>
		/// <param name="host">Host indirect object</param>
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host) {
			// The base assignment runs first, and Atom is only tested against the dictionary type
			// after that succeeds.
			return base.Assign(atom, host) && Atom is Atoms.DictAtom;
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
			entries.AddRange(new string[] { NotableEntries.ViewParamsElement.Instance, NotableEntries.ViewParamsElement.Data });
		}
		/// <summary>
		/// Returns the PDF version when a particular entry was added, or PDF10 otherwise.
		/// </summary>
		/// <param name="entry">PDF name</param>
		public override PDFVersion GetEntryVersion(string entry) {
			// start by getting measurement for Element - works for all derived entries
			var version = base.GetEntryVersion(entry);
			// Both entries of this dictionary map to the PDF 1.7 extension level 3 version unless
			// the base has already given an answer other than PDF10 or None.
			if (version != PDFVersion.PDF10 && version != PDFVersion.None) return version;
			switch (entry) {
				case NotableEntries.ViewParamsElement.Instance:
				case NotableEntries.ViewParamsElement.Data: version = PDFVersion.PDF17Extension3; break;
			}
			return version;
		}

		/// <summary>
		/// Validates the current element.
		/// </summary>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(NotableEntries.ViewParamsElement.Instance);
				var entryInstanceValueNotNull = EntryInstance;
				if (entryInstanceValueNotNull == null) validation.ReportMissingRequiredEntry();
				// Instance must be an indirect reference: a direct dictionary is reported as not
				// indirect but is still validated.
				if (entryInstanceValueNotNull != null) { if (entryInstanceValueNotNull.Ref == null) if (ValidationContext != null) ValidationContext.ReportNotIndirectObject(); entryInstanceValueNotNull.Validate(validation); }
				validation.Start(NotableEntries.ViewParamsElement.Data);
				var EntryData = this.EntryData;
				// A string Data value gets no rule of its own; only the generic element check
				// below applies.
				if (EntryData != null && EntryData.Atom is Atoms.StringAtom) {
					var EntryDataString = ((Atoms.StringAtom)EntryData.Atom).Text;
				}
				if (EntryData != null) EntryData.Validate(validation);
			} catch (Exception e) {
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region Top-Level Entries

		/// <summary>
		/// Gets or sets the /Instance entry.
		/// </summary>
		public RichMediaInstanceElement EntryInstance {
			get {
				// The true argument makes this entry be written and read as an indirect object,
				// which the validation above also requires.
				if (mEntryInstance == null) mEntryInstance = GetElement<RichMediaInstanceElement>(NotableEntries.ViewParamsElement.Instance, true, null);
				return mEntryInstance;
			}
			set { mEntryInstance = SetElement(NotableEntries.ViewParamsElement.Instance, true, null, value); }
		}
		/// <summary>
		/// Gets or sets the /Data entry.
		/// </summary>
		public Element EntryData {
			get {
				if (mEntryData == null) {
					var entryValue = DictAtom[NotableEntries.ViewParamsElement.Data];
					var entryResolved = Host.Resolve(entryValue);
					if (entryResolved != null) {
						if (entryResolved is Atoms.StringAtom) {
							mEntryData = new Element(entryValue, Host);
						} else {
							mEntryData = GetElement<StreamElement>(NotableEntries.ViewParamsElement.Data, true, null);
						}
					}
				}
				return mEntryData;
			}
			set {
				// String data is stored directly in the dictionary, while streams and other
				// elements are stored as indirect objects, since a stream cannot be direct. A null
				// value removes the entry.
				if (value != null && value.Atom is Atoms.StringAtom) { mEntryData = SetElement(NotableEntries.ViewParamsElement.Data, false, ElementFactories.AutodetectFactory, value); }
				else if (value is StreamElement) { mEntryData = SetElement(NotableEntries.ViewParamsElement.Data, true, null, value as StreamElement); }
				else if (value != null) { mEntryData = SetElement(NotableEntries.ViewParamsElement.Data, true, ElementFactories.AutodetectFactory, value); }
				else { mEntryData = SetElement(NotableEntries.ViewParamsElement.Data, false, null, (Element)null); }
			}
		}

		#endregion

		#region ClearCache

		/// <summary>
		/// Called to force an element to forget any long-term buffered data.
		/// </summary>
		public override void ClearCache() {
			// Both cached wrappers are dropped so that the next read re-reads the dictionary.
			base.ClearCache();
			// clear child objects
			mEntryInstance = null;
			mEntryData = null;
		}

		#endregion

		#region Fields

		/// <summary>
		/// Field for EntryInstance.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaInstanceElement mEntryInstance;
		/// <summary>
		/// Field for EntryData.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryData;
		#endregion
	}
}
