namespace WebAlvetor.ABCpdf11.Elements
{
	using System;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf11.Atoms;
	using WebAlvetor.ABCpdf11.Objects;

	/// <summary>Provides access to a Minimum Bit Depth Element.</summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1124", Justification = "Generated")]
	public class MinimumBitDepthElement : Element
	{
		/// <summary>Creates an empty element.</summary>
		/// <remarks>The element will not be bound to any PDF and must be created using other methods. To create an element bound to
		/// an existing PDF, specify <see cref="Relation"/> when creating the element.</remarks>
		public MinimumBitDepthElement()
			: base()
		{
		}

		/// <summary>Creates an element from an Atom.</summary>
		/// <param name="atom">Atom for this element to represent.</param>
		/// <param name="host">Indirect object that will host this element.</param>
		public MinimumBitDepthElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				// Non-dictionary atoms make Assign fail and this constructor throw.
				throw new ArgumentException(Extensions.ReadableId(1512992882));
			}
		}

		/// <summary>Creates an element from an indirect object that hosts an Atom.</summary>
		/// <param name="obj">Indirect object that hosts an atom for this element to represent.</param>
		public MinimumBitDepthElement(IndirectObject obj)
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
		public MinimumBitDepthElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}

			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}

			// The dictionary is created in relation's PDF.
			Create(relation.Host);
		}

		/// <inheritdoc />
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <inheritdoc />
		public override object Clone()
		{
			return Element.Clone<MinimumBitDepthElement>(this, Indirect);
		}

		/// <inheritdoc />
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// V is the only required entry; Type and M are optional.
			entries.AddRange(new string[]
			{
				Extensions.ReadableId(1512991402),
			});
		}

		/// <inheritdoc />
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None)
			{
				return version;
			}

			if (entry == Extensions.ReadableId(1512978064))
			{
				version = PDFVersion.PDF10;
			}
			else if (entry == Extensions.ReadableId(1512991402))
			{
				version = PDFVersion.PDF10;
			}
			else if (entry == Extensions.ReadableId(1512994750))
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
				// An absent Type is accepted; only a wrong value is reported.
				if (entryType != Extensions.ReadableId(1513012377) && entryType != null)
				{
					validation.ReportIncorrectEntryValue(entryType);
				}

				validation.Start(Extensions.ReadableId(1512991402));
				int? entryV = this.EntryV;
				// A missing V is reported once as missing; the range test below compares a null
				// int? as false, so it adds no second report.
				if (entryV == null)
				{
					validation.ReportMissingRequiredEntry();
				}

				// V must be at least 1; for example 0 or -2 is reported and 1 is not.
				if (entryV < 1)
				{
					validation.ReportIncorrectEntryValue(entryV.ToString());
				}

				validation.Start(Extensions.ReadableId(1512994750));
				// M is read without a check, so any integer passes.
				this.EntryM.GetValueOrDefault();
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>Gets or sets the value of the Type entry.</summary>
		/// <remarks>
		/// <para>Usage: The string <c>MinBitDepth</c>.</para>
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

		/// <summary>Gets or sets the value of the V entry.</summary>
		/// <remarks>
		/// <para>Usage: Required. An integer value specifying the minimum bit depth required to use the associated object optimally for
		/// reasons described in the description of this object type.</para>
		///
		/// <para>This entry must be present.</para>
		/// </remarks>
		public int? EntryV
		{
			get
			{
				return this.GetNum(Extensions.ReadableId(1512991402));
			}

			set
			{
				this.SetNum(Extensions.ReadableId(1512991402), value);
			}
		}

		/// <summary>Gets or sets the value of the M entry.</summary>
		/// <remarks>
		/// <para>Usage: Optional. An integer specifying one specific meaning for which the 3D object can be used at a less than optimal
		/// bit depth. Possible values are:</para>
		///
		/// <list type="number">
		/// <item>The 3D object can be used adequately in an alternate color space.</item>
		/// </list>
		/// </remarks>
		public int? EntryM
		{
			get
			{
				return this.GetNum(Extensions.ReadableId(1512994750));
			}

			set
			{
				this.SetNum(Extensions.ReadableId(1512994750), value);
			}
		}

		/// <inheritdoc />
		public override void ClearCache()
		{
			// No cached wrappers exist, so only base state is cleared.
			base.ClearCache();
		}
	}
}
