/*
 * Wraps a document information dictionary. Its parameterless constructor marks it Indirect and
 * sets AnyEntryOK, and it exposes nine properties, eight read as strings and one as a name. Each
 * property reads and writes straight through GetString, SetString, GetName or SetName, with no
 * cached fields, so ClearCache has only base state to drop. GetEntryVersion maps each known key to
 * a PDF version, mostly combined with PDF20Deprecated. Validate starts each entry in turn but
 * tests a value only for Trapped.
 */
using System;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	///------------------------------------------------------------------------
	///	<summary>
	///		Element that wraps the document information dictionary file
	///		specification, ISO32000-7.7.6(0)
	///	</summary>
	///------------------------------------------------------------------------
	public class DocumentInformationElement : Element
	{
		///--------------------------------------------------------------------
		///	<summary>
		///		Constructs an instance ready for Assign
		///	</summary>
		///--------------------------------------------------------------------
		public DocumentInformationElement() : base()
		{
			// Set in the parameterless constructor, so every other constructor inherits them
			// through this(). Example: new DocumentInformationElement(relation) with Default
			// creates an indirect dictionary, while CreationOptions.Direct switches Indirect off
			// before Create runs.
			Indirect = true;
			AnyEntryOK = true;
		}

		///--------------------------------------------------------------------
		///	<summary>
		///		Constructs an instance initialised with an Atom and host IndirectObject
		///	</summary>
		///--------------------------------------------------------------------
		public DocumentInformationElement(Atom atom, IndirectObject host) : this()
		{
			// This fails when base.Assign fails or the atom is not a DictAtom (see the Assign
			// override below), and then throws ArgumentException.
			if ( !Assign(atom, host) )
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		///------------------------------------------------------------------------
		/// <summary>
		///		Constructs an instance initialised with an indirect object
		/// </summary>
		///
		/// <param name="obj">
		///		The indirect object to initialise the instance from
		/// </param>
		///------------------------------------------------------------------------
		public DocumentInformationElement(IndirectObject obj) : this()
		{
			// Assign(IndirectObject) comes from the base class; a false result becomes an
			// ArgumentException.
			if ( !Assign(obj) ) throw new ArgumentException(am.bkj(1512992830));
		}

		///--------------------------------------------------------------------
		///	<summary>
		///		Constructs an instance initialised with a relation
		///	</summary>
		///
		/// <param name="relation">
		///		Element to create within
		/// </param>
		/// <param name="options">
		///		Explicitly creation options which will override
		///		a relations direct or indirect setting
		/// </param>
		///--------------------------------------------------------------------
		public DocumentInformationElement(
            Element relation,
            CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Default leaves Indirect true, as set by this(); only Direct turns it off.
			if ( options == CreationOptions.Indirect ) Indirect = true;
			if ( options == CreationOptions.Direct ) Indirect = false;

			// Create runs only after Indirect is settled. A null relation throws
			// NullReferenceException when Host is read.
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// base.Assign runs first, and the DictAtom test is reached only when it succeeds.
			return base.Assign(atom, host)
				&& Atom is DictAtom
			;
		}

		public override object Clone()
		{
			return Clone<DocumentInformationElement>(this, Indirect);
		}

		public override PDFVersion GetEntryVersion(String entry)
		{
			// Keys the base class knows win. An unknown key falls through all nine tests and
			// returns PDFNone.
			PDFVersion version = base.GetEntryVersion(entry);
			if ( version != PDFVersion.PDFNone ) return version;
            // The | combines a base version with PDF20Deprecated into one value. Example: the key
            // used by EntryTitle yields PDF11 with the deprecation flag, while the keys used by
            // EntryCreationDate and EntryModDate carry no flag.
            if ( entry == am.bkj(1513011573) ) return PDFVersion.PDF11 | PDFVersion.PDF20Deprecated/*Title*/;
            if ( entry == am.bkj(1513011521) ) return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated/*Author*/;
            if ( entry == am.bkj(1512992675) ) return PDFVersion.PDF11 | PDFVersion.PDF20Deprecated/*Subject*/;
            if ( entry == am.bkj(1513011518) ) return PDFVersion.PDF11 | PDFVersion.PDF20Deprecated/*Keywords*/;
            if ( entry == am.bkj(1513011538) ) return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated/*Creator*/;
            if ( entry == am.bkj(1513011465) ) return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated/*Producer*/;
            if ( entry == am.bkj(1512991744) ) return PDFVersion.PDF10/*CreationDate*/;
            if ( entry == am.bkj(1512991798) ) return PDFVersion.PDF11/*ModDate*/;
            if ( entry == am.bkj(1513011500) ) return PDFVersion.PDF13 | PDFVersion.PDF20Deprecated/*Trapped*/;
			return PDFVersion.PDFNone;
		}

		///--------------------------------------------------------------------
		///	<summary>
		///		Validates the element, reporting any problems found
		///	</summary>
		///
		///	<param name="validation">
		///		The validation context for the element
		///	</param>
		///--------------------------------------------------------------------
		public override void Validate(Validation validation)
		{
			try
			{
				// An early return still runs the finally block, so Finish(this) and the
				// ValidationContext reset happen on this path too.
				if ( !validation.Start(this) )
				{
					return;
				}

				base.Validate(validation);

				ValidationContext = validation;

				// Each of the first eight entries is started and read through its property, with
				// no value test after it. If a getter throws, control jumps to the catch block and
				// the entries after it are not checked.
				validation.Start(am.bkj(1513011573));
				String entrytitle = EntryTitle;

				validation.Start(am.bkj(1513011521));
				String entryauthor = EntryAuthor;

				validation.Start(am.bkj(1512992675));
				String entrysubject = EntrySubject;

				validation.Start(am.bkj(1513011518));
				String entrykeywords = EntryKeywords;

				validation.Start(am.bkj(1513011538));
				String entrycreator = EntryCreator;

				validation.Start(am.bkj(1513011465));
				String entryproducer = EntryProducer;

				validation.Start(am.bkj(1512991744));
				String entrycreationdate = EntryCreationDate;

				validation.Start(am.bkj(1512991798));
				String entrymoddate = EntryModDate;

				validation.Start(am.bkj(1513011500));
				String entrytrapped = EntryTrapped;
				// Trapped may be absent (null) or equal one of three accepted names; any other
				// name is reported. Example: a value that matches none of the three passes all
				// three != tests and is reported with its own text.
				if ( entrytrapped != am.bkj(1513011480) && entrytrapped != am.bkj(1513011479) && entrytrapped != am.bkj(1512969958) && entrytrapped != null )
				{
					validation.ReportIncorrectEntryValue(entrytrapped);
				}
			}

			catch ( Exception exception )
			{
				// The exception is reported against this element and not rethrown, so the caller
				// carries on after this element's Finish.
				validation.ReportException(this, exception);
			}

			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		///--------------------------------------------------------------------
		/// <summary>
		///		Title entry
		///	</summary>
		///--------------------------------------------------------------------
		public String EntryTitle
		{
			get
			{
				// No field caches this value, so each read goes back to GetString with the same
				// key the setter writes.
				return GetString(am.bkj(1513011573));
			}
			set
			{
				SetString(am.bkj(1513011573), value);
			}
		}

		///--------------------------------------------------------------------
		/// <summary>
		///		Author entry
		///	</summary>
		///--------------------------------------------------------------------
		public String EntryAuthor
		{
			get
			{
				return GetString(am.bkj(1513011521));
			}
			set
			{
				SetString(am.bkj(1513011521), value);
			}
		}

		///--------------------------------------------------------------------
		/// <summary>
		///		Subject entry
		///	</summary>
		///--------------------------------------------------------------------
		public String EntrySubject
		{
			get
			{
				return GetString(am.bkj(1512992675));
			}
			set
			{
				SetString(am.bkj(1512992675), value);
			}
		}

		///--------------------------------------------------------------------
		/// <summary>
		///		Keywords entry
		///	</summary>
		///--------------------------------------------------------------------
		public String EntryKeywords
		{
			get
			{
				return GetString(am.bkj(1513011518));
			}
			set
			{
				SetString(am.bkj(1513011518), value);
			}
		}

		///--------------------------------------------------------------------
		/// <summary>
		///		Creator entry
		///	</summary>
		///--------------------------------------------------------------------
		public String EntryCreator
		{
			get
			{
				return GetString(am.bkj(1513011538));
			}
			set
			{
				SetString(am.bkj(1513011538), value);
			}
		}

		///--------------------------------------------------------------------
		/// <summary>
		///		Producer entry
		///	</summary>
		///--------------------------------------------------------------------
		public String EntryProducer
		{
			get
			{
				return GetString(am.bkj(1513011465));
			}
			set
			{
				SetString(am.bkj(1513011465), value);
			}
		}

		///--------------------------------------------------------------------
		/// <summary>
		///		CreationDate entry
		///	</summary>
		///--------------------------------------------------------------------
		public String EntryCreationDate
		{
			get
			{
				// CreationDate is handled as a plain string; nothing in this class parses it or
				// checks its format, and ModDate is handled the same way.
				return GetString(am.bkj(1512991744));
			}
			set
			{
				SetString(am.bkj(1512991744), value);
			}
		}

		///--------------------------------------------------------------------
		/// <summary>
		///		ModDate entry
		///	</summary>
		///--------------------------------------------------------------------
		public String EntryModDate
		{
			get
			{
				return GetString(am.bkj(1512991798));
			}
			set
			{
				SetString(am.bkj(1512991798), value);
			}
		}

		///--------------------------------------------------------------------
		/// <summary>
		///		Trapped entry
		///	</summary>
		///--------------------------------------------------------------------
		public String EntryTrapped
		{
			get
			{
				// Trapped is read and written as a name through GetName and SetName, unlike the
				// other eight entries, which use the string accessors.
				return GetName(am.bkj(1513011500));
			}
			set
			{
				SetName(am.bkj(1513011500), value);
			}
		}


		///--------------------------------------------------------------------
		/// <summary>
		///		Calls base and clears any references
        ///		cached by the instance.
		/// </summary>
		///--------------------------------------------------------------------
		public override void ClearCache()
		{
			// This class has no cached fields of its own, so only the base cache is cleared.
			base.ClearCache();
		}

	}
}
