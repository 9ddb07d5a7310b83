/*
 * Exposes an action dictionary whose own entry is a file specification, read lazily through a
 * cached field and written back to the dictionary on set. Validate checks the inherited
 * action-type name against one expected value and then requires and recursively validates the file
 * entry. ClearCache drops the cached element so the next read rebuilds it from the underlying
 * dictionary.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;

using System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements {
	public class ImportDataActionElement : ActionElement {
		#region properties
		//[Name] Required. The type of action that this dictionary describes; must be ImportData for an import data action.

		//[File Specification] Required. The file whose contents shall be imported.
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;
		public FileSpecificationElement EntryF {
			get {
				// A null result (entry absent) is not cached, so every later read repeats the
				// lookup until the entry exists.
				if (mEntryF == null) mEntryF = GetElement<FileSpecificationElement>(AmgT.aan[1040], false, ElementFactories.FileSpecificationFactory);
				return mEntryF;
			}
			// The cache takes whatever SetElement returns, keeping the field and the dictionary
			// entry in step.
			set { mEntryF = SetElement<FileSpecificationElement>(AmgT.aan[1040], false, ElementFactories.FileSpecificationFactory, value); }
		}
		#endregion properties

		#region constructors
		public ImportDataActionElement() { }
		public ImportDataActionElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) { throw new ArgumentException(AmgT.aan[1544]); }
		}
		public ImportDataActionElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(AmgT.aan[1545]);
		}
		/// <summary>
		/// Default options leave Indirect as the base class set it; only Indirect or Direct
		/// override it, and relation supplies just the host.
		/// </summary>
		public ImportDataActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion constructors

		#region element services
		public override object Clone() {
			return Element.Clone<ImportDataActionElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { AmgT.aan[770], AmgT.aan[1040] });
		}
		public override PDFVersion GetEntryVersion(string entry) {
			var version = base.GetEntryVersion(entry);
			// The base class answer wins; only when it reports NotRelevant are these two keys
			// treated as PDF 1.0.
			if (version != PDFVersion.NotRelevant) return version;
			if (entry == AmgT.aan[770]) return PDFVersion.PDF10;
			if (entry == AmgT.aan[1040]) return PDFVersion.PDF10;
			return PDFVersion.NotRelevant;
		}
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);

				// The finally block clears this again, even when an exception is caught and
				// reported.
				ValidationContext = validation;

				//  [Name] Required. The type of action that this dictionary describes; must be ImportData for an import data action.
				validation.Start(AmgT.aan[770]);
				if (EntryS == null) validation.ReportMissingRequiredEntry();
				else if (EntryS != AmgT.aan[1551]) validation.ReportIncorrectEntryValue(EntryS);

				//  [File Specification] Required. The file whose contents shall be imported.
				validation.Start(AmgT.aan[1040]);
				var entryF = EntryF;
				// A present file specification validates itself through the same Validation
				// object.
				if (entryF == null) validation.ReportMissingRequiredEntry();
				if (entryF != null) entryF.Validate(validation);
			}
			catch (Exception ex) { validation.ReportException(this, ex); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		public override void ClearCache() {
			base.ClearCache();
			mEntryF = null;
		}
		#endregion element services
	}
}
