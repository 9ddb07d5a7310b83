using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operations;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// PDF collection schema entry
	/// </summary>
	public partial class CollectionFieldElement : Element
	{
		/// <summary>
		/// Default construction
		/// </summary>
		public CollectionFieldElement()
		{
		}
		/// <summary>
		/// Atom and host construction
		/// </summary>
		/// <param name="atom">Atom source</param>
		/// <param name="host">Owning pdf document</param>
		public CollectionFieldElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(WebAlvetor.ABCpdf11.Localize.Get("Elements.AtomConstructorArgument"));
		}
		/// <summary>
		/// PDF object construction
		/// </summary>
		/// <param name="obj">Object source</param>
		public CollectionFieldElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(WebAlvetor.ABCpdf11.Localize.Get("Elements.ObjectConstructorArgument"));
		}
		/// <summary>
		/// Construct entry for relation
		/// </summary>
		public CollectionFieldElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		/// <summary>
		/// Construct from Atom and host
		/// </summary>
		/// <param name="atom">Atom</param>
		/// <param name="host">Host</param>
		/// <returns>This element</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// A collection field is a dictionary. Any other atom kind makes Assign return false.
			return base.Assign(atom, host) && (Atom as DictAtom) != null;
		}
		/// <summary>
		/// Clone this element
		/// </summary>
		/// <returns>A clone of this Element</returns>
		public override object Clone()
		{
			return Clone<CollectionFieldElement>(this, Indirect);
		}
		/// <summary>
		/// Get list of required entries
		/// </summary>
		/// <param name="entries">Required entries</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Subtype and N are required. Validate reports each one that is absent.
			entries.AddRange(new string[]{"Subtype","N"});
		}
		/// <summary>
		/// Get entry version information
		/// </summary>
		/// <param name="entry">Entry name</param>
		/// <returns>Version</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None)
				return version;
			switch (entry)
			{
				case "Type": return PDFVersion.PDF10;
				case "Subtype": return PDFVersion.PDF10;
				case "N": return PDFVersion.PDF10;
				case "O": return PDFVersion.PDF10;
				case "V": return PDFVersion.PDF10;
				case "E": return PDFVersion.PDF10;
			}
			return version;
		}
		/// <summary>
		/// Validate this element
		/// </summary>
		/// <param name="validation">Validation</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("Type");
				string EntryTypeVal = EntryType;
				if (EntryTypeVal != "CollectionField" &&
					EntryTypeVal != null)
					validation.ReportIncorrectEntryValue(EntryTypeVal);
				validation.Start("Subtype");
				string EntrySubtypeVal = EntrySubtype;
				// A missing Subtype is reported once as missing. The value test below skips null,
				// so it is not reported twice.
				if (EntrySubtypeVal == null)
					validation.ReportMissingRequiredEntry();
				// Subtype must be one of the nine listed names. Any other name is reported as
				// incorrect.
				if (EntrySubtypeVal != "S" &&
					EntrySubtypeVal != "N" &&
					EntrySubtypeVal != "D" &&
					EntrySubtypeVal != "F" &&
					EntrySubtypeVal != "Desc" &&
					EntrySubtypeVal != "Size" &&
					EntrySubtypeVal != "ModDate" &&
					EntrySubtypeVal != "CreationDate" &&
					EntrySubtypeVal != "CompressedSize" &&
					EntrySubtypeVal != null)
					validation.ReportIncorrectEntryValue(EntrySubtypeVal);
				validation.Start("N");
				string EntryNVal = EntryN;
				if (EntryNVal == null)
					validation.ReportMissingRequiredEntry();
				validation.Start("O");
				// O, V and E are read but not checked further. A failure while reading them is
				// reported by the catch below.
				int? EntryOVal = EntryO;
				validation.Start("V");
				bool? EntryVVal = EntryV;
				validation.Start("E");
				bool? EntryEVal = EntryE;
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// Type value
		/// </summary>
		public string EntryType
		{
			get
			{
				return GetName("Type");
			}
			set
			{
				SetName("Type", value);
			}
		}
		/// <summary>
		/// Subtype value
		/// </summary>
		public string EntrySubtype
		{
			get
			{
				return GetName("Subtype");
			}
			set
			{
				SetName("Subtype", value);
			}
		}
		/// <summary>
		/// N value
		/// </summary>
		public string EntryN
		{
			get
			{
				return GetString("N");
			}
			set
			{
				SetString("N", value);
			}
		}
		/// <summary>
		/// O value
		/// </summary>
		public int? EntryO
		{
			get
			{
				return GetNum("O");
			}
			set
			{
				SetNum("O", value);
			}
		}
		/// <summary>
		/// V value
		/// </summary>
		public bool? EntryV
		{
			get
			{
				return GetBool("V");
			}
			set
			{
				SetBool("V", value);
			}
		}
		/// <summary>
		/// E value
		/// </summary>
		public bool? EntryE
		{
			get
			{
				return GetBool("E");
			}
			set
			{
				SetBool("E", value);
			}
		}
		/// <summary>
		/// Clear cached values
		/// </summary>
		public override void ClearCache()
		{
			// This type caches nothing beyond the base class.
			base.ClearCache();
		}
	}
}
