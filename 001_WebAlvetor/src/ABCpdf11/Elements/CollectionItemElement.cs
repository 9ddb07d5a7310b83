using System;

using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operations;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// PDF collection item entry
	/// </summary>
	public partial class CollectionItemElement : Element
	{
		/// <summary>
		/// Default construction
		/// </summary>
		public CollectionItemElement()
		{
            // Items default to indirect objects. The relation constructor can still override this
            // through CreationOptions.Direct.
            Indirect = true;
            // An item dictionary may hold entries of any name, so entries this type does not list
            // are accepted.
            AnyEntryOK = true;
		}
		/// <summary>
		/// Atom and host construction
		/// </summary>
		/// <param name="atom">Atom source</param>
		/// <param name="host">Owning pdf document</param>
		public CollectionItemElement(Atom atom, IndirectObject host)
			: this()
		{
			// This constructor chains to the defaults above before Assign, so a loaded item also
			// accepts any entry.
			if (!Assign(atom, host))
				throw new ArgumentException(WebAlvetor.ABCpdf11.Localize.Get("Elements.AtomConstructorArgument"));
		}
		/// <summary>
		/// PDF object construction
		/// </summary>
		/// <param name="obj">Object source</param>
		public CollectionItemElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(WebAlvetor.ABCpdf11.Localize.Get("Elements.ObjectConstructorArgument"));
		}
		/// <summary>
		/// Construct entry for relation
		/// </summary>
		public CollectionItemElement(Element relation, CreationOptions options = CreationOptions.Default)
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
			return base.Assign(atom, host) && (Atom as DictAtom) != null;
		}
		/// <summary>
		/// Clone this element
		/// </summary>
		/// <returns>A clone of this Element</returns>
		public override object Clone()
		{
			return Clone<CollectionItemElement>(this, Indirect);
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
				// Type is the only entry this type checks. It is optional, and only a present
				// value other than CollectionItem is reported.
				if (EntryTypeVal != "CollectionItem" &&
					EntryTypeVal != null)
					validation.ReportIncorrectEntryValue(EntryTypeVal);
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
		/// Clear cached values
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
