using System;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using System.Collections.Generic;


namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// A PDF named action
	/// </summary>
	public class NamedActionElement : ActionElement
	{
		#region Constructors

		/// <summary>
		/// Creates a new instance of an element from an atom at the given host.  The
		/// atom must be resolved.
		/// </summary>
		/// <param name="atom">The element's atom</param>
		/// <param name="host">The element's host</param>
		/// <exception cref="System.ArgumentException">The atom is not appropriate for this type of element</exception>
		/// <exception cref="System.NullReferenceException">The host is unresolved</exception>
		public NamedActionElement(Atom atom, IndirectObject host) : this()
		{
			// A false result from Assign means the atom is not a suitable action, so it is
			// reported as an argument error.
			if (!Assign(atom, host))
				throw new ArgumentException(DecrypterInternal.bkj(1512992882));
		}

		/// <summary>
		/// Creates a new instance of an element from the atom of an existing indirect
		/// dictionary object.
		/// </summary>
		/// <param name="obj">The object whose atom will form the new element</param>
		/// <exception cref="System.ArgumentException">The atom is not appropriate for this type of element</exception>
		/// <exception cref="System.NullReferenceException">The host is unresolved</exception>
		public NamedActionElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(DecrypterInternal.bkj(1512992830));
		}

		/// <summary>
		/// Creates a new instance of an element with the given host.
		/// </summary>
		/// <param name="relation">The object that will own the new element</param>
		/// <param name="options">Optional creation options</param>
		public NamedActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// Create runs after Indirect has been set, so the requested direct or indirect form
			// takes effect.
			Create(relation.Host);
		}

		/// <summary>
		/// Creates a new instance of an element.
		/// </summary>
		public NamedActionElement()
		{
		}

		#endregion //Constructors

		#region Methods

		/// <summary>
		/// Returns a copy of this element.  The source element's host contains the
		/// new element's host so indirect elements can only be cloned within the
		/// same host.  Use Create and SetElement to copy across hosts.
		/// </summary>
		public override object Clone()
		{
			return Clone<NamedActionElement>(this, Indirect);
		}

		#endregion //Methods

		#region Internal

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// S and N are both required; these keys are added after the base class's required
			// entries.
			entries.AddRange(new[] { DecrypterInternal.bkj(1512988249), DecrypterInternal.bkj(1512993842) });
		}

		#endregion //Internal

		#region Version

		/// <summary>
		/// Gets the minimum version of the entry.
		/// </summary>
		/// <param name="entry">The entry's key</param>
		/// <returns>The minimum effected version of the entry</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None)
				return version;

			// Both entries exist from PDF 1.0. The base class answers first for any key it already
			// knows.
			if (entry == DecrypterInternal.bkj(1512988249)) return PDFVersion.PDF10;
			if (entry == DecrypterInternal.bkj(1512993842)) return PDFVersion.PDF10;
			return PDFVersion.None;
		}

		///<summary>
		/// Validates this element.
		///</summary>
		///<param name="validation">The validation context</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(DecrypterInternal.bkj(1512988249)); //S
				string s = EntryS;
				if (s == null) validation.ReportMissingRequiredEntry();
				// S must have the single fixed value named here. A missing S is reported only as
				// missing, never also as a wrong value.
				if ((s != DecrypterInternal.bkj(1512993183)) && (s != null)) validation.ReportIncorrectEntryValue(s);

				validation.Start(DecrypterInternal.bkj(1512993842)); //N
				string n = EntryN;
				if (n == null) validation.ReportMissingRequiredEntry();
				// N is limited to four accepted names, and any other non-null name is reported as
				// incorrect.
				if ((n != DecrypterInternal.bkj(1513006598)) && (n != DecrypterInternal.bkj(1513006609)) && (n != DecrypterInternal.bkj(1513007072)) && (n != DecrypterInternal.bkj(1513007088)) && (n != null)) validation.ReportIncorrectEntryValue(n);
			}
			catch (Exception exception)
			{
				// Exceptions become validation reports, and Finish still runs in the finally
				// block.
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion //Version

		#region Entries

		// S - from Action

		/// <summary>
		/// (Required) The name of the action to be performed. Standard names are defined in §8.5.3, “Named Actions”, but additional names can be defined and supported by a conforming reader.
		/// </summary>
		public string EntryN { get { return GetName(DecrypterInternal.bkj(1512993842)); } set { SetName(DecrypterInternal.bkj(1512993842), value); } }

		#endregion //Entries

		#region Internal

		/// <summary>
		/// This class caches no entries of its own, so only the base cache is cleared.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
		}

		#endregion //Internal

	}

}
