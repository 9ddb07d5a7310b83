namespace WebAlvetor.FlashEngine.Execution {
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Text;

	internal sealed partial class SwfContext {
		SwfEnvironment environment;
		SwfMachine machine;
		SwfData.GlobalObject global;
		List<SwfSpriteActions> spriteActionsList;
		KeyValueList<SwfDisplayObject, SwfClipEventActions> childList;
		DateTime timeout;
		int timeoutCheck;
		Random random;
		SwfScopeChain scopeChain;
		List<SwfAction> actionList;
		uint actionStartIndex;
		uint actionEndIndex;
		uint actionIndex;
		SwfData returnValue;
		SwfData[] registers;
		Stack<SwfData.Function> functionStack;
		Stack<SwfData> stack;
		SwfSprite target;
		NewDisplayObjectMethod newDisplayObject;
		readonly SwfDisplayList emptyDisplayList;

		public SwfContext(SwfMachine machine, SwfData.GlobalObject global, List<SwfSpriteActions> spriteActionsList, KeyValueList<SwfDisplayObject, SwfClipEventActions> childList) {
			this.machine = machine;
			this.global = global;
			this.spriteActionsList = spriteActionsList;
			this.childList = childList;
			this.random = new Random();
			this.scopeChain = SwfScopeChain.NewGlobalScopeChain(global);
			this.functionStack = new Stack<SwfData.Function>();
			this.stack = new Stack<SwfData>();
			this.emptyDisplayList = new SwfDisplayList();
		}

		#region Delegates

		/// <summary>
		/// Creates a new SwfDisplayObject for an action object.
		/// </summary>
		/// <param name="actionObj">The action object</param>
		/// <returns>The new SwfDisplayObject</returns>
		public delegate SwfDisplayObject NewDisplayObjectMethod(SwfData.Object actionObj);

		/// <summary>
		/// Runs the current actions.
		/// </summary>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public delegate SwfData RunMethod();
		#endregion

		#region Properties

		/// <summary>
		/// The current SwfEnvironment.
		/// </summary>
		public SwfEnvironment Environment {
			get { return environment; }
		}

		/// <summary>
		/// The SwfMachine.
		/// </summary>
		public SwfMachine Machine {
			get { return machine; }
		}

		/// <summary>
		/// The root SwfSprite of the current SwfEnvironment.
		/// </summary>
		public SwfSprite RootSprite {
			get { return environment.RootSprite; }
		}

		/// <summary>
		/// The global object.
		/// </summary>
		public SwfData.GlobalObject GlobalObject {
			get { return global; }
		}

		/// <summary>
		/// The list of sprite actions.
		/// </summary>
		public List<SwfSpriteActions> SpriteActionsList {
			get { return spriteActionsList; }
		}

		/// <summary>
		/// The list of children and their clip event actions.
		/// </summary>
		public KeyValueList<SwfDisplayObject, SwfClipEventActions> ChildList {
			get { return childList; }
		}

		/// <summary>
		/// true if the execution has timed out.
		/// </summary>
		public Boolean HasTimedOut {
			get { return timeoutCheck == 1; }
		}

		/// <summary>
		/// The time at which the execution times out, or null for no timeout.
		/// </summary>
		public DateTime? Timeout {
			get {
				if (timeoutCheck > 0)
					return timeout;
				return null;
			}
			set {
				if (!value.HasValue) {
					timeoutCheck = 0;
					return;
				}
				timeoutCheck = 2;
				timeout = value.Value;
			}
		}

		/// <summary>
		/// The random number generator.
		/// </summary>
		public Random Random {
			get { return random; }
		}

		/// <summary>
		/// The current SwfScopeChain.
		/// </summary>
		public SwfScopeChain ScopeChain {
			get { return scopeChain; }
		}

		/// <summary>
		/// The current list of SwfActions.
		/// </summary>
		public List<SwfAction> ActionList {
			get { return actionList; }
		}

		/// <summary>
		/// The index of the next SwfAction to run.
		/// </summary>
		public UInt32 ActionIndex {
			get { return actionIndex; }
		}

		/// <summary>
		/// The current registers.
		/// </summary>
		public SwfData[] Registers {
			get { return registers; }
		}

		/// <summary>
		/// The function currently being called, or null.
		/// </summary>
		public SwfData.Function Function {
			get {
				if (functionStack.Count > 0)
					return functionStack.Peek();
				return null;
			}
		}

		/// <summary>
		/// The SwfSprite of the current SwfEnvironment.
		/// </summary>
		public SwfSprite Sprite {
			get { return environment.Sprite; }
		}

		/// <summary>
		/// The target SwfSprite.
		/// </summary>
		public SwfSprite Target {
			get { return target; }
			set { target = value; }
		}

		/// <summary>
		/// The object used as 'this' when none is given.
		/// </summary>
		public SwfData.Object DefaultThisObject {
			get {
				if (target != null)
					return target.ActionObject;
				return global;
			}
		}

		/// <summary>
		/// The method used to create new SwfDisplayObjects.
		/// </summary>
		public NewDisplayObjectMethod NewDisplayObject {
			get { return newDisplayObject; }
			set { newDisplayObject = value; }
		}

		/// <summary>
		/// An empty SwfDisplayList.
		/// </summary>
		public SwfDisplayList EmptyDisplayList {
			get { return emptyDisplayList; }
		}
		#endregion

		#region Static Methods

		/// <summary>
		/// Converts a Double to a String.
		/// </summary>
		/// <param name="v">The Double to convert</param>
		/// <returns>The String result of the conversion</returns>
		public static String _ToString(Double v) {
			var ni = NumberFormatInfo.InvariantInfo;
			var n = Math.Abs(v);
			// Values of 0.000001 or more and below 0.0001 are written with leading zeros instead
			// of the exponent form that TO_STRING would give; NaN fails both comparisons and goes
			// through the general path.
			if (!(n >= 0.000001) || !(n < 0.0001))
				return v.ToString(TO_STRING, ni);
			if (n < 0.00001)
				return (v < 0.0 ? "-0.00000" : "0.00000") + (n * 100000.0).ToString(TO_STRING, ni).Substring(2);
			// Same scheme one decade higher: n is scaled by 10000 into [0.1, 1) before the "0."
			// prefix is stripped.
			return (v < 0.0 ? "-0.0000" : "0.0000") + (n * 10000.0).ToString(TO_STRING, ni).Substring(2);
		}

		/// <summary>
		/// Converts a Double to a String.
		/// </summary>
		/// <param name="v">The Double to convert</param>
		/// <param name="radix">The radix</param>
		/// <returns>The String result of the conversion</returns>
		public static String _ToString(Double v, Int32 radix) {
			if (v == 0.0)
				return "0";
			if (Double.IsInfinity(v) || Double.IsNaN(v))
				return v.ToString(NumberFormatInfo.InvariantInfo);
			var sb = new StringBuilder();
			if (v < 0.0)
				sb.Append('-');
			Double v0 = Math.Abs(v);
			// exp is the position of the leading digit in the given radix. For example 255 in
			// radix 16 gives floor(log16 255) = 1, so the loop below writes two digits.
			var exp = (Int32)Math.Floor(Math.Log(v0, radix));
			// Beyond these radix-dependent exponent limits the output switches to mantissa plus
			// exponent notation; the limits are wider for small radixes because their digit
			// strings grow faster.
			if (radix < 4 ? exp >= 32 || exp < -32 : radix < 8 ? exp >= 11 || exp < -11 : exp >= 21 || exp < -6) {
				// For subnormal values, Math.Pow(radix, exp) underflows or loses precision, so the
				// value is divided by the square root of the power twice.
				if (v0 < 2.2250738585072014E-308) {
					var sp = Math.Pow(radix, exp / 2.0);
					v0 = v0 / sp / sp;
				} else
					v0 /= Math.Pow(radix, exp);
				// After the division v0 lies in [1, radix), so the truncated integer is a single
				// digit index into TO_INT32_MAPPING.
				int v1 = (Int32)Math.Truncate(v0);
				sb.Append(TO_INT32_MAPPING[v1]);
				if ((v0 -= v1) != 0.0) {
					sb.Append('.');
					do {
						v0 *= radix;
						v1 = (Int32)Math.Truncate(v0);
						sb.Append(TO_INT32_MAPPING[v1]);
					} while ((v0 -= v1) != 0.0);
				}
				// Positive exponents get an explicit "+"; a negative exponent already carries its
				// "-" sign.
				sb.Append(exp > 0 ? "e+" : "e").Append(exp.ToString(NumberFormatInfo.InvariantInfo));
			} else {
				if (exp < 0)
					sb.Append("0.");
				else {
					do {
						var r0 = Math.Pow(radix, exp);
						// Floating-point division can round the digit up by one, so it is
						// corrected downward when v0 * r0 would exceed the remaining value.
						int v0i = (Int32)Math.Truncate(v0 / r0);
						if (v0 < v0i * r0)
							v0i--;
						v0 -= v0i * r0;
						sb.Append(TO_INT32_MAPPING[v0i]);
					} while (--exp >= 0);
					// Integers end here with no fractional part; otherwise the loop below emits
					// fractional digits until the remainder is exactly zero.
					if (v0 == 0.0)
						return sb.ToString();
					sb.Append('.');
				}
				Int32 v1;
				// Each step shifts one digit left of the point. The loop ends only when the
				// remainder is exactly 0.0, which a finite binary double always reaches because
				// radix multiplication eventually clears its bits.
				do {
					v0 *= radix;
					v1 = (Int32)Math.Truncate(v0);
					sb.Append(TO_INT32_MAPPING[v1]);
				} while ((v0 -= v1) != 0.0);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Converts a String to a Double.
		/// </summary>
		/// <param name="v">The String to convert</param>
		/// <returns>The Double result of the conversion</returns>
		public static Double ToDouble(String v) {
			var ci = NumberFormatInfo.InvariantInfo;
			Double d;
			// Strings that the invariant culture accepts as a whole parse directly; the code below
			// handles hex, leading garbage after a numeric prefix, and infinity symbols.
			if (Double.TryParse(v, NumberStyles.Float, ci, out d))
				return d;
			Int32 i, z = v.Length;
			for (i = 0; i < z; i++)
				if (!Char.IsWhiteSpace(v[i]))
					break;
			// A string that is empty or all whitespace becomes NaN.
			if (i >= z)
				return Double.NaN;
			var s = ci.PositiveInfinitySymbol;
			// An infinity symbol at the start of the trimmed text wins even if other characters
			// follow it.
			if (z - i >= s.Length && String.CompareOrdinal(v, i, s, 0, s.Length) == 0)
				return Double.PositiveInfinity;
			s = ci.NegativeInfinitySymbol;
			if (z - i >= s.Length && String.CompareOrdinal(v, i, s, 0, s.Length) == 0)
				return Double.NegativeInfinity;
			Int32 j = i; Char c;
			// A lone sign with nothing after it is NaN. The sign is kept at v[i] so later branches
			// can re-check it for negation.
			if ((c = v[j]) == '-' || c == '+')
				if (++j >= z)
					return Double.NaN;
			// "0x" needs at least one hex digit after it to count as hex. Otherwise parsing falls
			// through to decimal, which reads the "0" and stops at the "x".
			if (j + 2 < z && v[j] == '0') {
				c = v[j + 1];
				if (c == 'x' || c == 'X') {
					c = v[j + 2];
					if (c >= '0' && c <= '9' || c >= 'A' && c <= 'F' || c >= 'a' && c <= 'f') {
						d = 0.0;
						j += 2;
						// Hex digits are read until the first non-hex character, and the rest is
						// ignored. For example "0x1Fz" gives 31.
						do {
							c = v[j];
							if (c >= '0' && c <= '9')
								d = c - '0' + 16.0 * d;
							else if (c >= 'A' && c <= 'F')
								d = c - 'A' + 10 + 16.0 * d;
							else if (c >= 'a' && c <= 'f')
								d = c - 'a' + 10 + 16.0 * d;
							else
								break;
						} while (++j < z);
						// The sign is applied by hand because the accumulation above never sees
						// it.
						return v[i] == '-' ? -d : d;
					}
				}
			}
			// f records whether at least one digit appeared before or after the decimal point, so
			// "." or "-." alone yields NaN.
			Boolean f = false;
			if ((c = v[j]) >= '0' && c <= '9') {
				f = true;
				while (++j < z) {
					c = v[j];
					if (c < '0' || c > '9')
						break;
				}
			}
			if (j < z && v[j] == '.') {
				if (++j < z) {
					if ((c = v[j]) >= '0' && c <= '9')
						f = true;
					while (++j < z) {
						if ((c = v[j]) < '0' || c > '9')
							break;
					}
				}
			}
			if (!f)
				return Double.NaN;
			// An exponent marker is consumed even if no digits follow; TryParse then rejects the
			// prefix and the overflow fallback below is used.
			if (j < z && ((c = v[j]) == 'e' || c == 'E')) {
				if (++j < z) {
					if ((c = v[j]) == '-' || c == '+')
						j++;
					while (j < z && (c = v[j]) >= '0' && c <= '9')
						j++;
				}
			}
			// Only the longest numeric prefix is parsed, so trailing text such as "12px" gives 12.
			if (Double.TryParse(v.Substring(i, j - i), NumberStyles.Float, ci, out d))
				return d;
			// If the prefix still fails to parse, the cause is taken to be magnitude overflow, and
			// the result is signed infinity. This branch also covers a dangling exponent such as
			// "1e".
			return v[i] == '-' ? Double.NegativeInfinity : Double.PositiveInfinity;
		}

		/// <summary>
		/// Converts a String to an Int32.
		/// </summary>
		/// <param name="v">The String to convert</param>
		/// <returns>The Int32 result of the conversion</returns>
		public static Int32 ToInt32(String v) {
			return SwfContext.ToInt32(SwfContext.ToDouble(v));
		}

		/// <summary>
		/// Converts a Double to an Int32.
		/// </summary>
		/// <param name="v">The Double to convert</param>
		/// <returns>The Int32 result of the conversion</returns>
		public static Int32 ToInt32(Double v) {
			if (Double.IsInfinity(v) || Double.IsNaN(v))
				return 0;
			// Wraps modulo 2^32 the way a script integer conversion does. IEEERemainder returns a
			// value in [-2^31, 2^31], so only +2^31 needs the subtraction below. For example
			// 4294967297 becomes 1.
			v = Math.IEEERemainder(Math.Truncate(v), 4294967296.0);
			// The exact midpoint 2147483648 maps to Int32.MinValue.
			if (v > 2147483647.0)
				return (Int32)(v - 4294967296.0);
			return (Int32)v;
		}

		/// <summary>
		/// Attempts to convert a String to an Int32.
		/// </summary>
		/// <param name="v">The String to convert</param>
		/// <param name="outV">The Int32 result of the conversion</param>
		/// <returns>true if the conversion is valid</returns>
		public static Boolean TryToInteger(String v, out Int32 outV) {
			return TryToInteger(ToDouble(v), out outV);
		}

		/// <summary>
		/// Attempts to convert a Double to an Int32.
		/// </summary>
		/// <param name="v">The Double to convert</param>
		/// <param name="outV">The Int32 result of the conversion</param>
		/// <returns>true if the conversion is valid</returns>
		public static Boolean TryToInteger(Double v, out Int32 outV) {
			if (Double.IsNaN(v)) {
				outV = 0;
				// NaN counts as a valid conversion to 0, unlike out-of-range values, which fail.
				return true;
			}
			return TryTruncateToInt32(v, out outV);
		}

		/// <summary>
		/// Attempts to truncate a String to an Int32.
		/// </summary>
		/// <param name="v">The String to convert</param>
		/// <param name="outV">The Int32 result of the conversion</param>
		/// <returns>true if the conversion is valid</returns>
		public static Boolean TryTruncateToInt32(String v, out Int32 outV) {
			return TryTruncateToInt32(ToDouble(v), out outV);
		}

		/// <summary>
		/// Attempts to truncate a Double to an Int32.
		/// </summary>
		/// <param name="v">The Double to convert</param>
		/// <param name="outV">The Int32 result of the conversion</param>
		/// <returns>true if the conversion is valid</returns>
		public static Boolean TryTruncateToInt32(Double v, out Int32 outV) {
			v = Math.Truncate(v);
			// NaN fails both comparisons and is rejected here; TryToInteger handles it before
			// calling this.
			if (v >= Int32.MinValue && v <= Int32.MaxValue) {
				outV = (Int32)v;
				return true;
			}
			outV = 0;
			return false;
		}
		#endregion

		#region Error Methods

		/// <summary>
		/// Creates a new SyntaxError.
		/// </summary>
		/// <param name="pushUndefined">true pushes Undefined onto the Stack</param>
		/// <param name="message">The error message</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData NewSyntaxError(Boolean pushUndefined, String message) {
			return global.NewSyntaxError(pushUndefined ? this : null, message);
		}

		/// <summary>
		/// Creates a new TypeError for a method.
		/// </summary>
		/// <param name="pushUndefined">true pushes Undefined onto the Stack</param>
		/// <param name="name">The name of the method</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData NewTypeErrorIn(Boolean pushUndefined, String name) {
			return NewTypeError(pushUndefined, TYPE_ERROR_IN + name + TYPE_ERROR_IN2);
		}

		/// <summary>
		/// Creates a new TypeError for a Constructor.
		/// </summary>
		/// <param name="pushUndefined">true pushes Undefined onto the Stack</param>
		/// <param name="name">The name of the constructor</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData NewTypeErrorInNew(Boolean pushUndefined, String name) {
			return NewTypeError(pushUndefined, TYPE_ERROR_IN_NEW + name + TYPE_ERROR_IN2);
		}

		/// <summary>
		/// Creates a new TypeError for a Constructor.
		/// </summary>
		/// <param name="pushUndefined">true pushes Undefined onto the Stack</param>
		/// <param name="nameSpace">The name of the class in the package</param>
		/// <param name="className">The name of the class</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData NewTypeErrorInNew(Boolean pushUndefined, String nameSpace, String className) {
			return NewTypeError(pushUndefined, TYPE_ERROR_IN_NEW + nameSpace + TYPE_ERROR_IN2 + className + TYPE_ERROR_IN2);
		}

		/// <summary>
		/// Creates a new TypeError for a member.
		/// </summary>
		/// <param name="pushUndefined">true pushes Undefined onto the Stack</param>
		/// <param name="className">The name of the class</param>
		/// <param name="member">The name of the member</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData NewTypeErrorInMember(Boolean pushUndefined, String className, String member) {
			return NewTypeError(pushUndefined, TYPE_ERROR_IN + className + TYPE_ERROR_IN2 + member + TYPE_ERROR_IN2);
		}

		/// <summary>
		/// Creates a new TypeError for a member.
		/// </summary>
		/// <param name="pushUndefined">true pushes Undefined onto the Stack</param>
		/// <param name="nameSpace">The name of the namespace</param>
		/// <param name="className">The name of the class</param>
		/// <param name="member">The name of the member</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData NewTypeErrorInMember(Boolean pushUndefined, String nameSpace, String className, String member) {
			return NewTypeError(pushUndefined, TYPE_ERROR_IN + nameSpace + TYPE_ERROR_IN2 + className + TYPE_ERROR_IN2 + member + TYPE_ERROR_IN2);
		}

		/// <summary>
		/// Creates a new TypeError.
		/// </summary>
		/// <param name="pushUndefined">true pushes Undefined onto the Stack</param>
		/// <param name="message">The error message</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData NewTypeError(Boolean pushUndefined, String message) {
			return global.NewTypeError(pushUndefined ? this : null, message);
		}

		/// <summary>
		/// Creates a new RangeError for a Constructor.
		/// </summary>
		/// <param name="pushUndefined">true pushes Undefined onto the Stack</param>
		/// <param name="name">The name of the constructor</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData NewRangeErrorInNew(Boolean pushUndefined, String name) {
			return NewRangeError(pushUndefined, RANGE_ERROR_IN_NEW + name + TYPE_ERROR_IN2);
		}

		public SwfData NewRangeErrorInInit(Boolean pushUndefined, String name) {
			// RANGE_ERROR_IN_INIT is completed here with a literal suffix, unlike the other
			// builders, which use TYPE_ERROR_IN2.
			return NewRangeError(pushUndefined, RANGE_ERROR_IN_INIT + name + ") during construction.");
		}

		/// <summary>
		/// Creates a new RangeError for a member.
		/// </summary>
		/// <param name="pushUndefined">true pushes Undefined onto the Stack</param>
		/// <param name="className">The name of the class</param>
		/// <param name="member">The name of the member</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData NewRangeErrorInMember(Boolean pushUndefined, String className, String member) {
			return NewRangeError(pushUndefined, RANGE_ERROR_IN_INIT + className + TYPE_ERROR_IN2 + member + TYPE_ERROR_IN2);
		}

		/// <summary>
		/// Creates a new RangeError.
		/// </summary>
		/// <param name="pushUndefined">true pushes Undefined onto the Stack</param>
		/// <param name="message">The error message</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData NewRangeError(Boolean pushUndefined, String message) {
			return global.NewRangeError(pushUndefined ? this : null, message);
		}

		/// <summary>
		/// Creates a new ReferenceError.
		/// </summary>
		/// <param name="pushUndefined">true pushes Undefined onto the Stack</param>
		/// <param name="message">The error message</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData NewReferenceError(Boolean pushUndefined, String message) {
			return global.NewReferenceError(pushUndefined ? this : null, message);
		}

		/// <summary>
		/// Creates a new NotImplementedError.
		/// </summary>
		/// <param name="pushUndefined">true pushes Undefined onto the Stack</param>
		/// <param name="action">The SwfAction</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData NewNotImplementedError(Boolean pushUndefined, SwfAction action) {
			return global.NewNotImplementedError(pushUndefined ? this : null, action);
		}

		/// <summary>
		/// Creates a new RunTimeError for a member.
		/// </summary>
		/// <param name="pushUndefined">true pushes Undefined onto the Stack</param>
		/// <param name="className">The name of the class</param>
		/// <param name="member">The name of the member</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData NewRunTimeErrorInMember(Boolean pushUndefined, String className, String member) {
			return NewRunTimeError(pushUndefined, RUNTIME_ERROR_IN + className + TYPE_ERROR_IN2 + member + TYPE_ERROR_IN2);
		}

		/// <summary>
		/// Creates a new RunTimeError.
		/// </summary>
		/// <param name="pushUndefined">true pushes Undefined onto the Stack</param>
		/// <param name="message">The error message</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData NewRunTimeError(Boolean pushUndefined, String message) {
			return global.NewRunTimeError(pushUndefined ? this : null, message);
		}

		/// <summary>
		/// Returns true if the error is silent or null.
		/// </summary>
		/// <param name="error">The SwfData that describes the result of the operation</param>
		/// <returns>true if the error is silent or null</returns>
		public Boolean ErrorIsNullOrSilent(SwfData error) {
			return error == null || error is SwfData.SwfSilentError;
		}
		#endregion

		#region Conversion Methods

		/// <summary>
		/// Converts a SwfData to a SwfSprite.
		/// </summary>
		/// <param name="v">The SwfData to convert</param>
		/// <param name="outSprite">The resulting SwfSprite</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData ToSprite(SwfData v, out SwfSprite outSprite) {
			SwfDisplayObject displayObj;
			var error = ToDisplayObject(v, out displayObj);
			outSprite = displayObj as SwfSprite;
			return error;
		}

		/// <summary>
		/// Converts a SwfData to a SwfDisplayObject.
		/// </summary>
		/// <param name="v">The SwfData to convert</param>
		/// <param name="outObj">The resulting SwfDisplayObject</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData ToDisplayObject(SwfData v, out SwfDisplayObject outObj) {
			var unwrapped = v as SwfData.Object;
			if (unwrapped != null) {
				// Wrapper objects without their own display object are checked through their
				// native super object before the value is treated as a path string.
				if (unwrapped.DisplayObject == null)
					unwrapped = unwrapped.NativeSuperObject;
				if (unwrapped.DisplayObject != null) {
					outObj = unwrapped.DisplayObject;
					return null;
				}
			}
			String path;
			var error = v._ToString(this, out path);
			if (error != null) {
				outObj = null;
				return error;
			}
			// Any non-display value is converted to text and resolved as a path relative to the
			// current environment.
			error = GetData(path, out v);
			if (error != null) {
				outObj = null;
				return error;
			}
			unwrapped = v as SwfData.Object;
			// A path that resolves to a non-object or a non-display object returns no error and a
			// null outObj, so callers must check for null.
			outObj = unwrapped == null ? null : unwrapped.DisplayObject;
			return null;
		}
		#endregion

		#region Path Methods

		/// <summary>
		/// Gets a SwfDisplayObject from the display list based on its path.
		/// </summary>
		/// <param name="path">The path to follow</param>
		/// <returns>The SwfDisplayObject referenced by the path</returns>
		public SwfDisplayObject GetDisplayObject(String path) {
			return GetDisplayObject(path, path.Length);
		}

		/// <summary>
		/// Gets a SwfDisplayObject from the display list based on its path.
		/// </summary>
		/// <param name="path">The path to follow</param>
		/// <param name="length">The count of characters to use from the path instead of the entire path</param>
		/// <returns>The SwfDisplayObject referenced by the path</returns>
		public SwfDisplayObject GetDisplayObject(String path, Int32 length) {
			// An empty path (or a non-positive length) means the current sprite.
			if (length <= 0)
				return environment.Sprite;
			SwfDisplayContainerObject current;
			Int32 start;
			Int32 i;
			// A leading "/" starts from the root sprite; any other path is relative to the current
			// sprite.
			if (path[0] == '/') {
				current = environment.RootSprite;
				i = start = 1;
			} else {
				current = environment.Sprite;
				i = start = 0;
			}
			for (; i < length; i++) {
				if (path[i] != '/')
					continue;
				// Every segment before a "/" must be a container; a missing or non-container
				// segment ends the lookup with null.
				current = current.GetChild(path.Substring(start, i - start)) as SwfDisplayContainerObject;
				if (current == null)
					return null;
				start = i + 1;
			}
			// A trailing "/" (or just "/") returns the container reached so far.
			if (start >= length)
				return current;
			return current.GetChild(path.Substring(start, i - start));
		}

		/// <summary>
		/// Gets a SwfData from its path.
		/// </summary>
		/// <param name="path">The path to follow</param>
		/// <param name="outV">The found SwfData</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData GetData(String path, out SwfData outV) {
			return GetData(path, path.Length, out outV);
		}

		/// <summary>
		/// Gets a SwfData from its path.
		/// </summary>
		/// <param name="path">The path to follow</param>
		/// <param name="length">The count of characters to use from the path instead of the entire path</param>
		/// <param name="outV">The found SwfData</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData GetData(String path, Int32 length, out SwfData outV) {
			if (length <= 0) {
				var env = environment;
				outV = env.Sprite.ActionObject;
				return null;
			}
			Char separator = '\0';
			Int32 start = 0;
			// The first separator found decides the path syntax for the whole path. A leading "."
			// is treated like "/" so that the path resolves from the root.
			for (; start < length; start++) {
				if (path[start] == '/') {
					separator = '/';
					break;
				}
				if (path[start] == '.') {
					separator = start > 0 ? '.' : '/';
					break;
				}
			}
			return GetData(path, length, out outV, separator, start);
		}

		/// <summary>
		/// Gets a SwfData from its path to the SwfData just before.
		/// </summary>
		/// <param name="path">The path to follow</param>
		/// <param name="outV">The SwfData just before</param>
		/// <param name="outSeparator">The separator used to identify the parent's path</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData GetDataParent(String path, out SwfData outV, out Char outSeparator) {
			return GetDataParent(path, path.Length, out outV, out outSeparator);
		}

		/// <summary>
		/// Gets a SwfData from its path to the SwfData just before.
		/// </summary>
		/// <param name="path">The path to follow</param>
		/// <param name="length">The count of characters to use from the path instead of the entire path</param>
		/// <param name="outV">The SwfData just before</param>
		/// <param name="outSeparator">The separator used to identify the parent's path</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData GetDataParent(String path, Int32 length, out SwfData outV, out Char outSeparator) {
			// The empty path has no parent, so no object and no error are returned.
			if (length <= 0) {
				outSeparator = '\0';
				outV = null;
				return null;
			}
			outSeparator = '\0';
			Int32 i = 0, parentEnd;
			for (; i < length; i++) {
				if (path[i] == '/') {
					outSeparator = '/';
					break;
				}
				if (path[i] == '.') {
					outSeparator = i > 0 ? '.' : '/';
					break;
				}
			}
			// A path with no separator has no parent object, and the caller resolves the name in
			// the scope chain.
			if (i >= length) {
				outV = null;
				return null;
			}
			parentEnd = length;
			// Scans back to the last occurrence of the chosen separator. The length passed on
			// below stops just before that separator, so the parent path used is the text before
			// the last separator.
			while (parentEnd > 0 && path[--parentEnd] != outSeparator) { }
			// If the last separator lies before the first one found, there is no usable parent.
			if (parentEnd < i) {
				outV = null;
				return null;
			}
			var root = path.Substring(parentEnd + 1, length - (parentEnd + 1));
			// The root and global names are not given a parent here.
			if (root == "_root" || root == "global") {
				outV = null;
				return null;
			}
			return GetData(path, parentEnd <= 0 ? 0 : parentEnd, out outV, outSeparator, i);
		}
		SwfData GetData(String path, Int32 length, out SwfData outV, Char separator, Int32 start) {
			SwfData.Object current;
			// A start of 0 with "/" means the path began with "/" or ".", so resolution begins at
			// the root; any other path starts at the current sprite.
			if (separator == '/' && start <= 0) {
				current = environment.RootSprite.ActionObject;
				start = 1;
			} else {
				current = environment.Sprite.ActionObject;
				start = 0;
			}
			Int32 i = start;
			for (; i < length; i++) {
				if (path[i] != separator)
					continue;
				SwfData v, error;
				SwfData.Object parent;
				if ((error = current.Get(this, current, path.Substring(start, i - start), out v, out parent)) != null) {
					outV = null;
					return error;
				}
				current = v as SwfData.Object;
				// An intermediate segment that is not an object ends the lookup with a null value
				// and no error.
				if (current == null) {
					outV = null;
					return null;
				}
				start = i + 1;
			}
			if (start >= length) {
				outV = current;
				return null;
			}
			{
				var k = path.Substring(start, i - start);
				Boolean directProperty;
				SwfData error = current.TryGet(this, current, k, out directProperty, out outV);
				if (error != null) {
					outV = null; return error;
				}
				// Names found directly, and any separated path, stop here. Only a bare name that
				// is not a direct property falls back to the global object.
				if (directProperty || separator != '\0') {
					return null;
				}
			}
			Boolean found;
			SwfData globalError = global.TryGet(this, global, path.Substring(start, i - start), out found, out outV);
			// A name missing from global gives null with no error, unless the global lookup itself
			// failed.
			if (globalError != null || !found) {
				outV = null;
				return globalError;
			}
			return null;
		}
		#endregion

		#region Utility Methods

		/// <summary>
		/// Calls a SwfData.Function method.
		/// </summary>
		/// <param name="env">The SwfEnvironment</param>
		/// <param name="chain">The SwfScopeChain</param>
		/// <param name="args">The arguments used in the method call</param>
		/// <param name="method">The SwfData.Function to call</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData CallMethod(SwfEnvironment env, SwfScopeChain chain, ref SwfData.CallArgs args, SwfData.Function method) {
			// The caller's environment, scope and target are restored after the call, and stack
			// values left by the method are dropped so the caller's stack depth is preserved.
			var oldEnv = environment;
			var oldScope = scopeChain;
			var oldTarget = target;
			var stackCount = stack.Count;
			environment = env;
			scopeChain = chain;
			target = env.Sprite;
			var result = method.Call(this, ref args);
			environment = oldEnv;
			scopeChain = oldScope;
			target = oldTarget;
			while (stack.Count > stackCount)
				stack.Pop();
			return result;
		}

		/// <summary>
		/// Runs the list of SwfActions.
		/// </summary>
		/// <param name="env">The SwfEnvironment</param>
		/// <param name="chain">The SwfScopeChain</param>
		/// <param name="actionList">The SwfActions to run</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData Run(SwfEnvironment env, SwfScopeChain chain, List<SwfAction> actionList) {
			var result = Run(env, chain, actionList, 0, (UInt32)actionList.Count, RunBlock);
			// Clears any value a top-level return left behind so that it does not leak into a
			// later function call's result.
			returnValue = null;
			return result;
		}

		/// <summary>
		/// Runs the list of SwfActions.
		/// </summary>
		/// <param name="env">The SwfEnvironment</param>
		/// <param name="chain">The SwfScopeChain</param>
		/// <param name="actionList">The SwfActions to run</param>
		/// <param name="actionStartIndex">The starting count of the Actions to run from</param>
		/// <param name="actionEndIndex">The ending count of the Actions to run up to</param>
		/// <param name="run">The method to call to run the actions</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData Run(SwfEnvironment env, SwfScopeChain chain, List<SwfAction> actionList, UInt32 actionStartIndex, UInt32 actionEndIndex, RunMethod run) {
			var oldEnv = environment;
			var oldScope = scopeChain;
			var oldActionList = this.actionList;
			var oldActionStartIndex = this.actionStartIndex;
			var oldActionEndIndex = this.actionEndIndex;
			var oldActionIndex = this.actionIndex;
			var oldRegisters = registers;
			var oldTarget = target;
			var stackCount = stack.Count;
			environment = env;
			scopeChain = chain;
			this.actionList = actionList;
			this.actionStartIndex = actionStartIndex;
			this.actionEndIndex = actionEndIndex;
			this.actionIndex = actionStartIndex;
			// Each run gets five fresh registers set to Undefined; the caller's registers are
			// restored afterwards.
			registers = new SwfData[5];
			for (var i = 0; i < 5; i++)
				registers[i] = SwfData.Undefined.Instance;
			target = env.Sprite;
			var result = run();
			// The environment is set back to the caller's, along with the rest of the saved
			// state.
			environment = oldEnv;
			scopeChain = oldScope;
			this.actionList = oldActionList;
			this.actionStartIndex = oldActionStartIndex;
			this.actionEndIndex = oldActionEndIndex;
			this.actionIndex = oldActionIndex;
			this.registers = oldRegisters;
			target = oldTarget;
			// Extra values the run pushed are discarded so the caller's stack depth is unchanged.
			while (stack.Count > stackCount)
				stack.Pop();
			return result;
		}
		SwfData RunBlock() {
			// An index past the list ends the block quietly; Int32 conversion below relies on this
			// bound.
			if (actionIndex >= actionList.Count)
				return null;
			// The lower bound stops backward jumps out of a nested block such as With or Try, and
			// Jump's overflow handling sends the index to actionEndIndex.
			while (actionIndex < actionEndIndex && actionIndex >= actionStartIndex) {
				// timeoutCheck counts down so the clock is read only about once per thousand
				// actions. 2 forces a check on the first action after Timeout is set, and 1 marks
				// a timeout that has already been reached and makes every later block return at
				// once.
				if (timeoutCheck > 1) {
					if (--timeoutCheck <= 1) {
						if (timeout <= DateTime.Now)
							return null;
						timeoutCheck = 1000;
					}
				} else if (timeoutCheck == 1)
					return null;
				var a = actionList[(Int32)actionIndex];
				actionIndex++; // Changing actionIndex in a nested run is done with Jump, Return or Exception
				var error = a.Execute(this);
				// Silent errors are swallowed and execution continues with the next action.
				if (!ErrorIsNullOrSilent(error))
					return error;
			}
			return null;
		}

		/// <summary>
		/// Traces
		/// </summary>
		/// <param name="text">The String to trace</param>
		public void Trace(String text) {
		}

		/// <summary>
		/// Logs an exception
		/// </summary>
		/// <param name="error">The Error containing the exception</param>
		public void LogUnhandledException(SwfData error) {
		}

		/// <summary>
		/// Start dragging a sprite around its destination
		/// </summary>
		/// <param name="sprite">The dragged SwfSprite</param>
		/// <param name="centred">centre the sprite at the cursor</param>
		/// <param name="hasBounds">Has the drag bounds</param>
		/// <param name="bounds">The bounds within which to drag the Sprite</param>
		public void StartDrag(SwfSprite sprite, bool centred, bool hasBounds, ref RectD bounds) {
		}

		/// <summary>
		/// End dragging a sprite around its destination
		/// </summary>
		public void EndDrag() {
		}
		#endregion

		#region Scope Methods

		/// <summary>
		/// Gets a value of a variable by following the scope chain.
		/// </summary>
		/// <param name="variableName">The name of the variable</param>
		/// <param name="outV">The value that describes the result of the operation</param>
		/// <param name="outWithScope">The Object containing the variable</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData GetVariable(String variableName, out SwfData outV, out SwfData.Object outWithScope) {
			return scopeChain.GetVariable(this, variableName, out outV, out outWithScope);
		}

		/// <summary>
		/// Sets a value of a variable by following the scope chain.
		/// </summary>
		/// <param name="variableName">The name of the variable</param>
		/// <param name="v">The value to set the variable to</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData SetVariable(String variableName, SwfData v) {
			return scopeChain.SetVariable(this, variableName, v);
		}

		/// <summary>
		/// Deletes a variable by following the scope chain.
		/// </summary>
		/// <param name="variableName">The name of the variable</param>
		/// <returns>If the variable was deleted</returns>
		public Boolean DeleteVariable(String variableName) {
			return scopeChain.DeleteVariable(variableName);
		}

		/// <summary>
		/// Sets the value of a variable in the top scope.
		/// </summary>
		/// <param name="variableName">The name of the variable</param>
		/// <param name="v">The value to set the variable to</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData DefineLocalVariable(String variableName, SwfData v) {
			return scopeChain.DefineLocalVariable(this, variableName, v);
		}

		internal SwfScopeChain.LocalScopeChain GetScopeChainForFunctionDefinition() {
			return scopeChain.GetScopeChainForFunctionDefinition();
		}

		/// <summary>
		/// Calls a method defined with an SwfData.Function.DelegateFunction instance method instead of a lambda/delegate.
		/// </summary>
		/// <param name="func">The function to call</param>
		/// <param name="args">The CallArgs for the call</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData Call(SwfData.Function.DelegateFunction func, ref SwfData.CallArgs args) {
			// The function stays on functionStack during the call so that Function reports it; the
			// pop is not protected from exceptions.
			functionStack.Push(func);
			var result = func.Method(this, ref args);
			functionStack.Pop();
			return result;
		}
		#endregion

		#region Action Methods

		internal SwfData Call(SwfData.Function.ScopeFunction func, SwfScopeChain.FunctionScopeChain chain) {
			functionStack.Push(func);
			var oldEnv = environment;
			var oldScope = scopeChain;
			var oldActionList = actionList;
			var oldActionStartIndex = this.actionStartIndex;
			var oldActionEndIndex = this.actionEndIndex;
			var oldActionIndex = this.actionIndex;
			var oldRegisters = registers;
			var oldTarget = target;
			var stackCount = stack.Count;
			environment = func.Environment;
			scopeChain = chain;
			actionList = func.ActionList;
			actionStartIndex = func.ActionIndex;
			// The function body is the span [ActionIndex, ActionIndex + ActionCount) within the
			// function's own action list.
			actionEndIndex = actionStartIndex + func.ActionCount;
			actionIndex = func.ActionIndex;
			// Registers come from the function's scope chain, not from a fresh array as in Run.
			registers = chain.Registers;
			target = environment.Sprite;
			var result = RunBlock();
			environment = oldEnv;
			scopeChain = oldScope;
			actionList = oldActionList;
			actionStartIndex = oldActionStartIndex;
			actionEndIndex = oldActionEndIndex;
			actionIndex = oldActionIndex;
			registers = oldRegisters;
			target = oldTarget;
			functionStack.Pop();
			while (stack.Count > stackCount)
				stack.Pop();
			// A normal end pushes the returned value, or Undefined if there was no return. On
			// error nothing is pushed and the error is passed on.
			if (result == null)
				result = Push(returnValue ?? SwfData.Undefined.Instance);
			// Cleared so that an outer function does not see this function's return value.
			returnValue = null;
			return result;
		}

		/// <summary>
		/// Returns a value set by calling the 'return' action.
		/// </summary>
		/// <param name="v">The value to return</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData Return(SwfData v) {
			returnValue = v;
			// Jumping to the block end makes RunBlock stop after the current action. In nested
			// With or Try blocks this is the inner block's end, and the enclosing blocks continue
			// from there.
			actionIndex = actionEndIndex;
			return null;
		}

		/// <summary>
		/// Throws a value to be caught by an SwfTryAction.
		/// </summary>
		/// <param name="v">The value to throw</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData Throw(SwfData v) {
			// A thrown value travels as a non-null result through RunBlock's error path until a
			// Try catches it.
			return v;
		}

		/// <summary>
		/// Used to catch thrown values.
		/// </summary>
		/// <param name="action">The SwfTryAction containing all the information required to catch the thrown value correctly</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData Try(SwfTryAction action) {
			UInt32 oldActionStartIndex = this.actionStartIndex;
			UInt32 oldActionEndIndex = this.actionEndIndex;
			// actionIndex already points past the try action, so the try body starts there and
			// runs for TryActionCount actions.
			actionStartIndex = actionIndex;
			actionEndIndex = actionIndex + action.TryActionCount;
			var error = RunBlock();
			// Any non-silent, non-null result, including internal errors, is caught. Silent errors
			// never reach here because RunBlock swallows them.
			if (error != null && action.ActionFlags.HasCatch) {
				var oldScope = scopeChain;
				if (!action.ActionFlags.CatchInRegister) {
					var scopeObj = new SwfData.Object(global);
					scopeObj.ResetProperty(action.CatchParameter, error, SwfData.Object.PropertyAttributes.Variable);
					// The catch variable lives in a new with-scope holding only that parameter,
					// and it is removed when the catch block ends.
					scopeChain = scopeChain.NewWithScopeChain(scopeObj);
				} else if (action.CatchRegisterIndex < registers.Length)
					registers[action.CatchRegisterIndex] = error;
				// The catch block follows the try block directly. The index is reset because a
				// throw may have left it partway through the try body.
				actionIndex = actionEndIndex;
				actionStartIndex = actionEndIndex;
				actionEndIndex += (UInt32)action.CatchActionCount;
				error = RunBlock();
				scopeChain = oldScope;
			}
			// Finally always runs. A finally error replaces any error from try or catch; otherwise
			// the earlier error is still returned after finally completes.
			if (action.ActionFlags.HasFinally) {
				actionIndex = actionEndIndex;
				actionStartIndex = actionEndIndex;
				actionEndIndex += (UInt32)action.FinallyActionCount;
				var finallyError = RunBlock();
				if (finallyError != null)
					error = finallyError;
			}
			// actionIndex is left at the end of the last block run, so the caller continues after
			// the whole try structure.
			actionStartIndex = oldActionStartIndex;
			actionEndIndex = oldActionEndIndex;
			return error;
		}

		/// <summary>
		/// Inserts a completely new scope chain level using an SwfData.Object.
		/// </summary>
		/// <param name="scope">The SwfData.Object to add to the scope chain</param>
		/// <param name="actionCount">The number of Actions to call</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData With(SwfData.Object scope, UInt32 actionCount) {
			var oldScope = scopeChain;
			var oldActionStartIndex = actionStartIndex;
			var oldActionEndIndex = actionEndIndex;
			scopeChain = scopeChain.NewWithScopeChain(scope);
			// Setting actionStartIndex to actionIndex stops a jump back from running this action again
			actionStartIndex = actionIndex;
			actionEndIndex = actionIndex + actionCount;
			var result = RunBlock();
			scopeChain = oldScope;
			actionStartIndex = oldActionStartIndex;
			actionEndIndex = oldActionEndIndex;
			return result;
		}

		/// <summary>
		/// Jumps all Actions by a certain amount.
		/// </summary>
		/// <param name="actionCount">The amount of Actions to jump by</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData Jump(Int32 actionCount) {
			// Jumps that would overflow past UInt32.MaxValue or go below zero end the current
			// block instead.
			if (actionCount >= 0 ? (UInt32)actionCount > UInt32.MaxValue - actionIndex :
				(UInt32)(-actionCount) > actionIndex) {
				actionIndex = actionEndIndex;
			} else
				actionIndex += (UInt32)actionCount;
			return null;
		}
		#endregion

		#region Stack Methods

		/// <summary>
		/// Peeks at the Top of the Stack.
		/// </summary>
		/// <param name="outV">The found SwfData</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData Peek(out SwfData outV) {
			if (stack.Count <= 0) {
				outV = SwfData.Undefined.Instance;
				// An underflow still sets outV to Undefined, so callers that ignore the error get
				// a defined value.
				return NewRunTimeError(false, STACK_UNDERFLOW);
			}
			outV = stack.Peek();
			return null;
		}

		/// <summary>
		/// Sets the Value at the Top of the Stack.
		/// </summary>
		/// <param name="v">The value to set the Top of the Stack to</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData SetTop(SwfData v) {
			if (stack.Count <= 0)
				return NewRunTimeError(false, STACK_UNDERFLOW);
			stack.Pop();
			return Push(v);
		}

		/// <summary>
		/// Sets the Value at the Top of the Stack.
		/// </summary>
		/// <param name="v">The value to set the Top of the Stack to</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData SetTop(Int32 v) {
			if (stack.Count <= 0)
				return NewRunTimeError(false, STACK_UNDERFLOW);
			stack.Pop();
			return Push(v);
		}

		/// <summary>
		/// Sets the Value at the Top of the Stack.
		/// </summary>
		/// <param name="v">The value to set the Top of the Stack to</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData SetTop(Boolean v) {
			if (stack.Count <= 0)
				return NewRunTimeError(false, STACK_UNDERFLOW);
			stack.Pop();
			return Push(v);
		}

		/// <summary>
		/// Sets the Value at the Top of the Stack.
		/// </summary>
		/// <param name="v">The value to set the Top of the Stack to</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData SetTop(Double v) {
			if (stack.Count <= 0)
				return NewRunTimeError(false, STACK_UNDERFLOW);
			stack.Pop();
			return Push(v);
		}

		/// <summary>
		/// Sets the Value at the Top of the Stack.
		/// </summary>
		/// <param name="v">The value to set the Top of the Stack to</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData SetTop(String v) {
			if (stack.Count <= 0)
				return NewRunTimeError(false, STACK_UNDERFLOW);
			stack.Pop();
			return Push(v);
		}

		/// <summary>
		/// Discards the Value at the Top of the Stack.
		/// </summary>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData PopDiscard() {
			// Popping from an empty stack is allowed here and reports no error.
			if (stack.Count <= 0)
				return null;
			stack.Pop();
			return null;
		}

		/// <summary>
		/// Pops a value from the Stack.
		/// </summary>
		/// <param name="outV">The popped SwfData</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData Pop(out SwfData outV) {
			if (stack.Count <= 0) {
				outV = SwfData.Undefined.Instance;
				return NewRunTimeError(false, STACK_UNDERFLOW);
			}
			outV = stack.Pop();
			return null;
		}
		SwfData Push2(SwfData a) {
			stack.Push(a);
			return null;
		}

		/// <summary>
		/// Pushes a value onto the Stack.
		/// </summary>
		/// <param name="v">The value to push</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData Push(SwfData v) {
			// A null value is stored as Undefined; the stack never holds null.
			return Push2(v ?? SwfData.Undefined.Instance);
		}

		/// <summary>
		/// Pushes a value onto the Stack.
		/// </summary>
		/// <param name="v">The value to push</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData Push(Double v) {
			return Push2(new SwfData.Double(v));
		}

		/// <summary>
		/// Pushes a value onto the Stack.
		/// </summary>
		/// <param name="v">The value to push</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData Push(Boolean v) {
			return Push2(SwfData.Boolean.From(v));
		}

		/// <summary>
		/// Pushes a value onto the Stack.
		/// </summary>
		/// <param name="v">The value to push</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData Push(Int32 v) {
			return Push2(new SwfData.Int32(v));
		}

		/// <summary>
		/// Pushes a value onto the Stack.
		/// </summary>
		/// <param name="v">The value to push</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData Push(String v) {
			// A null string is pushed as Undefined rather than as an empty string.
			return Push2(v != null ? new SwfData.String(v) : (SwfData)SwfData.Undefined.Instance);
		}

		/// <summary>
		/// Pushes a value onto the Stack.
		/// </summary>
		/// <param name="v">The value to push</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData Push(UInt32 v) {
			// Values that fit in Int32 stay integers; larger ones become Double so they are not
			// wrapped to negatives.
			if (v <= Int32.MaxValue)
				return Push((Int32)v);
			return Push((Double)v);
		}

		/// <summary>
		/// Pushes an empty String onto the Stack.
		/// </summary>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData PushEmptyString() {
			return Push2(SwfData.String.Empty);
		}

		/// <summary>
		/// Pushes NaN onto the Stack.
		/// </summary>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData PushNaN() {
			return Push2(SwfData.Double.NaN);
		}

		/// <summary>
		/// Pushes Int32.Zero onto the Stack.
		/// </summary>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData PushZero() {
			return Push2(SwfData.Int32.Zero);
		}

		/// <summary>
		/// Pushes Null onto the Stack.
		/// </summary>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData PushNull() {
			return Push2(SwfData.Null.Instance);
		}

		/// <summary>
		/// Pushes Undefined onto the Stack.
		/// </summary>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData PushUndefined() {
			return Push2(SwfData.Undefined.Instance);
		}

		/// <summary>
		/// Pushes Undefined onto the Stack if the error specified is an SwfData.SwfSilentError.
		/// </summary>
		/// <param name="error">The error to push Undefined from</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData PushUndefinedIfSilent(SwfData error) {
			if (error is SwfData.SwfSilentError)
				return PushUndefined() ?? error;
			return error;
		}

		/// <summary>
		/// Pushes Null onto the Stack if the error specified is an SwfData.SwfSilentError.
		/// </summary>
		/// <param name="error">The error to push Null from</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData PushNullIfSilent(SwfData error) {
			if (error is SwfData.SwfSilentError)
				return PushNull() ?? error;
			return error;
		}

		/// <summary>
		/// Pushes Int32.Zero onto the Stack if the error specified is an SwfData.SwfSilentError.
		/// </summary>
		/// <param name="error">The error to push Int32.Zero from</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData PushZeroIfSilent(SwfData error) {
			if (error is SwfData.SwfSilentError)
				return PushZero() ?? error;
			return error;
		}

		/// <summary>
		/// Pushes NaN onto the Stack if the error specified is an SwfData.SwfSilentError.
		/// </summary>
		/// <param name="error">The error to push NaN from</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData PushNaNIfSilent(SwfData error) {
			if (error is SwfData.SwfSilentError)
				return PushNaN() ?? error;
			return error;
		}

		/// <summary>
		/// Pushes an empty String onto the Stack if the error specified is an SwfData.SwfSilentError.
		/// </summary>
		/// <param name="error">The error to push an empty String from</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData PushEmptyStringIfSilent(SwfData error) {
			if (error is SwfData.SwfSilentError)
				return PushEmptyString() ?? error;
			return error;
		}

		/// <summary>
		/// Sets the Value at the Top of the Stack if the error specified is an SwfData.SwfSilentError.
		/// </summary>
		/// <param name="error">The error to change the Value at the Top of the Stack from</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData SetTopToUndefinedIfSilent(SwfData error) {
			if (error is SwfData.SwfSilentError)
				return SetTop(SwfData.Undefined.Instance) ?? error;
			return error;
		}

		/// <summary>
		/// Pops a Double from the Stack.
		/// </summary>
		/// <param name="outV">The popped Double</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData PopDouble(out Double outV) {
			SwfData v, error;
			if ((error = Pop(out v)) != null) {
				outV = Double.NaN;
				return error;
			}
			return v.ToDouble(this, out outV);
		}

		/// <summary>
		/// Pops a Boolean from the Stack.
		/// </summary>
		/// <param name="outV">The popped Boolean</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData PopBoolean(out Boolean outV) {
			SwfData v, error;
			if ((error = Pop(out v)) != null) {
				outV = false;
				return error;
			}
			outV = v.ToBoolean();
			return null;
		}

		/// <summary>
		/// Pops a String from the Stack.
		/// </summary>
		/// <param name="outV">The popped String</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData PopString(out String outV) {
			SwfData v, error;
			if ((error = Pop(out v)) != null) {
				outV = null;
				return error;
			}
			return v._ToString(this, out outV);
		}

		/// <summary>
		/// Pops two values from the Stack.
		/// </summary>
		/// <param name="outV0">The first popped value</param>
		/// <param name="outV1">The second popped value</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData PopTwo(out SwfData outV0, out SwfData outV1) {
			SwfData error;
			// The top of the stack is the second operand, so outV1 is popped first. For "a b"
			// pushed in order, outV0 = a and outV1 = b.
			if ((error = Pop(out outV1)) != null) {
				outV0 = SwfData.Undefined.Instance;
				return error;
			}
			return Pop(out outV0);
		}

		/// <summary>
		/// Pops two Doubles from the Stack.
		/// </summary>
		/// <param name="outV0">The first popped Double</param>
		/// <param name="outV1">The second popped Double</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData PopTwoDouble(out Double outV0, out Double outV1) {
			SwfData v0, v1, error;
			if ((error = PopTwo(out v0, out v1)) != null) {
				outV1 = outV0 = 0.0;
				return error;
			}
			if ((error = v1.ToDouble(this, out outV1)) != null) {
				outV0 = 0.0;
				return error;
			}
			return v0.ToDouble(this, out outV0);
		}

		/// <summary>
		/// Pops two Int32s from the Stack.
		/// </summary>
		/// <param name="outV0">The first popped Int32</param>
		/// <param name="outV1">The second popped Int32</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData PopTwoInt32(out Int32 outV0, out Int32 outV1) {
			SwfData v0, v1, error;
			if ((error = PopTwo(out v0, out v1)) != null) {
				outV1 = outV0 = 0;
				return error;
			}
			if ((error = v1.ToInt32(this, out outV1)) != null) {
				outV0 = 0;
				return error;
			}
			return v0.ToInt32(this, out outV0);
		}

		/// <summary>
		/// Pops two Booleans from the Stack.
		/// </summary>
		/// <param name="outV0">The first popped Boolean</param>
		/// <param name="outV1">The second popped Boolean</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData PopTwoBoolean(out Boolean outV0, out Boolean outV1) {
			SwfData v0, v1, error;
			if ((error = PopTwo(out v0, out v1)) != null) {
				outV1 = outV0 = false;
				return error;
			}
			outV1 = v1.ToBoolean();
			outV0 = v0.ToBoolean();
			return null;
		}

		/// <summary>
		/// Pops two Strings from the Stack.
		/// </summary>
		/// <param name="outV0">The first popped String</param>
		/// <param name="outV1">The second popped String</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData PopTwoString(out String outV0, out String outV1) {
			SwfData v0, v1, error;
			if ((error = PopTwo(out v0, out v1)) != null) {
				outV1 = outV0 = null;
				return error;
			}
			if ((error = v1._ToString(this, out outV1)) != null) {
				outV0 = null;
				return error;
			}
			return v0._ToString(this, out outV0);
		}

		/// <summary>
		/// Pops two values from the Stack.
		/// </summary>
		/// <param name="outV0">The first popped value</param>
		/// <param name="outV1">The second popped value</param>
		/// <param name="typeErrorName">The name of the method</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData PopTwoPrimitive(out SwfData.Primitive outV0, out SwfData.Primitive outV1, String typeErrorName) {
			return PopTwoPrimitive(out outV0, out outV1, SwfDataType.String, typeErrorName);
		}

		/// <summary>
		/// Pops two values from the Stack.
		/// </summary>
		/// <param name="outV0">The first popped value</param>
		/// <param name="outV1">The second popped value</param>
		/// <param name="hint">The hint to use for converting a Primitive to an Object</param>
		/// <param name="typeErrorName">The name of the method</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData PopTwoPrimitive(out SwfData.Primitive outV0, out SwfData.Primitive outV1, SwfDataType hint, String typeErrorName) {
			SwfData error, v0, v1;
			error = PopTwo(out v0, out v1);
			// The casts come before the error check so that the out parameters are set on every
			// path; Pop supplies Undefined when the stack underflows.
			outV0 = v0 as SwfData.Primitive;
			outV1 = v1 as SwfData.Primitive;
			if (error != null)
				return error;
			if (outV0 == null) {
				var o0 = v0 as SwfData.Object;
				if (o0 == null)
					return NewTypeErrorIn(false, typeErrorName);
				// Objects are turned into primitives using the hint, and a non-object,
				// non-primitive value is a TypeError.
				if ((error = o0.GetDefaultValue(this, out outV0, hint)) != null)
					return error;
			}
			if (outV1 == null) {
				var o1 = v1 as SwfData.Object;
				if (o1 == null)
					return NewTypeErrorIn(false, typeErrorName);
				if ((error = o1.GetDefaultValue(this, out outV1, hint)) != null)
					return error;
			}
			return null;
		}

		/// <summary>
		/// Pops three values from the Stack.
		/// </summary>
		/// <param name="outV0">The first popped value</param>
		/// <param name="outV1">The second popped value</param>
		/// <param name="outV2">The third popped value</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData PopThree(out SwfData outV0, out SwfData outV1, out SwfData outV2) {
			SwfData error;
			if ((error = Pop(out outV2)) != null) {
				outV1 = outV0 = SwfData.Undefined.Instance;
				return error;
			}
			return PopTwo(out outV0, out outV1);
		}

		/// <summary>
		/// Pops four values from the Stack.
		/// </summary>
		/// <param name="outV0">The first popped value</param>
		/// <param name="outV1">The second popped value</param>
		/// <param name="outV2">The third popped value</param>
		/// <param name="outV3">The fourth popped value</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData PopFour(out SwfData outV0, out SwfData outV1, out SwfData outV2, out SwfData outV3) {
			SwfData error;
			if ((error = PopTwo(out outV2, out outV3)) != null) {
				outV1 = outV0 = SwfData.Undefined.Instance;
				return error;
			}
			return PopTwo(out outV0, out outV1);
		}

		/// <summary>
		/// Pops four Doubles from the Stack.
		/// </summary>
		/// <param name="outV0">The first popped Double</param>
		/// <param name="outV1">The second popped Double</param>
		/// <param name="outV2">The third popped Double</param>
		/// <param name="outV3">The fourth popped Double</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData PopFourDouble(out Double outV0, out Double outV1, out Double outV2, out Double outV3) {
			SwfData error;
			if ((error = PopTwoDouble(out outV2, out outV3)) != null) {
				outV1 = outV0 = 0.0;
				return error;
			}
			return PopTwoDouble(out outV0, out outV1);
		}

		/// <summary>
		/// Pops four Doubles into the shape of a rectangle from the Stack.
		/// </summary>
		/// <param name="outV">The popped Rectangle</param>
		/// <returns>The SwfData that describes the result of the operation</returns>
		public SwfData PopRectangleF(out RectD outV) {
			Double outV0, outV1, outV2, outV3;
			SwfData error;
			if ((error = PopFourDouble(out outV0, out outV1, out outV2, out outV3)) != null) {
				outV = default(RectD);
				return error;
			}
			// The four values are read as left, top, right and bottom and are changed to x, y,
			// width and height. For example 10, 20, 50, 80 gives a 40 by 60 rectangle at (10, 20).
			outV = new RectD(outV0, outV1, outV2 - outV0, outV3 - outV1);
			return null;
		}
		#endregion
	}
}
