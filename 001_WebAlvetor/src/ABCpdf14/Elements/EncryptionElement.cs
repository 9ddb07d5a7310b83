using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// A Class Representing the PDF Dictionary Element known as a an Encryption.
	/// </summary>
	public class EncryptionElement : Element
	{
		/// <summary>
		/// An intialized member variable containing the dictionary of 
		/// encryption filters referenced by the CF entry. It provides a 
		/// description for each crypt filter used within the document. The 
		/// keys in this dictionary are the names of the crypt filters and the 
		/// values are dictionaries identifying the encryption algorithm and 
		/// other information.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryCF = null;
		/// <summary>
		/// Creates an Encryption element.
		/// </summary>
		public EncryptionElement()
		{
		}
		/// <summary>
		/// This constructor is called in the normal course of a document load 
		/// while parsing a PDF file. It should not be used explicitly. 
		/// </summary>
		/// <param name="atom">An atom that stores the operators and operands 
		/// that when read by a text layout scheme yields a PDF element that 
		/// represents the PDF element.</param>
		/// <param name="host">The object that is the parent of this object.
		/// </param>
		public EncryptionElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
			: this()
		{
			// A false result means the atom is not a dictionary or the base class rejected it.
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}
		/// <summary>
		/// This constructor is called in the normal course of a document load 
		/// while parsing a PDF file. It should not be used explicitly. 
		/// </summary>
		/// <param name="obj">The object that is the parent of this object 
		/// therefore an object that supports an indexer into its immediate 
		/// children.
		/// </param>
		public EncryptionElement(WebAlvetor.ABCpdf14.Objects.IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}
		/// <summary>
		/// Creates an Encryption element.
		/// </summary>
		/// <param name="relation">An element from which to get the host document from.</param>
		/// <param name="options">How to create the Encryption element; the default
		/// is to use the default object creation options from the host 
		/// document, but it is also possible to override the options here.
		/// </param>
		public EncryptionElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Default leaves Indirect untouched, so the host document's creation setting decides.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			else if (options == CreationOptions.Direct) 
				Indirect = false;
	
			Create(relation.Host);
		}
		/// <summary>
		/// Assign an atom to this object, but first ensure the atom identifies an 
		/// object that is the same as this object (by type).
		/// </summary>
		/// <param name="atom">The atom that describes the element type.</param>
		/// <param name="host">The document that hosts the element.</param>
		/// <returns>Returns true if the atom identifies itself as a member of 
		/// the same class as this object.</returns>
		public override bool Assign(WebAlvetor.ABCpdf14.Atoms.Atom atom, 
			WebAlvetor.ABCpdf14.Objects.IndirectObject host)
		{
			// Only dictionary atoms are accepted.
			return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf14.Atoms.DictAtom;
		}
		/// <summary>
		/// Clone an element to create a new element with a different lifetime.
		/// </summary>
		/// <returns>The cloned element.</returns>
		public override object Clone()
		{
			// The clone keeps this element's Indirect setting.
			return Element.Clone<EncryptionElement>(this, Indirect);
		}
		#region Required Entries

		/// <summary>
		/// Get required entries for validation purposes.
		/// </summary>
		/// <param name="entries">The entries collection to add particular 
		/// entries to.</param>
		/// <remarks>When validation occurs, entries that are not present in the 
		/// underlying atom will be added on the basis of the outcome of this 
		/// function.
		/// </remarks>
		internal override void GetRequiredEntries(List<string> entries)
		{
			// Filter and V are added after the base class's required entries.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]
			{
				am.bkj(1513010856),//Filter
				am.bkj(1512991402),//V
			}
			);
		}

		#endregion
		#region Version

		/// <summary>
		/// Get the version of an entry in a PDF element.
		/// </summary>
		/// <param name="entry">The name of an entry.</param>
		/// <returns>The version that the entry was introduced in Adobe PDF 
		/// specifications.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Base class entries take precedence over those handled here.
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.None)
				return ret;
			if (entry == am.bkj(1513010856))//Filter
			{
				ret = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1513011110))//SubFilter
			{
				ret = PDFVersion.PDF13;
			}
			else if (entry == am.bkj(1512991402))//V
			{
				// V is dated by its current value, not by its name, so the result depends on the
				// dictionary's contents.
				ret = VersionForAlgorithm(EntryV);
			}
			else if (entry == am.bkj(1512997131))//Length
			{
				// Flags are combined: the entry appeared in PDF 1.4 and is marked deprecated in
				// PDF 2.0.
				ret = PDFVersion.PDF14 | PDFVersion.PDF20Deprecated;
			}
			else if (entry == am.bkj(1513011126))//CF
			{
				ret = PDFVersion.PDF15;
			}
			else if (entry == am.bkj(1513011087))//StmF
			{
				ret = PDFVersion.PDF15;
			}
			else if (entry == am.bkj(1513011098))//StrF
			{
				ret = PDFVersion.PDF15;
			}
			else if (entry == am.bkj(1513011089))//EFF
			{
				ret = PDFVersion.PDF16;
			}
			return ret;
		}

    	/// <summary>
    	/// A missing V is treated as 0. Values 0 to 4 all carry the PDF 2.0 deprecation flag; 5
    	/// maps to the 1.7 extension level 3 and to PDF 2.0; anything else gives None. For example,
    	/// V = 4 gives PDF15 | PDF20Deprecated.
    	/// </summary>
    	private static PDFVersion VersionForAlgorithm(int? arg) => (arg??0) switch
		{
			0 => PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated,
			1 => PDFVersion.PDF10 | PDFVersion.PDF20Deprecated,
			2 => PDFVersion.PDF14 | PDFVersion.PDF20Deprecated,
			3 => PDFVersion.PDF14 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated,
			4 => PDFVersion.PDF15 | PDFVersion.PDF20Deprecated,
			5 => PDFVersion.PDF17Extension3 | PDFVersion.PDF20,
			_ => PDFVersion.None
		};

		#endregion
		
		#region Validation

		/// <summary>
		/// Check this element for compliance with PDF/A-1, PDF/A-2 or PDF/X-4 
		/// standards.
		/// </summary>
		public override void Validate(Validation validation)
		{
			Element elem;
			string val;
			int min;
			int? valNum;
			try
			{
				// A false return skips the checks; the finally block still calls Finish.
				if (!validation.Start(this))
					return;

				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(am.bkj(1513010856));//Filter
				// Filter is required, so its absence is reported.
				if (EntryFilter == null)
				{
					validation.ReportMissingRequiredEntry();
				}

				validation.Start(am.bkj(1513011110));//SubFilter
				val = EntrySubFilter;
				// SubFilter is optional; a present value must be one of three allowed names.
				if (!(val == am.bkj(1513026625) ||
						val == am.bkj(1513026645) ||
						val == am.bkj(1513026617)) &&
						val != null)
				{
					validation.ReportIncorrectEntryValue(val.ToString());
				}

				validation.Start(am.bkj(1512991402));//V
				valNum = EntryV;
				// The allowed range for V is 0 to 5, matching VersionForAlgorithm. A null V
				// compares false both ways, so a missing V is not reported here.
				min = 0;
				if (valNum < min || valNum > 5)
				{
					validation.ReportIncorrectEntryValue(valNum.ToString());
				}

				validation.Start(am.bkj(1512997131));//Length
				// Length, StmF, StrF and EFF are read but have no value checks.
				valNum = EntryLength;

				validation.Start(am.bkj(1513011126));//CF
				// The CF dictionary is checked only when present.
				if ((elem = EntryCF) != null)
					elem.Validate(validation);

				validation.Start(am.bkj(1513011087));//StmF
				val = EntryStmF;

				validation.Start(am.bkj(1513011098));//StrF
				val = EntryStrF;

				validation.Start(am.bkj(1513011089));//EFF
				val = EntryEFF;
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				// Runs on every path so that Start and Finish always pair up.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region Filter

		/// <summary>
		/// Gets or sets the value of the Filter (Name) entry.
		/// </summary>
		public string EntryFilter
		{
			get
			{
				return GetName(am.bkj(1513010856));//Filter
			}
			set
			{
				SetName(am.bkj(1513010856), value);//Filter
			}
		}

		/// <summary>
		/// Gets or sets the value of the SubFilter (Name) entry.
		/// </summary>
		/// <value>The value of this entry can identify public key (PKI) 
		/// security handlers.</value>
		public string EntrySubFilter
		{
			get
			{
				return GetName(am.bkj(1513011110));//SubFilter
			}
			set
			{
				SetName(am.bkj(1513011110), value);//SubFilter
			}
		}

		/// <summary>
		/// Gets or sets the value of the V (Number) entry.
		/// </summary>
		/// <value>A code from 0 to 5 specifying the algorithm to be used in 
		/// decrypting the document. Default value: 0.
		/// </value>
		public int? EntryV
		{
			get
			{
				return GetNum(am.bkj(1512991402));//V
			}
			set
			{
				SetNum(am.bkj(1512991402), value);//V
			}
		}

		/// <summary>
		/// Gets or sets the value of the Length (Number) entry.
		/// </summary>
		/// <value>The length of the encryption key, in bits.
		/// </value>
		public int? EntryLength
		{
			get
			{
				return GetNum(am.bkj(1512997131));//Length
			}
			set
			{
				SetNum(am.bkj(1512997131), value);//Length
			}
		}

		/// <summary>
		/// Gets or sets the value of the CF (Dictionary) entry.
		/// </summary>
		/// <value>This value should be a dictionary of encryption filters that 
		/// are referenced by the StmF, EFF, and StrF entries. It provides a 
		/// description for each crypt filter used within the document. The 
		/// keys in this dictionary are the names of the crypt filters and the 
		/// values are dictionaries that identify the encryption algorithm and 
		/// other information.
		/// </value>
		public Element EntryCF
		{
			get
			{
				// Cached after the first successful lookup until ClearCache; a missing entry is
				// looked up again on each read.
				if (mEntryCF == null)
					return (Element)(mEntryCF = GetElement<Element>(am.bkj(1513011126), false, null));//CF
				return mEntryCF;
			}
			set
			{
				// The cache holds the value returned by SetElement.
				mEntryCF = SetElement<Element>(am.bkj(1513011126), false, null, value);//CF
			}
		}

		/// <summary>
		/// Gets or sets the value of the StmF (Name) entry.
		/// </summary>
		/// <value>A name that refers to an entry in the dictionary named by the 
		/// CF entry. This filter is used to decrypt all streams in the document, 
		/// unless the stream has its own Crypt filter specified in the 
		/// Filter entry of the stream’s dictionary.</value>
		public string EntryStmF
		{
			get
			{
				return GetName(am.bkj(1513011087));//StmF
			}
			set
			{
				SetName(am.bkj(1513011087), value);//StmF
			}
		}

		/// <summary>
		/// Gets or sets the value of the StrF (Name) entry.
		/// </summary>
		/// <value>A name that refers to an entry in the dictionary named by the 
		/// CF entry. This filter is used to decrypt strings in the document.
		/// </value>
		public string EntryStrF
		{
			get
			{
				return GetName(am.bkj(1513011098));//StrF
			}
			set
			{
				SetName(am.bkj(1513011098), value);//StrF
			}
		}

		/// <summary>
		/// Gets or sets the value of the EFF (Name) entry.
		/// </summary>
		/// <value>A name that refers to an entry in the dictionary named by the 
		/// CF entry. This filter is used when decrypting an embedded file, such 
		/// as one in an embedded file stream. If this entry is not present, the 
		/// encryption handler must use the filter specified by StmF.</value>
		public string EntryEFF
		{
			get
			{
				return GetName(am.bkj(1513011089));//EFF
			}
			set
			{
				SetName(am.bkj(1513011089), value);//EFF
			}
		}

		#endregion

		#region Cleanup

		/// <summary>
		/// Clear the internal cache of indirect objects.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached CF makes the next read fetch it from the dictionary again.
			mEntryCF = null;
		}

		#endregion

    }
}
