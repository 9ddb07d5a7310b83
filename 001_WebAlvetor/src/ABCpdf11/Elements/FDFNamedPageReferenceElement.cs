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
	/// The FDFNamedPageReference class represents an element in a PDF document.
	/// </summary>
	public class FDFNamedPageReferenceElement : Element
	{
		/// <summary>
		/// Default constructor for FDFNamedPageReferenceElement.
		/// </summary>
		public FDFNamedPageReferenceElement()
		{
		}

		/// <summary>
		/// Constructor for FDFNamedPageReferenceElement from an atom and host.
		/// </summary>
		/// <param name="atom">The underlying atom containing element data.</param>
		/// <param name="host">The host object that owns this element.</param>
		/// <exception cref="ArgumentException">Thrown when the atom cannot be assigned.</exception>
		public FDFNamedPageReferenceElement(Atom atom, IndirectObject host) : this()
		{
			// Construction fails unless the atom is a dictionary; see Assign.
			if (!this.Assign(atom, host))
			{
				throw new ArgumentException(LocalString.AtomNotAssignable);
			}
		}

		/// <summary>
		/// Constructor for FDFNamedPageReferenceElement from an indirect object.
		/// </summary>
		/// <param name="obj">The indirect PDF object containing element data.</param>
		/// <exception cref="ArgumentException">Thrown when the object cannot be converted to this element type.</exception>
		public FDFNamedPageReferenceElement(IndirectObject obj) : this()
		{
			if (!this.Assign(obj))
			{
				throw new ArgumentException(LocalString.ObjectNotAssignable);
			}
		}

		/// <summary>
		/// Constructor for FDFNamedPageReferenceElement from an existing element.
		/// </summary>
		/// <param name="relation">The existing element to create the new element from.</param>
		/// <param name="options">Creation options specifying how the element is created.</param>
		public FDFNamedPageReferenceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default leaves Indirect at its existing value; only the explicit options force it
			// one way or the other.
			if (options == CreationOptions.Indirect)
			{
				this.Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				this.Indirect = false;
			}
			// The new dictionary is created in the same host as relation. A null relation throws
			// before anything is created.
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
			// Only dictionary atoms are accepted. Base assignment can succeed and this still
			// returns false when the atom is of another kind.
			return base.Assign(atom, host) && base.Atom is DictAtom;
		}

		/// <summary>
		/// Creates a copy of this FDFNamedPageReferenceElement element.
		/// </summary>
		/// <returns>A cloned copy of this element.</returns>
		public override object Clone()
		{
			return Element.Clone<FDFNamedPageReferenceElement>(this, this.Indirect);
		}

		/// <summary>
		/// Gets list of required entries for FDFNamedPageReferenceElement element.
		/// </summary>
		/// <param name="entries">List to populate with required entry names.</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]
			{
				LocalString.KeyName
			});
		}

		/// <summary>
		/// Gets the PDF version for a specific entry in FDFNamedPageReferenceElement element.
		/// </summary>
		/// <param name="entry">The entry name to get version for.</param>
		/// <returns>The PDF version for the specified entry.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// An entry that the base class knows takes the base version. Only entries the base
			// leaves at the default are looked up here.
			PDFVersion entryVersion = base.GetEntryVersion(entry);
			if (entryVersion != default(PDFVersion))
			{
				return entryVersion;
			}
			// Name and F both need PDF 1.0. Any other entry keeps the default version, which marks
			// it as unknown to this element.
			if (entry == LocalString.KeyName || entry == LocalString.KeyF)
			{
				entryVersion = PDFVersion.PDF10;
			}
			return entryVersion;
		}

		/// <summary>
		/// Validates FDFNamedPageReferenceElement element against PDF specifications.
		/// </summary>
		/// <param name="validation">The validation context to use during validation.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start returns false nothing is checked, but the finally block still calls
				// Finish, so every Start(this) gets a matching Finish.
				if (validation.Start(this))
				{
					base.Validate(validation);
					// This is set after the base checks run. It is cleared in finally, so it never
					// outlives this call, even when a child throws.
					this.ValidationContext = validation;
					validation.Start(LocalString.KeyName);
					// Name is the only required entry. F is optional and is validated only when
					// present.
					if (this.EntryName == null)
					{
						validation.ReportMissingRequiredEntry();
					}
					validation.Start(LocalString.KeyF);
					FileSpecificationElement entryF = this.EntryF;
					if (entryF != null)
					{
						entryF.Validate(validation);
					}
				}
			}
			catch (Exception e)
			{
				// Exceptions from this element or its children are recorded against this element
				// rather than propagated.
				validation.ReportException(this, e);
			}
			finally
			{
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		public String EntryName
		{
			get
			{
				return this.GetString(LocalString.KeyName);
			}
			set
			{
				this.SetString(LocalString.KeyName, value);
			}
		}
		public FileSpecificationElement EntryF
		{
			get
			{
				// The file specification wrapper is cached on first read. ClearCache drops it so
				// the next read goes back to the dictionary.
				if (this.mEntryF == null)
				{
					this.mEntryF = base.GetElement<FileSpecificationElement>(LocalString.KeyF, false, ElementFactories.FileSpecificationFactory);
				}
				return this.mEntryF;
			}
			set
			{
				this.mEntryF = base.SetElement<FileSpecificationElement>(LocalString.KeyF, false, ElementFactories.FileSpecificationFactory, value);
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached wrapper forces EntryF to be rebuilt from the current dictionary
			// contents.
			this.mEntryF = null;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;
		private static class FactoryCache
		{
			public static Element.Factory CachedFactory;
		}
	}
}
