using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
namespace WebAlvetor.ABCpdf12.Elements
{
/// <summary>
	/// Wrapper for the RL dictionary entry.
	/// </summary>
	[Serializable()]
    public class D3DRadialMeasurementElement : D3DMeasurementElement
	{
		/// <summary>
		/// Gets or sets any value of the AP array entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryAP;
		/// <summary>
		/// Gets or sets any value of the A1 array entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryA1;
		/// <summary>
		/// Gets or sets any value of the A2 array entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryA2;
		/// <summary>
		/// Gets or sets any value of the A3 array entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryA3;
		/// <summary>
		/// Gets or sets any value of the A4 array entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryA4;
		/// <summary>
		/// Gets or sets any value of the TP array entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryTP;
		/// <summary>
		/// Gets or sets any value of the TX array entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryTX;
		/// <summary>
		/// Gets or sets any value of the TY array entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryTY;
		/// <summary>
		/// Gets or sets the C array entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryC;
		/// <summary>
		/// Gets or sets the S dictionary entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ProjectionAnnotationElement mEntryS;
		/// <summary>
		/// Create an empty D3DRadialMeasurementElement.
		/// </summary>
		public D3DRadialMeasurementElement() : base()
		{
		}
		/// <summary>
		/// Create an D3DRadialMeasurementElement from an atom.
		/// </summary>
		/// <param name="atom">The atom to use.</param>
		/// <param name="host">The host pdf document.</param>
		public D3DRadialMeasurementElement(Atom atom, IndirectObject host) : this()
		{
			// A failed assignment leaves a half-built wrapper, so the constructor throws instead
			// of returning it.
			if (!Assign(atom, host)) 
			{
				throw new ArgumentException(StringTable.Get(1512992882));
			}
		}
		/// <summary>
		/// Create a D3DRadialMeasurementElement from an indirect object.
		/// </summary>
		/// <param name="obj">The indirect object to use.</param>
		public D3DRadialMeasurementElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) 
			{
				throw new ArgumentException(StringTable.Get(1512992830));
			}
		}
		/// <summary>
		/// Create an D3DRadialMeasurementElement from another element.
		/// </summary>
		/// <param name="relation">The element to use.</param>
		/// <param name="options">The options in effect during the creation.</param>
		public D3DRadialMeasurementElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Default leaves the Indirect setting as it was. Only the explicit options change it,
			// and they must be applied before Create so that Create sees them.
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
		/// Clone the object.
		/// </summary>
		public override object Clone()
		{
			return Clone<D3DRadialMeasurementElement>(this, Indirect);
		}
		/// <summary>
		/// Return a list of entries that are required for a conforming instance
		/// of this element.
		/// </summary>
		/// <param name="entries">The list that should be extended with
		/// the required entries.</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// This list must stay in step with the missing-entry reports in Validate: Subtype, AP,
			// A1, A2, A3, A4, TP, TX, TY, V and U. A3 and A4 appear in this list even though
			// Validate raises no missing-entry report for them.
			entries.AddRange(new string[] { StringTable.Get(1512964490), StringTable.Get(1512976453), StringTable.Get(1512998862), StringTable.Get(1512998876), StringTable.Get(1512998302), StringTable.Get(1512998295), StringTable.Get(1512993837), StringTable.Get(1512998818), StringTable.Get(1512998843), StringTable.Get(1512991402), StringTable.Get(1512994349) });
		}
		/// <summary>
		/// Gets the PDF version that introduced a feature or Unknown if not known.
		/// </summary>
		/// <param name="entry">The element entry.</param>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version known to the base class wins. Otherwise every entry this class names dates
			// from PDF 1.7 Extension 3. Any other entry returns Unknown.
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.Unknown) 
			{
				return ver;
			}
			if (entry == StringTable.Get(1512978064)) // Type
				return PDFVersion.PDF17Extension3;
			if (entry == StringTable.Get(1512964490)) // Subtype
				return PDFVersion.PDF17Extension3;
			if (entry == StringTable.Get(1512976453)) // AP
				return PDFVersion.PDF17Extension3;
			if (entry == StringTable.Get(1512998862)) // A1
				return PDFVersion.PDF17Extension3;
			if (entry == StringTable.Get(1512998876)) // A2
				return PDFVersion.PDF17Extension3;
			if (entry == StringTable.Get(1512998793)) // N2
				return PDFVersion.PDF17Extension3;
			if (entry == StringTable.Get(1512998302)) // A3
				return PDFVersion.PDF17Extension3;
			if (entry == StringTable.Get(1512998295)) // A4
				return PDFVersion.PDF17Extension3;
			if (entry == StringTable.Get(1512993837)) // TP
				return PDFVersion.PDF17Extension3;
			if (entry == StringTable.Get(1512998818)) // TX
				return PDFVersion.PDF17Extension3;
			if (entry == StringTable.Get(1512998843)) // TY
				return PDFVersion.PDF17Extension3;
			if (entry == StringTable.Get(1512998252)) // EL
				return PDFVersion.PDF17Extension3;
			if (entry == StringTable.Get(1512998790)) // TS
				return PDFVersion.PDF17Extension3;
			if (entry == StringTable.Get(1512994742)) // C
				return PDFVersion.PDF17Extension3;
			if (entry == StringTable.Get(1512991402)) // V
				return PDFVersion.PDF17Extension3;
			if (entry == StringTable.Get(1512994349)) // U
				return PDFVersion.PDF17Extension3;
			if (entry == StringTable.Get(1512964928)) // P
				return PDFVersion.PDF17Extension3;
			if (entry == StringTable.Get(1512998815)) // UT
				return PDFVersion.PDF17Extension3;
			if (entry == StringTable.Get(1512966457)) // SC
				return PDFVersion.PDF17Extension3;
			if (entry == StringTable.Get(1512987189)) // R
				return PDFVersion.PDF17Extension3;
			if (entry == StringTable.Get(1512988249)) // S
				return PDFVersion.PDF17Extension3;
			return ver;
		}
		/// <summary>
		/// Validate this element instance.
		/// </summary>
		/// <param name="validation">The validation context.</param>
		/// <seealso cref="Element.Validate"/>
		/// <seealso cref="ValidationContext"/>
		public override void Validate(Validation validation)
		{
			try
			{
				// If Start returns false, the element is not validated here; the finally still
				// calls Finish.
				if (!validation.Start(this)) 
				{
					return;
				}
				base.Validate(validation);
				// The context is set only after base validation, and the outer finally always
				// resets it to null. A thrown exception is reported against this element instead
				// of escaping, and Finish still runs for every Start that got past the early
				// return.
				ValidationContext = validation;
				// Type
				validation.Start(StringTable.Get(1512978064));
				var entry_Type = EntryType;
				// value should be 3DMeasure
				if (entry_Type != StringTable.Get(1512998765) && entry_Type != null) 
				{
					validation.ReportIncorrectEntryValue(entry_Type);
				}
				// Subtype
				validation.Start(StringTable.Get(1512964490));
				var entry_Subtype = EntrySubtype;
				if (entry_Subtype == null) 
				{
					validation.ReportMissingRequiredEntry();
				}
				// value should be RL
				if (entry_Subtype != StringTable.Get(1512998245) && entry_Subtype != null) 
				{
					validation.ReportIncorrectEntryValue(entry_Subtype);
				}
				// AP
				validation.Start(StringTable.Get(1512976453));
				var entry_AP = EntryAP;
				if (entry_AP == null) 
				{
					validation.ReportMissingRequiredEntry();
				}
				if (entry_AP != null) 
				{
					int count = entry_AP.Count;
					try
					{
						// Every item is read while the array carries this validation as its
						// context, so anything raised during a read is reported against AP. The
						// finally block clears the context again even if a read throws, so later
						// reads outside validation report nothing.
						mEntryAP.ValidationContext = ValidationContext;
						for (int j = 0; j < count; j++) 
						{
							double dblAP = entry_AP[j];
						}
					}
					finally
					{
						mEntryAP.ValidationContext = null;
					}
				}
				// A1
				validation.Start(StringTable.Get(1512998862));
				var entry_A1 = EntryA1;
				if (entry_A1 == null) 
				{
					validation.ReportMissingRequiredEntry();
				}
				if (entry_A1 != null) 
				{
					int count = entry_A1.Count;
					try
					{
						mEntryA1.ValidationContext = ValidationContext;
						for (int j = 0; j < count; j++) 
						{
							double dblA1 = entry_A1[j];
						}
					}
					finally
					{
						mEntryA1.ValidationContext = null;
					}
				}
				// A2
				validation.Start(StringTable.Get(1512998876));
				var entry_A2 = EntryA2;
				if (entry_A2 == null) 
				{
					validation.ReportMissingRequiredEntry();
				}
				if (entry_A2 != null) 
				{
					int count = entry_A2.Count;
					try
					{
						mEntryA2.ValidationContext = ValidationContext;
						for (int j = 0; j < count; j++) 
						{
							double dblA2 = entry_A2[j];
						}
					}
					finally
					{
						mEntryA2.ValidationContext = null;
					}
				}
				// N2
				validation.Start(StringTable.Get(1512998793));
				// N2 is only opened as a validation scope and read. It gets no required or value
				// check.
				var entry_N2 = EntryN2;
				// A3
				validation.Start(StringTable.Get(1512998302));
				var entry_A3 = EntryA3;
				// A3 and A4 are optional, so they get no missing-entry report. Any items they hold
				// are read the same way as for the required arrays.
				if (entry_A3 != null) 
				{
					int count = entry_A3.Count;
					try
					{
						mEntryA3.ValidationContext = ValidationContext;
						for (int j = 0; j < count; j++) 
						{
							double dblA3 = entry_A3[j];
						}
					}
					finally
					{
						mEntryA3.ValidationContext = null;
					}
				}
				// A4
				validation.Start(StringTable.Get(1512998295));
				var entry_A4 = EntryA4;
				if (entry_A4 != null) 
				{
					int count = entry_A4.Count;
					try
					{
						mEntryA4.ValidationContext = ValidationContext;
						for (int j = 0; j < count; j++) 
						{
							double dblA4 = entry_A4[j];
						}
					}
					finally
					{
						mEntryA4.ValidationContext = null;
					}
				}
				// TP
				validation.Start(StringTable.Get(1512993837));
				var entry_TP = EntryTP;
				if (entry_TP == null) 
				{
					validation.ReportMissingRequiredEntry();
				}
				if (entry_TP != null) 
				{
					int count = entry_TP.Count;
					try
					{
						mEntryTP.ValidationContext = ValidationContext;
						for (int j = 0; j < count; j++) 
						{
							double dblTP = entry_TP[j];
						}
					}
					finally
					{
						mEntryTP.ValidationContext = null;
					}
				}
				// TX
				validation.Start(StringTable.Get(1512998818));
				var entry_TX = EntryTX;
				if (entry_TX == null) 
				{
					validation.ReportMissingRequiredEntry();
				}
				if (entry_TX != null) 
				{
					int count = entry_TX.Count;
					try
					{
						mEntryTX.ValidationContext = ValidationContext;
						for (int j = 0; j < count; j++) 
						{
							double dblTX = entry_TX[j];
						}
					}
					finally
					{
						mEntryTX.ValidationContext = null;
					}
				}
				// TY
				validation.Start(StringTable.Get(1512998843));
				var entry_TY = EntryTY;
				if (entry_TY == null) 
				{
					validation.ReportMissingRequiredEntry();
				}
				if (entry_TY != null) 
				{
					int count = entry_TY.Count;
					try
					{
						mEntryTY.ValidationContext = ValidationContext;
						for (int j = 0; j < count; j++) 
						{
							double dblTY = entry_TY[j];
						}
					}
					finally
					{
						mEntryTY.ValidationContext = null;
					}
				}
				// EL
				validation.Start(StringTable.Get(1512998252));
				var entry_EL = EntryEL;
				// TS
				validation.Start(StringTable.Get(1512998790));
				var entry_TS = EntryTS;
				// C
				validation.Start(StringTable.Get(1512994742));
				var entry_C = EntryC;
				if (entry_C != null) 
				{
					int count = entry_C.Count;
					// C must hold exactly three numbers, each from 0 to 1. A wrong count is
					// reported once, but every item present is still range-checked, so [0.5, 1.2]
					// yields one count report and one value report for 1.2.
					if (count != 3) 
					{
						validation.ReportIncorrectNumberOfEntries(3, count);
					}
					try
					{
						mEntryC.ValidationContext = ValidationContext;
						for (int j = 0; j < count; j++) 
						{
							double dblC = entry_C[j];
							// Both bounds are inclusive, so 0 and 1 are accepted and only values
							// outside them are reported, each as its own text.
							if (dblC < 0) 
							{
								validation.ReportIncorrectEntryValue(dblC.ToString());
							}
							if (dblC > 1) 
							{
								validation.ReportIncorrectEntryValue(dblC.ToString());
							}
						}
					}
					finally
					{
						mEntryC.ValidationContext = null;
					}
				}
				// V
				validation.Start(StringTable.Get(1512991402));
				var entry_V = EntryV;
				if (entry_V == null) 
				{
					validation.ReportMissingRequiredEntry();
				}
				// U
				validation.Start(StringTable.Get(1512994349));
				var entry_U = EntryU;
				if (entry_U == null) 
				{
					validation.ReportMissingRequiredEntry();
				}
				// P
				validation.Start(StringTable.Get(1512964928));
				var entry_P = EntryP;
				// UT
				validation.Start(StringTable.Get(1512998815));
				var entry_UT = EntryUT;
				// SC
				validation.Start(StringTable.Get(1512966457));
				var entry_SC = EntrySC;
				// R
				validation.Start(StringTable.Get(1512987189));
				var entry_R = EntryR;
				// S
				validation.Start(StringTable.Get(1512988249));
				var entry_S = EntryS;
				if (entry_S != null) 
				{
					// S must be an indirect reference; a direct dictionary is reported but still
					// validated below. The null check on ValidationContext guards against the
					// context having been cleared while the nested validation ran.
					if (entry_S.Ref == null && ValidationContext != null) 
					{
						ValidationContext.ReportNotIndirectObject();
					}
					entry_S.Validate(validation);
				}
			}
			catch (System.Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally 
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		/// <summary>
		/// Gets the AP array entry.
		/// </summary>
		/// <value>A list of double.</value>
		public IList<double> EntryAP
		{
			get
			{
				if (mEntryAP == null) 
				{
					// The array wrapper is cached on first read. It stays null while the entry is
					// absent, so reads keep trying until the entry exists.
					mEntryAP = GetAtomicArrayElement<double>(StringTable.Get(1512976453), false, AtomicTypes.Numbers);
				}
				return mEntryAP;
			}
			// The setter replaces the cached wrapper with whatever SetAtomicArrayElement returns,
			// so the cache always follows the latest write.
			set { mEntryAP = SetAtomicArrayElement<double>(StringTable.Get(1512976453), AtomicTypes.Numbers, mEntryAP, value); }
		}
		/// <summary>
		/// Gets the A1 array entry.
		/// </summary>
		/// <value>A list of double.</value>
		public IList<double> EntryA1
		{
			get
			{
				if (mEntryA1 == null) 
				{
					mEntryA1 = GetAtomicArrayElement<double>(StringTable.Get(1512998862), false, AtomicTypes.Numbers);
				}
				return mEntryA1;
			}
			set { mEntryA1 = SetAtomicArrayElement<double>(StringTable.Get(1512998862), AtomicTypes.Numbers, mEntryA1, value); }
		}
		/// <summary>
		/// Gets the A2 array entry.
		/// </summary>
		/// <value>A list of double.</value>
		public IList<double> EntryA2
		{
			get
			{
				if (mEntryA2 == null) 
				{
					mEntryA2 = GetAtomicArrayElement<double>(StringTable.Get(1512998876), false, AtomicTypes.Numbers);
				}
				return mEntryA2;
			}
			set { mEntryA2 = SetAtomicArrayElement<double>(StringTable.Get(1512998876), AtomicTypes.Numbers, mEntryA2, value); }
		}
		/// <summary>
		/// Gets the N2 string.
		/// </summary>
		/// <value>A string to align with N1.</value>
		public string EntryN2
		{
			get { return GetString(StringTable.Get(1512998793)); }
			set { SetString(StringTable.Get(1512998793), value); }
		}
		/// <summary>
		/// Gets the A3 array entry.
		/// </summary>
		/// <value>A list of double.</value>
		public IList<double> EntryA3
		{
			get
			{
				if (mEntryA3 == null) 
				{
					mEntryA3 = GetAtomicArrayElement<double>(StringTable.Get(1512998302), false, AtomicTypes.Numbers);
				}
				return mEntryA3;
			}
			set { mEntryA3 = SetAtomicArrayElement<double>(StringTable.Get(1512998302), AtomicTypes.Numbers, mEntryA3, value); }
		}
		/// <summary>
		/// Gets the A4 array entry.
		/// </summary>
		/// <value>A list of double.</value>
		public IList<double> EntryA4
		{
			get
			{
				if (mEntryA4 == null) 
				{
					mEntryA4 = GetAtomicArrayElement<double>(StringTable.Get(1512998295), false, AtomicTypes.Numbers);
				}
				return mEntryA4;
			}
			set { mEntryA4 = SetAtomicArrayElement<double>(StringTable.Get(1512998295), AtomicTypes.Numbers, mEntryA4, value); }
		}
		/// <summary>
		/// Gets the TP array entry.
		/// </summary>
		/// <value>A list of double.</value>
		public IList<double> EntryTP
		{
			get
			{
				if (mEntryTP == null) 
				{
					mEntryTP = GetAtomicArrayElement<double>(StringTable.Get(1512993837), false, AtomicTypes.Numbers);
				}
				return mEntryTP;
			}
			set { mEntryTP = SetAtomicArrayElement<double>(StringTable.Get(1512993837), AtomicTypes.Numbers, mEntryTP, value); }
		}
		/// <summary>
		/// Gets the TX array entry.
		/// </summary>
		/// <value>A list of double.</value>
		public IList<double> EntryTX
		{
			get
			{
				if (mEntryTX == null) 
				{
					mEntryTX = GetAtomicArrayElement<double>(StringTable.Get(1512998818), false, AtomicTypes.Numbers);
				}
				return mEntryTX;
			}
			set { mEntryTX = SetAtomicArrayElement<double>(StringTable.Get(1512998818), AtomicTypes.Numbers, mEntryTX, value); }
		}
		/// <summary>
		/// Gets the TY array entry.
		/// </summary>
		/// <value>A list of double.</value>
		public IList<double> EntryTY
		{
			get
			{
				if (mEntryTY == null) 
				{
					mEntryTY = GetAtomicArrayElement<double>(StringTable.Get(1512998843), false, AtomicTypes.Numbers);
				}
				return mEntryTY;
			}
			set { mEntryTY = SetAtomicArrayElement<double>(StringTable.Get(1512998843), AtomicTypes.Numbers, mEntryTY, value); }
		}
		/// <summary>
		/// Gets the EL number entry.
		/// </summary>
		public double? EntryEL
		{
			get { return GetReal(StringTable.Get(1512998252)); }
			set { SetReal(StringTable.Get(1512998252), value); }
		}
		/// <summary>
		/// Gets the TS number entry.
		/// </summary>
		public double? EntryTS
		{
			get { return GetReal(StringTable.Get(1512998790)); }
			set { SetReal(StringTable.Get(1512998790), value); }
		}
		/// <summary>
		/// Gets the C array entry.
		/// </summary>
		/// <value>A list of double.</value>
		public IList<double> EntryC
		{
			get
			{
				if (mEntryC == null) 
				{
					mEntryC = GetAtomicArrayElement<double>(StringTable.Get(1512994742), false, AtomicTypes.Numbers);
				}
				return mEntryC;
			}
			set { mEntryC = SetAtomicArrayElement<double>(StringTable.Get(1512994742), AtomicTypes.Numbers, mEntryC, value); }
		}
		/// <summary>
		/// Gets the V number entry.
		/// </summary>
		public double? EntryV
		{
			get { return GetReal(StringTable.Get(1512991402)); }
			set { SetReal(StringTable.Get(1512991402), value); }
		}
		/// <summary>
		/// Gets the U string.
		/// </summary>
		public string EntryU
		{
			get { return GetString(StringTable.Get(1512994349)); }
			set { SetString(StringTable.Get(1512994349), value); }
		}
		/// <summary>
		/// Gets the P number.
		/// </summary>
		public int? EntryP
		{
			get { return GetNum(StringTable.Get(1512964928)); }
			set { SetNum(StringTable.Get(1512964928), value); }
		}
		/// <summary>
		/// Gets the UT string.
		/// </summary>
		public string EntryUT
		{
			get { return GetString(StringTable.Get(1512998815)); }
			set { SetString(StringTable.Get(1512998815), value); }
		}
		/// <summary>
		/// Gets the SC boolean.
		/// </summary>
		public bool? EntrySC
		{
			get { return GetBool(StringTable.Get(1512966457)); }
			set { SetBool(StringTable.Get(1512966457), value); }
		}
		/// <summary>
		/// Gets the R boolean.
		/// </summary>
		public bool? EntryR
		{
			get { return GetBool(StringTable.Get(1512987189)); }
			set { SetBool(StringTable.Get(1512987189), value); }
		}
		/// <summary>
		/// Gets the S dictionary entry.
		/// </summary>
		/// <value>A wrapper for the S dictionary entry.</value>
		public ProjectionAnnotationElement EntryS
		{
			get
			{
				if (mEntryS == null) 
				{
					// The S wrapper is cached like the arrays, and the same flag is passed when
					// reading and writing so both go through the same path.
					mEntryS = GetElement<ProjectionAnnotationElement>(StringTable.Get(1512988249), true, null);
				}
				return mEntryS;
			}
			set { mEntryS = SetElement<ProjectionAnnotationElement>(StringTable.Get(1512988249), true, null, value); }
		}
		/// <summary>
		/// Release any cached state the element is maintaining.
		/// </summary>
		/// <seealso cref="Clone"/>
		public override void ClearCache()
		{
			base.ClearCache();
			// Every cached wrapper is dropped here, so the next read goes back to the document. A
			// new cached field must be added to this list, or it will serve stale data.
			mEntryAP = null;
			mEntryA1 = null;
			mEntryA2 = null;
			mEntryA3 = null;
			mEntryA4 = null;
			mEntryTP = null;
			mEntryTX = null;
			mEntryTY = null;
			mEntryC = null;
			mEntryS = null;
		}
	}
}
