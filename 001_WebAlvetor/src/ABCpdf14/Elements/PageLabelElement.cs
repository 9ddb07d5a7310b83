using System;
using System.Text;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// <para>See PDF Reference for full details.</para>
	/// </summary>
	public class PageLabelElement : Element
	{
		/// <summary>
		/// Initializes an empty PageLabelElement.
		/// </summary>
		public PageLabelElement()
		{
		}
		/// <summary>
		/// Initializes a PageLabelElement based on an existing <see cref="Atom"/>.
		/// </summary>
		/// <param name="atom"><see cref="Atom"/> to assign.</param>
		/// <param name="host"><see cref="IndirectObject"/> that will contain this element.</param>
		public PageLabelElement(Atom atom, IndirectObject host) : this()
		{
			// The constructor throws if the base assignment fails or if the atom is not a
			// dictionary.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(StringTable.Get(1512992882));
			}
		}
		/// <summary>
		/// Initalizes a PageLabelElement based on an existing <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="obj"><see cref="IndirectObject"/> to assign.</param>
		public PageLabelElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(StringTable.Get(1512992830));
			}
		}
		/// <summary>
		/// <para>Public constructor.</para>
		/// <para>The new element's container is tied to that of its <i>relation</i>.</para>
		/// </summary>
		/// <param name="relation"><see cref="Element"/> that will contain this element.</param>
		/// <param name="options"><para>Whether the new object will be <see cref="CreationOptions.Indirect"/> or <see cref="CreationOptions.Direct"/>.</para>
		/// <para><see cref="CreationOptions.Default"/>: type based on the properties of the host's container.</para></param>
		public PageLabelElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default, and any option other than Indirect or Direct, leaves the Indirect setting
			// untouched.
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			Create(relation.Host);
		}
		/// <summary>
		/// <para>Assigns this <see cref="Element"/> to an existing <see cref="Atom"/> with a given parent.</para>
		/// <para>This is useful when using one of the constructors that does not initialize the element.</para>
		/// </summary>
		/// <param name="atom"><see cref="Atom"/> to use.</param>
		/// <param name="host"><see cref="IndirectObject"/> that will contain this element.</param>
		/// <returns></returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Only dictionary atoms are accepted. The base assignment runs before the type check.
			return base.Assign(atom, host) && (Atom is DictAtom);
		}
		/// <summary>
		/// <para>Makes a deep copy of the element.</para>
		/// <para>The copy will inherit the same indirect/direct options, but will have no <see cref="Atom"/> and no container.</para>
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			return Element.Clone<PageLabelElement>(this, Indirect);
		}
		/// <summary>
		/// Determines the minimum PDF version associated with this element.
		/// </summary>
		/// <param name="entry"><see cref="Entries"/> affecting the PDF version.</param>
		/// <returns></returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result;
			// A base result other than None takes precedence. The entries of this dictionary
			// never raise the version above PDF10.
			if ((result = base.GetEntryVersion(entry)) != PDFVersion.None)
			{
				return result;
			}
			// Each known entry maps to PDF10; an unknown entry keeps None.
			if (!(entry == StringTable.Get(1512978064)))
			{
				if (!(entry == StringTable.Get(1512988249)))
				{
					if (!(entry == StringTable.Get(1512964928)))
					{
						if (entry == StringTable.Get(1513019963))
						{
							result = PDFVersion.PDF10;
						}
					}
					else
					{
						result = PDFVersion.PDF10;
					}
				}
				else
				{
					result = PDFVersion.PDF10;
				}
			}
			else
			{
				result = PDFVersion.PDF10;
			}
			return result;
		}
		/// <summary>
		/// Recursively validates this element and all its children.
		/// </summary>
		/// <param name="validation"><see cref="Validation"/> to accumulate the results.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				this.ValidationContext = validation;
				validation.Start(StringTable.Get(1512978064));
				string entryType = this.EntryType;
				// A missing Type entry is allowed. A Type that is present but differs from the
				// single accepted name is reported.
				if (!(entryType == StringTable.Get(1513012493)) && entryType != null)
				{
					validation.ReportIncorrectEntryValue(entryType);
				}
				validation.Start(StringTable.Get(1512988249));
				string entryS = this.EntryS;
				// The style must be one of five accepted names or be absent. Any other name is
				// reported as incorrect.
				if (!(entryS == StringTable.Get(1512994389)) && !(entryS == StringTable.Get(1512987189)) && !(entryS == StringTable.Get(1513019952)) && !(entryS == StringTable.Get(1512987307)) && !(entryS == StringTable.Get(1513019912)) && entryS != null)
				{
					validation.ReportIncorrectEntryValue(entryS);
				}
				validation.Start(StringTable.Get(1512964928));
				// The prefix is read only so that read errors appear under this entry. Its text is
				// not checked.
				string entryP = this.EntryP;
				validation.Start(StringTable.Get(1513019963));
				// The start value is read but not range-checked here, so zero or a negative number
				// passes this validation.
				int? entrySt = this.EntrySt;
			}
			catch (Exception ex)
			{
				// An exception ends validation of the remaining entries and is recorded against
				// this element.
				validation.ReportException(this, ex);
			}
			finally
			{
				// This runs on every path, so Finish follows Start even when validation returned
				// early.
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// <para>The type of PDF object that this dictionary describes.ValuesA name.</para>
		/// </summary>
		public string EntryType
		{
			get
			{
				return this.GetName(StringTable.Get(1512978064));
			}
			set
			{
				this.SetName(StringTable.Get(1512978064), value);
			}
		}
		/// <summary>
		/// <para>The page labelling style.ValuesA name.Allowed ValuesValueDecimal Arabic numeralsUpper Case RomanUpper Case LetterLower Case RomanLower Case LetterNo PREFIXThe page labelling range has no style.</para>
		/// </summary>
		public string EntryS
		{
			get
			{
				return this.GetName(StringTable.Get(1512988249));
			}
			set
			{
				this.SetName(StringTable.Get(1512988249), value);
			}
		}
		/// <summary>
		/// <para>A text string to prefix each page label.ValuesA text string.</para>
		/// </summary>
		public string EntryP
		{
			get
			{
				return this.GetString(StringTable.Get(1512964928));
			}
			set
			{
				this.SetString(StringTable.Get(1512964928), value);
			}
		}
		/// <summary>
		/// <para>The start page value, the first page label in the range.ValuesA number greater or equal to 1.</para>
		/// </summary>
		public int? EntrySt
		{
			get
			{
				// The result is null when the entry is absent, and it is the stored number when
				// the entry is present.
				return this.GetNum(StringTable.Get(1513019963));
			}
			set
			{
				this.SetNum(StringTable.Get(1513019963), value);
			}
		}
		/// <summary>
		/// <para>Explicitly frees up all the memory used by the element's cache.</para>
		/// </summary>
		public override void ClearCache()
		{
			// There are no cached child elements in this class, so only the base cache is cleared.
			base.ClearCache();
		}
	}
}
