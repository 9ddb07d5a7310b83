using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf11
{
	/// <summary>
	/// The XColor class describes 24-bit, or 32-bit (with alpha) RGB, grayscale, or CMYK colors.
	/// </summary>
	[CategoryAttribute("Component"), DescriptionAttribute("XColor Class.")]
	public class XColor : IDisposable, IEquatable<XColor>, IComparable<XColor>
	{
		/// <summary>
		/// The XColor constructor.
		/// </summary>		
		[CategoryAttribute("Settings"), DescriptionAttribute("XColor constructor.")]
		public XColor()
		{
			this.mColor = NColor.New(); 
			if (this.mColor.IsNull) {throw PDFException.Create(am.bkj(1512980865));}

			this.mOwner = null;
			this.mComponents = new XColorComponents(this);
		}

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private static Random sRandom = new Random();

		/// <summary>
		/// Finds the last set-color operator in the content stream and decodes it together with its
		/// operands. Returns null when the stream has no such operator.
		/// </summary>
		internal static XColor FromContentStream(ArrayAtom array)
		{
			int index = GetLastColorOperator(array);
			if (index < 0)
			{
				return null;
			}

			OpAtom op = array[index] as OpAtom;
			if (op == null) {throw PDFException.Create(am.bkj(1512980858));}

			Atom[] parameters = OpAtom.GetParameters(array, index);
			if (parameters == null) {throw PDFException.Create(am.bkj(1512980820));}

			return FromOperator(parameters, op.Text);
		}

		/// <summary>
		/// Create an XColor from an array of NumAtoms containing PDF color values.
		/// </summary>		
		[CategoryAttribute("Settings"), DescriptionAttribute("Create an XColor from an array of NumAtoms containing PDF color values.")]
		public static XColor FromOperator(Atom[] arguments, string op)
		{
			int count = arguments.Length;

			XColor color = new XColor();
			if (op == "G" || op == "g")
			{
				if (count != 1) throw PDFException.Create(am.bkj(1512980743));
				color.ColorSpace = ColorOperatorType.DeviceGray;
			}
			else if (op == "K" || op == "k")
			{
				if (count != 4) throw PDFException.Create(am.bkj(1512982199));
				color.ColorSpace = ColorOperatorType.DeviceCMYK;
			}
			else if (op == am.bkj(1512966476) || op == am.bkj(1512966519))
			{
				if (count != 3) throw PDFException.Create(am.bkj(1512982222));
				color.ColorSpace = ColorOperatorType.DeviceRGB;
			}
			else if (op == am.bkj(1512967911) || op == am.bkj(1512967913))
			{
				// A trailing name operand, such as a pattern name, is stored in Name and excluded
				// from the count, so the number loop below does not reach it. If an empty argument
				// list is passed, no components are read.
				if (arguments.Length > 0)
				{
					if (arguments[arguments.Length - 1] is NameAtom name)
					{
						color.Name = name.Text;
						count--;
					}
				}
				color.ColorSpace = ColorOperatorType.ColorSpace;
				// Resize runs after ColorSpace is set, because setting ColorSpace triggers a
				// refresh that could otherwise change the length.
				color.mComponents.Resize(count);
			}
			else if (op == am.bkj(1512966608) || op == am.bkj(1512966457))
			{
				color.ColorSpace = ColorOperatorType.ColorSpace;
				color.mComponents.Resize(count);
			}
			else
			{
				// The native color is released before the throw, because the caller never receives
				// this instance.
				color.Dispose();
				throw PDFException.Create(am.bkj(1512982141));
			}

			for (int i = 0; i < count; ++i)
			{
				// Every counted operand must be numeric. Any other atom throws, and the partly
				// built color is disposed first.
				NumAtom num = arguments[i] as NumAtom;
				if (num == null)
				{
					color.Dispose();
					throw PDFException.Create(am.bkj(1512982096));
				}

				color.Components[i] = num.Real;
			}

			return color;
		}

		/// <summary>
		/// Create an XColor from an array of NumAtoms containing PDF color values.
		/// </summary>		
		[CategoryAttribute("Settings"), DescriptionAttribute("Create an XColor from an array of NumAtoms containing PDF color values.")]
		public static XColor FromArrayAtom(ArrayAtom array)
		{
			int count = array.Count;

			// Only lengths 1, 3 and 4 are accepted. The cast below relies on these counts matching
			// the ColorOperatorType values for gray, RGB and CMYK.
			switch (count)
			{
				case 4:
				case 1:
				case 3:
					break;
				default:
					throw PDFException.Create(am.bkj(1512982017));
			}

			XColor color = new XColor();
			color.ColorSpace = (ColorOperatorType)count;
			for (int i = 0; i < count; ++i)
			{
				NumAtom num = array[i] as NumAtom;
				if (num == null)
				{
					color.Dispose();
					throw PDFException.Create(am.bkj(1512982096));
				}

				color.Components[i] = num.Real;
			}

			return color;
		}

		/// <summary>
		/// Create an XColor from a grayscale value.
		/// </summary>		
		[CategoryAttribute("Settings"), DescriptionAttribute("Create an XColor from a grayscale value.")]
		public static XColor FromGray(int gray)
		{
			XColor color = new XColor();
			color.SetGray(gray);
			return color;
		}

		/// <summary>
		/// Create an XColor from a grayscale value.
		/// </summary>		
		[CategoryAttribute("Settings"), DescriptionAttribute("Create an XColor from a grayscale value.")]
		public static XColor FromGray(double gray)
		{
			XColor color = new XColor();
			color.SetGray(gray);
			return color;
		}

		/// <summary>
		/// Create an XColor from a set of RGB component values.
		/// </summary>		
		[CategoryAttribute("Settings"), DescriptionAttribute("Create an XColor from a set of RGB component values.")]
		public static XColor FromRgb(int red, int green, int blue)
		{
			XColor color = new XColor();
			color.SetRgb(red, green, blue);
			return color;
		}

		/// <summary>
		/// Create an XColor from a set of RGB component values.
		/// </summary>		
		[CategoryAttribute("Settings"), DescriptionAttribute("Create an XColor from a set of RGB component values.")]
		public static XColor FromRgb(double red, double green, double blue)
		{
			XColor color = new XColor();
			color.SetRgb(red, green, blue);
			return color;
		}

		/// <summary>
		/// Create an XColor from a set of CMYK component values.
		/// </summary>		
		[CategoryAttribute("Settings"), DescriptionAttribute("Create an XColor from a set of CMYK component values.")]
		public static XColor FromCmyk(int cyan, int magenta, int yellow, int black)
		{
			XColor color = new XColor();
			color.SetCmyk(cyan, magenta, yellow, black);
			return color;
		}

		/// <summary>
		/// Create an XColor from a set of CMYK component values.
		/// </summary>		
		[CategoryAttribute("Settings"), DescriptionAttribute("Create an XColor from a set of CMYK component values.")]
		public static XColor FromCmyk(double cyan, double magenta, double yellow, double black)
		{
			XColor color = new XColor();
			color.SetCmyk(cyan, magenta, yellow, black);
			return color;
		}

		/// <summary>
		/// Create an XColor from a set of ColorSpace PDF components.
		/// </summary>		
		[CategoryAttribute("Settings"), DescriptionAttribute("Create an XColor from a set of ColorSpace PDF components.")]
		public static XColor FromComponents(double value1)
		{
			XColor color = new XColor();
			color.SetComponents(value1);
			return color;
		}

		/// <summary>
		/// Create an XColor from a set of ColorSpace PDF components.
		/// </summary>		
		[CategoryAttribute("Settings"), DescriptionAttribute("Create an XColor from a set of ColorSpace PDF components.")]
		public static XColor FromComponents(double value1, double value2)
		{
			XColor color = new XColor();
			color.SetComponents(value1, value2);
			return color;
		}

		/// <summary>
		/// Create an XColor from a set of ColorSpace PDF components.
		/// </summary>		
		[CategoryAttribute("Settings"), DescriptionAttribute("Create an XColor from a set of ColorSpace PDF components.")]
		public static XColor FromComponents(double value1, double value2, double value3)
		{
			XColor color = new XColor();
			color.SetComponents(value1, value2, value3);
			return color;
		}

		/// <summary>
		/// Create an XColor from a set of ColorSpace PDF components.
		/// </summary>		
		[CategoryAttribute("Settings"), DescriptionAttribute("Create an XColor from a set of ColorSpace PDF components.")]
		public static XColor FromComponents(double value1, double value2, double value3, double value4)
		{
			XColor color = new XColor();
			color.SetComponents(value1, value2, value3, value4);
			return color;
		}

		/// <summary>
		/// Returns the position of the last match that OpAtom.Find reports, or -1 if there is none.
		/// Only the last match matters because it decides the color in effect at the end of the
		/// stream.
		/// </summary>
		internal static int GetLastColorOperator(ArrayAtom array)
		{
			IList<Tuple<string, int>> finds = OpAtom.Find(array, new string[] { am.bkj(1512984139), am.bkj(1512966476), am.bkj(1512982481), am.bkj(1512966608), am.bkj(1512967911) });
			if (finds.Count == 0) return -1;
			return finds[finds.Count - 1].Item2;
		}

		/// <summary>
		/// Creates a deep copy of the current XColor.
		/// </summary>		
		[CategoryAttribute("Settings"), DescriptionAttribute("Creates a deep copy of the current XColor.")]
		public XColor Clone()
		{
			// The cloned native color gets a null owner, so the new XColor owns it and deletes it
			// when disposed.
			return new XColor(XUtils.KeepAlive<NColor>(this, this.mColor.Clone()), null);
		}

		/// <summary>
		/// XColor destructor.
		/// </summary>		
		[CategoryAttribute("Settings"), DescriptionAttribute("XColor destructor.")]
		~XColor()
		{
			this.Dispose(false);
		}

		/// <summary>
		/// Dispose of the XColor.
		/// </summary>		
		[CategoryAttribute("Settings"), DescriptionAttribute("Dispose of the XColor.")]
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose of the XColor.
		/// </summary>		
		[CategoryAttribute("Settings"), DescriptionAttribute("Dispose of the XColor.")]
		protected virtual void Dispose(bool disposing)
		{
			SetOnChangeHandler(null, null);

			if (!this.mColor.IsNull)
			{
				if (this.mOwner == null)
				{
					this.mColor.Delete();
				}

				this.mColor = new NColor();
			}
			

			this.mOwner = null;

			// Keeps this object reachable until the native work above has finished, so the
			// finalizer cannot run at the same time.
			GC.KeepAlive(this);
		}

		/// <summary>
		/// A string representation of the color.
		/// </summary>		
		[CategoryAttribute("Settings"), DescriptionAttribute("A string representation of the color.")]
		public override string ToString()
		{
			return String;
		}

		/// <summary>
		/// An ArrayAtom representation of the components of the color.
		/// </summary>		
		[CategoryAttribute("Settings"), DescriptionAttribute("An ArrayAtom representation of the components of the color.")]
		public ArrayAtom ToArrayAtom()
		{
			ArrayAtom array = new ArrayAtom();
			int count = Components.Count;
			for (int i = 0; i < count; ++i)
			{
				array.Add(new NumAtom(Components[i]));
			}

			return array;
		}

		/// <summary>
		/// Writes the operands and then the operator into the array, starting at index. A name
		/// operand, if present, goes last, after the numeric operands. Each device space checks
		/// its component count. The stroke flag chooses the stroking or non-stroking form of the
		/// operator.
		/// </summary>
		internal void InsertSetColorOperator(ArrayAtom array, int index, bool stroke)
		{
			string op;
			switch (ColorSpace)
			{
				case ColorOperatorType.DeviceGray:
					if (Components.Count != 1) { throw new ArgumentException(am.bkj(1512982441)); }
					op = stroke ? am.bkj(1512973970) : am.bkj(1512984139);
					break;
				case ColorOperatorType.DeviceRGB:
					if (Components.Count != 3) { throw new ArgumentException(am.bkj(1512982383)); }
					op = stroke ? am.bkj(1512966519) : am.bkj(1512966476);
					break;
				case ColorOperatorType.DeviceCMYK:
					if (Components.Count != 4) { throw new ArgumentException(am.bkj(1512982316)); }
					op = stroke ? am.bkj(1512981740) : am.bkj(1512982481);
					break;
				case ColorOperatorType.ColorSpace:
					op = stroke ? am.bkj(1512967913) : am.bkj(1512967911);
					break;
				default:
					throw new ArgumentException(am.bkj(1512981732));
			}

			int count = Components.Count;
			for (int i = 0; i < count; ++i)
			{
				array.Insert(index++, new NumAtom(Components[i]));
			}

			if (ColorSpace == ColorOperatorType.ColorSpace && this.Name != null) array.Insert(index++, new NameAtom(this.Name));

			// The operator goes after its operands, matching content stream order, where operators
			// are postfix.
			array.Insert(index, new OpAtom(op));
		}

		/// <summary>
		/// A string representation of the color.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("A string representation of the color.")]
		public virtual string String
		{
			// KeepAlive keeps this instance reachable until the native call returns, so the
			// finalizer cannot free mColor halfway through. The property accessors below use the
			// same pattern.
			get { return XUtils.KeepAlive(this, this.mColor.String); }

			set
			{
				this.mColor.String = value;
				GC.KeepAlive(this);
				OnChanged(true);
			}
		}

		/// <summary>
		/// The red intensity of the color (0 to 255).
		/// </summary>
		[CategoryAttribute("RGB Settings"), DescriptionAttribute("The red intensity of the color (0 to 255).")]
		public virtual int Red
		{
			get { return XUtils.KeepAlive(this, this.mColor.Red); }

			set
			{
				// Every setter calls OnChanged(true), because the native color may re-derive
				// components. For example, setting Red on a gray color may change the component
				// count.
				this.mColor.Red = AfterToIntOnSetOfExcludedMembersOfType(value);
				GC.KeepAlive(this);
				OnChanged(true);
			}
		}

		/// <summary>
		/// The green intensity of the color (0 to 255).
		/// </summary>
		[CategoryAttribute("RGB Settings"), DescriptionAttribute("The green intensity of the color (0 to 255).")]
		public virtual int Green
		{
			get { return XUtils.KeepAlive(this, this.mColor.Green); }

			set
			{
				this.mColor.Green = AfterToIntOnSetOfExcludedMembersOfType(value);
				GC.KeepAlive(this);
				OnChanged(true);
			}
		}

		private static int AfterToIntOnSetOfExcludedMembersOfType(int a)
		{
			return a;
		}

		/// <summary>
		/// The blue intensity of the color (0 to 255).
		/// </summary>
		[CategoryAttribute("RGB Settings"), DescriptionAttribute("The blue intensity of the color (0 to 255).")]
		public virtual int Blue
		{
			get { return XUtils.KeepAlive(this, this.mColor.Blue); }

			set
			{
				this.mColor.Blue = AfterToIntOnSetOfExcludedMembersOfType(value);
				GC.KeepAlive(this);
				OnChanged(true);
			}
		}

		/// <summary>
		/// The gray intensity of the color (0 to 255).
		/// </summary>
		[CategoryAttribute("Grayscale Settings"), DescriptionAttribute("The gray intensity of the color (0 to 255).")]
		public virtual int Gray
		{
			get { return XUtils.KeepAlive(this, this.mColor.Gray); }

			set
			{
				this.mColor.Gray = AfterToIntOnSetOfExcludedMembersOfType(value);
				GC.KeepAlive(this);
				OnChanged(true);
			}
		}

		/// <summary>
		/// The cyan intensity of the color (0 to 100).
		/// </summary>
		[CategoryAttribute("CMYK Settings"), DescriptionAttribute("The cyan intensity of the color (0 to 100).")]
		public virtual int Cyan
		{
			get { return XUtils.KeepAlive(this, this.mColor.Cyan); }

			set
			{
				this.mColor.Cyan = AfterToIntOnSetOfExcludedMembersOfType0(value);
				GC.KeepAlive(this);
				OnChanged(true);
			}
		}

		/// <summary>
		/// The magenta intensity of the color (0 to 100).
		/// </summary>
		[CategoryAttribute("CMYK Settings"), DescriptionAttribute("The magenta intensity of the color (0 to 100).")]
		public virtual int Magenta
		{
			get { return XUtils.KeepAlive(this, this.mColor.Magenta); }

			set
			{
				this.mColor.Magenta = AfterToIntOnSetOfExcludedMembersOfType0(value);
				GC.KeepAlive(this);
				OnChanged(true);
			}
		}

		private static int AfterToIntOnSetOfExcludedMembersOfType0(int a)
		{
			return a;
		}

		/// <summary>
		/// The yellow intensity of the color (0 to 100).
		/// </summary>
		[CategoryAttribute("CMYK Settings"), DescriptionAttribute("The yellow intensity of the color (0 to 100).")]
		public virtual int Yellow
		{
			get { return XUtils.KeepAlive(this, this.mColor.Yellow); }

			set
			{
				this.mColor.Yellow = AfterToIntOnSetOfExcludedMembersOfType0(value);
				GC.KeepAlive(this);
				OnChanged(true);
			}
		}

		/// <summary>
		/// The black intensity of the color (0 to 100).
		/// </summary>
		[CategoryAttribute("CMYK Settings"), DescriptionAttribute("The black intensity of the color (0 to 100).")]
		public virtual int Black
		{
			get { return XUtils.KeepAlive(this, this.mColor.Black); }

			set
			{
				this.mColor.Black = AfterToIntOnSetOfExcludedMembersOfType0(value);
				GC.KeepAlive(this);
				OnChanged(true);
			}
		}

		/// <summary>
		/// The alpha opacity of the color (0 to 255).
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The alpha opacity of the color (0 to 255).")]
		public virtual int Alpha
		{
			get { return XUtils.KeepAlive(this, this.mColor.Alpha); }

			set
			{
				this.mColor.Alpha = AfterToIntOnSetOfExcludedMembersOfType(value);
				GC.KeepAlive(this);
				OnChanged(true);
			}
		}

		/// <summary>
		/// The components of the color in native PDF format.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The components of the color in native PDF format.")]
		public virtual IList<double> Components
		{
			get { return this.mComponents; }
		}

		internal int GetComponentCount()
		{
			return XUtils.KeepAlive(this, this.mColor.ComponentCount);
		}

		internal void SetComponentCount(int value)
		{
			this.mColor.ComponentCount = value;
			GC.KeepAlive(this);
			OnChanged(true);
		}

		internal double GetComponent(int index)
		{
			if (index < 0 || index >= this.GetComponentCount()) throw new ArgumentOutOfRangeException(am.bkj(1513028637));
			return XUtils.KeepAlive(this, this.mColor.GetComponent(index));
		}

		internal void SetComponent(int index, double value)
		{
			if (index < 0 || index >= this.GetComponentCount()) throw new ArgumentOutOfRangeException(am.bkj(1513029096));
			this.mColor.SetComponent(index, value);
			GC.KeepAlive(this);
		}

		internal delegate void OnChangedHandler(XColor color, object observer);

		/// <summary>
		/// A refreshComponents of false is used only when the list itself caused the change. The
		/// handler is cleared while it runs, so a change it makes cannot re-enter it. It is
		/// restored afterwards only if the handler did not install a new one with
		/// SetOnChangeHandler.
		/// </summary>
		internal void OnChanged(bool refreshComponents)
		{
			if (refreshComponents) this.mComponents.Refresh();

			if (this.mChangeHandler == null) return;

			var handlerAtEntry = this.mChangeHandler;
			try
			{
				this.mChangeHandler = null;
				handlerAtEntry(this, this.mObserver);
			}
			finally
			{
				// A handler set during the callback is kept instead of the one that was running.
				if (this.mChangeHandler == null) this.mChangeHandler = handlerAtEntry;
			}
		}

		/// <summary>
		/// The native color space for the set color operator.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The native color space for the set color operator.")]
		public virtual ColorOperatorType ColorSpace
		{
			get { return (ColorOperatorType)XUtils.KeepAlive(this, this.mColor.ColorSpace); }

			set
			{
				this.mColor.ColorSpace = (int)value;
				GC.KeepAlive(this);
				OnChanged(true);
			}
		}

		/// <summary>
		/// Any name that may be associated with this color. Most commonly this is used for pattern names.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Any name that may be associated with this color. Most commonly this is used for pattern names.")]
		public string Name
		{
			get { return XUtils.KeepAlive(this, this.mColor.Name); }

			set
			{
				this.mColor.Name = value;
				GC.KeepAlive(this);
				OnChanged(true);
			}
		}

		/// <summary>
		/// The color as a System.Drawing.Color.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The color as a System.Drawing.Color.")]
		public virtual System.Drawing.Color Color
		{
			// Reads the RGB projection of the current color, whatever its color space.
			get { return System.Drawing.Color.FromArgb(Alpha, Red, Green, Blue); }

			// Each assignment below raises its own change notification. The last call then
			// notifies one more time with the complete value.
			set
			{
				Red = value.R;
				Green = value.G;
				Blue = value.B;
				Alpha = value.A;

				OnChanged(true);
			}
		}

		/// <summary>
		/// Set the color.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Set the color.")]
		public virtual void SetColor(XColor color)
		{
			// The other color is copied into this color's own native color rather than shared, so
			// later edits to either color do not affect the other and an owner sees the change.
			NColor.CopyColor(this.mColor, color.mColor);
			GC.KeepAlive(this);
			GC.KeepAlive(color);

			OnChanged(true);
		}

		/// <summary>
		/// Set the color to a grayscale value.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Set the color to a grayscale value.")]
		public virtual void SetGray(int gray)
		{
			this.SetGray(gray, 255);
		}

		/// <summary>
		/// Set the color to a transparent grayscale value.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Set the color to a transparent grayscale value.")]
		public virtual void SetGray(int gray, int alpha)
		{
			this.mColor.ColorSpace = (int)ColorOperatorType.DeviceGray;
			this.mColor.Gray = gray;
			this.mColor.Alpha = alpha;
			GC.KeepAlive(this);
			OnChanged(true);
		}

		/// <summary>
		/// Set the color to a grayscale value.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Set the color to a grayscale value.")]
		public virtual void SetGray(double gray)
		{
			// An alpha of 256 is passed here, but the int overload uses 255. The alpha is divided
			// by 255, which gives AlphaD = 256/255 ≈ 1.004. SetRgb and SetCmyk do the same.
			this.SetGray(gray, 256);
		}

		/// <summary>
		/// Set the color to a transparent grayscale value.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Set the color to a transparent grayscale value.")]
		public virtual void SetGray(double gray, double alpha)
		{
			// The double overloads work on raw components. Gray and RGB use a 0–255 scale, so 128
			// becomes 0.502. CMYK uses a 0–100 scale, so 50 becomes 0.5. Alpha always uses a 0–255
			// scale.
			this.mColor.ColorSpace = (int)ColorOperatorType.DeviceGray;
			// The count is set before SetComponent, because that call needs an index below the
			// count.
			this.mColor.ComponentCount = 1;
			this.mColor.SetComponent(0, gray / 255.0);
			this.mColor.AlphaD = alpha / 255.0;
			GC.KeepAlive(this);
			OnChanged(true);
		}

		/// <summary>
		/// Set the color to an RGB value.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Set the color to an RGB value.")]
		public virtual void SetRgb(int red, int green, int blue)
		{
			this.SetRgb(red, green, blue, 255);
		}

		/// <summary>
		/// Set the color to a transparent RGB value.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Set the color to a transparent RGB value.")]
		public virtual void SetRgb(int red, int green, int blue, int alpha)
		{
			this.mColor.ColorSpace = (int)ColorOperatorType.DeviceRGB;
			this.mColor.Red = red;
			this.mColor.Green = green;
			this.mColor.Blue = blue;
			this.mColor.Alpha = alpha;
			GC.KeepAlive(this);
			OnChanged(true);
		}

		/// <summary>
		/// Set the color to an RGB value.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Set the color to an RGB value.")]
		public virtual void SetRgb(double red, double green, double blue)
		{
			this.SetRgb(red, green, blue, 256);
		}

		/// <summary>
		/// Set the color to a transparent RGB value.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Set the color to a transparent RGB value.")]
		public virtual void SetRgb(double red, double green, double blue, double alpha)
		{
			this.mColor.ColorSpace = (int)ColorOperatorType.DeviceRGB;
			this.mColor.ComponentCount = 3;
			this.mColor.SetComponent(0, red / 255.0);
			this.mColor.SetComponent(1, green / 255.0);
			this.mColor.SetComponent(2, blue / 255.0);
			this.mColor.AlphaD = alpha / 255.0;
			GC.KeepAlive(this);
			OnChanged(true);
		}

		/// <summary>
		/// Set the color to a CMYK value.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Set the color to a CMYK value.")]
		public virtual void SetCmyk(int cyan, int magenta, int yellow, int black)
		{
			this.SetCmyk(cyan, magenta, yellow, black, 255);
		}

		/// <summary>
		/// Set the color to a CMYK value.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Set the color to a CMYK value.")]
		public virtual void SetCmyk(int cyan, int magenta, int yellow, int black, int alpha)
		{
			this.mColor.ColorSpace = (int)ColorOperatorType.DeviceCMYK;
			this.mColor.Cyan = cyan;
			this.mColor.Magenta = magenta;
			this.mColor.Yellow = yellow;
			this.mColor.Black = black;
			this.mColor.Alpha = alpha;
			GC.KeepAlive(this);
			OnChanged(true);
		}

		/// <summary>
		/// Set the color to a CMYK value.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Set the color to a CMYK value.")]
		public virtual void SetCmyk(double cyan, double magenta, double yellow, double black)
		{
			this.SetCmyk(cyan, magenta, yellow, black, 256);
		}

		/// <summary>
		/// Set the color to a CMYK value.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Set the color to a CMYK value.")]
		public virtual void SetCmyk(double cyan, double magenta, double yellow, double black, double alpha)
		{
			this.mColor.ColorSpace = (int)ColorOperatorType.DeviceCMYK;
			this.mColor.ComponentCount = 4;
			this.mColor.SetComponent(0, cyan / 100.0);
			this.mColor.SetComponent(1, magenta / 100.0);
			this.mColor.SetComponent(2, yellow / 100.0);
			this.mColor.SetComponent(3, black / 100.0);
			this.mColor.AlphaD = alpha / 255.0;
			GC.KeepAlive(this);
			OnChanged(true);
		}

		/// <summary>
		/// Set the color to a set of ColorSpace PDF components.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Set the color to a set of ColorSpace PDF components.")]
		public virtual void SetComponents(double value1)
		{
			// Marks the color as using a named or indexed color space. The values are stored
			// exactly as given, with no scaling.
			this.mColor.ColorSpace = (int)ColorOperatorType.ColorSpace;
			this.mColor.ComponentCount = 1;
			this.mColor.SetComponent(0, value1);
			GC.KeepAlive(this);
			OnChanged(true);
		}

		/// <summary>
		/// Set the color to a set of ColorSpace PDF components.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Set the color to a set of ColorSpace PDF components.")]
		public virtual void SetComponents(double value1, double value2)
		{
			this.mColor.ColorSpace = (int)ColorOperatorType.ColorSpace;
			this.mColor.ComponentCount = 2;
			this.mColor.SetComponent(0, value1);
			this.mColor.SetComponent(1, value2);
			GC.KeepAlive(this);
			OnChanged(true);
		}

		/// <summary>
		/// Set the color to a set of ColorSpace PDF components.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Set the color to a set of ColorSpace PDF components.")]
		public virtual void SetComponents(double value1, double value2, double value3)
		{
			this.mColor.ColorSpace = (int)ColorOperatorType.ColorSpace;
			this.mColor.ComponentCount = 3;
			this.mColor.SetComponent(0, value1);
			this.mColor.SetComponent(1, value2);
			this.mColor.SetComponent(2, value3);
			GC.KeepAlive(this);
			OnChanged(true);
		}

		/// <summary>
		/// Set the color to a set of ColorSpace PDF components.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Set the color to a set of ColorSpace PDF components.")]
		public virtual void SetComponents(double value1, double value2, double value3, double value4)
		{
			this.mColor.ColorSpace = (int)ColorOperatorType.ColorSpace;
			this.mColor.ComponentCount = 4;
			this.mColor.SetComponent(0, value1);
			this.mColor.SetComponent(1, value2);
			this.mColor.SetComponent(2, value3);
			this.mColor.SetComponent(3, value4);
			GC.KeepAlive(this);
			OnChanged(true);
		}

		/// <summary>
		/// Set the color to a random opaque value in the current color space.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Set the color to a random opaque value in the current color space.")]
		public virtual void SetRandom()
		{
			this.mColor.Alpha = 255;

			switch (this.ColorSpace)
			{
				case ColorOperatorType.DeviceGray:
					this.mColor.Gray = sRandom.Next(256);
					break;
				case ColorOperatorType.DeviceRGB:
					this.mColor.Red = sRandom.Next(256);
					this.mColor.Green = sRandom.Next(256);
					this.mColor.Blue = sRandom.Next(256);
					break;
				case ColorOperatorType.DeviceCMYK:
					this.mColor.Cyan = sRandom.Next(101);
					this.mColor.Magenta = sRandom.Next(101);
					this.mColor.Yellow = sRandom.Next(101);
					this.mColor.Black = sRandom.Next(101);
					break;
				default:
					for (int i = 0; i < this.Components.Count; ++i)
					{
						this.mColor.SetComponent(i, sRandom.Next(256) / 255.0);
					}
					break;
			}

			GC.KeepAlive(this);
			OnChanged(true);
		}

		/// <summary>
		/// Test whether the two colors are the same.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Test whether the two colors are the same.")]
		public bool Equals(XColor other)
		{
			// Equality, the hash and ordering are all delegated to the native value comparison, so
			// the three stay consistent with each other. A null argument is unequal and sorts
			// before this color.
			bool e = other != null && this.mColor.ValueEquals(other.mColor);
			GC.KeepAlive(this);
			GC.KeepAlive(other);
			return e;
		}

		/// <summary>
		/// Test whether the two colors are the same.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Test whether the two colors are the same.")]
		public override bool Equals(object obj)
		{
			return this.Equals(obj as XColor);
		}

		/// <summary>
		/// A hash code for the XColor.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("A hash code for the XColor.")]
		public override int GetHashCode()
		{
			return XUtils.KeepAlive(this, this.mColor.GetValueHash());
		}

		public int CompareTo(XColor other)
		{
			int c = other == null ? 1 : this.mColor.Compare(other.mColor);
			GC.KeepAlive(this);
			GC.KeepAlive(other);
			return c;

		}

		/// <summary>
		/// Only one handler and observer are kept; setting a new one replaces the old. Passing null
		/// removes it.
		/// </summary>
		internal void SetOnChangeHandler(OnChangedHandler changeHandler, object observer)
		{
			mChangeHandler = changeHandler;
			mObserver = observer;
		}

		#region Fields
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		internal NColor mColor;

		/// <summary>
		/// A non-null owner means the native color belongs to someone else and must not be deleted
		/// here.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private object mOwner;

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private OnChangedHandler mChangeHandler;

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private object mObserver;

		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private XColorComponents mComponents;

		/// <summary>
		/// Wraps an existing native color. If inOwner is non-null, Dispose will not delete it.
		/// </summary>
		internal XColor(NColor color, object inOwner)
		{
			this.mColor = color;
			this.mOwner = inOwner;
			this.mComponents = new XColorComponents(this);
		}
		#endregion
	}

	/// <summary>
	/// Local mirror of the owning color's components. Edits here are pushed into the native color;
	/// a change on the native side is pulled back in by Refresh. mColor is set to null while either
	/// direction runs, so that the Collection overrides below do not write back into the color they
	/// are reading from.
	/// </summary>
	internal sealed class XColorComponents : Collection<double>
	{
		public XColorComponents(XColor color)
		{
			this.mColor = color;
			this.Refresh();
		}

		protected override void InsertItem(int index, double value)
		{
			base.InsertItem(index, value);

			// mColor is null only during Refresh or NotifyChanged, when the list is being filled
			// from the native side and must not write back.
			if (this.mColor != null)
			{
				// The count is grown before any values are written, because SetComponent rejects
				// an index at or past the current count. The native count is set directly, so no
				// refresh rebuilds this list. The loop below then rewrites the
				// shifted tail, from index onward, with the values the list held at entry.
				this.mColor.mColor.ComponentCount = this.Count;

				for (int i = index; i < this.Count; ++i)
				{
					this.mColor.SetComponent(i, base[i]);
				}

				this.NotifyChanged();
			}
		}

		protected override void SetItem(int index, double value)
		{
			base.SetItem(index, value);

			if (this.mColor != null)
			{
				this.mColor.SetComponent(index, value);
				this.NotifyChanged();
			}
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);

			if (this.mColor != null)
			{
				// The count is shrunk first, and then every element after the removed slot is
				// written again. Example: removing index 1 from [a,b,c] leaves [a,c]. The count
				// becomes 2 and slot 1 receives c.
				this.mColor.mColor.ComponentCount = this.Count;

				for (int i = index; i < this.Count; ++i)
				{
					this.mColor.SetComponent(i, base[i]);
				}

				this.NotifyChanged();
			}
		}

		protected override void ClearItems()
		{
			base.ClearItems();

			if (this.mColor != null)
			{
				this.mColor.SetComponentCount(0);
				this.NotifyChanged();
			}
		}

		private void NotifyChanged()
		{
			if (this.mColor == null) return;

			// Owner is detached for the call, so a handler that edits Components does not loop
			// back into NotifyChanged. It is restored in finally.
			var handlerAtEntry = this.mColor;
			try
			{
				this.mColor = null;
				// Passes false because this list already holds the new values; a refresh would
				// only rebuild it from the same data.
				handlerAtEntry.OnChanged(false);
			}
			finally
			{
				this.mColor = handlerAtEntry;
			}
		}

		/// <summary>
		/// Rebuilds the list from the native color. mColor is cleared first so Clear and Add do
		/// only list work. Otherwise each Add would call SetComponentCount, which calls
		/// OnChanged(true), which calls Refresh again and recurses. The finally block puts the
		/// owner back even if GetComponent throws.
		/// </summary>
		public void Refresh()
		{
			var handlerAtEntry = this.mColor;
			try
			{
				this.mColor = null;
				this.Clear();
				int count = handlerAtEntry.GetComponentCount();
				for (int i = 0; i < count; ++i)
				{
					this.Add(handlerAtEntry.GetComponent(i));
				}
			}
			finally
			{
				this.mColor = handlerAtEntry;
			}
		}

		/// <summary>
		/// Sets the native count and reloads, so the list length matches and slots hold whatever
		/// values the native color keeps.
		/// </summary>
		public void Resize(int count)
		{
			this.mColor.SetComponentCount(count);
			this.Refresh();
		}

		#region Fields
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private XColor mColor;
		#endregion
	}
}
