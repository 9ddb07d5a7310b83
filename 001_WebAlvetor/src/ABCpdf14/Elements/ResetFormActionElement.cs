using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using em = WebAlvetor.ABCpdf14.Elements.EntryNames;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// A reset-form action element.
	/// </summary>
	public class ResetFormActionElement : ActionElement
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FieldElement> mEntryFields;

		/// <summary>
		/// Constructs a new instance of the class.
		/// </summary>
		public ResetFormActionElement() : base() {}
		/// <summary>
		/// Constructs a new instance of the class.
		/// </summary>
		/// <param name="atom">The atom to initialize with.</param>
		/// <param name="host">The host object from which the atom is drawn.</param>
		/// <exception cref = "ArgumentException">Throws if the atom is not compatible with this object type.</exception>
		/// <exception cref = "IndirectObjectHostNotFoundException">Throws if the atom is an IndirectAtom not owned by the host or the host cannot be resolved.</exception>
		/// <exception cref = "IndirectObjectZombieException">Throws if the atom is an IndirectAtom targeting a zombie object.</exception>
		public ResetFormActionElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am._("InvalidAtom")); }
		/// <summary>
		/// Constructs a new instance of the class.
		/// </summary>
		/// <param name="obj">The indirect object to initialize with.</param>
		/// <exception cref = "ArgumentException">Throws if the atom is not compatible with this object type.</exception>
		public ResetFormActionElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am._("InvalidAtom")); }
		/// <summary>
		/// Manually constructs a new instance of the class.
		/// <para>Construction logic is conditional on options provided.</para>
		/// </summary>
		/// <param name="relation">An element to which this element is related.</param>
		/// <param name="options">Creation options.</param>
		/// <seealso cref="CreationOptions"/>
		public ResetFormActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Clones the element, with all its properties.
		/// </summary>
		/// <returns>A cloned copy of this element.</returns>
		public override object Clone() { return Element.Clone(this, Indirect); }

    internal override void GetRequiredEntries(List<string> entries)
    {
      base.GetRequiredEntries(entries);
      // S is added to the base list so a saved reset-form action without it is flagged.
      entries.AddRange(new[] {em.S});
    }

		/// <summary>
		/// Returns which version of PDF an entry was introduced.
		/// </summary>
    /// <param name="entry">Entry name.</param>
    /// <returns>Returns <see cref="PDFVersion"/>.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Entries known to the base class keep the base version; only names it leaves
			// Unspecified are resolved here.
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;
			if (entry == "S") return PDFVersion.PDF10;
			if (entry == "Fields") return PDFVersion.PDF10;
			if (entry == "Flags") return PDFVersion.PDF10;
			return version;
		}

		/// <summary>
		/// Checks all properties of this element - used internally when saving.
		/// </summary>
    /// <param name="validation">A validation context.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// A false Start means this element is not checked again, so the finally block
				// still runs Finish but no entries are reported twice.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("S");
				var entryS = EntryS;
				// S is the only required entry here; a missing value is reported as missing, any
				// other name than ResetForm as incorrect.
				if (entryS == null) validation.ReportMissingRequiredEntry();
				else if (entryS != "ResetForm") validation.ReportIncorrectEntryValue(entryS);
				validation.Start("Fields");
				var entryFields = EntryFields;
				if (entryFields != null) {
					int numFields = entryFields.Count;
					try
					{
						// The array shares this element's validation context only while its items
						// are checked; the finally block clears it again even if an item throws.
						mEntryFields.ValidationContext = ValidationContext;
            // ReSharper disable once ForCanBeConvertedToForeach
            for (int i = 0; i < numFields; i++)
						{
							var field = entryFields[i];
							// Null items are skipped rather than reported, so an array with
							// unresolved entries still validates the rest.
							if (field != null) field.Validate(validation);
						}
					}
					finally
					{
						mEntryFields.ValidationContext = null;
					}
				}
				validation.Start("Flags");
				// Flags is read so a malformed value throws inside the try and is reported as an
				// exception; no range of flag values is checked.
				var entryFlags = EntryFlags;
			}
			catch(Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				// Clearing the context in finally keeps a later read outside validation from
				// reporting against a finished pass.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// The EntryFields array identifies the fields to be reset or excluded from resetting.
		/// </summary>
		public ArrayElement<FieldElement> EntryFields 
		{
			get 
			{
				// The array is built once and cached; ClearCache drops it so the next read
				// rebuilds it from the underlying atom.
				if (mEntryFields == null) mEntryFields = GetArrayElement<FieldElement>(em.Fields, true, false, false, ElementFactories.FieldElementFromAtom);
				return mEntryFields;
			}
			set
			{
				// The setter replaces the cache with whatever SetArrayElement returns, so a
				// cleared entry leaves the cache matching the atom.
				mEntryFields = SetArrayElement(em.Fields, true, false, false, ElementFactories.FieldElementFromAtom, value);
			}
		}

		/// <summary>
		/// The EntryFlags entry provides a setting to include and exclude fields.
		/// </summary>
		public int? EntryFlags 
		{
			get 
			{
				return GetNum(em.Flags);
			}
			set
			{
				SetNum(em.Flags, value);
			}
		}

		/// <summary>
		/// Clears any cached content.
    /// <para>Elements cache objects internally to help with performance, for example an element that needs a font object will hold onto it so that other elements can reuse it.</para>
    /// <para>Calling this method clears the cache and forces elements to regenerate on demand.</para>
    /// <para>Elements that had identical underlying content will continue to share a new instance created on demand.</para>
    /// <para>Element <c>Count</c> is unaffected, <see cref="Doc.ObjectSoup"/> is unchanged.</para>
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryFields = null;
		}
	}
}
