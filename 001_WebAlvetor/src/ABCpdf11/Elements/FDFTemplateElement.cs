using System;
using System.Collections.Generic;
using System.Diagnostics;
using Atom = WebAlvetor.ABCpdf11.Atoms.Atom;
using DictAtom = WebAlvetor.ABCpdf11.Atoms.DictAtom;
using Doc = WebAlvetor.ABCpdf11.Doc;
using IndirectObject = WebAlvetor.ABCpdf11.Objects.IndirectObject;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// The FDFTemplate class represents an element in a PDF document.
	/// </summary>
	public class FDFTemplateElement : Element
	{
		/// <summary>
		/// Default constructor for FDFTemplateElement.
		/// </summary>
		public FDFTemplateElement()
		{
		}

		/// <summary>
		/// Constructor for FDFTemplateElement from an atom and host.
		/// </summary>
		/// <param name="atom">The underlying atom containing element data.</param>
		/// <param name="host">The host object that owns this element.</param>
		/// <exception cref="ArgumentException">Thrown when the atom cannot be assigned.</exception>
		public FDFTemplateElement(Atom atom, IndirectObject host) : this()
		{
			if (!this.Assign(atom, host))
			{
				throw new ArgumentException(LocalString.AtomNotAssignable);
			}
		}

		/// <summary>
		/// Constructor for FDFTemplateElement from an indirect object.
		/// </summary>
		/// <param name="obj">The indirect PDF object containing element data.</param>
		/// <exception cref="ArgumentException">Thrown when the object cannot be converted to this element type.</exception>
		public FDFTemplateElement(IndirectObject obj) : this()
		{
			if (!this.Assign(obj))
			{
				throw new ArgumentException(LocalString.ObjectNotAssignable);
			}
		}

		/// <summary>
		/// Constructor for FDFTemplateElement from an existing element.
		/// </summary>
		/// <param name="relation">The existing element to create the new element from.</param>
		/// <param name="options">Creation options specifying how the element is created.</param>
		public FDFTemplateElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default leaves Indirect unchanged; Indirect and Direct force it.
			if (options == CreationOptions.Indirect)
			{
				this.Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				this.Indirect = false;
			}
			// The new dictionary lives in relation's host; a null relation throws.
			this.Create(relation.Host);
		}

		/// <summary>
		/// Assigns an atom and host to this element.
		/// </summary>
		/// <param name="atom">The atom to assign.</param>
		/// <param name="host">The host object.</param>
		/// <returns>True if assignment succeeds, false otherwise.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Only dictionary atoms are accepted. Base success with any other atom kind still
			// returns false.
			return base.Assign(atom, host) && base.Atom is DictAtom;
		}

		/// <summary>
		/// Creates a copy of this FDFTemplateElement element.
		/// </summary>
		/// <returns>A cloned copy of this element.</returns>
		public override object Clone()
		{
			return Element.Clone<FDFTemplateElement>(this, this.Indirect);
		}

		/// <summary>
		/// Gets list of required entries for FDFTemplateElement element.
		/// </summary>
		/// <param name="entries">List to populate with required entry names.</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]
			{
				LocalString.KeyTRef
			});
		}

		/// <summary>
		/// Gets the PDF version for a specific entry in FDFTemplateElement element.
		/// </summary>
		/// <param name="entry">The entry name to get version for.</param>
		/// <returns>The PDF version for the specified entry.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion entryVersion = base.GetEntryVersion(entry);
			if (entryVersion != default(PDFVersion))
			{
				return entryVersion;
			}
			// TRef, Fields and Rename need PDF 1.0. Other entries not known to the base return the
			// default version.
			if (entry == LocalString.KeyTRef || entry == LocalString.KeyFields || entry == LocalString.KeyRename)
			{
				entryVersion = PDFVersion.PDF10;
			}
			return entryVersion;
		}

		/// <summary>
		/// Validates FDFTemplateElement element against PDF specifications.
		/// </summary>
		/// <param name="validation">The validation context to use during validation.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// Finish in the finally block is paired with this Start whether or not it
				// succeeded.
				if (validation.Start(this))
				{
					base.Validate(validation);
					// Set after base checks and cleared in finally, so no context remains after an
					// exception.
					this.ValidationContext = validation;
					validation.Start(LocalString.KeyTRef);
					FDFNamedPageReferenceElement entryTRef = this.EntryTRef;
					// TRef is required. When it is absent the missing entry is reported and its
					// validation is skipped.
					if (entryTRef == null)
					{
						validation.ReportMissingRequiredEntry();
					}
					if (entryTRef != null)
					{
						entryTRef.Validate(validation);
					}
					validation.Start(LocalString.KeyFields);
					// Fields is optional. Its items are built through the field factory, so each
					// slot is validated as a field.
					ArrayElement<FieldElement> entryFields = this.EntryFields;
					if (entryFields != null)
					{
						int count = entryFields.Count;
						try
						{
							// The array wrapper carries this element's context only during the
							// item loop; the inner finally resets it.
							this.mEntryFields.ValidationContext = this.ValidationContext;
							for (int i = 0; i < count; i++)
							{
								FieldElement fieldElement = entryFields[i];
								// Null slots are skipped without a report.
								if (fieldElement != null)
								{
									fieldElement.Validate(validation);
								}
							}
						}
						finally
						{
							this.mEntryFields.ValidationContext = null;
						}
					}
					validation.Start(LocalString.KeyRename);
					// Reading the entry runs its getter inside the try, so a failure while reading
					// Rename is reported through ReportException.
					bool? entryRename = this.EntryRename;
				}
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		public FDFNamedPageReferenceElement EntryTRef
		{
			get
			{
				if (this.mEntryTRef == null)
				{
					this.mEntryTRef = base.GetElement<FDFNamedPageReferenceElement>(LocalString.KeyTRef, false, null);
				}
				return this.mEntryTRef;
			}
			set
			{
				this.mEntryTRef = base.SetElement<FDFNamedPageReferenceElement>(LocalString.KeyTRef, false, null, value);
			}
		}
		public ArrayElement<FieldElement> EntryFields
		{
			get
			{
				if (this.mEntryFields == null)
				{
					// The array is cached after the first read until ClearCache or the setter
					// replaces it.
					this.mEntryFields = base.GetArrayElement<FieldElement>(LocalString.KeyFields, true, false, false, ElementFactories.FieldElementFromAtom);
				}
				return this.mEntryFields;
			}
			set
			{
				this.mEntryFields = base.SetArrayElement<FieldElement>(LocalString.KeyFields, true, false, false, ElementFactories.FieldElementFromAtom, value);
			}
		}
		public bool? EntryRename
		{
			get
			{
				return this.GetBool(LocalString.KeyRename);
			}
			set
			{
				this.SetBool(LocalString.KeyRename, value);
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached TRef and Fields wrappers makes the next reads rebuild them from
			// the dictionary. Rename is not cached, so it needs no reset.
			this.mEntryTRef = null;
			this.mEntryFields = null;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FDFNamedPageReferenceElement mEntryTRef;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FieldElement> mEntryFields;
		private static class FactoryCache
		{
			public static Element.Factory CachedFactory;
		}
	}
}
