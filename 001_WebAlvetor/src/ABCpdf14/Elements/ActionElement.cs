using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// <para>Represents a Pdf Action Element</para>
	/// <para>Value is Dict</para>
	/// </summary>
	public class ActionElement : Element
	{
		#region Fields
		#region Entries
		/// <summary>
		/// Array of ActionElement
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<ActionElement> mEntryNext;
		#endregion
		#endregion

		#region Constructors
		/// <summary>
		/// Create a new direct action element (<see cref="CreationOptions.Auto"/>)
		/// </summary>
		public ActionElement()
		{
		}

		/// <summary>
		/// Initialise a new action element from an <see cref="Atom"/> and the owning <see cref="IndirectObject"/>
		/// </summary>
		/// <param name="atom"></param>
		/// <param name="host"></param>
		public ActionElement(Atom atom, IndirectObject host) : this()
		{
			// Throws when the atom is not a dictionary or the base class rejects the assignment.
			if (!Assign(atom, host)) throw new ArgumentException("Invalid Action");
		}

		/// <summary>
		/// Initialise a new action element from an existing indirect object
		/// </summary>
		/// <param name="obj"></param>
		public ActionElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException("Invalid Action");
		}

		/// <summary>
		/// Initialise a new action element using an existing element as the host
		/// </summary>
		/// <param name="relation"></param>
		/// <param name="options"></param>
		public ActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default leaves Indirect unchanged, so only the explicit options force one state or
			// the other.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Access
		/// <summary>
		/// Assign atom and host
		/// </summary>
		/// <param name="atom"></param>
		/// <param name="host"></param>
		/// <returns></returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Only a dictionary atom is accepted as an action.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Clone (with specified Indirect state)
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			return Clone<ActionElement>(this, Indirect);
		}

		/// <summary>
		/// Get required entries
		/// </summary>
		/// <param name="entries"></param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				"S",
			});
		}

		/// <summary>
		/// Get relevant pdf version
		/// </summary>
		/// <param name="entry"></param>
		/// <returns></returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			var versionInfo = base.GetEntryVersion(entry);
			// A version known to the base class takes precedence; entries unknown here return the
			// default value.
			if (versionInfo != default(PDFVersion)) return versionInfo;
			switch (entry)
			{
				case "Type":
					versionInfo = PDFVersion.PDF10;
					break;
				case "S":
					versionInfo = PDFVersion.PDF10;
					break;
				case "Next":
					versionInfo = PDFVersion.PDF12;
					break;
			}
			return versionInfo;
		}

		/// <summary>
		/// Validate against document standards
		/// </summary>
		/// <param name="validation"></param>
		public override void Validate(Validation validation)
		{
			try
			{
				// A false Start skips this element, but the finally still calls Finish so Start
				// and Finish stay paired.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set after the base validation so that nested reports made by entries of this
				// element use this context; cleared in the finally.
				ValidationContext = validation;
				validation.Start("Type");
				switch (EntryType)
				{
					// A missing Type passes because the entry is optional, while any value other
					// than Action is reported.
					case null:
					case "Action":

						break;
					default:
						validation.ReportIncorrectEntryValue(EntryType);
						break;
				}
				validation.Start("S");
				// Any S name outside this list is reported as an incorrect value, and a missing S
				// as a missing required entry.
				switch (EntryS)
				{
					case null:
						validation.ReportMissingRequiredEntry();
						break;
					case "GoTo":
					case "GoToR":
					case "GoToE":

					case "Launch":

					case "Thread":

					case "URI":

					case "Sound":

					case "Movie":

					case "Hide":

					case "Named":

					case "SubmitForm":

					case "ResetForm":

					case "ImportData":

					case "JavaScript":

					case "SetOCGState":

					case "Rendition":

					case "Trans":

					case "GoTo3DView":
						break;
					default:
						validation.ReportIncorrectEntryValue(EntryS);
						break;
				}
				validation.Start("Next");
				var entryNext = EntryNext;
				if (entryNext != null)
				{
					int count = entryNext.Count;
					try
					{
						// The Next array shares this element's context only while its items are
						// validated, and the finally clears it even when an item throws.
						mEntryNext.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							var current = entryNext[i];
							// Null items in Next are skipped and are not reported.
							if (current != null) current.Validate(validation);
						}
					}
					finally
					{
						mEntryNext.ValidationContext = null;
					}
				}
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Properties
		#region Entries
		/// <summary>
		/// Must be Action
		/// <para>Not Required</para>
		/// <para>PDFVersion.1.0</para>
		/// <para>Direct</para>
		/// </summary>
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

		/// <summary>
		/// Type of action
		/// </summary>
		public string EntryS
		{
			get
			{
				return GetName("S");
			}
			set
			{
				SetName("S", value);
			}
		}

		/// <summary>
		/// <para>Next Actions</para>
		/// <para>Not Required</para>
		/// <para>PDFVersion.1.2</para>
		/// <para>Direct</para>
		/// </summary>
		public ArrayElement<ActionElement> EntryNext
		{
			get
			{
				// The array is cached after the first read; ClearCache drops it so the next read
				// comes from the document.
				return mEntryNext = mEntryNext ?? GetArrayElement<ActionElement>("Next", false, true, false, ElementFactories.AutodetectFactory);
			}
			set
			{
				mEntryNext = SetArrayElement("Next", false, true, false, ElementFactories.AutodetectFactory, value);
			}
		}
		#endregion
		#endregion

		#region Events
		/// <summary>
		/// Used to clear any caches that the instance may have
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Resets the cached Next array so the next access reads it again from the document.
			mEntryNext = null;
		}
		#endregion
	}
}
