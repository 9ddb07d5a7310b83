/*
 * Wraps a PDF graphics state parameter dictionary (ExtGState) and exposes each entry as a typed
 * property that reads from and writes to the underlying dictionary atom. Scalar entries are read
 * fresh on every access. Composite entries (arrays, functions, halftones, soft masks) are wrapped
 * once and cached in the protected fields until a setter replaces them or ClearCache drops them.
 * Several entries may hold either a name or an object, so their getters look at the resolved atom
 * and pick a plain Element for names and a typed element otherwise. GetEntryVersion gives the PDF
 * version each entry needs, and Validate walks the entries in a fixed order, checking allowed
 * names and validating nested elements.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class GraphicsStateParameterElement : Element
	{
		/// <summary>
		/// Cached wrappers for the composite entries. Each getter fills its field on the first read
		/// that finds the entry, and each setter stores whatever SetElement, SetArrayElement or
		/// SetAtomicArrayElement returns. ClearCache resets every one of them to null.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element>? mEntryD;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element>? mEntryFont;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FunctionElement? mEntryBG;
		/// <summary>
		/// Typed as Element rather than FunctionElement because the entry may hold either a name or
		/// a function; the same applies to the UCR2, TR, TR2, HT and SMask fields.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element? mEntryBG2;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FunctionElement? mEntryUCR;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element? mEntryUCR2;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element? mEntryTR;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element? mEntryTR2;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element? mEntryHT;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string>? mEntryBM;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element? mEntrySMask;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double>? mEntryHTO;

		public GraphicsStateParameterElement()
			: base()
		{

		}
		/// <summary>
		/// Wraps an existing atom; throws ArgumentException when Assign fails, which by the
		/// override below includes an atom that does not resolve to a dictionary.
		/// </summary>
		public GraphicsStateParameterElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Assignment failed.");
			}
		}
		/// <summary>
		/// Wraps an existing indirect object and throws ArgumentException when Assign reports
		/// failure.
		/// </summary>
		public GraphicsStateParameterElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("Assignment failed.");
			}
		}
		/// <summary>
		/// Creates a new dictionary in the same host as relation. With CreationOptions.Default the
		/// Indirect flag keeps whatever value the base constructor gave it; only Indirect or Direct
		/// override it, and this happens before Create runs.
		/// </summary>
		public GraphicsStateParameterElement(Element relation, CreationOptions options = CreationOptions.Default)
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
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base assignment must succeed first (short-circuit &&). After that the atom must
			// be a DictAtom, because every entry property indexes DictAtom directly.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()
		{
			// Passes the current Indirect flag, so the copy keeps the same direct or indirect form
			// as the source.
			return Clone<GraphicsStateParameterElement>(this, Indirect);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			// A nonzero answer from the base class wins. Entry names not listed below fall through
			// the switch and return that zero.
			var v = base.GetEntryVersion(entry);
			if (v != 0)
			{
				return v;
			}
			switch (entry)
			{
				case "Type":
					v = PDFVersion.PDF10;
					break;
				case "LW":
					v = PDFVersion.PDF13;
					break;
				case "LC":
					v = PDFVersion.PDF13;
					break;
				case "LJ":
					v = PDFVersion.PDF13;
					break;
				case "ML":
					v = PDFVersion.PDF13;
					break;
				case "D":
					v = PDFVersion.PDF13;
					break;
				case "RI":
					v = PDFVersion.PDF13;
					break;
				case "OP":
					v = PDFVersion.PDF10;
					break;
				case "op":
					v = PDFVersion.PDF13;
					break;
				case "OPM":
					v = PDFVersion.PDF13;
					break;
				case "Font":
					v = PDFVersion.PDF13;
					break;
				case "BG":
					v = PDFVersion.PDF10;
					break;
				case "BG2":
					v = PDFVersion.PDF13;
					break;
				case "UCR":
					v = PDFVersion.PDF10;
					break;
				case "UCR2":
					v = PDFVersion.PDF13;
					break;
				case "TR":
					// TR and TR2 combine their introducing version with the deprecation flag, so
					// callers can see both when the entry was added and that it is deprecated.
					v = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
					break;
				case "TR2":
					v = PDFVersion.PDF13 | PDFVersion.PDF20Deprecated;
					break;
				case "HT":
					v = PDFVersion.PDF10;
					break;
				case "FL":
					v = PDFVersion.PDF13;
					break;
				case "SM":
					v = PDFVersion.PDF13;
					break;
				case "SA":
					v = PDFVersion.PDF10;
					break;
				case "BM":
					// The version depends on the stored form. /BM [/Multiply /Normal] resolves to
					// an ArrayAtom and yields PDF14 with the deprecation flag, while /BM /Multiply
					// yields plain PDF14. The same plain PDF14 is returned when there is no
					// dictionary.
					if (DictAtom != null && Host.Resolve(DictAtom["BM"]) is ArrayAtom)
					{
						v = PDFVersion.PDF14 | PDFVersion.PDF20Deprecated;
					}
					else
					{
						v = PDFVersion.PDF14;
					}
					break;
				case "SMask":
					v = PDFVersion.PDF14;
					break;
				case "CA":
					v = PDFVersion.PDF14;
					break;
				case "ca":
					v = PDFVersion.PDF14;
					break;
				case "AIS":
					v = PDFVersion.PDF14;
					break;
				case "TK":
					v = PDFVersion.PDF14;
					break;
				case "UseBlackPtComp":
					v = PDFVersion.PDF20;
					break;
				case "HTO":
					v = PDFVersion.PDF20;
					break;
			}

			return v;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// The early return still passes through the outer finally, so Finish is called and
				// ValidationContext is cleared even when validation of this element is skipped.
				if (!validation.Start(this))
				{
					return;
				}

				base.Validate(validation);
				// Held for the whole pass so it can be handed to the cached array wrappers below;
				// the outer finally sets it back to null.
				ValidationContext = validation;
				validation.Start("Type");
				// A missing Type is accepted through the null case; any name other than ExtGState
				// is reported.
				switch (EntryType)
				{
					case "ExtGState":
						break;
					case null:
						break;
					default:
						validation.ReportIncorrectEntryValue(EntryType);
						break;
				}

				validation.Start("LW");
				// Scalar entries are only read here; their values are not compared against any
				// range in this method.
				var EntryLW = this.EntryLW;

				validation.Start("LC");
				var EntryLC = this.EntryLC;

				validation.Start("LJ");
				var EntryLJ = this.EntryLJ;

				validation.Start("ML");
				var EntryML = this.EntryML;

				validation.Start("D");
				var EntryD = this.EntryD;
				if (EntryD != null)
				{
					// The array borrows this element's validation context while its children
					// validate. The finally restores null even if a child's Validate throws; the
					// Font, BM and HTO blocks follow the same pattern.
					int n = EntryD.Count;
					try
					{
						mEntryD!.ValidationContext = ValidationContext;
						for (int i = 0; i < n; i++)
						{
							var x = EntryD[i];
							if (x != null)
							{
								x.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryD!.ValidationContext = null;
					}
				}

				validation.Start("RI");
				var EntryRI = this.EntryRI;
				// Only the four rendering intent names pass; a missing entry (null) is also
				// accepted.
				switch (EntryRI)
				{
					case "AbsoluteColorimetric":
						break;
					case "RelativeColorimetric":
						break;
					case "Saturation":
						break;
					case "Perceptual":
						break;
					case null:
						break;
					default:
						validation.ReportIncorrectEntryValue(EntryRI);
						break;
				}

				validation.Start("OP");
				var EntryOP = this.EntryOP;

				validation.Start("op");
				var Entry_op = this.Entry_op;

				validation.Start("OPM");
				var EntryOPM = this.EntryOPM;

				validation.Start("Font");
				var EntryFont = this.EntryFont;
				if (EntryFont != null)
				{
					int n = EntryFont.Count;
					try
					{
						mEntryFont!.ValidationContext = ValidationContext;
						for (int i = 0; i < n; i++)
						{
							var x = EntryFont[i];
							if (x != null)
							{
								x.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryFont!.ValidationContext = null;
					}
				}

				validation.Start("BG");
				var EntryBG = this.EntryBG;
				if (EntryBG != null)
				{
					EntryBG.Validate(validation);
				}

				validation.Start("BG2");
				var EntryBG2 = this.EntryBG2;
				if (EntryBG2 is not null)
				{
					// A name is only allowed if it is Default. Either form is then passed to its
					// own Validate, so a function gets checked in full.
					if (EntryBG2.Atom is NameAtom)
					{
						var nameAtom = (NameAtom)EntryBG2.Atom;
						switch (nameAtom.Text)
						{
							case "Default":
								break;
							default:
								validation.ReportIncorrectEntryValue(nameAtom.Text);
								break;
						}
					}

					EntryBG2.Validate(validation);
				}

				validation.Start("UCR");
				var EntryUCR = this.EntryUCR;
				if (EntryUCR != null)
				{
					EntryUCR.Validate(validation);
				}

				validation.Start("UCR2");
				var EntryUCR2 = this.EntryUCR2;
				if (EntryUCR2 is not null)
				{
					if (EntryUCR2.Atom is NameAtom)
					{
						var nameAtom = (NameAtom)EntryUCR2.Atom;
						switch (nameAtom.Text)
						{
							case "Default":
								break;
							default:
								validation.ReportIncorrectEntryValue(nameAtom.Text);
								break;
						}
					}

					EntryUCR2.Validate(validation);
				}

				validation.Start("TR");
				var EntryTR = this.EntryTR;
				// TR accepts only the name Identity, while TR2 below also accepts Default. A name
				// element is neither an array nor a FunctionElement, so it skips the further
				// validation that follows.
				if (EntryTR is not null && EntryTR.Atom is NameAtom)
				{
					var nameAtom = (NameAtom)EntryTR.Atom;
					switch (nameAtom.Text)
					{
						case "Identity":
							break;
						default:
							validation.ReportIncorrectEntryValue(nameAtom.Text);
							break;
					}
				}
				// Arrays are recognised by generic type definition because the getter returns
				// ArrayElement<FunctionElement> when the stored value is an array. Each non-null
				// function in it is validated one at a time.
				if (EntryTR is not null && EntryTR.GetType().IsGenericType && EntryTR.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
				{
					var lstEntryTR = (IList<FunctionElement>)EntryTR;
					if (lstEntryTR is not null)
					{
						int n = lstEntryTR.Count;
						for (int i = 0; i < n; i++)
						{
							var x = lstEntryTR[i];
							if (x != null)
							{
								x.Validate(validation);
							}
						}
					}
				}
				else if (EntryTR is FunctionElement)
				{
					EntryTR.Validate(validation);
				}

				validation.Start("TR2");
				var EntryTR2 = this.EntryTR2;
				if (EntryTR2 is not null && EntryTR2.Atom is NameAtom)
				{
					var nameAtom = (NameAtom)EntryTR2.Atom;
					switch (nameAtom.Text)
					{
						case "Default":
							break;
						case "Identity":
							break;
						default:
							validation.ReportIncorrectEntryValue(nameAtom.Text);
							break;
					}
				}
				if (EntryTR2 is not null && EntryTR2.GetType().IsGenericType && EntryTR2.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
				{
					var lstEntryTR2 = (IList<FunctionElement>)EntryTR2;
					if (lstEntryTR2 is not null)
					{
						int n = lstEntryTR2.Count;
						for (int i = 0; i < n; i++)
						{
							var x = lstEntryTR2[i];
							if (x != null)
							{
								x.Validate(validation);
							}
						}
					}
				}
				else if (EntryTR2 is FunctionElement)
				{
					EntryTR2.Validate(validation);
				}

				validation.Start("HT");
				var EntryHT = this.EntryHT;
				if (EntryHT is not null)
				{
					// A halftone given as a name must be Default. A dictionary or stream halftone,
					// wrapped as HalftoneElement by the getter, is validated in full.
					if (EntryHT.Atom is NameAtom)
					{
						var nameAtom = (NameAtom)EntryHT.Atom;
						switch (nameAtom.Text)
						{
							case "Default":
								break;
							default:
								validation.ReportIncorrectEntryValue(nameAtom.Text);
								break;
						}
					}

					EntryHT.Validate(validation);
				}

				validation.Start("FL");
				var EntryFL = this.EntryFL;

				validation.Start("SM");
				var EntrySM = this.EntrySM;

				validation.Start("SA");
				var EntrySA = this.EntrySA;

				validation.Start("BM");
				var EntryBM = this.EntryBM;
				if (EntryBM != null)
				{
					int n = EntryBM.Count;
					try
					{
						mEntryBM!.ValidationContext = ValidationContext;
						for (int i = 0; i < n; i++)
						{
							var x = EntryBM[i];
							// Each name in the array is checked against the 17 listed blend modes.
							// Null items are skipped, and any other name, such as a misspelled
							// Multiple, is reported with its text.
							switch (x)
							{
								case "Normal":
								case "Compatible":
								case "Multiply":
								case "Screen":
								case "Overlay":
								case "Darken":
								case "Lighten":
								case "ColorDodge":
								case "ColorBurn":
								case "HardLight":
								case "SoftLight":
								case "Difference":
								case "Exclusion":
								case "Hue":
								case "Saturation":
								case "Color":
								case "Luminosity":
									break;
								case null:
									break;
								default:
									validation.ReportIncorrectEntryValue(x);
									break;
							}
						}
					}
					finally
					{
						mEntryBM!.ValidationContext = null;
					}
				}

				validation.Start("SMask");
				var EntrySMask = this.EntrySMask;
				// A name-form SMask is also passed to Validate here; no list of allowed names is
				// checked for it.
				if (EntrySMask is not null)
				{
					EntrySMask.Validate(validation);
				}

				validation.Start("CA");
				var EntryCA = this.EntryCA;

				validation.Start("ca");
				var Entry_ca = this.Entry_ca;

				validation.Start("AIS");
				var EntryAIS = this.EntryAIS;

				validation.Start("TK");
				var EntryTK = this.EntryTK;

				validation.Start("UseBlackPtComp");
				var EntryUseBlackPtComp = this.EntryUseBlackPtComp;
				// Accepts ON, OFF or Default; a missing entry is also fine.
				switch (EntryUseBlackPtComp)
				{
					case "ON":
						break;
					case "OFF":
						break;
					case "Default":
						break;
					case null:
						break;
					default:
						validation.ReportIncorrectEntryValue(EntryUseBlackPtComp);
						break;
				}

				validation.Start("HTO");
				var EntryHTO = this.EntryHTO;
				if (EntryHTO != null)
				{
					int n = EntryHTO.Count;
					// HTO must hold exactly two numbers. For example, [10 20 30] reports expected
					// 2, found 3, and the loop still reads all three items.
					if (n != 2)
					{
						validation.ReportIncorrectNumberOfEntries(2, n);
					}
					try
					{
						mEntryHTO!.ValidationContext = ValidationContext;
						for (int i = 0; i < n; i++)
						{
							var x = EntryHTO[i];
						}
					}
					finally
					{
						mEntryHTO!.ValidationContext = null;
					}
				}
			}
			catch (Exception exception)
			{
				// Any exception thrown while reading or validating an entry is reported against
				// this element instead of propagating to the caller.
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#region PDF Entries

		public string? EntryType
		{
			get { return GetName("Type")!; }
			set { SetName("Type", value); }
		}

		public double? EntryLW
		{
			get { return GetReal("LW"); }
			set { SetReal("LW", value); }
		}

		public int? EntryLC
		{
			get { return GetNum("LC"); }
			set { SetNum("LC", value); }
		}

		public int? EntryLJ
		{
			get { return GetNum("LJ"); }
			set { SetNum("LJ", value); }
		}

		public double? EntryML
		{
			get { return GetReal("ML"); }
			set { SetReal("ML", value); }
		}

		/// <summary>
		/// D is read as an array of auto-detected elements, so each item can be a nested array or a
		/// number.
		/// </summary>
		public ArrayElement<Element>? EntryD
		{
			get
			{
				// While the entry is absent the field stays null, so every later access reads the
				// dictionary again until a value appears.
				if (mEntryD == null)
				{
					mEntryD = GetArrayElement<Element>("D", false, false, false, ElementFactories.AutodetectFactory);
				}

				return mEntryD;
			}
			set { mEntryD = SetArrayElement<Element>("D", false, false, false, ElementFactories.AutodetectFactory, value); }
		}

		public string? EntryRI
		{
			get { return GetName("RI")!; }
			set { SetName("RI", value); }
		}

		public bool? EntryOP
		{
			get { return GetBool("OP"); }
			set { SetBool("OP", value); }
		}

		public bool? Entry_op
		{
			get { return GetBool("op"); }
			set { SetBool("op", value); }
		}

		public int? EntryOPM
		{
			get { return GetNum("OPM"); }
			set { SetNum("OPM", value); }
		}

		public ArrayElement<Element>? EntryFont
		{
			get
			{
				if (mEntryFont == null)
				{
					// Font differs from D only in the first flag passed to GetArrayElement.
					mEntryFont = GetArrayElement<Element>("Font", true, false, false, ElementFactories.AutodetectFactory);
				}

				return mEntryFont;
			}
			set { mEntryFont = SetArrayElement<Element>("Font", true, false, false, ElementFactories.AutodetectFactory, value); }
		}

		public FunctionElement? EntryBG
		{
			get
			{
				if (mEntryBG == null)
				{
					mEntryBG = GetElement<FunctionElement>("BG", false, ElementFactories.AutodetectFactory);
				}

				return mEntryBG;
			}
			set { mEntryBG = SetElement<FunctionElement>("BG", false, ElementFactories.AutodetectFactory, value); }
		}

		public Element? EntryBG2
		{
			get
			{
				if (mEntryBG2 == null)
				{
					// The raw entry is resolved through Host so that a reference is followed
					// before its type is tested. A name is wrapped as a plain Element around the
					// unresolved atom, and anything else is read as a function.
					var atom = DictAtom["BG2"];
					var obj = Host.Resolve(atom);
					if (obj != null)
					{
						if (obj is NameAtom)
						{
							mEntryBG2 = new Element(atom, Host);
						}

						else
						{
							mEntryBG2 = GetElement<FunctionElement>("BG2", false, ElementFactories.AutodetectFactory);
						}
					}
				}

				return mEntryBG2;
			}
			set
			{
				// Setter branches mirror the getter. A name-backed element is stored as a plain
				// Element, a FunctionElement keeps its type, and any other element is stored as
				// given.
				if (value is not null && value is { Atom: NameAtom })
				{
					mEntryBG2 = SetElement<Element>("BG2", false, ElementFactories.AutodetectFactory, value);
				}

				else if (value is FunctionElement)
				{
					mEntryBG2 = SetElement<FunctionElement>("BG2", false, ElementFactories.AutodetectFactory, value as FunctionElement);
				}

				else if (value is not null)
				{
					mEntryBG2 = SetElement<Element>("BG2", false, ElementFactories.AutodetectFactory, value);
				}

				else
				{
					// A null value goes to SetElement with no factory and no element, which
					// removes the entry; the field then holds whatever that call returns.
					mEntryBG2 = SetElement<Element>("BG2", false, null, null);
				}
			}
		}

		public FunctionElement? EntryUCR
		{
			get
			{
				if (mEntryUCR == null)
				{
					mEntryUCR = GetElement<FunctionElement>("UCR", false, ElementFactories.AutodetectFactory);
				}

				return mEntryUCR;
			}
			set { mEntryUCR = SetElement<FunctionElement>("UCR", false, ElementFactories.AutodetectFactory, value); }
		}

		public Element? EntryUCR2
		{
			get
			{
				if (mEntryUCR2 == null)
				{
					// Same name-or-function resolution as BG2, applied to UCR2.
					var atom = DictAtom["UCR2"];
					var obj = Host.Resolve(atom);
					if (obj != null)
					{
						if (obj is NameAtom)
						{
							mEntryUCR2 = new Element(atom, Host);
						}

						else
						{
							mEntryUCR2 = GetElement<FunctionElement>("UCR2", false, ElementFactories.AutodetectFactory);
						}
					}
				}

				return mEntryUCR2;
			}
			set
			{
				if (value is not null && value is { Atom: NameAtom })
				{
					mEntryUCR2 = SetElement<Element>("UCR2", false, ElementFactories.AutodetectFactory, value);
				}

				else if (value is FunctionElement)
				{
					mEntryUCR2 = SetElement<FunctionElement>("UCR2", false, ElementFactories.AutodetectFactory, value as FunctionElement);
				}

				else if (value is not null)
				{
					mEntryUCR2 = SetElement<Element>("UCR2", false, ElementFactories.AutodetectFactory, value);
				}

				else
				{
					mEntryUCR2 = SetElement<Element>("UCR2", false, null, null);
				}
			}
		}

		public Element? EntryTR
		{
			get
			{
				if (mEntryTR == null)
				{
					var atom = DictAtom["TR"];
					var obj = Host.Resolve(atom);
					if (obj != null)
					{
						// A name or an array is recognised here. Any other object type is read as
						// a single function.
						if (obj is NameAtom)
						{
							mEntryTR = new Element(atom, Host);
						}

						else if (obj is ArrayAtom)
						{
							// An array is read as FunctionElement items, which is what Validate
							// later expects when it casts to IList<FunctionElement>.
							mEntryTR = GetArrayElement<FunctionElement>("TR", false, true, false, ElementFactories.AutodetectFactory);
						}

						else
						{
							mEntryTR = GetElement<FunctionElement>("TR", false, ElementFactories.AutodetectFactory);
						}
					}
				}

				return mEntryTR;
			}
			set
			{
				if (value is not null && value is { Atom: NameAtom })
				{
					mEntryTR = SetElement<Element>("TR", false, ElementFactories.AutodetectFactory, value);
				}

				else if (value is ArrayElement<FunctionElement>)
				{
					mEntryTR = SetArrayElement<FunctionElement>("TR", false, true, false, ElementFactories.AutodetectFactory, value as ArrayElement<FunctionElement>);
				}

				else if (value is not null)
				{
					mEntryTR = SetElement<Element>("TR", false, ElementFactories.AutodetectFactory, value);
				}

				else
				{
					mEntryTR = SetElement<Element>("TR", false, null, null);
				}
			}
		}

		public Element? EntryTR2
		{
			get
			{
				if (mEntryTR2 == null)
				{
					var atom = DictAtom["TR2"];
					var obj = Host.Resolve(atom);
					if (obj != null)
					{
						if (obj is NameAtom)
						{
							mEntryTR2 = new Element(atom, Host);
						}

						else if (obj is ArrayAtom)
						{
							// Same three-way name, array or function dispatch as TR, applied to
							// TR2.
							mEntryTR2 = GetArrayElement<FunctionElement>("TR2", false, true, false, ElementFactories.AutodetectFactory);
						}

						else
						{
							mEntryTR2 = GetElement<FunctionElement>("TR2", false, ElementFactories.AutodetectFactory);
						}
					}
				}

				return mEntryTR2;
			}
			set
			{
				if (value is not null && value is { Atom: NameAtom })
				{
					mEntryTR2 = SetElement<Element>("TR2", false, ElementFactories.AutodetectFactory, value);
				}

				else if (value is ArrayElement<FunctionElement>)
				{
					mEntryTR2 = SetArrayElement<FunctionElement>("TR2", false, true, false, ElementFactories.AutodetectFactory, value as ArrayElement<FunctionElement>);
				}

				else if (value is not null)
				{
					mEntryTR2 = SetElement<Element>("TR2", false, ElementFactories.AutodetectFactory, value);
				}

				else
				{
					mEntryTR2 = SetElement<Element>("TR2", false, null, null);
				}
			}
		}

		public Element? EntryHT
		{
			get
			{
				if (mEntryHT == null)
				{
					var atom = DictAtom["HT"];
					var obj = Host.Resolve(atom);
					if (obj != null)
					{
						if (obj is NameAtom)
						{
							mEntryHT = new Element(atom, Host);
						}

						else
						{
							// Unlike the function-valued entries, a non-name HT is wrapped as a
							// HalftoneElement.
							mEntryHT = GetElement<HalftoneElement>("HT", false, ElementFactories.AutodetectFactory);
						}
					}
				}

				return mEntryHT;
			}
			set
			{
				if (value is not null && value is { Atom: NameAtom })
				{
					mEntryHT = SetElement<Element>("HT", false, ElementFactories.AutodetectFactory, value);
				}

				else if (value is HalftoneElement)
				{
					mEntryHT = SetElement<HalftoneElement>("HT", false, ElementFactories.AutodetectFactory, value as HalftoneElement);
				}

				else if (value is not null)
				{
					mEntryHT = SetElement<Element>("HT", false, ElementFactories.AutodetectFactory, value);
				}

				else
				{
					mEntryHT = SetElement<Element>("HT", false, null, null);
				}
			}
		}

		public double? EntryFL
		{
			get { return GetReal("FL"); }
			set { SetReal("FL", value); }
		}

		public double? EntrySM
		{
			get { return GetReal("SM"); }
			set { SetReal("SM", value); }
		}

		public bool? EntrySA
		{
			get { return GetBool("SA"); }
			set { SetBool("SA", value); }
		}

		public IList<string>? EntryBM
		{
			get
			{
				if (mEntryBM == null)
				{
					// BM is read as an array of names even when the dictionary stores a single
					// name; GetEntryVersion is what tells these two forms apart.
					mEntryBM = GetAtomicArrayElement<string>("BM", true, AtomicTypes.Names);
				}

				return mEntryBM;
			}
			// The current cached wrapper is passed in with the new list, and the result becomes
			// the new cache.
			set { mEntryBM = SetAtomicArrayElement<string>("BM", AtomicTypes.Names, mEntryBM, value); }
		}

		public Element? EntrySMask
		{
			get
			{
				if (mEntrySMask == null)
				{
					var atom = DictAtom["SMask"];
					var obj = Host.Resolve(atom);
					if (obj != null)
					{
						if (obj is NameAtom)
						{
							mEntrySMask = new Element(atom, Host);
						}

						else
						{
							// SMask is read as a SoftMaskElement with no factory, whereas the
							// other object-valued entries use the auto-detect factory.
							mEntrySMask = GetElement<SoftMaskElement>("SMask", false, null);
						}
					}
				}

				return mEntrySMask;
			}
			set
			{
				if (value is not null && value is { Atom: NameAtom })
				{
					mEntrySMask = SetElement<Element>("SMask", false, ElementFactories.AutodetectFactory, value);
				}

				else if (value is SoftMaskElement)
				{
					// The soft mask branch also stores with no factory, matching how the getter
					// reads it.
					mEntrySMask = SetElement<SoftMaskElement>("SMask", false, null, value as SoftMaskElement);
				}

				else if (value is not null)
				{
					mEntrySMask = SetElement<Element>("SMask", false, ElementFactories.AutodetectFactory, value);
				}

				else
				{
					mEntrySMask = SetElement<Element>("SMask", false, null, null);
				}
			}
		}

		public double? EntryCA
		{
			get { return GetReal("CA"); }
			set { SetReal("CA", value); }
		}

		public double? Entry_ca
		{
			get { return GetReal("ca"); }
			set { SetReal("ca", value); }
		}

		public bool? EntryAIS
		{
			get { return GetBool("AIS"); }
			set { SetBool("AIS", value); }
		}

		public bool? EntryTK
		{
			get { return GetBool("TK"); }
			set { SetBool("TK", value); }
		}

		public string? EntryUseBlackPtComp
		{
			get { return GetName("UseBlackPtComp")!; }
			set { SetName("UseBlackPtComp", value); }
		}

		public IList<double>? EntryHTO
		{
			get
			{
				if (mEntryHTO == null)
				{
					// HTO is read as an array of numbers; Validate is what enforces its two-item
					// length.
					mEntryHTO = GetAtomicArrayElement<double>("HTO", false, AtomicTypes.Numbers);
				}

				return mEntryHTO;
			}
			set { mEntryHTO = SetAtomicArrayElement<double>("HTO", AtomicTypes.Numbers, mEntryHTO, value); }
		}

		#endregion

		/// <summary>
		/// Drops every cached wrapper after the base cache is cleared, so the next getter call
		/// rebuilds its wrapper from the current dictionary contents. Without this, a cached
		/// wrapper would keep returning its earlier value after the dictionary changed underneath
		/// it.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryD = null;
			mEntryFont = null;
			mEntryBG = null;
			mEntryBG2 = null;
			mEntryUCR = null;
			mEntryUCR2 = null;
			mEntryTR = null;
			mEntryTR2 = null;
			mEntryHT = null;
			mEntryBM = null;
			mEntrySMask = null;
			mEntryHTO = null;
		}
	}
}
