namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Represents a 3DAnimationStyle element.
	/// <para/>
	/// This is supported on ASP.NET only.
	/// </summary>
	/// <version>ABCpdf 12.2.0</version>
	public class D3DAnimationStyleElement : Element
	{
		/// <summary>
		/// Initializes a new instance of <xref href="ABCpdf12.Elements.D3DAnimationStyleElement"></xref>.
		/// </summary>
		/// <version>ABCpdf 12.2.0</version>
		public D3DAnimationStyleElement() { }
		/// <summary>
		/// Initializes a new instance relating to an atom and host passed in.
		/// </summary>
		/// <param name="atom"><xref href="ABCpdf12.Atoms.Atom"></xref> with which to build the element.</param>
		/// <param name="host"><xref href="ABCpdf12.Objects.IndirectObject"></xref> that the Atom belongs to.</param>
		/// <version>ABCpdf 12.2.0</version>
		public D3DAnimationStyleElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			// The atom must pass this type's Assign, which also demands a dictionary, or
			// construction throws.
			if (!Assign(atom, host))
			{
				throw new System.ArgumentException(am.bkj(1512992882));
			}
		}
		/// <summary>
		/// Initializes a new instance relating to an indirect object obtained from a document.
		/// </summary>
		/// <param name="obj"><xref href="ABCpdf12.Objects.IndirectObject"></xref> that the element should relate to.</param>
		/// <version>ABCpdf 12.2.0</version>
		public D3DAnimationStyleElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new System.ArgumentException(am.bkj(1512992830));
			}
		}
		/// <summary>
		/// Initializes a new instance of <xref href="ABCpdf12.Elements.Element"></xref>.
		/// </summary>
		/// <param name="relation">An element that already belongs to a document.</param>
		/// <param name="options">Indicating if the element will be direct or indirect.</param>
		/// <version>ABCpdf 12.3.1</version>
		public D3DAnimationStyleElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// With CreationOptions.Default neither branch runs, and Indirect keeps its prior
			// value.
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}

			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}

			Create(relation.Host);
		}


		/// <summary>
		/// Assigns <xref href="ABCpdf12.Atoms.Atom"></xref> and <xref href="ABCpdf12.Objects.IndirectObject"></xref> to this instance.
		/// </summary>
		/// <param name="atom"><xref href="ABCpdf12.Atoms.Atom"></xref> with which to build the element.</param>
		/// <param name="host">The <xref href="ABCpdf12.Objects.IndirectObject"></xref> that <paramref name="atom"/> belongs to.</param>
		/// <returns>True if element was assigned, false otherwise.</returns>
		/// <version>ABCpdf 12.2.0.1</version>
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{
			// The && short-circuits, so the dictionary test runs only after the base assignment
			// succeeds, and any non-dictionary atom returns false.
			return base.Assign(atom, host) && Atom is Atoms.DictAtom;
		}
		/// <summary>
		/// Creates a duplicate of the <xref href="ABCpdf12.Elements.D3DAnimationStyleElement"></xref> instance.
		/// </summary>
		/// <returns>A duplicate of the <xref href="ABCpdf12.Elements.D3DAnimationStyleElement"></xref> instance.</returns>
		/// <version>ABCpdf 12.3.1</version>
		public override object Clone()
		{
			return Clone<D3DAnimationStyleElement>(this, Indirect);
		}
		/// <summary>
		/// Returns the PDF version when the specified D3DAnimationStyle dictionary entry was first defined.
		/// </summary>
		/// <param name="entry">The entry name.</param>
		/// <returns>The version value if the entry is defined in one of the supported standards. PDFVersion.Unknown otherwise.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Base names take precedence, and every name defined here reports the same version.
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.Unknown)
            {
				return v;
            }
			if (entry == am.bkj(1512978064))
			{
				return PDFVersion.PDF10;
			}
			if (entry == am.bkj(1512964490))
			{
				return PDFVersion.PDF10;
			}
			if (entry == am.bkj(1512994430))
			{
				return PDFVersion.PDF10;
			}
			if (entry == am.bkj(1512998731))
			{
				return PDFVersion.PDF10;
			}
			return PDFVersion.Unknown;
		}

		/// <summary>
		/// Validates element.
		/// </summary>
		/// <param name="validation">The Validation results.</param>
		/// <preliminary/>
		/// <version>ABCpdf 14.0.0</version>
		public override void Validate(Validation validation)
		{
			try
			{
				// A refused Start still runs the finally block, so Finish is always called.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(am.bkj(1512978064));
				string type = EntryType;
				// An absent Type is allowed. Only a present but different name is reported.
				if ((type != am.bkj(1512998720)) && (type != null))
				{
					validation.ReportIncorrectEntryValue(type);
				}

				validation.Start(am.bkj(1512964490));
				string subtype = EntrySubtype;
				// Three subtype names are accepted, and an absent subtype is not reported because
				// the entry is optional.
				if ((subtype != am.bkj(1512991603)) && (subtype != am.bkj(1512998699)) && (subtype != am.bkj(1512998692)) && (subtype != null))
				{
					validation.ReportIncorrectEntryValue(subtype);
				}

				validation.Start(am.bkj(1512994430));
				// PC has no range rule. Only the getter runs.
				int? pC = EntryPC;

				validation.Start(am.bkj(1512998731));
				double? tM = EntryTM;
				// This lifted comparison is false when TM is null, so an absent TM is not
				// reported. For example, 0 or -5 is reported, while 0.5 passes.
				if (tM <= 0)
				{
					validation.ReportIncorrectEntryValue(tM.ToString());
				}

				// Done
			}
			catch (System.Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				// The context is cleared before Finish even after an exception.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// The type of the object - <b>Type</b> - optional, since ABCpdf 12.2, second edition PDF 1.7
		/// </summary>
		public string EntryType
		{
			get
			{
				return GetName(am.bkj(1512978064));
			}
			set
			{
				SetName(am.bkj(1512978064), value);
			}
		}
		/// <summary>
		/// The subtype of the object - <b>Subtype</b> - optional, since ABCpdf 12.2, second edition PDF 1.7
		/// </summary>
		public string EntrySubtype
		{
			get
			{
				return GetName(am.bkj(1512964490));
			}
			set
			{
				SetName(am.bkj(1512964490), value);
			}
		}
		/// <summary>
		/// The total play count for the 3D content - <b>PC</b> - optional, since ABCpdf 12.2, second edition PDF 1.7
		/// </summary>
		public int? EntryPC
		{
			get
			{
				return GetNum(am.bkj(1512994430));
			}
			set
			{
				SetNum(am.bkj(1512994430), value);
			}
		}
		/// <summary>
		/// The duration in milliseconds of a one cycle on the 3D animation; the number of cycles is determined by the play count - <b>TM</b> - optional, since ABCpdf 12.2, second edition PDF 1.7
		/// </summary>
		public double? EntryTM
		{
			get
			{
				return GetReal(am.bkj(1512998731));
			}
			set
			{
				SetReal(am.bkj(1512998731), value);
			}
		}


		/// <summary>
		/// Clears all cached data within the element and child elements.
		/// <para/>
		/// This method will recursively work down the tree of elements clearing any internally
		/// cached data.  Speed Up calculations can sometimes save time by internally caching data.
		/// This method manually clears that internal data.  Caching is always disabled for
		/// files in the process of being saved.In versions prior to 8.2.2 caching was disabled
		/// for files open to view.
		/// </summary>
		/// <version>ABCpdf 12.3.1</version>
		public override void ClearCache()
		{
			// This type caches no wrappers of its own, so only the base cache is cleared.
			base.ClearCache();
		}
	}
}
