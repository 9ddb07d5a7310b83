using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Represents a thread action dictionary.
	/// </summary>
	/// <remarks>For more information on the properties and methods of this class, please read the PDF 1.7 specification, as defined at: http://www.adobe.com/devnet/pdf/pdf_reference.html.<br/>PDF Elements provide an alternative, lower level way of manipulating PDF files. For high level tasks with text and graphics, however, using regular PDF-authoring APIs is preferred.</remarks>
	public class ThreadActionElement : ActionElement
	{
		/// <summary>
		/// Creates an empty element. Where possible, an existing element should be found and repurposed instead of creating explicitly. Throws exceptions if an element cannot be created with the supplied cardinality within the specified document.
		/// </summary>
		public ThreadActionElement()
		{
		}

		/// <summary>
		/// Creates an element with the specified atom and host. Throws an Exception if the atom and host are incompatible.		
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host.</param>
		public ThreadActionElement(Atom atom, IndirectObject host)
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
		public ThreadActionElement(IndirectObject obj)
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
		public ThreadActionElement(Element relation, CreationOptions options=CreationOptions.Default)
			: this()
		{
			// This constructor leaves Indirect at the base default unless an option sets it.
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
			return Element.Clone<ThreadActionElement>(this, Indirect);
		}

		/// <summary>
		/// Used to discover required dictionary, or array, entries
		/// </summary>
		/// <param name="entries">List to which to add entries</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				"S",
				"D",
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
				case "S":
					version = PDFVersion.PDF10;
					break;
				case "F":
					version = PDFVersion.PDF10;
					break;
				case "D":
					version = PDFVersion.PDF10;
					break;
				case "B":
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
				validation.Start("S");
				var valS = EntryS;
				if (valS == null) validation.ReportMissingRequiredEntry();
				// Only Thread is a valid action type; a null S was already reported as missing.
				if (valS != "Thread" && valS != null) validation.ReportIncorrectEntryValue(valS);
				validation.Start("F");
                var valF = EntryF;
				if (valF != null)
					valF.Validate(validation);
				validation.Start("D");
                var valD = EntryD;
                // D may be a number, a string or a thread dictionary; the number and string are
                // read only so that a bad atom throws into the catch block.
                if (valD != null && valD.Atom is NumAtom)
                    { var count = ((NumAtom)valD.Atom).Num; }
                if (valD != null && valD.Atom is StringAtom)
                    { var text = ((StringAtom)valD.Atom).Text; }
                if (valD != null)
                    valD.Validate(validation);
				validation.Start("B");
                var valB = EntryB;
                // B may be a number or a bead dictionary; the number is read only to bring out a
                // read error.
                if (valB != null && valB.Atom is NumAtom)
                    { var count = ((NumAtom)valB.Atom).Num; }
                if (valB != null)
                    valB.Validate(validation);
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
		protected FileSpecificationElement mEntryF = null;

		/// <summary>
		/// <para xml:lang="en">(ABCpdf) From a PDF Reference document: A file identifier of the application or document that contains the destination bead, if it is in a different document.</para>
		/// <para xml:lang="en">(PDF Reference) A file identifier of the application or document that contains the destination bead, if it is in a different document. If this entry is absent, the destination is in the same PDF file as the action.</para>
		/// </summary>
		/// <value>The value.</value>
		public FileSpecificationElement EntryF
		{
			get
			{
				if (mEntryF == null)
					mEntryF = GetElement<FileSpecificationElement>("F", false, ElementFactories.FileSpecificationFactory);
				return mEntryF;
			}
			set
			{
				mEntryF = SetElement<FileSpecificationElement>("F", false, ElementFactories.FileSpecificationFactory, value);
			}
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryD = null;

		/// <summary>
		/// <para xml:lang="en">(ABCpdf) From a PDF Reference document: Specifies the thread to be followed, either as a thread dictionary, as a zero-based index into the document’s list of threads, or as the title of the thread.</para>
		/// <para xml:lang="en">(PDF Reference) Specifies the thread to be followed, either as a thread dictionary, as a zero-based index into the document’s list of threads, or as the title of the thread.</para>
		/// </summary>
		/// <value>The value.</value>
		public Element EntryD
		{
			get
			{
				if (mEntryD == null)
				{
                    // The raw atom is kept for the number and string cases so the element wraps
                    // the entry as stored, which may be a reference, while the resolved atom only
                    // picks the kind.
                    var atom = DictAtom["D"];
                    var intAtom = Host.Resolve(atom);
                    // An absent D leaves the cache null, so each read checks the dictionary again.
                    if (intAtom != null)
                    {
                        if (intAtom is NumAtom)
                            mEntryD = new Element(atom, Host);
                        else if (intAtom is StringAtom)
                            mEntryD = new Element(atom, Host);
                        else
						    mEntryD = GetElement<ThreadElement>("D", true, null);
                    }
				}
				return mEntryD;
			}
			set
			{
                // Numbers and strings are written directly and a ThreadElement indirectly; any
                // other element is written indirectly with the type detected, and null writes null
                // to D.
                if (value != null && value.Atom is NumAtom)
					mEntryD = SetElement<Element>("D", false, ElementFactories.AutodetectFactory, value);
                else if (value != null && value.Atom is StringAtom)
					mEntryD = SetElement<Element>("D", false, ElementFactories.AutodetectFactory, value);
				else if (value is ThreadElement)
					mEntryD = SetElement<ThreadElement>("D", true, null, value as ThreadElement);
				else if (value != null)
					mEntryD = SetElement<Element>("D", true, ElementFactories.AutodetectFactory, value);
				else
					mEntryD = SetElement<Element>("D", false, null, null);
			}
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryB = null;

		/// <summary>
		/// <para xml:lang="en">(ABCpdf) From a PDF Reference document: Specifies the bead to be visited within the destination thread.</para>
		/// <para xml:lang="en">(PDF Reference) Specifies the bead to be visited within the destination thread. If this entry is absent, the viewer application should go to the first bead in the thread. Beads are numbered from 0, in the order in which they appear in the thread's linked list.</para>
		/// </summary>
		/// <value>The value.</value>
		public Element EntryB
		{
			get
			{
				if (mEntryB == null)
				{
                    var atom = DictAtom["B"];
                    // As with D, the resolved atom decides only whether B is a bead index or a
                    // bead dictionary.
                    var intAtom = Host.Resolve(atom);
                    if (intAtom != null)
                    {
                        if (intAtom is NumAtom)
                            mEntryB = new Element(atom, Host);
                        else
						    mEntryB = GetElement<BeadElement>("B", true, null);
                    }
				}
				return mEntryB;
			}
			set
			{
                // A numeric index is written directly and a bead or any other element indirectly;
                // null writes null to B.
                if (value != null && value.Atom is NumAtom)
					mEntryB = SetElement<Element>("B", false, ElementFactories.AutodetectFactory, value);
				else if (value is BeadElement)
					mEntryB = SetElement<BeadElement>("B", true, null, value as BeadElement);
				else if (value != null)
					mEntryB = SetElement<Element>("B", true, ElementFactories.AutodetectFactory, value);
				else
					mEntryB = SetElement<Element>("B", false, null, null);
			}
		}

		/// <summary>
		/// Clears the cache of cast strongly typed element members.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// All three cached entries are dropped so that D and B are worked out again from the
			// dictionary on the next read.
			mEntryF = null;
			mEntryD = null;
			mEntryB = null;
		}
	}
}
