using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	//-----------------------------------------------------------------------------------------
	#region Attributes

	/// <summary>
	/// An AttributesElement stores a generic element's attributes
	/// </summary>
	public class AttributesElement : Element
	{
		/// <summary>
		/// Constructs an empty AttributesElement
		/// </summary>
		public AttributesElement() : base()
		{
		}

		/// <summary>
		/// Initializes a new AttributesElement with an existing Atom
		/// </summary>
		/// <param name="atom">Atom</param>
		/// <param name="host">HostIndirectObject that wraps the Atom</param>
		public AttributesElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("AttributesElement requires a valid DictAtom");
		}

		/// <summary>
		/// Initializes a new AttributesElement with an existing HostEIndirectObject
		/// </summary>
		/// <param name="obj">HostIndirectObject to wrap, whose Atom must be a DictAtom</param>
		public AttributesElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("AttributesElement requires a valid DictAtom");
		}

		/// <summary>
		/// Creates a new AttributesElement in the null space
		/// </summary>
		/// <param name="relation">An optional hint Element that may be used to determine where newly created HostIndirectObjects will reside</param>
		public AttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;

			Create(relation.Host);
		}

		#region Common Methods
		/// <summary>
		/// Sets a new Atom
		/// </summary>
		/// <param name="atom">An atom, which must be a dictionary</param>
		/// <param name="host">The HostIndirectObject that wraps the Atom. Can be null if the atom is direct. An exception will be thrown otherwise</param>
		/// <remarks>
		/// Assigning a new Atom will invalidate any Elements that were derived from this one. It is safe to access derived elements, but changes will not be 
		/// represented in the underlying data structure
		/// </remarks>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base assignment runs first and may already have replaced Atom, so a false result
			// can leave this element holding a non-dictionary atom.
			return (base.Assign(atom, host) && Atom is DictAtom);
		}

		/// <summary>
		/// Returns a clone of this Element
		/// </summary>
		/// <returns>A deep copy</returns>
		public override object Clone()
		{
			return Clone<AttributesElement>(this, Indirect);
		}

		/// <summary>
		/// Internal use only
		/// </summary>
		internal override void GetRequiredEntries(List<String> entries)
		{
			base.GetRequiredEntries(entries);
			// O and NS are both listed as required here, while Validate treats NS as optional and
			// reports only a missing O.
			entries.AddRange(new[] { "O", "NS" });
		}

		/// <summary>
		/// Internal use only
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version known to the base class or the stream dictionary takes precedence; O and
			// NS are looked up only if both return None.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;
			StreamElement stream_element = StreamElement;
			if (stream_element != null)
			{
				version = stream_element.GetEntryVersion(entry);
				if (version != PDFVersion.None) return version;
			}
			// Any entry other than O or NS falls through with None, meaning no version is known
			// for it here.
			if (entry == "O") { version = PDFVersion.PDF10; /* Table 32 */ }
			if (entry == "NS") { version = PDFVersion.PDF20; /* Table 32 */ }
			return version;
		}

		/// <summary>
		/// Internal use only
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				// Start returns false when this element should not be validated again, which stops
				// recursion through cyclic references; finally still calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// ValidationContext is set after the base validation so that entry reads below
				// report through this validator, and it is cleared in finally even if an exception
				// occurs.
				ValidationContext = validation;
				StreamElement stream_element = StreamElement;
				if (stream_element != null) stream_element.Validate(validation);

				validation.Start("O");
				string val_O = EntryO;
				// A missing O is reported once as missing; the null test in the value check below
				// keeps it from also being reported as an incorrect value.
				if (val_O == null) validation.ReportMissingRequiredEntry();
				if (val_O != "UserProperties" //Table 33
								&& val_O != "Standard"
								&& val_O != "PrintField"
								&& val_O != "Table"
								&& val_O != "List"
								&& val_O != null) validation.ReportIncorrectEntryValue(val_O);

				validation.Start("NS");
				NamespaceElement val_NS = EntryNS;
				if (val_NS != null)
				{
					// NS must be an indirect reference; a direct namespace dictionary is reported
					// but still validated.
					if (val_NS.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					val_NS.Validate(validation);
				}
				return;
			}
			catch (Exception exception) { validation.ReportException(this, exception); return; }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		#endregion

		//-----------------------------------------------------------------------------------------
		#region StreamElement
		/// <summary>
		/// Returns the optional StreamElement for this Element, or null if there is none
		/// </summary>
		/// <remarks>
		/// Some dictionaries are allowed do double duty as stream dictionaries; in such a case, the length of the stream data can
		/// be found in this element. Not all stream keys are allowed for all dictionaries
		/// </remarks>
		public StreamElement StreamElement { get { return GetStreamElement(); } }
		#endregion

		//-----------------------------------------------------------------------------------------
		#region Entries
		#region O
		/// <summary>
		/// (Required) The owner of the attributes dictionary
		/// </summary>
		/// <remarks>
		/// Values:
		/// <para>UserProperties, Standard, PrintField, Table, List</para>
		/// </remarks>
		public string EntryO { get { return GetName("O"); } set { SetName("O", value); } }
		#endregion
		#region NS
		/// <summary>
		/// (Optional) The namespace that identifies the owner and ensures a unique structure for this attribute dictionary. Required if the O entry has a value other than UserProperties or Standard
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected NamespaceElement mEntryNS;
		/// <summary>
		/// (Optional) The namespace that identifies the owner and ensures a unique structure for this attribute dictionary. Required if the O entry has a value other than UserProperties or Standard
		/// </summary>
		public NamespaceElement EntryNS
		{
			get
			{
				// The wrapper is cached after the first read, so ClearCache must reset it whenever
				// the underlying dictionary may have changed.
				if (mEntryNS == null) mEntryNS = GetElement<NamespaceElement>("NS", true, null);
				return mEntryNS;
			}
			set { mEntryNS = SetElement<NamespaceElement>("NS", true, null, value); }
		}
		#endregion
		#endregion

		//-----------------------------------------------------------------------------------------
		#region Internals
		/// <summary>
		/// Internal use only
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryNS = null;
		}
		#endregion
	}
	#endregion
}
