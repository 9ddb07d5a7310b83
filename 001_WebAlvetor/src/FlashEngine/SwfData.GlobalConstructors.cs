using am = WebAlvetor.ABCpdf14.am;
namespace WebAlvetor.FlashEngine
{
	abstract partial class SwfData
	{
		public sealed partial class GlobalObject : SwfData.Object
		{
			internal sealed partial class Matrix : SwfData.ConstructorFunction
			{
				/// <summary>
				/// Builds a matrix starting from the identity values a=1, b=0, c=0, d=1, tx=0,
				/// ty=0. Arguments are read in order and each undefined one keeps its default, so
				/// new Matrix(2, undefined, 0, 3) gives a=2, b=0, c=0, d=3, tx=0, ty=0. Each deeper
				/// level runs only while error is still null, so the first failing argument stops
				/// all later reads. An error that ErrorIsNullOrSilent accepts is dropped and the
				/// matrix is still built from the values gathered so far.
				/// </summary>
				public override SwfData New(WebAlvetor.FlashEngine.Execution.SwfContext context, ref SwfData.CallArgs args) {
					{
						SwfData error;
						SwfData value;
						uint count;
						double matrixA = (1);
						double matrixB = (0);
						double matrixC = (0);
						double matrixD = (1);
						double tx = (0);
						double ty = (0);
						count = (args.Length);
						// With no arguments the whole block is skipped and the identity matrix is
						// pushed. This also keeps error from being read while still unassigned.
						if ((count > 0)) {
							error = args.Get(context, 0, out value);
							if ((value != SwfData.Undefined.Instance)) {
								error = value.ToDouble(context, out matrixA);
							}
							if (((error == null) && (count > 1))) {
								error = args.Get(context, 1, out value);
								if ((value != SwfData.Undefined.Instance)) {
									error = value.ToDouble(context, out matrixB);
								}
								if (((error == null) && (count > 2))) {
									error = args.Get(context, 2, out value);
									if ((value != SwfData.Undefined.Instance)) {
										error = value.ToDouble(context, out matrixC);
									}
									if (((error == null) && (count > 3))) {
										error = args.Get(context, 3, out value);
										if ((value != SwfData.Undefined.Instance)) {
											error = value.ToDouble(context, out matrixD);
										}
										if (((error == null) && (count > 4))) {
											error = args.Get(context, 4, out value);
											if ((value != SwfData.Undefined.Instance)) {
												error = value.ToDouble(context, out tx);
											}
											if (((error == null) && (count > 5))) {
												error = args.Get(context, 5, out value);
												if ((value != SwfData.Undefined.Instance)) {
													error = value.ToDouble(context, out ty);
												}
											}
										}
									}
								}
							}
							// Only an error that ErrorIsNullOrSilent rejects aborts construction.
							// Any other error lets the code fall through to the push below.
							if (!context.ErrorIsNullOrSilent(error)) {
								return error;
							}
						}
						return context.Push(new SwfData.Flash_Geom_Matrix(context.GlobalObject, matrixA, matrixB, matrixC, matrixD, tx, ty));
					}
				}
			}
			
			/// <summary>
			/// Adds no code of its own: it only passes the button prototype to
			/// BasicConstructorFunction with 0 as the last base argument.
			/// </summary>
			internal sealed class ButtonConstructorFunction : SwfData.BasicConstructorFunction
			{
				public ButtonConstructorFunction(SwfData.ConstructInfoT info, SwfData.Function funcPrototype, SwfData.Button prototype)
					 : base(info, funcPrototype, prototype, 0) {
				}
			}
			
