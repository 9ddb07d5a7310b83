using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12
{
	/// <summary>
	/// An XColor that can be used conveniently with Doc.
	/// </summary>
	[Category("Component"), Description("XColor Class.")]
	public class XColor : IDisposable, IEquatable<XColor>, IComparable<XColor>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal NColor mColor;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private object mOwner;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private OnChangedHandler mOnChanged;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private object mOnChangedObserver;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XColorComponents mComponents;
		
		internal XColor(NColor color, object inOwner)
		{
			mColor = color;
			mOwner = inOwner;
			mComponents = new XColorComponents(this);
		}

		/// <summary>
		/// Construct an XColor.
		/// </summary>
		[Category("Settings"), Description("XColor constructor.")]
		public XColor()
		{
			mColor = NColor.New();
			if (mColor.IsNull)
				throw PDFException.Create(am.bkj(1512980865));
			mOwner = null;
			mComponents = new XColorComponents(this);
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static System.Random mRandom = new System.Random();

		// convenience functions	
		internal static XColor FromContentStream(ArrayAtom array)
		{	
			// find the last colour operator
			int n = GetLastColorOperator(array);
			if (n < 0)
				return null;

			// get the operator
			OpAtom o = array[n] as OpAtom;
			if (o == null)
				throw PDFException.Create(am.bkj(1512980858));
			
			// get the parameters
			Atom[] parameters = OpAtom.GetParameters(array, n);
			if (parameters == null)
				throw PDFException.Create(am.bkj(1512980820));

			// and return color
			return XColor.FromOperator(parameters, o.Text);
		}

		/// <summary>
		/// Create an XColor from an array of NumAtoms containing PDF color values.
		/// </summary>
		[Category("Settings"), Description("Create an XColor from an array of NumAtoms containing PDF color values.")]
		public static XColor FromOperator(Atom[] arguments, string op)
		{
			XColor color;
			int count = arguments.Length;
			
			// create the color
			color = new XColor();

			if (op == "G" || op == "g")
			{
				if (count != 1)
					throw PDFException.Create(am.bkj(1512980743));
				color.ColorSpace = ColorOperatorType.DeviceGray;
			}
			else if (op == am.bkj(1512966476) || op == am.bkj(1512966519))
			{
				if (count != 3)
					throw PDFException.Create(am.bkj(1512982222));
				color.ColorSpace = ColorOperatorType.DeviceRGB;
			}
			else if (op == "K" || op == "k")
			{
				if (count != 4)
					throw PDFException.Create(am.bkj(1512982199));
				color.ColorSpace = ColorOperatorType.DeviceCMYK;
			}
			else if (op == am.bkj(1512967911) || op == am.bkj(1512967913) || op == am.bkj(1512966608) || op == am.bkj(1512966457))
			{
				// For the named-space operators, a trailing name operand, such as a pattern name,
				// is stored as Name and excluded from the numeric component count.
				if (arguments.Length != 0 && (op == am.bkj(1512967911) || op == am.bkj(1512967913)))
					if (arguments[arguments.Length - 1] is NameAtom na)
					{
						color.Name = na.Text;
						--count;
					}
				color.ColorSpace = ColorOperatorType.ColorSpace;
				// Custom color spaces have no fixed arity, so the component list is sized to the
				// number of numeric operands before it is filled.
				color.mComponents.Resize(count);
			}
			else
			{
				color.Dispose();
				throw PDFException.Create(am.bkj(1512982141));
			}
			
			// Every counted operand must be numeric. On failure the partly built color is disposed
			// before the exception is thrown, so its native color is not leaked.
			for (int pos = 0; pos < count; ++pos)
			{	
				if (arguments[pos] is not NumAtom na)
				{	
					color.Dispose();
					throw PDFException.Create(am.bkj(1512982096));
				}
				color.Components[pos] = na.Real;
			}
			
			// return the color
			return color;
		}

		/// <summary>
		/// Create an XColor from an array of NumAtoms containing PDF color values.
		/// </summary>
		[Category("Settings"), Description("Create an XColor from an array of NumAtoms containing PDF color values.")]
		public static XColor FromArrayAtom(ArrayAtom array)
		{	
			// A bare array carries no operator, so the color space is inferred from its length: 1,
			// 3 or 4 components, as in gray, RGB or CMYK. The count is cast straight to
			// ColorOperatorType, which relies on those enum values equalling the component counts.
			int count = array.Count;
			if (count != 1 && count != 3 && count != 4)
				throw PDFException.Create(am.bkj(1512982017));
			
			// create the color
			XColor color = new XColor();
			color.ColorSpace = (ColorOperatorType) count;
			
			for (int i = 0; i < count; ++i)
			{
				if (array[i] is not NumAtom na)
				{
					// clean up
					color.Dispose();
					throw PDFException.Create(am.bkj(1512982096));
				}
				color.Components[i] = na.Real;
			}
			
			// return the color
			return color;
		}

		/// <summary>
		/// Create an XColor from a grayscale value.
		/// </summary>
		[Category("Settings"), Description("Create an XColor from a grayscale value.")]
		public static XColor FromGray(int gray)
		{	XColor color = new XColor();
			color.SetGray(gray);
			return color;
		}

		/// <summary>
		/// Create an XColor from a grayscale value.
		/// </summary>
		[Category("Settings"), Description("Create an XColor from a grayscale value.")]
		public static XColor FromGray(double gray)
		{	XColor color = new XColor();
			color.SetGray(gray);
			return color;
		}

		/// <summary>
		/// Create an XColor from a set of RGB component values.
		/// </summary>
		[Category("Settings"), Description("Create an XColor from a set of RGB component values.")]
		public static XColor FromRgb(int red, int green, int blue)
		{	XColor color = new XColor();
			color.SetRgb(red, green, blue);
			return color;
		}

		/// <summary>
		/// Create an XColor from a set of RGB component values.
		/// </summary>
		[Category("Settings"), Description("Create an XColor from a set of RGB component values.")]
		public static XColor FromRgb(double red, double green, double blue)
		{	XColor color = new XColor();
			color.SetRgb(red, green, blue);
			return color;
		}

		/// <summary>
		/// Create an XColor from a set of CMYK component values.
		/// </summary>
		[Category("Settings"), Description("Create an XColor from a set of CMYK component values.")]
		public static XColor FromCmyk(int cyan, int magenta, int yellow, int black)
		{	XColor color = new XColor();
			color.SetCmyk(cyan, magenta, yellow, black);
			return color;
		}

		/// <summary>
		/// Create an XColor from a set of CMYK component values.
		/// </summary>
		[Category("Settings"), Description("Create an XColor from a set of CMYK component values.")]
		public static XColor FromCmyk(double cyan, double magenta, double yellow, double black)
		{	XColor color = new XColor();
			color.SetCmyk(cyan, magenta, yellow, black);
			return color;
		}

		/// <summary>
		/// Create an XColor from a set of ColorSpace PDF components.
		/// </summary>
		[Category("Settings"), Description("Create an XColor from a set of ColorSpace PDF components.")]
		public static XColor FromComponents(double value1)
		{	XColor color = new XColor();
			color.SetComponents(value1);
			return color;
		}

		/// <summary>
		/// Create an XColor from a set of ColorSpace PDF components.
		/// </summary>
		[Category("Settings"), Description("Create an XColor from a set of ColorSpace PDF components.")]
		public static XColor FromComponents(double value1, double value2)
		{	XColor color = new XColor();
			color.SetComponents(value1, value2);
			return color;
		}

		/// <summary>
		/// Create an XColor from a set of ColorSpace PDF components.
		/// </summary>
		[Category("Settings"), Description("Create an XColor from a set of ColorSpace PDF components.")]
		public static XColor FromComponents(double value1, double value2, double value3)
		{	XColor color = new XColor();
			color.SetComponents(value1, value2, value3);
			return color;
		}

		/// <summary>
		/// Create an XColor from a set of ColorSpace PDF components.
		/// </summary>
		[Category("Settings"), Description("Create an XColor from a set of ColorSpace PDF components.")]
		public static XColor FromComponents(double value1, double value2, double value3, double value4)
		{	XColor color = new XColor();
			color.SetComponents(value1, value2, value3, value4);
			return color;
		}

		// matches the last color control operator
		internal static int GetLastColorOperator(ArrayAtom array)
		{	System.Collections.Generic.IList<Tuple<string, int>> colorOperators = 
				OpAtom.Find(array, new string[] {am.bkj(1512984139), am.bkj(1512966476), am.bkj(1512982481), am.bkj(1512966608), am.bkj(1512967911)});
			// Returns -1 when no color operator is present, which FromContentStream turns into a
			// null result.
			return (colorOperators.Count != 0 ? (colorOperators[colorOperators.Count - 1]).Item2 : -1);
		}
		
		/// <summary>
		/// Creates a deep copy of the current XColor.
		/// </summary>
		[Category("Settings"), Description("Creates a deep copy of the current XColor.")]
		public XColor Clone()
		{	return new XColor(this.KeepAlive(mColor.Clone()), null);
		}

		/// <summary>
		/// XColor destructor.
		/// </summary>
		[Category("Settings"), Description("XColor destructor.")]
		~XColor()
		{	Dispose(false);
		}
		
		/// <summary>
		/// Dispose of the XColor.
		/// </summary>
		[Category("Settings"), Description("Dispose of the XColor.")]
		public void Dispose()
		{	Dispose(true);
			GC.SuppressFinalize(this);
		}
		
		/// <summary>
		/// Dispose of the XColor.
		/// </summary>
		[Category("Settings"), Description("Dispose of the XColor.")]
		protected virtual void Dispose(bool disposing)
		{	
			// Detaches the change callback first, so that no observer is notified while the color
			// is being torn down.
			SetOnChangeHandler(null, null);
			if (!mColor.IsNull)
			{
				// The native color is freed only when this wrapper owns it. An owned color belongs
				// to mOwner and is released there; in that case the handle is only forgotten.
				if (mOwner == null)
					mColor.Delete();
				mColor = default(NColor);
			}
			mOwner = null;			

			// Keeps this object alive until the native calls above have finished, so that the
			// finalizer cannot run in the middle of them.
			GC.KeepAlive(this);
		}

		/// <summary>
		/// A string representation of the color.
		/// </summary>
		[Category("Settings"), Description("A string representation of the color.")]
		public override string ToString()
		{	return String;
		}

		/// <summary>
		/// An ArrayAtom representation of the components of the color.
		/// </summary>
		[Category("Settings"), Description("An ArrayAtom representation of the components of the color.")]
		public ArrayAtom ToArrayAtom()
		{	ArrayAtom result = new ArrayAtom();
			int count = Components.Count;
			for (int pos = 0; pos < count; ++pos)
				result.Add(new NumAtom(Components[pos]));
			return result;
		}

		/// <summary>
		/// Writes operands and then the operator into the array starting at index, advancing index
		/// after each insert so that the order is preserved. Stroke selects the stroking form of
		/// each operator.
		/// </summary>
		internal void InsertSetColorOperator(ArrayAtom array, int index, bool stroke)
		{	string op;
			switch (ColorSpace)	// derived from colour space
			{	
				case ColorOperatorType.DeviceGray:
					// Device spaces require exactly the matching component count: 1 for gray, 3
					// for RGB, 4 for CMYK. A mismatch is rejected rather than producing a
					// malformed operator.
					if (Components.Count != 1)
						throw new ArgumentException(am.bkj(1512982441));
					op = (stroke ? am.bkj(1512973970) : am.bkj(1512984139));
					break;
				case ColorOperatorType.DeviceRGB:
					if (Components.Count != 3)
						throw new ArgumentException(am.bkj(1512982383));
					op = (stroke ? am.bkj(1512966519) : am.bkj(1512966476));
					break;
				case ColorOperatorType.DeviceCMYK:
					if (Components.Count != 4)
						throw new ArgumentException(am.bkj(1512982316));
					op = (stroke ? am.bkj(1512981740) : am.bkj(1512982481));
					break;
				case ColorOperatorType.ColorSpace:
					op = (stroke ? am.bkj(1512967913) : am.bkj(1512967911));
					break;
				default:
					throw new ArgumentException(am.bkj(1512981732));
			}			
			// Components go before any name and the operator, matching PDF postfix operand order.
			// For a custom color space the name operand follows the components; it is omitted when
			// Name is null.
			int count = Components.Count;
			for (int pos = 0; pos < count; ++pos)
				array.Insert(index++, new NumAtom(Components[pos]));
			if (ColorSpace == ColorOperatorType.ColorSpace && Name != null)
				array.Insert(index++, new NameAtom(Name));
			array.Insert(index, new OpAtom(op));
		}

		/// <summary>
		/// A string representation of the color.
		/// </summary>
		[Category("Settings"), Description("A string representation of the color.")]
		public virtual string String
		{	
			// Each native access is followed by a keep-alive of this wrapper. Without it, the
			// wrapper could be collected and finalized, freeing mColor while the native call is
			// still using it.
			get => this.KeepAlive(mColor.String);
			set
			{
				mColor.String = value;
				GC.KeepAlive(this);
				OnChanged(true);
			}
		}

		/// <summary>
		/// The red intensity of the color (0 to 255).
		/// </summary>
		[Category("RGB Settings"), Description("The red intensity of the color (0 to 255).")]
		public virtual int Red
		{	
			get => this.KeepAlive(mColor.Red);
			set
			{
				mColor.Red = Clamp(value);
				GC.KeepAlive(this);
				OnChanged(true);
			}
		}

		/// <summary>
		/// The green intensity of the color (0 to 255).
		/// </summary>
		[Category("RGB Settings"), Description("The green intensity of the color (0 to 255).")]
		public virtual int Green
		{	
			get => this.KeepAlive(mColor.Green);
			set
			{
				mColor.Green = Clamp(value);
				GC.KeepAlive(this);
				OnChanged(true);
			}
		}

		/// <summary>
		/// The blue intensity of the color (0 to 255).
		/// </summary>
		[Category("RGB Settings"), Description("The blue intensity of the color (0 to 255).")]
		public virtual int Blue
		{	
			get => this.KeepAlive(mColor.Blue);
			set
			{
				mColor.Blue = Clamp(value);
				GC.KeepAlive(this);
				OnChanged(true);
			}
		}

		/// <summary>
		/// The gray intensity of the color (0 to 255).
		/// </summary>
		[Category("Grayscale Settings"), Description("The gray intensity of the color (0 to 255).")]
		public virtual int Gray
		{	
			get => this.KeepAlive(mColor.Gray);
			set
			{
				mColor.Gray = Clamp(value);
				GC.KeepAlive(this);
				OnChanged(true);
			}
		}

		/// <summary>
		/// The cyan intensity of the color (0 to 100).
		/// </summary>
		[Category("CMYK Settings"), Description("The cyan intensity of the color (0 to 100).")]
		public virtual int Cyan
		{	
			get => this.KeepAlive(mColor.Cyan);
			set
			{
				mColor.Cyan = ClampPercentage(value);
				GC.KeepAlive(this);
				OnChanged(true);
			}
		}

		/// <summary>
		/// The magenta intensity of the color (0 to 100).
		/// </summary>
		[Category("CMYK Settings"), Description("The magenta intensity of the color (0 to 100).")]
		public virtual int Magenta
		{	
			get => this.KeepAlive(mColor.Magenta);
			set
			{
				mColor.Magenta = ClampPercentage(value);
				GC.KeepAlive(this);
				OnChanged(true);
			}
		}

		/// <summary>
		/// The yellow intensity of the color (0 to 100).
		/// </summary>
		[Category("CMYK Settings"), Description("The yellow intensity of the color (0 to 100).")]
		public virtual int Yellow
		{	
			get => this.KeepAlive(mColor.Yellow);
			set
			{
				mColor.Yellow = ClampPercentage(value);
				GC.KeepAlive(this);
				OnChanged(true);
			}
		}

		/// <summary>
		/// The black intensity of the color (0 to 100).
		/// </summary>
		[Category("CMYK Settings"), Description("The black intensity of the color (0 to 100).")]
		public virtual int Black
		{	
			get => this.KeepAlive(mColor.Black);
			set
			{
				mColor.Black = ClampPercentage(value);
				GC.KeepAlive(this);
				OnChanged(true);
			}
		}

		/// <summary>
		/// The alpha opacity of the color (0 to 255).
		/// </summary>
		[Category("Settings"), Description("The alpha opacity of the color (0 to 255).")]
		public virtual int Alpha
		{	
			get => this.KeepAlive(mColor.Alpha);
			set
			{
				mColor.Alpha = Clamp(value);
				GC.KeepAlive(this);
				OnChanged(true);
			}
		}

		/// <summary>
		/// Currently returns the value unchanged, so the range given in the property descriptions
		/// is not enforced here.
		/// </summary>
		private static int Clamp(int a)
		{
			return a;
		}

		private static int ClampPercentage(int a)
		{
			return a;
		}

		/// <summary>
		/// The components of the color in native PDF format.
		/// </summary>
		[Category("Settings"), Description("The components of the color in native PDF format.")]
		public virtual System.Collections.Generic.IList<double> Components => mComponents;

		internal int GetComponentCount()
		{	int res = mColor.ComponentCount;
			GC.KeepAlive(this);
			return res;
		}

		internal void SetComponentCount(int value)
		{	mColor.ComponentCount = value;
			GC.KeepAlive(this);
			OnChanged(false);
		}

		internal double GetComponent(int index)
		{
			if (index < 0 || index >= GetComponentCount())
				throw new ArgumentOutOfRangeException(am.bkj(1513037461));
			double res = mColor.GetComponent(index);
			GC.KeepAlive(this);
			return res;
		}

		internal void SetComponent(int index, double value)
		{
			if (index < 0 || index >= GetComponentCount())
				throw new ArgumentOutOfRangeException(am.bkj(1513037408));
			mColor.SetComponent(index, value);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Raises the change callback at most once per nesting level. The handler is detached while
		/// it runs, so a change made from inside the handler does not call it again. Afterwards it
		/// is restored only if the handler did not install a different one.
		/// </summary>
		internal void OnChanged(bool refreshComponents)
		{
			if (refreshComponents)
				mComponents.Refresh();

			if (mOnChanged == null)
				return;
			OnChangedHandler h = mOnChanged;
			try
			{
				mOnChanged = null;
				h(this, mOnChangedObserver);
			}
			finally
			{
				// If the handler called SetOnChangeHandler itself, that new handler is kept rather
				// than being overwritten with the old one.
				if (mOnChanged == null)
					mOnChanged = h;
			}
		}

		/// <summary>
		/// The native color space for the set color operator.
		/// </summary>
		[Category("Settings"), Description("The native color space for the set color operator.")]
		public virtual ColorOperatorType ColorSpace
		{	
			get => (ColorOperatorType) this.KeepAlive(mColor.ColorSpace);
			set
			{
				mColor.ColorSpace = (int) value;
				GC.KeepAlive(this);
				OnChanged(true);
			}
		}

		/// <summary>
		/// Any name that may be associated with this color. Most commonly this is used for pattern names.
		/// </summary>
		[Category("Settings"), Description("Any name that may be associated with this color. Most commonly this is used for pattern names.")]
		public string Name
		{
			get => this.KeepAlive(mColor.Name);
			set
			{
				mColor.Name = value;
				GC.KeepAlive(this);
				OnChanged(true);
			}
		}

		/// <summary>
		/// The color as a System.Drawing.Color.
		/// </summary>
		[Category("Settings"), Description("The color as a System.Drawing.Color.")]
		public virtual Color Color
		{	
			// Built from the 0 to 255 integer properties, whatever the current color space is.
			get => Color.FromArgb(Alpha, Red, Green, Blue);
			set
			{
				Red = value.R;
				Green = value.G;
				Blue = value.B;
				Alpha = value.A;
				// Each channel setter above already raises a change notification, so a handler may
				// be called more than once for a single assignment.
				OnChanged(true);
			}
		}

		/// <summary>
		/// Set the color.
		/// </summary>
		/// <param name="color">
		/// The new color value.
		/// </param>
		[Category("Settings"), Description("Set the color.")]
		public virtual void SetColor(XColor color)
		{	NColor.CopyColor(mColor, color.mColor);
			GC.KeepAlive(this);
			GC.KeepAlive(color);
			OnChanged(true);
		}

		/// <summary>
		/// Set the color to a grayscale value.
		/// </summary>
		/// <param name="gray">
		/// The gray intensity of the color (0 to 255).
		/// </param>
		[Category("Settings"), Description("Set the color to a grayscale value.")]
		public virtual void SetGray(int gray)
		{	SetGray(gray, 255);
		}

		/// <summary>
		/// Set the color to a transparent grayscale value.
		/// </summary>
		/// <param name="gray">
		/// The gray intensity of the color (0 to 255).
		/// </param>
		/// <param name="alpha">
		/// The alpha opacity of the color (0 to 255).
		/// </param>
		[Category("Settings"), Description("Set the color to a transparent grayscale value.")]
		public virtual void SetGray(int gray, int alpha)
		{	mColor.ColorSpace = (int) ColorOperatorType.DeviceGray;
			mColor.Gray = gray;
			mColor.Alpha = alpha;
			GC.KeepAlive(this);
			OnChanged(true);
		}

		/// <summary>
		/// Set the color to a grayscale value.
		/// </summary>
		/// <param name="gray">
		/// The gray intensity of the color (0 to 255).
		/// </param>
		[Category("Settings"), Description("Set the color to a grayscale value.")]
		public virtual void SetGray(double gray)
		{	SetGray(gray, 255);
		}

		/// <summary>
		/// Set the color to a transparent grayscale value.
		/// </summary>
		/// <param name="gray">
		/// The gray intensity of the color (0 to 255).
		/// </param>
		/// <param name="alpha">
		/// The alpha opacity of the color (0 to 255).
		/// </param>
		[Category("Settings"), Description("Set the color to a transparent grayscale value.")]
		public virtual void SetGray(double gray, double alpha)
		{	mColor.ColorSpace = (int) ColorOperatorType.DeviceGray;
			// The gray value is stored as a fraction of 255, for example 127.5 becomes 0.5.
			mColor.ComponentCount = 1;
			mColor.SetComponent(0, gray/255);
			mColor.AlphaD = alpha/255;
			GC.KeepAlive(this);
			OnChanged(true);
		}

		/// <summary>
		/// Set the color to an RGB value.
		/// </summary>
		/// <param name="red">
		/// The red intensity of the color (0 to 255).
		/// </param>
		/// <param name="green">
		/// The green intensity of the color (0 to 255).
		/// </param>
		/// <param name="blue">
		/// The blue intensity of the color (0 to 255).
		/// </param>
		[Category("Settings"), Description("Set the color to an RGB value.")]
		public virtual void SetRgb(int red, int green, int blue)
		{	SetRgb(red, green, blue, 255);
		}

		/// <summary>
		/// Set the color to a transparent RGB value.
		/// </summary>
		/// <param name="red">
		/// The red intensity of the color (0 to 255).
		/// </param>
		/// <param name="green">
		/// The green intensity of the color (0 to 255).
		/// </param>
		/// <param name="blue">
		/// The blue intensity of the color (0 to 255).
		/// </param>
		/// <param name="alpha">
		/// The alpha opacity of the color (0 to 255).
		/// </param>
		[Category("Settings"), Description("Set the color to a transparent RGB value.")]
		public virtual void SetRgb(int red, int green, int blue, int alpha)
		{	mColor.ColorSpace = (int) ColorOperatorType.DeviceRGB;
			mColor.Red = red;
			mColor.Green = green;
			mColor.Blue = blue;
			mColor.Alpha = alpha;
			GC.KeepAlive(this);
			OnChanged(true);
		}

		/// <summary>
		/// Set the color to an RGB value.
		/// </summary>
		/// <param name="red">
		/// The red intensity of the color (0 to 255).
		/// </param>
		/// <param name="green">
		/// The green intensity of the color (0 to 255).
		/// </param>
		/// <param name="blue">
		/// The blue intensity of the color (0 to 255).
		/// </param>
		[Category("Settings"), Description("Set the color to an RGB value.")]
		public virtual void SetRgb(double red, double green, double blue)
		{	SetRgb(red, green, blue, 255);
		}

		/// <summary>
		/// Set the color to a transparent RGB value.
		/// </summary>
		/// <param name="red">
		/// The red intensity of the color (0 to 255).
		/// </param>
		/// <param name="green">
		/// The green intensity of the color (0 to 255).
		/// </param>
		/// <param name="blue">
		/// The blue intensity of the color (0 to 255).
		/// </param>
		/// <param name="alpha">
		/// The alpha opacity of the color (0 to 255).
		/// </param>
		[Category("Settings"), Description("Set the color to a transparent RGB value.")]
		public virtual void SetRgb(double red, double green, double blue, double alpha)
		{	mColor.ColorSpace = (int) ColorOperatorType.DeviceRGB;
			mColor.ComponentCount = 3;
			// Each channel is stored as a fraction of 255, for example a red of 51 becomes 0.2.
			mColor.SetComponent(0, red/255);
			mColor.SetComponent(1, green/255);
			mColor.SetComponent(2, blue/255);
			mColor.AlphaD = alpha/255;
			GC.KeepAlive(this);
			OnChanged(true);
		}

		/// <summary>
		/// Set the color to a CMYK value.
		/// </summary>
		/// <param name="cyan">
		/// The cyan intensity of the color (0 to 100).
		/// </param>
		/// <param name="magenta">
		/// The magenta intensity of the color (0 to 100).
		/// </param>
		/// <param name="yellow">
		/// The yellow intensity of the color (0 to 100).
		/// </param>
		/// <param name="black">
		/// The black intensity of the color (0 to 100).
		/// </param>
		[Category("Settings"), Description("Set the color to a CMYK value.")]
		public virtual void SetCmyk(int cyan, int magenta, int yellow, int black)
		{	SetCmyk(cyan, magenta, yellow, black, 255);
		}

		/// <summary>
		/// Set the color to a CMYK value.
		/// </summary>
		/// <param name="cyan">
		/// The cyan intensity of the color (0 to 100).
		/// </param>
		/// <param name="magenta">
		/// The magenta intensity of the color (0 to 100).
		/// </param>
		/// <param name="yellow">
		/// The yellow intensity of the color (0 to 100).
		/// </param>
		/// <param name="black">
		/// The black intensity of the color (0 to 100).
		/// </param>
		/// <param name="alpha">
		/// The alpha opacity of the color (0 to 255).
		/// </param>
		[Category("Settings"), Description("Set the color to a CMYK value.")]
		public virtual void SetCmyk(int cyan, int magenta, int yellow, int black, int alpha)
		{	mColor.ColorSpace = (int) ColorOperatorType.DeviceCMYK;
			mColor.Cyan = cyan;
			mColor.Magenta = magenta;
			mColor.Yellow = yellow;
			mColor.Black = black;
			mColor.Alpha = alpha;
			GC.KeepAlive(this);
			OnChanged(true);
		}

		/// <summary>
		/// Set the color to a CMYK value.
		/// </summary>
		/// <param name="cyan">
		/// The cyan intensity of the color (0 to 100).
		/// </param>
		/// <param name="magenta">
		/// The magenta intensity of the color (0 to 100).
		/// </param>
		/// <param name="yellow">
		/// The yellow intensity of the color (0 to 100).
		/// </param>
		/// <param name="black">
		/// The black intensity of the color (0 to 100).
		/// </param>
		[Category("Settings"), Description("Set the color to a CMYK value.")]
		public virtual void SetCmyk(double cyan, double magenta, double yellow, double black)
		{	SetCmyk(cyan, magenta, yellow, black, 255);
		}

		/// <summary>
		/// Set the color to a CMYK value.
		/// </summary>
		/// <param name="cyan">
		/// The cyan intensity of the color (0 to 100).
		/// </param>
		/// <param name="magenta">
		/// The magenta intensity of the color (0 to 100).
		/// </param>
		/// <param name="yellow">
		/// The yellow intensity of the color (0 to 100).
		/// </param>
		/// <param name="black">
		/// The black intensity of the color (0 to 100).
		/// </param>
		/// <param name="alpha">
		/// The alpha opacity of the color (0 to 255).
		/// </param>
		[Category("Settings"), Description("Set the color to a CMYK value.")]
		public virtual void SetCmyk(double cyan, double magenta, double yellow, double black, double alpha)
		{	mColor.ColorSpace = (int) ColorOperatorType.DeviceCMYK;
			mColor.ComponentCount = 4;
			// CMYK inks are stored as a fraction of 100, for example a cyan of 25 becomes 0.25,
			// while alpha still uses 255.
			mColor.SetComponent(0, cyan/100);
			mColor.SetComponent(1, magenta/100);
			mColor.SetComponent(2, yellow/100);
			mColor.SetComponent(3, black/100);
			mColor.AlphaD = alpha/255;
			GC.KeepAlive(this);
			OnChanged(true);
		}

		/// <summary>
		/// Set the color to a set of ColorSpace PDF components.
		/// </summary>
		[Category("Settings"), Description("Set the color to a set of ColorSpace PDF components.")]
		public virtual void SetComponents(double value1)
		{	mColor.ColorSpace = (int) ColorOperatorType.ColorSpace;
			mColor.ComponentCount = 1;
			mColor.SetComponent(0, value1);
			GC.KeepAlive(this);
			OnChanged(true);
		}
		
		/// <summary>
		/// Set the color to a set of ColorSpace PDF components.
		/// </summary>
		[Category("Settings"), Description("Set the color to a set of ColorSpace PDF components.")]
		public virtual void SetComponents(double value1, double value2)
		{	mColor.ColorSpace = (int) ColorOperatorType.ColorSpace;
			mColor.ComponentCount = 2;
			mColor.SetComponent(0, value1);
			mColor.SetComponent(1, value2);
			GC.KeepAlive(this);
			OnChanged(true);
		}

		/// <summary>
		/// Set the color to a set of ColorSpace PDF components.
		/// </summary>
		[Category("Settings"), Description("Set the color to a set of ColorSpace PDF components.")]
		public virtual void SetComponents(double value1, double value2, double value3)
		{	mColor.ColorSpace = (int) ColorOperatorType.ColorSpace;
			mColor.ComponentCount = 3;
			mColor.SetComponent(0, value1);
			mColor.SetComponent(1, value2);
			mColor.SetComponent(2, value3);
			GC.KeepAlive(this);
			OnChanged(true);
		}

		/// <summary>
		/// Set the color to a set of ColorSpace PDF components.
		/// </summary>
		[Category("Settings"), Description("Set the color to a set of ColorSpace PDF components.")]
		public virtual void SetComponents(double value1, double value2, double value3, double value4)
		{	mColor.ColorSpace = (int) ColorOperatorType.ColorSpace;
			mColor.ComponentCount = 4;
			mColor.SetComponent(0, value1);
			mColor.SetComponent(1, value2);
			mColor.SetComponent(2, value3);
			mColor.SetComponent(3, value4);
			GC.KeepAlive(this);
			OnChanged(true);
		}

		/// <summary>
		/// Set the color to a random opaque value in the current color space.
		/// </summary>
		[Category("Settings"), Description("Set the color to a random opaque value in the current color space.")]
		public virtual void SetRandom()
		{
			// Alpha is set first, so the result is always opaque. Device spaces use their integer
			// ranges: 0 to 255 for gray and RGB, 0 to 100 for CMYK.
			mColor.Alpha = 255;

			switch (ColorSpace)
			{
				case ColorOperatorType.DeviceGray:
					mColor.Gray = mRandom.Next(256);
					break;
				case ColorOperatorType.DeviceRGB:
					mColor.Red = mRandom.Next(256);
					mColor.Green = mRandom.Next(256);
					mColor.Blue = mRandom.Next(256);
					break;
				case ColorOperatorType.DeviceCMYK:
					mColor.Cyan = mRandom.Next(101);
					mColor.Magenta = mRandom.Next(101);
					mColor.Yellow = mRandom.Next(101);
					mColor.Black = mRandom.Next(101);
					break;
				default:
					// Other spaces keep their current component count. Each component gets one of
					// 256 evenly spaced values from 0 to 1.
					int count = Components.Count;
					for (int pos = 0; pos < count; ++pos)
						mColor.SetComponent(pos, mRandom.Next(256) / 255.0);
					break;
			}

			GC.KeepAlive(this);
			OnChanged(true);
		}

		/// <summary>
		/// Test whether the two colors are the same.
		/// </summary>
		[Category("Settings"), Description("Test whether the two colors are the same.")]
		public bool Equals(XColor other)
		{	bool result = (other != null && mColor.ValueEquals(other.mColor));
			GC.KeepAlive(this);
			GC.KeepAlive(other);
			return result;
		}

		/// <summary>
		/// Test whether the two colors are the same.
		/// </summary>
		[Category("Settings"), Description("Test whether the two colors are the same.")]
		public override bool Equals(Object obj)
		{	return Equals(obj as XColor);
		}

		/// <summary>
		/// A hash code for the XColor.
		/// </summary>
		[Category("Settings"), Description("A hash code for the XColor.")]
		public override int GetHashCode()
		{	return this.KeepAlive(mColor.GetValueHash());
		}

		public int CompareTo(XColor other)
		{	int result = (other == null ? 1 : mColor.Compare(other.mColor));
			GC.KeepAlive(this);
			GC.KeepAlive(other);
			return result;
		}

		internal delegate void OnChangedHandler(XColor color, object observer);

		internal void SetOnChangeHandler(OnChangedHandler changeHandler, object observer)
		{	mOnChanged = changeHandler;
			mOnChangedObserver = observer;
		}
	}

	// class for holding color components, respects count limitation
	internal sealed class XColorComponents : System.Collections.ObjectModel.Collection<double>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XColor mColor;

		public XColorComponents(XColor color)
		{	
			mColor = color;
			Refresh();
		}

		/// <summary>
		/// Inserting shifts every later element, so the native count is grown first and then every
		/// component from the insertion point onward is rewritten. For example, inserting at 1 into
		/// [a,b,c] rewrites indices 1 to 3.
		/// </summary>
		protected override void InsertItem(int index, double value)
		{	
			base.InsertItem(index, value);
			if (mColor != null)
			{
				// The native count is grown before any component is written, because SetComponent
				// rejects indices at or beyond the current count.
				mColor.SetComponentCount(Count);
				for (int pos = index; pos < Count; ++pos)
					mColor.SetComponent(pos, this[pos]);
				NotifyChanged();
			}
		}

		protected override void SetItem(int index, double value)
		{
			base.SetItem(index, value);
			if (mColor != null)
			{
				mColor.SetComponent(index, value);
				NotifyChanged();
			}
		}
		
		/// <summary>
		/// Removal shifts later elements down, so the native count shrinks and the tail from the
		/// removed index is rewritten in its new positions.
		/// </summary>
		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			if (mColor != null)
			{
				mColor.SetComponentCount(Count);
				for (int pos = index; pos < Count; ++pos)
					mColor.SetComponent(pos, this[pos]);
				NotifyChanged();
			}
		}

		protected override void ClearItems()
		{
			base.ClearItems();
			if (mColor != null)
			{
				mColor.SetComponentCount(0);
				NotifyChanged();
			}
		}

		/// <summary>
		/// Nulls the back reference for the duration of the callback so that any list edits made by
		/// a change handler update only the list and cannot recurse into another notification.
		/// </summary>
		private void NotifyChanged()
		{
			if (mColor == null)
				return;
			XColor cc = mColor;
			try
			{
				mColor = null;
				cc.OnChanged(false);
			}
			finally
			{
				mColor = cc;
			}
		}

		/// <summary>
		/// Rebuilds the list from the native color's current components. mColor is nulled while the
		/// list is refilled so that Clear and Add do not write back to the native color or raise
		/// change notifications; the finally restores it even if reading a component throws.
		/// </summary>
		public void Refresh()
		{
			XColor cc = mColor;
			try
			{
				mColor = null;
				Clear();
				int n = cc.GetComponentCount();
				for (int pos = 0; pos < n; ++pos)
					Add(cc.GetComponent(pos));
			}
			finally // in case Add() fails
			{
				mColor = cc;
			}
		}

		/// <summary>
		/// Changes the native component count and then reloads the list from it, so the list length
		/// always follows the native color.
		/// </summary>
		public void Resize(int count)
		{
			mColor.SetComponentCount(count);
			Refresh();
		}
	}
}
