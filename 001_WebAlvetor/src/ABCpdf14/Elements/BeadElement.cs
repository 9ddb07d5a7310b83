using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	#region BeadElement

	/// <summary>
	/// <para>
	/// A rectangular region on a particular page defining a portion of some defined article thread.
	/// </para>
	/// </summary>

	public class BeadElement : Element
	{
		#region Constructors

		/// <summary>
		/// <para>
		/// Constructor. Creates a <see cref="WebAlvetor.ABCpdf14.Elements.BeadElement"/>.
		/// </para>
		/// </summary>
		/// <remarks>
		/// <para>
		/// <see cref="WebAlvetor.ABCpdf14.Elements.Element.Indirect"/> will be <see langword="true"/>.
		/// </para>
		/// </remarks>

		public BeadElement()
		{
			// Beads are created indirect by default because the N, V and T entries of other beads
			// must refer to them by reference.
			this.Indirect = true;
		}

		/// <summary>
		/// <para>
		/// Constructor. Creates a <see cref="WebAlvetor.ABCpdf14.Elements.BeadElement"/> around an atom.
		/// </para>
		/// </summary>
		/// <remarks>
		/// <para>
		/// <see cref="WebAlvetor.ABCpdf14.Elements.Element.Atom"/> will not be <see langword="null"/>,
		/// though <see cref="WebAlvetor.ABCpdf14.Elements.Element.Ref"/> may be <see langword="null"/>.
		/// </para>
		/// </remarks>
		/// <param name="atom">Atom wrapped by the instance.</param>
		/// <param name="host">Host dictionary.</param>
		/// <exception cref="ArgumentException">atom has host conflict with another atom.</exception>

		public BeadElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException("atom2 has host conflict with another atom.");
			}
		}

		/// <summary>
		/// <para>
		/// Constructor. Creates a <see cref="WebAlvetor.ABCpdf14.Elements.BeadElement"/> around an
		/// indirect object.
		/// </para>
		/// </summary>
		/// <remarks>
		/// <para>
		/// <see cref="WebAlvetor.ABCpdf14.Elements.Element.Atom"/> will not be <see langword="null"/>,
		/// <see cref="WebAlvetor.ABCpdf14.Elements.Element.Ref"/> will not be <see langword="null"/>.
		/// </para>
		/// </remarks>
		/// <param name="obj">Indirect object wrapped by the instance.</param>
		/// <exception cref="ArgumentException">obj has host conflict with another atom.</exception>

		public BeadElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("obj has host conflict with another atom.");
			}
		}

		/// <summary>
		/// <para>
		/// Constructor. Creates a <see cref="WebAlvetor.ABCpdf14.Elements.BeadElement"/> using a
		/// relative element for context.
		/// </para>
		/// </summary>
		/// <remarks>
		/// <para>
		/// This constructor may be used to get specialized elements that are wrappers around specific
		/// Atom types. Implementors of extended elements may use this if their inheriting classes have
		/// no constructors.
		/// </para>
		/// </remarks>
		/// <param name="relation">Relative entry.</param>
		/// <param name="options">Creation options.</param>

		public BeadElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			else if (options == CreationOptions.Direct) Indirect = false;

			Create(relation.Host);
		}
		#endregion // Constructors

		/// <inheritdoc />
		/// <remarks>
		/// <para>
		/// <see cref="WebAlvetor.ABCpdf14.Elements.Element.Atom"/> will not be <see langword="null"/>.
		/// <see cref="WebAlvetor.ABCpdf14.Elements.Element.Ref"/> may be <see langword="null"/>.
		/// </para>
		/// </remarks>

		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <inheritdoc />

		public override object Clone()
		{
			return Element.Clone<BeadElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// T is listed as required here, but Validate treats a missing T as allowed.
			entries.AddRange(new string[]
			{
				"T",
				"N",
				"V",
				"P",
				"R",
			});
		}

		/// <inheritdoc />

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// A version the base class knows takes priority. Every entry listed below needs only
			// PDF 1.0.
			if (version != PDFVersion.None) return version;

			switch (entry)
			{
			case "Type":
				version = PDFVersion.PDF10;
				break;
			case "T":
				version = PDFVersion.PDF10;
				break;
			case "N":
				version = PDFVersion.PDF10;
				break;
			case "V":
				version = PDFVersion.PDF10;
				break;
			case "P":
				version = PDFVersion.PDF10;
				break;
			case "R":
				version = PDFVersion.PDF10;
				break;
			}
			return version;
		}

		/// <inheritdoc />

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// The context must be set before the entry checks, because the not-indirect
				// reports go through it. It is cleared in the finally block.
				this.ValidationContext = validation;

				#region Validate Entry Type
				// required: no
				// indirect: no
				// kind: Type
				// same as: (Bead)
				// default value: Bead

				validation.Start("Type");
				{
					string v0 = EntryType;
					// A missing Type is accepted; any value other than "Bead" is reported.
					if (
						v0 != "Bead" &&
						v0 != null
					) validation.ReportIncorrectEntryValue(v0);
				}
				#endregion
				#region Validate Entry T
				// required: no
				// indirect: yes
				// kind: Thread
				validation.Start("T");
				{
					ThreadElement v0 = EntryT;
					if (v0 != null)
					{
						if (v0.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
						v0.Validate(validation);
					}
				}
				#endregion
				#region Validate Entry N
				// required: yes
				// indirect: yes
				// kind: Bead
				// restrictions: The N entry of the last bead in a thread shall point to the first bead.
				// restrictions: Similarly, the V entry of the first bead shall point to the last bead.
				// restrictions: Therefore, in a thread that has only one bead, the N entry shall point
				// restrictions: to the bead dictionary itself, as shall the V entry.
				validation.Start("N");
				{
					// A missing N is reported, and the null check below skips the validation of
					// the next bead.
					BeadElement v0 = EntryN;
					if (v0 == null)
					{
						validation.ReportMissingRequiredEntry();
					}
					if (v0 != null)
					{
						if (v0.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
						// Beads form a ring through N and V, and a single-bead thread points to
						// itself. Repeat visits are expected to be stopped by Start returning
						// false; otherwise this recursion would not end.
						v0.Validate(validation);
					}
				}
				#endregion
				#region Validate Entry V
				// required: yes
				// indirect: yes
				// kind: Bead
				// restrictions: The N entry of the last bead in a thread shall point to the first bead.
				// restrictions: Similarly, the V entry of the first bead shall point to the last bead.
				// restrictions: Therefore, in a thread that has only one bead, the N entry shall point
				// restrictions: to the bead dictionary itself, as shall the V entry.
				validation.Start("V");
				{
					BeadElement v0 = EntryV;
					if (v0 == null)
					{
						validation.ReportMissingRequiredEntry();
					}
					if (v0 != null)
					{
						if (v0.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
						v0.Validate(validation);
					}
				}
				#endregion
				#region Validate Entry P
				// required: yes
				// indirect: yes
				// kind: Page
				validation.Start("P");
				{
					PageObjectElement v0 = EntryP;
					if (v0 == null)
					{
						validation.ReportMissingRequiredEntry();
					}
					if (v0 != null)
					{
						// The page must be an indirect reference; a direct page is reported but
						// still validated.
						if (v0.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
						v0.Validate(validation);
					}
				}
				#endregion
				#region Validate Entry R
				// required: yes
				// indirect: no
				// kind: Rectangle
				// remarks: This rectangle shall be expressed in default user space coordinates.
				validation.Start("R");
				{
					RectangleElement v0 = EntryR;
					if (v0 == null)
					{
						validation.ReportMissingRequiredEntry();
					}
					// The rectangle is required to be direct, so no indirect check is made here.
					if (v0 != null)
					{
						v0.Validate(validation);
					}
				}
				#endregion
			}
			catch (Exception e)
			{
				// Exceptions become validation reports, so a broken bead does not stop validation
				// of its thread.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#region Entry Type
		/// <summary>
		/// <para>
		/// (Optional) The type of PDF object that this dictionary describes; if present,
		/// shall be Bead for a bead dictionary.
		/// </para>
		/// </summary>
		/// <value>
		/// A <see cref="System.String"/>.
		/// </value>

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
		#endregion // Entry Type

		#region Entry T
		/// <summary>
		/// <para>
		/// (Required; shall be an indirect reference) The thread to which this bead belongs.
		/// </para>
		/// </summary>
		/// <value>
		/// A <see cref="WebAlvetor.ABCpdf14.Elements.ThreadElement"/>.
		/// </value>

		public ThreadElement EntryT
		{
			get
			{
				if (mEntryT == null)
				{
					mEntryT = GetElement<ThreadElement>("T", true);
				}
				return mEntryT;
			}
			set
			{
				mEntryT = SetElement<ThreadElement>("T", true, null, value);
			}
		}
		#endregion // Entry T

		#region Entry N
		/// <summary>
		/// <para>
		/// (Required; shall be an indirect reference) The next bead in the thread.
		/// </para>
		/// </summary>
		/// <value>
		/// A <see cref="WebAlvetor.ABCpdf14.Elements.BeadElement"/>.
		/// </value>
		/// <remarks>
		/// <para>
		/// The N entry of the last bead in a thread shall point to the first bead.
		/// Similarly, the V entry of the first bead shall point to the last bead.
		/// Therefore, in a thread that has only one bead, the N entry shall point
		/// to the bead dictionary itself, as shall the V entry.
		/// </para>
		/// </remarks>

		public BeadElement EntryN
		{
			get
			{
				// Cached after first read. Because N may return this same bead, the cache can hold
				// a reference to the element itself.
				if (mEntryN == null)
				{
					mEntryN = GetElement<BeadElement>("N", true);
				}
				return mEntryN;
			}
			set
			{
				mEntryN = SetElement<BeadElement>("N", true, null, value);
			}
		}
		#endregion // Entry N

		#region Entry V
		/// <summary>
		/// <para>
		/// (Required; shall be an indirect reference) The previous bead in the thread.
		/// </para>
		/// </summary>
		/// <value>
		/// A <see cref="WebAlvetor.ABCpdf14.Elements.BeadElement"/>.
		/// </value>
		/// <remarks>
		/// <para>
		/// The N entry of the last bead in a thread shall point to the first bead.
		/// Similarly, the V entry of the first bead shall point to the last bead.
		/// Therefore, in a thread that has only one bead, the N entry shall point
		/// to the bead dictionary itself, as shall the V entry.
		/// </para>
		/// </remarks>

		public BeadElement EntryV
		{
			get
			{
				if (mEntryV == null)
				{
					mEntryV = GetElement<BeadElement>("V", true);
				}
				return mEntryV;
			}
			set
			{
				mEntryV = SetElement<BeadElement>("V", true, null, value);
			}
		}
		#endregion // Entry V

		#region Entry P
		/// <summary>
		/// <para>
		/// (Required; shall be an indirect reference) The page object containing
		/// the content for this bead.
		/// </para>
		/// </summary>
		/// <value>
		/// A <see cref="WebAlvetor.ABCpdf14.Elements.PageObjectElement"/>.
		/// </value>

		public PageObjectElement EntryP
		{
			get
			{
				if (mEntryP == null)
				{
					mEntryP = GetElement<PageObjectElement>("P", true);
				}
				return mEntryP;
			}
			set
			{
				mEntryP = SetElement<PageObjectElement>("P", true, null, value);
			}
		}
		#endregion // Entry P

		#region Entry R
		/// <summary>
		/// <para>
		/// (Required; shall be a direct object) The rectangle, in default user space coordinates,
		/// that shall specify the area of the page where the article thread continues, wrapping
		/// around any obstructions on intervening pages or columns.
		/// </para>
		/// </summary>
		/// <value>
		/// A <see cref="WebAlvetor.ABCpdf14.Elements.RectangleElement"/>.
		/// </value>

		public RectangleElement EntryR
		{
			get
			{
				if (mEntryR == null)
				{
					// R is read as a direct element, matching the rule that it must be a direct
					// object.
					mEntryR = GetElement<RectangleElement>("R", false, null);
				}
				return mEntryR;
			}
			set
			{
				mEntryR = SetElement<RectangleElement>("R", false, null, value);
			}
		}
		#endregion // Entry R

		#region cache
		/// <inheritdoc />

		public override void ClearCache()
		{
			// Every cached child must be cleared here. A new cached entry that is left out will
			// return stale data after the dictionary changes.
			base.ClearCache();
			mEntryT = null;
			mEntryN = null;
			mEntryV = null;
			mEntryP = null;
			mEntryR = null;
		}

		/// <summary>
		/// Cache field for child EntryT.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ThreadElement mEntryT;

		/// <summary>
		/// Cache field for child EntryN.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected BeadElement mEntryN;

		/// <summary>
		/// Cache field for child EntryV.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected BeadElement mEntryV;

		/// <summary>
		/// Cache field for child EntryP.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected PageObjectElement mEntryP;

		/// <summary>
		/// Cache field for child EntryR.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryR;

		#endregion // cache
	}
	#endregion // BeadElement
}
