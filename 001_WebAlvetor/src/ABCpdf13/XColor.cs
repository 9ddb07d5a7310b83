using System;
using System.ComponentModel;
using System.Collections.Generic;

using System.Drawing;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13
{
	/// <summary>
	/// A list view of the color's components. Every change made through the list is written to the
	/// owning XColor while mColor is set; it is set whenever the list is not reloading or reporting
	/// a change.
	/// </summary>
	internal sealed class XColorComponents : System.Collections.ObjectModel.Collection<double>
	{
		[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
		private XColor mColor;

		/// <summary>
		/// The collection is built after the native color, because Refresh reads its component
		/// count straight away.
		/// </summary>
		public XColorComponents (XColor color)
		{
			mColor = color;
			Refresh ();
		}

		protected override void InsertItem (int index, double value)
		{
			//important to call base, since that does the insert
			base.InsertItem (index, value);

			if (mColor != null) {
				// Grows the native count first, because SetComponent rejects any index at or past
				// GetComponentCount.
				mColor.SetComponentCount (this.Count);

				// Every item from index onward has moved up one slot, so each one is written
				// again. Inserting x at 1 into [a, b, c] gives [a, x, b, c] and rewrites slots 1
				// to 3.
				for (int i = index; i < this.Count; i ++)
					mColor.SetComponent (i, this [i]);

				OnChanged ();
			}
		}

		protected override void SetItem (int index, double value)
		{
			//important to call base, since that does the set
			base.SetItem (index, value);
		
			if (mColor != null) {
				mColor.SetComponent (index, value);
				OnChanged ();
			}
		}
		
		protected override void RemoveItem (int index)
		{
			//important to call base, since that does the remove
			base.RemoveItem (index);
						
			if (mColor != null) {				
				// Shrinks the native count first, then rewrites the items that moved down one
				// slot.
				mColor.SetComponentCount (this.Count);

				for (int i = index; i < this.Count; i ++)
					mColor.SetComponent (i, this [i]);

				OnChanged ();
			}
		}
		
		protected override void ClearItems ()
		{
			//important to call base, since that does the clear
			base.ClearItems ();
						
			if (mColor != null) {
				mColor.SetComponentCount (0);
				OnChanged ();
			}
		}

		void OnChanged ()
		{
			if (mColor != null) {
				XColor color = mColor;
				try {
					// Detaches during the callback, so an observer that edits this list while
					// handling the change is not written back into the color a second time.
					mColor = null;
					// Passes false because the list already holds the current values; reloading it
					// here would be wasted work.
					color.OnChanged (false);
				} finally {
					mColor = color;
				}
			}
		}

		public void Refresh ()
		{
			XColor color = mColor;
			try {
				// Detaches from the color while reloading. Otherwise the Clear below would run
				// ClearItems and set the native count to 0, wiping the values before they are read
				// back.
				mColor = null;

				this.Clear ();

				int cnt = color.GetComponentCount ();
				for (int i = 0; i < cnt; i ++)
					Add (color.GetComponent (i));
			} finally {
				// Reattaches even if reading a component throws, so later edits still reach the
				// color.
				mColor = color;
			}
		}

		/// <summary>
		/// Sets the native count and reloads the list from it, so the list length matches before
		/// any values are assigned by index.
		/// </summary>
		public void Resize (int count)
		{
			mColor.SetComponentCount (count);
            this.Refresh ();
		}
	}

    /// <summary>
    /// XColor Class.
    /// </summary>
    [Category("Component"), Description("XColor Class.")]
    public class XColor : IDisposable, IEquatable<XColor>, IComparable<XColor>
    {
        [System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
        internal NColor mColor;

		#region OnChanged

		[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
		OnChangedHandler mChangeHandler;
		[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
		object mObserver;

		/// <summary>
		/// Takes ownership of the given native color, which Dispose will delete.
		/// </summary>
		internal XColor (NColor color)
		{
			mColor = color;
			mComponents = new XColorComponents (this);
		}

		#endregion

        #region Constructor, Destructor and Dispose

        /// <summary>
        /// XColor constructor.
        /// </summary>
        [Category("Settings"), Description("XColor constructor.")]
        public XColor()
        {
            // Throws if the native allocation fails, so an XColor never holds a null handle after
            // construction.
            mColor = NColor.New();
            if (mColor.IsNull)
                throw PDFException.Create("Couldn't alloc memory for color");

			mComponents = new XColorComponents (this);
        }

        [System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
        private static Random s_random = new Random ();

        /// <summary>
        /// XColor destructor.
        /// </summary>
        [Category("Settings"), Description("XColor destructor.")]
        ~XColor()
        {
            // The finalizer passes false to Dispose, so the native color is still deleted when
            // Dispose was never called.
            Dispose(false);
        }

        /// <summary>
        /// Dispose of the XColor.
        /// </summary>
        [Category("Settings"), Description("Dispose of the XColor.")]
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose of the XColor.
        /// </summary>
        [Category("Settings"), Description("Dispose of the XColor.")]
        protected virtual void Dispose(bool disposing)
        {
			// Drops the observer first, so nothing is told about a color that is being deleted.
			SetOnChangeHandler (null, null);
			
			if (!mColor.IsNull) {
                mColor.Delete();
                // Replaces the handle with an empty one, so a second Dispose or the finalizer
                // skips Delete.
                mColor = new NColor();
            }

            // Keeps this object reachable until the native calls above finish, so the finalizer
            // cannot run in the middle of them. The same reason applies to each GC.KeepAlive after
            // a native call in this class.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// A string representation of the color.
        /// </summary>
        [Category("Settings"), Description("A string representation of the color.")]
        public override string ToString ()
        {
            return String;
        }

        /// <summary>
        /// An ArrayAtom representation of the components of the color.
        /// </summary>
        [Category("Settings"), Description("An ArrayAtom representation of the components of the color.")]
        public ArrayAtom ToArrayAtom ()
        {
            ArrayAtom array = new ArrayAtom ();

            int cnt = Components.Count;
            for (int i = 0; i < cnt; i ++)
                array.Add (new NumAtom (this.Components [i]));

            return array;
        }
        #endregion

        #region Color Creation from Array

        /// <summary>
        /// Returns null when the array holds none of the searched operators, and throws when one is
        /// found but cannot be read.
        /// </summary>
        internal static XColor FromContentStream (ArrayAtom array)
        {
            int opIndex = GetLastColorOperator (array);
            if (opIndex < 0)
                return null;

            OpAtom op = array [opIndex] as OpAtom;
            if (op == null)
                throw PDFException.Create ("Color operator not found");

            Atom[] arguments = OpAtom.GetParameters (array, opIndex);
            if (arguments == null)
                throw PDFException.Create ("Color parameters not found");

            return FromOperator (arguments, op.Text);
        }
        #endregion

        #region Color Creation from Operator

		/// <summary>
		/// Create an XColor from an array of NumAtoms containing PDF color values.
		/// </summary>
		[Category ("Settings"), Description ("Create an XColor from an array of NumAtoms containing PDF color values.")]
		public static XColor FromOperator (Atom[] arguments, string op)
		{
			int argCnt = arguments.Length;

			XColor color = new XColor ();
			switch (op) {
            case "G":
            case "g":
				if (argCnt != 1)
					throw PDFException.Create ("Color gray argument count is not 1");

				color.ColorSpace = ColorOperatorType.DeviceGray;
				break;

            case "RG":
            case "rg":
				if (argCnt != 3)
					throw PDFException.Create ("Color RGB argument count is not 3");

				color.ColorSpace = ColorOperatorType.DeviceRGB;
				break;

            case "K":
            case "k":
				if (argCnt != 4)
					throw PDFException.Create ("Color gray argument count is not 4");

				color.ColorSpace = ColorOperatorType.DeviceCMYK;
				break;

			case "SC":
			case "SCN":
			case "scn":
			case "sc":
				// SCN and scn may end with a name operand. It is stored as Name and dropped from
				// the count, so the number loop below does not try to read it as a NumAtom.
				if ((op == "SCN" || op == "scn") && arguments.Length > 0 && arguments [arguments.Length - 1] is NameAtom) {
					color.Name = ((NameAtom) arguments [arguments.Length - 1]).Text;
					argCnt --;
				}

				color.ColorSpace = ColorOperatorType.ColorSpace;
				// Sets the native count before the loop, because assigning Components[i] goes
				// through SetComponent, which rejects an index at or past the count.
				color.mComponents.Resize (argCnt);
				break;

			default:
				// Releases the native color before throwing, since the caller never receives it.
				color.Dispose ();
				throw PDFException.Create ("Unknown color operator");
			}

			//set components
			for (int i = 0; i < argCnt; i ++) {
				NumAtom num = arguments [i] as NumAtom;
				if (num == null) {
					color.Dispose ();
					throw PDFException.Create ("Unable to read color arguments");
				}

				// The index assignment goes through the component list, so the value is written to
				// the native color and observers are told of each one.
				color.Components [i] = num.Real;
			}

			return color;
		}

		/// <summary>
		/// Create an XColor from an array of NumAtoms containing PDF color values.
		/// </summary>
		[Category ("Settings"), Description ("Create an XColor from an array of NumAtoms containing PDF color values.")]
		public static XColor FromArrayAtom (ArrayAtom array)
		{
			// Only 1, 3 or 4 elements are accepted; any other count throws before a native color
			// is allocated.
			int int_count = array.Count;

			switch (int_count)	{
			case 1:
			case 3:
			case 4:
				break;
			default:
				throw PDFException.Create ("Color component count is unknown");
			}

			XColor color = new XColor ();
			// Casts the count straight to ColorOperatorType. Changing that enum's numbering
			// changes which space a 1-, 3- or 4-element array gets.
			color.ColorSpace = (ColorOperatorType) int_count;

			for (int i = 0; i < int_count; ++i)	{
				NumAtom num = array [i] as NumAtom;
				if (num == null) {
					color.Dispose ();
					throw PDFException.Create ("Unable to read color components");
				}

				color.Components [i] = num.Real;
			}

			return color;
		}

        /// <summary>
        /// Create an XColor from a grayscale value.
        /// </summary>
        [Category("Settings"), Description("Create an XColor from a grayscale value.")]
        public static XColor FromGray (int gray)
        {
            XColor c = new XColor ();
            c.SetGray (gray);
            return c;
        }

        /// <summary>
        /// Create an XColor from a grayscale value.
        /// </summary>
        [Category("Settings"), Description("Create an XColor from a grayscale value.")]
        public static XColor FromGray (double gray)
        {
            XColor c = new XColor ();
            c.SetGray (gray);
            return c;
        }

        /// <summary>
        /// Create an XColor from a set of RGB component values.
        /// </summary>
        [Category("Settings"), Description("Create an XColor from a set of RGB component values.")]
        public static XColor FromRgb (int red, int green, int blue)
        {
            XColor c = new XColor ();
            c.SetRgb (red, green, blue);
            return c;
        }

        /// <summary>
        /// Create an XColor from a set of RGB component values.
        /// </summary>
        [Category("Settings"), Description("Create an XColor from a set of RGB component values.")]
        public static XColor FromRgb (double red, double green, double blue)
        {
            XColor c = new XColor ();
            c.SetRgb (red, green, blue);
            return c;
        }

        /// <summary>
        /// Create an XColor from a set of CMYK component values.
        /// </summary>
        [Category("Settings"), Description("Create an XColor from a set of CMYK component values.")]
        public static XColor FromCmyk (int cyan, int magenta, int yellow, int black)
        {
            XColor c = new XColor ();
            c.SetCmyk (cyan, magenta, yellow, black);
            return c;
        }

        /// <summary>
        /// Create an XColor from a set of CMYK component values.
        /// </summary>
        [Category("Settings"), Description("Create an XColor from a set of CMYK component values.")]
        public static XColor FromCmyk (double cyan, double magenta, double yellow, double black)
        {
            XColor c = new XColor ();
            c.SetCmyk (cyan, magenta, yellow, black);
            return c;
        }

        /// <summary>
        /// Create an XColor from a set of ColorSpace PDF components.
        /// </summary>
        [Category("Settings"), Description("Create an XColor from a set of ColorSpace PDF components.")]
        public static XColor FromComponents (double value1)
        {
            XColor c = new XColor ();
            c.SetComponents (value1);
            return c;
        }

        /// <summary>
        /// Create an XColor from a set of ColorSpace PDF components.
        /// </summary>
        [Category("Settings"), Description("Create an XColor from a set of ColorSpace PDF components.")]
        public static XColor FromComponents (double value1, double value2)
        {
            XColor c = new XColor ();
            c.SetComponents (value1, value2);
            return c;
        }

        /// <summary>
        /// Create an XColor from a set of ColorSpace PDF components.
        /// </summary>
        [Category("Settings"), Description("Create an XColor from a set of ColorSpace PDF components.")]
        public static XColor FromComponents (double value1, double value2, double value3)
        {
            XColor c = new XColor ();
            c.SetComponents (value1, value2, value3);
            return c;
        }

        /// <summary>
        /// Create an XColor from a set of ColorSpace PDF components.
        /// </summary>
        [Category("Settings"), Description("Create an XColor from a set of ColorSpace PDF components.")]
        public static XColor FromComponents (double value1, double value2, double value3, double value4)
        {
            XColor c = new XColor ();
            c.SetComponents (value1, value2, value3, value4);
            return c;
        }

        #endregion

        #region Atom Utilities

        internal static int GetLastColorOperator (ArrayAtom array)
        {
            // Only the operator names listed here are searched. When several appear, the one found
            // last is used.
            IList<Tuple<string, int>> ops = OpAtom.Find (array, "g", "rg", "k", "sc", "scn");
            if (ops.Count == 0)
                return -1;
                    
            return ops [ops.Count - 1].Item2;
        }

        /// <summary>
        /// Creates a deep copy of the current XColor.
        /// </summary>
        [Category("Settings"), Description("Creates a deep copy of the current XColor.")]
        public XColor Clone ()
        {
            // The clone gets its own native color and its own component list; this object stays
            // alive until the native Clone returns.
            return new XColor (XUtils.KeepAlive (this, mColor.Clone ()));
        }

		/// <summary>
		/// Writes the operands and then the operator at index. Index moves past each inserted atom,
		/// so the operator always lands after its operands. Device spaces must have exactly their
		/// own component count, or this throws before anything is inserted.
		/// </summary>
		internal void InsertSetColorOperator (ArrayAtom array, int index, bool stroke)
		{
			string opText; 

			ColorOperatorType cs = ColorSpace;
			switch (cs) {
				case ColorOperatorType.DeviceGray:
					if (Components.Count != 1)
						throw new ArgumentException ("Gray color must have one component");
					opText = stroke ? "G" : "g";
					break;
				case ColorOperatorType.DeviceRGB:
					if (Components.Count != 3)
						throw new ArgumentException ("RGB color must have three components");
					opText = stroke ? "RG" : "rg";
					break;
				case ColorOperatorType.DeviceCMYK:
					if (Components.Count != 4)
						throw new ArgumentException ("CMYK color must have four components");
					opText = stroke ? "K" : "k";
					break;	
				case ColorOperatorType.ColorSpace:
					opText = stroke ? "SCN" : "scn";
					break;
				default:
					throw new ArgumentException ("Bad color space");
			}

			for (int i = 0; i < Components.Count; i ++)	
				array.Insert (index ++, new NumAtom (Components [i]));
			if (cs == ColorOperatorType.ColorSpace && Name != null)
				array.Insert (index ++, new NameAtom (Name));

			array.Insert (index, new OpAtom (opText));
		}
        #endregion
		
        #region Properties

        /// <summary>
        /// A string representation of the color.
        /// </summary>
        [Category("Settings"), Description("A string representation of the color.")]
        public virtual string String
        {
            get { return XUtils.KeepAlive (this, mColor.String); }
            set 
            { 
                mColor.String = value; 
                GC.KeepAlive (this);

                OnChanged (true);
            }
        }

        /// <summary>
        /// The red intensity of the color (0 to 255).
        /// </summary>
        [Category("RGB Settings"), Description("The red intensity of the color (0 to 255).")]
        public virtual int Red 
        { 
            get { return XUtils.KeepAlive (this, mColor.Red); }
            set 
            { 
                mColor.Red = GetRgb (value); 
                GC.KeepAlive (this); 

                OnChanged (true);
            }
        }

        /// <summary>
        /// The green intensity of the color (0 to 255).
        /// </summary>
        [Category("RGB Settings"), Description("The green intensity of the color (0 to 255).")]
        public virtual int Green 
        { 
            get { return XUtils.KeepAlive (this, mColor.Green); }
            set 
            { 
                mColor.Green = GetRgb (value); 
                GC.KeepAlive (this); 

                OnChanged (true);
            }
        }

        /// <summary>
        /// The blue intensity of the color (0 to 255).
        /// </summary>
        [Category("RGB Settings"), Description("The blue intensity of the color (0 to 255).")]
        public virtual int Blue 
        { 
            get { return XUtils.KeepAlive (this, mColor.Blue); }
            set 
            { 
                mColor.Blue = GetRgb (value); 
                GC.KeepAlive (this); 

                OnChanged (true);
            }
        }

        /// <summary>
        /// The gray intensity of the color (0 to 255).
        /// </summary>
        [Category("Grayscale Settings"), Description("The gray intensity of the color (0 to 255).")]
        public virtual int Gray 
        { 
            get { return XUtils.KeepAlive (this, mColor.Gray); }
            set 
            { 
                mColor.Gray = GetRgb (value); 
                GC.KeepAlive (this); 

                OnChanged (true);
            }
        }
        
		/// <summary>
		/// Returns the value unchanged; the 0 to 255 range is not enforced here.
		/// </summary>
		private static int GetRgb (int c)
		{
			return c;
		}

		/// <summary>
		/// Returns the value unchanged; the 0 to 100 range is not enforced here.
		/// </summary>
		private static int AlignTo100 (int c)
		{
			return c;
		}

        /// <summary>
        /// The cyan intensity of the color (0 to 100).
        /// </summary>
        [Category("CMYK Settings"), Description("The cyan intensity of the color (0 to 100).")]
        public virtual int Cyan 
        { 
            get { return XUtils.KeepAlive (this, mColor.Cyan); }
            set 
            { 
                mColor.Cyan = AlignTo100 (value); 
                GC.KeepAlive (this); 

                OnChanged (true);
            }
        }

        /// <summary>
        /// The magenta intensity of the color (0 to 100).
        /// </summary>
        [Category("CMYK Settings"), Description("The magenta intensity of the color (0 to 100).")]
        public virtual int Magenta 
        { 
            get { return XUtils.KeepAlive (this, mColor.Magenta); }
            set 
            {
                mColor.Magenta = AlignTo100 (value); 
                GC.KeepAlive (this);

                OnChanged (true);
            }
        }
        
        /// <summary>
        /// The yellow intensity of the color (0 to 100).
        /// </summary>
        [Category("CMYK Settings"), Description("The yellow intensity of the color (0 to 100).")]
        public virtual int Yellow 
        {
            get { return XUtils.KeepAlive (this, mColor.Yellow); }
            set 
            { 
                mColor.Yellow = AlignTo100 (value); 
                GC.KeepAlive (this); 

                OnChanged (true);
            }
        }

        /// <summary>
        /// The black intensity of the color (0 to 100).
        /// </summary>
        [Category("CMYK Settings"), Description("The black intensity of the color (0 to 100).")]
        public virtual int Black 
        {
            get { return XUtils.KeepAlive (this, mColor.Black); }
            set 
            { 
                mColor.Black = AlignTo100 (value); 
                GC.KeepAlive (this); 

                OnChanged (true);
            }
        }

        /// <summary>
        /// The alpha opacity of the color (0 to 255).
        /// </summary>
        [Category("Settings"), Description("The alpha opacity of the color (0 to 255).")]
        public virtual int Alpha
        {
            get { return XUtils.KeepAlive (this, mColor.Alpha); }
            set
            {
                mColor.Alpha = GetRgb (value);
                GC.KeepAlive (this);

                OnChanged (true);
            }
        }

		[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
		private XColorComponents mComponents;

		internal int GetComponentCount ()
		{
			return XUtils.KeepAlive (this, mColor.ComponentCount);
		}

		/// <summary>
		/// Raises OnChanged(true), which reloads the component list from the new count.
		/// </summary>
		internal void SetComponentCount (int value)
		{
			mColor.ComponentCount = value;
			GC.KeepAlive (this);

			OnChanged (false);
		}

		internal double GetComponent (int index)
		{
			// The index is checked against the native count, not the length of the component list.
			if (index < 0 || index >= GetComponentCount ())
				throw new ArgumentOutOfRangeException ("index");

			return XUtils.KeepAlive (this, mColor.GetComponent (index));
		}

		/// <summary>
		/// Does not raise OnChanged itself; the component list raises it once after its own writes.
		/// </summary>
		internal void SetComponent (int index, double value)
		{
			if (index < 0 || index >= GetComponentCount ())
				throw new ArgumentOutOfRangeException ("index");

            mColor.SetComponent(index, value);
			GC.KeepAlive (this);
		}

        /// <summary>
        /// The components of the color in native PDF format.
        /// </summary>
        [Category("Settings"), Description("The components of the color in native PDF format.")]
        public virtual IList<double> Components
        { 
            // Returns the live list; edits to it are written straight into this color.
            get { return mComponents; }
		}
        #endregion

        #region Set Color

        /// <summary>
        /// Set the color.
        /// </summary>
        [Category("Settings"), Description("Set the color.")]
		public virtual void SetColor (XColor color)
		{
			NColor.CopyColor (mColor, color.mColor); 
            // Both objects are kept alive, because both native handles are in use during the copy.
            GC.KeepAlive (this); GC.KeepAlive (color);

            OnChanged (true);
		}


        /// <summary>
        /// Set the color to a grayscale value.
        /// </summary>
        [Category("Settings"), Description("Set the color to a grayscale value.")]
        public virtual void SetGray (int gray)
        {
            SetGray (gray, 255);
        }

        ///<overloads>
        ///<summary>
        ///Set the color to a grayscale value.
        ///</summary>
        ///<param name="gray">An int (0 to 255) specifying the gray value.</param>
        ///<param name="alpha">An int (0 to 255) specifying the alpha opacity.</param>
        ///</overloads>
        /// <summary>
        /// Set the color to a transparent grayscale value.
        /// </summary>
        [Category("Settings"), Description("Set the color to a transparent grayscale value.")]
        public virtual void SetGray (int gray, int alpha)
        {
            mColor.ColorSpace = (int)ColorOperatorType.DeviceGray;
            mColor.Gray = (int)gray;
            mColor.Alpha = (int)alpha;
            GC.KeepAlive (this);

            OnChanged (true);
        }

        /// <summary>
        /// Set the color to a grayscale value.
        /// </summary>
        [Category("Settings"), Description("Set the color to a grayscale value.")]
        public virtual void SetGray (double gray)
        {
            SetGray (gray, 255);
        }
        /// <summary>
        /// Set the color to a transparent grayscale value.
        /// </summary>
        [Category("Settings"), Description("Set the color to a transparent grayscale value.")]
        public virtual void SetGray (double gray, double alpha)
        {
            mColor.ColorSpace = (int)ColorOperatorType.DeviceGray;
            mColor.ComponentCount = 1;
            // Double inputs are on the 0 to 255 scale and are stored as 0 to 1: gray 127.5 becomes
            // 0.5.
            mColor.SetComponent (0, gray / 255d);
            mColor.AlphaD = alpha / 255d;
            GC.KeepAlive (this);

            OnChanged (true);
        }
        
        /// <summary>
        /// Set the color to an RGB value.
        /// </summary>
        [Category("Settings"), Description("Set the color to an RGB value.")]
        public virtual void SetRgb (int red, int green, int blue)
        {
            SetRgb (red, green, blue, 255);
        }
        /// <summary>
        /// Set the color to a transparent RGB value.
        /// </summary>
        [Category("Settings"), Description("Set the color to a transparent RGB value.")]
        public virtual void SetRgb (int red, int green, int blue, int alpha)
        {
            mColor.ColorSpace = (int)ColorOperatorType.DeviceRGB;
            mColor.Red = (int)red;
            mColor.Green = (int)green;
            mColor.Blue = (int)blue;
            mColor.Alpha = (int)alpha;
            GC.KeepAlive (this);

            OnChanged (true);
        }

        /// <summary>
        /// Set the color to an RGB value.
        /// </summary>
        [Category("Settings"), Description("Set the color to an RGB value.")]
        public virtual void SetRgb (double red, double green, double blue)
        {
            SetRgb (red, green, blue, 255);
        }
        /// <summary>
        /// Set the color to a transparent RGB value.
        /// </summary>
        [Category("Settings"), Description("Set the color to a transparent RGB value.")]
        public virtual void SetRgb (double red, double green, double blue, double alpha)
        {
            mColor.ColorSpace = (int)ColorOperatorType.DeviceRGB;
            mColor.ComponentCount = 3;
            // Each channel is scaled from 0 to 255 down to 0 to 1: red 51 becomes 0.2.
            mColor.SetComponent (0, red / 255d);
            mColor.SetComponent (1, green / 255d);
            mColor.SetComponent (2, blue / 255d);
            mColor.AlphaD = alpha / 255d;
            GC.KeepAlive (this);

            OnChanged (true);
        }

        /// <summary>
        /// Set the color to a CMYK value.
        /// </summary>
        [Category("Settings"), Description("Set the color to a CMYK value.")]
        public virtual void SetCmyk (int cyan, int magenta, int yellow, int black)
        {
            SetCmyk (cyan, magenta, yellow, black, 255);
        }
        ///<overloads>
        ///<summary>
        ///Set the color to a CMYK value.
        ///</summary>
        ///<param name="cyan">An int (0 to 100) specifying the cyan intensity.</param>
        ///<param name="magenta">An int (0 to 100) specifying the magenta intensity.</param>
        ///<param name="yellow">An int (0 to 100) specifying the yellow intensity.</param>
        ///<param name="black">An int (0 to 100) specifying the black intensity.</param>
        ///<param name="alpha">An int (0 to 255) specifying the alpha opacity.</param>
        ///</overloads>
        /// <summary>
        /// Set the color to a CMYK value.
        /// </summary>
        [Category("Settings"), Description("Set the color to a CMYK value.")]
        public virtual void SetCmyk (int cyan, int magenta, int yellow, int black, int alpha)
        {
            mColor.ColorSpace = (int)ColorOperatorType.DeviceCMYK;
            mColor.Cyan = (int)cyan;
            mColor.Magenta = (int)magenta;
            mColor.Yellow = (int)yellow;
            mColor.Black = (int)black;
            mColor.Alpha = (int)alpha;
            GC.KeepAlive (this);

            OnChanged (true);
        }

        /// <summary>
        /// Set the color to a CMYK value.
        /// </summary>
        [Category("Settings"), Description("Set the color to a CMYK value.")]
        public virtual void SetCmyk (double cyan, double magenta, double yellow, double black)
        {
            SetCmyk (cyan, magenta, yellow, black, 255);
        }
        /// <summary>
        /// Set the color to a CMYK value.
        /// </summary>
        [Category("Settings"), Description("Set the color to a CMYK value.")]
        public virtual void SetCmyk (double cyan, double magenta, double yellow, double black, double alpha)
        {
            mColor.ColorSpace = (int)ColorOperatorType.DeviceCMYK;
            mColor.ComponentCount = 4;
            // Double CMYK inputs are percentages stored as 0 to 1: cyan 50 becomes 0.5. Alpha
            // still uses the 0 to 255 scale.
            mColor.SetComponent (0, cyan / 100d);
            mColor.SetComponent (1, magenta / 100d);
            mColor.SetComponent (2, yellow / 100d);
            mColor.SetComponent (3, black / 100d);
            mColor.AlphaD = alpha / 255d;
            GC.KeepAlive (this);

            OnChanged (true);
        }

        /// <summary>
        /// Set the color to a set of ColorSpace PDF components.
        /// </summary>
        [Category("Settings"), Description("Set the color to a set of ColorSpace PDF components.")]
        public virtual void SetComponents (double value1)
        {
            // Values are stored as given, with no scaling, because they are already native PDF
            // component values.
            mColor.ColorSpace = (int)ColorOperatorType.ColorSpace;
			mColor.ComponentCount = 1;
            mColor.SetComponent (0, value1);
            GC.KeepAlive (this);
            OnChanged (true);
        }

        /// <summary>
        /// Set the color to a set of ColorSpace PDF components.
        /// </summary>
        [Category("Settings"), Description("Set the color to a set of ColorSpace PDF components.")]
        public virtual void SetComponents (double value1, double value2)
        {
            mColor.ColorSpace = (int)ColorOperatorType.ColorSpace;
            mColor.ComponentCount = 2;
            mColor.SetComponent (0, value1);
            mColor.SetComponent (1, value2);
            GC.KeepAlive (this);
            OnChanged (true);
        }

        /// <summary>
        /// Set the color to a set of ColorSpace PDF components.
        /// </summary>
        [Category("Settings"), Description("Set the color to a set of ColorSpace PDF components.")]
        public virtual void SetComponents (double value1, double value2, double value3)
        {
            mColor.ColorSpace = (int)ColorOperatorType.ColorSpace;
            mColor.ComponentCount = 3;
            mColor.SetComponent (0, value1);
            mColor.SetComponent (1, value2);
            mColor.SetComponent (2, value3);
            GC.KeepAlive (this);
            OnChanged (true);
        }

        /// <summary>
        /// Set the color to a set of ColorSpace PDF components.
        /// </summary>
        [Category("Settings"), Description("Set the color to a set of ColorSpace PDF components.")]
        public virtual void SetComponents (double value1, double value2, double value3, double value4)
        {
            mColor.ColorSpace = (int)ColorOperatorType.ColorSpace;
            mColor.ComponentCount = 4;
            mColor.SetComponent (0, value1);
            mColor.SetComponent (1, value2);
            mColor.SetComponent (2, value3);
            mColor.SetComponent (3, value4);
            GC.KeepAlive (this);
            OnChanged (true);
        }

        /// <summary>
        /// The native color space for the set color operator.
        /// </summary>
        [Category("Settings"), Description("The native color space for the set color operator.")]
        public virtual ColorOperatorType ColorSpace 
        { 
            get { return (ColorOperatorType)XUtils.KeepAlive (this, mColor.ColorSpace); }
            set 
            { 
                mColor.ColorSpace = (int)value; 
                GC.KeepAlive (this);
                OnChanged (true);
            } 
        }

        /// <summary>
        /// Any name that may be associated with this color. Most commonly this is used for pattern names.
        /// </summary>
        [Category ("Settings"), Description("Any name that may be associated with this color. Most commonly this is used for pattern names.")]
        public string Name
        {
            get { return XUtils.KeepAlive (this, mColor.Name); }
            set 
            { 
                mColor.Name = value;
                GC.KeepAlive (this);

                OnChanged (true);
            }
        }

        /// <summary>
        /// Set the color to a random opaque value in the current color space.
        /// </summary>
        [Category("Settings"), Description("Set the color to a random opaque value in the current color space.")]
        public virtual void SetRandom ()
        {
			// Alpha is set first, so every color space ends up opaque.
			mColor.Alpha = 255;

			int cs = (int) ColorSpace;
			switch (cs) {
				case (int) ColorOperatorType.DeviceGray:
					// Next(256) returns 0 to 255, matching the integer gray range.
					mColor.Gray = s_random.Next (256);
					break;
				case (int) ColorOperatorType.DeviceRGB:
					mColor.Red = s_random.Next (256);
					mColor.Green = s_random.Next (256);
					mColor.Blue = s_random.Next (256);
					break;
				case (int) ColorOperatorType.DeviceCMYK:
					// Next(101) returns 0 to 100 inclusive, matching the CMYK percentage range.
					mColor.Cyan = s_random.Next (101);
					mColor.Magenta = s_random.Next (101);
					mColor.Yellow = s_random.Next (101);
					mColor.Black = s_random.Next (101);
					break;
				default:
					// Other spaces keep their current component count; each component gets a value
					// from 0 to 1 in steps of 1/255.
					int cnt = Components.Count;
					for (int i = 0; i < cnt; i ++)
						mColor.SetComponent (i, s_random.Next (256) / 255d);
					break;
			}

			GC.KeepAlive (this);

			OnChanged (true);
        }

        #endregion

        #region Equals

        /// <summary>
        /// Test whether the two colors are the same.
        /// </summary>
        [Category("Settings"), Description("Test whether the two colors are the same.")]
        public bool Equals(XColor other)
        {
            // Compares the native values, not the references; a null argument is never equal.
            bool result = (other != null) && mColor.ValueEquals(other.mColor);
            GC.KeepAlive(this); GC.KeepAlive(other);
            return result;
        }

        /// <summary>
        /// Test whether the two colors are the same.
        /// </summary>
        [Category("Settings"), Description("Test whether the two colors are the same.")]
        public override bool Equals (object obj)
        {
			return Equals (obj as XColor);
        }

        /// <summary>
        /// A hash code for the XColor.
        /// </summary>
        [Category("Settings"), Description("A hash code for the XColor.")]
        public override int GetHashCode ()
        {
            // Uses the native value hash, so colors that compare equal by value get the same hash.
            return XUtils.KeepAlive (this, mColor.GetValueHash ());
        }

        #endregion
		
        public int CompareTo (XColor other)
		{
			// A null argument sorts before any color, so the result is 1.
			int result = other == null ? 1 : mColor.Compare (other.mColor);
            GC.KeepAlive (this); GC.KeepAlive(other);
            return result;
		}
		
		#region OnChanged

		internal delegate void OnChangedHandler (XColor color, object observer);

		/// <summary>
		/// Passing null for both detaches the observer. Dispose does this so no callback runs after
		/// release.
		/// </summary>
		internal void SetOnChangeHandler (OnChangedHandler changeHandler, object observer)
		{
			mChangeHandler = changeHandler;
			mObserver = observer;
		}

		/// <summary>
		/// Raises the change notification. When refreshComponents is true the component list is
		/// reloaded from the native color first. The handler is cleared during the call, so a
		/// change made inside it does not call it again.
		/// </summary>
		internal void OnChanged (bool refreshComponents)
		{
			if (refreshComponents)
				mComponents.Refresh ();

			if (mChangeHandler == null)
				return;

			OnChangedHandler handler = mChangeHandler;
			try {
				mChangeHandler = null;
				handler (this, mObserver);
			} finally {
				// Restores the handler only if the callback did not install another one, so a
				// handler set during the callback is kept.
				if (mChangeHandler == null)
					mChangeHandler = handler;
			}
		}
		#endregion

		#region System.Drawing.Color Interoperability

        /// <summary>
        /// The color as a System.Drawing.Color.
        /// </summary>
        [Category("Settings"), Description("The color as a System.Drawing.Color.")]
        public virtual Color Color
        {
            get 
            { 
                // Reads the integer channels; Color.FromArgb throws ArgumentException if any of
                // them is outside 0 to 255.
                return Color.FromArgb (this.Alpha, this.Red, this.Green, this.Blue); 
            }
            set
            {
                // Each setter already raises its own change, so observers are called once per
                // channel and once more below.
                this.Red = value.R;
                this.Green = value.G;
                this.Blue = value.B;
                this.Alpha = value.A;

                OnChanged (true);
            }
        }

        /// <summary>
        /// Sets the color using System.Drawing.Color source.
        /// </summary>
        public static implicit operator XColor(System.Drawing.Color source)
        {
            XColor xcolor = new XColor ();
            // The byte channels widen to int, so this uses the integer overload and keeps the 0 to
            // 255 scale.
            xcolor.SetRgb (source.R, source.G, source.B, source.A);
            return xcolor;
        }
        #endregion
    }
}
