using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	#region AttributesElement

	/// <summary>
	/// <para>
	/// An optional <see cref="WebAlvetor.ABCpdf14.Elements.StreamElement"/> used in Marked Content.
	/// </para>
	/// </summary>

	public class AttributesElement : Element
	{
		#region Constructors

		/// <summary>
		/// <para>
		/// Constructor. Creates a <see cref="WebAlvetor.ABCpdf14.Elements.AttributesElement"/>.
		/// </para>
		/// </summary>
		/// <remarks>
		/// <para>
		/// <see cref="WebAlvetor.ABCpdf14.Elements.Element.Indirect"/> will be <see langword="true"/>.
		/// </para>
		/// </remarks>

		public AttributesElement()
		{
		}

		/// <summary>
		/// <para>
		/// Constructor. Creates a <see cref="WebAlvetor.ABCpdf14.Elements.AttributesElement"/> around an atom.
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

		public AttributesElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				// Assign fails if the base assignment fails or if the atom is not a dictionary.
				throw new ArgumentException("atom2 has host conflict with another atom.");
			}
		}

		/// <summary>
		/// <para>
		/// Constructor. Creates a <see cref="WebAlvetor.ABCpdf14.Elements.AttributesElement"/> around an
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

		public AttributesElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("obj has host conflict with another atom.");
			}
		}

		/// <summary>
		/// <para>
		/// Constructor. Creates a <see cref="WebAlvetor.ABCpdf14.Elements.AttributesElement"/> using a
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

		public AttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			else if (options == CreationOptions.Direct) Indirect = false;

			// Only the relation's host is used, and a null relation throws.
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
			return Element.Clone<AttributesElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Both O and NS are listed as required entries, although Validate reports only a
			// missing O.
			entries.AddRange(new string[]
			{
				"O",
				"NS",
			});
		}

		/// <inheritdoc />

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// A version the base class knows wins, then one the stream element knows. The
			// per-entry table is consulted last.
			if (version != PDFVersion.None) return version;

			StreamElement e0 = StreamElement;
			if (e0 != null)
			{
				version = e0.GetEntryVersion(entry);
				if (version != PDFVersion.None) return version;
			}

			switch (entry)
			{
			case "O":
				version = PDFVersion.PDF10;
				break;
			case "NS":
				// NS needs PDF 2.0, so setting it raises the document version that this element
				// requires.
				version = PDFVersion.PDF20;
				break;
			}
			return version;
		}

		/// <inheritdoc />

		public override void Validate(Validation validation)
		{
			try
			{
				// If Start returns false, validation stops at once, and the finally block still
				// clears the context and calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// The context is set so that the not-indirect report for NS reaches this
				// validation. It is cleared in the finally block so that later reads are not
				// reported.
				this.ValidationContext = validation;
				StreamElement se0 = StreamElement;
				if (se0 != null) se0.Validate(validation);

				#region Validate Entry O
				// required: yes
				// indirect: no
				// kind: Name
				// same as: (None, Layout, PrintField, Table, List)
				// default value: None
				validation.Start("O");
				{
					string v0 = EntryO;
					// A missing O is reported as a missing required entry, even though the
					// property documentation says a missing O is treated as "None".
					if (v0 == null)
					{
						validation.ReportMissingRequiredEntry();
					}
					else if (
						v0 != "None" &&
						v0 != "Layout" &&
						v0 != "PrintField" &&
						v0 != "Table" &&
						v0 != "List"
					) validation.ReportIncorrectEntryValue(v0);
				}
				#endregion
				#region Validate Entry NS
				// required: no
				// indirect: yes
				// kind: NameSpace
				validation.Start("NS");
				{
					// The NS element is fetched as an indirect entry, and a direct one is reported
					// but still validated.
					NamespaceElement v0 = EntryNS;
					if (v0 != null)
					{
						if (v0.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
						v0.Validate(validation);
					}
				}
				#endregion
			}
			catch (Exception e)
			{
				// Exceptions are turned into validation reports, so one bad entry does not abort
				// validation of the whole document tree.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#region Entry S
		/// <summary>
		/// <para>
		/// (Optional) An optional Stream attribute.
		/// </para>
		/// </summary>
		/// <value>
		/// An optional <see cref="WebAlvetor.ABCpdf14.Elements.StreamElement"/>.
		/// </value>
		/// <remarks>
		/// <para>
		/// This property gets the entry from the structure element itself.
		/// </para>
		/// </remarks>

		public StreamElement StreamElement
		{
			get
			{
				return GetStreamElement();
			}
		}
		#endregion // Entry S

		#region Entry O
		/// <summary>
		/// <para>
		/// (Required, Direct only) The attribute owner that shall govern interpretation of the attributes
		/// dictionary.
		/// </para>
		/// </summary>
		/// <value>
		/// A <see cref="System.String"/>. If <see langword="null"/>, the attributes owner is
		/// considered to be “None” which indicates that no interpretation has taken place.
		/// In this case any attributes present shall not be used in round tripping.
		/// </value>

		public string EntryO
		{
			get
			{
				return GetName("O");
			}
			set
			{
				SetName("O", value);
			}
		}
		#endregion // Entry O

		#region Entry NS
		/// <summary>
		/// <para>
		/// (Optional) A namespace for attributes stored in the owner attribute dictionary.
		/// </para>
		/// </summary>
		/// <value>
		/// A <see cref="WebAlvetor.ABCpdf14.Elements.NamespaceElement"/>.
		/// </value>
		/// <remarks>
		/// <para>
		/// Any attribute that is not defined within this namespace shall be ignored by applications
		/// that process tagged PDF documents. This implies that if the NS entry is absent, no
		/// standard or non-standard attributes are used in the document, although there might
		/// be standard attributes in previous revisions.
		/// </para>
		/// </remarks>

		public NamespaceElement EntryNS
		{
			get
			{
				// The cache is filled on first access. ClearCache must reset it after the
				// underlying dictionary changes, or stale elements are returned.
				if (mEntryNS == null)
				{
					mEntryNS = GetElement<NamespaceElement>("NS", true);
				}
				return mEntryNS;
			}
			set
			{
				mEntryNS = SetElement<NamespaceElement>("NS", true, null, value);
			}
		}
		#endregion // Entry NS

		#region cache
		/// <inheritdoc />

		public override void ClearCache()
		{
			base.ClearCache();
			mEntryNS = null;
		}

		/// <summary>
		/// Cache field for child EntryNS.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected NamespaceElement mEntryNS;

		#endregion // cache
	}
	#endregion // AttributesElement
}
