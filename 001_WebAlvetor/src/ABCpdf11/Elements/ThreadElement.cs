using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents a thread dictionary.
	/// </summary>
	/// <remarks>For more information on the properties and methods of this class, please read the PDF 1.7 specification, as defined at: http://www.adobe.com/devnet/pdf/pdf_reference.html.<br/>PDF Elements provide an alternative, lower level way of manipulating PDF files. For high level tasks with text and graphics, however, using regular PDF-authoring APIs is preferred.</remarks>
	public class ThreadElement : Element
	{
		/// <summary>
		/// Creates an empty element. Where possible, an existing element should be found and repurposed instead of creating explicitly. Throws exceptions if an element cannot be created with the supplied cardinality within the specified document.
		/// </summary>
		public ThreadElement()
		{
			// Thread dictionaries default to indirect objects.
			Indirect = true;
		}

		/// <summary>
		/// Creates an element with the specified atom and host. Throws an Exception if the atom and host are incompatible.		
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host.</param>
		public ThreadElement(Atom atom, IndirectObject host)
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
		public ThreadElement(IndirectObject obj)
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
		public ThreadElement(Element relation, CreationOptions options=CreationOptions.Default)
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
			return Element.Clone<ThreadElement>(this, Indirect);
		}

		/// <summary>
		/// Repurposes and returns this element, or else generates an appropriate exception, if the atom is incompatible. Throws an exception on failure.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host.</param>
		/// <returns><c>true</c> if successful.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base assignment must succeed and the atom must be a dictionary; anything else
			// fails, and the constructors then throw.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Used to discover required dictionary, or array, entries
		/// </summary>
		/// <param name="entries">List to which to add entries</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				"F",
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
				case "F":
					version = PDFVersion.PDF10;
					break;
				case "I":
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
				// Type is optional, but when present it must be Thread.
				if (valType != "Thread" && valType != null) validation.ReportIncorrectEntryValue(valType);
				validation.Start("F");
                var valF = EntryF;
				if (valF == null) validation.ReportMissingRequiredEntry();
				if (valF != null)
				{
					// The first bead must be an indirect object; this is reported even though the
					// bead is still validated.
					if (valF.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					valF.Validate(validation);
				}
				validation.Start("I");
                var valI = EntryI;
				if (valI != null)
					valI.Validate(validation);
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
		/// <para xml:lang="en">(ABCpdf) From a PDF Reference document: The type of PDF Elements that this dictionary describes.</para>
		/// <para xml:lang="en">(PDF Reference) The type of PDF Elements that this dictionary describes; must be Thread for a thread dictionary.</para>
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

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected BeadElement mEntryF = null;

		/// <summary>
		/// <para xml:lang="en">(ABCpdf) From a PDF Reference document: The first bead in the thread.</para>
		/// <para xml:lang="en">(PDF Reference) The first bead in the thread.</para>
		/// </summary>
		/// <value>The value.</value>
		public BeadElement EntryF
		{
			get
			{
				if (mEntryF == null)
					mEntryF = GetElement<BeadElement>("F", true, null);
				return mEntryF;
			}
			set
			{
				// Writing F stores the bead as indirect.
				mEntryF = SetElement<BeadElement>("F", true, null, value);
			}
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected DocumentInformationElement mEntryI = null;

		/// <summary>
		/// <para xml:lang="en">(ABCpdf) From a PDF Reference document: The thread’s information dictionary, which contains information about the thread</para>
		/// <para xml:lang="en">(PDF Reference) The thread’s information dictionary, which contains information about the thread (aside from its content, which is about the document as a whole, so the document information dictionary should be used for this.</para>
		/// </summary>
		/// <value>The value.</value>
		public DocumentInformationElement EntryI
		{
			get
			{
				if (mEntryI == null)
					mEntryI = GetElement<DocumentInformationElement>("I", false, null);
				return mEntryI;
			}
			set
			{
				mEntryI = SetElement<DocumentInformationElement>("I", false, null, value);
			}
		}

		/// <summary>
		/// Clears the cache of cast strongly typed element members.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Both cached entries are dropped so they are read again from the dictionary.
			mEntryF = null;
			mEntryI = null;
		}
	}
}
