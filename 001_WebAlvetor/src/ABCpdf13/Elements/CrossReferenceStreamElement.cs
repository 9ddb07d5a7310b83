using System;
using System.Collections.Generic;
#if WPF
using System.Windows;
#else
#if !NO_DRAWING_OR_IMAGING_OBJECT_MODEL
using System.Drawing;
#endif
#endif
using System.IO;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// Represents a PDF cross-reference stream element.
	/// <seealso cref = "StreamElement"/>
	/// </summary>
	public class CrossReferenceStreamElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<int> mEntryIndex;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<int> mEntryW;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected CatalogElement mEntryRoot;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected EncryptionElement mEntryEncrypt;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected DocumentInformationElement mEntryInfo;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<string> mEntryID;

		/// <summary>
		/// Creates a CrossReferenceStreamElement.
		/// <seealso cref = "Element.Element()"/>
		/// </summary>
		public CrossReferenceStreamElement()
		{
			Indirect = true;
		}

		/// <summary>
		/// Creates a CrossReferenceStreamElement around an existing Atom, in the context of an IndirectObject.
		/// <seealso cref = "Element.Element(Atom,IndirectObject)"/>
		/// </summary>
		/// <param name = "atom">The Atom around which to create the Element.</param>
		/// <param name = "host">The IndirectObject host.</param>
		public CrossReferenceStreamElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("Invalid atom type.");
		}

		/// <summary>
		/// Creates a CrossReferenceStreamElement around an existing IndirectObject.
		/// <seealso cref = "Element.Element(IndirectObject)"/>
		/// </summary>
		/// <param name = "obj">The IndirectObject around which to create the Element.</param>
		public CrossReferenceStreamElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("Invalid object type.");
		}

		/// <summary>
		/// Creates a CrossReferenceStreamElement in the same context as another Element.
		/// <seealso cref = "Element.Element(Element,CreationOptions)"/>
		/// </summary>
		/// <param name = "relation">The Element in whose context to create this Element.</param>
		/// <param name = "options">Options for creating this Element.</param>
		public CrossReferenceStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Initializes a new instance of a CrossReferenceStreamElement in the context of an IndirectObject.
		/// <seealso cref = "Element.Create(IndirectObject)"/>
		/// </summary>
		/// <param name = "host">The IndirectObject in whose context to create a CrossReferenceStreamElement.</param>
		protected override void Create(IndirectObject host)
		{
			Assign(new StreamObject(host.Soup));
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
			"Type",
			"Size",
			"Prev",
			"W",
			"Root",
			"Encrypt",
			"ID"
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
				StreamElement stream = StreamElement;
				if (stream != null)
				{
					version = stream.GetEntryVersion(entry);
					if (version != PDFVersion.None)
						return version;
				}
				switch (entry)
				{
				 case "Type":
				 case "Size":
				 case "Prev":
				 case "Root":
				 case "Info":
				 case "W":
					version = PDFVersion.PDF10;
					break;

				 case "Encrypt":
				 case "ID":
					version = PDFVersion.PDF11;
					break;

				 case "Index":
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
					StreamElement stream = StreamElement;
					if (stream != null)
					{
						stream.Validate(validation);
					}
					if (stream == null)
					{
						validation.ReportMissingRequiredEntry();
					}
					validation.Start("Type");
					{
						string type = EntryType;
						if (type == null)
						{
							validation.ReportMissingRequiredEntry();
						}
						if (!(type == "XRef") && type != null)
						{
							validation.ReportIncorrectEntryValue(type);
						}
					}
					validation.Start("Size");
					{
						int? size = EntrySize;
						if (!size.HasValue)
						{
							validation.ReportMissingRequiredEntry();
						}
						if (size <= 0)
						{
							validation.ReportIncorrectEntryValue(size.ToString());
						}
						if (GetEntryHasReferences("Size"))
						{
							validation.ReportIncorrectEntryValue(size.ToString());
						}
					}
					validation.Start("Index");
					{
						IList<int> index = EntryIndex;
						if (GetEntryHasReferences("Index"))
						{
							validation.ReportIncorrectEntryValue(index.ToString());
						}
						if (index != null)
						{
							int count = index.Count;
							if (count % 2 != 0)
							{
								validation.ReportIncorrectNumberOfEntries(count + 1, count--);
							}
							try
							{
								mEntryIndex.ValidationContext = ValidationContext;
								int last = -1;
								for (int i = 0; i < count; i += 2)
								{
									int a = index[i];
									int b = index[i + 1];
									if (a < 0 || b < 0 || last >= a)
									{
										validation.ReportIncorrectEntryValue(index.ToString());
										break;
									}
									if (b > 0)
										last = a + b - 1;
								}
							}
							finally
							{
								mEntryIndex.ValidationContext = null;
							}
						}
					}
					validation.Start("Prev");
					int? prev = EntryPrev;
					if (GetEntryHasReferences("Prev"))
					{
						validation.ReportIncorrectEntryValue(prev.ToString());
					}
					validation.Start("W");
					IList<int> w = EntryW;
					if (w == null)
					{
						validation.ReportMissingRequiredEntry();
					}
					if (w != null)
					{
						int count = w.Count;
						try
						{
							mEntryW.ValidationContext = ValidationContext;
							for (int i = 0; i < count; i++)
							{
								int n = w[i];
								if (n < 0)
								{
									validation.ReportIncorrectEntryValue(n.ToString());
									break;
								}
							}
						}
						finally
						{
							mEntryW.ValidationContext = null;
						}
					}
					{
						validation.Start("Root");
						CatalogElement root = EntryRoot;
						if (root == null) {
							validation.ReportMissingRequiredEntry();
						}
						if (root != null) {
							if (root.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
							root.Validate(validation);
						}
					}
					validation.Start("Encrypt");
					EncryptionElement encrypt = EntryEncrypt;
					if (encrypt != null)
					{
						encrypt.Validate(validation);
					}
					validation.Start("Info");
					{
						DocumentInformationElement info = EntryInfo;
						if (info != null)
						{
							if (info.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
							info.Validate(validation);
						}
					}
					validation.Start("ID");
					{
						IList<string> id = EntryID;
						if (id != null)
						{
							int count = id.Count;
							if (count != 2)
							{
								validation.ReportIncorrectNumberOfEntries(2, count);
							}
							try
							{
								mEntryID.ValidationContext = ValidationContext;
								for (int i = 0; i < count; i++)
								{
									string v = id[i];
								}
							}
							finally
							{
								mEntryID.ValidationContext = null;
							}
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
		/// Gets the stream element associated with this Element.
		/// </summary>
		public StreamElement StreamElement
		{
			get { return GetStreamElement(); }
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
		/// Gets or sets the Size entry of the Element.
		/// </summary>
		public int? EntrySize
		{
			get { return GetNum("Size"); }
			set { SetNum("Size", value); }
		}

		/// <summary>
		/// Gets or sets the Index entry of the Element.
		/// </summary>
		public IList<int> EntryIndex
		{
			get
			{
				if (mEntryIndex == null)
				{
					mEntryIndex = GetAtomicArrayElement<int>("Index", false, AtomicTypes.Numbers);
				}
				return mEntryIndex;
			}
			set
			{
				mEntryIndex = SetAtomicArrayElement("Index", AtomicTypes.Numbers, mEntryIndex, value);
			}
		}

		/// <summary>
		/// Gets or sets the Prev entry of the Element.
		/// </summary>
		public int? EntryPrev
		{
			get { return GetNum("Prev"); }
			set { SetNum("Prev", value); }
		}

		/// <summary>
		/// Gets or sets the W entry of the Element.
		/// </summary>
		public IList<int> EntryW
		{
			get
			{
				if (mEntryW == null)
				{
					mEntryW = GetAtomicArrayElement<int>("W", false, AtomicTypes.Numbers);
				}
				return mEntryW;
			}
			set
			{
				mEntryW = SetAtomicArrayElement("W", AtomicTypes.Numbers, mEntryW, value);
			}
		}

		/// <summary>
		/// Gets or sets the Root entry of the Element.
		/// </summary>
		public CatalogElement EntryRoot
		{
			get
			{
				if (mEntryRoot == null) {
					mEntryRoot = GetElement<CatalogElement>("Root", true, null);
				}
				return mEntryRoot;
			}
			set {
				mEntryRoot = SetElement<CatalogElement>("Root", true, null, value);
			}
		}

		/// <summary>
		/// Gets or sets the Encrypt entry of the Element.
		/// </summary>
		public EncryptionElement EntryEncrypt
		{
			get
			{
				if (mEntryEncrypt == null) {
					mEntryEncrypt = GetElement<EncryptionElement>("Encrypt", false, ElementFactories.EncryptionElementFromAtom);
				}
				return mEntryEncrypt;
			}
			set {
				mEntryEncrypt = SetElement<EncryptionElement>("Encrypt", false, ElementFactories.EncryptionElementFromAtom, value);
			}
		}

		/// <summary>
		/// Gets or sets the Info entry of the Element.
		/// </summary>
		public DocumentInformationElement EntryInfo
		{
			get
			{
				if (mEntryInfo == null) {
					mEntryInfo = GetElement<DocumentInformationElement>("Info", true, null);
				}
				return mEntryInfo;
			}
			set {
				mEntryInfo = SetElement<DocumentInformationElement>("Info", true, null, value);
			}
		}

		/// <summary>
		/// Gets or sets the ID entry of the Element.
		/// </summary>
		public IList<string> EntryID
		{
			get
			{
				if (mEntryID == null)
				{
					mEntryID = GetAtomicArrayElement<string>("ID", false, AtomicTypes.Strings);
				}
				return mEntryID;
			}
			set
			{
				mEntryID = SetAtomicArrayElement("ID", AtomicTypes.Strings, mEntryID, value);
			}
		}

		/// <summary>
		/// Frees the cache from this Element only.
		/// <seealso cref = "Element.ClearCache()"/>
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryIndex = null;
			mEntryW = null;
			mEntryRoot = null;
			mEntryEncrypt = null;
			mEntryInfo = null;
			mEntryID = null;
		}
	}
}
