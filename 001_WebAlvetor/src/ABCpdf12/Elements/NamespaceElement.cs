/*
 * Wraps a namespace dictionary with a required text-string name, an optional file-specification
 * schema and an optional role map. Assign accepts only dictionary atoms, and each of the four
 * entries GetEntryVersion maps is versioned as PDF 2.0. The schema and role map are built on first
 * read, cached in protected fields and dropped by ClearCache, so the next read builds them again.
 * Validate checks the type name and the required name, then recurses into the schema and role map
 * with the same Validation object.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
	public class NamespaceElement : Element {
		#region Variables
		/// <summary>
		/// Cached schema wrapper, built through the file-specification factory on first EntrySchema
		/// access and reset by ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected FileSpecificationElement mEntrySchema;		// Option, FILE SPECIFICATION			_14.8.6.3_ - v2.0
		/// <summary>
		/// Cached role-map wrapper, held as a plain Element rather than a more specific subtype.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryRoleMapNS;					// Optional, MAP				_14.8.6.4_ - v2.0
		#endregion

		/// <summary>
		/// Namespaces default to indirect objects; the relation constructor can still switch this
		/// with Direct.
		/// </summary>
		public NamespaceElement() { Indirect = true; }
		public NamespaceElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(StringTable.Get(1512992882)); }
		public NamespaceElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(StringTable.Get(1512992830)); }
		public NamespaceElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }

		/// <summary>
		/// Both conditions must hold, so a non-dictionary atom makes Assign return false and the
		/// atom and object constructors throw.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && this.Atom is DictAtom; }
		public override object Clone() { return base.Clone<NamespaceElement>(this, this.Indirect); }

		/// <summary>
		/// Only the namespace-name key is added on top of the base class's required entries.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) { base.GetRequiredEntries(entries); entries.AddRange(new string[] { StringTable.Get(1512991429) }); } // Required Namespace name (NS) 14.8.6.2 v2.0
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion ver = base.GetEntryVersion(entry); if (ver != PDFVersion.None) return ver;
			if (entry == StringTable.Get(1512978064)) return PDFVersion.PDF20; // mEntryType
			if (entry == StringTable.Get(1512991429)) return PDFVersion.PDF20; // mEntryNS
			if (entry == StringTable.Get(1512991848)) return PDFVersion.PDF20; // mEntrySchema
			if (entry == StringTable.Get(1513007043)) return PDFVersion.PDF20; // mEntryRoleMapNS
			return PDFVersion.None;
		}
		public override void Validate(Validation validation) { // 14.8.6.2
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);

				ValidationContext = validation;

				validation.Start(StringTable.Get(1512978064));
				{// NAME - _14.8.6.2_ - v2.0
					string name = this.EntryType;
					// The type entry is optional: absence passes, and only a present value other
					// than the single accepted name is reported.
					if (name != StringTable.Get(1513007059) && name != null) validation.ReportIncorrectEntryValue(name);
				}
				validation.Start(StringTable.Get(1512991429));
				{ // Required Namespace name (NS) _14.8.6.2_ - v2.0
					string ns = this.EntryNS;
					// Only presence is checked here; the content of the name string is not
					// examined.
					if (ns == null) validation.ReportMissingRequiredEntry();
				}
				validation.Start(StringTable.Get(1512991848));
				{ // Option FILE SPECIFICATION - _14.8.6.3_ - v2.0
					FileSpecificationElement schema = this.EntrySchema;
					// The schema validates itself with the shared Validation object, so its own
					// entries are checked as part of this namespace.
					if (schema != null) schema.Validate(validation);
				}
				validation.Start(StringTable.Get(1513007043));
				{ // Optional, MAP - _14.8.6.4_ - v2.0
					Element map = this.EntryRoleMapNS;
					if (map != null) map.Validate(validation);
				}
			} catch (Exception ex) { validation.ReportException(this, ex);
			} finally { ValidationContext = null; validation.Finish(this); }
		}

		public string EntryType { get { return GetName(StringTable.Get(1512978064)); } set { SetName(StringTable.Get(1512978064), value); } } // Optional, NAME - _14.8.6.2_ - v2.0

		/// <summary>
		/// Stored and read as a string, not as a name like EntryType.
		/// </summary>
		public string EntryNS { get { return GetString(StringTable.Get(1512991429)); } set { SetString(StringTable.Get(1512991429), value); } } // Required, TEXT STRING - _14.8.6.2_ - v2.0
		public FileSpecificationElement EntrySchema { get { return mEntrySchema ?? (mEntrySchema = GetElement<FileSpecificationElement>(StringTable.Get(1512991848), false, ElementFactories.FileSpecificationFactory)); } set { mEntrySchema = SetElement<FileSpecificationElement>(StringTable.Get(1512991848), false, ElementFactories.FileSpecificationFactory, value); } } // Option, FILE SPECIFICATION - _14.8.6.3_ - v2.0
		/// <summary>
		/// Unlike the schema, this passes true and no factory, so the map is wrapped as a plain
		/// Element.
		/// </summary>
		public Element EntryRoleMapNS { get { return mEntryRoleMapNS ?? (mEntryRoleMapNS = GetElement<Element>(StringTable.Get(1513007043), true, null)); } set { mEntryRoleMapNS = SetElement<Element>(StringTable.Get(1513007043), true, null, value); } } // Optional, MAP - _14.8.6.4_  - v2.0

		public override void ClearCache() {
			base.ClearCache();

			// Clearing both caches makes the next property read call GetElement again instead of
			// returning the old wrappers.
			mEntrySchema = null;
			mEntryRoleMapNS = null;
		}
	}
}
