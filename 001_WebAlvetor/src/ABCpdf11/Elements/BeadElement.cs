using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	//-----------------------------------------------------------------------------------------
	#region Bead

	/// <summary>
	/// An BeadElement stores a Bead
	/// </summary>
	public class BeadElement : Element
	{
		/// <summary>
		/// Constructs an empty BeadElement
		/// </summary>
		public BeadElement() : base()
		{
			// Beads default to indirect objects, because N, V and T refer to them by reference;
			// CreationOptions.Direct can still override this.
			Indirect = true;
		}

		/// <summary>
		/// Initializes a new BeadElement with an existing Atom
		/// </summary>
		/// <param name="atom">Atom</param>
		/// <param name="host">HostIndirectObject that wraps the Atom</param>
		public BeadElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("BeadElement requires a valid DictAtom");
		}

		/// <summary>
		/// Initializes a new BeadElement with an existing HostEIndirectObject
		/// </summary>
		/// <param name="obj">HostIndirectObject to wrap, whose Atom must be a DictAtom</param>
		public BeadElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("BeadElement requires a valid DictAtom");
		}

		/// <summary>
		/// Creates a new BeadElement in the null space
		/// </summary>
		/// <param name="relation">An optional hint Element that may be used to determine where newly created HostIndirectObjects will reside</param>
		public BeadElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;

			Create(relation.Host);
		}

		#region Common Methods
		/// <summary>
		/// Sets a new Atom
		/// </summary>
		/// <param name="atom">An atom, which must be a dictionary</param>
		/// <param name="host">The HostIndirectObject that wraps the Atom. Can be null if the atom is direct. An exception will be thrown otherwise</param>
		/// <remarks>
		/// Assigning a new Atom will invalidate any Elements that were derived from this one. It is safe to access derived elements, but changes will not be 
		/// represented in the underlying data structure
		/// </remarks>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return (base.Assign(atom, host) && Atom is DictAtom);
		}

		/// <summary>
		/// Returns a clone of this Element
		/// </summary>
		/// <returns>A deep copy</returns>
		public override object Clone()
		{
			return Clone<BeadElement>(this, Indirect);
		}

		/// <summary>
		/// Internal use only
		/// </summary>
		internal override void GetRequiredEntries(List<String> entries)
		{
			base.GetRequiredEntries(entries);
			// T is listed as required here, while Validate checks it only when present, unlike N,
			// V, P and R.
			entries.AddRange(new[] { "T", "N", "V", "P", "R" });
		}

		/// <summary>
		/// Internal use only
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;
			// Only these six entries have a version here; any other key returns None.
			if (entry == "Type") { version = PDFVersion.PDF10; /* Table 170 */ }
			if (entry == "T") { version = PDFVersion.PDF10; /* Table 170 */ }
			if (entry == "N") { version = PDFVersion.PDF10; /* Table 170 */ }
			if (entry == "V") { version = PDFVersion.PDF10; /* Table 170 */ }
			if (entry == "P") { version = PDFVersion.PDF10; /* Table 170 */ }
			if (entry == "R") { version = PDFVersion.PDF10; /* Table 170 */ }
			return version;
		}

		/// <summary>
		/// Internal use only
		/// </summary>
		public override void Validate(Validation validation)
		{
			try
			{
				// Start returns false for a bead already being validated. This matters here
				// because N and V link beads in a ring, and without it validation would recurse
				// around the chain.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start("Type");
				string val_Type = EntryType;
				// Type is optional, so null passes, but any other name besides Bead is reported.
				if (val_Type != "Bead" && val_Type != null) validation.ReportIncorrectEntryValue(val_Type);

				validation.Start("T");
				ThreadElement val_T = EntryT;
				if (val_T != null)
				{
					// N, V, P and T must all be references; a direct dictionary is reported but
					// its content is still validated.
					if (val_T.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					val_T.Validate(validation);
				}

				validation.Start("N");
				BeadElement val_N = EntryN;
				if (val_N == null) validation.ReportMissingRequiredEntry();
				if (val_N != null)
				{
					if (val_N.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					val_N.Validate(validation);
				}

				validation.Start("V");
				BeadElement val_V = EntryV;
				if (val_V == null) validation.ReportMissingRequiredEntry();
				if (val_V != null)
				{
					if (val_V.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					val_V.Validate(validation);
				}

				validation.Start("P");
				PageObjectElement val_P = EntryP;
				if (val_P == null) validation.ReportMissingRequiredEntry();
				if (val_P != null)
				{
					if (val_P.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					val_P.Validate(validation);
				}

				validation.Start("R");
				RectangleElement val_R = EntryR;
				if (val_R == null) validation.ReportMissingRequiredEntry();
				// R is the only entry that may be direct, so no indirect check is made, matching
				// the false passed to GetElement for it.
				if (val_R != null) val_R.Validate(validation);
				return;
			}
			catch (Exception exception) { validation.ReportException(this, exception); return; }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		#endregion

		//-----------------------------------------------------------------------------------------
		#region Entries
		#region Type
		/// <summary>
		/// (Optional) Value must be "Bead"
		/// </summary>
		public string EntryType { get { return GetName("Type"); } set { SetName("Type", value); } }
		#endregion
		#region T
		/// <summary>
		/// (Required) The parent thread dictionary
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ThreadElement mEntryT;
		/// <summary>
		/// (Required) The parent thread dictionary
		/// </summary>
		public ThreadElement EntryT
		{
			get
			{
				if (mEntryT == null) mEntryT = GetElement<ThreadElement>("T", true, null);
				return mEntryT;
			}
			set { mEntryT = SetElement<ThreadElement>("T", true, null, value); }
		}
		#endregion
		#region N
		/// <summary>
		/// (Required) The next bead in traversal order
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected BeadElement mEntryN;
		/// <summary>
		/// (Required) The next bead in traversal order
		/// </summary>
		public BeadElement EntryN
		{
			get
			{
				if (mEntryN == null) mEntryN = GetElement<BeadElement>("N", true, null);
				return mEntryN;
			}
			set { mEntryN = SetElement<BeadElement>("N", true, null, value); }
		}
		#endregion
		#region V
		/// <summary>
		/// (Required) The previous bead in traversal order
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected BeadElement mEntryV;
		/// <summary>
		/// (Required) The previous bead in traversal order
		/// </summary>
		public BeadElement EntryV
		{
			get
			{
				if (mEntryV == null) mEntryV = GetElement<BeadElement>("V", true, null);
				return mEntryV;
			}
			set { mEntryV = SetElement<BeadElement>("V", true, null, value); }
		}
		#endregion
		#region P
		/// <summary>
		/// (Required) The page object on which the bead resides
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected PageObjectElement mEntryP;
		/// <summary>
		/// (Required) The page object on which the bead resides
		/// </summary>
		public PageObjectElement EntryP
		{
			get
			{
				if (mEntryP == null) mEntryP = GetElement<PageObjectElement>("P", true, null);
				return mEntryP;
			}
			set { mEntryP = SetElement<PageObjectElement>("P", true, null, value); }
		}
		#endregion
		#region R
		/// <summary>
		/// (Required) A rectangle specifying the location of the bead on the page in default user space coordinates
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryR;
		/// <summary>
		/// (Required) A rectangle specifying the location of the bead on the page in default user space coordinates
		/// </summary>
		public RectangleElement EntryR
		{
			get
			{
				// Unlike the other entries, R is read and written with false for the second
				// argument, and the wrapper is cached until ClearCache.
				if (mEntryR == null) mEntryR = GetElement<RectangleElement>("R", false, null);
				return mEntryR;
			}
			set { mEntryR = SetElement<RectangleElement>("R", false, null, value); }
		}
		#endregion
		#endregion

		//-----------------------------------------------------------------------------------------
		#region Internals
		/// <summary>
		/// Internal use only
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Every cached wrapper must be reset here; a field missed would keep returning a stale
			// element after the dictionary changes.
			mEntryT = null;
			mEntryN = null;
			mEntryV = null;
			mEntryP = null;
			mEntryR = null;
		}
		#endregion
	}
	#endregion
}
