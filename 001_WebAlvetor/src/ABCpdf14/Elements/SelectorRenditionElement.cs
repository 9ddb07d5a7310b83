/*
 * Represents a rendition dictionary whose subtype key must hold one fixed value and whose R entry
 * is an array of renditions. The array wrapper is cached in mEntryR, and ClearCache drops it.
 * Validate checks the optional type name, requires the subtype key, and requires the array. It
 * then validates each rendition item while the array carries this element's validation context.
 * GetRequiredEntries adds two keys to the base list, and GetEntryVersion maps three keys to PDF10.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	///<summary>Selector rendition dictionary.</summary> 
	public class SelectorRenditionElement : RenditionElement {
		#region Private fields (1) 

		/*[Cached]*/
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<RenditionElement> mEntryR;

		#endregion Private fields 

		#region Constructors (4) 

		/// <summary>Construct empty element.</summary>
		public SelectorRenditionElement() {
		}

		/// <summary>Construct element using atom and host.</summary>
		/// <param name="atom">Atom.</param>
		/// <param name="host">Host.</param>
		public SelectorRenditionElement(Atom atom, IndirectObject host) : this() {
			// Assignment failure throws, so a constructed instance is always bound to an accepted
			// atom.
			if (!Assign(atom, host))
				throw new ArgumentException(StringTable.Get(1512992882));
		}

		/// <summary>Construct element using indirect object.</summary>
		/// <param name="obj">Indirect object.</param>
		public SelectorRenditionElement(IndirectObject obj) : this() {
			// The indirect-object overload also throws on a rejected object.
			if (!Assign(obj))
				throw new ArgumentException(StringTable.Get(1512992830));
		}

		/// <summary>Construct element in the same document as a related element.</summary>
		/// <param name="relation">Related element.</param>
		/// <param name="options">Creation options.</param>
		public SelectorRenditionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Only an explicit Indirect or Direct option changes the flag. Default leaves it as
			// the parameterless constructor set it.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// The element is created in the relation's host; a null relation throws before Create
			// runs.
			Create(relation.Host);
		}

		#endregion Constructors 

		#region Public methods (3) 

		/// <summary>Create a clone of this element.</summary>
		public override object Clone() {
			// The clone is created with this element's current Indirect setting.
			return Element.Clone(this, Indirect);
		}

		/// <summary>Flag required entries.</summary>
		/// <param name="entries">Entries.</param>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Both the subtype key and the array key are appended after the base required entries.
			entries.AddRange(new string[] { StringTable.Get(1512988249), StringTable.Get(1512987189) });
		}

		/// <summary>Determine PDF version compatibility for an entry.</summary>
		/// <param name="entry">Entry.</param>
		public override PDFVersion GetEntryVersion(string entry) {
			// The base class answer takes priority over the three local mappings below.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) {
				return version;
			}

			if (entry == StringTable.Get(1512978064)) return PDFVersion.PDF10;
			if (entry == StringTable.Get(1512988249)) return PDFVersion.PDF10;
			if (entry == StringTable.Get(1512987189)) return PDFVersion.PDF10;
			// Any key not matched above returns the base result, None.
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
				validation.Start(StringTable.Get(1512978064));
				// An absent type name passes silently. Only a present value other than the
				// expected string is reported.
				if ((object)EntryType is string type) {
					if (type != StringTable.Get(1512994552))
						validation.ReportIncorrectEntryValue(type);
				}
				validation.Start(StringTable.Get(1512988249));
				// A missing subtype and a wrong subtype are reported separately; the mismatch
				// check runs only on a non-null value.
				string subtype = EntryS;
				if (null == subtype) {
					validation.ReportMissingRequiredEntry();
				}
				if (subtype != null && subtype != StringTable.Get(1513009603))
					validation.ReportIncorrectEntryValue(subtype);
				validation.Start(StringTable.Get(1512987189));
				ArrayElement<RenditionElement> ae_R = EntryR;
				// The array is required, so its absence is reported and its items are skipped.
				if (ae_R is null) {
					validation.ReportMissingRequiredEntry();
				}
				if (ae_R is not null) {
					try {
						// mEntryR is the same object as ae_R, because the EntryR getter just
						// filled the cache. Setting its context lets item reads on the array use
						// this element's validation.
						mEntryR.ValidationContext = ValidationContext;
						int l_Count = ae_R.Count;
						for (int i = 0; i < l_Count; i++) {
							// The type pattern skips null items and anything that is not a
							// RenditionElement, so such items are neither validated nor reported
							// here.
							if (ae_R[i] is RenditionElement e_R) {
								e_R.Validate(validation);
							}
						}
					} finally {
						// The finally block clears the array's context even when an item's
						// validation throws.
						mEntryR.ValidationContext = null;
					}
				}
			} catch (Exception e) {
				// An exception stops the remaining checks for this element and is recorded rather
				// than propagated.
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion Public methods 

		#region Public properties (1) 

		/// <summary>R entry.</summary> 
		public ArrayElement<RenditionElement> EntryR {
			get {
				if (mEntryR is null)
					mEntryR = GetArrayElement<RenditionElement>(StringTable.Get(1512987189), false, false, false, ElementFactories.AutodetectFactory);
				return mEntryR;
			}
			set {
				mEntryR = SetArrayElement<RenditionElement>(StringTable.Get(1512987189), false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}

		#endregion Public properties 

		#region Internal methods (1) 

		/// <summary>Clear cached entries.</summary> 
		public override void ClearCache() {
			base.ClearCache();
			// Dropping the cached array makes the next EntryR read rebuild it from the dictionary.
			mEntryR = null;
		}

		#endregion Internal methods 
	}

}
