using System;
using System.Diagnostics;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Represents a document part's dictionary.
	/// </summary>
	public class DocumentPartElement : Element
	{
		/// <summary>
		/// Default constructor- creates unassigned element.
		/// </summary>
		public DocumentPartElement() : base()
		{
			// Document parts default to indirect objects, which fits the indirect-reference checks
			// that validation applies to the Parent entry.
			Indirect = true;
		}

		/// <summary>
		/// New <see cref="DocumentPartElement"/> object.
		/// </summary>
		/// <param name="atom">Atom containing data</param>
		/// <param name="host">The host or null</param>
		/// <exception cref="System.ArgumentException">Atom is not contained inside host.</exception>
		public DocumentPartElement(WebAlvetor.ABCpdf12.Atoms.Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new System.ArgumentException(iv("G3FVBwgFSCQSGk1A40XhTzdnVBdL5s53"));
			}
		}

		/// <summary>
		/// Constructor suitable to initialize a document part dictionary and assign it to an <see cref="Objects.IndirectObject"/>.
		/// </summary>
		/// <param name="obj">Host object</param>
		/// <exception cref="System.ArgumentException">Indirect markup is not suitable.</exception>
		public DocumentPartElement(WebAlvetor.ABCpdf12.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new System.ArgumentException(iv("G3FVBwgFSCQSGk1A40XhTzdNdedw/43c"));
			}
		}

		/// <summary>
		/// New <see cref="DocumentPartElement"/> object.
		/// </summary>
		/// <param name="relation">Element of which host will be used</param>
		/// <param name="options">Creation options</param>
		public DocumentPartElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		#region Assign

		/// <summary>
		/// Assigns an <see cref="Atom"/> to a host.
		/// </summary>
		/// <param name="atom">Atom containing data for <see cref="DocumentPartElement"/></param>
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
		/// Creates a clone of this <see cref="DocumentPartElement"/>.
		/// </summary>
		/// <returns>Clone.</returns>
		public override object Clone()
		{
			return Clone(this, Indirect);
		}

		/// <summary>
		/// The base list comes first, then this class adds its four required entries.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { iv("G3FVBwgFRGD8"), iv("G3FVBwgFSF+JSU0="), iv("G3FVBwgFSF+MTEU="), iv("G3FVBwgFSF+MRk4=") });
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
			// A non-zero base version takes priority over this class's table.
			if (v != 0) return v;
			// Every entry specific to a document part reports the same version.
			if (entry == iv("G3FVBwgFRGD8")) return PDFVersion.PDF20;
			if (entry == iv("G3FVBwgFSCQSHk57")) return PDFVersion.PDF20;
			if (entry == iv("G3FVBwgFSF+MRk4=")) return PDFVersion.PDF20;
			if (entry == iv("G3FVBwgFSF+JSU0=")) return PDFVersion.PDF20;
			if (entry == iv("G3FVBwgFSF+MTEU=")) return PDFVersion.PDF20;
			if (entry == iv("G3FVBwgFSF+MR0I")) return PDFVersion.PDF20;
			if (entry == iv("G3FVBwgFQB4f")) return PDFVersion.PDF20;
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
				// A false Start skips the checks; the finally block still pairs the call with
				// Finish.
				if (!validation.Start(this)) return;

				#region Uber
				base.Validate(validation);
				#endregion

				#region Recursion
				ValidationContext = validation;
				#endregion

				#region Type
				validation.Start(iv("G3FVBwgFSCQSHk57"));
				string e_entry_type = EntryType;
				// A missing Type is allowed; only a present, different value is reported.
				if (e_entry_type != iv("G3FVBwgFQB3k") && e_entry_type != null)
				{
					validation.ReportIncorrectEntryValue(e_entry_type);
				}
				#endregion

				#region Parent
				validation.Start(iv("G3FVBwgFRGD8"));
				DocumentPartElement e_parent = EntryParent;
				// A missing Parent is reported, but validation continues with the remaining
				// entries.
				if (e_parent == null) validation.ReportMissingRequiredEntry();
				if (e_parent != null)
				{
					// A parent embedded directly instead of by reference is reported, but it is
					// still validated.
					if (e_parent.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					// The validation recurses up the parent chain, so repeats rely on Start
					// returning false for an element that has already been visited.
					e_parent.Validate(validation);
				}
				#endregion

				#region DParts
				validation.Start(iv("G3FVBwgFSF+JSU0="));
				// Reading EntryDParts fills mEntryDParts, which the block below relies on when it
				// sets the context on the array.
				ArrayElement<Element> e_dparts = EntryDParts;
				if (e_dparts != null)
				{
					int e_dparts_count = e_dparts.Count;

					try
					{
						// The array reports through this element's context only while its items
						// are checked; the finally block detaches it even if an item throws.
						this.mEntryDParts.ValidationContext = ValidationContext;
						for (int i = 0; i < e_dparts_count; i++)
						{
							Element dparts = e_dparts[i];
							// Null items are skipped rather than reported.
							if (dparts != null)
							{
								dparts.Validate(validation);
							}
						}
					}
					finally
					{
						this.mEntryDParts.ValidationContext = null;
					}
				}
				#endregion

				#region Start
				validation.Start(iv("G3FVBwgFSF+MTEU="));
				PageObjectElement e_start = EntryStart;
				if (e_start != null)
				{
					// Start and End pages must be referenced indirectly; a direct value is
					// reported but still validated.
					if (e_start.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					e_start.Validate(validation);
				}
				#endregion

				#region End
				validation.Start(iv("G3FVBwgFSF+MRk4="));
				PageObjectElement e_end = EntryEnd;
				if (e_end != null)
				{
					if (e_end.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					e_end.Validate(validation);
				}
				#endregion

				#region DPM
				validation.Start(iv("G3FVBwgFSF+MR0I"));
				// DPM can be any element type, so it is checked only through that element's own
				// Validate.
				Element e_dpm = EntryDPM;
				if (e_dpm != null)
				{
					e_dpm.Validate(validation);
				}
				#endregion

				#region AF
				validation.Start(iv("G3FVBwgFQB4f"));
				ArrayElement<FileSpecificationElement> e_af = EntryAF;
				if (e_af != null)
				{
					int e_af_count = e_af.Count;

					try
					{
						// This relies on EntryAF having filled mEntryAF just above.
						this.mEntryAF.ValidationContext = ValidationContext;
						for (int i = 0; i < e_af_count; i++)
						{
							FileSpecificationElement af = e_af[i];
							if (af != null)
							{
								af.Validate(validation);
							}
						}
					}
					finally
					{
						this.mEntryAF.ValidationContext = null;
					}
				}
				#endregion
			}
			catch (System.Exception x)
			{
				// Exceptions from accessors or child validations are reported against this
				// element.
				validation.ReportException(this, x);
			}
			finally
			{
				// The context is cleared before Finish so that a later validation does not inherit
				// it.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion Validation

		#region Entries

		/// <summary>
		/// Type entry.
		/// </summary>
		/// <exception cref="Atoms.AtomException">Entry is wrongly typed or not present.</exception>
		public string EntryType
		{
			get { return GetName(iv("G3FVBwgFSCQSHk57")); }
			set { SetName(iv("G3FVBwgFSCQSHk57"), value); }
		}

		/// <summary>
		/// Parent entry.
		/// </summary>
		/// <exception cref="Atoms.AtomException">Entry is wrongly typed or not present.</exception>
		public DocumentPartElement EntryParent
		{
			get
			{ 
				if (mEntryParent == null)
				{
					// The true flag matches the setter, so Parent is treated the same way on read
					// and write.
					mEntryParent = GetElement<DocumentPartElement>(iv("G3FVBwgFRGD8"), true, null);
				}
				return mEntryParent; 
			}
			set 
			{ 
				mEntryParent = SetElement<DocumentPartElement>(iv("G3FVBwgFRGD8"), true, null, value); 
			}
		}

		/// <summary>
		/// DParts entry.
		/// </summary>
		/// <exception cref="Atoms.AtomException">Entry is wrongly typed or not present.</exception>
		public ArrayElement<Element> EntryDParts
		{
			get
			{ 
				if (mEntryDParts == null)
				{
					// AutodetectFactory picks the element type per item, because DParts items are
					// not all of one class.
					mEntryDParts = GetArrayElement<Element>(iv("G3FVBwgFSF+JSU0="), true, false, false, ElementFactories.AutodetectFactory);
				}
				return mEntryDParts; 
			}
			set 
			{ 
				// The setter uses the same flags and factory as the getter, so a value written and
				// read back keeps its shape.
				mEntryDParts = SetArrayElement<Element>(iv("G3FVBwgFSF+JSU0="), true, false, false, ElementFactories.AutodetectFactory, value); 
			}
		}

		/// <summary>
		/// Start entry.
		/// </summary>
		/// <exception cref="Atoms.AtomException">Entry is wrongly typed or not present.</exception>
		public PageObjectElement EntryStart
		{
			get
			{ 
				if (mEntryStart == null)
				{
					mEntryStart = GetElement<PageObjectElement>(iv("G3FVBwgFSF+MTEU="), true, null);
				}
				return mEntryStart; 
			}
			set 
			{ 
				mEntryStart = SetElement<PageObjectElement>(iv("G3FVBwgFSF+MTEU="), true, null, value); 
			}
		}

		/// <summary>
		/// End entry.
		/// </summary>
		/// <exception cref="Atoms.AtomException">Entry is wrongly typed or not present.</exception>
		public PageObjectElement EntryEnd
		{
			get
			{ 
				if (mEntryEnd == null)
				{
					mEntryEnd = GetElement<PageObjectElement>(iv("G3FVBwgFSF+MRk4="), true, null);
				}
				return mEntryEnd; 
			}
			set 
			{ 
				mEntryEnd = SetElement<PageObjectElement>(iv("G3FVBwgFSF+MRk4="), true, null, value); 
			}
		}

		/// <summary>
		/// DPM entry.
		/// </summary>
		/// <exception cref="Atoms.AtomException">Entry is wrongly typed or not present.</exception>
		public Element EntryDPM
		{
			get
			{ 
				if (mEntryDPM == null)
				{
					mEntryDPM = GetElement<Element>(iv("G3FVBwgFSF+MR0I"), false, null);
				}
				return mEntryDPM; 
			}
			set 
			{ 
				mEntryDPM = SetElement<Element>(iv("G3FVBwgFSF+MR0I"), false, null, value); 
			}
		}

		/// <summary>
		/// AF entry.
		/// </summary>
		/// <exception cref="Atoms.AtomException">Entry is wrongly typed or not present.</exception>
		public ArrayElement<FileSpecificationElement> EntryAF
		{
			get
			{ 
				if (mEntryAF == null)
				{
					// Unlike DParts, AF items are always built as file specifications.
					mEntryAF = GetArrayElement<FileSpecificationElement>(iv("G3FVBwgFQB4f"), false, false, false, ElementFactories.FileSpecificationFactory);
				}
				return mEntryAF; 
			}
			set 
			{ 
				mEntryAF = SetArrayElement<FileSpecificationElement>(iv("G3FVBwgFQB4f"), false, false, false, ElementFactories.FileSpecificationFactory, value); 
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DocumentPartElement mEntryParent;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryDParts;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PageObjectElement mEntryStart;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PageObjectElement mEntryEnd;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryDPM;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FileSpecificationElement> mEntryAF;

		#endregion

		#region Debug

		/// <summary>
		/// Resets the element.
		/// </summary>
		public override void ClearCache()
		{
			// All six cache fields must be reset here; one left out would outlive a change to the
			// underlying atom.
			base.ClearCache();
			mEntryParent = null;
			mEntryDParts = null;
			mEntryStart = null;
			mEntryEnd = null;
			mEntryDPM = null;
			mEntryAF = null;
		}

		#endregion

	}
}
