using System;
using System.Collections.Generic;
using System.Windows;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents a text markup annotation dictionary, such as a highlight, underline, squiggly or strikeout annotation.
	/// </summary>
	/// <remarks>For more information on the properties and methods of this class, please read the PDF 1.7 specification, as defined at: http://www.adobe.com/devnet/pdf/pdf_reference.html.<br/>PDF Elements provide an alternative, lower level way of manipulating PDF files. For high level tasks with text and graphics, however, using regular PDF-authoring APIs is preferred.</remarks>
	public class TextMarkupAnnotationElement : MarkupAnnotationElement
	{
		/// <summary>
		/// Creates an empty element. Where possible, an existing element should be found and repurposed instead of creating explicitly. Throws exceptions if an element cannot be created with the supplied cardinality within the specified document.
		/// </summary>
		public TextMarkupAnnotationElement()
		{
			// Text markup annotations default to indirect objects.
			Indirect = true;
		}

		/// <summary>
		/// Creates an element with the specified atom and host. Throws an Exception if the atom and host are incompatible.		
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host.</param>
		public TextMarkupAnnotationElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(Strings.IncorrectType);
			}
		}
        
		/// <summary>
		/// Creates an element that uses the supplied indirect object. Throws an Exception if the indirect object is of the wrong type.
		/// </summary>
		/// <param name="obj">The object.</param>
		public TextMarkupAnnotationElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(Strings.IncorrectType);
			}
		}

		/// <summary>
		/// Creates an element that is created relative to the supplied element. 
		/// </summary>
		/// <param name="relation">The relation.</param>
		/// <param name="options">The requested creation options.</param>
		public TextMarkupAnnotationElement(Element relation, CreationOptions options=CreationOptions.Default)
			: this()
		{
			// Other creation options keep the indirect default.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Clones the object such that the clone and the original are independent. If the host and element are mutually consistent, then the clone will remain mutually consistent.
		/// </summary>
		/// <returns>The clone.</returns>
		public override object Clone()
		{
			return Element.Clone<TextMarkupAnnotationElement>(this, Indirect);
		}

		/// <summary>
		/// Used to discover required dictionary, or array, entries
		/// </summary>
		/// <param name="entries">List to which to add entries</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// QuadPoints is required alongside Subtype, so validation reports it when absent.
			entries.AddRange(new string[] {
				"Subtype",
				"QuadPoints",
			});
		}

		/// <summary>
		/// Returns the PDF version in which an entry succeeded or became deprecated. 
		/// </summary>
		/// <remarks>This method generally not of interest to end users.</remarks>
		/// <param name="entry">Entry name.</param>
		/// <returns>The version; or PDFVersion.None in the case of failure.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
            var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;
			switch (entry)
			{
				case "Subtype":
					version = PDFVersion.PDF10;
					break;
				case "QuadPoints":
					version = PDFVersion.PDF10;
					break;
				case "IT":
					version = PDFVersion.PDF16;
					break;
			}
			return version;
		}

		/// <summary>
		/// Validates the element against the PDF specification.
		/// </summary>
		/// <param name="validation">The type of validation to perform and the context in which it is performed.</param>
		public override void Validate(Validation validation)
		{
			try
			{
                if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("Subtype");
				var valSubtype = EntrySubtype;
				if (valSubtype == null) validation.ReportMissingRequiredEntry();
				// Only the four markup subtypes are accepted; a null Subtype was already reported
				// as missing.
				if (valSubtype != "Highlight" && valSubtype != "Underline" && valSubtype != "Squiggly" && valSubtype != "StrikeOut" && valSubtype != null) validation.ReportIncorrectEntryValue(valSubtype);
				validation.Start("QuadPoints");
                var valQuadPoints = EntryQuadPoints;
                // A null array is reported as missing; the element loop below runs only when the
                // array exists.
                if (valQuadPoints == null) validation.ReportMissingRequiredEntry();
                if (valQuadPoints != null)
                {
                    var count = valQuadPoints.Count;
                    try
                    {
                        // The cached array gets this element's context for the loop, so a bad item
                        // read by the indexer is reported here; the finally clears it even if a
                        // read throws.
                        mEntryQuadPoints.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            // Reading each item is the check itself; the value is not used.
                            var x = valQuadPoints[i];
                        }
                    }
                    finally
                    {
                        mEntryQuadPoints.ValidationContext = null;
                    }
                }
				validation.Start("IT");
                var valIT = EntryIT;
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

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryQuadPoints = null;

		/// <summary>
		/// <para xml:lang="en">(ABCpdf) From a PDF Reference document: An array of (4 × n) numbers specifying the quadrilaterals comprising the region.</para>
		/// <para xml:lang="en">(PDF Reference) An array of (4 × n) numbers specifying the quadrilaterals comprising the region. The first 8 numbers in the array specify the quadrilateral for the first character, and so on.</para>
		/// </summary>
		/// <value>The value.</value>
		public IList<double> EntryQuadPoints
		{
			get
			{
				// The array wrapper is cached; ClearCache drops it so the next read fetches it
				// from the dictionary again.
				if (mEntryQuadPoints == null)
					mEntryQuadPoints = GetAtomicArrayElement<double>("QuadPoints", false, AtomicTypes.Numbers);
				return mEntryQuadPoints;
			}
			set
			{
				// The setter returns the wrapper now holding the entry, and that replaces the
				// cache.
				mEntryQuadPoints = SetAtomicArrayElement<double>("QuadPoints", AtomicTypes.Numbers, mEntryQuadPoints, value);
            }
		}

		/// <summary>
		/// <para xml:lang="en">(ABCpdf) From a PDF Reference document: A name representing the primary intent.</para>
		/// <para xml:lang="en">(PDF Reference) A name representing the primary intent.</para>
		/// </summary>
		/// <value>The value.</value>
		public string EntryIT
		{
			get
			{
				return GetName("IT");
			}
			set
			{
				SetName("IT", value);
			}
		}

		/// <summary>
		/// Clears the cache of cast strongly typed element members.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached wrapper keeps it from outliving a change to the underlying
			// dictionary.
			mEntryQuadPoints = null;
		}
	}
}
