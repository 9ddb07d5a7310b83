/*
 * Wraps a markup annotation dictionary that needs a subtype and a vertex array (EntryVertices),
 * and may also hold line endings (EntryLE), a border style, IC components, BE, IT, Measure and
 * Path entries. Most entry getters read their entry once and cache the wrapper in a protected
 * field. Setters write the entry and replace the cached wrapper, and ClearCache drops every cached
 * wrapper. GetEntryVersion answers only for keys the base class reports as zero. Validate checks
 * the entries in a fixed order and reports each problem to the shared Validation object instead of
 * throwing.
 */
using System;
namespace WebAlvetor.ABCpdf13.Elements
{
    using WebAlvetor.ABCpdf13.Atoms;
    using WebAlvetor.ABCpdf13.Objects;
    using System.Diagnostics;
    using System.Collections.Generic;

    public class PolylineAnnotationElement : MarkupAnnotationElement
	{
		/// <summary>
		/// Cached wrappers for the entries. Null means the entry has not been read yet or was
		/// dropped by ClearCache, and each property getter fills its own field on demand.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double>? mEntryVertices;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<string>? mEntryLE;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected BorderStyleElement? mEntryBS;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double>? mEntryIC;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element? mEntryBE;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected MeasureElement? mEntryMeasure;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<Element>? mEntryPath;

        /// <summary>
        /// Annotation elements start out indirect. The relation constructor can change this before
        /// it creates the object.
        /// </summary>
        public PolylineAnnotationElement() : base() { Indirect = true; }
        /// <summary>
        /// Throws ArgumentException when Assign rejects the atom and host, so a constructed
        /// instance is bound to them.
        /// </summary>
        public PolylineAnnotationElement(Atom? atom, IndirectObject? host) : this() { if (!Assign(atom, host)) { throw new ArgumentException(Sgmt.gc0); } }
        public PolylineAnnotationElement(IndirectObject obj) : this() { if (!Assign(obj)) { throw new ArgumentException(Sgmt.gc1); } }
        /// <summary>
        /// With CreationOptions.Default, Indirect stays true from the chained constructor. Indirect
        /// and Direct set the flag explicitly, and it is settled before Create runs in the
        /// relation's host.
        /// </summary>
        public PolylineAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
        /// <summary>
        /// The clone carries this instance's current Indirect setting.
        /// </summary>
        public override object Clone() { return Element.Clone<PolylineAnnotationElement>(this, Indirect); }

		internal override void GetRequiredEntries(List<string> entries)
		{
			// The base requirements go into the list first, and this class adds its two keys after
			// them.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{
				Sgmt.gc2,
				Sgmt.gc3});

		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			// A non-zero version from the base class is returned unchanged, so the cases below
			// cannot override an inherited entry.
			PDFVersion version = base.GetEntryVersion(entry);

			if (version != (0))
			{
				return version;
			}

			switch (entry)
			{
				case Sgmt.gc3: // "Vertices" 
					return PDFVersion.PDF10;
				case Sgmt.gc4: // "LE" 
					// Unlike the fixed cases, this result depends on the current contents of
					// EntryLE.
					return AnnotationElement.GetLineEndingVersion(EntryLE, PDFVersion.PDF10);
				case Sgmt.gc5: // "BS" 
					return PDFVersion.PDF10;
				case Sgmt.gc6: // "IC" 
					return PDFVersion.PDF14;
				case Sgmt.gc7: // "BE" 
					return PDFVersion.PDF10;
				case Sgmt.gc8: // "IT" 
					return PDFVersion.PDF16;
				case Sgmt.gc9: // "Measure" 
					return PDFVersion.PDF17;
				case Sgmt.gc2: // "Subtype" 
					return PDFVersion.PDF10;
				case Sgmt.gc10: // "Path" 
					return PDFVersion.PDF20;
			}

			// Zero tells the caller that this class does not know the entry.
			return (0);
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// If Start declines, the method returns at once, but the finally block still runs
				// and calls Finish.
				if (!validation.Start(this))
				{
					return;
				}

				base.Validate(validation);

				// This is assigned only after base.Validate returns. The array wrappers borrow it
				// below, and the finally block clears it again.
				ValidationContext = validation;

