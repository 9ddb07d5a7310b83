/*
 * Models a screen annotation as an indirect-by-default annotation dictionary. It exposes a string
 * entry and three child elements: appearance characteristics, an action and additional actions.
 * These are cached lazily and released by ClearCache. Validate runs the base annotation checks
 * first. It then requires the subtype key to hold one fixed value, reads the string entry, and
 * delegates to each child that is present, in that order. GetEntryVersion answers PDF10, PDF11 or
 * PDF12 per key whenever the base class returns None.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>Screen annotation dictionary.</summary>
	public class ScreenAnnotationElement : AnnotationElement {
		#region Private fields (3) 

		/*[Cached]*/
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AppearanceCharacteristicsElement mEntryMK;
		/*[Cached]*/
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryA;
		/*[Cached]*/
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AnnotationAdditionalActionsElement mEntryAA;

		#endregion Private fields 

		#region Constructors (4) 

		/// <summary>Construct empty element.</summary>
		public ScreenAnnotationElement()
			: base() {
			// Screen annotations start out indirect. The relation constructor keeps this unless
			// Direct is passed explicitly.
			Indirect = true;
		}

		/// <summary>Construct element using atom and host.</summary>
		/// <param name="atom">Atom.</param>
		/// <param name="host">Host.</param>
		public ScreenAnnotationElement(Atom atom, IndirectObject host)
			: this() {
			// A failed Assign throws, so no instance exists that is unbound from its atom.
			if (!Assign(atom, host))
				throw new ArgumentException(StringTable.Get(1512992882));
		}

		/// <summary>Construct element using indirect object.</summary>
		/// <param name="obj">Indirect object.</param>
		public ScreenAnnotationElement(IndirectObject obj)
			: this() {
			// The indirect-object overload likewise throws when the object cannot be assigned.
			if (!Assign(obj))
				throw new ArgumentException(StringTable.Get(1512992830));
		}

		/// <summary>Construct element in the same document as a related element.</summary>
		/// <param name="relation">Related element.</param>
		/// <param name="options">Creation options.</param>
		public ScreenAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			// The two checks are independent, but an enum value can match at most one of them.
			// Default matches neither.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// The relation supplies the host, which places the new annotation in the same
			// document; the relation must not be null.
			Create(relation.Host);
		}

		#endregion Constructors 

		#region Public methods (3) 

		/// <summary>Create a clone of this element.</summary>
		public override object Clone() {
			// Passing Indirect means a clone of an indirect annotation is itself created indirect.
			return Element.Clone(this, Indirect);
		}

		/// <summary>Flag required entries.</summary>
		/// <param name="entries">Entries.</param>
		internal override void GetRequiredEntries(List<string> entries) {
			// The base required keys come first, and then the subtype key is appended, so this
			// list extends the annotation rules rather than replacing them.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { StringTable.Get(1512964490) });
		}

		/// <summary>Determine PDF version compatibility for an entry.</summary>
		/// <param name="entry">Entry.</param>
		public override PDFVersion GetEntryVersion(string entry) {
			// A non-None answer from the base class is returned unchanged, so inherited keys keep
			// their base versions.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) {
				return version;
			}

			if (entry == StringTable.Get(1512964490)) return PDFVersion.PDF10;
			if (entry == StringTable.Get(1512991442)) return PDFVersion.PDF10;
			if (entry == StringTable.Get(1513020779)) return PDFVersion.PDF10;
			// The action entry maps to PDF11 and the additional-actions entry to PDF12; the other
			// three keys map to PDF10.
			if (entry == StringTable.Get(1512987307)) return PDFVersion.PDF11;
			if (entry == StringTable.Get(1512990803)) return PDFVersion.PDF12;
			return version;
		}

		/// <summary>Validate an element.</summary>
		/// <param name="validation">Validation.</param>
		public override void Validate(Validation validation) {
			try {
				// Returning early still passes through the finally block, so Finish always pairs
				// with Start.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(StringTable.Get(1512964490));
				// A missing subtype and a wrong subtype are reported separately. A missing value
				// triggers only the first report, because the second check needs a non-null value.
				string subtype = EntrySubtype;
				if (null == subtype) {
					validation.ReportMissingRequiredEntry();
				}
				if (subtype != null && subtype != StringTable.Get(1512994715))
					validation.ReportIncorrectEntryValue(subtype);
				validation.Start(StringTable.Get(1512991442));
				// The value is discarded. The read exists so that a failure while fetching the
				// entry lands in the catch block and gets reported.
				_ = EntryT;
				validation.Start(StringTable.Get(1513020779));
				// All three child entries are optional: a null one is skipped, and a present one
				// validates itself with the same Validation.
				EntryMK?.Validate(validation);
				validation.Start(StringTable.Get(1512987307));
				EntryA?.Validate(validation);
				validation.Start(StringTable.Get(1512990803));
				EntryAA?.Validate(validation);
			} catch (Exception e) {
				// Any exception ends the remaining entry checks for this annotation and is
				// recorded instead of being rethrown.
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion Public methods 

		#region Public properties (4) 

		/// <summary>T entry.</summary>
		public string EntryT {
			// This entry is read as a string, not as a name, and it is not cached.
			get { return GetString(StringTable.Get(1512991442)); }
			set { SetString(StringTable.Get(1512991442), value); }
		}

		/// <summary>MK entry.</summary>
		public AppearanceCharacteristicsElement EntryMK {
			get {
				if (mEntryMK is null)
					mEntryMK = GetElement<AppearanceCharacteristicsElement>(StringTable.Get(1513020779), false, null);
				return mEntryMK;
			}
			set {
				mEntryMK = SetElement<AppearanceCharacteristicsElement>(StringTable.Get(1513020779), false, null, value);
			}
		}

		/// <summary>A entry.</summary>
		public ActionElement EntryA {
			get {
				if (mEntryA is null)
					mEntryA = GetElement<ActionElement>(StringTable.Get(1512987307), false, ElementFactories.AutodetectFactory);
				return mEntryA;
			}
			set {
				mEntryA = SetElement<ActionElement>(StringTable.Get(1512987307), false, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>AA entry.</summary>
		public AnnotationAdditionalActionsElement EntryAA {
			get {
				if (mEntryAA is null)
					mEntryAA = GetElement<AnnotationAdditionalActionsElement>(StringTable.Get(1512990803), false, null);
				// A null lookup is not cached, so an absent AA entry is looked up again on each
				// read.
				return mEntryAA;
			}
			set {
				mEntryAA = SetElement<AnnotationAdditionalActionsElement>(StringTable.Get(1512990803), false, null, value);
			}
		}

		#endregion Public properties 

		#region Internal methods (1) 

		/// <summary>Clear cached entries.</summary>
		public override void ClearCache() {
			base.ClearCache();
			// Nulling all three fields makes the next property reads re-fetch from the dictionary.
			mEntryMK = null;
			mEntryA = null;
			mEntryAA = null;
		}

		#endregion Internal methods 
	}

}
