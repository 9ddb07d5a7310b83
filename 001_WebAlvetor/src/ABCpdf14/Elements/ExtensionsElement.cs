using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// A Class Representing the PDF Dictionary Element known as Extensions.
	/// </summary>
	public class ExtensionsElement : Element
	{
		/// <summary>
		/// An intialized member variable containing the developer prefixes 
		/// referenced by the ADBE entry. 
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DeveloperExtensionsElement mEntryADBE;
		/// <summary>
		/// Creates an Extensions element.
		/// </summary>
		public ExtensionsElement()
		{
			// Entries not listed here are still accepted, because an Extensions dictionary can
			// hold other developer prefixes beside ADBE.
			AnyEntryOK = true;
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
		public ExtensionsElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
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
		public ExtensionsElement(WebAlvetor.ABCpdf14.Objects.IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}
		/// <summary>
		/// Creates an Extensions element.
		/// </summary>
		/// <param name="relation">An element from which to get the host document from.</param>
		/// <param name="options">How to create the Extensions element; the default
		/// is to use the default object creation options from the host 
		/// document, but it is also possible to override the options here.
		/// </param>
		public ExtensionsElement(Element relation, CreationOptions options = CreationOptions.Default)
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
			return Element.Clone<ExtensionsElement>(this, Indirect);
		}
		#region Version

		/// <summary>
		/// Get the version of an entry in a PDF element.
		/// </summary>
		/// <param name="entry">The name of an entry.</param>
		/// <returns>The version that the entry was introduced in Adobe PDF 
		/// specifications.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Base class entries take precedence; other names return None.
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.None)
				return ret;
			if (entry == am.bkj(1512978064))//Type
			{
				ret = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1513011055))//ADBE
			{
				ret = PDFVersion.PDF17Extension3;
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
			Element e;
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
				if (!(val == am.bkj(1512991526)) &&
						val != null)
				{
					validation.ReportIncorrectEntryValue(val);
				}

				validation.Start(am.bkj(1513011055));//ADBE
				// ADBE is optional and is validated as its own element only when present.
				if ((e = EntryADBE) != null)
					e.Validate(validation);
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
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
		#region ADBE

		/// <summary>
		/// Gets or sets the value of the ADBE (Dictionary) entry.
		/// </summary>
		public DeveloperExtensionsElement EntryADBE
		{
			get
			{
				// Cached after the first successful lookup until ClearCache.
				if (mEntryADBE == null)
					return (DeveloperExtensionsElement)(mEntryADBE = GetElement<DeveloperExtensionsElement>(am.bkj(1513011055), false, null));//ADBE
				return mEntryADBE;
			}
			set
			{
				mEntryADBE = SetElement<DeveloperExtensionsElement>(am.bkj(1513011055), false, null, value);//ADBE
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
			// Dropping the cached ADBE makes the next read fetch it from the dictionary again.
			mEntryADBE = null;
		}

		#endregion

    }
}