			/// <summary>
			/// Acts both as a conversion function when called and as a wrapper factory when used
			/// with new. It also installs five constant properties on itself.
			/// </summary>
			internal sealed class NumberConstructorFunction : SwfData.Function
			{
				/// <summary>
				/// The prototype key is stored with ResetProperty rather than AddProperty because
				/// ResetProperty overwrites an existing entry, while Dictionary.Add would throw on
				/// a duplicate. The prototype then gets a DontEnum back-reference to this function.
				/// </summary>
				public NumberConstructorFunction(SwfData.ConstructInfoT info, SwfData.Function funcPrototype, SwfData.NumberObject prototype) : base(info, funcPrototype, null, 1) {
					ResetProperty(am.bkj(1512682396), prototype, WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.Fixed);
					prototype.AddProperty(am.bkj(1512682348), this, WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.DontEnum);
					// The five constants hold double.MaxValue, double.MinValue, NaN, negative
					// infinity and positive infinity. All of them are Fixed and DontEnum.
					AddProperty(am.bkj(1512679766), new SwfData.Double(double.MaxValue), WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.Fixed | WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512679718), new SwfData.Double(double.MinValue), WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.Fixed | WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512679734), SwfData.Double.NaN, WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.Fixed | WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512679692), SwfData.Double.NegativeInfinity, WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.Fixed | WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512679700), SwfData.Double.PositiveInfinity, WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.Fixed | WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.DontEnum);
				}
				
				public override int Length {
					get {
						return 1;
					}
				}
				
				public override SwfData Call(WebAlvetor.FlashEngine.Execution.SwfContext context, ref SwfData.CallArgs args) {
					if ((args.Length <= 0)) {
						return context.PushZero();
					}
					{
						double number = 0;
						SwfData value = null;
						SwfData error = args.Get(context, 0, out value) ?? value.ToDouble(context, out number);
						if ((error != null)) {
							return context.PushZeroIfSilent(error);
						}
						return context.Push(number);
					}
				}
				
				/// <summary>
				/// Wraps the converted first argument in a NumberObject, or wraps 0 when no
				/// arguments are given. If the error is one that ErrorIsNullOrSilent accepts, the
				/// object is still built from whatever number holds.
				/// </summary>
				public override SwfData New(WebAlvetor.FlashEngine.Execution.SwfContext context, ref SwfData.CallArgs args) {
					{
						double number;
						number = 0;
						if ((args.Length > 0)) {
							SwfData value = null;
							SwfData error = args.Get(context, 0, out value) ?? value.ToDouble(context, out number);
							if (!context.ErrorIsNullOrSilent(error)) {
								return error;
							}
						}
						return context.Push(new SwfData.NumberObject(context.GlobalObject, number));
					}
				}
			}
			
			/// <summary>
			/// Besides the prototype, this stores staticFunction on the constructor itself as a
			/// Fixed, DontEnum property.
			/// </summary>
			internal sealed class TextFieldConstructorFunction : SwfData.BasicConstructorFunction
			{
				public TextFieldConstructorFunction(SwfData.ConstructInfoT info, SwfData.Function funcPrototype, SwfData.TextField prototype, SwfData.Function staticFunction)
					 : base(info, funcPrototype, prototype, 0) {
					AddProperty(am.bkj(1512681095), staticFunction, WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.Fixed | WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.DontEnum);
				}
			}
			
			internal sealed class GlowFilterConstructorFunction : SwfData.BasicConstructorFunction
			{
				public GlowFilterConstructorFunction(SwfData.ConstructInfoT info, SwfData.Function funcPrototype, SwfData.Flash_Filters_GlowFilter prototype)
					 : base(info, funcPrototype, prototype, 0) {
				}
			}
			
			/// <summary>
			/// Links to its prototype the same way the number constructor does. It has no constants
			/// of its own.
			/// </summary>
			internal sealed class BooleanConstructorFunction : SwfData.Function
			{
				public BooleanConstructorFunction(SwfData.ConstructInfoT info, SwfData.Function funcPrototype, SwfData.BooleanObject prototype) : base(info, funcPrototype, null, 1) {
					ResetProperty(am.bkj(1512682396), prototype, WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.Fixed);
					prototype.AddProperty(am.bkj(1512682348), this, WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.DontEnum);
				}
				
				public override int Length {
					get {
						return 1;
					}
				}
				
				/// <summary>
				/// A missing argument leaves value as Undefined, so calling with no arguments
				/// pushes Undefined.ToBoolean(). An error that ErrorIsNullOrSilent accepts also
				/// falls through and converts whatever Get left in value.
				/// </summary>
				public override SwfData Call(WebAlvetor.FlashEngine.Execution.SwfContext context, ref SwfData.CallArgs args) {
					SwfData value = SwfData.Undefined.Instance;
					if ((args.Length > 0)) {
						SwfData error = args.Get(context, 0, out value);
						if (!context.ErrorIsNullOrSilent(error)) {
							return error;
						}
					}
					return context.Push(value.ToBoolean());
				}
				
				/// <summary>
				/// Works like Call, except the boolean result is wrapped through BooleanObject.From
				/// with the context's global object.
				/// </summary>
				public override SwfData New(WebAlvetor.FlashEngine.Execution.SwfContext context, ref SwfData.CallArgs args) {
					SwfData value = SwfData.Undefined.Instance;
					if ((args.Length > 0)) {
						SwfData error = args.Get(context, 0, out value);
						if (!context.ErrorIsNullOrSilent(error)) {
							return error;
						}
					}
					return context.Push(SwfData.BooleanObject.From(context.GlobalObject, value.ToBoolean()));
				}
			}
			
			internal sealed class MovieClipConstructorFunction : SwfData.BasicConstructorFunction
			{
				public MovieClipConstructorFunction(SwfData.ConstructInfoT info, SwfData.Function funcPrototype, SwfData.MovieClip prototype)
					 : base(info, funcPrototype, prototype, 0) {
				}
			}
			
			/// <summary>
			/// Objects of this kind cannot be created through this function. New ignores its
			/// arguments and always returns the type error from NewTypeErrorInMember.
			/// </summary>
			internal sealed class XMLNodeConstructorFunction : SwfData.ConstructorFunction
			{
				public XMLNodeConstructorFunction(SwfData.ConstructInfoT info, SwfData.Function funcPrototype, SwfData.SwfXMLNode prototype)
					 : base(info, funcPrototype, prototype, 0) {
				}
				
				public override SwfData New(WebAlvetor.FlashEngine.Execution.SwfContext context, ref SwfData.CallArgs args) {
					return context.NewTypeErrorInMember(true, am.bkj(1512681121), am.bkj(1512681139));
				}
			}
			
			internal sealed class DropShadowFilterConstructorFunction : SwfData.BasicConstructorFunction
			{
				public DropShadowFilterConstructorFunction(SwfData.ConstructInfoT info, SwfData.Function funcPrototype, SwfData.Flash_Filters_DropShadowFilter prototype)
					 : base(info, funcPrototype, prototype, 0) {
				}
			}
			
			/// <summary>
			/// New ignores every argument and always pushes a fresh filter bound to the context's
			/// global object.
			/// </summary>
			internal sealed class BitmapFilterConstructorFunction : SwfData.ConstructorFunction
			{
				public BitmapFilterConstructorFunction(SwfData.ConstructInfoT info, SwfData.Function funcPrototype, SwfData.Flash_Filters_BitmapFilter prototype)
					 : base(info, funcPrototype, prototype, 0) {
				}
				
				public override SwfData New(WebAlvetor.FlashEngine.Execution.SwfContext context, ref SwfData.CallArgs args) {
					return context.Push(new SwfData.Flash_Filters_BitmapFilter(context.GlobalObject));
				}
			}
			
			internal sealed class ErrorConstructorFunction : SwfData.Function
			{
				public ErrorConstructorFunction(SwfData.ConstructInfoT info, SwfData.Function funcPrototype, SwfData.SwfError prototype) : base(info, funcPrototype, null, 1) {
					ResetProperty(am.bkj(1512682396), prototype, WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.Fixed);
					prototype.AddProperty(am.bkj(1512682348), this, WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.DontEnum);
				}
				
				public override int Length {
					get {
						return 1;
					}
				}
				
				/// <summary>
				/// Calling the function without new builds a CallArgs with the same argument array
				/// and a default Invocation. It then forwards to New, so both forms produce a new
				/// error object.
				/// </summary>
				public override SwfData Call(WebAlvetor.FlashEngine.Execution.SwfContext context, ref SwfData.CallArgs args) {
					SwfData.CallArgs newArgs = new SwfData.CallArgs(default(SwfData.Invocation), args.Args);
					return New(context, ref newArgs);
				}
				
				/// <summary>
				/// Four cases yield a plain error object with no message stored: no arguments, an
				/// undefined first argument, and a silent error from either Get or _ToString. Any
				/// other first argument becomes the message.
				/// </summary>
				public override SwfData New(WebAlvetor.FlashEngine.Execution.SwfContext context, ref SwfData.CallArgs args) {
					if ((args.Length <= 0)) {
						return context.Push(new SwfData.SwfError(context.GlobalObject));
					}
					{
						SwfData message;
						SwfData error = args.Get(context, 0, out message);
						if ((error != null)) {
							// Silent errors are handled here by hand rather than through
							// ErrorIsNullOrSilent. This makes the result a messageless error
							// object instead of going on with an unset message.
							if ((error is SwfSilentError)) {
								return context.Push(new SwfData.SwfError(context.GlobalObject));
							}
							return error;
						}
						if ((message == SwfData.Undefined.Instance)) {
							return context.Push(new SwfData.SwfError(context.GlobalObject));
						}
						// A value that is not a string is converted through _ToString and wrapped
						// in a new SwfData.String. A SwfData.String argument is stored as it is.
						if (!(message is SwfData.String)) {
							string text;
							error = message._ToString(context, out text);
							if ((error != null)) {
								if ((error is SwfSilentError)) {
									return context.Push(new SwfData.SwfError(context.GlobalObject));
								}
								return error;
							}
							message = new SwfData.String(text);
						}
						{
							SwfData.SwfError errorObject = new SwfData.SwfError(context.GlobalObject);
							// Put can fail, for example on a context error, so its result goes
							// through the same silent-or-return check as the argument reads.
							error = errorObject.Put(context, am.bkj(1512681175), message);
							if (!context.ErrorIsNullOrSilent(error)) {
								return error;
							}
							return context.Push(errorObject);
						}
					}
				}
			}
			
			/// <summary>
			/// Builds a rectangle with the same nested, stop-at-first-error argument reading as the
			/// matrix constructor. Here there are four values that all default to 0.
			/// </summary>
			internal sealed class RectangleConstructorFunction : SwfData.ConstructorFunction
			{
				public RectangleConstructorFunction(SwfData.ConstructInfoT info, SwfData.Function funcPrototype, SwfData.Flash_Geom_Rectangle prototype)
					 : base(info, funcPrototype, prototype, 4) {
				}
				
				/// <summary>
				/// new Rectangle(5) gives x=5 and y, width and height all 0. An undefined argument
				/// in any position keeps that position at 0.
				/// </summary>
				public override SwfData New(WebAlvetor.FlashEngine.Execution.SwfContext context, ref SwfData.CallArgs args) {
					{
						SwfData error;
						SwfData value;
						uint count;
						double x = (0);
						double y = (0);
						double width = (0);
						double height = (0);
						count = (args.Length);
						if ((count > 0)) {
							error = args.Get(context, 0, out value);
							if ((value != SwfData.Undefined.Instance)) {
								error = value.ToDouble(context, out x);
							}
							if (((error == null) && (count > 1))) {
								error = args.Get(context, 1, out value);
								if ((value != SwfData.Undefined.Instance)) {
									error = value.ToDouble(context, out y);
								}
								if (((error == null) && (count > 2))) {
									error = args.Get(context, 2, out value);
									if ((value != SwfData.Undefined.Instance)) {
										error = value.ToDouble(context, out width);
									}
									if (((error == null) && (count > 3))) {
										error = args.Get(context, 3, out value);
										if ((value != SwfData.Undefined.Instance)) {
											error = value.ToDouble(context, out height);
										}
									}
								}
							}
							if (!context.ErrorIsNullOrSilent(error)) {
								return error;
							}
						}
						return context.Push(new SwfData.Flash_Geom_Rectangle(context.GlobalObject, x, y, width, height));
					}
				}
			}
		}
		
		/// <summary>
		/// A number primitive that holds an exact 32-bit integer. Every conversion is lossless or a
		/// plain cast, and none of them can fail.
		/// </summary>
		public sealed class Int32 : SwfData.Number
		{
			public int Value;
			public Int32() {
			}
			
			public Int32(int v) {
				Value = (v);
			}
			
			/// <summary>
			/// A shared instance for the value zero. Value is a public, writable field, so nothing
			/// enforces that this instance stays zero.
			/// </summary>
			public static readonly SwfData.Int32 Zero = new SwfData.Int32(0);
			
			public override string ToString() {
				return Value.ToString();
			}
			
			public override SwfDataType DataType {
				get {
					return SwfDataType.Int32;
				}
			}
			
			public override bool ToBoolean() {
				return (Value != (0));
			}
			
			public override string _ToString(SwfData.GlobalObject @global) {
				// The invariant format info keeps the text the same under any culture. ToString
				// above uses the current culture instead.
				return Value.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
			}
			
			public override double ToDouble(SwfData.GlobalObject @global) {
				return Value;
			}
			
			/// <summary>
			/// A plain cast: in an unchecked context a negative value reinterprets its bits, so -1
			/// becomes 4294967295.
			/// </summary>
			public override uint ToUInt32() {
				return (uint)Value;
			}
			
			/// <summary>
			/// Keeps only the low 16 bits in an unchecked context. For example, 65537 becomes 1 and
			/// -1 becomes 65535.
			/// </summary>
			public override ushort ToUInt16() {
				return (ushort)Value;
			}
			
			public override int ToInt32() {
				return Value;
			}
			
			/// <summary>
			/// Always succeeds, because the value is already a whole number within int range.
			/// </summary>
			public override bool TryToInteger(out int outV) {
				outV = Value;
				return true;
			}
			
			public override bool TryTruncateToInt32(out int outV) {
				outV = Value;
				return true;
			}
			
			public override SwfData _ToString(WebAlvetor.FlashEngine.Execution.SwfContext context, out string outV) {
				outV = Value.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
				return null;
			}
			
			public override SwfData ToDouble(WebAlvetor.FlashEngine.Execution.SwfContext context, out double outV) {
				outV = Value;
				return null;
			}
			
			public override SwfData ToInt32(WebAlvetor.FlashEngine.Execution.SwfContext context, out int outV) {
				outV = Value;
				return null;
			}
			
			public override SwfData TryToInteger(WebAlvetor.FlashEngine.Execution.SwfContext context, out bool outSuccessful, out int outV) {
				outV = Value;
				outSuccessful = (true);
				return null;
			}
			
			public override SwfData TryTruncateToInt32(WebAlvetor.FlashEngine.Execution.SwfContext context, out bool outSuccessful, out int outV) {
				outV = Value;
				outSuccessful = (true);
				return null;
			}
			
			/// <summary>
			/// Boxing wraps the value in a NumberObject, which is linked to the global object's
			/// number prototype and constructor.
			/// </summary>
			public override SwfData ToObject(SwfData.GlobalObject @global, out SwfData.Object outV) {
				outV = new SwfData.NumberObject(@global, Value);
				return null;
			}
		}
		
		/// <summary>
		/// Gives a read-only view of call arguments that starts at offset index. The values come
		/// from a plain array, from a script Array object, or from both.
		/// </summary>
		public sealed class InternalArguments
		{
			/// <summary>
			/// When both list and array are set, Get reads positions inside list directly and sends
			/// positions past its end to array.
			/// </summary>
			SwfData[] list;
			SwfData.Array array;
			uint index;
			public InternalArguments(SwfData[] list, uint index) {
				this.list = (list);
				this.index = (index);
			}
			
			public InternalArguments(SwfData.Array arr, uint index) {
				this.array = (arr);
				this.index = (index);
			}
			
			public InternalArguments(SwfData[] list, SwfData.Array arr, uint index) {
				this.list = (list);
				this.array = (arr);
				this.index = (index);
			}
			
			public uint Length {
				get {
					// The count comes from array whenever it is set, even if list is also set. The
					// offset is subtracted with a floor at zero: 5 items with index 2 give 3, and
					// index 7 gives 0.
					uint length = (array == null) ? ((uint)list.Length) : (array.Length);
					if ((length <= index)) {
						return 0;
					}
					return (length - index);
				}
			}
			
			/// <summary>
			/// i is made absolute by adding index, so with index 1 a request for 2 reads element 3.
			/// A null slot in list reads as Undefined. Positions outside list are looked up on
			/// array under their invariant decimal string key, such as "3".
			/// </summary>
			public SwfData Get(WebAlvetor.FlashEngine.Execution.SwfContext context, uint i, out SwfData outV) {
				i += (index);
				if ((list != null) && (((long)i) < (list.Length))) {
					outV = list[(int)i] ?? SwfData.Undefined.Instance;
					return null;
				}
				return array.Get(context, array, i.ToString(System.Globalization.NumberFormatInfo.InvariantInfo), out outV, out SwfData.Object _);
			}
			
			internal SwfData[] List {
				get {
					return list;
				}
			}
			
			internal SwfData.Array Array {
				get {
					return array;
				}
			}
			
			/// <summary>
			/// The setter moves the start of the view. Length and Get both use the new offset from
			/// then on.
			/// </summary>
			internal uint Index {
				get {
					return (index);
				}
				set {
					index = value;
				}
			}
		}
		
		/// <summary>
		/// Auto layout lets the runtime choose the field order, since nothing depends on the
		/// struct's memory layout.
		/// </summary>
		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
		public struct Invocation
		{
			public readonly SwfData.Object SuperPrototype;
			public readonly SwfData.Object Object;
			/// <summary>
			/// When obj is a SuperObject wrapper, the wrapped object is stored instead of it. For
			/// example, passing a SuperObject around object X stores X in Object.
			/// </summary>
			public Invocation(SwfData.Object superPrototype, SwfData.Object obj) {
				SuperPrototype = (superPrototype);
				if ((obj is SwfData.Function.SuperObject)) {
					Object = (obj as SwfData.Function.SuperObject).Object;
					return;
				}
				Object = (obj);
			}
		}
		
		public partial class MovieClip : SwfData.Object
		{
			SwfLineStyle lineStyle;
			SwfFillStyle fillStyle;
			protected MovieClip(SwfData.ConstructInfoT info, SwfData.Object prototype, SwfData.Function constructor) : base(info, prototype, constructor) {
			}
			
			/// <summary>
			/// A new movie clip gets its prototype and constructor from the given global object.
			/// </summary>
			public MovieClip(SwfData.GlobalObject global) : base(global.ConstructInfo, global.MovieClipPrototype, global.MovieClipConstructor) {
			}
			
			public static SwfData.MovieClip NewMovieClipPrototype(SwfData.ConstructInfoT info, SwfData.Function funcPrototype, SwfData.Object objectPrototype) {
				return new SwfData.MovieClip.MovieClipPrototype(info, funcPrototype, objectPrototype);
			}
			
			/// <summary>
			/// Delegates to the generic Object.GetNativeObject with MovieClip as the type argument.
			/// </summary>
			public static SwfData.MovieClip GetNativeObject(SwfData.Object obj) {
				return WebAlvetor.FlashEngine.SwfData.Object.GetNativeObject<SwfData.MovieClip>(obj);
			}
			
			internal sealed partial class MovieClipPrototype : SwfData.MovieClip
			{
				/// <summary>
				/// The prototype is built with a null constructor.
				/// DisplayProperties.AddMovieClipPropertiesTo installs the display properties
				/// first, and then 28 native methods are added. Each is a DelegateFunction bound to
				/// this instance and marked Fixed and DontEnum. The integer passed to each
				/// DelegateFunction ranges from 0 to 8. Because AddProperty uses Dictionary.Add, a
				/// key that repeats one already present makes construction throw.
				/// </summary>
				public MovieClipPrototype(SwfData.ConstructInfoT info, SwfData.Function funcPrototype, SwfData.Object objectPrototype) : base(info, objectPrototype, null) {
					SwfData.DisplayProperties.AddMovieClipPropertiesTo(info, funcPrototype, this);
					AddProperty(am.bkj(1512680535), new SwfData.Function.DelegateFunction(info, funcPrototype, this.qyl, 0), WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.Fixed | WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512680487), new SwfData.Function.DelegateFunction(info, funcPrototype, qym, 0), WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.Fixed | WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512680503), new SwfData.Function.DelegateFunction(info, funcPrototype, qyn, 0), WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.Fixed | WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512584307), new SwfData.Function.DelegateFunction(info, funcPrototype, qyo, 0), WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.Fixed | WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512680450), new SwfData.Function.DelegateFunction(info, funcPrototype, qyp, 1), WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.Fixed | WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512680464), new SwfData.Function.DelegateFunction(info, funcPrototype, qyq, 1), WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.Fixed | WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512680645), new SwfData.Function.DelegateFunction(info, funcPrototype, qyr, 0), WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.Fixed | WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512680617), new SwfData.Function.DelegateFunction(info, funcPrototype, qys, 0), WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.Fixed | WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512680934), new SwfData.Function.DelegateFunction(info, funcPrototype, qyt, 0), WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.Fixed | WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512680908), new SwfData.Function.DelegateFunction(info, funcPrototype, qyu, 3), WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.Fixed | WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512680914), new SwfData.Function.DelegateFunction(info, funcPrototype, qyv, 2), WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.Fixed | WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512680889), new SwfData.Function.DelegateFunction(info, funcPrototype, qyw, 2), WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.Fixed | WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512680838), new SwfData.Function.DelegateFunction(info, funcPrototype, qyx, 0), WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.Fixed | WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512680808), new SwfData.Function.DelegateFunction(info, funcPrototype, qyy, 1), WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.Fixed | WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512680824), new SwfData.Function.DelegateFunction(info, funcPrototype, qyz, 6), WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.Fixed | WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512680770), new SwfData.Function.DelegateFunction(info, funcPrototype, qza, 1), WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.Fixed | WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512680790), new SwfData.Function.DelegateFunction(info, funcPrototype, qzb, 1), WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.Fixed | WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512680762), new SwfData.Function.DelegateFunction(info, funcPrototype, qzc, 1), WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.Fixed | WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512680756), new SwfData.Function.DelegateFunction(info, funcPrototype, qzd, 1), WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.Fixed | WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512680708), new SwfData.Function.DelegateFunction(info, funcPrototype, qze, 1), WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.Fixed | WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1513075944), new SwfData.Function.DelegateFunction(info, funcPrototype, qzf, 0), WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.Fixed | WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512680726), new SwfData.Function.DelegateFunction(info, funcPrototype, qzg, 8), WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.Fixed | WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512678118), new SwfData.Function.DelegateFunction(info, funcPrototype, qzh, 2), WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.Fixed | WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512678134), new SwfData.Function.DelegateFunction(info, funcPrototype, qzi, 5), WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.Fixed | WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512678110), new SwfData.Function.DelegateFunction(info, funcPrototype, qzj, 0), WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.Fixed | WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512678056), new SwfData.Function.DelegateFunction(info, funcPrototype, qzk, 2), WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.Fixed | WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512678053), new SwfData.Function.DelegateFunction(info, funcPrototype, qzl, 2), WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.Fixed | WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512678070), new SwfData.Function.DelegateFunction(info, funcPrototype, qzm, 4), WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.Fixed | WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.DontEnum);
				}
			}
		}
		
		/// <summary>
		/// A singleton primitive: the private constructor makes Instance the only object of this
		/// class. Its numeric conversions all give 0 and its boolean conversion gives false.
		/// </summary>
		public sealed class Null : SwfData.Primitive
		{
			Null() {
			}
			
			public static readonly SwfData.Null Instance = new SwfData.Null();
			
			public override string ToString() {
				return am.bkj(1512991438);
			}
			
			public override SwfDataType DataType {
				get {
					return SwfDataType.Null;
				}
			}
			
			public override SwfData.String TypeName {
				get {
					// A new String is built on every access, so two reads give different objects
					// holding the same text.
					return new SwfData.String(am.bkj(1512991438));
				}
			}
			
			public override bool ToBoolean() {
				return false;
			}
			
			public override string _ToString(SwfData.GlobalObject @global) {
				return am.bkj(1512991438);
			}
			
			public override double ToDouble(SwfData.GlobalObject @global) {
				return 0;
			}
			
			public override uint ToUInt32() {
				return 0;
			}
			
			public override ushort ToUInt16() {
				return 0;
			}
			
			public override int ToInt32() {
				return 0;
			}
			
			public override bool TryToInteger(out int outV) {
				outV = 0;
				return true;
			}
			
			public override bool TryTruncateToInt32(out int outV) {
				outV = 0;
				return true;
			}
			
			public override SwfData _ToString(WebAlvetor.FlashEngine.Execution.SwfContext context, out string outV) {
				outV = am.bkj(1512991438);
				return null;
			}
			
			public override SwfData ToDouble(WebAlvetor.FlashEngine.Execution.SwfContext context, out double outV) {
				outV = (0);
				return null;
			}
			
			public override SwfData ToInt32(WebAlvetor.FlashEngine.Execution.SwfContext context, out int outV) {
				outV = (0);
				return null;
			}
			
			public override SwfData TryToInteger(WebAlvetor.FlashEngine.Execution.SwfContext context, out bool outSuccessful, out int outV) {
				outV = (0);
				outSuccessful = (true);
				return null;
			}
			
			public override SwfData TryTruncateToInt32(WebAlvetor.FlashEngine.Execution.SwfContext context, out bool outSuccessful, out int outV) {
				outV = (0);
				outSuccessful = (true);
				return null;
			}
			
			/// <summary>
			/// This is the only conversion in this class that fails. It sets outV to null and
			/// returns the type error produced by global.NewTypeError.
			/// </summary>
			public override SwfData ToObject(SwfData.GlobalObject @global, out SwfData.Object outV) {
				outV = null;
				return @global.NewTypeError(null, am.bkj(1512678355));
			}
		}
		
		/// <summary>
		/// Base of the number primitives such as Int32. It only provides the TypeName shared by
		/// every subclass.
		/// </summary>
		public abstract class Number : SwfData.Primitive
		{
			protected Number() {
			}
			
			public override SwfData.String TypeName {
				get {
					return new SwfData.String(am.bkj(1512574201));
				}
			}
		}
		
		public partial class NumberObject : SwfData.Object
		{
			/// <summary>
			/// The wrapped value is a double. Int32.ToObject widens its int into this field.
			/// </summary>
			public double Value;
			/// <summary>
			/// Used by NumberPrototype, which passes its own prototype and a null constructor.
			/// </summary>
			protected NumberObject(SwfData.ConstructInfoT info, SwfData.Object prototype, SwfData.Function constructor) : base(info, prototype, constructor) {
			}
			
			public NumberObject(SwfData.GlobalObject global, double v) : base(global.ConstructInfo, global.NumberPrototype, global.NumberConstructor) {
				Value = (v);
			}
			
			public static SwfData.NumberObject NewNumberPrototype(SwfData.ConstructInfoT info, SwfData.Function funcPrototype, SwfData.Object objectPrototype) {
				return new SwfData.NumberObject.NumberPrototype(info, funcPrototype, objectPrototype);
			}
			
			public override string Class {
				get {
					return am.bkj(1512681108);
				}
			}
			
			internal sealed partial class NumberPrototype : SwfData.NumberObject
			{
				/// <summary>
				/// Registers two native methods that are marked only DontEnum. The movie clip
				/// prototype marks its methods Fixed and DontEnum.
				/// </summary>
				public NumberPrototype(SwfData.ConstructInfoT info, SwfData.Function funcPrototype, SwfData.Object objectPrototype) : base(info, objectPrototype, null) {
					AddProperty(am.bkj(1512682469), new SwfData.Function.DelegateFunction(info, funcPrototype, rad, 0), WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.DontEnum);
					AddProperty(am.bkj(1512682427), new SwfData.Function.DelegateFunction(info, funcPrototype, rae, 0), WebAlvetor.FlashEngine.SwfData.Object.PropertyAttributes.DontEnum);
				}
			}
		}
		
		public partial class Object : SwfData
		{
			/// <summary>
			/// An object's own properties live in two parallel dictionaries: members holds the
			/// values and memberAttributes holds the flags. Both use the identifier comparer taken
			/// from ConstructInfoT.
			/// </summary>
			public SwfData.Object Prototype;
			public SwfData.Function Constructor;
			public SwfData.Object NativeSuperObject;
			public SwfDisplayObject DisplayObject;
			System.Collections.Generic.Dictionary<string, SwfMemberData> members;
			System.Collections.Generic.Dictionary<string, SwfData.Object.PropertyAttributes> memberAttributes;
			public SwfData.Function[] Interfaces;
			/// <summary>
			/// Leaves every field null, including members and memberAttributes. The property
			/// methods below dereference those dictionaries, so they throw NullReferenceException
			/// on an object built this way.
			/// </summary>
			protected Object(bool empty) {
			}
			
			protected Object(SwfData.ConstructInfoT info, SwfData.Object prototype, SwfData.Function constructor) {
				Prototype = (prototype);
				Constructor = (constructor);
				members = new System.Collections.Generic.Dictionary<string, SwfMemberData>(info.IdentifierComparer);
				memberAttributes = new System.Collections.Generic.Dictionary<string, SwfData.Object.PropertyAttributes>(info.IdentifierComparer);
			}
			
			public Object(SwfData.ConstructInfoT info) : this(info, null, null) {
			}
			
			public Object(SwfData.GlobalObject global) : this(global.ConstructInfo, global.ObjectPrototype, global.ObjectConstructor) {
			}
			
			public static SwfData.Object NewObjectPrototype(SwfData.ConstructInfoT info) {
				return new SwfData.Object.ObjectPrototype(info);
			}
			
			/// <summary>
			/// The cast throws InvalidCastException unless this object is the ObjectPrototype made
			/// by NewObjectPrototype. Call it only on that object, once funcPrototype exists.
			/// </summary>
			public void InitializeObjectPrototype(SwfData.ConstructInfoT info, SwfData.Function funcPrototype) {
				((SwfData.Object.ObjectPrototype)this).AddMethods(info, funcPrototype);
			}
			
			public static SwfData.Object NewObjectWithPrototype(SwfData.ConstructInfoT info, SwfData.Object prototype, SwfData.Function constructor) {
				return new SwfData.Object(info, prototype, constructor);
			}
			
			/// <summary>
			/// Returns the CLR type name, such as NumberObject, rather than a script-level string.
			/// </summary>
			public override string ToString() {
				return GetType().Name;
			}
			
			/// <summary>
			/// Subclasses override this; NumberObject, for example, returns its own key.
			/// </summary>
			public virtual string Class {
				get {
					return am.bkj(1512576312);
				}
			}
			
			/// <summary>
			/// This is the comparer passed in through ConstructInfoT when members was created.
			/// </summary>
			internal System.Collections.Generic.IEqualityComparer<string> IdentifierComparer {
				get {
					return members.Comparer;
				}
			}
			
			/// <summary>
			/// Records no attributes, so GetOwnPropertyAttributes later returns the zero value of
			/// PropertyAttributes for this key. Like the three-argument form, it throws
			/// ArgumentException if the key is already present.
			/// </summary>
			internal void AddProperty(string key, SwfMemberData value) {
				members.Add(key, value);
			}
			
			/// <summary>
			/// If the key already exists in members, Add throws before anything is written to
			/// memberAttributes, so the two dictionaries stay consistent.
			/// </summary>
			internal void AddProperty(string key, SwfMemberData value, SwfData.Object.PropertyAttributes attr) {
				members.Add(key, value);
				memberAttributes.Add(key, attr);
			}
			
			/// <summary>
			/// The indexer inserts or overwrites, so this works whether or not the key exists. Both
			/// the value and its attributes are replaced.
			/// </summary>
			internal void ResetProperty(string key, SwfMemberData value, SwfData.Object.PropertyAttributes attr) {
				members[key] = value;
				memberAttributes[key] = attr;
			}
			
			/// <summary>
			/// A missing key returns the default of SwfMemberData; only this object's own members
			/// are searched, not its prototype chain.
			/// </summary>
			internal SwfMemberData GetProperty(string key) {
				SwfMemberData value;
				members.TryGetValue(key, out value);
				return value;
			}
			
			/// <summary>
			/// A missing key, or one added without attributes, returns the zero value of
			/// PropertyAttributes.
			/// </summary>
			internal SwfData.Object.PropertyAttributes GetOwnPropertyAttributes(string key) {
				SwfData.Object.PropertyAttributes attr;
				memberAttributes.TryGetValue(key, out attr);
				return attr;
			}
		}
	}
}
