using System;
using System.Collections.Generic;
#if WPF
using System.Windows;
#else
#if !NO_DRAWING_OR_IMAGING_OBJECT_MODEL
#endif
#endif
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Represents an PDF cue point dictionary.
	/// </summary>
	public class CuePointElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ActionElement mEntryA;

		/// <summary>
		/// Creates a CuePointElement.
		/// <seealso cref = "Element.Element()"/>
		/// </summary>
		public CuePointElement()
		{
		}

		/// <summary>
		/// Creates a CuePointElement around an existing Atom, in the context of an IndirectObject.
		/// <seealso cref = "Element.Element(Atom,IndirectObject)"/>
		/// </summary>
		/// <param name = "atom">The Atom around which to create the Element.</param>
		/// <param name = "host">The IndirectObject host.</param>
		public CuePointElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("Invalid atom type.");
		}

		/// <summary>
		/// Creates a CuePointElement around an existing IndirectObject.
		/// <seealso cref = "Element.Element(IndirectObject)"/>
		/// </summary>
		/// <param name = "obj">The IndirectObject around which to create the Element.</param>
		public CuePointElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("Invalid object type.");
		}

		/// <summary>
		/// Creates a CuePointElement in the same context as another Element.
		/// <seealso cref = "Element.Element(Element,CreationOptions)"/>
		/// </summary>
		/// <param name = "relation">The Element in whose context to create this Element.</param>
		/// <param name = "options">Options for creating this Element.</param>
		public CuePointElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
		/// The entries that are defined by the PDF spec for this Element.
		/// <seealso cref = "Element.GetRequiredEntries(List<string>)"/>
		/// </summary>
		/// <param name = "entries">The list of standard entries.</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string []
			{
			"Name",
			"T",
			"A"
			});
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
				 case "Subtype":
				 case "Name":
				 case "T":
				 case "A":
					version = PDFVersion.PDF17Extension3;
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
						if (!(type == "CuePoint") && type != null)
						{
							validation.ReportIncorrectEntryValue(type);
						}
					}
					validation.Start("Subtype");
					{
						string subtype = EntrySubtype;
						if (!(subtype == "Navigation") && !(subtype == "Event") && subtype != null)
						{
							validation.ReportIncorrectEntryValue(subtype);
						}
					}
					validation.Start("Name");
					{
						string s = EntryName;
						if (s == null)
						{
							validation.ReportMissingRequiredEntry();
						}
					}
					validation.Start("T");
					{
						double? t = EntryTime;
						if (!t.HasValue)
						{
							validation.ReportMissingRequiredEntry();
						}
					}
					validation.Start("A");
					{
						ActionElement a = EntryA;
						if (a == null)
						{
							validation.ReportMissingRequiredEntry();
						}
						if (a != null)
						{
							a.Validate(validation);
						}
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
		/// Gets or sets the Subtype entry of the Element.
		/// </summary>
		public string EntrySubtype
		{
			get { return GetName("Subtype"); }
			set { SetName("Subtype", value); }
		}

		/// <summary>
		/// Gets or sets the Name entry of the Element.
		/// </summary>
		public string EntryName
		{
			get { return GetString("Name"); }
			set { SetString("Name", value); }
		}

		/// <summary>
		/// Gets or sets the Time entry of the Element.
		/// </summary>
		public double? EntryTime
		{
			get { return GetReal("T"); }
			set { SetReal("T", value); }
		}

		/// <summary>
		/// Gets or sets the A entry of the Element.
		/// </summary>
		public ActionElement EntryA
		{
			get
			{
				if (mEntryA == null) {
					mEntryA = GetElement<ActionElement>("A", false, ElementFactories.AutodetectFactory);
				}
				return mEntryA;
			}
			set {
				mEntryA = SetElement<ActionElement>("A", false, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>
		/// Frees the cache from this Element only.
		/// <seealso cref = "Element.ClearCache()"/>
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryA = null;
		}
	}
}
