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
	/// The FDFPage class represents an element in a PDF document.
	/// </summary>
	public class FDFPageElement : Element
	{
		/// <summary>
		/// Default constructor for FDFPageElement.
		/// </summary>
		public FDFPageElement()
		{
		}

		/// <summary>
		/// Constructor for FDFPageElement from an atom and host.
		/// </summary>
		/// <param name="atom">The underlying atom containing element data.</param>
		/// <param name="host">The host object that owns this element.</param>
		/// <exception cref="ArgumentException">Thrown when the atom cannot be assigned.</exception>
		public FDFPageElement(Atom atom, IndirectObject host) : this()
		{
			if (!this.Assign(atom, host))
			{
				throw new ArgumentException(LocalString.AtomNotAssignable);
			}
		}

		/// <summary>
		/// Constructor for FDFPageElement from an indirect object.
		/// </summary>
		/// <param name="obj">The indirect PDF object containing element data.</param>
		/// <exception cref="ArgumentException">Thrown when the object cannot be converted to this element type.</exception>
		public FDFPageElement(IndirectObject obj) : this()
		{
			if (!this.Assign(obj))
			{
				throw new ArgumentException(LocalString.ObjectNotAssignable);
			}
		}

		/// <summary>
		/// Constructor for FDFPageElement from an existing element.
		/// </summary>
		/// <param name="relation">The existing element to create the new element from.</param>
		/// <param name="options">Creation options specifying how the element is created.</param>
		public FDFPageElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default keeps the current Indirect setting; only Indirect or Direct change it.
			if (options == CreationOptions.Indirect)
			{
				this.Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				this.Indirect = false;
			}
			// The dictionary is created in relation's host, so relation must not be null.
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
			// Only dictionary atoms are accepted. A successful base assignment of any other atom
			// kind still yields false.
			return base.Assign(atom, host) && base.Atom is DictAtom;
		}

		/// <summary>
		/// Creates a copy of this FDFPageElement element.
		/// </summary>
		/// <returns>A cloned copy of this element.</returns>
		public override object Clone()
		{
			return Element.Clone<FDFPageElement>(this, this.Indirect);
		}

		/// <summary>
		/// Gets list of required entries for FDFPageElement element.
		/// </summary>
		/// <param name="entries">List to populate with required entry names.</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]
			{
				LocalString.KeyTemplates
			});
		}

		/// <summary>
		/// Gets the PDF version for a specific entry in FDFPageElement element.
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
			// Templates and Info both need PDF 1.0. Other unknown entries return the default
			// version.
			if (entry == LocalString.KeyTemplates || entry == LocalString.KeyInfo)
			{
				entryVersion = PDFVersion.PDF10;
			}
			return entryVersion;
		}

		/// <summary>
		/// Validates FDFPageElement element against PDF specifications.
		/// </summary>
		/// <param name="validation">The validation context to use during validation.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// Finish in the finally block runs whether or not Start accepted this element.
				if (validation.Start(this))
				{
					base.Validate(validation);
					// The context is assigned after base validation and cleared in finally, so it
					// is null again after any exit path.
					this.ValidationContext = validation;
					validation.Start(LocalString.KeyTemplates);
					ArrayElement<FDFTemplateElement> entryTemplates = this.EntryTemplates;
					// Templates is required. A missing array is reported and the template loop is
					// skipped.
					if (entryTemplates == null)
					{
						validation.ReportMissingRequiredEntry();
					}
					if (entryTemplates != null)
					{
						int count = entryTemplates.Count;
						try
						{
							// The array wrapper shares this element's context only while its items
							// are validated. The inner finally resets it even if an item throws.
							this.mEntryTemplates.ValidationContext = this.ValidationContext;
							for (int i = 0; i < count; i++)
							{
								FDFTemplateElement fdftemplateElement = entryTemplates[i];
								// Null slots in the array are skipped rather than reported here.
								if (fdftemplateElement != null)
								{
									fdftemplateElement.Validate(validation);
								}
							}
						}
						finally
						{
							this.mEntryTemplates.ValidationContext = null;
						}
					}
					validation.Start(LocalString.KeyInfo);
					// Info is typed only as a generic element, so only the generic checks apply to
					// it.
					Element entryInfo = this.EntryInfo;
					if (entryInfo != null)
					{
						entryInfo.Validate(validation);
					}
				}
			}
			catch (Exception e)
			{
				// Any exception is recorded against this page element and validation continues
				// with the caller.
				validation.ReportException(this, e);
			}
			finally
			{
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		public ArrayElement<FDFTemplateElement> EntryTemplates
		{
			get
			{
				if (this.mEntryTemplates == null)
				{
					this.mEntryTemplates = base.GetArrayElement<FDFTemplateElement>(LocalString.KeyTemplates, false, false, false, null);
				}
				return this.mEntryTemplates;
			}
			set
			{
				this.mEntryTemplates = base.SetArrayElement<FDFTemplateElement>(LocalString.KeyTemplates, false, false, false, null, value);
			}
		}
		public Element EntryInfo
		{
			get
			{
				if (this.mEntryInfo == null)
				{
					this.mEntryInfo = base.GetElement<Element>(LocalString.KeyInfo, false, null);
				}
				return this.mEntryInfo;
			}
			set
			{
				this.mEntryInfo = base.SetElement<Element>(LocalString.KeyInfo, false, null, value);
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
			// Both cached wrappers are dropped so the next property read rebuilds them from the
			// dictionary.
			this.mEntryTemplates = null;
			this.mEntryInfo = null;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FDFTemplateElement> mEntryTemplates;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryInfo;
	}
}
