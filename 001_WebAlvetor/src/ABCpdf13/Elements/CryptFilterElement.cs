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
	/// Represents an PDF 'CF' dictionary entry.
	/// </summary>
	public class CryptFilterElement : Element
	{
		/// <summary>
		/// Creates a CryptFilterElement.
		/// <seealso cref = "Element.Element()"/>
		/// </summary>
		public CryptFilterElement()
		{
		}

		/// <summary>
		/// Creates a CryptFilterElement around an existing Atom, in the context of an IndirectObject.
		/// <seealso cref = "Element.Element(Atom,IndirectObject)"/>
		/// </summary>
		/// <param name = "atom">The Atom around which to create the Element.</param>
		/// <param name = "host">The IndirectObject host.</param>
		public CryptFilterElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("Invalid atom type.");
		}

		/// <summary>
		/// Creates a CryptFilterElement around an existing IndirectObject.
		/// <seealso cref = "Element.Element(IndirectObject)"/>
		/// </summary>
		/// <param name = "obj">The IndirectObject around which to create the Element.</param>
		public CryptFilterElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("Invalid object type.");
		}

		/// <summary>
		/// Creates a CryptFilterElement in the same context as another Element.
		/// <seealso cref = "Element.Element(Element,CreationOptions)"/>
		/// </summary>
		/// <param name = "relation">The Element in whose context to create this Element.</param>
		/// <param name = "options">Options for creating this Element.</param>
		public CryptFilterElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Initializes this Element around an Atom in the context of a IndirectObject.
		/// <seealso cref = "Element.Assign(Atom,IndirectObject)"/>
		/// </summary>
		/// <param name = "atom">An Atom around which to build this Element.</param>
		/// <param name = "host">The IndirectObject host.</param>
		/// <returns>True iff the assignment was successful.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) &&
			Atom is DictAtom;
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
				 case "CFM":
				 case "AuthEvent":
					version = PDFVersion.PDF10;
					break;

				 case "Length":
					version = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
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
						if (!(type == "CryptFilter") && type != null)
						{
							validation.ReportIncorrectEntryValue(type);
						}
					}
					validation.Start("CFM");
					{
						string cfm = EntryCFM;
						if (!(cfm == "None") && !(cfm == "V2") && !(cfm == "AESV2") && !(cfm == "AESV3") && cfm != null)
						{
							validation.ReportIncorrectEntryValue(cfm);
						}
					}
					validation.Start("AuthEvent");
					{
						string authEvent = EntryAuthEvent;
						if (!(authEvent == "DocOpen") && !(authEvent == "EFOpen") && authEvent != null)
						{
							validation.ReportIncorrectEntryValue(authEvent);
						}
					}
					{
						validation.Start("Length");
						int? length = EntryLength;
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
		/// Gets or sets the CFM entry of the Element.
		/// </summary>
		public string EntryCFM
		{
			get { return GetName("CFM"); }
			set { SetName("CFM", value); }
		}

		/// <summary>
		/// Gets or sets the AuthEvent entry of the Element.
		/// </summary>
		public string EntryAuthEvent
		{
			get { return GetName("AuthEvent"); }
			set { SetName("AuthEvent", value); }
		}

		/// <summary>
		/// Gets or sets the Length entry of the Element.
		/// </summary>
		public int? EntryLength
		{
			get { return GetNum("Length"); }
			set { SetNum("Length", value); }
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
