using System;
using System.Diagnostics;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Represents a go to document part action's dictionary.
	/// </summary>
	public class DocumentPartGoToActionElement : ActionElement
	{
		/// <summary>
		/// Default constructor- creates unassigned element.
		/// </summary>
		public DocumentPartGoToActionElement() : base()
		{
		}

		/// <summary>
		/// New <see cref="DocumentPartGoToActionElement"/> object.
		/// </summary>
		/// <param name="atom">Atom containing data</param>
		/// <param name="host">The host or null</param>
		/// <exception cref="System.ArgumentException">Atom is not contained inside host.</exception>
		public DocumentPartGoToActionElement(WebAlvetor.ABCpdf12.Atoms.Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new System.ArgumentException(iv("G3FVBwgFSCQSGk1A40XhTzdnVBdL5s53"));
			}
		}

		/// <summary>
		/// Constructor suitable to initialize a go to document part action dictionary and assign it to an <see cref="Objects.IndirectObject"/>.
		/// </summary>
		/// <param name="obj">Host object</param>
		/// <exception cref="System.ArgumentException">Indirect markup is not suitable.</exception>
		public DocumentPartGoToActionElement(WebAlvetor.ABCpdf12.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new System.ArgumentException(iv("G3FVBwgFSCQSGk1A40XhTzdNdedw/43c"));
			}
		}

		/// <summary>
		/// New <see cref="DocumentPartGoToActionElement"/> object.
		/// </summary>
		/// <param name="relation">Element of which host will be used</param>
		/// <param name="options">Creation options</param>
		public DocumentPartGoToActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		#region Convenience

		/// <summary>
		/// Creates a clone of this <see cref="DocumentPartGoToActionElement"/>.
		/// </summary>
		/// <returns>Clone.</returns>
		public override object Clone()
		{
			return Clone(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// S and DP are required on top of the entries the base action requires.
			entries.AddRange(new string[] { iv("G3FVBwgFQB3P"), iv("G3FVBwgFSF+MSE4=") });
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
			// Entries of the base action keep their own versions; only the two entries added here
			// map to the version below.
			if (v != 0) return v;
			if (entry == iv("G3FVBwgFQB3P")) return PDFVersion.PDF20;
			if (entry == iv("G3FVBwgFSF+MSE4=")) return PDFVersion.PDF20;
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
				if (!validation.Start(this)) return;

				#region Uber
				base.Validate(validation);
				#endregion

				#region Recursion
				ValidationContext = validation;
				#endregion

				#region S
				validation.Start(iv("G3FVBwgFQB3P"));
				string e_s = EntryS;
				// A missing S is reported as required, but the value check after it skips null, so
				// it is not also reported as incorrect.
				if (e_s == null) validation.ReportMissingRequiredEntry();
				// S must equal the single accepted action name.
				if (e_s != iv("G3FVBwgFQB3x") && e_s != null)
				{
					validation.ReportIncorrectEntryValue(e_s);
				}
				#endregion

				#region DP
				validation.Start(iv("G3FVBwgFSF+MSE4="));
                DocumentPartElement e_entry_dp = EntryDp;
				// A missing DP is reported; when DP is present, its indirection is checked and it
				// is validated.
				if (e_entry_dp == null) validation.ReportMissingRequiredEntry();
				if (e_entry_dp != null)
				{
					// The target part must be referenced indirectly; a direct value is reported
					// but still validated.
					if (e_entry_dp.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					e_entry_dp.Validate(validation);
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
		/// DP entry.
		/// </summary>
		/// <exception cref="Atoms.AtomException">Entry is wrongly typed or not present.</exception>
		public DocumentPartElement EntryDp
		{
			get 
			{ 
				if (mEntryDp == null)
				{
					// The true flag matches the setter on the next lines, so both sides treat DP
					// alike.
					mEntryDp = GetElement<DocumentPartElement>(iv("G3FVBwgFSF+MSE4="), true, null);
				}
				return mEntryDp; 
			}
			set 
			{ 
				mEntryDp = SetElement<DocumentPartElement>(iv("G3FVBwgFSF+MSE4="), true, null, value); 
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DocumentPartElement mEntryDp;

		#endregion

		#region Debug

		/// <summary>
		/// Resets the element.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Clearing the cache makes the next read fetch the target part again from the
			// dictionary.
			mEntryDp = null;
		}

		#endregion

	}
}
