using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// A Class Representing the PDF Dictionary Element known as an Encoding.
	/// </summary>
	public class EncodingElement : Element
	{
		/// <summary>
		/// An intialized member variable containing the array referenced by 
		/// the Differences entry. 
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryDifferences;
		/// <summary>
		/// Creates an Encoding element.
		/// </summary>
		public EncodingElement()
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
		public EncodingElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
			: this()
		{
			// A false result means the atom is not a dictionary or the base class rejected it; the
			// element is never left half-assigned for callers.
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
		public EncodingElement(WebAlvetor.ABCpdf14.Objects.IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}
		/// <summary>
		/// Creates an Encoding element.
		/// </summary>
		/// <param name="relation">An element from which to get the host document from.</param>
		/// <param name="options">How to create the Encoding element; the default
		/// is to use the default object creation options from the host 
		/// document, but it is also possible to override the options here.
		/// </param>
		public EncodingElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Default leaves Indirect untouched, so the host document's own creation setting
			// decides.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			else if (options == CreationOptions.Direct) 
				Indirect = false;
	
			// Create runs after Indirect is settled because the setting governs how the new
			// dictionary is stored in the host.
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
			// Both checks must pass; an atom of any other kind, such as an array or name, makes
			// the element refuse the assignment.
			return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf14.Atoms.DictAtom;
		}
		/// <summary>
		/// Clone an element to create a new element with a different lifetime.
		/// </summary>
		/// <returns>The cloned element.</returns>
		public override object Clone()
		{
			// The clone keeps this element's Indirect setting.
			return Element.Clone<EncodingElement>(this, Indirect);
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
			// Entries known to the base class take precedence; only when it reports None does this
			// class look at its own entries.
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.None)
				return ret;
			if (entry == am.bkj(1512978064))//Type
			{
				ret = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1513011194))//BaseEncoding
			{
				ret = PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1513011145))//Differences
			{
				ret = PDFVersion.PDF10;
			}
			// An entry this class does not recognise returns None.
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
			int count;
			string val;
			try
			{
				// A false return from Start means this element should not be checked now, so the
				// method leaves before any entry is examined; the finally block still calls
				// Finish.
				if (!validation.Start(this))
					return;

				base.Validate(validation);
				// Set after the base check so that nested elements can reach the current
				// validation through this element; it is cleared in the finally block.
				ValidationContext = validation;

				validation.Start(am.bkj(1512978064));//Type
				val = EntryType;
				// A missing Type is accepted; only a present value other than the expected name is
				// reported.
				if (!(val == am.bkj(1512964595)) &&
					val != null)
				{
					validation.ReportIncorrectEntryValue(val);
				}

				validation.Start(am.bkj(1513011194));//BaseEncoding
				val = EntryBaseEncoding;
				// BaseEncoding may be absent; a present value must be one of three allowed names.
				if (!(val == am.bkj(1512976918) ||
						val == am.bkj(1512977401) ||
						val == am.bkj(1512979726)) &&
						val != null)
				{
					validation.ReportIncorrectEntryValue(val);
				}

				validation.Start(am.bkj(1513011145));//Differences
				// Reading the property fills the cached field, so mEntryDifferences is non-null
				// whenever diffs is.
				ArrayElement<Element> diffs = EntryDifferences;
				if (diffs != null)
				{
					count = diffs.Count;
					try
					{
						// The array shares this element's context while its members are checked,
						// and the finally block clears it even if a member throws.
						mEntryDifferences.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							// Null members are skipped rather than reported.
							if ((e = diffs[i]) != null)
								e.Validate(validation);
						}
					}
					finally
					{
						mEntryDifferences.ValidationContext = null;
					}
				}
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				// Runs on every path, including the early return, so Start and Finish always pair
				// up.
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
		#region BaseEncoding

		/// <summary>
		/// Gets or sets the value of the BaseEncoding (Name) entry.
		/// </summary>
		public string EntryBaseEncoding
		{
			get
			{
				return GetName(am.bkj(1513011194));//BaseEncoding
			}
			set
			{
				SetName(am.bkj(1513011194), value);//BaseEncoding
			}
		}

		#endregion
		#region Differences

		/// <summary>
		/// Gets or sets the value of the Differences (Array) entry.
		/// </summary>
		/// <value>If the element is an array, the integer element values indicate 
		/// character codes and the Name value indicate character names. 
		/// Element values between an integer and a name define the character 
		/// names for consecutive character codes following the one designated 
		/// by the integer. The initial element must be an integer.</value>
		public ArrayElement<Element> EntryDifferences
		{
			get
			{
				// The array is looked up once and cached until ClearCache resets the field; a
				// missing entry stays null and is looked up again on the next read.
				if (mEntryDifferences == null)
					return (ArrayElement<Element>)(mEntryDifferences = GetArrayElement<Element>(am.bkj(1513011145), false, false, false, ElementFactories.AutodetectFactory));//Differences
				return mEntryDifferences;
			}
			set
			{
				// The cache holds whatever SetArrayElement returns, not the value passed in.
				mEntryDifferences = SetArrayElement<Element>(am.bkj(1513011145), false, false, false, ElementFactories.AutodetectFactory, value);//Differences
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
			// Dropping the cached array makes the next read fetch it from the dictionary again.
			mEntryDifferences = null;
		}

		#endregion

    }
}