				validation.Start(Sgmt.gc2);
				{
					string? EntrySubtypeT = EntrySubtype;

					if (EntrySubtypeT == null)
					{
						validation.ReportMissingRequiredEntry();
					}
					else
					{
						// Only Sgmt.gc11 is accepted. Any other subtype is reported with its
						// actual value.
						switch (EntrySubtypeT)
						{
							case Sgmt.gc11:
								break;

							default:
								
								validation.ReportIncorrectEntryValue(EntrySubtypeT);
							
								break;
						}
					}
				}

				validation.Start(Sgmt.gc3);
				{
					IList<double>? EntryVerticesT = EntryVertices;

					if (EntryVerticesT == null)
					{
						// A missing vertex array is reported, but the remaining entries are still
						// checked.
						validation.ReportMissingRequiredEntry();
					}

					if (EntryVerticesT != null)
					{
						int EntryVerticesCount = EntryVerticesT.Count;
						try
						{
							// mEntryVertices is not null here because the EntryVertices getter has
							// just filled it. The context is attached only while the items are
							// read, and the finally block detaches it even if a read throws.
							mEntryVertices!.ValidationContext = ValidationContext;
							for (int i = 0; i < EntryVerticesCount; ++i)
							{
								// Each vertex is read, but no range is checked on its value.
								double Item = EntryVerticesT[i];
							}
						}
						finally
						{
							mEntryVertices!.ValidationContext = null;
						}
					}
				}

				validation.Start(Sgmt.gc4);
				{
					IList<string>? EntryLET = EntryLE;

					if (EntryLET != null)
					{
						int count = EntryLET.Count;
						
						// LE must hold exactly two names. A wrong count is reported and the names
						// are still checked, so a three-name array with one unknown name gets one
						// count report plus one value report.
						if (count != 2)
						{
							validation.ReportIncorrectNumberOfEntries(2, count);
						}

						try
						{
							mEntryLE!.ValidationContext = ValidationContext;
							for (int i = 0; i < count; ++i)
							{
								string? value = EntryLET[i];
								if (value != null)
								{
									// Ten names are accepted, and a match moves on to the next
									// item. Any other non-null name falls through to the report
									// below, while a null item is skipped silently.
									switch (value)
									{
										case Sgmt.gc12:
											continue;
										case Sgmt.gc13:
											continue;
										case Sgmt.gc14:
											continue;
										case Sgmt.gc15:
											continue;
										case Sgmt.gc16:
											continue;
										case Sgmt.gc17:
											continue;
										case Sgmt.gc18:
											continue;
										case Sgmt.gc19:
											continue;
										case Sgmt.gc23:
											continue;
										case Sgmt.gc24:
											continue;
									}
								}

								if (value != null)
								{
									validation.ReportIncorrectEntryValue(value);
								}
							}
						}
						finally
						{
							mEntryLE!.ValidationContext = null;
						}
					}
				}

				validation.Start(Sgmt.gc5);
				{
					BorderStyleElement? EntryBST = EntryBS;

					if (EntryBST != null)
					{
						EntryBST.Validate(validation);
					}
				}

				validation.Start(Sgmt.gc6);
				{
					IList<double>? EntryICT = EntryIC;

					if (EntryICT != null)
					{
						int EntryICCount = EntryICT.Count;
						try
						{
							mEntryIC!.ValidationContext = ValidationContext;
							for (int i = 0; i < EntryICCount; ++i)
							{
								double Item = EntryICT[i];
								// Each IC component must lie between 0.0 and 1.0. For [0.5, 1.2,
								// -0.1], the values 1.2 and -0.1 are each reported once, using
								// their ToString text.
								if (Item < 0.0)
								{
									validation.ReportIncorrectEntryValue(Item.ToString());
								}

								if (Item > 1.0)
								{
									validation.ReportIncorrectEntryValue(Item.ToString());
								}
							}
						}
						finally
						{
							mEntryIC!.ValidationContext = null;
						}
					}
				}

				validation.Start(Sgmt.gc7);
				{
					Element? EntryBET = EntryBE;

					if (EntryBET != null)
					{
						EntryBET.Validate(validation);
					}
				}

				validation.Start(Sgmt.gc8);
				{
					string? EntryITT = EntryIT;

					if (EntryITT != null)
					{
						// Only three IT names are accepted. Any other non-null value is reported.
						switch (EntryITT)
						{
							case Sgmt.gc20:
								break;

							case Sgmt.gc21:
								break;

							case Sgmt.gc22:
								break;

							default:
								
								validation.ReportIncorrectEntryValue(EntryITT);
							
								break;
						}
					}
				}

