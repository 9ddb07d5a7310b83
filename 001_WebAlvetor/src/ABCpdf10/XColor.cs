/*
 * Wraps a native color handle as a managed color that can be built from PDF content-stream color
 * operators, arrays of numbers or gray, RGB, CMYK and raw component values, and that can write
 * itself back into a content stream. Every getter and setter goes through the native handle, with
 * GC.KeepAlive calls so the finalizer cannot delete the handle while a native call is still
 * running. XColorComponents keeps a managed list of the native components: it writes its own edits
 * through to the native color and is rebuilt whenever a setter calls OnChanged(true). OnChanged
 * also calls one optional handler that an observer installs with SetOnChangeHandler. The handler
 * is cleared during that call, so changes made inside it do not call it again.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using WebAlvetor.ABCpdf10.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14;

namespace WebAlvetor.ABCpdf10
{
	/// <summary>
	/// XColor Class.
	/// </summary>
	[Category("Component"), Description("XColor Class.")]
	public class XColor : IDisposable, IEquatable<XColor>, IComparable<XColor>
	{
		#region NATIVE
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal NColor mColor;
		#endregion
		#region CONSTRUCTORS

		/// <summary>
		/// Wraps an existing native color. A non-null owner means Dispose leaves the handle alive,
		/// because the owner still uses it.
		/// </summary>
		internal XColor(NColor color, object inOwner)
		{
			mColor = color;
			mOwner = inOwner;
			mComponents = new XColorComponents(this);
		}

		/// <summary>
		/// XColor constructor.
		/// </summary>
		[Category("Settings"), Description("XColor constructor.")]
		public XColor()
		{
			mColor = NColor.New();
			// A null handle from NColor.New means native allocation failed, so the constructor
			// throws rather than build an unusable color.
			if (mColor.IsNull) { throw PDFException.Create("MemAllocLocFail"); }
			mOwner = null;
			mComponents = new XColorComponents(this);
		}
		#endregion

		#region SETUP

		//////////////////////////////////////////////////////////////////
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private static System.Random mRandom = new System.Random();

		/// <summary>
		/// Finds the last color operator in the content stream, returns null when there is none,
		/// and builds the color from the operands in front of that operator.
		/// </summary>
		internal static XColor FromContentStream(ArrayAtom array)
		{
			int index = GetLastColorOperator(array);
			if (index < 0) { return null; }
			OpAtom op = array[index] as OpAtom;
			if (op == null) { throw PDFException.Create("OpWithNoDelimiters"); }
			Atom[] parameters = OpAtom.GetParameters(array, index);
			if (parameters == null) { throw PDFException.Create("NonNumColorAtom"); }
			return FromOperator(parameters, op.Text);
		}
		[Category("Settings"), Description("Create an XColor from an array of NumAtoms containing PDF color values.")]
		public static XColor FromOperator(Atom[] arguments, string op)
		{
			XColor color;
			int c = arguments.Length;
			color = new XColor();
			switch (op)
			{
				case "g":
				case "G":
					{
						if (c != 1) { throw PDFException.Create("GrayOperatorParams"); }
						color.ColorSpace = ColorOperatorType.DeviceGray;
						break;
					}
				case "rg":
				case "RG":
					{
						if (c != 3) { throw PDFException.Create("RGBOperatorParams"); }
						color.ColorSpace = ColorOperatorType.DeviceRGB;
						break;
					}
				case "k":
				case "K":
					{
						if (c != 4) { throw PDFException.Create("CMYKOperatorParams"); }
						color.ColorSpace = ColorOperatorType.DeviceCMYK;
						break;
					}
				case "scn":
				case "SCN":
					{
						// A trailing name operand, such as a pattern name, is stored as Name and
						// is not counted, so the numeric loop below reads only the operands before
						// it.
						if (arguments.Length >0)
						{
							NameAtom name = arguments[arguments.Length - 1] as NameAtom;
							if (name != null)
							{
								color.Name = name.Text;
								c--;
							}
						}
						color.ColorSpace = ColorOperatorType.ColorSpace;
						// Resize sets the native component count and then rebuilds the list, so
						// the indexed writes below have slots to fill. For the Device spaces, the
						// number of slots comes from the native color after ColorSpace is set.
						color.mComponents.Resize(c);
						break;
					}
				case "sc":
				case "SC":
					{
						color.ColorSpace = ColorOperatorType.ColorSpace;
						color.mComponents.Resize(c);
						break;
					}
				default: { color.Dispose(); throw PDFException.Create("BadColorOperator", op); }
			}
			// Each operand must be numeric. The partly built color is disposed before the
			// exception so its native handle is released.
			for (int i = 0; i < c; i++)
			{
				if (!(arguments[i] is NumAtom)) { color.Dispose(); throw PDFException.Create("NonNumValueInColorOperator"); }
				color.Components[i] = ((NumAtom)arguments[i]).Real;
			}
			return color;
		}

		[Category("Settings"), Description("Create an XColor from an array of NumAtoms containing PDF color values.")]
		public static XColor FromArrayAtom(ArrayAtom array)
		{
			// Only 1, 3 or 4 values are accepted, and the count itself is cast to
			// ColorOperatorType as the color space.
			int c = array.Count;
			switch (c)
			{
				case 1:
				case 3:
				case 4:
					break;
				default: throw PDFException.Create("InvalidValuesInColorAtom");
			}
			XColor color = new XColor();
			color.ColorSpace = (ColorOperatorType)c;
			for (int i = 0; i < c; i++)
			{
				if (!(array[i] is NumAtom)) { color.Dispose(); throw PDFException.Create("NonNumValueInColorOperator"); }
				color.Components[i] = ((NumAtom)array[i]).Real;
			}
			return color;
		}

		[Category("Settings"), Description("Create an XColor from a grayscale value.")]
		public static XColor FromGray(int gray)
		{
			XColor color = new XColor();
			color.SetGray(gray);
			return color;
		}

		[Category("Settings"), Description("Create an XColor from a set of RGB component values.")]
		public static XColor FromRgb(int red, int green, int blue)
		{
			XColor color = new XColor();
			color.SetRgb(red, green, blue);
			return color;
		}

		[Category("Settings"), Description("Create an XColor from a set of CMYK component values.")]
		public static XColor FromCmyk(int cyan, int magenta, int yellow, int black)
		{
			XColor color = new XColor();
			color.SetCmyk(cyan, magenta, yellow, black);
			return color;
		}

		[Category("Settings"), Description("Create an XColor from a set of ColorSpace PDF components.")]
		public static XColor FromComponents(double value1)
		{
			XColor color = new XColor();
			color.SetComponents(value1);
			return color;
		}

		[Category("Settings"), Description("Create an XColor from a set of ColorSpace PDF components.")]
		public static XColor FromComponents(double value1, double value2)
		{
			XColor color = new XColor();
			color.SetComponents(value1, value2);
			return color;
		}

		[Category("Settings"), Description("Create an XColor from a set of ColorSpace PDF components.")]
		public static XColor FromComponents(double value1, double value2, double value3)
		{
			XColor color = new XColor();
			color.SetComponents(value1, value2, value3);
			return color;
		}

		[Category("Settings"), Description("Create an XColor from a set of ColorSpace PDF components.")]
		public static XColor FromComponents(double value1, double value2, double value3, double value4)
		{
			XColor color = new XColor();
			color.SetComponents(value1, value2, value3, value4);
			return color;
		}

		/// <summary>
		/// Returns the array index of the last match found by OpAtom.Find for the listed operator
		/// names, or -1 when there are none. The index points at the operator itself, not at its
		/// operands.
		/// </summary>
		internal static int GetLastColorOperator(ArrayAtom array)
		{
			IList<Tuple<string, int>> ops = OpAtom.Find(array, new string[] { "g", "rg", "k", "sc", "scn" });
			if (ops.Count == 0) { return -1; }
			return ops[ops.Count - 1].Item2;
		}
		#endregion

		#region BASIC

		[Category("Settings"), Description("Creates a deep copy of the current XColor.")]
		public XColor Clone() { return new XColor(XUtils.KeepAlive(this, mColor.Clone()), null); }
		[Category("Settings"), Description("XColor destructor.")]
		~XColor() { Dispose(false); }
		[Category("Settings"), Description("Dispose of the XColor.")]
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		[Category("Settings"), Description("Dispose of the XColor.")]
		protected virtual void Dispose(bool disposing)
		{
			SetOnChangeHandler(null, null);
			if (!mColor.IsNull)
			{
				if (mOwner == null) { mColor.Delete(); }
				mColor = new NColor();
			}
			mOwner = null;
			// Keeps the object reachable until the native deletion above has finished.
			GC.KeepAlive(this);
		}
		[Category("Settings"), Description("A string representation of the color.")]
		public override string ToString() { return String; }
		[Category("Settings"), Description("An ArrayAtom representation of the components of the color.")]
		public ArrayAtom ToArrayAtom()
		{
			ArrayAtom array = new ArrayAtom();
			for (int n = Components.Count, i = 0; i < n; i++)
			{
				array.Add(new NumAtom(Components[i]));
			}
			return array;
		}
		internal void InsertSetColorOperator(ArrayAtom array, int index, bool stroke)
		{
			string op;
			switch (ColorSpace)
			{
				case ColorOperatorType.DeviceGray:
					{
						// Device spaces insist on the exact operand count of their operator, so a
						// color with an extra component, for example one holding alpha, cannot be
						// written with these operators.
						if (Components.Count != 1) { throw new ArgumentException("NoAlphaGrayop"); }
						op = stroke ? "G" : "g";
						break;
					}
				case ColorOperatorType.DeviceRGB:
					{
						if (Components.Count != 3) { throw new ArgumentException("NoAlphaRgbop"); }
						op = stroke ? "RG" : "rg";
						break;
					}
				case ColorOperatorType.DeviceCMYK:
					{
						if (Components.Count != 4) { throw new ArgumentException("NoAlphaCmykop"); }
						op = stroke ? "K" : "k";
						break;
					}
				case ColorOperatorType.ColorSpace:
					{
						op = stroke ? "SCN" : "scn";
						break;
					}
				default: { throw new ArgumentException("UnknownColorSpace"); }
			}
			for (int i = 0; i < Components.Count; i++)
			{
				array.Insert(index++, new NumAtom(Components[i]));
			}
			// In a ColorSpace color, the name is written after the components only when one is set.
			if (ColorSpace == ColorOperatorType.ColorSpace && Name != null) { array.Insert(index++, new NameAtom(Name)); }
			array.Insert(index, new OpAtom(op));
		}

		#endregion

		#region COMMON COLOR PROPERTIES

		[Category("Settings"), Description("A string representation of the color.")]
		public virtual string String
		{
			get { return XUtils.KeepAlive(this, mColor.String); }
			set
			{
				// Setting the string can change the color space and components, so OnChanged(true)
				// rebuilds the managed component list.
				mColor.String = value;
				GC.KeepAlive(this);
				OnChanged(true);
			}
		}

		#endregion

		#region RGB COLOR PROPERTIES

		[Category("RGB Settings"), Description("The red intensity of the color (0 to 255).")]
		public virtual int Red
		{
			get { return XUtils.KeepAlive(this, mColor.Red); }
			set
			{
				// Like the other channel setters, this writes the native value, keeps the object
				// alive past that call, and then rebuilds the component list and notifies the
				// observer.
				mColor.Red = (value); 
				GC.KeepAlive(this);
				OnChanged(true);
			}
		}

		[Category("RGB Settings"), Description("The green intensity of the color (0 to 255).")]
		public virtual int Green
		{
			get { return XUtils.KeepAlive(this, mColor.Green); }
			set
			{
				mColor.Green = (value); 
				GC.KeepAlive(this);
				OnChanged(true);
			}
		}

		[Category("RGB Settings"), Description("The blue intensity of the color (0 to 255).")]
		public virtual int Blue
		{
			get { return XUtils.KeepAlive(this, mColor.Blue); }
			set
			{
				mColor.Blue = (value); 
				GC.KeepAlive(this);
				OnChanged(true);
			}
		}

		#endregion

		#region GRAY COLOR PROPERTIES

		[Category("Grayscale Settings"), Description("The gray intensity of the color (0 to 255).")]
		public virtual int Gray
		{
			get { return XUtils.KeepAlive(this, mColor.Gray); }
			set
			{
				mColor.Gray = (value); 
				GC.KeepAlive(this);
				OnChanged(true);
			}
		}

		#endregion


		#region CMYK COLOR PROPERTIES

		[Category("CMYK Settings"), Description("The cyan intensity of the color (0 to 100).")]
		public virtual int Cyan
		{
			get { return XUtils.KeepAlive(this, mColor.Cyan); }
			set
			{
				mColor.Cyan = (value); 
				GC.KeepAlive(this);
				OnChanged(true);
			}
		}

		[Category("CMYK Settings"), Description("The magenta intensity of the color (0 to 100).")]
		public virtual int Magenta
		{
			get { return XUtils.KeepAlive(this, mColor.Magenta); }
			set
			{
				mColor.Magenta = (value); 
				GC.KeepAlive(this);
				OnChanged(true);
			}
		}

		[Category("CMYK Settings"), Description("The yellow intensity of the color (0 to 100).")]
		public virtual int Yellow
		{
			get { return XUtils.KeepAlive(this, mColor.Yellow); }
			set
			{
				mColor.Yellow = (value); 
				GC.KeepAlive(this);
				OnChanged(true);
			}
		}

		[Category("CMYK Settings"), Description("The black intensity of the color (0 to 100).")]
		public virtual int Black
		{
			get { return XUtils.KeepAlive(this, mColor.Black); }
			set
			{
				mColor.Black = (value); 
				GC.KeepAlive(this);
				OnChanged(true);
			}
		}

		#endregion

		#region COMMON COLOR PROPERTIES

		[Category("Settings"), Description("The alpha opacity of the color (0 to 255).")]
		public virtual int Alpha
		{
			get { return XUtils.KeepAlive(this, mColor.Alpha); }
			set
			{
				mColor.Alpha = (value); 
				GC.KeepAlive(this);
				OnChanged(true);
			}
		}

		#endregion

		#region INDEXED PROPERTIES

		[Category("Settings"), Description("The components of the color in native PDF format.")]
		public virtual IList<double> Components
		{
			// Edits made through this list are written through to the native color by
			// XColorComponents.
			get { return mComponents; }
		}
		private static int ByteValue(int a)
		{
			return (a);
		}
		/// <summary>
		/// Returns its argument unchanged.
		/// </summary>
		private static int PercentValue(int a)
		{
			return (a);
		}
		/// <summary>
		/// Reads the count straight from the native color, not from the managed list.
		/// </summary>
		internal int GetComponentCount() { return (XUtils.KeepAlive(this, mColor.ComponentCount)); }
		internal void SetComponentCount(int value)
		{
			// Notifies without rebuilding, because the caller is the component list itself, which
			// already holds the values or calls Refresh straight afterwards.
			mColor.ComponentCount = (value);
			GC.KeepAlive(this);
			OnChanged(false);
		}
		internal double GetComponent(int index)
		{
			// Index is checked against the native count, so reading past it throws and never
			// reaches native code.
			if (index < 0 || index >= GetComponentCount()) { throw new ArgumentOutOfRangeException("BadFieldParameter"); }
			return XUtils.KeepAlive(this, mColor.GetComponent(index));
		}
		internal void SetComponent(int index, double value)
		{
			if (index < 0 || index >= GetComponentCount()) { throw new ArgumentOutOfRangeException("BadFieldParameter"); }
			// Raises no change notification here. The component list sends one after it has
			// finished writing.
			mColor.SetComponent(index, value);
			GC.KeepAlive(this);
		}
		#endregion

		#region HELPERS

		internal void OnChanged(bool refreshComponents)
		{
			if (refreshComponents) { mComponents.Refresh(); }
			if (mHandler != null)
			{
				OnChangedHandler changeHandler = mHandler;
				try
				{
					// The handler is taken out before the call, so if it changes this color the
					// nested OnChanged does not call it again.
					mHandler = null;
					changeHandler(this, mObserver);
				}
				finally
				{
					// The original handler is put back only when the slot is still empty, so a
					// handler installed during the call is kept.
					if (mHandler == null) { mHandler = changeHandler; }
				}
			}
		}
		#endregion

		#region PROPERTIES

		[Category("Settings"), Description("The native color space for the set color operator.")]
		public virtual ColorOperatorType ColorSpace
		{
			get { return (ColorOperatorType)XUtils.KeepAlive(this, mColor.ColorSpace); }
			set
			{
				mColor.ColorSpace = (int)(value);
				GC.KeepAlive(this);
				OnChanged(true);
			}
		}

		[Category("Settings"), Description("Any name that may be associated with this color. Most commonly this is used for pattern names.")]
		public string Name
		{
			get { return XUtils.KeepAlive(this, mColor.Name); }
			set
			{
				mColor.Name = value;
				GC.KeepAlive(this);
				OnChanged(true);
			}
		}

		[Category("Settings"), Description("The color as a System.Drawing.Color.")]
		public virtual Color Color
		{
			// Built from the native Alpha, Red, Green and Blue values, whatever the current color
			// space is.
			get { return Color.FromArgb(Alpha, Red, Green, Blue); }
			set
			{
				// Each of the four channel setters notifies on its own, so one assignment calls
				// the observer five times in all, counting the final OnChanged.
				Red = value.R;
				Green = value.G;
				Blue = value.B;
				Alpha = value.A;
				OnChanged(true);
			}
		}

		#endregion

		#region METHODS

		[Category("Settings"), Description("Set the color.")]
		public virtual void SetColor(XColor color)
		{
			// Copies all native state, including color space, components and name, from the other
			// color into this handle, and keeps both objects alive until the copy is done.
			NColor.CopyColor(mColor, color.mColor);
			GC.KeepAlive(this);
			GC.KeepAlive(color);
			OnChanged(true);
		}

		[Category("Settings"), Description("Set the color to a grayscale value.")]
		public virtual void SetGray(int gray) { SetGray(gray, 255); }

		[Category("Settings"), Description("Set the color to a transparent grayscale value.")]
		public virtual void SetGray(int gray, int alpha)
		{
			// Writes the native fields directly, so the observer is notified only once at the end,
			// not once per channel.
			mColor.ColorSpace = (int)ColorOperatorType.DeviceGray;
			mColor.Gray = (gray);
			mColor.Alpha = (alpha);
			GC.KeepAlive(this);
			OnChanged(true);
		}

		[Category("Settings"), Description("Set the color to an RGB value.")]
		public virtual void SetRgb(int red, int green, int blue) { SetRgb(red, green, blue, 255); }

		[Category("Settings"), Description("Set the color to a transparent RGB value.")]
		public virtual void SetRgb(int red, int green, int blue, int alpha)
		{
			mColor.ColorSpace = (int)ColorOperatorType.DeviceRGB;
			mColor.Red = (red);
			mColor.Green = (green);
			mColor.Blue = (blue);
			mColor.Alpha = (alpha);
			GC.KeepAlive(this);
			OnChanged(true);
		}

		[Category("Settings"), Description("Set the color to a CMYK value.")]
		public virtual void SetCmyk(int cyan, int magenta, int yellow, int black) { SetCmyk(cyan, magenta, yellow, black, 255); }

		[Category("Settings"), Description("Set the color to a CMYK value.")]
		public virtual void SetCmyk(int cyan, int magenta, int yellow, int black, int alpha)
		{
			mColor.ColorSpace = (int)ColorOperatorType.DeviceCMYK;
			mColor.Cyan = (cyan);
			mColor.Magenta = (magenta);
			mColor.Yellow = (yellow);
			mColor.Black = (black);
			mColor.Alpha = (alpha);
			GC.KeepAlive(this);
			OnChanged(true);
		}
		[Category("Settings"), Description("Set the color to a set of ColorSpace PDF components.")]
		public virtual void SetComponents(double value1)
		{
			// All SetComponents overloads set the raw color space value 4096 before fixing the
			// component count and writing each value.
			mColor.ColorSpace = 4096;
			mColor.ComponentCount = (1);
			mColor.SetComponent(0, value1);
			GC.KeepAlive(this);
			OnChanged(true);
		}
		[Category("Settings"), Description("Set the color to a set of ColorSpace PDF components.")]
		public virtual void SetComponents(double value1, double value2)
		{
			mColor.ColorSpace = 4096;
			mColor.ComponentCount = (2);
			mColor.SetComponent(0, value1);
			mColor.SetComponent(1, value2);
			GC.KeepAlive(this);
			OnChanged(true);
		}
		[Category("Settings"), Description("Set the color to a set of ColorSpace PDF components.")]
		public virtual void SetComponents(double value1, double value2, double value3)
		{
			mColor.ColorSpace = 4096;
			mColor.ComponentCount = (3);
			mColor.SetComponent(0, value1);
			mColor.SetComponent(1, value2);
			mColor.SetComponent(2, value3);
			GC.KeepAlive(this);
			OnChanged(true);
		}
		[Category("Settings"), Description("Set the color to a set of ColorSpace PDF components.")]
		public virtual void SetComponents(double value1, double value2, double value3, double value4)
		{
			mColor.ColorSpace = 4096;
			mColor.ComponentCount = (4);
			mColor.SetComponent(0, value1);
			mColor.SetComponent(1, value2);
			mColor.SetComponent(2, value3);
			mColor.SetComponent(3, value4);
			GC.KeepAlive(this);
			OnChanged(true);
		}
		[Category("Settings"), Description("Set the color to a random opaque value in the current color space.")]
		public virtual void SetRandom()
		{
			// Alpha is forced to 255 whatever the color space, so the result is always opaque.
			mColor.Alpha = 255;
			switch (ColorSpace)
			{
				case ColorOperatorType.DeviceGray:
					{
						mColor.Gray = (mRandom.Next(256));
						break;
					}
				case ColorOperatorType.DeviceRGB:
					{
						mColor.Red = (mRandom.Next(256));
						mColor.Green = (mRandom.Next(256));
						mColor.Blue = (mRandom.Next(256));
						break;
					}
				case ColorOperatorType.DeviceCMYK:
					{
						// Next(101) returns 0 to 100 inclusive, matching the CMYK channel range.
						// PercentValue passes the value through unchanged.
						mColor.Cyan = (PercentValue(mRandom.Next(101)));
						mColor.Magenta = (PercentValue(mRandom.Next(101)));
						mColor.Yellow = (PercentValue(mRandom.Next(101)));
						mColor.Black = (PercentValue(mRandom.Next(101)));
						break;
					}
				default:
					{
						// Uses the managed list count, so this relies on the list matching the
						// native count. Each value is k/255 for k from 0 to 255, for example 128
						// gives about 0.502, so components lie between 0 and 1.
						for (int i = 0; i < Components.Count; i++) { mColor.SetComponent(i, mRandom.Next(256) / 255.0); }
						break;
					}
			}
			GC.KeepAlive(this);
			OnChanged(true);
		}

		#endregion

		#region COMPARISON METHODS / OPERATORS

		[Category("Settings"), Description("Test whether the two colors are the same.")]
		public bool Equals(XColor other)
		{
			// Compares native values, not references. A null other is never equal.
			bool same = other != null && mColor.ValueEquals(other.mColor);
			GC.KeepAlive(this);
			GC.KeepAlive(other);
			return same;
		}
		[Category("Settings"), Description("Test whether the two colors are the same.")]
		public override bool Equals(object obj) { return Equals(obj as XColor); }
		[Category("Settings"), Description("A hash code for the XColor.")]
		public override int GetHashCode() { return XUtils.KeepAlive(this, mColor.GetValueHash()); }
		public int CompareTo(XColor other)
		{
			// A null other gives 1, so a non-null color sorts after null.
			int result = other == null ? 1 : mColor.Compare(other.mColor);
			GC.KeepAlive(this);
			GC.KeepAlive(other);
			return result;
		}
		#endregion

		#region INTERNAL MEMBERS

		/// <summary>
		/// Receives the changed color and the observer object that was registered with it.
		/// </summary>
		internal delegate void OnChangedHandler(XColor color, object observer);
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private object mOwner;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		OnChangedHandler mHandler;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		object mObserver;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		XColorComponents mComponents;
		internal void SetOnChangeHandler(OnChangedHandler changeHandler, object observer)
		{
			mHandler = changeHandler;
			mObserver = observer;
		}

		#endregion

	}

	#region XColorComponents

	/// <summary>
	/// A collection of XColorComponents.
	/// </summary>
	internal sealed class XColorComponents : Collection<double>
	{
		/// <summary>
		/// While this is null, edits to the list are not written back to the native color. Refresh
		/// and SendPropertyChanged set it to null for that reason.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private XColor mOwner;
		public XColorComponents(XColor color)
		{
			mOwner = color;
			// Fills the list from the native color straight away, so it matches the native state
			// from construction on.
			Refresh();
		}
		/// <summary>
		/// Inserting moves every later element, so after the native count is set, every position
		/// from index to the end is rewritten. For example, inserting x at 1 into [a, b, c] gives
		/// [a, x, b, c], native count 4, and native slots 1 to 3 rewritten.
		/// </summary>
		protected override void InsertItem(int index, double value) // modify the native collection if required
		{
			base.InsertItem(index, value);
			if (mOwner != null)
			{
				mOwner.SetComponentCount(Count);
				for (int i = index; i < Count; i++) { mOwner.SetComponent(i, this[i]); }
				SendPropertyChanged();
			}
		}
		protected override void SetItem(int index, double value) // modify the native collection if required
		{
			// Only the one native slot changes here, and the count stays the same.
			base.SetItem(index, value);
			if (mOwner != null)
			{
				mOwner.SetComponent(index, value);
				SendPropertyChanged();
			}
		}
		protected override void RemoveItem(int index) // modify the native collection if required
		{
			// Elements after the removed one move down by one, so native slots from index on are
			// rewritten after the count shrinks.
			base.RemoveItem(index);
			if (mOwner != null)
			{
				mOwner.SetComponentCount(Count);
				for (int i = index; i < Count; i++) { mOwner.SetComponent(i, this[i]); }
				SendPropertyChanged();
			}
		}
		protected override void ClearItems() // modify the native collection if required
		{
			base.ClearItems();
			if (mOwner != null)
			{
				// Sets the native count to zero, clearing the native components to match the empty
				// list.
				mOwner.SetComponentCount(0);
				SendPropertyChanged();
			}
		}
		void SendPropertyChanged() // send notification of change to owner
		{
			if (mOwner != null)
			{
				// The link to the owner is cut while the owner notifies, so if the observer edits
				// this list the edits are not written back and do not notify again.
				XColor owner = mOwner;
				try
				{
					mOwner = null;
					owner.OnChanged(false);
				}
				finally
				{
					mOwner = owner;
				}
			}
		}
		public void Refresh() // refresh all the components
		{
			XColor owner = mOwner;
			try
			{
				// With the owner link cut, the Clear and Add calls below only rebuild the managed
				// copy and do not write back to the native color they are reading.
				mOwner = null;
				Clear();
				for (int n = owner.GetComponentCount(), i = 0; i < n; i++)
				{
					Add(owner.GetComponent(i));
				}
			}
			finally
			{
				mOwner = owner;
			}
		}
		public void Resize(int count)
		{
			// The new native count comes first. Refresh then reads whatever values the native
			// color holds for every slot, including any new ones.
			mOwner.SetComponentCount(count);
			Refresh();
		}
	}

	#endregion
}
