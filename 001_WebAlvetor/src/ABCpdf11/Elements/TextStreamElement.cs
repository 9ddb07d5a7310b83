using System;
using System.Windows;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents a text stream.
	/// </summary>
	/// <remarks>For more information on the properties and methods of this class, please read the PDF 1.7 specification, as defined at: http://www.adobe.com/devnet/pdf/pdf_reference.html.<br/>PDF Elements provide an alternative, lower level way of manipulating PDF files. For high level tasks with text and graphics, however, using regular PDF-authoring APIs is preferred.</remarks>
	public class TextStreamElement : StreamElement
	{
		/// <summary>
		/// Creates an empty element. Where possible, an existing element should be found and repurposed instead of creating explicitly. Throws exceptions if an element cannot be created with the supplied cardinality within the specified document.
		/// </summary>
		public TextStreamElement()
		{
			// Text streams default to indirect objects.
			Indirect = true;
		}

		/// <summary>
		/// Creates an element with the specified atom and host. Throws an Exception if the atom and host are incompatible.		
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host.</param>
		public TextStreamElement(Atom atom, IndirectObject host)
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
		public TextStreamElement(IndirectObject obj)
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
		public TextStreamElement(Element relation, CreationOptions options=CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Returns the PDF version in which an entry succeeded or became deprecated. 
		/// </summary>
		/// <remarks>This method generally not of interest to end users.</remarks>
		/// <param name="entry">Entry name.</param>
		/// <returns>The version; or PDFVersion.None in the case of failure.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Every known entry is capped from below at PDF 1.5: anything the base reports as earlier
			// becomes PDF15.
			var version = base.GetEntryVersion(entry);
			if (version == PDFVersion.None) return PDFVersion.None;
			if (version < PDFVersion.PDF15) return PDFVersion.PDF15;
			// An entry the base reports at PDF 1.5 or later keeps the base
			// version.
			return version;
		}
	}
}
