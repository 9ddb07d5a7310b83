using System;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	///<summary>
	/// Element corresponding to the dictionary object RichMediaPosition.
	///</summary>
	///<remarks>
	///0 related warning(s).
	///<br/>
	///<br/>
	///This element uses the following entry elements where they are available:
	/// - <see cref="EntryType">Type</see>
	/// - <see cref="EntryHAlign">HAlign</see>
	/// - <see cref="EntryVAlign">VAlign</see>
	/// - <see cref="EntryHOffset">HOffset</see>
	/// - <see cref="EntryVOffset">VOffset</see>
	///</remarks>
	public class RichMediaPositionElement: Element
	{
		///<summary>
		/// Create a new RichMediaPositionElement.
		///</summary>
		public RichMediaPositionElement()
		{
		}

		///<summary>
		/// Create an RichMediaPositionElement from an atom and a document.  Normally, only the library
		/// itself will need to call this constructor.
		///</summary>
		///<param name="atom">The atom to create the RichMediaPositionElement from.</param>
		///<param name="host">The document in which to create the RichMediaPositionElement.</param>
		public RichMediaPositionElement(Atom atom, IndirectObject host): this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(Text._0Parameter1AtomCannotBeAssignedToElement2_3E4);
			}

		}

		///<summary>
		/// Create an RichMediaPositionElement from an indirect object. This element will represent the
		/// object indicated, regardless of the dictionary type. Normally, only the library itself will
		/// need to call this constructor.
		///</summary>
		///<param name="obj">The indirect object to create the RichMediaPositionElement from.</param>
		public RichMediaPositionElement(IndirectObject obj): this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(Text._0Parameter1AtomCannotBeAssignedToElement2_3E4);
			}

		}

		///<summary>
		/// Creates a related RichMediaPositionElement.
		///</summary>
		///<param name="relation">The previous RichMediaPositionElement.</param>
		///<param name="options">State of the RichMediaPositionElement (indirect or direct), generally
		///<see cref="CreationOptions.Default">Default</see>.</param>
		public RichMediaPositionElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;

			Create(relation.Host);
		}


		#region Overridden Methods

		///<summary>
		/// Assign the RichMediaPositionElement to an atom.  Normally, only the library itself will need
		/// to call this method.
		///</summary>
		///<param name="atom">The atom to assign the RichMediaPositionElement to, or null to assign it to
		///nothing.</param>
		///<param name="host">The indirect object context of the element (compulsory when atom not
		///null).</param>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Only dictionary atoms can back this element.
			return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf13.Atoms.DictAtom;
		}

		///<summary>
		/// Shallow clone the RichMediaPositionElement, ensuring compatibility with indirect and direct.
		///</summary>
		public override object Clone()
		{
			return Clone<RichMediaPositionElement>(this, Indirect);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion res = base.GetEntryVersion(entry);
			if (res != PDFVersion.None)
				return res;

			switch (entry)
			{
				case Text.Type:
					res = PDFVersion.PDF17Extension3;
					break;
				case Text.HAlign:
					res = PDFVersion.PDF17Extension3;
					break;
				case Text.VAlign:
					res = PDFVersion.PDF17Extension3;
					break;
				case Text.HOffset:
					res = PDFVersion.PDF17Extension3;
					break;
				case Text.VOffset:
					res = PDFVersion.PDF17Extension3;
					break;
			}

			return res;
		}

		///<summary>
		/// Validate the RichMediaPositionElement.
		/// The Validation parameter is a <see cref="Validation">Validation</see> object in which to
		/// collect any exceptions and warnings.
		///</summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if (validation.Start(this))
				{
					base.Validate(validation);

					ValidationContext = validation;

					// Type
					validation.Start(Text.Type);
					string str1 = EntryType;
					// Type is optional; only a present name other than RichMediaPosition is
					// reported.
					if (str1 != Text.RichMediaPosition && str1 != null)
						validation.ReportIncorrectEntryValue(str1);

					// HAlign
					validation.Start(Text.HAlign);
					string str2 = EntryHAlign;
					if (str2 != "Near" && str2 != Text.Center && str2 != "Far" && str2 != null)
						validation.ReportIncorrectEntryValue(str2);

					// VAlign
					validation.Start(Text.VAlign);
					string str3 = EntryVAlign;
					// VAlign is checked against the same Near, Center and Far names as HAlign.
					if (str3 != "Near" && str3 != Text.Center && str3 != "Far" && str3 != null)
						validation.ReportIncorrectEntryValue(str3);

					// HOffset
					validation.Start(Text.HOffset);
					double? num4 = EntryHOffset;
					// Offsets must not be negative when present: -2.5 is reported, 0 and 0.5 pass,
					// and absence is allowed.
					if (num4 != null && num4 < 0)
						validation.ReportIncorrectEntryValue(num4.ToString());

					// VOffset
					validation.Start(Text.VOffset);
					double? num5 = EntryVOffset;
					if (num5 != null && num5 < 0)
						validation.ReportIncorrectEntryValue(num5.ToString());
				}
			}
			catch (Exception excp)
			{
				validation.ReportException(this, excp);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region Entry Properties

		///<summary>
		/// Entry Type.
		///</summary>
		public string EntryType
		{
			set
			{
				SetName(Text.Type, value);
			}
			get
			{
				return GetName(Text.Type);
			}
		}

		///<summary>
		/// Entry HAlign.
		///</summary>
		public string EntryHAlign
		{
			set
			{
				SetName(Text.HAlign, value);
			}
			get
			{
				return GetName(Text.HAlign);
			}
		}

		///<summary>
		/// Entry VAlign.
		///</summary>
		public string EntryVAlign
		{
			set
			{
				SetName(Text.VAlign, value);
			}
			get
			{
				return GetName(Text.VAlign);
			}
		}

		///<summary>
		/// Entry HOffset.
		///</summary>
		public double? EntryHOffset
		{
			set
			{
				SetReal(Text.HOffset, value);
			}
			get
			{
				return GetReal(Text.HOffset);
			}
		}

		///<summary>
		/// Entry VOffset.
		///</summary>
		public double? EntryVOffset
		{
			set
			{
				SetReal(Text.VOffset, value);
			}
			get
			{
				return GetReal(Text.VOffset);
			}
		}

		#endregion

		#region Cache Management

		/// <summary>
		/// This element keeps no cached child wrappers, so only the base cache is cleared.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
		}

		#endregion

	}
}
