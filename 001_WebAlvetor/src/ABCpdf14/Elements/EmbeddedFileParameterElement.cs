using System;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// The EmbeddedFileParameterElement class represents embedded file stream's parameter dictionary. 
	/// </summary>
	public class EmbeddedFileParameterElement : Element
	{
		/// <summary>
		/// The underlying MacOSFileInformationElement for the EMBEDDED FILE ENTRY "Mac" entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MacOSFileInformationElement mEntryMac = null;

		/// <summary>
		/// Initializes a new instance of the EmbeddedFileParameterElement class.
		/// </summary>
		public EmbeddedFileParameterElement()
		{
		}

		/// <summary>
		/// Initializes a new instance of the EmbeddedFileParameterElement class with the specified atom in the specified document.
		/// </summary>
		/// <param name="atom">The atom that the element is created from.</param>
		/// <param name="host">The indirect object that the atom is part of.</param>
		public EmbeddedFileParameterElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>
		/// Initializes a new instance of the EmbeddedFileParameterElement class retrieved from the specified object.
		/// </summary>
		/// <param name="obj">The object to retrieve the element from.</param>
		public EmbeddedFileParameterElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>
		/// Initializes a new instance of the EmbeddedFileParameterElement class as a new object in the specified object's document,
		/// and having the specified object's initial value.
		/// </summary>
		/// <param name="relation">The element whose document the new element will belong to.</param>
		/// <param name="options">Initial options for the new object.</param>
		public EmbeddedFileParameterElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Assigns an element's value by specifying the specific type, attached document, and specific value.
		/// </summary>
		/// <param name="atom">The specific value for the element; this is taken directly (not as a copy).</param>
		/// <param name="host">The document that the element should be attached to.</param>
		/// <returns>If the assignment was successful it returns true; otherwise it return false.</returns>
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{
			return (base.Assign(atom, host) && (Atom is Atoms.DictAtom));
		}

		/// <summary>
		/// An element-specific implementation of IElement.Clone.
		/// </summary>
		/// <returns>A copy of the element.</returns>
		public override object Clone()
		{
			return Clone<EmbeddedFileParameterElement>(this, Indirect);
		}

		/// <summary>
		/// An element-specific implementation of IElement.GetEntryVersion.
		/// </summary>
		/// <param name="entry">The relative entry name. This could point be a value, a dictionary key, or something more complex.</param>
		/// <returns>An entry specific PDFVersion.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion pv = base.GetEntryVersion(entry);
			if (pv != 0)
				return pv;
			if (entry == am.bkj(1512991803)) return PDFVersion.PDF10;
			if (entry == am.bkj(1512991744)) return PDFVersion.PDF10;
			if (entry == am.bkj(1512991798)) return PDFVersion.PDF10;
			if (entry == am.bkj(1512980408)) return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			if (entry == am.bkj(1513010805)) return PDFVersion.PDF10;
			return pv;
		}

		/// <summary>
		/// Validates the element against a validation process.
		/// </summary>
		/// <param name="validation">The validation object to record errors against and to reference state.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;

				base.Validate(validation);

				ValidationContext = validation;

				// Size
				validation.Start(am.bkj(1512991803));
				int? nEntrySize = EntrySize;

				// CreationDate
				validation.Start(am.bkj(1512991744));
				string sEntryCreationDate = EntryCreationDate;

				// ModDate
				validation.Start(am.bkj(1512991798));
				string sEntryModDate = EntryModDate;

				// Mac
				validation.Start(am.bkj(1512980408));
				MacOSFileInformationElement eEntryMac = EntryMac;
				if (null != eEntryMac)
					eEntryMac.Validate(validation);

				// CheckSum
				validation.Start(am.bkj(1513010805));
				string sEntryCheckSum = EntryCheckSum;

			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#region Generated from XPS Schema

		// XPS code generate v14.3.0.0
		// <auto-generated />

		/// <summary>
		/// EMBEDDED FILE PARAMS ENTRY "Size"; A number representing the embedded file stream's uncompressed size in bytes.
		/// </summary>
		public int? EntrySize
		{
			get { return GetNum(am.bkj(1512991803)); }
			set { SetNum(am.bkj(1512991803), value); }
		}

		/// <summary>
		/// EMBEDDED FILE PARAMS ENTRY "CreationDate"; A string representing the date and time when the embedded file stream was created. The string shall be formatted according to the date format defined.
		/// </summary>
		public string EntryCreationDate
		{
			get { return GetString(am.bkj(1512991744)); }
			set { SetString(am.bkj(1512991744), value); }
		}

		/// <summary>
		/// EMBEDDED FILE PARAMS ENTRY "ModDate"; A string representing the date and time when the embedded file stream was last modified. The string shall be formatted according to the date format defined.
		/// </summary>
		public string EntryModDate
		{
			get { return GetString(am.bkj(1512991798)); }
			set { SetString(am.bkj(1512991798), value); }
		}

		/// <summary>
		/// EMBEDDED FILE PARAMS ENTRY "Mac"; A subdictionary containing additional file information specific to the Mac OS file system.
		/// </summary>
		public MacOSFileInformationElement EntryMac
		{
			get
			{
				if (mEntryMac == null) mEntryMac = GetElement<MacOSFileInformationElement>(am.bkj(1512980408) /* "Mac" */, false, null /* no default factory */);
				return mEntryMac;
			}
			set
			{
				mEntryMac = SetElement<MacOSFileInformationElement>(am.bkj(1512980408) /* "Mac" */, false, null /* no default factory */, value);
			}
		}

		/// <summary>
		/// EMBEDDED FILE PARAMS ENTRY "CheckSum"; A string representing the checksum of the file's uncompressed contents. While the checksum algorithm is not defined, the standard utilized for its computation is Message Digest – 5 (“MD5”)
		/// </summary>
		public string EntryCheckSum
		{
			get { return GetString(am.bkj(1513010805)); }
			set { SetString(am.bkj(1513010805), value); }
		}

		/// <summary>
		/// Clears the element's underlying cache. All the element's cached children are destroyed but not unassigned, and new elements will be created on subsequent queries for cached children.
		/// This method is commonly called when a page has been flattened.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryMac = null;
		}

		#endregion
	}
}
