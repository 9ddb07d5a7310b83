namespace WebAlvetor.ABCpdf13.Elements
{
	/// <summary>
	/// <p>Defines a specific view of a 3D artwork. Instances of this type are typically stored in associated with the VA and DV entries in the U3D annotation dictionaries. Conforming readers must be able at least to process a single V dictionary associated with the defaultView name in the 3DD dictionary. </p>
	/// </summary>
	public class D3DViewElement : Element
	{
		#region Statics
		private static class FactoryHolder
		{
			public static Factory Instance;
		}
		#endregion
        
		#region Element caches

		/// <summary>
		/// Here to support debug watches
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]protected AtomicArrayElement<double> mEntryC2W;
		/// <summary>
		/// Here to support debug watches
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]protected AtomicArrayElement<string> mEntryU3DPath;
		/// <summary>
		/// Here to support debug watches
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]protected ProjectionElement mEntryP;
		/// <summary>
		/// Here to support debug watches
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]protected FormXObjectElement mEntryO;
		/// <summary>
		/// Here to support debug watches
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]protected D3DBackgroundElement mEntryBG;
		/// <summary>
		/// Here to support debug watches
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]protected RenderModeElement mEntryRM;
		/// <summary>
		/// Here to support debug watches
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]protected D3DLightingSchemeElement mEntryLS;
		/// <summary>
		/// Here to support debug watches
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]protected ArrayElement<D3DCrossSectionElement> mEntrySA;
		/// <summary>
		/// Here to support debug watches
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]protected ArrayElement<D3DNodeElement> mEntryNA;
		/// <summary>
		/// Here to support debug watches
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]protected ArrayElement<D3DMeasurementElement> mEntryMA;
		/// <summary>
		/// Here to support debug watches
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]protected ImageXObjectElement mEntrySnapshot;
		/// <summary>
		/// Here to support debug watches
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]protected ArrayElement<ViewParamsElement> mEntryParams;
		#endregion

		#region Constructors
		/// <summary>
		/// Creates an object of this type.
		/// </summary>
		public D3DViewElement() 
		{
			Indirect = true;
		}
		/// <summary>
		/// Creates an object of this type given a set of related objects. Indirect indicates whether the new object should itself be a root of an object tree. If Indirect is true, the object will be a root; if it is false, the object will not be a root. The Host of the new object will be the same as the host of the given object.
		/// </summary>
		/// <param name="atom">The given object.</param>
		/// <param name="host">The Host of the new object.</param>
		public D3DViewElement(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host) : this()
		{
			// Throws when Assign rejects the atom, so a constructed instance always wraps a
			// dictionary atom; any other atom kind fails here rather than later.
			if (! Assign(atom, host)) throw new System.ArgumentException(am.bkj(1512992882));
		}
		/// <summary>
		/// Creates an object of this reference type given an object. The new object will refer to the same object data as the given object, and the Host will the same as the host of the given object.
		/// </summary>
		/// <param name="obj">The given object.</param>
		public D3DViewElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj) : this()
		{
			// Throws when the indirect object cannot back this type, so callers never get an
			// instance with no underlying data.
			if (! Assign(obj)) throw new System.ArgumentException(am.bkj(1512992830));
		}
		/// <summary>
		/// Creates an object of this type given a set of related objects. The Host of the new object will be the same as the host of the given object.
		/// </summary>
		/// <param name="relation">The given object.</param>
		/// <param name="options">How the new object should be created</param>
		public D3DViewElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only the explicit Indirect or Direct options change the flag; Default keeps the
			// Indirect = true set by the parameterless constructor this one chains to.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// The new object is created in the same host as the relation, so the two can reference
			// each other within one document.
			Create(relation.Host);
		}
		/// <summary>
		/// Indicates whether the given object can serve as the basis of an object of this type.
		/// </summary>
		/// <param name="atom">The given object.</param>
		/// <param name="host">The Host of the new object.</param>
		/// <returns>Whether an object of this type can be created.</returns>
		public override bool Assign(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host)
		{
			// The base assignment runs first so that this.Atom is set before the dictionary check;
			// swapping the operands would test a stale or null atom.
			return base.Assign(atom, host) && this.Atom is WebAlvetor.ABCpdf13.Atoms.DictAtom;
		}
		#endregion

		#region Cloning
		/// <summary>
		/// Creates a new object as a clone of this object.
		/// </summary>
		/// <returns>The newly created object.</returns>
		public override object Clone()
		{
			return ((D3DViewElement) Clone<D3DViewElement>(this, Indirect));
		}
		#endregion

		#region Structure
		/// <summary>
		/// Adds the entries that the view dictionary must carry, on top of whatever the base type
		/// already requires.
		/// </summary>
		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// These are the same keys read by EntryXN, EntryC2W and EntryU3DPath, so keep both
			// lists in step when renaming an entry.
			entries.AddRange(new string[] {am.bkj(1513011925), am.bkj(1513011874), am.bkj(1513011896)});
		}
		#endregion

		#region Versions
		/// <summary>
		/// Returns the PDF version of an entry in an element of this type.
		/// </summary>
		/// <param name="entry">The name of the entry.</param>
		/// <returns>The earliest version of the PDF specification in which the given entry was legal in the given context.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Entries known to the base type take precedence; the switch below is only reached
			// when the base reports None.
			PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None) return version;
			if (entry != null)
			{
				// Dispatching on length, then on the first character, keeps each lookup to at most
				// two string comparisons.
				switch (entry.Length)
				{
					case 2: //XN IN CO BG RM LS SA NA NR MS MA
					{
						switch (entry[0])
						{
							case 'B':
							{
								if (entry == am.bkj(1512993865)) version = PDFVersion.PDF10; //BG
								break;
							}
							case 'C':
							{
								if (entry == am.bkj(1513011843)) version = PDFVersion.PDF10; //CO
								break;
							}
							case 'I':
							{
								if (entry == am.bkj(1513011850)) version = PDFVersion.PDF10; //IN
								break;
							}
							case 'L':
							{
								if (entry == am.bkj(1513011864)) version = PDFVersion.PDF17; //LS
								break;
							}
							case 'M':
							{
								if (entry == am.bkj(1513011836)) version = PDFVersion.PDF10; //MS
								else if (entry == am.bkj(1513011829)) version = PDFVersion.PDF17Extension3; //MA
								break;
							}
							case 'N':
							{
								if (entry == am.bkj(1513011822)) version = PDFVersion.PDF17; //NA
								else if (entry == am.bkj(1513011815)) version = PDFVersion.PDF17; //NR
								break;
							}
							case 'R':
							{
								if (entry == am.bkj(1512998334)) version = PDFVersion.PDF17; //RM
								break;
							}
							case 'S':
							{
								if (entry == am.bkj(1513011857)) version = PDFVersion.PDF17; //SA
								break;
							}
							case 'X':
							{
								if (entry == am.bkj(1513011925)) version = PDFVersion.PDF10; //XN
								break;
							}
						}
						break;
					}
					// Any one-letter key starting with O or P is accepted without a full
					// comparison, since only O and P have length one here.
					case 1: //O P
					{
						switch (entry[0])
						{
							case 'O':
							{
								version = PDFVersion.PDF10;
								break;
							}
							case 'P':
							{
								version = PDFVersion.PDF10;
								break;
							}
						}
						break;
					}
					case 4: //Type
					{
						if (entry == am.bkj(1512978064)) version = PDFVersion.PDF10; //Type
						break;
					}
					case 3: //C2W
					{
						if (entry == am.bkj(1513011874)) version = PDFVersion.PDF10; //C2W
						break;
					}
					case 7: //U3DPath
					{
						if (entry == am.bkj(1513011896)) version = PDFVersion.PDF10; //U3DPath
						break;
					}
					case 8: //Snapshot
					{
						if (entry == am.bkj(1513011778)) version = PDFVersion.PDF17Extension3; //Snapshot
						break;
					}
					case 6: //Params
					{
						if (entry == am.bkj(1513011805)) version = PDFVersion.PDF17Extension3; //Params
						break;
					}
				}
			}
			// Stays None for unknown or null entries, which tells callers the key is not defined
			// for this type.
			return version;
		}
		#endregion

		#region Validation
		/// <summary>
		/// Checks that the underlying data is PDF standard-compliant and tries to correct it if it is not.
		/// </summary>
		/// <param name="validation">An object to receive validation information.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// A false return means validation of this element is not wanted, so nothing else
				// runs; the finally block still calls Finish.
				if (! validation.Start(this)) return;
				
				base.Validate(validation);
				// Set after the base validation so that nested checks in this method report
				// against this element; cleared again in the finally block.
				ValidationContext = validation;
				
				//entries
				validation.Start(am.bkj(1512978064)); //Type
				string testTYPE = this.EntryType;
				// A missing Type is allowed; only a present value other than the expected name is
				// reported.
				if (testTYPE != am.bkj(1513011758) && testTYPE != null) validation.ReportIncorrectEntryValue(testTYPE);
				validation.Start(am.bkj(1513011925)); //XN
				if (this.EntryXN == null) //required
				{
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(am.bkj(1513011850)); //IN
				// IN is only read, never reported on, so any string, or none, passes.
				int testIN = this.EntryIN == null ? 0 : this.EntryIN.Length;
				validation.Start(am.bkj(1513011874)); //C2W
				System.Collections.Generic.IList<double> testC2W = this.EntryC2W;
				if (testC2W != null)
				{
					int len = testC2W.Count;
					// The matrix must hold exactly 12 numbers; for example a 9-element array is
					// reported as expected 12, found 9, and the elements are still read.
					if (len != 12) validation.ReportIncorrectNumberOfEntries(12, len);
					try
					{
						// Reading the elements while the cached array holds this context lets
						// conversion problems in individual numbers be reported against C2W.
						mEntryC2W.ValidationContext = this.ValidationContext;
						for (int i = 0; i < len; i++)
						{
							double testC2WelX = testC2W[i];
						}
					}
					finally
					{
						// Cleared in finally so a failed read does not leave the cached array tied
						// to this validation run.
						mEntryC2W.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1513011896)); //U3DPath
				System.Collections.Generic.IList<string> testU3DPATH = this.EntryU3DPath;
				if (testU3DPATH != null)
				{
					int len = testU3DPATH.Count;
					try
					{
						mEntryU3DPath.ValidationContext = this.ValidationContext;
						for (int i = 0; i < len; i++)
						{
							string testU3DPATHelX = testU3DPATH[i];
						}
					}
					finally
					{
						mEntryU3DPath.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1513011843)); //CO
				double? testCO = this.EntryCO;
				// A lifted comparison with null is false, so an absent CO is never reported; only
				// negative values such as -0.5 are flagged.
				if (testCO < 0 && testCO != null) validation.ReportIncorrectEntryValue(testCO.ToString()); //nonnegative real
				validation.Start(am.bkj(1512964928)); //P
				ProjectionElement testP = this.EntryP;
				if (testP != null) testP.Validate(validation);
				validation.Start(am.bkj(1512994265)); //O
				FormXObjectElement testO = this.EntryO;
				if (testO != null)
				{
					// The background form must be stored as an indirect object; a direct one is
					// reported but is still validated below.
					if (testO.Ref == null && this.ValidationContext != null) this.ValidationContext.ReportNotIndirectObject();
					testO.Validate(validation);
				}
				validation.Start(am.bkj(1512993865)); //BG
				D3DBackgroundElement testBG = this.EntryBG;
				if (testBG != null) testBG.Validate(validation);
				validation.Start(am.bkj(1512998334)); //RM
				RenderModeElement testRM = this.EntryRM;
				if (testRM != null) testRM.Validate(validation);
				validation.Start(am.bkj(1513011864)); //LS
				D3DLightingSchemeElement testLS = this.EntryLS;
				if (testLS != null) testLS.Validate(validation);
				validation.Start(am.bkj(1513011857)); //SA
				ArrayElement<D3DCrossSectionElement> testSA = this.EntrySA;
				if (testSA != null)
				{
					int len = testSA.Count;
					try
					{
						// The loops over SA, NA, MA and Params all follow the same pattern: attach
						// the context, validate each non-null item, then detach it in finally.
						mEntrySA.ValidationContext = this.ValidationContext;
						for (int i = 0; i < len; i++)
						{
							D3DCrossSectionElement testSAel = testSA[i];
							if (testSAel != null) testSAel.Validate(validation);
						}
					}
					finally
					{
						mEntrySA.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1513011822)); //NA
				ArrayElement<D3DNodeElement> testNA = this.EntryNA;
				if (testNA != null)
				{
					int len = testNA.Count;
					try
					{
						mEntryNA.ValidationContext = this.ValidationContext;
						for (int i = 0; i < len; i++)
						{
							D3DNodeElement testNAel = testNA[i];
							if (testNAel != null) testNAel.Validate(validation);
						}
					}
					finally
					{
						mEntryNA.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1513011815)); //NR
				bool? testNR = this.EntryNR;
				validation.Start(am.bkj(1513011836)); //MS
				string testMS = this.EntryMS;
				// MS is optional; only a present name outside the two allowed values is reported.
				if (testMS != am.bkj(1512994750) && testMS != am.bkj(1512998206) && testMS != null) validation.ReportIncorrectEntryValue(testMS);
				validation.Start(am.bkj(1513011829)); //MA
				ArrayElement<D3DMeasurementElement> testMA = this.EntryMA;
				if (testMA != null)
				{
					int len = testMA.Count;
					try
					{
						mEntryMA.ValidationContext = this.ValidationContext;
						for (int i = 0; i < len; i++)
						{
							D3DMeasurementElement testMAel = testMA[i];
							if (testMAel != null) testMAel.Validate(validation);
						}
					}
					finally
					{
						mEntryMA.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1513011778)); //Snapshot
				ImageXObjectElement testSNAP = this.EntrySnapshot;
				if (testSNAP != null)
				{
					// Like O, the snapshot image is expected to be indirect; a direct one is
					// reported and still validated.
					if (testSNAP.Ref == null && this.ValidationContext != null) this.ValidationContext.ReportNotIndirectObject();
					testSNAP.Validate(validation);
				}
				validation.Start(am.bkj(1513011805)); //Params
				ArrayElement<ViewParamsElement> testPARAMS = this.EntryParams;
				if (testPARAMS != null)
				{
					int len = testPARAMS.Count;
					try
					{
						mEntryParams.ValidationContext = this.ValidationContext;
						for (int i = 0; i < len; i++)
						{
							ViewParamsElement testPARAMSel = testPARAMS[i];
							if (testPARAMSel != null) testPARAMSel.Validate(validation);
						}
					}
					finally
					{
						mEntryParams.ValidationContext = null;
					}
				}
			}
	        catch (System.Exception ex)
            {
                // Any exception thrown while reading entries becomes a validation report instead
                // of propagating, so one malformed view does not stop validation of the whole
                // document.
                validation.ReportException(this, ex);
            }
            finally
			{
                // Always detached, even after an early return or an exception, so later reads do
                // not report into a finished validation.
                ValidationContext = null;
                validation.Finish(this);
            }
		}
		#endregion
        
		#region Entries

		/// <summary>
		/// <p>The entry represents the type of dictionary that is being described. For a 3D view dictionary, the value of this entry is 3DView (PDF 1.6).</p>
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
		/// <p>A text string containing the internal name of this view.</p>
		/// </summary>
		public string EntryXN
		{
			get
			{
				return GetString(am.bkj(1513011925));
			}
			set
			{
				SetString(am.bkj(1513011925), value);
			}
		}

		/// <summary>
		/// <p>A text string containing the internal name of an associated night vision configuration.</p>
		/// </summary>
		public string EntryIN
		{
			get
			{
				return GetString(am.bkj(1513011850));
			}
			set
			{
				SetString(am.bkj(1513011850), value);
			}
		}

		/// <summary>
		/// <p>An array of 12 floating-point numbers specifying a matrix providing extra information about the coordinate system being used. The array (a, b, c, d, h, f, g, h, i, j ,k, l) defines a matrix M as follows: The matrix (a, b, c, d) describes the (x, y, z) basis vectors of the object in camera space relative to the world space, (h, f, g, h, i, j) represents the translation vector of the object in camera space, and (k, l) represents the position of the camera in world space.</p>
		/// </summary>
		public System.Collections.Generic.IList<double> EntryC2W
		{
			get
			{
				// Created on first access and cached; the false flag differs from U3DPath's true,
				// so the two arrays are not fetched the same way.
				if (mEntryC2W == null) mEntryC2W = base.GetAtomicArrayElement<double>(am.bkj(1513011874), false, AtomicTypes.Numbers);
				return mEntryC2W;
			}
			set
			{
				// The setter replaces the cache with the result of the set call, so the cached
				// wrapper and the stored array stay in step.
				mEntryC2W = base.SetAtomicArrayElement<double>(am.bkj(1513011874), AtomicTypes.Numbers, mEntryC2W, value);
			}
		}

		/// <summary>
		/// <p>An array containing one or more text strings describing the path(s) to modules within the 3D artwork.</p>
		/// </summary>
		public System.Collections.Generic.IList<string> EntryU3DPath
		{
			get
			{
				if (mEntryU3DPath == null) mEntryU3DPath = base.GetAtomicArrayElement<string>(am.bkj(1513011896), true, AtomicTypes.Strings);
				return mEntryU3DPath;
			}
			set
			{
				mEntryU3DPath = base.SetAtomicArrayElement<string>(am.bkj(1513011896), AtomicTypes.Strings, mEntryU3DPath, value);
			}
		}

		/// <summary>
		/// <p>A number specifying a floating-point aspect that will change the diameter of the camera by the specified factor. As the camera orbits the artwork's locus, zooming in constricts the camera diameter by the aspect. As the camera orbits and travels away from the locus, zooming out will expand the camera diameter by the aspect. A CO of 1.0 expresses no zoom uplift, a CO of 2.0 expresses a zoom uplift of twice, and the default (field omitted) of 0.0 describes no change in diameter.</p>
		/// </summary>
		public double? EntryCO
		{
			get
			{
				return GetReal(am.bkj(1513011843));
			}
			set
			{
				SetReal(am.bkj(1513011843), value);
			}
		}

		/// <summary>
		/// <p>A required dictionary providing parameters for how the artwork is projected onto the screen. The Projection dictionary consists of an entry Subtype that specifies one of Perspective or Orthographic. </p>
		/// </summary>
		public ProjectionElement EntryP
		{
			get
			{
				if (mEntryP == null) mEntryP = base.GetElement<ProjectionElement>(am.bkj(1512964928), false, null);
				return mEntryP;
			}
			set
			{
				mEntryP = base.SetElement<ProjectionElement>(am.bkj(1512964928), false, null, value);
			}
		}

		/// <summary>
		/// <p>Specifies an optional preferred background that is placed behind the artwork rendering. The form xobject is a graphics object that contains a &amp;ldquo;Type&amp;rdquo; entry with value XObject and &amp;ldquo;Subtype&amp;rdquo; value Form.</p>
		/// </summary>
		public FormXObjectElement EntryO
		{
			get
			{
				// Fetched with true, unlike P and BG; the O and Snapshot elements are the two that
				// are validated as needing to be indirect.
				if (mEntryO == null) mEntryO = base.GetElement<FormXObjectElement>(am.bkj(1512994265), true, null);
				return mEntryO;
			}
			set
			{
				mEntryO = base.SetElement<FormXObjectElement>(am.bkj(1512994265), true, null, value);
			}
		}

		/// <summary>
		/// <p>An optional dictionary providing parameters for how background color should be set. See the section on box color information for a discussion of the annotation box.</p>
		/// </summary>
		public D3DBackgroundElement EntryBG
		{
			get
			{
				if (mEntryBG == null) mEntryBG = base.GetElement<D3DBackgroundElement>(am.bkj(1512993865), false, null);
				return mEntryBG;
			}
			set
			{
				mEntryBG = base.SetElement<D3DBackgroundElement>(am.bkj(1512993865), false, null, value);
			}
		}

		/// <summary>
		/// <p>An optional dictionary providing parameters for how artwork will be rendered..</p>
		/// </summary>
		public RenderModeElement EntryRM
		{
			get
			{
				if (mEntryRM == null) mEntryRM = base.GetElement<RenderModeElement>(am.bkj(1512998334), false, null);
				return mEntryRM;
			}
			set
			{
				mEntryRM = base.SetElement<RenderModeElement>(am.bkj(1512998334), false, null, value);
			}
		}

		/// <summary>
		/// <p>An optional dictionary providing parameters for how lighting will occur..</p>
		/// </summary>
		public D3DLightingSchemeElement EntryLS
		{
			get
			{
				if (mEntryLS == null) mEntryLS = base.GetElement<D3DLightingSchemeElement>(am.bkj(1513011864), false, null);
				return mEntryLS;
			}
			set
			{
				mEntryLS = base.SetElement<D3DLightingSchemeElement>(am.bkj(1513011864), false, null, value);
			}
		}

		/// <summary>
		/// <p>An optional array of dictionaries describing cross sections on the artwork as the artwork is rendered.</p>
		/// </summary>
		public ArrayElement<D3DCrossSectionElement> EntrySA
		{
			get
			{
				if (mEntrySA == null) mEntrySA = base.GetArrayElement<D3DCrossSectionElement>(am.bkj(1513011857), false, false, false, null);
				return mEntrySA;
			}
			set
			{
				mEntrySA = base.SetArrayElement<D3DCrossSectionElement>(am.bkj(1513011857), false, false, false, null, value);
			}
		}

		/// <summary>
		/// <p>An optional array providing named node parameterization. All artwork may have a set of nodes that describe either lighting or viewing paths. These paths are controlled by associated nodes, or waypoints, that may be manipulated to provide a desired lighting or viewing effect. </p>
		/// </summary>
		public ArrayElement<D3DNodeElement> EntryNA
		{
			get
			{
				if (mEntryNA == null) mEntryNA = base.GetArrayElement<D3DNodeElement>(am.bkj(1513011822), false, false, false, null);
				return mEntryNA;
			}
			set
			{
				mEntryNA = base.SetArrayElement<D3DNodeElement>(am.bkj(1513011822), false, false, false, null, value);
			}
		}

		/// <summary>
		/// <p>An optional entry of type Boolean that indicates whether the node playback is performed in reverse.</p>
		/// </summary>
		public bool? EntryNR
		{
			get
			{
				return GetBool(am.bkj(1513011815));
			}
			set
			{
				SetBool(am.bkj(1513011815), value);
			}
		}

		/// <summary>
		/// <p>A name specifying the type of measurement tools used in the view.</p>
		/// </summary>
		public string EntryMS
		{
			get
			{
				return GetName(am.bkj(1513011836));
			}
			set
			{
				SetName(am.bkj(1513011836), value);
			}
		}

		/// <summary>
		/// <p>An optional entry consisting of an array of measurement dictionaries, one for each of the measurement tools used on this view.</p>
		/// </summary>
		public ArrayElement<D3DMeasurementElement> EntryMA
		{
			get
			{
				// Measurement dictionaries go through the autodetect factory, so each element can
				// be built as the type that matches its data.
				if (mEntryMA == null) mEntryMA = base.GetArrayElement<D3DMeasurementElement>(am.bkj(1513011829), false, false, false, ElementFactories.AutodetectFactory);
				return mEntryMA;
			}
			set
			{
				mEntryMA = base.SetArrayElement<D3DMeasurementElement>(am.bkj(1513011829), false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>
		/// <p>An optional image xobject XObject image providing a snapshot pre-rendering of how the artwork should appear.</p>
		/// </summary>
		public ImageXObjectElement EntrySnapshot
		{
			get
			{
				if (mEntrySnapshot == null) mEntrySnapshot = base.GetElement<ImageXObjectElement>(am.bkj(1513011778), true, null);
				return mEntrySnapshot;
			}
			set
			{
				mEntrySnapshot = base.SetElement<ImageXObjectElement>(am.bkj(1513011778), true, null, value);
			}
		}

		/// <summary>
		/// <p>An optional array of U3D view parameter block dictionaries. View parameter blocks must contain group, renderMode, and lighting scheme settings. The U3D Support JavaScript script can be called to set parameters.</p>
		/// </summary>
		public ArrayElement<ViewParamsElement> EntryParams
		{
			get
			{
				if (mEntryParams == null) mEntryParams = base.GetArrayElement<ViewParamsElement>(am.bkj(1513011805), false, false, false, null);
				return mEntryParams;
			}
			set
			{
				mEntryParams = base.SetArrayElement<ViewParamsElement>(am.bkj(1513011805), false, false, false, null, value);
			}
		}
		#endregion

		#region Caches

		/// <summary>
		/// Releases all cached representations of objects.
		/// <seealso cref="AddImage.ClearCache" />
		/// <seealso cref="Field.ClearCache" />
		/// <seealso cref="Line.ClearCache" />
		/// <seealso cref="Bookmark.ClearCache" />
		/// <seealso cref="Chapter.ClearCache" />
		/// <seealso cref="Section.ClearCache" />
		/// <seealso cref="Table.ClearCache" />
		/// <seealso cref="TableCell.ClearCache" />
		/// <seealso cref="TextBlock.ClearCache" />
		/// <seealso cref="ViewerPreferences.ClearCache" />
		/// <seealso cref="Element.ClearCache" />
		/// <seealso cref="ElementFactory.ClearCache" />
		/// </summary>
		public override void ClearCache()
		{
			// Every cached entry wrapper is dropped so the next access reads the current
			// dictionary data again.
			base.ClearCache();
			this.mEntryC2W = null;
			this.mEntryU3DPath = null;
			this.mEntryP = null;
			this.mEntryO = null;
			this.mEntryBG = null;
			this.mEntryRM = null;
			this.mEntryLS = null;
			this.mEntrySA = null;
			this.mEntryNA = null;
			this.mEntryMA = null;
			this.mEntrySnapshot = null;
			this.mEntryParams = null;
		}
		#endregion
	}
}
