namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Represents a 3D activation element.
	/// <para/>
	/// This is supported on ASP.NET only.
	/// </summary>
	/// <version>ABCpdf 12.2.0</version>
	public class D3DActivationElement : Element
	{

		// Protected

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected RichMediaWindowElement mEntryWindow;


		/// <summary>
		/// Initializes a new instance of <xref href="ABCpdf12.Elements.D3DActivationElement"></xref>.
		/// </summary>
		/// <version>ABCpdf 12.2.0</version>
		public D3DActivationElement() { }
		/// <summary>
		/// Initializes a new instance relating to an atom and host passed in.
		/// </summary>
		/// <param name="atom"><xref href="ABCpdf12.Atoms.Atom"></xref> with which to build the element.</param>
		/// <param name="host"><xref href="ABCpdf12.Objects.IndirectObject"></xref> that the Atom belongs to.</param>
		/// <version>ABCpdf 12.2.0</version>
		public D3DActivationElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			// The base assignment is not enough on its own. This type also requires the atom to be
			// a dictionary, so an atom of any other kind makes construction throw rather than
			// produce a half-bound element.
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
		public D3DActivationElement(Objects.IndirectObject obj) : this()
		{
			// A failed assignment throws here, so a constructed element is always bound to its
			// object.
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
		public D3DActivationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// With CreationOptions.Default neither branch runs, and Indirect keeps whatever value
			// it had before. Only Indirect and Direct force the choice.
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}

			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}

			// The new entry lives in the host of the related element, not in a host of its own, so
			// the relation must already belong to a document.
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
			// The && short-circuits, so the Atom type test runs only after the base has accepted
			// the atom and host. A non-dictionary atom yields false even though the base
			// assignment took place.
			return base.Assign(atom, host) && Atom is Atoms.DictAtom;
		}
		/// <summary>
		/// Creates a duplicate of the <xref href="ABCpdf12.Elements.D3DActivationElement"></xref> instance.
		/// </summary>
		/// <returns>A duplicate of the <xref href="ABCpdf12.Elements.D3DActivationElement"></xref> instance.</returns>
		/// <version>ABCpdf 12.3.1</version>
		public override object Clone()
		{
			// Indirect is passed through so the copy keeps the same direct or indirect form as
			// this instance.
			return Clone<D3DActivationElement>(this, Indirect);
		}
		/// <summary>
		/// Returns the PDF version when the specified D3DActivation dictionary entry was first defined.
		/// </summary>
		/// <param name="entry">The entry name.</param>
		/// <returns>The version value if the entry is defined in one of the supported standards. PDFVersion.Unknown otherwise.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Names known to the base class are answered first, so a name defined both there and
			// here always reports the base version.
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.Unknown)
            {
				return v;
            }
			// Each name is compared exactly with ordinal string equality. A name matching none of
			// these falls through to Unknown.
			if (entry == am.bkj(1512987307))
			{
				return PDFVersion.PDF10;
			}
			if (entry == am.bkj(1512998513))
			{
				return PDFVersion.PDF10;
			}
			if (entry == am.bkj(1512994389))
			{
				return PDFVersion.PDF10;
			}
			if (entry == am.bkj(1512998479))
			{
				return PDFVersion.PDF10;
			}
			if (entry == am.bkj(1512998469))
			{
				return PDFVersion.PDF17;
			}
			if (entry == am.bkj(1512998482))
			{
				return PDFVersion.PDF17;
			}
			if (entry == am.bkj(1512998443))
			{
				return PDFVersion.PDF17Extension3;
			}
			if (entry == am.bkj(1512998439))
			{
				return PDFVersion.PDF17Extension3;
			}
			if (entry == am.bkj(1512998448))
			{
				return PDFVersion.PDF17Extension3;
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
				// When Start refuses this element, the early return still passes through the
				// finally block, so Finish is always paired with Start.
				if (!validation.Start(this))
				{
					return;
				}
				// The base validation runs before ValidationContext is set, so it never sees this
				// element's context.
				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(am.bkj(1512987307));
				string a = EntryA;
				// A missing entry (null) is accepted because it is optional. Only a present value
				// outside the allowed names is reported.
				if ((a != am.bkj(1512994401)) && (a != am.bkj(1512994423)) && (a != am.bkj(1512998406)) && (a != null))
				{
					validation.ReportIncorrectEntryValue(a);
				}

				validation.Start(am.bkj(1512998513));
				string aIS = EntryAIS;
				if ((aIS != am.bkj(1512993850)) && (aIS != am.bkj(1512998431)) && (aIS != null))
				{
					validation.ReportIncorrectEntryValue(aIS);
				}

				validation.Start(am.bkj(1512994389));
				string d = EntryD;
				if ((d != am.bkj(1512994430)) && (d != am.bkj(1512994380)) && (d != am.bkj(1512998423)) && (d != null))
				{
					validation.ReportIncorrectEntryValue(d);
				}

				validation.Start(am.bkj(1512998479));
				string dIS = EntryDIS;
				if ((dIS != am.bkj(1512994349)) && (dIS != am.bkj(1512993850)) && (dIS != am.bkj(1512998431)) && (dIS != null))
				{
					validation.ReportIncorrectEntryValue(dIS);
				}

				validation.Start(am.bkj(1512998469));
				// Boolean entries have no value rule. The read only runs the getter while this
				// entry is the current one in validation.
				bool? tb = EntryTB;

				validation.Start(am.bkj(1512998482));
				bool? np = EntryNP;

				validation.Start(am.bkj(1512998443));
				string style = EntryStyle;
				if ((style != am.bkj(1512998892)) && (style != am.bkj(1512998911)) && (style != null))
				{
					validation.ReportIncorrectEntryValue(style);
				}

				validation.Start(am.bkj(1512998439));
				RichMediaWindowElement winref = EntryWindow;
				// The window dictionary is validated only when present, and it reports into the
				// same validation run.
				if (winref != null)
				{
					winref.Validate(validation);
				}

				validation.Start(am.bkj(1512998448));
				bool? transparent = EntryTransparent;

				// Done
			}
			catch (System.Exception e)
			{
				// Any exception from a getter is recorded against this element instead of
				// escaping, and the remaining entries are then skipped.
				validation.ReportException(this, e);
			}
			finally
			{
				// The context is cleared before Finish, even after an exception, so a later access
				// outside validation reports nothing to it.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Actications - <b>A</b> - optional, since ABCpdf 12.2, second edition PDF 1.7
		/// </summary>
		public string EntryA
		{
			get
			{
				return GetName(am.bkj(1512987307));
			}
			set
			{
				SetName(am.bkj(1512987307), value);
			}
		}
		/// <summary>
		/// Animated Image Sequence - <b>AIS</b> - optional, since ABCpdf 12.2, second edition PDF 1.7
		/// </summary>
		public string EntryAIS
		{
			get
			{
				return GetName(am.bkj(1512998513));
			}
			set
			{
				SetName(am.bkj(1512998513), value);
			}
		}
		/// <summary>
		/// Deactivation - <b>D</b> - optional, since ABCpdf 12.2, second edition PDF 1.7
		/// </summary>
		public string EntryD
		{
			get
			{
				return GetName(am.bkj(1512994389));
			}
			set
			{
				SetName(am.bkj(1512994389), value);
			}
		}
		/// <summary>
		/// Deactivation Image Sequence graphic to display while the 3D Content is inactive - <b>DIS</b> - optional, since ABCpdf 12.2, second edition PDF 1.7
		/// </summary>
		public string EntryDIS
		{
			get
			{
				return GetName(am.bkj(1512998479));
			}
			set
			{
				SetName(am.bkj(1512998479), value);
			}
		}
		/// <summary>
		/// Flag. Whether to display the navigation toolbar while the 3D content is active.  The default is <c>true</c> - <b>TB</b> - optional, since ABCpdf 12.2, second edition PDF 1.7
		/// </summary>
		public bool? EntryTB
		{
			get
			{
				return GetBool(am.bkj(1512998469));
			}
			set
			{
				SetBool(am.bkj(1512998469), value);
			}
		}
		/// <summary>
		/// Flag. When the 3D content is activated, whether its parent position should be preserved, meaning that the 3D content should appear in the same docked position and with the same zoom level when activated.  The default is <c>false</c> - <b>NP</b> - optional, since ABCpdf 12.2, second edition PDF 1.7
		/// </summary>
		public bool? EntryNP
		{
			get
			{
				return GetBool(am.bkj(1512998482));
			}
			set
			{
				SetBool(am.bkj(1512998482), value);
			}
		}
		/// <summary>
		/// Animation style - <b>Style</b> - optional, since ABCpdf 12.2, second edition PDF 1.7
		/// </summary>
		public string EntryStyle
		{
			get
			{
				return GetName(am.bkj(1512998443));
			}
			set
			{
				SetName(am.bkj(1512998443), value);
			}
		}
		/// <summary>
		/// Window configuration dictionary to be used for places where the annotation is <c>Transparent/Windowed</c> or in a separate popup window.  If not specified, default values are used - <b>Window</b> - optional, since ABCpdf 12.2, second edition PDF 1.7
		/// </summary>
		public RichMediaWindowElement EntryWindow
		{
			get
			{
				// The wrapper is built on first access and then reused, so changes made through it
				// act on the cached instance until ClearCache.
				if (mEntryWindow == null)
				{
					mEntryWindow = GetElement<RichMediaWindowElement>(am.bkj(1512998439), false, null);
				}
				return mEntryWindow;
			}
			set
			{
				// The wrapper returned by SetElement replaces the cached one, which keeps the
				// cache in step with the stored entry.
				mEntryWindow = SetElement<RichMediaWindowElement>(am.bkj(1512998439), false, null, value);
			}
		}
		/// <summary>
		/// Hides the 3D content when the 3D content is deactivated.  The default is <c>false</c> - <b>Transparent</b> - optional, since ABCpdf 12.2, second edition PDF 1.7
		/// </summary>
		public bool? EntryTransparent
		{
			get
			{
				return GetBool(am.bkj(1512998448));
			}
			set
			{
				SetBool(am.bkj(1512998448), value);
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
			base.ClearCache();
			// Dropping the cached window makes the next EntryWindow read rebuild it from the
			// underlying dictionary.
			mEntryWindow = null;
		}
	}
}
