using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// The <b>AttributesElement</b> class represents an attribute class object in PDF.
	/// </summary>
	/// <remarks>
	/// More information on possible Dictionary entries can be found in section 14.8.5.3 in the 
	/// PDF32000 Specification. 
	/// </remarks>
	public class AttributesElement : Element
	{
		/// <internaldoc/>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]protected NamespaceElement mEntryNS;

		/// <overloads>
		/// <summary>
		/// Creates an empty <b>AttributesElement</b> element. This can then be 
		/// populated with the static constructor methods.
		/// </summary>
		/// <remarks>
		/// There is no indirect constructor.
		/// </remarks>
		/// <example>Only the static constructor methods are shown.</example>
		/// </overloads>
		/// <seealso cref="Element.Element(Element,CreationOptions)"/>
		public AttributesElement() // for use with static constructors
		{
		}

		/// <param name="atom">An atom.</param>
		/// <param name="host">
		/// The <b>IndirectObject</b> that owns the <b>Element</b>.
		/// </param>
		/// <exception cref="ArgumentException">
		/// The type atom does not match the type of this sub-class.
		/// </exception>
		/// <seealso cref="Element.Element(Element,CreationOptions)"/>
		public AttributesElement(Atom atom, IndirectObject host) : this()
		{
			// Assign fails when the base rejects the atom or when it is not a dictionary, so a
			// wrong atom type surfaces here as an ArgumentException rather than a half-built
			// element.
			if (!Assign(atom, host))
				throw new ArgumentException("Invalid atom type.");
		}

		/// <param name="obj">An indirect object.</param>
		/// <exception cref="ArgumentException">
		/// The type of the element stored in the <b>IndirectObject</b> does not match the type
		/// of this sub-class.
		/// </exception>
		/// <seealso cref="Element.Element(Element,CreationOptions)"/>
		public AttributesElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("Invalid atom type.");
		}

		/// <param name="relation">A required accompanying element.</param>
		/// <param name="options">Creation options.</param>
		/// <remarks>
		/// Normally <see cref="CreationOptions"/> should be left at the default. However,
		/// to force an indirect element <c>CreationOptions.Indirect</c> may be used.
		/// </remarks>
		/// <exception cref="ArgumentException">
		/// The required and accompanying element are owned by different <b>Doc</b>s.
		/// </exception>
		/// <seealso cref="Element.Element(Element,CreationOptions)"/>
		public AttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default leaves Indirect as it already is; only the explicit Indirect and Direct
			// options change it.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <inheritdoc/>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Both conditions must hold: the base assignment has to succeed and the resulting atom
			// has to be a dictionary.
			return base.Assign(atom, host) && (Atom is DictAtom);
		}

		/// <inheritdoc/>
		public override object Clone()
		{
			return Element.Clone<AttributesElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// O and NS are listed as required here, yet Validate reports only a missing O; an
			// absent NS passes without a report.
			entries.AddRange(new string[] { "O", "NS" });
		}

		/// <param name="entry">No description available.</param>
		/// <returns>No description available.</returns>
		/// <seealso cref="Element.GetEntryVersion(string)"/>
		public override PDFVersion GetEntryVersion(string entry)
		{
			var result = base.GetEntryVersion(entry);
			// A version known to the base class wins, then one known to the stream element, and
			// only then the local table.
			if (result != default) return result;
			var stm = StreamElement;
			if (stm != null) {
				result = stm.GetEntryVersion(entry);
				if (result != default) return result;
			}
			switch (entry) {
				case "O": result = PDFVersion.PDF10; break;
				// NS carries a later version than O, so using it raises the version the entry
				// demands to PDF 2.0.
				case "NS": result = PDFVersion.PDF20; break;
			}
			// Unknown entries fall through and return the default version.
			return result;
		}

		/// <inheritdoc/>
		public override void Validate(Validation validation)
		{

			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// ValidationContext is set after base validation, so the base checks run without
				// it; the finally block always resets it to null.
				ValidationContext = validation;

				StreamElement stm = StreamElement;
				if (stm != null) {
					stm.Validate(validation);
				}

				validation.Start("O");
				string valueO = EntryO;
				// A missing O is reported once; the switch then skips the value report because
				// null is excluded from the default case.
				if (valueO == null) validation.ReportMissingRequiredEntry();
				switch (valueO) {
					case "UserProperties": break;
					case "PrintField": break;
					case "Table": break;
					case "List": break;
					case "Layout": break;
					// Only these five owner names pass; any other non-null name is reported as an
					// incorrect value.
					default: if (valueO != null) validation.ReportIncorrectEntryValue(valueO); break;
				}

				validation.Start("NS");
				var valueNS = EntryNS;
				if (valueNS != null) {
					// NS is expected to be an indirect object; a direct dictionary is reported but
					// still validated.
					if (valueNS.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					valueNS.Validate(validation);
				}

			}
			catch (Exception ex)
			{
				// Any exception during validation is reported against this element instead of
				// propagating, and Finish still runs.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}

		}

// Entries

		/// <summary>
		/// Gets the <see cref="StreamElement" /> at the "Stm" entry.
		/// </summary>
		/// <value>The value of <see cref="StreamElement" />.</value>
		public StreamElement StreamElement { get{ return GetStreamElement();} }

		/// <summary>
		/// Gets or sets the value of <see cref="string" /> used at the "O" entry.
		/// </summary>
		/// <value>The value of <see cref="string" />.</value>
		public string EntryO { get{ return GetName("O");} set{ SetName("O",value);} }

		/// <summary>
		/// Gets or sets the <see cref="NamespaceElement" /> at the "NS" entry.
		/// </summary>
		/// <value>The value of <see cref="NamespaceElement" />.</value>
		public NamespaceElement EntryNS { get{ if (mEntryNS == null) mEntryNS = GetElement<NamespaceElement>("NS" , true, null); return mEntryNS;} set{ mEntryNS = SetElement<NamespaceElement>("NS" , true, null, value);} }

		/// <inheritdoc/>
		public override void ClearCache()
		{
			base.ClearCache();
			// The NS element is cached on first read, so it must be dropped here or it would
			// outlive a change to the underlying dictionary.
			mEntryNS = null;
		}

	}  // attributeselement

}  // namespace
