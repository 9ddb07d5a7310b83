using System;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Defines a document catalog's action dictionary.
	/// </summary>
	public class DocumentCatalogAdditionalActionsElement : Element
	{
		/// <summary>
		/// Default constructor- creates unassigned element.
		/// </summary>
		public DocumentCatalogAdditionalActionsElement() : base()
		{
		}

		/// <summary>
		/// New <see cref="DocumentCatalogAdditionalActionsElement"/> object.
		/// </summary>
		/// <param name="atom">Atom containing data</param>
		/// <param name="host">The host or null</param>
		/// <exception cref="System.ArgumentException">Atom is not contained inside host.</exception>
		public DocumentCatalogAdditionalActionsElement(WebAlvetor.ABCpdf12.Atoms.Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new System.ArgumentException(iv("G3FVBwgFSCQSGk1A40XhTzdnVBdL5s53"));
			}
		}

		/// <summary>
		/// Constructor suitable to initialize a document catalog action dictionary and assign it to an <see cref="Objects.IndirectObject"/>.
		/// </summary>
		/// <param name="obj">Host object</param>
		/// <exception cref="System.ArgumentException">Indirect markup is not suitable.</exception>
		public DocumentCatalogAdditionalActionsElement(WebAlvetor.ABCpdf12.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new System.ArgumentException(iv("G3FVBwgFSCQSGk1A40XhTzdNdedw/43c"));
			}
		}

		/// <summary>
		/// New <see cref="DocumentCatalogAdditionalActionsElement"/> object.
		/// </summary>
		/// <param name="relation">Element of which host will be used</param>
		/// <param name="options">Creation options</param>
		public DocumentCatalogAdditionalActionsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		#region Assign

		/// <summary>
		/// Assigns an <see cref="Atom"/> to a host.
		/// </summary>
		/// <param name="atom">Atom containing data for <see cref="DocumentCatalogAdditionalActionsElement"/></param>
		/// <param name="host">The host or null</param>
		/// <returns><see cref="bool">true</see> if assignment can be done, <see cref="bool">false</see> otherwise</returns>
		public override bool Assign(WebAlvetor.ABCpdf12.Atoms.Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host)
		{
			// Assignment succeeds only when the base accepts it and the atom is a dictionary;
			// anything else makes the atom constructor throw.
			return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf12.Atoms.DictAtom;
		}

		#endregion

		#region Convenience

		/// <summary>
		/// Creates a clone of this <see cref="DocumentCatalogAdditionalActionsElement"/>.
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
			// Base-class entries are resolved first; a non-zero result skips this class's table.
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != 0) return v;
			// All five script-action entries of this dictionary share the same minimum version.
			if (entry == iv("G3FVBwgFSCQSHE0i")) return PDFVersion.PDF14;
			if (entry == iv("G3FVBwgFSCQSHE1z")) return PDFVersion.PDF14;
			if (entry == iv("G3FVBwgFSCQSHE1u")) return PDFVersion.PDF14;
			if (entry == iv("G3FVBwgFSCQSHE0w")) return PDFVersion.PDF14;
			if (entry == iv("G3FVBwgFSCQSGk1b")) return PDFVersion.PDF14;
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
				// A false Start skips validation of this element, while the finally block still
				// calls Finish.
				if (!validation.Start(this)) return;

				#region Uber
				base.Validate(validation);
				#endregion

				#region Recursion
				// Set before the child validations below so that they report against this
				// element's context.
				ValidationContext = validation;
				#endregion

				#region WC
				validation.Start(iv("G3FVBwgFSCQSHE0i"));
				// Each entry is optional, so validation only descends into an action that is
				// present.
				JavaScriptActionElement e_wc = EntryWC;
				if (e_wc != null)
				{
					e_wc.Validate(validation);
				}
				#endregion

				#region WS
				validation.Start(iv("G3FVBwgFSCQSHE1z"));
				JavaScriptActionElement e_ws = EntryWS;
				if (e_ws != null)
				{
					e_ws.Validate(validation);
				}
				#endregion

				#region DS
				validation.Start(iv("G3FVBwgFSCQSHE1u"));
				JavaScriptActionElement e_ds = EntryDS;
				if (e_ds != null)
				{
					e_ds.Validate(validation);
				}
				#endregion

				#region WP
				validation.Start(iv("G3FVBwgFSCQSHE0w"));
				JavaScriptActionElement e_wp = EntryWP;
				if (e_wp != null)
				{
					e_wp.Validate(validation);
				}
				#endregion

				#region DP
				validation.Start(iv("G3FVBwgFSCQSGk1b"));
				JavaScriptActionElement e_entry_dp = EntryDP;
				if (e_entry_dp != null)
				{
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
		/// WC entry.
		/// </summary>
		/// <exception cref="Atoms.AtomException">Entry is wrongly typed or not present.</exception>
		public JavaScriptActionElement EntryWC
		{
			// The getter reads through a cache field, and the cached element is reused until
			// ClearCache resets it.
			get 
			{ 
				if (mEntryWC == null)
				{
					// The false flag is also passed to the setter, so reading and writing this
					// entry treat it the same way.
					mEntryWC = GetElement<JavaScriptActionElement>(iv("G3FVBwgFSCQSHE0i"), false, null);
				}
				return mEntryWC; 
			}
			set 
			{ 
				// The setter stores what SetElement returns, so the cache holds the element bound
				// to the dictionary and not necessarily the value that was passed in.
				mEntryWC = SetElement<JavaScriptActionElement>(iv("G3FVBwgFSCQSHE0i"), false, null, value); 
			}
		}

		/// <summary>
		/// WS entry.
		/// </summary>
		/// <exception cref="Atoms.AtomException">Entry is wrongly typed or not present.</exception>
		public JavaScriptActionElement EntryWS
		{
			get 
			{ 
				if (mEntryWS == null)
				{
					mEntryWS = GetElement<JavaScriptActionElement>(iv("G3FVBwgFSCQSHE1z"), false, null);
				}
				return mEntryWS; 
			}
			set 
			{ 
				mEntryWS = SetElement<JavaScriptActionElement>(iv("G3FVBwgFSCQSHE1z"), false, null, value); 
			}
		}

		/// <summary>
		/// DS entry.
		/// </summary>
		/// <exception cref="Atoms.AtomException">Entry is wrongly typed or not present.</exception>
		public JavaScriptActionElement EntryDS
		{
			get 
			{ 
				if (mEntryDS == null)
				{
					mEntryDS = GetElement<JavaScriptActionElement>(iv("G3FVBwgFSCQSHE1u"), false, null);
				}
				return mEntryDS; 
			}
			set 
			{ 
				mEntryDS = SetElement<JavaScriptActionElement>(iv("G3FVBwgFSCQSHE1u"), false, null, value); 
			}
		}

		/// <summary>
		/// WP entry.
		/// </summary>
		/// <exception cref="Atoms.AtomException">Entry is wrongly typed or not present.</exception>
		public JavaScriptActionElement EntryWP
		{
			get 
			{ 
				if (mEntryWP == null)
				{
					mEntryWP = GetElement<JavaScriptActionElement>(iv("G3FVBwgFSCQSHE0w"), false, null);
				}
				return mEntryWP; 
			}
			set 
			{ 
				mEntryWP = SetElement<JavaScriptActionElement>(iv("G3FVBwgFSCQSHE0w"), false, null, value); 
			}
		}

		/// <summary>
		/// DP entry.
		/// </summary>
		/// <exception cref="Atoms.AtomException">Entry is wrongly typed or not present.</exception>
		public JavaScriptActionElement EntryDP
		{
			get 
			{ 
				if (mEntryDP == null)
				{
					mEntryDP = GetElement<JavaScriptActionElement>(iv("G3FVBwgFSCQSGk1b"), false, null);
				}
				return mEntryDP; 
			}
			set 
			{ 
				mEntryDP = SetElement<JavaScriptActionElement>(iv("G3FVBwgFSCQSGk1b"), false, null, value); 
			}
		}

		/// <summary>
		/// Cache fields are hidden from the debugger so that only the Entry properties appear.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected JavaScriptActionElement mEntryWC;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected JavaScriptActionElement mEntryWS;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected JavaScriptActionElement mEntryDS;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected JavaScriptActionElement mEntryWP;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected JavaScriptActionElement mEntryDP;

		#endregion

		#region Debug

		/// <summary>
		/// Resets the element.
		/// </summary>
		public override void ClearCache()
		{
			// Every cached entry has to be dropped here; a field left out would return stale data
			// after the underlying atom changes.
			base.ClearCache();
			mEntryWC = null;
			mEntryWS = null;
			mEntryDS = null;
			mEntryWP = null;
			mEntryDP = null;
		}

		#endregion

	}
}
