using System;
#if WPF
using System.Windows;
#else
#if !NO_DRAWING_OR_IMAGING_OBJECT_MODEL
#endif
#endif
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Represents a Crypt Element.
	/// </summary>
	public class CryptParametersElement : ParameterElement
	{
		/// <summary>
		/// Creates a CryptParametersElement.
		/// <seealso cref = "Element.Element()"/>
		/// </summary>
		public CryptParametersElement()
		{
		}

		/// <summary>
		/// Creates a CryptParametersElement around an existing Atom, in the context of an IndirectObject.
		/// <seealso cref = "Element.Element(Atom,IndirectObject)"/>
		/// </summary>
		/// <param name = "atom">The Atom around which to create the Element.</param>
		/// <param name = "host">The IndirectObject host.</param>
		public CryptParametersElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("Invalid atom type.");
		}

		/// <summary>
		/// Creates a CryptParametersElement around an existing IndirectObject.
		/// <seealso cref = "Element.Element(IndirectObject)"/>
		/// </summary>
		/// <param name = "obj">The IndirectObject around which to create the Element.</param>
		public CryptParametersElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("Invalid object type.");
		}

		/// <summary>
		/// Creates a CryptParametersElement in the same context as another Element.
		/// <seealso cref = "Element.Element(Element,CreationOptions)"/>
		/// </summary>
		/// <param name = "relation">The Element in whose context to create this Element.</param>
		/// <param name = "options">Options for creating this Element.</param>
		public CryptParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Returns a copy of this Element. The returned Element must be cast to an Element before use. The new Element will be indirect.
		/// <seealso cref = "Element.Clone()"/>
		/// </summary>
		/// <return>A deep copy of the Element.</return>
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		/// <summary>
		/// Gets the PDF version number in which a Element Entry is first defined.
		/// <seealso cref = "Element.GetEntryVersion(string)"/>
		/// </summary>
		/// <param name = "entry">The Entry name.</param>
		/// <return>A version constant.</return>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version == PDFVersion.None)
			{
				switch (entry)
				{
				 case "Type":
				 case "Name":
					version = PDFVersion.PDF10;
					break;
				}
			}
			return version;
		}

		/// <summary>
		/// Queries the Element and all Atoms and Elements that host it to see if they are consistent with the standard that they claim to conform to.
		/// <seealso cref = "Element.Validate(Validation)"/>
		/// </summary>
		/// <param name = "validation">A Validation object to receive the results.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (validation.Start(this))
				{
					base.Validate(validation);
					ValidationContext = validation;
					validation.Start("Type");
					{
						string type = EntryType;
						if (!(type == "CryptParams") && type != null)
						{
							validation.ReportIncorrectEntryValue(type);
						}
					}
					validation.Start("Name");
					{
						string name = EntryName;
					}
				}
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Gets or sets the Type entry of the Element.
		/// </summary>
		public string EntryType
		{
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}

		/// <summary>
		/// Gets or sets the Name entry of the Element.
		/// </summary>
		public string EntryName
		{
			get { return GetName("Name"); }
			set { SetName("Name", value); }
		}

		/// <summary>
		/// Frees the cache from this Element only.
		/// <seealso cref = "Element.ClearCache()"/>
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
