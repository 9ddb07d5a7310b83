using System;
using System.Collections.Generic;
using System.Windows;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents a timespan dictionary.
	/// </summary>
	/// <remarks>For more information on the properties and methods of this class, please read the PDF 1.7 specification, as defined at: http://www.adobe.com/devnet/pdf/pdf_reference.html.<br/>PDF Elements provide an alternative, lower level way of manipulating PDF files. For high level tasks with text and graphics, however, using regular PDF-authoring APIs is preferred.</remarks>
	public class TimespanElement : Element
	{
		/// <summary>
		/// Creates an empty element. Where possible, an existing element should be found and repurposed instead of creating explicitly. Throws exceptions if an element cannot be created with the supplied cardinality within the specified document.
		/// </summary>
		public TimespanElement()
		{
		}

		/// <summary>
		/// Creates an element with the specified atom and host. Throws an Exception if the atom and host are incompatible.		
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host.</param>
		public TimespanElement(Atom atom, IndirectObject host)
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
		public TimespanElement(IndirectObject obj)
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
		public TimespanElement(Element relation, CreationOptions options=CreationOptions.Default)
			: this()
		{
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
			return Element.Clone<TimespanElement>(this, Indirect);
		}

		/// <summary>
		/// Repurposes and returns this element, or else generates an appropriate exception, if the atom is incompatible. Throws an exception on failure.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host.</param>
		/// <returns><c>true</c> if successful.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Only a dictionary atom may back a timespan; any other atom makes Assign return
			// false.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Used to discover required dictionary, or array, entries
		/// </summary>
		/// <param name="entries">List to which to add entries</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// S and V are required; Type is optional.
			entries.AddRange(new string[] {
				"S",
				"V",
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
				case "Type":
					version = PDFVersion.PDF10;
					break;
				case "S":
					version = PDFVersion.PDF10;
					break;
				case "V":
					version = PDFVersion.PDF10;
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
				validation.Start("Type");
				var valType = EntryType;
				// Type may be absent, but when present it must be Timespan.
				if (valType != "Timespan" && valType != null) validation.ReportIncorrectEntryValue(valType);
				validation.Start("S");
				var valS = EntryS;
				if (valS == null) validation.ReportMissingRequiredEntry();
				// S is the only accepted scheme, so any other name is reported as incorrect.
				if (valS != "S" && valS != null) validation.ReportIncorrectEntryValue(valS);
				validation.Start("V");
				// V is required; a missing or non-numeric value gives no value here and is
				// reported as missing.
				if (!EntryV.HasValue) validation.ReportMissingRequiredEntry();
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
		/// <para xml:lang="en">(ABCpdf) From a PDF Reference document: The type of PDF object that this dictionary describes.</para>
		/// <para xml:lang="en">(PDF Reference) The type of PDF object that this dictionary describes; if present, must be Timespan for a timespan dictionary.</para>
		/// </summary>
		/// <value>The value.</value>
		public string EntryType
		{
			get
			{
				return GetName("Type");
			}
			set
			{
				SetName("Type", value);
			}
		}

		/// <summary>
		/// <para xml:lang="en">(ABCpdf) From a PDF Reference document: The scheme used in interpreting the time span.</para>
		/// <para xml:lang="en">(PDF Reference) The scheme used in interpreting the time span. The only valid value is S, indicating that the value is a number of seconds.</para>
		/// </summary>
		/// <value>The value.</value>
		public string EntryS
		{
			get
			{
				return GetName("S");
			}
			set
			{
				SetName("S", value);
			}
		}

		/// <summary>
		/// <para xml:lang="en">(ABCpdf) From a PDF Reference document: The value of the time span.</para>
		/// <para xml:lang="en">(PDF Reference) The value of the time span, interpreted according to the S entry.</para>
		/// </summary>
		/// <value>The value.</value>
		public double? EntryV
		{
			get
			{
				// A missing V gives null, and Validate reports it.
				return GetReal("V");
			}
			set
			{
				SetReal("V", value);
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
