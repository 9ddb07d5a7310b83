using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents a text annotation dictionary.
	/// </summary>
	/// <remarks>For more information on the properties and methods of this class, please read the PDF 1.7 specification, as defined at: http://www.adobe.com/devnet/pdf/pdf_reference.html.<br/>PDF Elements provide an alternative, lower level way of manipulating PDF files. For high level tasks with text and graphics, however, using regular PDF-authoring APIs is preferred.</remarks>
	public class TextAnnotationElement : MarkupAnnotationElement
	{
		/// <summary>
		/// Creates an empty element. Where possible, an existing element should be found and repurposed instead of creating explicitly. Throws exceptions if an element cannot be created with the supplied cardinality within the specified document.
		/// </summary>
		public TextAnnotationElement()
		{
			// Annotation dictionaries default to indirect objects; the relation constructor may
			// override this before the dictionary is created.
			Indirect = true;
		}

		/// <summary>
		/// Creates an element with the specified atom and host. Throws an Exception if the atom and host are incompatible.		
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host.</param>
		public TextAnnotationElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign returns false rather than throwing when the atom does not fit, so the
			// constructor turns that into an ArgumentException.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(Strings.IncorrectType);
			}
		}
        
		/// <summary>
		/// Creates an element that uses the supplied indirect object. Throws an Exception if the indirect object is of the wrong type.
		/// </summary>
		/// <param name="obj">The object.</param>
		public TextAnnotationElement(IndirectObject obj)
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
		public TextAnnotationElement(Element relation, CreationOptions options=CreationOptions.Default)
			: this()
		{
			// Any other option leaves the indirect default set by the parameterless constructor in
			// place.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// Creation happens only after Indirect is settled, because it decides whether the new
			// dictionary becomes its own object.
			Create(relation.Host);
		}

		/// <summary>
		/// Clones the object such that the clone and the original are independent. If the host and element are mutually consistent, then the clone will remain mutually consistent.
		/// </summary>
		/// <returns>The clone.</returns>
		public override object Clone()
		{
			return Element.Clone<TextAnnotationElement>(this, Indirect);
		}

		/// <summary>
		/// Used to discover required dictionary, or array, entries
		/// </summary>
		/// <param name="entries">List to which to add entries</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				"Subtype",
			});
			if (EntryState != null)
				entries.Add("StateModel");
		}

		/// <summary>
		/// Returns the PDF version in which an entry succeeded or became deprecated. 
		/// </summary>
		/// <remarks>This method generally not of interest to end users.</remarks>
		/// <param name="entry">Entry name.</param>
		/// <returns>The version; or PDFVersion.None in the case of failure.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
            // Entries known to the base classes keep the version given there; only entries the
            // base reports as None are looked up here.
            var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;
			switch (entry)
			{
				case "Subtype":
					version = PDFVersion.PDF10;
					break;
				case "Open":
					version = PDFVersion.PDF10;
					break;
				case "Name":
					version = PDFVersion.PDF10;
					break;
				case "State":
					version = PDFVersion.PDF15;
					break;
				case "StateModel":
					version = PDFVersion.PDF15;
					break;
				case "IT":
					version = PDFVersion.PDF16;
					break;
			}
			// An entry not listed here, and unknown to the base, comes back as PDFVersion.None.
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
                // Start returning false means this element is not to be validated now, so the
                // method returns at once, though the finally block still runs Finish.
                if (!validation.Start(this)) return;
				base.Validate(validation);
				// The context is set only after the base has validated, so the base work is not
				// reported under this element's context.
				ValidationContext = validation;
				validation.Start("Subtype");
				var valSubtype = EntrySubtype;
				if (valSubtype == null) validation.ReportMissingRequiredEntry();
				// Only Text is accepted; a missing Subtype is reported once as missing, not also
				// as an incorrect value.
				if (valSubtype != "Text" && valSubtype != null) validation.ReportIncorrectEntryValue(valSubtype);
				validation.Start("Open");
                // The remaining entries are only read, so a read that throws is caught below and
                // reported against this element.
                var valOpen = EntryOpen;
				validation.Start("Name");
                var valName = EntryName;
				validation.Start("State");
                var valState = EntryState;
				validation.Start("StateModel");
                var valStateModel = EntryStateModel;
				validation.Start("IT");
                var valIT = EntryIT;
			}
			catch (Exception e)
			{
				// Any exception during validation is reported rather than rethrown, so one bad
				// entry does not stop validating the rest of the document.
				validation.ReportException(this, e);
			}
			finally
			{
                // The context is cleared on every exit path so later reads of entries do not
                // report into a finished validation.
                ValidationContext = null;
                validation.Finish(this);
			}
		}

		/// <summary>
		/// <para xml:lang="en">(ABCpdf) From a PDF Reference document: A flag specifying whether the annotation should initially be displayed open.</para>
		/// <para xml:lang="en">(PDF Reference) A flag specifying whether the annotation should initially be displayed open.</para>
		/// </summary>
		/// <value>The value.</value>
		public bool? EntryOpen
		{
			get
			{
				return GetBool("Open");
			}
			set
			{
				SetBool("Open", value);
			}
		}

		/// <summary>
		/// <para xml:lang="en">(ABCpdf) From a PDF Reference document: The name of an icon that is used in displaying the annotation.</para>
		/// <para xml:lang="en">(PDF Reference) The name of an icon that is used in displaying the annotation.</para>
		/// </summary>
		/// <value>The value.</value>
		public string EntryName
		{
			get
			{
				return GetName("Name");
			}
			set
			{
				SetName("Name", value);
			}
		}

		/// <summary>
		/// <para xml:lang="en">(ABCpdf) From a PDF Reference document: A text string representing one of the state values from the state model identified by the StateModel entry. This value represents the state of the annotation immediately subsequent to the recorded transition. The permissible values are defined in the table for the chosen state model.</para>
		/// <para xml:lang="en">(PDF Reference) A text string representing one of the state values from the state model identified by the StateModel entry. This value represents the state of the annotation immediately subsequent to the recorded transition.</para>
		/// </summary>
		/// <value>The value.</value>
		public string EntryState
		{
			get
			{
				return GetString("State");
			}
			set
			{
				SetString("State", value);
			}
		}

		/// <summary>
		/// <para xml:lang="en">(ABCpdf) From a PDF Reference document: A text string representing a state model in which the state of an annotation needs to be understood in relationship to other annotation objects. Valid values are Marked and Review.</para>
		/// <para xml:lang="en">(PDF Reference) A text string representing a state model in which the state of an annotation needs to be understood in relationship to other annotation objects.</para>
		/// </summary>
		/// <value>The value.</value>
		public string EntryStateModel
		{
			get
			{
				return GetString("StateModel");
			}
			set
			{
				SetString("StateModel", value);
			}
		}

		/// <summary>
		/// <para xml:lang="en">(ABCpdf) From a PDF Reference document: A name specifying the intent of the annotation.</para>
		/// <para xml:lang="en">(PDF Reference) A name specifying the intent of the annotation. No special significance is attached to this entry. If the annotation has no IT entry, it is treated as equivalent to one with an IT value of Unknown.</para>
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
		}
	}
}
