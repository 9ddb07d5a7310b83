using System;
using System.Collections.Generic;



namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Represents a 3DAngularMeasurement element.
	/// <para/>
	/// This is supported on ASP.NET only.
	/// </summary>
	/// <version>ABCpdf 12.2.0</version>
	public class D3DAngularMeasurementElement : D3DMeasurementElement
	{

		// Protected

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryAP;
		/// <summary>
		/// Each array field caches the wrapper created by its property. Validate sets
		/// ValidationContext on these fields directly, so each one must be read through its
		/// property first.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryA1;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryD1;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryA2;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryD2;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryTP;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryTX;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryTY;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryC;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ProjectionAnnotationElement mEntryS;


		/// <summary>
		/// Initializes a new instance of <xref href="ABCpdf12.Elements.D3DAngularMeasurementElement"></xref>.
		/// </summary>
		/// <version>ABCpdf 12.2.0</version>
		public D3DAngularMeasurementElement() { }
		/// <summary>
		/// Initializes a new instance relating to an atom and host passed in.
		/// </summary>
		/// <param name="atom"><xref href="ABCpdf12.Atoms.Atom"></xref> with which to build the element.</param>
		/// <param name="host"><xref href="ABCpdf12.Objects.IndirectObject"></xref> that the Atom belongs to.</param>
		/// <version>ABCpdf 12.2.0</version>
		public D3DAngularMeasurementElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			// Unlike the other two types, this one defines no Assign override, so any atom the
			// base class accepts is taken.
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
		public D3DAngularMeasurementElement(Objects.IndirectObject obj) : this()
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
		public D3DAngularMeasurementElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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

			// The new entry is created in the host of the related element, so the relation must
			// already belong to a document.
			Create(relation.Host);
		}


		/// <summary>
		/// Creates a duplicate of the <xref href="ABCpdf12.Elements.D3DAngularMeasurementElement"></xref> instance.
		/// </summary>
		/// <returns>A duplicate of the <xref href="ABCpdf12.Elements.D3DAngularMeasurementElement"></xref> instance.</returns>
		/// <version>ABCpdf 12.3.1</version>
		public override object Clone()
		{
			return Clone<D3DAngularMeasurementElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			// The base entries come first. The names added here are the ones Validate reports as
			// missing when absent.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkj(1512964490), am.bkj(1512976453), am.bkj(1512998862), am.bkj(1512998855), am.bkj(1512998876), am.bkj(1512998869), am.bkj(1512993837), am.bkj(1512998818), am.bkj(1512998843), am.bkj(1512991402) });
		}
		/// <summary>
		/// Returns the PDF version when the specified D3DAngularMeasurement dictionary entry was first defined.
		/// </summary>
		/// <param name="entry">The entry name.</param>
		/// <returns>The version value if the entry is defined in one of the supported standards. PDFVersion.Unknown otherwise.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Names known to the base class are answered first, and every name listed below maps
			// to the same version.
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.Unknown)
            {
				return v;
            }
			if (entry == am.bkj(1512978064))
			{
				return PDFVersion.PDF17Extension3;
			}
			if (entry == am.bkj(1512964490))
			{
				return PDFVersion.PDF17Extension3;
			}
			if (entry == am.bkj(1512976453))
			{
				return PDFVersion.PDF17Extension3;
			}
			if (entry == am.bkj(1512998862))
			{
				return PDFVersion.PDF17Extension3;
			}
			if (entry == am.bkj(1512998855))
			{
				return PDFVersion.PDF17Extension3;
			}
			if (entry == am.bkj(1512998832))
			{
				return PDFVersion.PDF17Extension3;
			}
			if (entry == am.bkj(1512998876))
			{
				return PDFVersion.PDF17Extension3;
			}
			if (entry == am.bkj(1512998869))
			{
				return PDFVersion.PDF17Extension3;
			}
			if (entry == am.bkj(1512998793))
			{
				return PDFVersion.PDF17Extension3;
			}
			if (entry == am.bkj(1512993837))
			{
				return PDFVersion.PDF17Extension3;
			}
			if (entry == am.bkj(1512998818))
			{
				return PDFVersion.PDF17Extension3;
			}
			if (entry == am.bkj(1512998843))
			{
				return PDFVersion.PDF17Extension3;
			}
			if (entry == am.bkj(1512998790))
			{
				return PDFVersion.PDF17Extension3;
			}
			if (entry == am.bkj(1512994742))
			{
				return PDFVersion.PDF17Extension3;
			}
			if (entry == am.bkj(1512991402))
			{
				return PDFVersion.PDF17Extension3;
			}
			if (entry == am.bkj(1512964928))
			{
				return PDFVersion.PDF17Extension3;
			}
			if (entry == am.bkj(1512998815))
			{
				return PDFVersion.PDF17Extension3;
			}
			if (entry == am.bkj(1512998804))
			{
				return PDFVersion.PDF17Extension3;
			}
			if (entry == am.bkj(1512988249))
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
				if (!validation.Start(this))
				{
					return;
				}
				// The base validation runs before ValidationContext is set, so the base checks do
				// not report through this element's context.
				base.Validate(validation);
				ValidationContext = validation;

				// Elements
				// ProjectionAnnotation - S

				validation.Start(am.bkj(1512978064));
				string type = EntryType;
				// A missing Type is allowed. Only a wrong name is reported.
				if ((type != am.bkj(1512998765)) && (type != null))
				{
					validation.ReportIncorrectEntryValue(type);
				}

				validation.Start(am.bkj(1512964490));
				string subtype = EntrySubtype;
				// Subtype is required. A null value is reported once as missing, and the second
				// test excludes null so it is not also reported as incorrect.
				if (subtype == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if ((subtype != am.bkj(1512998781)) && (subtype != null))
				{
					validation.ReportIncorrectEntryValue(subtype);
				}

				validation.Start(am.bkj(1512976453));
				IList<double> aP = EntryAP;
				if (aP == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				// The property getter has just filled mEntryAP. Setting its context lets errors
				// from converting each element be reported under this entry.
				if (aP != null)
				{
					int cAP = aP.Count;
					try
					{
						mEntryAP.ValidationContext = ValidationContext;
						for (int i = 0; i < cAP; i++)
						{
							// Each element is read only to force its conversion to double, so a
							// non-numeric item surfaces while the entry context is set.
							double x = aP[i];
						}
					}
					finally
					{
						// The context is cleared even when an element read throws, so the cached
						// array never keeps a stale validation link.
						mEntryAP.ValidationContext = null;
					}
				}

				validation.Start(am.bkj(1512998862));
				IList<double> a1 = EntryA1;
				if (a1 == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (a1 != null)
				{
					int cA1 = a1.Count;
					try
					{
						mEntryA1.ValidationContext = ValidationContext;
						for (int i = 0; i < cA1; i++)
						{
							double x = a1[i];
						}
					}
					finally
					{
						mEntryA1.ValidationContext = null;
					}
				}

				validation.Start(am.bkj(1512998855));
				IList<double> d1 = EntryD1;
				if (d1 == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (d1 != null)
				{
					int cD1 = d1.Count;
					try
					{
						mEntryD1.ValidationContext = ValidationContext;
						for (int i = 0; i < cD1; i++)
						{
							double x = d1[i];
						}
					}
					finally
					{
						mEntryD1.ValidationContext = null;
					}
				}

				validation.Start(am.bkj(1512998832));
				// Optional names have no value rule. Only the getter runs.
				string n1 = EntryN1;

				validation.Start(am.bkj(1512998876));
				IList<double> a2 = EntryA2;
				if (a2 == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (a2 != null)
				{
					int cA2 = a2.Count;
					try
					{
						mEntryA2.ValidationContext = ValidationContext;
						for (int i = 0; i < cA2; i++)
						{
							double x = a2[i];
						}
					}
					finally
					{
						mEntryA2.ValidationContext = null;
					}
				}

				validation.Start(am.bkj(1512998869));
				IList<double> d2 = EntryD2;
				if (d2 == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (d2 != null)
				{
					int cD2 = d2.Count;
					try
					{
						mEntryD2.ValidationContext = ValidationContext;
						for (int i = 0; i < cD2; i++)
						{
							double x = d2[i];
						}
					}
					finally
					{
						mEntryD2.ValidationContext = null;
					}
				}

				validation.Start(am.bkj(1512998793));
				string n2 = EntryN2;

				validation.Start(am.bkj(1512993837));
				IList<double> tP = EntryTP;
				if (tP == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (tP != null)
				{
					int ctP = tP.Count;
					try
					{
						mEntryTP.ValidationContext = ValidationContext;
						for (int i = 0; i < ctP; i++)
						{
							double x = tP[i];
						}
					}
					finally
					{
						mEntryTP.ValidationContext = null;
					}
				}

				validation.Start(am.bkj(1512998818));
				IList<double> tX = EntryTX;
				if (tX == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (tX != null)
				{
					int ctX = tX.Count;
					try
					{
						mEntryTX.ValidationContext = ValidationContext;
						for (int i = 0; i < ctX; i++)
						{
							double x = tX[i];
						}
					}
					finally
					{
						mEntryTX.ValidationContext = null;
					}
				}

				validation.Start(am.bkj(1512998843));
				IList<double> tY = EntryTY;
				if (tY == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if (tY != null)
				{
					int ctY = tY.Count;
					try
					{
						mEntryTY.ValidationContext = ValidationContext;
						for (int i = 0; i < ctY; i++)
						{
							double x = tY[i];
						}
					}
					finally
					{
						mEntryTY.ValidationContext = null;
					}
				}

				validation.Start(am.bkj(1512998790));
				double? tS = EntryTS;

				validation.Start(am.bkj(1512994742));
				IList<double> c = EntryC;
				if (c != null)
				{
					int cC = c.Count;
					// Three components are expected. For example, a two-element array reports
					// expected 3 and found 2, and its elements are still range-checked.
					if (cC != 3)
					{
						validation.ReportIncorrectNumberOfEntries(3, cC);
					}
					try
					{
						mEntryC.ValidationContext = ValidationContext;
						for (int i = 0; i < cC; i++)
						{
							double ci = c[i];
							// Each component must lie in 0 to 1 inclusive. For example, -0.2 or
							// 1.5 is reported once, while 0 and 1 pass.
							if (ci < 0)
							{
								validation.ReportIncorrectEntryValue(ci.ToString());
							}
							if (ci > 1)
							{
								validation.ReportIncorrectEntryValue(ci.ToString());
							}
						}
					}
					finally
					{
						mEntryC.ValidationContext = null;
					}
				}

				validation.Start(am.bkj(1512991402));
				double? v = EntryV;
				// V is required. Only its absence is reported, and any numeric value is accepted.
				if (!v.HasValue)
				{
					validation.ReportMissingRequiredEntry();
				}

				validation.Start(am.bkj(1512964928));
				int? p = EntryP;

				validation.Start(am.bkj(1512998815));
				string uT = EntryUT;

				validation.Start(am.bkj(1512998804));
				bool? dR = EntryDR;

				validation.Start(am.bkj(1512988249));
				ProjectionAnnotationElement s = EntryS;
				if (s != null)
				{
					// S must be an indirect reference. A direct dictionary is reported but still
					// validated below.
					if ((s.Ref == null) && (ValidationContext != null))
					{
						ValidationContext.ReportNotIndirectObject();
					}
					s.Validate(validation);
				}

				// Done
			}
			catch (System.Exception e)
			{
				// Any exception from a getter is recorded against this element, and the entries
				// after it are not checked.
				validation.ReportException(this, e);
			}
			finally
			{
				// The context is cleared before Finish on every path, including the early return.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// An array of 3 or 4 numbers in the form [<c>A1 A2 TX TY</c>] - <b>AP</b> - required, since ABCpdf 12.2, Extension Level 3 of PDF 1.7
		/// </summary>
		public IList<double> EntryAP
		{
			get
			{
				if (mEntryAP == null)
				{
					// The false flag and AtomicTypes.Numbers are shared by all the numeric array
					// entries. The wrapper is created once and then cached.
					mEntryAP = GetAtomicArrayElement<double>(am.bkj(1512976453), false, AtomicTypes.Numbers);
				}
				return mEntryAP;
			}
			set
			{
				// SetAtomicArrayElement is given the current cached wrapper and returns the one to
				// keep, so the field always reflects the stored entry.
				mEntryAP = SetAtomicArrayElement(am.bkj(1512976453), AtomicTypes.Numbers, mEntryAP, value);
			}
		}
		/// <summary>
		/// An array of 3 or 4 numbers in the form [<c>A1 A2 TX TY</c>] - <b>A1</b> - required, since ABCpdf 12.2, Extension Level 3 of PDF 1.7
		/// </summary>
		public IList<double> EntryA1
		{
			get
			{
				if (mEntryA1 == null)
				{
					mEntryA1 = GetAtomicArrayElement<double>(am.bkj(1512998862), false, AtomicTypes.Numbers);
				}
				return mEntryA1;
			}
			set
			{
				mEntryA1 = SetAtomicArrayElement(am.bkj(1512998862), AtomicTypes.Numbers, mEntryA1, value);
			}
		}
		/// <summary>
		/// An array of 3 or 4 numbers in the form [<c>A1 A2 TX TY</c>] - <b>D1</b> - required, since ABCpdf 12.2, Extension Level 3 of PDF 1.7
		/// </summary>
		public IList<double> EntryD1
		{
			get
			{
				if (mEntryD1 == null)
				{
					mEntryD1 = GetAtomicArrayElement<double>(am.bkj(1512998855), false, AtomicTypes.Numbers);
				}
				return mEntryD1;
			}
			set
			{
				mEntryD1 = SetAtomicArrayElement(am.bkj(1512998855), AtomicTypes.Numbers, mEntryD1, value);
			}
		}
		/// <summary>
		/// Name to indicate which entry will be used to construct the measurement - <b>N1</b> - optional, since ABCpdf 12.2, Extension Level 3 of PDF 1.7
		/// </summary>
		public string EntryN1
		{
			get
			{
				return GetString(am.bkj(1512998832));
			}
			set
			{
				SetString(am.bkj(1512998832), value);
			}
		}
		/// <summary>
		/// An array of 3 or 4 numbers in the form [<c>A1 A2 TX TY</c>] - <b>A2</b> - required, since ABCpdf 12.2, Extension Level 3 of PDF 1.7
		/// </summary>
		public IList<double> EntryA2
		{
			get
			{
				if (mEntryA2 == null)
				{
					mEntryA2 = GetAtomicArrayElement<double>(am.bkj(1512998876), false, AtomicTypes.Numbers);
				}
				return mEntryA2;
			}
			set
			{
				mEntryA2 = SetAtomicArrayElement(am.bkj(1512998876), AtomicTypes.Numbers, mEntryA2, value);
			}
		}
		/// <summary>
		/// An array of 3 or 4 numbers in the form [<c>A1 A2 TX TY</c>] - <b>D2</b> - required, since ABCpdf 12.2, Extension Level 3 of PDF 1.7
		/// </summary>
		public IList<double> EntryD2
		{
			get
			{
				if (mEntryD2 == null)
				{
					mEntryD2 = GetAtomicArrayElement<double>(am.bkj(1512998869), false, AtomicTypes.Numbers);
				}
				return mEntryD2;
			}
			set
			{
				mEntryD2 = SetAtomicArrayElement(am.bkj(1512998869), AtomicTypes.Numbers, mEntryD2, value);
			}
		}
		/// <summary>
		/// Name to indicate which entry will be used to construct the measurement - <b>N2</b> - optional, since ABCpdf 12.2, Extension Level 3 of PDF 1.7
		/// </summary>
		public string EntryN2
		{
			get
			{
				return GetString(am.bkj(1512998793));
			}
			set
			{
				SetString(am.bkj(1512998793), value);
			}
		}
		/// <summary>
		/// An array of 3 or 4 numbers in the form [<c>A1 A2 TX TY</c>] - <b>TP</b> - required, since ABCpdf 12.2, Extension Level 3 of PDF 1.7
		/// </summary>
		public IList<double> EntryTP
		{
			get
			{
				if (mEntryTP == null)
				{
					mEntryTP = GetAtomicArrayElement<double>(am.bkj(1512993837), false, AtomicTypes.Numbers);
				}
				return mEntryTP;
			}
			set
			{
				mEntryTP = SetAtomicArrayElement(am.bkj(1512993837), AtomicTypes.Numbers, mEntryTP, value);
			}
		}
		/// <summary>
		/// An array of 3 or 4 numbers in the form [<c>A1 A2 TX TY</c>] - <b>TX</b> - required, since ABCpdf 12.2, Extension Level 3 of PDF 1.7
		/// </summary>
		public IList<double> EntryTX
		{
			get
			{
				if (mEntryTX == null)
				{
					mEntryTX = GetAtomicArrayElement<double>(am.bkj(1512998818), false, AtomicTypes.Numbers);
				}
				return mEntryTX;
			}
			set
			{
				mEntryTX = SetAtomicArrayElement(am.bkj(1512998818), AtomicTypes.Numbers, mEntryTX, value);
			}
		}
		/// <summary>
		/// An array of 3 or 4 numbers in the form [<c>A1 A2 TX TY</c>] - <b>TY</b> - required, since ABCpdf 12.2, Extension Level 3 of PDF 1.7
		/// </summary>
		public IList<double> EntryTY
		{
			get
			{
				if (mEntryTY == null)
				{
					mEntryTY = GetAtomicArrayElement<double>(am.bkj(1512998843), false, AtomicTypes.Numbers);
				}
				return mEntryTY;
			}
			set
			{
				mEntryTY = SetAtomicArrayElement(am.bkj(1512998843), AtomicTypes.Numbers, mEntryTY, value);
			}
		}
		/// <summary>
		/// A number specifying the length of the tick mark - <b>TS</b> - optional, since ABCpdf 12.2, Extension Level 3 of PDF 1.7
		/// </summary>
		public double? EntryTS
		{
			get
			{
				return GetReal(am.bkj(1512998790));
			}
			set
			{
				SetReal(am.bkj(1512998790), value);
			}
		}
		/// <summary>
		/// An array of three numbers, each in the range <c>0.0</c> to <c>1.0</c> representing the component values of the annotation’s measurement and its dimension text.  For DeviceGray, <c>c</c> should have one element; for DeviceRGB, three; and for DeviceCMYK, four - <b>C</b> - optional, since ABCpdf 12.2, Extension Level 3 of PDF 1.7
		/// </summary>
		public IList<double> EntryC
		{
			get
			{
				if (mEntryC == null)
				{
					mEntryC = GetAtomicArrayElement<double>(am.bkj(1512994742), false, AtomicTypes.Numbers);
				}
				return mEntryC;
			}
			set
			{
				mEntryC = SetAtomicArrayElement(am.bkj(1512994742), AtomicTypes.Numbers, mEntryC, value);
			}
		}
		/// <summary>
		/// A number specifying the length of the segment of the angular measurement line closer to the arc - <b>V</b> - required, since ABCpdf 12.2, Extension Level 3 of PDF 1.7
		/// </summary>
		public double? EntryV
		{
			get
			{
				return GetReal(am.bkj(1512991402));
			}
			set
			{
				SetReal(am.bkj(1512991402), value);
			}
		}
		/// <summary>
		/// An integer indicating the dimension text’s precision, number of decimal places displayed in the text, with a default value of 3 - <b>P</b> - optional, since ABCpdf 12.2, Extension Level 3 of PDF 1.7
		/// </summary>
		public int? EntryP
		{
			get
			{
				return GetNum(am.bkj(1512964928));
			}
			set
			{
				SetNum(am.bkj(1512964928), value);
			}
		}
		/// <summary>
		/// A text string specifying the unit used in the dimension text - <b>UT</b> - optional, since ABCpdf 12.2, Extension Level 3 of PDF 1.7
		/// </summary>
		public string EntryUT
		{
			get
			{
				return GetString(am.bkj(1512998815));
			}
			set
			{
				SetString(am.bkj(1512998815), value);
			}
		}
		/// <summary>
		/// Flag. Whether the dimension text should be prefixed with a <c>d</c> - <b>DR</b> - optional, since ABCpdf 12.2, Extension Level 3 of PDF 1.7
		/// </summary>
		public bool? EntryDR
		{
			get
			{
				return GetBool(am.bkj(1512998804));
			}
			set
			{
				SetBool(am.bkj(1512998804), value);
			}
		}
		/// <summary>
		/// A ProjectionAnnotation to specify the method used to project the 3D annotation onto the 2D page - <b>S</b> - optional, since ABCpdf 12.2, Extension Level 3 of PDF 1.7
		/// </summary>
		public ProjectionAnnotationElement EntryS
		{
			get
			{
				if (mEntryS == null)
				{
					// Unlike the window entry in the activation element, this lookup passes true.
					// The same flag is passed when setting.
					mEntryS = GetElement<ProjectionAnnotationElement>(am.bkj(1512988249), true, null);
				}
				return mEntryS;
			}
			set
			{
				mEntryS = SetElement<ProjectionAnnotationElement>(am.bkj(1512988249), true, null, value);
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
			// Every cached wrapper is dropped, so later property reads rebuild them from the
			// dictionary. Validate depends on those reads to repopulate the fields before touching
			// them.
			base.ClearCache();
			mEntryAP = null;
			mEntryA1 = null;
			mEntryD1 = null;
			mEntryA2 = null;
			mEntryD2 = null;
			mEntryTP = null;
			mEntryTX = null;
			mEntryTY = null;
			mEntryC = null;
			mEntryS = null;
		}
	}
}