				validation.Start(Sgmt.gc9);
				{
					MeasureElement? EntryMeasureT = EntryMeasure;

					if (EntryMeasureT != null)
					{
						EntryMeasureT.Validate(validation);
					}
				}

				validation.Start(Sgmt.gc10);
				{
					ArrayElement<Element>? EntryPathT = EntryPath;

					if (EntryPathT != null)
					{
						int EntryPathCount = EntryPathT.Count;
						try
						{
							mEntryPath!.ValidationContext = ValidationContext;
							for (int i = 0; i < EntryPathCount; ++i)
							{
								Element? Item = EntryPathT[i];

								// Null path items are skipped. Each non-null item validates itself
								// against the same Validation object.
								if (Item != null)
								{
									Item.Validate(validation);
								}
							}
						}
						finally
						{
							mEntryPath!.ValidationContext = null;
						}
					}
				}
			}
			catch (Exception exception)
			{
				// An exception thrown during any check is recorded against this element instead of
				// propagating.
				validation.ReportException(this, exception);
			}
			finally
			{
				// This runs on every exit path, including the early return, so Finish is always
				// called for this element.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public IList<double>? EntryVertices
		{
			get
			{
				// The entry is read once and cached. A null result leaves the field null, so the
				// next get tries the lookup again.
				mEntryVertices ??= GetAtomicArrayElement<double>(Sgmt.gc3, false, AtomicTypes.Numbers);
				return mEntryVertices;
			}

			set
			{
				// The field takes whatever wrapper SetAtomicArrayElement returns, so the cache
				// follows the written value.
				mEntryVertices = SetAtomicArrayElement<double>(Sgmt.gc3, AtomicTypes.Numbers, mEntryVertices, value);
			}
		}

		public IList<string>? EntryLE
		{
			get
			{
				mEntryLE ??= GetAtomicArrayElement<string>(Sgmt.gc4, false, AtomicTypes.Names);
				return mEntryLE;
			}

			set
			{
				mEntryLE = SetAtomicArrayElement<string>(Sgmt.gc4, AtomicTypes.Names, mEntryLE, value);
			}
		}

		public BorderStyleElement? EntryBS
		{
			get
			{
				mEntryBS ??= GetElement<BorderStyleElement>(Sgmt.gc5, false, null);
				return mEntryBS;
			}

			set
			{
				mEntryBS = SetElement<BorderStyleElement>(Sgmt.gc5, false, null, value);
			}
		}

		public IList<double>? EntryIC
		{
			get
			{
				mEntryIC ??= GetAtomicArrayElement<double>(Sgmt.gc6, false, AtomicTypes.Numbers);
				return mEntryIC;
			}

			set
			{
				mEntryIC = SetAtomicArrayElement<double>(Sgmt.gc6, AtomicTypes.Numbers, mEntryIC, value);
			}
		}

		public Element? EntryBE
		{
			get
			{
				mEntryBE ??= GetElement<Element>(Sgmt.gc7, false, null);
				return mEntryBE;
			}

			set
			{
				mEntryBE = SetElement<Element>(Sgmt.gc7, false, null, value);
			}
		}

		public override string? EntryIT
		{
			get
			{
				// Not cached: each get reads the name from the dictionary again, which is why
				// ClearCache has nothing to reset for it.
				return GetName(Sgmt.gc8);
			}

			set
			{
				SetName(Sgmt.gc8, value);
			}
		}

		public MeasureElement? EntryMeasure
		{
			get
			{
				// The measure dictionary is built through ElementFactories.MeasureElementFactory,
				// and the setter uses the same factory.
				mEntryMeasure ??= GetElement<MeasureElement>(Sgmt.gc9, false, ElementFactories.MeasureElementFactory);
				return mEntryMeasure;
			}

			set
			{
				mEntryMeasure = SetElement<MeasureElement>(Sgmt.gc9, false, ElementFactories.MeasureElementFactory, value);
			}
		}

		public ArrayElement<Element>? EntryPath
		{
			get
			{
				mEntryPath ??= GetArrayElement<Element>(Sgmt.gc10, false, false, false, ElementFactories.AutodetectFactory);
				return mEntryPath;
			}

			set
			{
				mEntryPath = SetArrayElement<Element>(Sgmt.gc10, false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();
			// Once every wrapper is dropped, the next read of each property fetches its entry
			// anew.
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
