using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// The URI Action Element class.
	/// </summary>

	public class UriActionElement : ActionElement
	{
		#region Public Elements

		/// <summary>
		/// Create a new empty <see cref="UriActionElement" />.
		/// </summary>

		public UriActionElement()
		{
		}

		/// <summary>
		/// Create an <see cref="UriActionElement" /> from an <see cref="Atoms.Atom" /> and a host.
		/// </summary>

		/// <param name="atom">The Atom.</param>
		/// <param name="host">The iteam host.</param>

		public UriActionElement(Atoms.Atom atom, Objects.IndirectObject host)
			: this()
		{
			// Assign returns false rather than throwing, so a refused atom or host is turned into
			// an ArgumentException here.
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>
		/// Create an <see cref="UriActionElement" /> from an <see cref="Objects.IndirectObject" />.
		/// </summary>

		/// <param name="obj">The parent object.</param>

		public UriActionElement(Objects.IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>
		/// Create an <see cref="UriActionElement" /> from an existing <see cref="Elements.Element" />
		/// to provide a host context.
		/// </summary>

		/// <param name="relation">An existing <see cref="Elements.Element" /> providing a host context.</param>
		/// <param name="options">The creation direct/indirect option.</param>

		public UriActionElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// CreationOptions.Default leaves Indirect at whatever the base class sets, so only an
			// explicit choice overrides it.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			else if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		#endregion

		#region Protected Elements

		#endregion

		#region Internal Features

		/// <summary>
		/// Clone the <see cref="UriActionElement" />. 
		/// </summary>

		/// <returns>A clone of the <see cref="UriActionElement" />.</returns>

		public override object Clone()
		{
			return Clone<UriActionElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);

			entries.AddRange(new string[]
			{
				am.bkj(1512988249), am.bkj(1512993118),
			});
		}

		/// <summary>
		/// Get the version of PDF at which the entry was introduced.
		/// </summary>

		/// <param name="entry">The entry name.</param>

		/// <returns>The version.</returns>

		public override PDFVersion GetEntryVersion(string entry)
		{
			// Entries known to the base class take precedence, and a zero result means the entry
			// is not known at that level.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0)
				return version;

			if (entry == am.bkj(1512988249)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512993118)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1513017111)) version = PDFVersion.PDF10;

			// An entry none of the checks above match yields zero, which callers take to mean the
			// entry is not recognised.
			return version;
		}

		/// <summary>
		/// Validate the <see cref="Elements.Element" />.
		/// </summary>
		/// <param name="validation">The validation object.</param>

		public override void Validate(Elements.Validation validation)
		{
			try
			{
				// A false result means this element is recursive or was already validated, so it
				// is skipped; the finally block still calls Finish so the walker's counts and
				// stack stay balanced.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// This is set after base.Validate, which ends by clearing it in its own finally
				// block.
				ValidationContext = validation;


				// S... required.

				validation.Start(am.bkj(1512988249));
				// The two checks report separately, so an absent entry is reported only as missing
				// and never also as a wrong value.
				var s = EntryS;
				if (s == null)
					validation.ReportMissingRequiredEntry();

				// For validation.

				if (s != am.bkj(1512993118) && s != null)
					validation.ReportIncorrectEntryValue(s);


				// URI... required.

				validation.Start(am.bkj(1512993118));
				if (EntryURI == null)
					validation.ReportMissingRequiredEntry();
				
				// IsMap...

				validation.Start(am.bkj(1513017111));
				// Reading the entry is enough to check it: a bad value is expected to throw, and
				// the catch below reports it.
				var isMap = EntryIsMap;
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				// The context is cleared even when an exception is thrown, so a later access
				// outside validation does not report to a stale walker.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region Public Features

		#region The URI

		/// <summary>
		/// The URI to be resolved.
		/// </summary>

		public string EntryURI
		{
			get { return GetString(am.bkj(1512993118)); }
			set { SetString(am.bkj(1512993118), value); }
		}

		#endregion

		#region The IsMap

		/// <summary>
		/// A flag specifying whether to track the mouse position when the
		/// URI is resolved.
		/// </summary>

		public bool? EntryIsMap
		{
			get { return GetBool(am.bkj(1513017111)); }
			set { SetBool(am.bkj(1513017111), value); }
		}

		#endregion

		/// <summary>
		/// Clear cached <see cref="Atoms.Atom" /> and <see cref="Elements.Element" /> values.
		/// </summary>

		public override void ClearCache()
		{
			base.ClearCache();
		}

		#endregion
	}
}
