using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
namespace WebAlvetor.ABCpdf12.Elements
{
/// <summary>
	/// Wrapper for dictionary entries that use a standard xobject.
	/// </summary>
	[Serializable()]
	public class D3DReferenceElement : Element
	{
		/// <summary>
		/// Gets or sets any value of the 3DD dictionary entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected D3DStreamElement mEntry3DD;
		/// <summary>
		/// Create an empty D3DReferenceElement.
		/// </summary>
		public D3DReferenceElement() : base()
		{
		}
		/// <summary>
		/// Create an D3DReferenceElement from an atom.
		/// </summary>
		/// <param name="atom">The atom to use.</param>
		/// <param name="host">The host pdf document.</param>
		public D3DReferenceElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) 
			{
				throw new ArgumentException(StringTable.Get(1512992882));
			}
		}
		/// <summary>
		/// Create a D3DReferenceElement from an indirect object.
		/// </summary>
		/// <param name="obj">The indirect object to use.</param>
		public D3DReferenceElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) 
			{
				throw new ArgumentException(StringTable.Get(1512992830));
			}
		}
		/// <summary>
		/// Create an D3DReferenceElement from another element.
		/// </summary>
		/// <param name="relation">The element to use.</param>
		/// <param name="options">The options in effect during the creation.</param>
		public D3DReferenceElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Only the explicit options change Indirect, and they are set before Create runs.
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
		/// Assignment to an atom.
		/// </summary>
		/// <param name="atom">The atom being assigned to this element.</param>
		/// <param name="host">The object that holds this element.</param>
		/// <returns>True, if the assignment is valid.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base assignment must succeed and the atom must be a dictionary. Any other atom
			// type makes the constructors taking an atom throw.
			return base.Assign(atom, host) && (Atom is DictAtom);
		}
		/// <summary>
		/// Clone the object.
		/// </summary>
		public override object Clone()
		{
			return Clone<D3DReferenceElement>(this, Indirect);
		}
		/// <summary>
		/// Return a list of entries that are required for a conforming instance
		/// of this element.
		/// </summary>
		/// <param name="entries">The list that should be extended with
		/// the required entries.</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// 3DD is the only entry this class requires, and it matches the only missing-entry
			// check in Validate.
			entries.AddRange(new string[] { StringTable.Get(1512998666) });
		}
		/// <summary>
		/// Gets the PDF version that introduced a feature or Unknown if not known.
		/// </summary>
		/// <param name="entry">The element entry.</param>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.Unknown) 
			{
				return ver;
			}
			// Both entries report PDF 1.0 when the base class has no version for them.
			if (entry == StringTable.Get(1512978064)) // Type
				return PDFVersion.PDF10;
			if (entry == StringTable.Get(1512998666)) // 3DD
				return PDFVersion.PDF10;
			return ver;
		}
		/// <summary>
		/// Validate this element instance.
		/// </summary>
		/// <param name="validation">The validation context.</param>
		/// <seealso cref="Element.Validate"/>
		/// <seealso cref="ValidationContext"/>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) 
				{
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;
				// Type
				validation.Start(StringTable.Get(1512978064));
				var entry_Type = EntryType;
				// value should be 3D
				if (entry_Type != StringTable.Get(1512998259) && entry_Type != null) 
				{
					validation.ReportIncorrectEntryValue(entry_Type);
				}
				// 3DD
				validation.Start(StringTable.Get(1512998666));
				var entry_3DD = Entry3DD;
				if (entry_3DD == null) 
				{
					validation.ReportMissingRequiredEntry();
				}
				if (entry_3DD != null) 
				{
					// 3DD must be an indirect object. A direct one is reported but still validated
					// in full.
					if (entry_3DD.Ref == null && ValidationContext != null) 
					{
						ValidationContext.ReportNotIndirectObject();
					}
					entry_3DD.Validate(validation);
				}
			}
			catch (System.Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally 
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// Gets the Type string.
		/// </summary>
		public string EntryType
		{
			get { return GetName(StringTable.Get(1512978064)); }
			set { SetName(StringTable.Get(1512978064), value); }
		}
		/// <summary>
		/// Gets the 3DD dictionary entry.
		/// </summary>
		/// <value>A wrapper for the 3DD dictionary entry.</value>
		public D3DStreamElement Entry3DD
		{
			get
			{
				if (mEntry3DD == null) 
				{
					// The wrapper is cached after the first successful read. ClearCache drops it
					// so the next read sees the current document.
					mEntry3DD = GetElement<D3DStreamElement>(StringTable.Get(1512998666), true, null);
				}
				return mEntry3DD;
			}
			set { mEntry3DD = SetElement<D3DStreamElement>(StringTable.Get(1512998666), true, null, value); }
		}
		/// <summary>
		/// Release any cached state the element is maintaining.
		/// </summary>
		/// <seealso cref="Clone"/>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntry3DD = null;
		}
	}
}
