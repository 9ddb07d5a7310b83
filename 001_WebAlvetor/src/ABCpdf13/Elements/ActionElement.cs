using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Elements
{
	// ==============================================================================

	/// <summary>
	/// Each action dictionary’s Type entry, if present, shall be Action
	/// </summary>
	public class ActionElement : Element
	{
		// ==============================================================================
		#region Factory

		static class AutodetectFactoryWrapper
		{
			/// <summary>
			/// This field is never read in this file. The entry properties use
			/// ElementFactories.AutodetectFactory instead.
			/// </summary>
			public static Factory sAutodetectFactory;
		}

		#endregion
		// ==============================================================================
		#region Constructors

		public ActionElement()
		{
		}

		// ==============================================================================

		public ActionElement(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host) : this()
		{
			// An atom that is not a dictionary makes Assign fail, so the constructor throws
			// instead of giving back an empty element.
			if (!Assign(atom, host)) { throw new ArgumentException(am.bkj(1512992882)); }
		}

		// ==============================================================================

		public ActionElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj)) { throw new ArgumentException(am.bkj(1512992830)); }
		}

		// ==============================================================================

		/// <param name="relation">Reference object used to place the object into context.</param>
		/// <param name="options">Design and appearance of the field.</param>
		public ActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default leaves Indirect as it is. Only the explicit Indirect and Direct options
			// change it.
			if (options == CreationOptions.Indirect) { Indirect = true;  }
			if (options == CreationOptions.Direct  ) { Indirect = false; }

			Create(relation.Host);
		}

		#endregion
		// ==============================================================================
		#region Object Implementation

		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{ return base.Assign(atom, host) && Atom is DictAtom; }

		// ==============================================================================

		public override object Clone() { return Clone<ActionElement>(this, Indirect); }

		#endregion
		// ==============================================================================
		#region Element Implementation

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);

			entries.AddRange(new string[]
			{
				am.bkj(1512988249), // "S"
			});
		}

		// ==============================================================================

		/// <summary>
		/// Get the PDF version where it first appeared for the entry in the context of the object.
		/// </summary>
		/// <param name="entry">The entry to determine the version for.</param>
		/// <returns>
		/// Pdf 1.0 for Type and S ・ Pdf 1.2 for Next ・ otherwise the version of the base
		/// </returns>
		public override WebAlvetor.ABCpdf13.PDFVersion GetEntryVersion(string entry)
		{
			// The base class is asked first. The entries listed below are only checked when the
			// base reports Unknown.
			var entryVersion = base.GetEntryVersion(entry);
			if (entryVersion != PDFVersion.Unknown) { return entryVersion; }

			if (entry ==  am.bkj(1512978064)) entryVersion = PDFVersion.PDF10; // "Type"
			if (entry ==  am.bkj(1512988249)) entryVersion = PDFVersion.PDF10; // "S"
			if (entry ==  am.bkj(1512993277)) entryVersion = PDFVersion.PDF12; // "Next"

			return entryVersion;
		}

		// ==============================================================================

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) { return; }

				base.Validate(validation);
				ValidationContext = validation;
				{
					validation.Start(am.bkj(1512978064)); // Type
					{
						var entry = EntryType;
						// A missing Type entry is allowed. Only a value that is present but
						// different is reported.
						if      (entry == am.bkj(1512993224)) { } // "Action"
				        else if (entry != null              ) { validation.ReportIncorrectEntryValue(entry); } // Must be an `Action` dictionary.
					}
					{
						validation.Start(am.bkj(1512988249)); // S
						var entry = EntryS;
						// S is required, so a missing value is reported. A value that is present
						// must match one of the names listed next.
						if (entry == null) { validation.ReportMissingRequiredEntry(); }
						if (entry != null
							&& entry != am.bkj(1512993221)
							&& entry != am.bkj(1512993232)
							&& entry != am.bkj(1512993207)
							&& entry != am.bkj(1512993155)
							&& entry != am.bkj(1512993199)
							&& entry != am.bkj(1512993211)
							&& entry != am.bkj(1512993131)
							&& entry != am.bkj(1512993183)
							&& entry != am.bkj(1512993127)
							&& entry != am.bkj(1512993136)
							&& entry != am.bkj(1512993101)
							&& entry != am.bkj(1512993061)
							&& entry != am.bkj(1512993108)
							&& entry != am.bkj(1512993051)
							&& entry != am.bkj(1512993034)
							&& entry != am.bkj(1512994536)
							&& entry != am.bkj(1512994552)
							&& entry != am.bkj(1512994526)
							&& entry != am.bkj(1512993118)
							&& entry != am.bkj(1512994504))
						{
							validation.ReportIncorrectEntryValue(entry);
						}
					}
					{
						validation.Start(am.bkj(1512993277)); // Next
						var entry = EntryNext;
						if (entry != null)
						{
							var count = entry.Count;
							try
							{
								// The shared context is set on the Next array while its items are
								// checked. The finally block clears it again, even if an item
								// throws.
								mEntryNext.ValidationContext = ValidationContext;
								for (var i = 0; i < count; ++i)
								{
									var item = entry[i];
									// Empty slots in the Next array are skipped instead of being
									// reported.
									if (item != null)
									{
										item.Validate(validation);
									}
								}
							}
							finally
							{
								mEntryNext.ValidationContext = null;
							}
						}
					}
				}
			}
			catch (Exception x)
			{
				validation.ReportException(this, x);
			}
			finally
			{
				// The context is cleared and Finish is always called, to keep every Start paired
				// with a Finish. This also covers the early return.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion
		// ==============================================================================
		#region Entries

		/// <summary>
		/// Dictionary Entry(s:WebAlvetor.ABCpdf13.Elements.Action)
		///(Optional; must be Action for an action dictionary) The type of PDF object that this dictionary describes; if present, must be Action for an action dictionary
		/// </summary>
		public string EntryType
		{
			get { return GetName(am.bkj(1512978064)); }
			set { SetName(am.bkj(1512978064), value); }
		}
		
		// ==============================================================================

		/// <summary>
		/// Dictionary Entry(s:String)
		///(Required) The type of action that this dictionary describes
		/// </summary>
		public string EntryS
		{
			get { return GetName(am.bkj(1512988249)); } // "S"
			set { SetName(am.bkj(1512988249), value); } // "S"
		}

		// ==============================================================================

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<ActionElement> mEntryNext;

		/// <summary>
		/// Dictionary Entry(o:WebAlvetor.ABCpdf13.Elements.Action)
		///(Optional; PDF 1.2) The next action or sequence of actions that should be performed after the action represented by this dictionary. The value is either a single action dictionary or an array of action dictionaries that shall be executed in order.
		/// </summary>
		public ArrayElement<ActionElement> EntryNext
		{
			get
			{
				if (mEntryNext == null)
				{ mEntryNext = GetArrayElement<ActionElement>(am.bkj(1512993277), false, ( true ), false,  ElementFactories.AutodetectFactory); } // "Next"
				return mEntryNext;
			}
			set
			{ mEntryNext = SetArrayElement<ActionElement>(am.bkj(1512993277), false, ( true ), false,  ElementFactories.AutodetectFactory, value); } // "Next"
		}

		// ==============================================================================

		public override void ClearCache()
		{
			base.ClearCache();
			// The cached Next array is dropped so it is rebuilt from the dictionary the next time
			// it is read.
			mEntryNext = null;
		}

		#endregion
		// ==============================================================================
	}
}
