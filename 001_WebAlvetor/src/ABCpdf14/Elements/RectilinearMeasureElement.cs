/*
 * Wraps a PDF dictionary that describes rectilinear measurement scales, exposing each of its
 * entries as a typed property read from and written to the underlying dictionary by key.
 * Array-valued entries are fetched lazily and cached in the protected fields, while the string and
 * number entries are read fresh on every access. Validate walks the entries in a fixed order: it
 * calls validation.Start with each entry's key, then reports missing, wrongly valued or wrongly
 * sized entries and recurses into nested number-format elements. ClearCache drops every cached
 * wrapper, so the next getter call rebuilds it from the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using atom = WebAlvetor.ABCpdf14.Atoms;
using em = WebAlvetor.ABCpdf14.Elements.ElementFactories;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Introduced in PDF 1.6, Rectilinear measure dictionary stores 
	/// information about measurement scales to use with rectilinear 
	/// coordinate systems for lengths and areas.
	/// </summary>
    public class RectilinearMeasureElement : MeasureElement
    {
    #region Member Fields

		/// <summary>
		/// Cache for the EntryX getter; null means not yet fetched or cleared by ClearCache. The
		/// other array fields follow the same rule for their own properties.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<NumberFormatElement> mEntryX;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<NumberFormatElement> mEntryY;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<NumberFormatElement> mEntryD;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<NumberFormatElement> mEntryA;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<NumberFormatElement> mEntryT;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<NumberFormatElement> mEntryS;
		/// <summary>
		/// Unlike the other cached arrays, this one holds plain numbers rather than number-format
		/// dictionaries, so Validate only counts and reads its items.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryO;
    
    #endregion // Member Fields

    #region Constructors
    
		/// <summary>
		/// Initializes a new RectilinearMeasureElement.
		/// </summary>
		public RectilinearMeasureElement() : base()
		{
		}
        
		/// <summary>
		/// Initializes a new RectilinearMeasureElement wrapping an existing Atom and IndirectObject.
		/// </summary>
		/// <param name="atom">The Atom to attach to this RectilinearMeasureElement.</param>
		/// <param name="host">The IndirectObject to attach to this RectilinearMeasureElement.</param>
		public RectilinearMeasureElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host) : this()
		{
			// Assign returns false when the atom and host cannot be wrapped; throwing here keeps a
			// half-attached element from escaping the constructor.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}
        
        /// <summary>
		/// Initializes a new RectilinearMeasureElement wrapping Atom in the direct case, or
		/// the Atom of the target of an IndirectObject in the indirect case.
		/// </summary>
		/// <param name="obj">The IndirectObject (direct or indirect) to attach to this RectilinearMeasureElement.</param>
		public RectilinearMeasureElement(WebAlvetor.ABCpdf14.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}
        
        /// <summary>
		/// Initializes a new RectilinearMeasureElement that will belong to a particular Document.
		/// </summary>
		/// <param name="relation">Another Element belonging to the parent Document.</param>
		/// <param name="options">CreationOptions.Default, Indirect or Direct.</param>
		public RectilinearMeasureElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// With CreationOptions.Default neither branch runs, so Indirect keeps whatever value
			// the parameterless constructor left.
			if (options==CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options==CreationOptions.Direct)
			{
				Indirect = false;
			}
			// The new dictionary is created in the same host as relation, so a null relation fails
			// here with a NullReferenceException.
			Create(relation.Host);
		}

		#endregion // Constructors

		#region ICloneable Interface

		public override object Clone()
		{
			// Passing the current Indirect flag makes the copy keep the same direct or indirect
			// form as this element.
			return Element.Clone(this, Indirect);
		}
		
		#endregion // ICloneable Interface

		#region Internal Accessors

		internal override void GetRequiredEntries(List<string> entries)
		{
			// The base class's required keys come first; the five added here are the same keys
			// that EntryR, EntryX, EntryY, EntryD and EntryA read.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkj(1512987189), am.bkj(1512994397), am.bkj(1513019732), am.bkj(1512994389), am.bkj(1512987307) });
		}

		#endregion // Internal Accessors
        
		#region Methods (3)

		// Public Methods (3) 
        
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version known to the base class takes precedence. Only when it returns None does
			// this class check its own keys, each of which maps to PDF10; a key not listed here
			// keeps the None received from the base.
			PDFVersion ver=base.GetEntryVersion(entry);
			if (ver!=PDFVersion.None)
			{
				return ver;
			}
			if (entry == am.bkj(1512978064))
			{
                    ver=PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1512964490))
			{
                    ver=PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1512987189))
			{
                    ver=PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1512994397))
			{
                    ver=PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1513019732))
			{
                    ver=PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1512994389))
			{
                    ver=PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1512987307))
			{
                    ver=PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1512991442))
			{
                    ver=PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1512988249))
			{
                    ver=PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1512994265))
			{
                    ver=PDFVersion.PDF10;
			}
			else if (entry == am.bkj(1513019692))
			{
                    ver=PDFVersion.PDF10;
			}
			return ver;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// A false result from Start ends validation at once, but the finally block below
				// still clears ValidationContext and calls Finish.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate (validation);
				// Set after base.Validate so the array wrappers below can be handed this context
				// while their items are checked.
				ValidationContext = validation;
				validation.Start(am.bkj(1512978064));
string t1 = EntryType;
				// An absent value is accepted; only a present value that differs from the expected
				// one is reported.
				if (t1 != am.bkj(1513008052) && t1 != null)
				{
					validation.ReportIncorrectEntryValue(t1);
				}
				validation.Start(am.bkj(1512964490));
string t2 = EntrySubtype;
				if (t2 != am.bkj(1513010065) && t2 != null)
				{
					validation.ReportIncorrectEntryValue(t2);
				}
				validation.Start(am.bkj(1512987189));
				// Only the presence of this entry is checked; its text is not inspected.
				if (EntryR == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				validation.Start(am.bkj(1512994397));
ArrayElement<NumberFormatElement> t5 = EntryX;
				if (t5 == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				// t5 comes from the EntryX getter, which fills mEntryX, so mEntryX is non-null
				// here. Null items in the array are skipped rather than reported.
				if (t5 != null)
				{
					int kNumLimit = t5.Count;
					try
					{
						mEntryX.ValidationContext = ValidationContext;
						for (int k = 0; k < kNumLimit; k++)
						{
							NumberFormatElement elt = t5[k];
							if (elt != null)
							{
								elt.Validate(validation);
							}
						}
						}
					finally
					{ 
						// Cleared in finally so the wrapper drops the context even when a nested
						// Validate throws.
						mEntryX.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1513019732));
ArrayElement<NumberFormatElement> t6 = EntryY;
				// This array is checked only when present; its absence is not reported, unlike the
				// arrays checked before and after it.
				if (t6 != null)
				{
					int kNumLimit = t6.Count;
					try
					{
						mEntryY.ValidationContext = ValidationContext;
						for (int k = 0; k < kNumLimit; k++)
						{
							NumberFormatElement elt = t6[k];
							if (elt != null)
							{
								elt.Validate(validation);
							}
						}
						}
					finally
					{ 
						mEntryY.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512994389));
ArrayElement<NumberFormatElement> t7 = EntryD;
				if (t7 == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (t7 != null)
				{
					int kNumLimit = t7.Count;
					try
					{
						mEntryD.ValidationContext = ValidationContext;
						for (int k = 0; k < kNumLimit; k++)
						{
							NumberFormatElement elt = t7[k];
							if (elt != null)
							{
								elt.Validate(validation);
							}
						}
						}
					finally
					{ 
						mEntryD.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512987307));
ArrayElement<NumberFormatElement> t8 = EntryA;
				if (t8 == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (t8 != null)
				{
					int kNumLimit = t8.Count;
					try
					{
						mEntryA.ValidationContext = ValidationContext;
						for (int k = 0; k < kNumLimit; k++)
						{
							NumberFormatElement elt = t8[k];
							if (elt != null)
							{
								elt.Validate(validation);
							}
						}
						}
					finally
					{ 
						mEntryA.ValidationContext = null;
					}
				}
				// The next two arrays are also optional here: each is validated item by item only
				// when present.
				validation.Start(am.bkj(1512991442));
ArrayElement<NumberFormatElement> t9 = EntryT;
				if (t9 != null)
				{
					int kNumLimit = t9.Count;
					try
					{
						mEntryT.ValidationContext = ValidationContext;
						for (int k = 0; k < kNumLimit; k++)
						{
							NumberFormatElement elt = t9[k];
							if (elt != null)
							{
								elt.Validate(validation);
							}
						}
						}
					finally
					{ 
						mEntryT.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512988249));
ArrayElement<NumberFormatElement> t10 = EntryS;
				if (t10 != null)
				{
					int kNumLimit = t10.Count;
					try
					{
						mEntryS.ValidationContext = ValidationContext;
						for (int k = 0; k < kNumLimit; k++)
						{
							NumberFormatElement elt = t10[k];
							if (elt != null)
							{
								elt.Validate(validation);
							}
						}
						}
					finally
					{ 
						mEntryS.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1512994265));
IList<double> t11 = EntryO;
				if (t11 != null)
				{
					int kNumLimit = t11.Count;
					// The count must be exactly two. For a three-number array this reports (2, 3),
					// and the loop still reads all three items.
					if (kNumLimit!=2)
					{
						validation.ReportIncorrectNumberOfEntries(2, kNumLimit);
					}
					try
					{
						mEntryO.ValidationContext = ValidationContext;
						for (int k = 0; k < kNumLimit; k++)
						{
							// Each item is read and discarded; no range check is applied to these
							// numbers.
							_ = t11[k];
						}
						}
					finally
					{ 
						mEntryO.ValidationContext = null;
					}
				}
				validation.Start(am.bkj(1513019692));
// This value is only read; no range or presence check follows.
double? t12 = EntryCYX;
			}
			catch (Exception e)
			{
				// Any exception raised while validating is recorded against this element instead
				// of propagating to the caller.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				// Runs on every path, including the early return, so each successful Start(this)
				// is paired with a Finish.
				validation.Finish(this);
			}
		}

		#endregion Methods

        #region DocumentObjectModel

        /// <summary>
		/// A text string expressing the scale ratio.
		/// </summary>
		public string EntryR
		{
			get
			{
				return GetString(am.bkj(1512987189));
			}
			set
			{
                SetString(am.bkj(1512987189), value);
			}
		}

        /// <summary>
		/// NumberFormat dictionaries for each measured dimension along the x axis.
		/// </summary>
		public ArrayElement<NumberFormatElement> EntryX
		{
			get
			{
                    if (mEntryX==null)
                    {
						// Fetched once and then reused: later calls return the cached wrapper
						// until ClearCache or the setter replaces it.
						mEntryX=GetArrayElement<NumberFormatElement>(am.bkj(1512994397), false, false, false, null);
                    }
                    return mEntryX;
			}
			set
			{
                    // The setter stores what SetArrayElement returns, so the cache and the
                    // dictionary entry stay in step.
                    mEntryX=SetArrayElement<NumberFormatElement>(am.bkj(1512994397), false, false, false, null, value);
			}
		}

        /// <summary>
		/// NumberFormat dictionaries for each measured dimension along the y axis.
		/// </summary>
		public ArrayElement<NumberFormatElement> EntryY
		{
			get
			{
                    if (mEntryY==null)
                    {
						mEntryY=GetArrayElement<NumberFormatElement>(am.bkj(1513019732), false, false, false, null);
                    }
                    return mEntryY;
			}
			set
			{
                    mEntryY=SetArrayElement<NumberFormatElement>(am.bkj(1513019732), false, false, false, null, value);
			}
		}

        /// <summary>
		/// NumberFormat dictionaries for each measured dimension along the diagonal.
		/// </summary>
		public ArrayElement<NumberFormatElement> EntryD
		{
			get
			{
                    if (mEntryD==null)
                    {
						mEntryD=GetArrayElement<NumberFormatElement>(am.bkj(1512994389), false, false, false, null);
                    }
                    return mEntryD;
			}
			set
			{
                    mEntryD=SetArrayElement<NumberFormatElement>(am.bkj(1512994389), false, false, false, null, value);
			}
		}

        /// <summary>
		/// NumberFormat dictionaries for calculating area.
		/// </summary>
		public ArrayElement<NumberFormatElement> EntryA
		{
			get
			{
                    if (mEntryA==null)
                    {
						mEntryA=GetArrayElement<NumberFormatElement>(am.bkj(1512987307), false, false, false, null);
                    }
                    return mEntryA;
			}
			set
			{
                    mEntryA=SetArrayElement<NumberFormatElement>(am.bkj(1512987307), false, false, false, null, value);
			}
		}

        /// <summary>
		/// NumberFormat dictionaries for calculation angles.
		/// </summary>
		public ArrayElement<NumberFormatElement> EntryT
		{
			get
			{
                    if (mEntryT==null)
                    {
						mEntryT=GetArrayElement<NumberFormatElement>(am.bkj(1512991442), false, false, false, null);
                    }
                    return mEntryT;
			}
			set
			{
                    mEntryT=SetArrayElement<NumberFormatElement>(am.bkj(1512991442), false, false, false, null, value);
			}
		}

        /// <summary>
		/// NumberFormat dictionaries for calculation slopes of rectilinear lines.
		/// </summary>
		public ArrayElement<NumberFormatElement> EntryS
		{
			get
			{
                    if (mEntryS==null)
                    {
						mEntryS=GetArrayElement<NumberFormatElement>(am.bkj(1512988249), false, false, false, null);
                    }
                    return mEntryS;
			}
			set
			{
                    mEntryS=SetArrayElement<NumberFormatElement>(am.bkj(1512988249), false, false, false, null, value);
			}
		}

        /// <summary>
		/// The origin of coordinates, specificed as an array of two numbers. If absent, defaults to [0, 0].
		/// </summary>
		public IList<double> EntryO
		{
			get
			{
                    if (mEntryO==null)
                    {
						// Same lazy pattern as the number-format arrays, but the items are read as
						// numeric atoms.
						mEntryO=GetAtomicArrayElement<double>(am.bkj(1512994265), false, AtomicTypes.Numbers);
                    }
                    return mEntryO;
			}
			set
			{
                    // The current cached wrapper is passed in alongside the new value, and the
                    // result replaces the cache.
                    mEntryO=SetAtomicArrayElement<double>(am.bkj(1512994265), AtomicTypes.Numbers, mEntryO, value);
			}
		}

        /// <summary>
		/// A factor for converting units along the y axis to units along the x axis.
		/// </summary>
		public double? EntryCYX
		{
			get
			{
				return GetReal(am.bkj(1513019692));
			}
			set
			{
                SetReal(am.bkj(1513019692), value);
			}
		}

		#endregion DocumentObjectModel

		#region Other

		/// <summary>
		/// EntryR and EntryCYX have no cache fields because they read the dictionary on every
		/// access, so only the array caches need resetting here.
		/// </summary>
		public override  void ClearCache()
		{
			base.ClearCache();
			mEntryX = null;
			mEntryY = null;
			mEntryD = null;
			mEntryA = null;
			mEntryT = null;
			mEntryS = null;
			mEntryO = null;
		}
		#endregion // Other
	}
}
