using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// A Class Representing the PDF Dictionary Element known as an EncryptedPayload.
	/// </summary>
	public class EncryptedPayloadElement : Element
	{
		/// <summary>
		/// Creates an EncryptedPayload element.
		/// </summary>
		public EncryptedPayloadElement()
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
		public EncryptedPayloadElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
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
		public EncryptedPayloadElement(WebAlvetor.ABCpdf14.Objects.IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}
		/// <summary>
		/// Creates an EncryptedPayload element.
		/// </summary>
		/// <param name="relation">An element from which to get the host document from.</param>
		/// <param name="options">How to create the EncryptedPayload element; the default
		/// is to use the default object creation options from the host 
		/// document, but it is also possible to override the options here.
		/// </param>
		public EncryptedPayloadElement(Element relation, CreationOptions options = CreationOptions.Default)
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
			return Element.Clone<EncryptedPayloadElement>(this, Indirect);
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
			// The base class's required entries come first; this class adds only Subtype.
			base.GetRequiredEntries(entries);
			// Names listed here are added during validation when absent from the dictionary.
			entries.AddRange(new string[]
			{
				am.bkj(1512964490),//Subtype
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
			// Base class entries take precedence over the three entries handled here.
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.None)
				return ret;
			// Every entry this class knows about dates from PDF 2.0.
			if (entry == am.bkj(1512978064))//Type
			{
				ret = PDFVersion.PDF20;
			}
			else if (entry == am.bkj(1512964490))//Subtype
			{
				ret = PDFVersion.PDF20;
			}
			else if (entry == am.bkj(1512991578))//Version
			{
				ret = PDFVersion.PDF20;
			}
			return ret;
		}

		#endregion
		
		#region Validation

		/// <summary>
		/// Check this element for compliance with PDF/A-1, PDF/A-2 or PDF/X-4 
		/// standards.
		/// </summary>
		public override void Validate(Validation validation)
		{
			string val;
			try
			{
				// A false return skips the checks; the finally block still calls Finish.
				if (!validation.Start(this))
					return;

				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(am.bkj(1512978064));//Type
				val = EntryType;
				// A missing Type is allowed; only a wrong value is reported.
				if (!(val == am.bkj(1513011167)) &&
					val != null)
				{
					validation.ReportIncorrectEntryValue(val);
				}

				validation.Start(am.bkj(1512964490));//Subtype
				// Subtype is required, so its absence is reported even though no particular value
				// is checked.
				if (EntrySubtype == null)
				{
					validation.ReportMissingRequiredEntry();
				}

				validation.Start(am.bkj(1512991578));//Version
				// Version is read but has no value check.
				val = EntryVersion;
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

		#region Type

		/// <summary>
		/// Gets or sets the value of the Type (Name) entry.
		/// </summary>
		public string EntryType
		{
			get
			{
				return GetName(am.bkj(1512978064));//Type
			}
			set
			{
				SetName(am.bkj(1512978064), value);//Type
			}
		}

		#endregion
		#region Subtype

		/// <summary>
		/// Gets or sets the value of the Subtype (Name) entry.
		/// </summary>
		public string EntrySubtype
		{
			get
			{
				return GetName(am.bkj(1512964490));//Subtype
			}
			set
			{
				SetName(am.bkj(1512964490), value);//Subtype
			}
		}

		#endregion
		#region Version

		/// <summary>
		/// Gets or sets the value of the Version (Name) entry.
		/// </summary>
		public string EntryVersion
		{
			get
			{
				return GetName(am.bkj(1512991578));//Version
			}
			set
			{
				SetName(am.bkj(1512991578), value);//Version
			}
		}

		#endregion

		#region Cleanup

		/// <summary>
		/// Clear the internal cache of indirect objects.
		/// </summary>
		public override void ClearCache()
		{
			// There are no cached entries here, so only the base cache is cleared.
			base.ClearCache();
		}

		#endregion

    }
}
