namespace WebAlvetor.ABCpdf11.Elements
{
	using System;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf11.Atoms;
	using WebAlvetor.ABCpdf11.Objects;

	/// <summary>Provides access to a Metadata Stream Element.</summary>
	/// <remarks>
	/// <para>A metadata stream contains metadata for a document or another PDF component, represented in XML format.</para>
	///
	/// <para>For more information, see Section 14.3.2 "Metadata streams" in the PDF 2.0 Specification.</para>
	/// </remarks>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1124", Justification = "Generated")]
	public class MetadataStreamElement : Element
	{
		/// <summary>Creates an empty element.</summary>
		/// <remarks>The element will not be bound to any PDF and must be created using other methods. To create an element bound to
		/// an existing PDF, specify <see cref="Relation"/> when creating the element.</remarks>
		public MetadataStreamElement()
			: base()
		{
			// Metadata streams default to indirect, so the Default creation option produces an
			// indirect object; only CreationOptions.Direct changes that.
			this.Indirect = true;
		}

		/// <summary>Creates an element from an Atom.</summary>
		/// <param name="atom">Atom for this element to represent.</param>
		/// <param name="host">Indirect object that will host this element.</param>
		public MetadataStreamElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				// Assign fails unless the bound object is a StreamObject.
				throw new ArgumentException(Extensions.ReadableId(1512992882));
			}
		}

		/// <summary>Creates an element from an indirect object that hosts an Atom.</summary>
		/// <param name="obj">Indirect object that hosts an atom for this element to represent.</param>
		public MetadataStreamElement(IndirectObject obj)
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
		public MetadataStreamElement(Element relation, CreationOptions options = CreationOptions.Default)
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

			// Create is overridden below, so this call builds a new stream object rather than a
			// dictionary.
			Create(relation.Host);
		}

		/// <inheritdoc />
		protected override void Create(IndirectObject host)
		{
			// The stream is created in the same object set as the host, and Assign then binds this
			// element to it.
			this.Assign(new StreamObject(host.Soup));
		}

		/// <inheritdoc />
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The check is on the hosting Object, not the atom; only a stream object is accepted.
			return base.Assign(atom, host) && Object is StreamObject;
		}

		/// <inheritdoc />
		public override object Clone()
		{
			return Element.Clone<MetadataStreamElement>(this, Indirect);
		}

		/// <inheritdoc />
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Type and Subtype are both required here, unlike the other elements, where Type is
			// optional.
			entries.AddRange(new string[]
			{
				Extensions.ReadableId(1512978064),
				Extensions.ReadableId(1512964490),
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

			// The stream element is consulted after the base and before the local table, so stream
			// entries get their versions from it.
			StreamElement streamElement = this.StreamElement;
			if (streamElement != null)
			{
				version = streamElement.GetEntryVersion(entry);
				if (version != PDFVersion.None)
				{
					return version;
				}
			}

			if (entry == Extensions.ReadableId(1512978064))
			{
				version = PDFVersion.PDF10;
			}
			else if (entry == Extensions.ReadableId(1512964490))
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
				// The stream's own entries are validated first; a missing stream is reported as a
				// missing required entry against the current validation position.
				var streamElement = this.StreamElement;
				if (streamElement != null)
				{
					streamElement.Validate(validation);
				}

				if (streamElement == null)
				{
					validation.ReportMissingRequiredEntry();
				}

				validation.Start(Extensions.ReadableId(1512978064));

				string entryType = this.EntryType;
				// A missing Type is reported once as missing; the value test skips null.
				if (entryType == null)
				{
					validation.ReportMissingRequiredEntry();
				}

				if (entryType != Extensions.ReadableId(1512990833) && entryType != null)
				{
					validation.ReportIncorrectEntryValue(entryType);
				}

				validation.Start(Extensions.ReadableId(1512964490));

				string entrySubtype = this.EntrySubtype;
				// Subtype follows the same rule: missing is reported once, and only a present
				// wrong value counts as incorrect.
				if (entrySubtype == null)
				{
					validation.ReportMissingRequiredEntry();
				}

				if (entrySubtype != Extensions.ReadableId(1513009302) && entrySubtype != null)
				{
					validation.ReportIncorrectEntryValue(entrySubtype);
				}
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

		/// <summary>Gets contents for this <see cref="StreamElement"/>.</summary>
		public StreamElement StreamElement
		{
			get { return this.GetStreamElement(); }
		}

		/// <summary>Gets or sets the value of the Type entry.</summary>
		/// <remarks>
		/// <para>Usage: Required. The string <c>Metadata</c>.</para>
		///
		/// <para>This entry must be present.</para>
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

		/// <summary>Gets or sets the value of the Subtype entry.</summary>
		/// <remarks>
		/// <para>Usage: Required. The string <c>XML</c>.</para>
		///
		/// <para>This entry must be present.</para>
		/// </remarks>
		public string EntrySubtype
		{
			get
			{
				return this.GetName(Extensions.ReadableId(1512964490));
			}

			set
			{
				this.SetName(Extensions.ReadableId(1512964490), value);
			}
		}

		/// <inheritdoc />
		public override void ClearCache()
		{
			// No cached wrappers are kept here, so only base state is cleared.
			base.ClearCache();
		}
	}
}
