using System;
using System.Windows;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents a text field dictionary.
	/// </summary>
	/// <remarks>For more information on the properties and methods of this class, please read the PDF 1.7 specification, as defined at: http://www.adobe.com/devnet/pdf/pdf_reference.html.<br/>PDF Elements provide an alternative, lower level way of manipulating PDF files. For high level tasks with text and graphics, however, using regular PDF-authoring APIs is preferred.</remarks>
	public class TextFieldElement : FieldElement
	{
		/// <summary>
		/// Creates an empty element. Where possible, an existing element should be found and repurposed instead of creating explicitly. Throws exceptions if an element cannot be created with the supplied cardinality within the specified document.
		/// </summary>
		public TextFieldElement()
		{
			// Text field dictionaries default to indirect objects.
			Indirect = true;
		}

		/// <summary>
		/// Creates an element with the specified atom and host. Throws an Exception if the atom and host are incompatible.		
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host.</param>
		public TextFieldElement(Atom atom, IndirectObject host)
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
		public TextFieldElement(IndirectObject obj)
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
		public TextFieldElement(Element relation, CreationOptions options=CreationOptions.Default)
			: this()
		{
			// Only the Indirect and Direct options change the default; other values keep it.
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
			return Element.Clone<TextFieldElement>(this, Indirect);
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
			// DataPrep is the only entry this class adds, and it needs PDF 1.7 extension level 3;
			// any other entry gives None.
			if (entry == "DataPrep") version = PDFVersion.PDF17Extension3;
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
                // When Start declines this element, nothing is validated, but Finish still runs in
                // the finally block.
                if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("DataPrep");
                // DataPrep is optional, so it is only read; a read that throws is reported by the
                // catch block.
                var valDataPrep = EntryDataPrep;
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
		/// <para xml:lang="en">(ABCpdf) From a PDF Reference document: The placement of the value of the form field after certain modifications have automatically been made to it through ECMAScript.</para>
		/// <para xml:lang="en">(PDF Reference) The placement of the value of the form field after certain modifications have automatically been made to it through ECMAScript.</para>
		/// </summary>
		/// <value>The value.</value>
		public double? EntryDataPrep
		{
			get
			{
				// Returns null when the entry is absent.
				return GetReal("DataPrep");
			}
			set
			{
				SetReal("DataPrep", value);
			}
		}

		/// <summary>
		/// Clears the cache of cast strongly typed element members.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
