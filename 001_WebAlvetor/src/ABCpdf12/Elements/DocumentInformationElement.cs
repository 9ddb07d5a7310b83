using System;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Represents a document information dictionary.
	/// </summary>
	/// <seealso cref="WebAlvetor.ABCpdf12.Document.Info">Document.Info</seealso>
	public class DocumentInformationElement : Element
	{
		/// <summary>
		/// Default constructor- creates unassigned element.
		/// </summary>
		public DocumentInformationElement() : base()
		{
			// The information dictionary defaults to indirect; the relation constructor can still
			// override this with an explicit Direct option.
			Indirect = true;
			// Entries other than the listed ones are accepted, because this dictionary allows
			// custom keys.
			AnyEntryOK = true;
		}

		/// <summary>
		/// New <see cref="DocumentInformationElement"/> object.
		/// </summary>
		/// <param name="atom">Atom containing data</param>
		/// <param name="host">The host or null</param>
		/// <exception cref="System.ArgumentException">Atom is not contained inside host.</exception>
		public DocumentInformationElement(WebAlvetor.ABCpdf12.Atoms.Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new System.ArgumentException(iv("G3FVBwgFSCQSGk1A40XhTzdnVBdL5s53"));
			}
		}

		/// <summary>
		/// Constructor suitable to initialize a document information dictionary and assign it to an <see cref="Objects.IndirectObject"/>.
		/// </summary>
		/// <param name="obj">Host object</param>
		/// <exception cref="System.ArgumentException">Indirect markup is not suitable.</exception>
		public DocumentInformationElement(WebAlvetor.ABCpdf12.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new System.ArgumentException(iv("G3FVBwgFSCQSGk1A40XhTzdNdedw/43c"));
			}
		}

		/// <summary>
		/// New <see cref="DocumentInformationElement"/> object.
		/// </summary>
		/// <param name="relation">Element of which host will be used</param>
		/// <param name="options">Creation options</param>
		public DocumentInformationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		#region Assign

		/// <summary>
		/// Assigns an <see cref="Atom"/> to a host.
		/// </summary>
		/// <param name="atom">Atom containing data for <see cref="DocumentInformationElement"/></param>
		/// <param name="host">The host or null</param>
		/// <returns><see cref="bool">true</see> if assignment can be done, <see cref="bool">false</see> otherwise</returns>
		public override bool Assign(WebAlvetor.ABCpdf12.Atoms.Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host)
		{
			// Only a dictionary atom can back this element; any other atom makes Assign return
			// false.
			return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf12.Atoms.DictAtom;
		}

		#endregion

		#region Convenience

		/// <summary>
		/// Creates a clone of this <see cref="DocumentInformationElement"/>.
		/// </summary>
		/// <returns>Clone.</returns>
		public override object Clone()
		{
			return Clone(this, Indirect);
		}

		#endregion

		#region Version

		/// <summary>
		/// Returns the entry version.
		/// </summary>
		/// <param name="entry">Entry.</param>
		/// <returns>Version.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != 0) return v;
			// Most entries carry the deprecated flag OR-ed with their introducing version, so one
			// returned value holds both facts.
			if (entry == iv("G3FVBwgFSDBU")) return PDFVersion.PDF11 | PDFVersion.PDF20Deprecated;
			if (entry == iv("G3FVBwgFQB1c")) return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			if (entry == iv("G3FVBwgFSDBV")) return PDFVersion.PDF11 | PDFVersion.PDF20Deprecated;
			if (entry == iv("G3FVBwgFSDBQ")) return PDFVersion.PDF11 | PDFVersion.PDF20Deprecated;
			if (entry == iv("G3FVBwgFQB1d")) return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			if (entry == iv("G3FVBwgFQB1_")) return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			// The two entries here without the deprecated flag report only the version that
			// introduced them.
			if (entry == iv("G3FVBwgFQB1f")) return PDFVersion.PDF10;
			if (entry == iv("G3FVBwgFSDBH")) return PDFVersion.PDF11;
			if (entry == iv("G3FVBwgFQB0l")) return PDFVersion.PDF13 | PDFVersion.PDF20Deprecated;
			return v;
		}

		#endregion

		#region Validation

		/// <summary>
		/// Validates the element.
		/// </summary>
		/// <param name="validation">Validation state.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// A false Start skips the checks, but Finish still runs in the finally block.
				if (!validation.Start(this)) return;

				#region Uber
				base.Validate(validation);
				#endregion

				#region Recursion
				ValidationContext = validation;
				#endregion

				#region Title
				validation.Start(iv("G3FVBwgFSDBU"));
                // The value is discarded on purpose: reading it makes the accessor throw if the
                // entry has the wrong type, and the catch block reports that exception.
                _ = EntryTitle;
                #endregion

                #region Author
                validation.Start(iv("G3FVBwgFQB1c"));
                _ = EntryAuthor;
                #endregion

                #region Subject
                validation.Start(iv("G3FVBwgFSDBV"));
                _ = EntrySubject;
                #endregion

                #region Keywords
                validation.Start(iv("G3FVBwgFSDBQ"));
                _ = EntryKeywords;
                #endregion

                #region Creator
                validation.Start(iv("G3FVBwgFQB1d"));
                _ = EntryCreator;
                #endregion

                #region Producer
                validation.Start(iv("G3FVBwgFQB1_"));
                _ = EntryProducer;
                #endregion

                #region CreationDate
                validation.Start(iv("G3FVBwgFQB1f"));
                _ = EntryCreationDate;
                #endregion

                #region ModDate
                validation.Start(iv("G3FVBwgFSDBH"));
                _ = EntryModDate;
                #endregion

                #region Trapped
                validation.Start(iv("G3FVBwgFQB0l"));
				// Trapped is read as a name, and a missing value is allowed.
				string e_entry_trapped = EntryTrapped;
				// Only three name values are accepted; any other present value is reported.
				if (e_entry_trapped != iv("G3FVBwgFRGD9") && e_entry_trapped != iv("G3FVBwgFRGD8") && e_entry_trapped != iv("G3FVBwgFRGj/") && e_entry_trapped != null)
				{
					validation.ReportIncorrectEntryValue(e_entry_trapped);
				}
				#endregion
			}
			catch (System.Exception x)
			{
				validation.ReportException(this, x);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion Validation

		#region Entries

		/// <summary>
		/// Title entry.
		/// </summary>
		/// <exception cref="Atoms.AtomException">Entry is wrongly typed or not present.</exception>
		public string EntryTitle
		{
			// Dates are handled as raw strings here, so no date parsing or format checking happens
			// in this accessor.
			get { return GetString(iv("G3FVBwgFSDBU")); }
			set { SetString(iv("G3FVBwgFSDBU"), value); }
		}

		/// <summary>
		/// Author entry.
		/// </summary>
		/// <exception cref="Atoms.AtomException">Entry is wrongly typed or not present.</exception>
		public string EntryAuthor
		{
			get { return GetString(iv("G3FVBwgFQB1c")); }
			set { SetString(iv("G3FVBwgFQB1c"), value); }
		}

		/// <summary>
		/// Subject entry.
		/// </summary>
		/// <exception cref="Atoms.AtomException">Entry is wrongly typed or not present.</exception>
		public string EntrySubject
		{
			get { return GetString(iv("G3FVBwgFSDBV")); }
			set { SetString(iv("G3FVBwgFSDBV"), value); }
		}

		/// <summary>
		/// Keywords entry.
		/// </summary>
		/// <exception cref="Atoms.AtomException">Entry is wrongly typed or not present.</exception>
		public string EntryKeywords
		{
			get { return GetString(iv("G3FVBwgFSDBQ")); }
			set { SetString(iv("G3FVBwgFSDBQ"), value); }
		}

		/// <summary>
		/// Creator entry.
		/// </summary>
		/// <exception cref="Atoms.AtomException">Entry is wrongly typed or not present.</exception>
		public string EntryCreator
		{
			get { return GetString(iv("G3FVBwgFQB1d")); }
			set { SetString(iv("G3FVBwgFQB1d"), value); }
		}

		/// <summary>
		/// Producer entry.
		/// </summary>
		/// <exception cref="Atoms.AtomException">Entry is wrongly typed or not present.</exception>
		public string EntryProducer
		{
			get { return GetString(iv("G3FVBwgFQB1_")); }
			set { SetString(iv("G3FVBwgFQB1_"), value); }
		}

		/// <summary>
		/// CreationDate entry.
		/// </summary>
		/// <exception cref="Atoms.AtomException">Entry is wrongly typed or not present.</exception>
		public string EntryCreationDate
		{
			get { return GetString(iv("G3FVBwgFQB1f")); }
			set { SetString(iv("G3FVBwgFQB1f"), value); }
		}

		/// <summary>
		/// ModDate entry.
		/// </summary>
		/// <exception cref="Atoms.AtomException">Entry is wrongly typed or not present.</exception>
		public string EntryModDate
		{
			get { return GetString(iv("G3FVBwgFSDBH")); }
			set { SetString(iv("G3FVBwgFSDBH"), value); }
		}

		/// <summary>
		/// Trapped entry.
		/// </summary>
		/// <exception cref="Atoms.AtomException">Entry is wrongly typed or not present.</exception>
		public string EntryTrapped
		{
			get { return GetName(iv("G3FVBwgFQB0l")); }
			set { SetName(iv("G3FVBwgFQB0l"), value); }
		}

		#endregion

		#region Debug

		/// <summary>
		/// Resets the element.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
		}

		#endregion

	}
}
