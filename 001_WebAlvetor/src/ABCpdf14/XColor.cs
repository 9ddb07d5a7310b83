namespace WebAlvetor.ABCpdf14 {
    using WebAlvetor.ABCpdf14.Atoms;
    using WebAlvetor.ABCpdf14.Internal;
    using WebAlvetor.ABCpdf14.Objects;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Runtime.InteropServices;


    /// Specifies a color in many possible color spaces.
    /// Implements IDisposable.
    [Guid("93CF7B65-064B-4952-B6F8-B1412D46D4F7")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IXColor))]
    [ProgId("ABCpdf14.XColor")]
    [Category("Component")]
    [Description("XColor Class.")]
    public class XColor : IXColor, IDisposable, IEquatable<XColor>, IComparable<XColor> {
        internal delegate void OnChangedHandler(XColor color, object observer);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal NColor mColor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private OnChangedHandler OnChangedHandlerValue;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object OnChangedObserverValue;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XColorComponents ComponentsObject;

        /// <summary>
        /// Wraps an existing native color, which this instance then owns and deletes on Dispose.
        /// </summary>
        internal XColor(NColor color) {
            mColor = color;
            ComponentsObject = new XColorComponents(this);
        }
        /// XColor constructor.
        [Category("Settings")]
        [Description("XColor constructor.")]
        public XColor() {
            // The native allocation can return a null handle. That is turned into an exception so
            // no instance exists without a color.
            mColor = NColor.New();
            if (mColor.IsNull)
                throw PDFException.Create("XColor");
            ComponentsObject = new XColorComponents(this);
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static Random xiRandom = new Random();

        #region IXColor implementation

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        IComFactory IXColor.ComFactory {
            get { return ComFactory.Instance; }
        }

        #endregion


        /// Create an XColor from the last ColorSpace operators found in an array.
        /// The array to search for operators.
        internal static XColor FromContentStream(ArrayAtom array) {
            // Returns null when the array has no fill color operator. A structural mismatch throws
            // instead.
            int opIndex = GetLastColorOperator(array);
            if (opIndex < 0) return null;
            OpAtom op = array[opIndex] as OpAtom;
            if (op == null) throw PDFException.Create("");
            Atom[] arguments = OpAtom.GetParameters(array, opIndex);
            if (arguments == null) throw PDFException.Create("");
            return FromOperator(arguments, op.Text);

        }

        /// Create an XColor from an array of NumAtoms containing PDF color values.
        [Category("Settings")]
        [Description("Create an XColor from an array of NumAtoms containing PDF color values.")]
        public static XColor FromOperator(Atom[] arguments, String op) {
            XColor color;
            int count = arguments.Length;
            color = new XColor();

            switch (op) {
                case "g":
                case "G":
                    if (count != 1)
                        throw PDFException.Create("2007351");
                    color.ColorSpace = ColorOperatorType.DeviceGray;
                    break;

                case "rg":
                case "RG":
                    if (count != 3)
                        throw PDFException.Create("2007352");
                    color.ColorSpace = ColorOperatorType.DeviceRGB;
                    break;

                case "k":
                case "K":
                    if (count != 4)
                        throw PDFException.Create("2007353");
                    color.ColorSpace = ColorOperatorType.DeviceCMYK;
                    break;

                case "scn":
                case "SCN":
                    // The trailing NameAtom (for example a pattern name) is not a numeric
                    // component. It is stored in Name and left out of count, so the loop below
                    // reads only the numbers before it.
                    if (arguments.Length != 0) {
                        NameAtom mameAtom = arguments[arguments.Length - 1] as NameAtom;
                        if (mameAtom != null) {
                            color.Name = mameAtom.Text;
                            // Example: "0.2 0.5 /P1 scn" gives 3 arguments, Name "P1" and 2
                            // components.
                            count--;
                        }
                    }
                    color.ColorSpace = ColorOperatorType.ColorSpace;
                    // The component list is resized before the loop because the number of operands
                    // is not fixed for the general color space.
                    color.ComponentsObject.Resize(count);
                    break;

                case "sc":
                case "SC":
                    color.ColorSpace = ColorOperatorType.ColorSpace;
                    color.ComponentsObject.Resize(count);
                    break;

                // The object was already allocated, so it is disposed before an unknown operator
                // is rejected.
                default:
                    color.Dispose();
                    throw PDFException.Create("2007356");
            }
            // Every counted argument must be numeric. The half-built color is disposed before
            // throwing, so its native handle is not left for the finalizer.
            for (int n = 0; n < count; n++) {
                NumAtom numAtom = arguments[n] as NumAtom;
                if (numAtom == null) {
                    color.Dispose();
                    throw PDFException.Create("2007355");
                }
                color.Components[n] = numAtom.Real;
            }
            return color;
        }




        /// Create an XColor from an array of NumAtoms containing PDF color values.
        [Category("Settings")]
        [Description("Create an XColor from an array of NumAtoms containing PDF color values.")]
        public static XColor FromArrayAtom(ArrayAtom array) {
            int count = array.Count;
            switch (count) {
                case 1: // DeviceGray
                case 3: // DeviceRGB
                case 4: // DeviceCMYK
                    break;
                default:
                    throw PDFException.Create("2007356");
            }
            XColor color = new XColor();
            // The cast relies on the enum values DeviceGray, DeviceRGB and DeviceCMYK being equal
            // to their component counts 1, 3 and 4.
            color.ColorSpace = (ColorOperatorType)count;

            for (int n = 0; n < count; n++) {
                NumAtom numAtom = array[n] as NumAtom;
                if (numAtom == null) {
                    color.Dispose();
                    throw PDFException.Create("2007355");
                }

                color.Components[n] = numAtom.Real;
            }
            return color;
        }




        /// Create an XColor from a grayscale value.
        [Category("Settings")]
        [Description("Create an XColor from a grayscale value.")]
        public static XColor FromGray(int gray) {
            XColor xcolor = new XColor();
            xcolor.SetGray(gray);
            return xcolor;
        }




        /// Create an XColor from a grayscale value.
        [Category("Settings")]
        [Description("Create an XColor from a grayscale value.")]
        public static XColor FromGray(double gray) {
            XColor xcolor = new XColor();
            xcolor.SetGray(gray);
            return xcolor;
        }




        /// Create an XColor from a set of RGB component values.
        [Category("Settings")]
        [Description("Create an XColor from a set of RGB component values.")]
        public static XColor FromRgb(int red, int green, int blue) {
            XColor xcolor = new XColor();
            xcolor.SetRgb(red, green, blue);
            return xcolor;
        }




        /// Create an XColor from a set of RGB component values.
        [Category("Settings")]
        [Description("Create an XColor from a set of RGB component values.")]
        public static XColor FromRgb(double red, double green, double blue) {
            XColor xcolor = new XColor();
            xcolor.SetRgb(red, green, blue);
            return xcolor;
        }




        /// Create an XColor from a set of CMYK component values.
        [Category("Settings")]
        [Description("Create an XColor from a set of CMYK component values.")]
        public static XColor FromCmyk(int cyan, int magenta, int yellow, int black) {
            XColor xcolor = new XColor();
            xcolor.SetCmyk(cyan, magenta, yellow, black);
            return xcolor;
        }




        /// Create an XColor from a set of CMYK component values.
        [Category("Settings")]
        [Description("Create an XColor from a set of CMYK component values.")]
        public static XColor FromCmyk(double cyan, double magenta, double yellow, double black) {
            XColor xcolor = new XColor();
            xcolor.SetCmyk(cyan, magenta, yellow, black);
            return xcolor;
        }




        /// Create an XColor from a set of ColorSpace PDF components.
        [Category("Settings")]
        [Description("Create an XColor from a set of ColorSpace PDF components.")]
        public static XColor FromComponents(double value1) {
            XColor xcolor = new XColor();
            xcolor.SetComponents(value1);
            return xcolor;
        }




        /// Create an XColor from a set of ColorSpace PDF components.
        [Category("Settings")]
        [Description("Create an XColor from a set of ColorSpace PDF components.")]
        public static XColor FromComponents(double value1, double value2) {
            XColor xcolor = new XColor();
            xcolor.SetComponents(value1, value2);
            return xcolor;
        }




        /// Create an XColor from a set of ColorSpace PDF components.
        [Category("Settings")]
        [Description("Create an XColor from a set of ColorSpace PDF components.")]
        public static XColor FromComponents(double value1, double value2, double value3) {
            XColor xcolor = new XColor();
            xcolor.SetComponents(value1, value2, value3);
            return xcolor;
        }




        /// Create an XColor from a set of ColorSpace PDF components.
        [Category("Settings")]
        [Description("Create an XColor from a set of ColorSpace PDF components.")]
        public static XColor FromComponents(double value1, double value2, double value3, double value4) {
            XColor xcolor = new XColor();
            xcolor.SetComponents(value1, value2, value3, value4);
            return xcolor;
        }



        /// <summary>
        /// Only lower-case (non-stroking) operators are searched, so a stroke color is never picked
        /// up here. The last match wins, and -1 means no match was found.
        /// </summary>
        internal static int GetLastColorOperator(ArrayAtom array) {
            IList<Tuple<String, int>> ltuple = OpAtom.Find(array, new String[] { "g", "rg", "k", "sc", "scn" });
            return (ltuple.Count > 0 ? ltuple[ltuple.Count - 1].Item2 : -1);
        }



        /// Creates a deep copy of the current XColor.
        [Category("Settings")]
        [Description("Creates a deep copy of the current XColor.")]
        public XColor Clone() {
            // The clone owns a new native handle, and the source is kept alive until the copy is
            // made.
            return new XColor(XUtils.KeepAlive(this, mColor.Clone()));
        }






        /// XColor destructor.
        [Category("Settings")]
        [Description("XColor destructor.")]
        ~XColor() {
            Dispose(false);
        }



        /// Dispose of the XColor.
        [Category("Settings")]
        [Description("Dispose of the XColor.")]
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [Category("Settings")]
        [Description("Dispose of the XColor.")]
        protected virtual void Dispose(bool disposing) {
            // The change handler is detached first, so no observer is notified about a color being
            // torn down.
            SetOnChangeHandler(null, null);
            // mColor is reset to a null handle after deletion, so a second Dispose, or the
            // finalizer after an explicit Dispose, does not delete it twice.
            if (!mColor.IsNull) {
                mColor.Delete();
                mColor = new NColor();
            }

            // Keeps this object reachable until the native delete has finished.
            GC.KeepAlive(this);
        }

        /// A string representation of the color.
        [Category("Settings")]
        [Description("A string representation of the color.")]
        public override String ToString() {
            return String;
        }


        /// An ArrayAtom representation of the components of the color.
        [Category("Settings")]
        [Description("An ArrayAtom representation of the components of the color.")]
        public ArrayAtom ToArrayAtom() {
            ArrayAtom array = new ArrayAtom();
            int count = Components.Count;
            for (int n = 0; n < count; n++) array.Add(new NumAtom(Components[n]));
            return array;
        }

        /// <summary>
        /// Inserts the operands, then the operator, starting at index. The device spaces require
        /// the exact component count. For the general space, Name goes last when set, as in "0.2
        /// 0.5 /P1 scn".
        /// </summary>
        internal void InsertSetColorOperator(ArrayAtom array, int index, bool stroke) {
            String oper;
            switch (ColorSpace) {
                case ColorOperatorType.DeviceGray:
                    if (Components.Count != 1) throw new ArgumentException("1");
                    oper = stroke ? "G" : "g";
                    break;

                case ColorOperatorType.DeviceRGB:
                    if (Components.Count != 3) throw new ArgumentException("2");
                    oper = stroke ? "RG" : "rg";
                    break;

                case ColorOperatorType.DeviceCMYK:
                    if (Components.Count != 4) throw new ArgumentException("3");
                    oper = stroke ? "K" : "k";
                    break;

                case ColorOperatorType.ColorSpace:
                    oper = stroke ? "SCN" : "scn";
                    break;

                default:
                    throw new ArgumentException("4");
            }

            // index is advanced after each insert, so the operands keep their order and the
            // operator ends up last.
            for (int n = 0; n < Components.Count; n++) array.Insert(index++, new NumAtom(Components[n]));
            if (ColorSpace == ColorOperatorType.ColorSpace && Name != null) array.Insert(index++, new NameAtom(Name));
            array.Insert(index, new OpAtom(oper));
        }





        /// A string representation of the color.
        [Category("Settings")]
        [Description("A string representation of the color.")]
        public virtual String String {
            get {
                // XUtils.KeepAlive returns the native result while keeping this object reachable,
                // so the finalizer cannot free mColor during the call. Every native access below
                // follows the same pattern.
                return XUtils.KeepAlive(this, mColor.String);
            }
            set {
                mColor.String = value;

                GC.KeepAlive(this);
                OnChanged(true);
            }
        }







        /// The red intensity of the color (0 to 255).
        [Category("RGB Settings")]
        [Description("The red intensity of the color (0 to 255).")]
        public virtual int Red {
            get {
                return XUtils.KeepAlive(this, mColor.Red);
            }
            set {
                mColor.Red = RGB255(value);

                GC.KeepAlive(this);
                OnChanged(true);
            }
        }






        /// The green intensity of the color (0 to 255).
        [Category("RGB Settings")]
        [Description("The green intensity of the color (0 to 255).")]
        public virtual int Green {
            get {
                return XUtils.KeepAlive(this, mColor.Green);
            }
            set {
                mColor.Green = RGB255(value);

                GC.KeepAlive(this);
                OnChanged(true);
            }
        }







        /// The blue intensity of the color (0 to 255).
        [Category("RGB Settings")]
        [Description("The blue intensity of the color (0 to 255).")]
        public virtual int Blue {
            get {
                return XUtils.KeepAlive(this, mColor.Blue);
            }
            set {
                mColor.Blue = RGB255(value);

                GC.KeepAlive(this);
                OnChanged(true);
            }
        }







        /// The gray intensity of the color (0 to 255).
        [Category("Grayscale Settings")]
        [Description("The gray intensity of the color (0 to 255).")]
        public virtual int Gray {
            get {
                return XUtils.KeepAlive(this, mColor.Gray);
            }
            set {
                mColor.Gray = RGB255(value);

                GC.KeepAlive(this);
                OnChanged(true);
            }
        }






        /// The cyan intensity of the color (0 to 100).
        [Category("CMYK Settings")]
        [Description("The cyan intensity of the color (0 to 100).")]
        public virtual int Cyan {
            get {
                return XUtils.KeepAlive(this, mColor.Cyan);
            }
            set {
                mColor.Cyan = CMYK100(value);

                GC.KeepAlive(this);
                OnChanged(true);
            }
        }






        /// The magenta intensity of the color (0 to 100).
        [Category("CMYK Settings")]
        [Description("The magenta intensity of the color (0 to 100).")]
        public virtual int Magenta {
            get {
                return XUtils.KeepAlive(this, mColor.Magenta);
            }
            set {
                mColor.Magenta = CMYK100(value);

                GC.KeepAlive(this);
                OnChanged(true);
            }
        }






        /// The yellow intensity of the color (0 to 100).
        [Category("CMYK Settings")]
        [Description("The yellow intensity of the color (0 to 100).")]
        public virtual int Yellow {
            get {
                return XUtils.KeepAlive(this, mColor.Yellow);
            }
            set {
                mColor.Yellow = CMYK100(value);

                GC.KeepAlive(this);
                OnChanged(true);
            }
        }






        /// The black intensity of the color (0 to 100).
        [Category("CMYK Settings")]
        [Description("The black intensity of the color (0 to 100).")]
        public virtual int Black {
            get {
                return XUtils.KeepAlive(this, mColor.Black);
            }
            set {
                mColor.Black = CMYK100(value);

                GC.KeepAlive(this);
                OnChanged(true);
            }
        }






        /// The alpha opacity of the color (0 to 255).
        [Category("Settings")]
        [Description("The alpha opacity of the color (0 to 255).")]
        public virtual int Alpha {
            get {
                return XUtils.KeepAlive(this, mColor.Alpha);
            }
            set {
                mColor.Alpha = RGB255(value);

                GC.KeepAlive(this);
                OnChanged(true);
            }
        }






        /// The components of the color in native PDF format.
        [Category("Settings")]
        [Description("The components of the color in native PDF format.")]
        public virtual IList<double> Components {
            get {
                return ComponentsObject;
            }
        }

        private static int RGB255(int value) {
            return value;
        }

        private static int CMYK100(int value) {
            return value;
        }



        internal int GetComponentCount() {
            return XUtils.KeepAlive(this, mColor.ComponentCount);
        }

        internal void SetComponentCount(int value) {
            mColor.ComponentCount = value;

            GC.KeepAlive(this);
            OnChanged(false);
        }

        internal double GetComponent(int index) {
            // Non-short-circuit | is used, so both bounds are always evaluated.
            if (index < 0 | index >= GetComponentCount()) throw new ArgumentOutOfRangeException("0");
            return XUtils.KeepAlive(this, mColor.GetComponent(index));
        }

        internal void SetComponent(int index, double value) {
            if (index < 0 | index >= GetComponentCount()) throw new ArgumentOutOfRangeException("0");
            // Unlike the public setters, this raises no change notification and does not refresh
            // the components view.
            mColor.SetComponent(index, value);

            GC.KeepAlive(this);
        }



        /// <summary>
        /// Raises the change notification. The handler is cleared while it runs, so a setter it
        /// calls on this color does not call it again. It is put back afterward only if it did not
        /// install a new one.
        /// </summary>
        internal void OnChanged(bool refreshComponents) {
            // The cached components view is refreshed before observers run, so they see the new
            // values.
            if (refreshComponents) ComponentsObject.Refresh();

            OnChangedHandler handler = OnChangedHandlerValue;

            if (handler != null) {
                try {
                    // Without this, a handler that writes to this color would recurse through
                    // OnChanged without end.
                    OnChangedHandlerValue = null;
                    handler(this, OnChangedObserverValue);
                }
                finally {
                    // A handler set during the callback (including one set by Dispose) wins over
                    // the one that just ran.
                    if (OnChangedHandlerValue == null) OnChangedHandlerValue = handler;
                }
            }
        }



        /// The native color space for the set color operator.
        [Category("Settings")]
        [Description("The native color space for the set color operator.")]
        public virtual ColorOperatorType ColorSpace {
            get {
                return (ColorOperatorType)XUtils.KeepAlive(this, mColor.ColorSpace);
            }
            set {
                mColor.ColorSpace = (int)value;

                GC.KeepAlive(this);
                OnChanged(true);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int IXColor.ColorSpace {
            get {
                return XUtils.KeepAlive(this, mColor.ColorSpace);
            }
            set {
                mColor.ColorSpace = value;

                GC.KeepAlive(this);
                OnChanged(true);
            }
        }






        /// Any name that may be associated with this color. Most commonly this is used for pattern names.
        [Category("Settings")]
        [Description("Any name that may be associated with this color. Most commonly this is used for pattern names.")]
        public String Name {
            get {
                return XUtils.KeepAlive(this, mColor.Name);
            }
            set {
                mColor.Name = value;

                GC.KeepAlive(this);
                OnChanged(true);
            }
        }




        /// The color as a System.Drawing.Color.
        [Category("Settings")]
        [Description("The color as a System.Drawing.Color.")]
        public virtual Color Color {
            get {
                // The value is built from the 0–255 channel and alpha properties, whatever the
                // current color space.
                return Color.FromArgb(Alpha, Red, Green, Blue);
            }
            // Each channel setter raises its own change notification, so observers see up to four
            // intermediate colors before the final call.
            set {
                Red = value.R;
                Green = value.G;
                Blue = value.B;
                Alpha = value.A;

                // The final notification reports the finished color.
                OnChanged(true);
            }
        }

        /// Convert a System.Drawing.Color into an XColor.
        /// The value to convert.
        /// An XColor.
        public static implicit operator XColor(Color source) {
            XColor result = new XColor();
            // The implicit conversion always creates a new DeviceRGB color and carries over the
            // source alpha.
            result.SetRgb(source.R, source.G, source.B, source.A);
            return result;
        }



        /// Set the color.
        /// Source color.
        [Category("Settings")]
        [Description("Set the color.")]
        public virtual void SetColor(XColor color) {
            // The source's native state is copied into this color's handle, and both objects are
            // kept alive until the copy is done.
            NColor.CopyColor(mColor, color.mColor);

            GC.KeepAlive(this);
            GC.KeepAlive(color);
            OnChanged(true);
        }



        /// Set the color to a grayscale value.
        /// The gray intensity of the color (0 to 255).
        [Category("Settings")]
        [Description("Set the color to a grayscale value.")]
        public virtual void SetGray(int gray) {
            SetGray(gray, 255);
        }

        /// Set the color to a transparent grayscale value.
        /// The gray intensity of the color (0 to 255).
        /// The alpha opacity of the color (0 to 255).
        [Category("Settings")]
        [Description("Set the color to a transparent grayscale value.")]
        public virtual void SetGray(int gray, int alpha) {
            mColor.ColorSpace = (int)ColorOperatorType.DeviceGray;
            mColor.Gray = gray;
            mColor.Alpha = alpha;

            GC.KeepAlive(this);
            OnChanged(true);
        }



        /// Set the color to a grayscale value.
        /// The gray intensity of the color (0 to 255).
        [Category("Settings")]
        [Description("Set the color to a grayscale value.")]
        public virtual void SetGray(double gray) {
            SetGray(gray, 255.0D);
        }

        /// Set the color to a transparent grayscale value.
        /// The gray intensity of the color (0 to 255).
        /// The alpha opacity of the color (0 to 255).
        [Category("Settings")]
        [Description("Set the color to a transparent grayscale value.")]
        public virtual void SetGray(double gray, double alpha) {
            mColor.ColorSpace = (int)ColorOperatorType.DeviceGray;
            // The count is set before the components are written, so index 0 exists.
            mColor.ComponentCount = 1;
            // Gray is given on a 0–255 scale and stored as a 0–1 PDF component. For example, 127.5
            // becomes 0.5.
            mColor.SetComponent(0, gray / 255.0D);
            mColor.AlphaD = alpha / 255.0D;

            GC.KeepAlive(this);
            OnChanged(true);
        }




        /// Set the color to an RGB value.
        /// The red intensity of the color (0 to 255).
        /// The green intensity of the color (0 to 255).
        /// The blue intensity of the color (0 to 255).
        [Category("Settings")]
        [Description("Set the color to an RGB value.")]
        public virtual void SetRgb(int red, int green, int blue) {
            SetRgb(red, green, blue, 255);
        }

        /// Set the color to a transparent RGB value.
        /// The red intensity of the color (0 to 255).
        /// The green intensity of the color (0 to 255).
        /// The blue intensity of the color (0 to 255).
        /// The alpha opacity of the color (0 to 255).
        [Category("Settings")]
        [Description("Set the color to a transparent RGB value.")]
        public virtual void SetRgb(int red, int green, int blue, int alpha) {
            mColor.ColorSpace = (int)ColorOperatorType.DeviceRGB;
            mColor.Red = red;
            mColor.Green = green;
            mColor.Blue = blue;
            mColor.Alpha = alpha;

            GC.KeepAlive(this);
            OnChanged(true);
        }



        /// Set the color to an RGB value.
        /// The red intensity of the color (0 to 255).
        /// The green intensity of the color (0 to 255).
        /// The blue intensity of the color (0 to 255).
        [Category("Settings")]
        [Description("Set the color to an RGB value.")]
        public virtual void SetRgb(double red, double green, double blue) {
            SetRgb(red, green, blue, 255.0D);
        }

        /// Set the color to a transparent RGB value.
        /// The red intensity of the color (0 to 255).
        /// The green intensity of the color (0 to 255).
        /// The blue intensity of the color (0 to 255).
        /// The alpha opacity of the color (0 to 255).
        [Category("Settings")]
        [Description("Set the color to a transparent RGB value.")]
        public virtual void SetRgb(double red, double green, double blue, double alpha) {
            mColor.ColorSpace = (int)ColorOperatorType.DeviceRGB;
            mColor.ComponentCount = 3;
            // Each 0–255 channel is divided by 255. For example, 51 gives 0.2.
            mColor.SetComponent(0, red / 255.0D);
            mColor.SetComponent(1, green / 255.0D);
            mColor.SetComponent(2, blue / 255.0D);
            mColor.AlphaD = alpha / 255.0D;

            GC.KeepAlive(this);
            OnChanged(true);
        }




        /// Set the color to a CMYK value.
        /// The cyan intensity of the color (0 to 100).
        /// The magenta intensity of the color (0 to 100).
        /// The yellow intensity of the color (0 to 100).
        /// The black intensity of the color (0 to 100).
        [Category("Settings")]
        [Description("Set the color to a CMYK value.")]
        public virtual void SetCmyk(int cyan, int magenta, int yellow, int black) {
            SetCmyk(cyan, magenta, yellow, black, 255);
        }

        /// Set the color to a CMYK value.
        /// The cyan intensity of the color (0 to 100).
        /// The magenta intensity of the color (0 to 100).
        /// The yellow intensity of the color (0 to 100).
        /// The black intensity of the color (0 to 100).
        /// The alpha opacity of the color (0 to 255).
        [Category("Settings")]
        [Description("Set the color to a CMYK value.")]
        public virtual void SetCmyk(int cyan, int magenta, int yellow, int black, int alpha) {
            mColor.ColorSpace = (int)ColorOperatorType.DeviceCMYK;
            mColor.Cyan = cyan;
            mColor.Magenta = magenta;
            mColor.Yellow = yellow;
            mColor.Black = black;
            mColor.Alpha = alpha;

            GC.KeepAlive(this);
            OnChanged(true);
        }



        /// Set the color to a CMYK value.
        /// The cyan intensity of the color (0 to 100).
        /// The magenta intensity of the color (0 to 100).
        /// The yellow intensity of the color (0 to 100).
        /// The black intensity of the color (0 to 100).
        [Category("Settings")]
        [Description("Set the color to a CMYK value.")]
        public virtual void SetCmyk(double cyan, double magenta, double yellow, double black) {
            SetCmyk(cyan, magenta, yellow, black, 255.0D);
        }

        /// Set the color to a CMYK value.
        /// The cyan intensity of the color (0 to 100).
        /// The magenta intensity of the color (0 to 100).
        /// The yellow intensity of the color (0 to 100).
        /// The black intensity of the color (0 to 100).
        /// The alpha opacity of the color (0 to 255).
        [Category("Settings")]
        [Description("Set the color to a CMYK value.")]
        public virtual void SetCmyk(double cyan, double magenta, double yellow, double black, double alpha) {
            mColor.ColorSpace = (int)ColorOperatorType.DeviceCMYK;
            mColor.ComponentCount = 4;
            // CMYK inputs use a 0–100 scale, so 25 becomes 0.25, while alpha is still divided by
            // 255.
            mColor.SetComponent(0, cyan / 100.0D);
            mColor.SetComponent(1, magenta / 100.0D);
            mColor.SetComponent(2, yellow / 100.0D);
            mColor.SetComponent(3, black / 100.0D);
            mColor.AlphaD = alpha / 255.0D;

            GC.KeepAlive(this);
            OnChanged(true);
        }




        /// Set the color to a set of ColorSpace PDF components.
        /// General PDF value between 0 and 1.
        [Category("Settings")]
        [Description("Set the color to a set of ColorSpace PDF components.")]
        public virtual void SetComponents(double value1) {
            // The general color space takes the values as given, with no scaling.
            mColor.ColorSpace = (int)ColorOperatorType.ColorSpace;
            mColor.ComponentCount = 1;
            mColor.SetComponent(0, value1);

            GC.KeepAlive(this);
            OnChanged(true);
        }



        /// Set the color to a set of ColorSpace PDF components.
        /// General PDF value between 0 and 1.
        /// General PDF value between 0 and 1.
        [Category("Settings")]
        [Description("Set the color to a set of ColorSpace PDF components.")]
        public virtual void SetComponents(double value1, double value2) {
            mColor.ColorSpace = (int)ColorOperatorType.ColorSpace;
            mColor.ComponentCount = 2;
            mColor.SetComponent(0, value1);
            mColor.SetComponent(1, value2);

            GC.KeepAlive(this);
            OnChanged(true);
        }



        /// Set the color to a set of ColorSpace PDF components.
        /// General PDF value between 0 and 1.
        /// General PDF value between 0 and 1.
        /// General PDF value between 0 and 1.
        [Category("Settings")]
        [Description("Set the color to a set of ColorSpace PDF components.")]
        public virtual void SetComponents(double value1, double value2, double value3) {
            mColor.ColorSpace = (int)ColorOperatorType.ColorSpace;
            mColor.ComponentCount = 3;
            mColor.SetComponent(0, value1);
            mColor.SetComponent(1, value2);
            mColor.SetComponent(2, value3);

            GC.KeepAlive(this);
            OnChanged(true);
        }



        /// Set the color to a set of ColorSpace PDF components.
        /// General PDF value between 0 and 1.
        /// General PDF value between 0 and 1.
        /// General PDF value between 0 and 1.
        /// General PDF value between 0 and 1.
        [Category("Settings")]
        [Description("Set the color to a set of ColorSpace PDF components.")]
        public virtual void SetComponents(double value1, double value2, double value3, double value4) {
            mColor.ColorSpace = (int)ColorOperatorType.ColorSpace;
            mColor.ComponentCount = 4;
            mColor.SetComponent(0, value1);
            mColor.SetComponent(1, value2);
            mColor.SetComponent(2, value3);
            mColor.SetComponent(3, value4);

            GC.KeepAlive(this);
            OnChanged(true);
        }



        /// Set the color to a random opaque value in the current color space.
        [Category("Settings")]
        [Description("Set the color to a random opaque value in the current color space.")]
        public virtual void SetRandom() {
            // The result is always opaque. The device spaces use their integer ranges: Next(256)
            // gives 0–255 and Next(101) gives 0–100.
            mColor.Alpha = 255;
            switch (ColorSpace) {
                case ColorOperatorType.DeviceGray:
                    mColor.Gray = xiRandom.Next(256);
                    break;

                case ColorOperatorType.DeviceRGB:
                    mColor.Red = xiRandom.Next(256);
                    mColor.Green = xiRandom.Next(256);
                    mColor.Blue = xiRandom.Next(256);
                    break;

                case ColorOperatorType.DeviceCMYK:
                    mColor.Cyan = xiRandom.Next(101);
                    mColor.Magenta = xiRandom.Next(101);
                    mColor.Yellow = xiRandom.Next(101);
                    mColor.Black = xiRandom.Next(101);
                    break;

                default:
                    // Any other space fills the existing component slots with steps of 1/255
                    // between 0 and 1.
                    for (int n = 0; n < Components.Count; n++)
                        mColor.SetComponent(n, xiRandom.Next(256) / 255.0D);
                    break;
            }

            GC.KeepAlive(this);
            OnChanged(true);
        }







        /// Test whether the two colors are the same.
        [Category("Settings")]
        [Description("Test whether the two colors are the same.")]
        public bool Equals(XColor other) {
            // Compares the native color values rather than references. Null is never equal.
            bool eq = other != null && mColor.ValueEquals(other.mColor);

            GC.KeepAlive(this);
            GC.KeepAlive(other);
            return eq;
        }

        [Category("Settings")]
        [Description("Test whether the two colors are the same.")]
        public override bool Equals(object obj) {
            return Equals(obj as XColor);
        }

        [Category("Settings")]
        [Description("A hash code for the XColor.")]
        public override int GetHashCode() {
            return XUtils.KeepAlive(this, mColor.GetValueHash());
        }




        /// Compare this color to another.
        /// Source color.
        /// 0 on match.
        public int CompareTo(XColor other) {
            // A non-null color sorts after null.
            int result = other == null ? 1 : mColor.Compare(other.mColor);

            GC.KeepAlive(this);
            GC.KeepAlive(other);
            return result;
        }


        /// <summary>
        /// Only one observer is held at a time. Passing null detaches it.
        /// </summary>
        internal void SetOnChangeHandler(OnChangedHandler changeHandler, object observer) {
            OnChangedHandlerValue = changeHandler;
            OnChangedObserverValue = observer;
        }
    }
}
