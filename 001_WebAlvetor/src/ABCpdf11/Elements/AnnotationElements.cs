namespace WebAlvetor.ABCpdf11.Elements
{
	using System;
	using System.Diagnostics;
	using System.IO;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf11.Atoms;
	using WebAlvetor.ABCpdf11.Operations;

	/// <summary>
	/// PermissionsElement provides access to the entries in a PDF permissions dictionary. 
	/// </summary>
	public class PermissionsElement : Element
	{
		/// <summary>
		/// Internal use.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected SignatureElement mEntryDocMDP;
		/// <summary>
		/// Internal use.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected SignatureElement mEntryUR3;

		/// <summary>
		/// Constructs a new Element.
		/// </summary>
		public PermissionsElement()
		{
		}

		/// <summary>
		/// Constructs a new Element.
		/// </summary>
		public PermissionsElement(Atom atom, Objects.IndirectObject host) : this()
		{
			// Throws when the atom cannot be wrapped as a dictionary, so a constructed element
			// always wraps one.
			if (!Assign(atom, host)){throw new ArgumentException(InternalUtil.GetResource("ArgEx.ElementWasNotAtomic"));}
		}

		/// <summary>
		/// Constructs a new Element.
		/// </summary>
		public PermissionsElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj)){throw new ArgumentException(InternalUtil.GetResource("ArgEx.ElementWasNotIndirectObject"));}
		}

		/// <summary>
		/// Constructs a new Element.
		/// </summary>
		public PermissionsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// With CreationOptions.Default neither branch runs, so the element keeps whatever
			// Indirect the parameterless constructor set.
			if (options == CreationOptions.Indirect) {Indirect = true;}
			if (options == CreationOptions.Direct) {Indirect = false;}
			Create(relation.Host);
		}

		/// <summary>
		/// Wraps the atom in an instance of the relevant element class.
		/// </summary>
		public override bool Assign(Atom atom, Objects.IndirectObject host)
		{
			// Assign fails unless the atom is a dictionary, which makes the wrapping constructors
			// throw.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Creates a copy of the Element. 
		/// </summary>
		public override object Clone()
		{
			return Clone<PermissionsElement>(this, Indirect);
		}

		/// <summary>
		/// Gets the Element's entry version applicability.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// A nonzero version from the base class wins, so entries shared with the base are
			// never reclassified here.
			if (version != 0)
			{
				return version;
			}
			switch (entry)
			{
				case "DocMDP":
				{
					version = PDFVersion.PDF10;
					break;
				}
				case "UR3":
				{
					// UR3 carries a deprecation flag combined with its base version, so callers
					// must test flags rather than compare for equality.
					version = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
					break;
				}
			}

			return version;
		}

		/// <inheritdoc />
		public override void Validate(Validation validation)
		{
			try
			{
				// Start returns false when this element should not be checked again, and the
				// finally block still calls Finish in that case.
				if (!validation.Start(this)) {return;}
				base.Validate(validation);
				// ValidationContext is set only after the base class has validated, and cleared in
				// finally, so it is non-null only while this element's own entries are checked.
				ValidationContext = validation;
				validation.Start("DocMDP");
				var docMDP = EntryDocMDP;
				if (docMDP!=null)
				{
					// DocMDP must be held as an indirect object; an inline dictionary is reported,
					// but its contents are still validated below.
					if (docMDP.Ref == null && ValidationContext != null)
					{
						ValidationContext.ReportNotIndirectObject();
					}
					docMDP.Validate(validation);
				}

				validation.Start("UR3");
				var uR3 = EntryUR3;
				if (uR3!=null)
				{
					uR3.Validate(validation);
				}
			}
			catch (Exception exception)
			{
				// Any exception from an entry is reported against this element instead of
				// escaping, and the entries after it are then not checked.
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Gets the Element at the DocMDP entry. 
		/// </summary>
		public SignatureElement EntryDocMDP
		{
			get
			{
				// The entry is read once and cached; ClearCache must reset the field or later
				// reads return a stale element.
				if (mEntryDocMDP == null)
				{
					mEntryDocMDP = GetElement<SignatureElement>("DocMDP", true, null);
				}
				return mEntryDocMDP;
			}
			set
			{
				// Setting replaces both the dictionary entry and the cache, so the getter does not
				// reread the old value.
				mEntryDocMDP = SetElement("DocMDP", true, null, value);
			}
		}
		/// <summary>
		/// Gets the Element at the UR3 entry. 
		/// </summary>
		public SignatureElement EntryUR3
		{
			get
			{
				if (mEntryUR3 == null)
				{
					mEntryUR3 = GetElement<SignatureElement>("UR3", false, null);
				}
				return mEntryUR3;
			}
			set
			{
				mEntryUR3 = SetElement("UR3", false, null, value);
			}
		}
		/// <summary>
		/// For internal use.
		/// </summary>
		public override void ClearCache()
		{
			// Every cached entry field must be cleared here; a field added to the class without a
			// reset would survive a cache clear.
			base.ClearCache();
			mEntryDocMDP = null;
			mEntryUR3 = null;
		}
	}

	/// <summary>
	/// PointDataElement provides access to the entries in a PDF point data dictionary. 
	/// </summary>
	public class PointDataElement : Element
	{
		/// <summary>
		/// Internal use.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryNames;
		/// <summary>
		/// Internal use.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryXPTS;

		/// <summary>
		/// Constructs a new Element.
		/// </summary>
		public PointDataElement()
		{
		}

		/// <summary>
		/// Constructs a new Element.
		/// </summary>
		public PointDataElement(Atom atom, Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host)){throw new ArgumentException(InternalUtil.GetResource("ArgEx.ElementWasNotAtomic"));}
		}

		/// <summary>
		/// Constructs a new Element.
		/// </summary>
		public PointDataElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj)){throw new ArgumentException(InternalUtil.GetResource("ArgEx.ElementWasNotIndirectObject"));}
		}

		/// <summary>
		/// Constructs a new Element.
		/// </summary>
		public PointDataElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) {Indirect = true;}
			if (options == CreationOptions.Direct) {Indirect = false;}
			Create(relation.Host);
		}

		/// <summary>
		/// Wraps the atom in an instance of the relevant element class.
		/// </summary>
		public override bool Assign(Atom atom, Objects.IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Creates a copy of the Element. 
		/// </summary>
		public override object Clone()
		{
			return Clone<PointDataElement>(this, Indirect);
		}

		/// <summary>
		/// Gets the Element's required entries.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Names the base class requires come first, then the four entries that must be present
			// in every point data dictionary.
			entries.AddRange(new []{"Type", "Subtype", "Names", "XPTS"});
		}
		/// <summary>
		/// Gets the Element's entry version applicability.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// Base class entries take precedence; only names the base leaves at zero fall through
			// to the extension version below.
			if (version != 0)
			{
				return version;
			}
			switch (entry)
			{
				case "Type":
				case "Subtype":
				case "Names":
				case "XPTS":
				{
					// All four point data entries share one extension level rather than a core PDF
					// version.
					version = PDFVersion.PDF17Extension3;
					break;
				}
			}

			return version;
		}
		
		/// <inheritdoc />
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) {return;}
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("Type");
				string entryType = EntryType;
				// A missing Type is reported once here; the switch below skips null, so it is not
				// also reported as a wrong value.
				if (entryType == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				switch (entryType)
				{
					case "XPTSData":
					{
						break;
					}
					default:
					{
						if (entryType != null)
						{
							validation.ReportIncorrectEntryValue(entryType);
						}
						break;
					}
				}

				validation.Start("Subtype");
				string entrySubtype = EntrySubtype;
				if (entrySubtype == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				// Only the single value XPTS is accepted; any other non-null name is reported as
				// incorrect.
				switch (entrySubtype)
				{
					case "XPTS":
					{
						break;
					}
					default:
					{
						if (entrySubtype != null)
						{
							validation.ReportIncorrectEntryValue(entrySubtype);
						}
						break;
					}
				}

				validation.Start("Names");
				var names = EntryNames;
				if (names == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (names!=null)
				{
					var nameCount = names.Count;
					try
					{
						// The context is attached to the cached array only for the length of the
						// loop, and the finally block detaches it even if reading a name throws.
						mEntryNames.ValidationContext = ValidationContext;
						for (var i = 0; i < nameCount; ++i)
						{
							var textString1 = names[i];
							// Each name must be one of KP, DP or TP; null items are skipped rather
							// than reported.
							switch (textString1)
							{
								case "KP":
								case "DP":
								case "TP":
								{
									break;
								}
								default:
								{
									if (textString1 != null)
									{
										validation.ReportIncorrectEntryValue(textString1);
									}
									break;
								}
							}
						}
					}
					finally
					{
						// Cleared in finally so an exception part way through the names never
						// leaves the array reporting into a finished validation.
						mEntryNames.ValidationContext = null;
					}
				}

				validation.Start("XPTS");
				var xPTSs = EntryXPTS;
				if (xPTSs == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (xPTSs!=null)
				{
					var xPTSCount = xPTSs.Count;
					try
					{
						mEntryXPTS.ValidationContext = ValidationContext;
						for (var i = 0; i < xPTSCount; ++i)
						{
							var element4 = xPTSs[i];
							// Null items are skipped, so an array with gaps still validates its
							// remaining elements.
							if (element4!=null)
							{
								element4.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryXPTS.ValidationContext = null;
					}
				}
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Gets or sets the value as a PDF name. 
		/// </summary>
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
		/// <summary>
		/// Gets or sets the value as a PDF name. 
		/// </summary>
		public string EntrySubtype
		{
			get
			{
				return GetName("Subtype");
			}
			set
			{
				SetName("Subtype", value);
			}
		}
		/// <summary>
		/// Gets or sets the value of the ArrayElement's elements as PDF names. 
		/// </summary>
		public IList<string> EntryNames
		{
			get
			{
				if (mEntryNames == null)
				{
					// The cached list is the same object whose ValidationContext Validate sets,
					// which is why Validate reads through the property first.
					mEntryNames = GetAtomicArrayElement<string>("Names", false, AtomicTypes.Names);
				}
				return mEntryNames;
			}
			set
			{
				// The current cached array is passed in so it can be reused or replaced when the
				// new values are written.
				mEntryNames = SetAtomicArrayElement("Names", AtomicTypes.Names, mEntryNames, value);
			}
		}
		/// <summary>
		/// Gets the Element at the XPTS entry. 
		/// </summary>
		public ArrayElement<Element> EntryXPTS
		{
			get
			{
				if (mEntryXPTS == null)
				{
					mEntryXPTS = GetArrayElement<Element>("XPTS", false, false, false, ElementFactories.AutodetectFactory);
				}
				return mEntryXPTS;
			}
			set
			{
				mEntryXPTS = SetArrayElement("XPTS", false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}
		/// <summary>
		/// For internal use.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryNames = null;
			mEntryXPTS = null;
		}
	}

	/// <summary>
	/// PolygonAnnotationElement provides access to the entries in a PDF polygon annotation dictionary. 
	/// </summary>
	public class PolygonAnnotationElement : MarkupAnnotationElement
	{
		/// <summary>
		/// Internal use.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryVertices;
		/// <summary>
		/// Internal use.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryLE;
		/// <summary>
		/// Internal use.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected BorderStyleElement mEntryBS;
		/// <summary>
		/// Internal use.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryIC;
		/// <summary>
		/// Internal use.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected BorderEffectElement mEntryBE;
		/// <summary>
		/// Internal use.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MeasureElement mEntryMeasure;
		/// <summary>
		/// Internal use.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryPath;

		/// <summary>
		/// Constructs a new Element.
		/// </summary>
		public PolygonAnnotationElement()
		{
			// Annotations of this kind default to indirect objects; the relation constructor can
			// still override this through CreationOptions.Direct.
			Indirect = true;
		}

		/// <summary>
		/// Constructs a new Element.
		/// </summary>
		public PolygonAnnotationElement(Atom atom, Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host)){throw new ArgumentException(InternalUtil.GetResource("ArgEx.ElementWasNotAtomic"));}
		}

		/// <summary>
		/// Constructs a new Element.
		/// </summary>
		public PolygonAnnotationElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj)){throw new ArgumentException(InternalUtil.GetResource("ArgEx.ElementWasNotIndirectObject"));}
		}

		/// <summary>
		/// Constructs a new Element.
		/// </summary>
		public PolygonAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// The Default option leaves Indirect as true from the parameterless constructor.
			if (options == CreationOptions.Indirect) {Indirect = true;}
			if (options == CreationOptions.Direct) {Indirect = false;}
			Create(relation.Host);
		}

		/// <inheritdoc />
		public override object Clone()
		{
			return Clone<PolygonAnnotationElement>(this, Indirect);
		}

		/// <summary>
		/// Gets the Element's required entries.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Subtype and Vertices are added to the entries the markup annotation base already
			// requires.
			entries.AddRange(new []{"Subtype", "Vertices"});
		}
		/// <summary>
		/// Gets the Element's entry version applicability.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Entries known to the markup annotation base keep the base version; the switch only
			// covers entries specific to this dictionary.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0)
			{
				return version;
			}
			switch (entry)
			{
				case "Subtype":
				case "Vertices":
				case "LE":
				case "BS":
				case "BE":
				{
					version = PDFVersion.PDF10;
					break;
				}
				case "IC":
				{
					version = PDFVersion.PDF14;
					break;
				}
				case "IT":
				{
					version = PDFVersion.PDF16;
					break;
				}
				case "Measure":
				{
					version = PDFVersion.PDF17;
					break;
				}
				case "Path":
				{
					version = PDFVersion.PDF20;
					break;
				}
			}

			return version;
		}
		
		/// <inheritdoc />
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) {return;}
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("Subtype");
				string entrySubtype = EntrySubtype;
				if (entrySubtype == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				switch (entrySubtype)
				{
					case "Polygon":
					{
						break;
					}
					default:
					{
						if (entrySubtype != null)
						{
							validation.ReportIncorrectEntryValue(entrySubtype);
						}
						break;
					}
				}

				validation.Start("Vertices");
				var vertices = EntryVertices;
				if (vertices == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (vertices!=null)
				{
					var verticesCount = vertices.Count;
					try
					{
						// The context is set on the cached field, which the EntryVertices getter
						// has just filled, and the finally block clears it again so a later read
						// outside validation reports nothing.
						mEntryVertices.ValidationContext = ValidationContext;
						for (var i = 0; i < verticesCount; ++i)
						{
							// Each value is only read, with no range check; reading happens while
							// the array's ValidationContext is set, so anything reported during
							// the read is tied to the Vertices entry.
							var _ = vertices[i];
						}
					}
					finally
					{
						mEntryVertices.ValidationContext = null;
					}
				}

				validation.Start("LE");
				var lEs = EntryLE;
				if (lEs!=null)
				{
					var lECount = lEs.Count;
					try
					{
						mEntryLE.ValidationContext = ValidationContext;
						for (var i = 0; i < lECount; ++i)
						{
							var element4 = lEs[i];
							if (element4!=null)
							{
								element4.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryLE.ValidationContext = null;
					}
				}

				validation.Start("BS");
				var bS = EntryBS;
				if (bS!=null)
				{
					bS.Validate(validation);
				}

				validation.Start("IC");
				var iCs = EntryIC;
				if (iCs!=null)
				{
					var iCCount = iCs.Count;
					try
					{
						mEntryIC.ValidationContext = ValidationContext;
						for (var i = 0; i < iCCount; ++i)
						{
							var number1 = iCs[i];
							// Each interior colour component must lie in the range 0 to 1
							// inclusive; for example 1.5 and -0.2 are both reported, while 0 and 1
							// pass.
							if (number1 < 0.0)
							{
								validation.ReportIncorrectEntryValue(number1.ToString());
							}
							if (number1 > 1.0)
							{
								validation.ReportIncorrectEntryValue(number1.ToString());
							}
						}
					}
					finally
					{
						mEntryIC.ValidationContext = null;
					}
				}

				validation.Start("BE");
				var bE = EntryBE;
				if (bE!=null)
				{
					bE.Validate(validation);
				}

				validation.Start("IT");
				string entryIT = EntryIT;
				// IT is optional, so a null value passes; any other name outside the three listed
				// is reported.
				switch (entryIT)
				{
					case "PolygonCloud":
					case "PolyLineDimension":
					case "PolygonDimension":
					{
						break;
					}
					default:
					{
						if (entryIT != null)
						{
							validation.ReportIncorrectEntryValue(entryIT);
						}
						break;
					}
				}

				validation.Start("Measure");
				var measure = EntryMeasure;
				if (measure!=null)
				{
					measure.Validate(validation);
				}

				validation.Start("Path");
				var paths = EntryPath;
				if (paths!=null)
				{
					var pathCount = paths.Count;
					try
					{
						mEntryPath.ValidationContext = ValidationContext;
						for (var i = 0; i < pathCount; ++i)
						{
							var element2 = paths[i];
							if (element2!=null)
							{
								element2.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryPath.ValidationContext = null;
					}
				}
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Gets the value of the ArrayElement's elements as PDF numbers. 
		/// </summary>
		public IList<double> EntryVertices
		{
			get
			{
				if (mEntryVertices == null)
				{
					mEntryVertices = GetAtomicArrayElement<double>("Vertices", false, AtomicTypes.Numbers);
				}
				return mEntryVertices;
			}
			set
			{
				mEntryVertices = SetAtomicArrayElement("Vertices", AtomicTypes.Numbers, mEntryVertices, value);
			}
		}
		/// <summary>
		/// Gets the Element at the LE entry. 
		/// </summary>
		public ArrayElement<Element> EntryLE
		{
			get
			{
				if (mEntryLE == null)
				{
					mEntryLE = GetArrayElement<Element>("LE", false, false, false, ElementFactories.AutodetectFactory);
				}
				return mEntryLE;
			}
			set
			{
				mEntryLE = SetArrayElement("LE", false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}
		/// <summary>
		/// Gets the Element at the BS entry. 
		/// </summary>
		public BorderStyleElement EntryBS
		{
			get
			{
				if (mEntryBS == null)
				{
					mEntryBS = GetElement<BorderStyleElement>("BS", false, null);
				}
				return mEntryBS;
			}
			set
			{
				mEntryBS = SetElement("BS", false, null, value);
			}
		}
		/// <summary>
		/// Gets the value of the ArrayElement's elements as PDF numbers. 
		/// </summary>
		public IList<double> EntryIC
		{
			get
			{
				if (mEntryIC == null)
				{
					mEntryIC = GetAtomicArrayElement<double>("IC", false, AtomicTypes.Numbers);
				}
				return mEntryIC;
			}
			set
			{
				mEntryIC = SetAtomicArrayElement("IC", AtomicTypes.Numbers, mEntryIC, value);
			}
		}
		/// <summary>
		/// Gets the Element at the BE entry. 
		/// </summary>
		public BorderEffectElement EntryBE
		{
			get
			{
				if (mEntryBE == null)
				{
					mEntryBE = GetElement<BorderEffectElement>("BE", false, null);
				}
				return mEntryBE;
			}
			set
			{
				mEntryBE = SetElement("BE", false, null, value);
			}
		}
		/// <summary>
		/// Gets or sets the value as a PDF name. 
		/// </summary>
		public string EntryIT
		{
			get
			{
				return GetName("IT");
			}
			set
			{
				SetName("IT", value);
			}
		}
		/// <summary>
		/// Gets the Element at the Measure entry. 
		/// </summary>
		public MeasureElement EntryMeasure
		{
			get
			{
				if (mEntryMeasure == null)
				{
					// The Measure factory chooses the concrete element class for the dictionary
					// found at this entry.
					mEntryMeasure = GetElement<MeasureElement>("Measure", false, ElementFactories.MeasureElementFactory);
				}
				return mEntryMeasure;
			}
			set
			{
				mEntryMeasure = SetElement("Measure", false, ElementFactories.MeasureElementFactory, value);
			}
		}
		/// <summary>
		/// Gets the Element at the Path entry. 
		/// </summary>
		public ArrayElement<Element> EntryPath
		{
			get
			{
				if (mEntryPath == null)
				{
					mEntryPath = GetArrayElement<Element>("Path", false, false, false, ElementFactories.AutodetectFactory);
				}
				return mEntryPath;
			}
			set
			{
				mEntryPath = SetArrayElement("Path", false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}
		/// <summary>
		/// For internal use.
		/// </summary>
		public override void ClearCache()
		{
			// The base cache is cleared first, then each of the seven cached entries so that the
			// next read goes back to the dictionary.
			base.ClearCache();
			mEntryVertices = null;
			mEntryLE = null;
			mEntryBS = null;
			mEntryIC = null;
			mEntryBE = null;
			mEntryMeasure = null;
			mEntryPath = null;
		}
	}

}
