namespace WebAlvetor.ABCpdf11.Elements
{
	using System;
	using WebAlvetor.ABCpdf11.Atoms;
	using WebAlvetor.ABCpdf11.Objects;

	/// <summary>Provides access to a Media Screen Parameters Element.</summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1124", Justification = "Generated")]
	public class MediaScreenParametersElement : Element
	{
		/// <summary>
		/// MH and BE are held as their MH/BE element type, so its rules apply to them when they
		/// are read or validated.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected MediaScreenParametersMhBeElement mEntryMH;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected MediaScreenParametersMhBeElement mEntryBE;

		/// <summary>Creates an empty element.</summary>
		/// <remarks>The element will not be bound to any PDF and must be created using other methods. To create an element bound to
		/// an existing PDF, specify <see cref="Relation"/> when creating the element.</remarks>
		public MediaScreenParametersElement()
			: base()
		{
		}

		/// <summary>Creates an element from an Atom.</summary>
		/// <param name="atom">Atom for this element to represent.</param>
		/// <param name="host">Indirect object that will host this element.</param>
		public MediaScreenParametersElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				// Assign returns false for any non-dictionary atom, and the constructor turns that
				// into an exception.
				throw new ArgumentException(Extensions.ReadableId(1512992882));
			}
		}

		/// <summary>Creates an element from an indirect object that hosts an Atom.</summary>
		/// <param name="obj">Indirect object that hosts an atom for this element to represent.</param>
		public MediaScreenParametersElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(Extensions.ReadableId(1512992830));
			}
		}

		/// <summary>Creates an element and adds it to a PDF.</summary>
		/// <param name="relation">The element the new element should be created in.</param>
		/// <param name="options">Options controlling creation of the element.</param>
		/// <remarks>The new element will be inserted in the same PDF as the relating element. If the options specify that the new
		/// element should be indirect, the new element will be inserted as a new indirect object.</remarks>
		public MediaScreenParametersElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Only the explicit Indirect and Direct options change the setting; Default keeps the
			// base setting.
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}

			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}

			// relation must be bound to a host, as the new dictionary is placed in the same PDF.
			Create(relation.Host);
		}

		/// <inheritdoc />
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Both the base assignment and the dictionary test must pass; any other atom kind is
			// rejected.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <inheritdoc />
		public override object Clone()
		{
			return Element.Clone<MediaScreenParametersElement>(this, Indirect);
		}

		/// <inheritdoc />
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// A version known to the base wins; the local table covers only Type, MH and BE.
			if (version != PDFVersion.None)
			{
				return version;
			}

			if (entry == Extensions.ReadableId(1512978064))
			{
				version = PDFVersion.PDF10;
			}
			else if (entry == Extensions.ReadableId(1513005750))
			{
				version = PDFVersion.PDF10;
			}
			else if (entry == Extensions.ReadableId(1512992558))
			{
				version = PDFVersion.PDF10;
			}

			return version;
		}

		/// <inheritdoc />
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
				{
					return;
				}

				base.Validate(validation);

				this.ValidationContext = validation;
				validation.Start(Extensions.ReadableId(1512978064));

				string entryType = this.EntryType;
				// Only a present Type with the wrong value is reported; an absent Type is allowed.
				if (entryType != Extensions.ReadableId(1513012575) && entryType != null)
				{
					validation.ReportIncorrectEntryValue(entryType);
				}

				validation.Start(Extensions.ReadableId(1513005750));
				// MH and BE are each validated only when present, and absent entries produce no
				// report.
				MediaScreenParametersMhBeElement entryMh = this.EntryMH;
				if (entryMh != null)
				{
					entryMh.Validate(validation);
				}

				validation.Start(Extensions.ReadableId(1512992558));
				MediaScreenParametersMhBeElement entryBe = this.EntryBE;
				if (entryBe != null)
				{
					entryBe.Validate(validation);
				}
			}
			catch (Exception ex)
			{
				// Exceptions are turned into validation reports so that sibling elements are still
				// checked.
				validation.ReportException(this, ex);
			}
			finally
			{
				// The finally always clears the context and calls Finish, even after an exception.
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>Gets or sets the value of the Type entry.</summary>
		/// <remarks>
		/// <para>Usage: The string <c>MediaScreenParams</c>.</para>
		/// </remarks>
		public string EntryType
		{
			get
			{
				return this.GetName(Extensions.ReadableId(1512978064));
			}

			set
			{
				this.SetName(Extensions.ReadableId(1512978064), value);
			}
		}

		/// <summary>Gets or sets the value of the MH entry.</summary>
		/// <remarks>
		/// <para>Usage: Optional. A dictionary of screen parameters.</para>
		/// </remarks>
		public MediaScreenParametersMhBeElement EntryMH
		{
			get
			{
				if (this.mEntryMH == null)
				{
					// Elements are built without a factory, so the entry is exposed as its MH/BE
					// element type.
					this.mEntryMH = base.GetElement<MediaScreenParametersMhBeElement>(Extensions.ReadableId(1513005750), false, (Element.Factory)null);
				}

				return this.mEntryMH;
			}

			set
			{
				this.mEntryMH = base.SetElement<MediaScreenParametersMhBeElement>(Extensions.ReadableId(1513005750), false, (Element.Factory)null, value);
			}
		}

		/// <summary>Gets or sets the value of the BE entry.</summary>
		/// <remarks>
		/// <para>Usage: Optional. A dictionary of screen parameters.</para>
		/// </remarks>
		public MediaScreenParametersMhBeElement EntryBE
		{
			get
			{
				if (this.mEntryBE == null)
				{
					this.mEntryBE = base.GetElement<MediaScreenParametersMhBeElement>(Extensions.ReadableId(1512992558), false, (Element.Factory)null);
				}

				return this.mEntryBE;
			}

			set
			{
				this.mEntryBE = base.SetElement<MediaScreenParametersMhBeElement>(Extensions.ReadableId(1512992558), false, (Element.Factory)null, value);
			}
		}

		/// <inheritdoc />
		public override void ClearCache()
		{
			base.ClearCache();
			// Both cached wrappers are dropped so the next read reflects the current dictionary.
			this.mEntryMH = null;
			this.mEntryBE = null;
		}
	}
}
