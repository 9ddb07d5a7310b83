/*
 * Defines a group of SWF action opcodes plus the tag, fill-style, filter and font data types they
 * use. Each action's Execute pops operands from the SwfContext stack, computes a result and pushes
 * it. Every context helper returns null on success or a SwfData error value. An action either
 * returns that error directly or passes it to PushNullIfSilent or PushUndefinedIfSilent. The flag
 * structs pack several fields into one byte behind masked getters and setters. Morph fill styles
 * produce concrete fill styles for a given ratio through ToFillStyle.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.FlashEngine.Execution;
using System.Collections.Generic;

namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// End opcode. Executing it does not end anything quietly; it produces a syntax error reporting
	/// a bad event invocation.
	/// </summary>
	internal sealed class SwfEndAction : SwfAction
	{
		public SwfEndAction() : base()
		{
		}

		public override string ToString()
		{
			return ("SwfEndAction");
		}

		public override SwfActionType ActionType
		{
			get
			{
				return SwfActionType.End;
			}
		}

		public override SwfData Execute(SwfContext context)
		{
			return context.NewSyntaxError(false, "Bad event invocation");
		}
	}

	/// <summary>
	/// Hands off to context.EndDrag and always reports success by returning null.
	/// </summary>
	internal sealed class SwfEndDragAction : SwfAction
	{
		public SwfEndDragAction() : base()
		{
		}

		public override string ToString()
		{
			return ("SwfEndDragAction");
		}

		public override SwfActionType ActionType
		{
			get
			{
				return SwfActionType.EndDrag;
			}
		}

		public override SwfData Execute(SwfContext context)
		{
			context.EndDrag();
			return null;
		}
	}

	/// <summary>
	/// The constructor is private, so the shared Instance is the only End tag object, and reference
	/// comparison against Instance identifies an End tag.
	/// </summary>
	internal sealed class SwfEndTag : SwfTag
	{
		private SwfEndTag()
		{
		}

		public static readonly SwfEndTag Instance = new SwfEndTag();
		public override SwfTagType TagType { get { return SwfTagType.End; } }
	}

	/// <summary>
	/// Enumerates the property names of a value popped from the stack, including names inherited
	/// through the prototype chain. It pushes a null marker followed by each enumerable name.
	/// </summary>
	internal sealed class SwfEnumerate2Action : SwfAction
	{
		public SwfEnumerate2Action() : base()
		{
		}

		public override string ToString()
		{
			return ("SwfEnumerate2Action");
		}

		public override SwfActionType ActionType
		{
			get
			{
				return SwfActionType.Enumerate2;
			}
		}

		public override SwfData Execute(SwfContext context)
		{
			SwfData e;
			if (null != (e = context.Pop(out var v))) return context.PushNullIfSilent(e);
			// When the value cannot become an object and the failure is a type error, an empty
			// enumeration (just the null marker) is pushed instead of an error. Other failures go
			// through the silent-error path.
			if (null != (e = v.ToObject(context.GlobalObject, out var o)))
			{
				return e is SwfData.SwfTypeError ? context.PushNull() : context.PushNullIfSilent(e);
			}

			// Maps each name to whether it may be enumerated. The ordinal comparer keeps names
			// that differ only in case as separate entries.
			Dictionary<string, bool> keys = new Dictionary<string, bool>(StringComparer.Ordinal);

			foreach (string key in o.AllOwnEnumerableKeys)
			{
				keys.Add(key, o.CanEnumerateOwn(key));
			}

			// Walks up the prototype chain, and the first object that declares a name decides its
			// enumerability. For example, an own non-enumerable "a" stays false even if a
			// prototype marks "a" enumerable, so "a" is not pushed.
			for (SwfData.Object p = o.Prototype; null != p; p = p.Prototype)
			{
				foreach (string key in p.AllOwnEnumerableKeys)
				{
					if (!keys.ContainsKey(key)) keys.Add(key, p.CanEnumerateOwn(key));
				}
			}

			// The null is pushed before any name, so it sits below all of them and is popped after
			// the last name, marking the end of the list.
			if (null != (e = context.PushNull())) return e;

			foreach (KeyValuePair<string, bool> k in keys)
			{
				// Only names flagged true are pushed; a failed push stops the loop and returns the
				// error.
				if (k.Value && null != (e = context.Push(k.Key))) return e;
			}
			return null;
		}
	}

	/// <summary>
	/// Like Enumerate2, except the operand is a variable name or a "target:member" path that is
	/// resolved first.
	/// </summary>
	internal sealed class SwfEnumerateAction : SwfAction
	{
		public SwfEnumerateAction() : base()
		{
		}

		public override string ToString()
		{
			return ("SwfEnumerateAction");
		}

		public override SwfActionType ActionType
		{
			get
			{
				return SwfActionType.Enumerate;
			}
		}

		public override SwfData Execute(SwfContext context)
		{
			SwfData e;
			if (null != (e = context.PopString(out var n))) return context.PushNullIfSilent(e);

			SwfData v;
			// Splits on the last colon. For "a:b", "a" is resolved as the target and "b" is read
			// from it as a member.
			int i = n.LastIndexOf(':');
			if (i < 0)
			{
				if (null != (e = context.GetData(n, out v))) return context.PushNullIfSilent(e);
				// A name that resolves to nothing produces an empty enumeration, just the null
				// marker.
				if (null == v) return context.PushNull();
			}
			else
			{
				SwfData w;
				if (null != (e = context.GetData(n.Substring(0, i), out w))) return context.PushNullIfSilent(e);

				// A target path that does not resolve to an object also gives an empty
				// enumeration.
				if (!(w is SwfData.Object target)) return context.PushNull();

				if (null != (e = target.Get(context, target, n.Substring(i + 1), out v, out _))) return context.PushNullIfSilent(e);
			}

			if (null != (e = v.ToObject(context.GlobalObject, out var o)))
			{
				// Undefined and null values enumerate as empty; other conversion failures go
				// through the silent-error path.
				if (v == SwfData.Undefined.Instance || v == SwfData.Null.Instance) return context.PushNull();
				return context.PushNullIfSilent(e);
			}

			// Collects names exactly as Enumerate2 does: own names first, then names from the
			// prototype chain that are not yet seen, and only enumerable ones are pushed after the
			// null marker.
			Dictionary<string, bool> keys = new Dictionary<string, bool>(StringComparer.Ordinal);

			foreach (string key in o.AllOwnEnumerableKeys)
			{
				keys.Add(key, o.CanEnumerateOwn(key));
			}

			for (SwfData.Object p = o.Prototype; null != p; p = p.Prototype)
			{
				foreach (string key in p.AllOwnEnumerableKeys)
				{
					if (!keys.ContainsKey(key)) keys.Add(key, p.CanEnumerateOwn(key));
				}
			}

			if (null != (e = context.PushNull())) return e;

			foreach (KeyValuePair<string, bool> k in keys)
			{
				if (k.Value && null != (e = context.Push(k.Key))) return e;
			}
			return null;
		}
	}

	/// <summary>
	/// Loose equality between two popped values. Objects are converted to primitives when compared
	/// with strings or numbers, and numeric comparison is used across strings, numbers and
	/// booleans.
	/// </summary>
	internal sealed class SwfEquals2Action : SwfAction
	{
		public SwfEquals2Action() : base()
		{
		}

		public override string ToString()
		{
			return ("SwfEquals2Action");
		}

		public override SwfActionType ActionType
		{
			get
			{
				return SwfActionType.Equals2;
			}
		}

		public override SwfData Execute(SwfContext context)
		{
			SwfData e;
			if (null != (e = context.PopTwo(out var xr, out var yl))) return context.PushUndefinedIfSilent(e);
			// The same instance is reported equal without any conversion.
			if (xr == yl) return context.Push(true);

			// A null cast result means that side is not a primitive.
			SwfData.Primitive x = xr as SwfData.Primitive;
			SwfData.Primitive y = yl as SwfData.Primitive;

			if (x == null)
			{
				if (!(y is SwfData.String) && !(y is SwfData.Number)) return context.Push(false);
				if (!(xr is SwfData.Object xo)) return context.Push(false);
				if (null != (e = xo.GetDefaultValue(context, out x, SwfDataType.Double))) return context.PushUndefinedIfSilent(e);
			}
			else if (y == null)
			{
				if (!(x is SwfData.String) && !(x is SwfData.Number)) return context.Push(false);
				if (!(yl is SwfData.Object yo)) return context.Push(false);
				if (null != (e = yo.GetDefaultValue(context, out y, SwfDataType.Double))) return context.PushUndefinedIfSilent(e);
			}

			// String against string compares text. String against number or boolean compares as
			// doubles, so "1" and true both become 1 and are equal.
			if (x is SwfData.String)
			{
				if (y is SwfData.String) return context.Push(x._ToString(context.GlobalObject) == y._ToString(context.GlobalObject));
				if (y is SwfData.Number || y is SwfData.Boolean) return context.Push(x.ToDouble(context.GlobalObject) == y.ToDouble(context.GlobalObject));
				return context.Push(false);
			}
			if (y is SwfData.String)
			{
				if (x is SwfData.Number || x is SwfData.Boolean) return context.Push(x.ToDouble(context.GlobalObject) == y.ToDouble(context.GlobalObject));
				return context.Push(false);
			}
			// Number and boolean pairs compare as doubles; a NaN on either side makes the result
			// false.
			if (x is SwfData.Number || x is SwfData.Boolean)
			{
				if (y is SwfData.Number || y is SwfData.Boolean) return context.Push(x.ToDouble(context.GlobalObject) == y.ToDouble(context.GlobalObject));
			}

			// Undefined and null are equal to each other. Any remaining mix, such as undefined
			// against a number, is false.
			if (xr == SwfData.Undefined.Instance) return context.Push(yl == SwfData.Null.Instance);
			if (xr == SwfData.Null.Instance) return context.Push(yl == SwfData.Undefined.Instance);
			return context.Push(false);
		}
	}

	/// <summary>
	/// Converts both operands to doubles and compares numerically, so "10" and 10 are equal and a
	/// NaN on either side gives false. A conversion failure stops the comparison.
	/// </summary>
	internal sealed class SwfEqualsAction : SwfAction
	{
		public SwfEqualsAction() : base()
		{
		}

		public override string ToString()
		{
			return ("SwfEqualsAction");
		}

		public override SwfActionType ActionType
		{
			get
			{
				return SwfActionType.Equals;
			}
		}

		public override SwfData Execute(SwfContext context)
		{
			SwfData e;
			if (null != (e = context.PopTwo(out var x1, out var x2))) return context.PushUndefinedIfSilent(e);
			if (null != (e = x1.ToDouble(context, out var dx1))) return context.PushUndefinedIfSilent(e);
			if (null != (e = x2.ToDouble(context, out var dx2))) return context.PushUndefinedIfSilent(e);
			return context.Push(dx1 == dx2);
		}
	}

	/// <summary>
	/// Pairs a key code with the action list to run for it. The parameterless constructor leaves
	/// Actions null.
	/// </summary>
	sealed internal class SwfEventAction
	{
		public SwfKeyCode KeyCode;
		public List<SwfAction> Actions;

		public SwfEventAction()
		{
		}

		public SwfEventAction(List<SwfAction> actionList)
		{
			this.Actions = actionList;
		}
	}

	internal sealed class SwfExportAssetsTag : SwfTag
	{
		public SwfAsset[] Assets;

		public SwfExportAssetsTag()
		{
		}

		public override SwfTagType TagType { get { return SwfTagType.ExportAssets; } }
	}

	/// <summary>
	/// Links a subclass to a superclass by giving the subclass a fresh prototype object whose
	/// prototype is the superclass's prototype.
	/// </summary>
	internal sealed class SwfExtendsAction : SwfAction
	{
		public SwfExtendsAction() : base()
		{
		}

		public override string ToString()
		{
			return ("SwfExtendsAction");
		}

		public override SwfActionType ActionType
		{
			get
			{
				return SwfActionType.Extends;
			}
		}

		public override SwfData Execute(SwfContext context)
		{
			SwfData e;
			// Unlike most actions here, pop failures are returned as-is, with no placeholder value
			// pushed.
			if (null != (e = context.PopTwo(out var subclass, out var superclass))) return e;
			// The subclass may be any object, but the superclass must be a function whose
			// "prototype" property is an object; otherwise a type error is returned.
			if (!(subclass is SwfData.Object subO)) return context.NewTypeErrorIn(false, null);
			if (!(superclass is SwfData.Function superF)) return context.NewTypeErrorIn(false, null);

			if (null != (e = superF.Get(context, superF, "prototype", out var p, out var _))) return e;
			if (!(p is SwfData.Object super)) return context.NewTypeErrorIn(false, null);

			// The new prototype is built from the superclass prototype and function. Storing it
			// replaces whatever prototype the subclass had, so members defined on the old
			// prototype are no longer reached through it.
			SwfData.Object proto = SwfData.Object.NewObjectWithPrototype(context.GlobalObject.ConstructInfo, super, superF);
			return subO.Put(context, "prototype", proto);
		}
	}

	internal sealed class SwfFSCommand2Action : SwfAction
	{
		public SwfFSCommand2Action() : base()
		{
		}

		public override string ToString()
		{
			return ("SwfFSCommand2Action");
		}

		public override SwfActionType ActionType
		{
			get
			{
				return SwfActionType.FSCommand2;
			}
		}

		public override SwfData Execute(SwfContext context)
		{
			return null;
		}
	}

	/// <summary>
	/// Base for fill styles that also act as their own morph style. A non-morphing style reports
	/// itself as OriginalStyle and a Ratio of 0, and ignores the ratio passed to ToFillStyle.
	/// </summary>
	internal abstract class SwfFillStyle : ISwfFillStyle, ISwfMorphFillStyle
	{
		private sealed class SwfSolidFillStyle : SwfFillStyle
		{
			public SwfSolidFillStyle() : base()
			{
			}

			public override SwfFillStyleType StyleType
			{
				get
				{
					return SwfFillStyleType.Default;
				}
			}
		}

		public abstract SwfFillStyleType StyleType { get; }

		protected SwfFillStyle() : base()
		{
		}

		/// <summary>
		/// Shared solid style instance; SwfSolidFillStyle is private, so this is the only way to
		/// get one.
		/// </summary>
		public static readonly SwfFillStyle Default = new SwfSolidFillStyle();

		public virtual ISwfMorphFillStyle OriginalStyle
		{
			get
			{
				return this;
			}
		}

		public virtual ushort Ratio
		{
			get
			{
				return 0;
			}
		}

		ISwfFillStyle ISwfMorphFillStyle.ToFillStyle(ushort ratio)
		{
			return this;
		}
	}

	/// <summary>
	/// Packs a filter's pass count into the low four bits and four boolean flags into the high four
	/// bits of one byte.
	/// </summary>
	internal struct SwfFilterFlags
	{
		[Flags]
		private enum Bits : byte
		{
			PassCountMask = 0x0F,
			OnTop = 0x10,
			CompositeSource = 0x20,
			KnockOut = 0x40,
			Inner = 0x80
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Bits bits;

		private void SetFlags(Bits flags, bool enabled)
		{
			if (enabled)
			{
				bits |= flags;
			}
			else
			{
				bits &= ~flags;
			}
		}

		public override string ToString()
		{
			return bits.ToString();
		}

		public byte RawByte
		{
			get
			{
				return (byte)bits;
			}
			set
			{
				bits = (Bits)value;
			}
		}

		public byte PassCount
		{
			get
			{
				return (byte)(bits & Bits.PassCountMask);
			}
			set
			{
				// Keeps the four flag bits, drops the old pass count and ORs in the new value.
				// Setting 3 after 5 gives 3. The value must be 0–15, because higher bits are ORed
				// into the flags; for example, 18 (0x12) would also set OnTop.
				bits = (Bits)(byte)((byte)(bits & (Bits.OnTop | Bits.CompositeSource | Bits.KnockOut | Bits.Inner)) | value);
			}
		}

		public bool OnTop
		{
			get
			{
				return (bits & Bits.OnTop) != 0;
			}
			set
			{
				SetFlags(Bits.OnTop, value);
			}
		}

		public bool CompositeSource
		{
			get
			{
				return (bits & Bits.CompositeSource) != 0;
			}
			set
			{
				SetFlags(Bits.CompositeSource, value);
			}
		}

		public bool KnockOut
		{
			get
			{
				return (bits & Bits.KnockOut) != 0;
			}
			set
			{
				SetFlags(Bits.KnockOut, value);
			}
		}

		public bool Inner
		{
			get
			{
				return (bits & Bits.Inner) != 0;
			}
			set
			{
				SetFlags(Bits.Inner, value);
			}
		}

		/// <summary>
		/// OnTop takes precedence, so OnTop gives Full whatever Inner holds. Otherwise Inner gives
		/// Inner, and neither flag gives Outer.
		/// </summary>
		public SwfBitmapFilterType Type
		{
			get
			{
				if ((bits & Bits.OnTop) == 0)
				{
					// OnTop Flag == false
					if ((bits & Bits.Inner) == 0) return SwfBitmapFilterType.Outer;
					return SwfBitmapFilterType.Inner;
				}
				// OnTop Flag == true
				return SwfBitmapFilterType.Full;
			}
			set
			{
				Bits v;
				switch (value) // If invalid type passed, do nothing.
				{
					case SwfBitmapFilterType.Inner: v = Bits.Inner; break;
					case SwfBitmapFilterType.Outer: v = 0; break;
					case SwfBitmapFilterType.Full: v = Bits.OnTop; break;
					default: return;
				}
				// Clears OnTop and Inner, then sets the one bit for the chosen type; Outer leaves
				// both clear. The pass count, CompositeSource and KnockOut are kept.
				bits = (bits & (Bits.PassCountMask | Bits.CompositeSource | Bits.KnockOut)) | v;
			}
		}
	}

	internal sealed class SwfFocalGradientFillStyle : SwfGradientFillStyle, ISwfFocalGradientFillStyle
	{
		public double FocalPoint;

		public SwfFocalGradientFillStyle() : base()
		{
		}

		public override SwfFillStyleType StyleType
		{
			get
			{
				return SwfFillStyleType.FocalGradient;
			}
		}

		double ISwfFocalGradientFillStyle.FocalPoint
		{
			get
			{
				return FocalPoint;
			}
		}
	}

	/// <summary>
	/// Morph version of the focal gradient. Its focal point is a fixed-point pair that is
	/// interpolated when a concrete style is requested.
	/// </summary>
	internal sealed class SwfFocalGradientMorphFillStyle : SwfGradientMorphFillStyle
	{
		private sealed class SwfSwfFocalGradientFillStyle : GradientFillStyle, ISwfFocalGradientFillStyle
		{
			private SwfFocalGradientMorphFillStyle fs;
			public double FocalPoint;

			/// <summary>
			/// The base constructor handles the gradient for this ratio, and the focal point is
			/// interpolated once here and then kept fixed.
			/// </summary>
			public SwfSwfFocalGradientFillStyle(SwfFocalGradientMorphFillStyle fs, ushort ratio) : base(fs, ratio)
			{
				this.fs = fs;
				FocalPoint = fs.FocalPoint.Interpolate(ratio);
			}

			public override SwfFillStyleType StyleType
			{
				get
				{
					return SwfFillStyleType.FocalGradient;
				}
			}

			/// <summary>
			/// Points back to the morph style this instance was produced from, instead of itself as
			/// the base class does.
			/// </summary>
			public override ISwfMorphFillStyle OriginalStyle
			{
				get
				{
					return fs;
				}
			}

			double ISwfFocalGradientFillStyle.FocalPoint
			{
				get
				{
					return FocalPoint;
				}
			}
		}

		public RatioFixed16 FocalPoint;

		public SwfFocalGradientMorphFillStyle() : base()
		{
		}

		public override SwfFillStyleType StyleType
		{
			get
			{
				return SwfFillStyleType.FocalGradient;
			}
		}

		/// <summary>
		/// Each call creates a new style object for the given ratio; results are not cached.
		/// </summary>
		public override ISwfFillStyle ToFillStyle(ushort ratio)
		{
			return new SwfSwfFocalGradientFillStyle(this, ratio);
		}
	}

	internal sealed class SwfFontLayout
	{
		/// <summary>
		/// Extra spacing to apply between the glyph pair Code1, Code2.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		public struct Kerning
		{
			public char Code1;
			public char Code2;
			public short Adjustment;
		}

		public short Ascent;
		public short Descent;
		public short Leading;
		public short[] AdvanceTable;
		public RectI[] BoundsTable;
		public Kerning[] KerningTable;

		public SwfFontLayout()
		{
		}
	}

	internal sealed class SwfFrameLabelTag : SwfTag
	{
		public string Label;
		public bool IsAnchor;

		public SwfFrameLabelTag()
		{
		}

		public override SwfTagType TagType { get { return SwfTagType.FrameLabel; } }
	}

	/// <summary>
	/// Member data whose reads come from ToData. Writes ignore the data and set the named property
	/// on the invocation's object instead.
	/// </summary>
	internal abstract class SwfFreeData : SwfMemberData
	{
		public abstract SwfDataType DataType { get; }
		public abstract SwfData ToData(SwfContext context, out SwfData outV);

		protected SwfFreeData() : base()
		{
		}

		public override SwfData GetData(SwfContext context, ref SwfData.Invocation invoke, out SwfData outV)
		{
			return ToData(context, out outV);
		}

		public override SwfData SetData(SwfContext context, ref SwfData.Invocation invoke, string key, SwfData v)
		{
			// With no target object there is nowhere to store the value, so a type error is
			// returned.
			if (invoke.Object == null) return context.NewTypeErrorIn(false, null);
			invoke.Object.SetProperty(key, v);
			return null;
		}

		public sealed class Register : SwfFreeData
		{
			public byte RegisterIndex;

			public Register()
			{
			}

			public override SwfDataType DataType
			{
				get
				{
					return SwfDataType.Register;
				}
			}
			public override string ToString()
			{
				return String.Format("register[{0}]", RegisterIndex);
			}
			/// <summary>
			/// Reads the context's register array. An index past its end yields undefined rather
			/// than failing; for example, index 5 with 4 registers gives undefined.
			/// </summary>
			public override SwfData ToData(SwfContext context, out SwfData outV)
			{
				SwfData[] r = context.Registers;
				outV = RegisterIndex >= r.Length ? SwfData.Undefined.Instance : r[RegisterIndex];
				return null;
			}
		}

		/// <summary>
		/// Keeps the type it was created with only for ToString, while DataType always reports
		/// Unknown.
		/// </summary>
		public sealed class Unknown : SwfFreeData
		{
			private SwfDataType dataType;
			public byte[] Value;

			public Unknown(SwfDataType dataType)
			{
				this.dataType = dataType;
			}

			public override SwfDataType DataType
			{
				get
				{
					return SwfDataType.Unknown;
				}
			}
			public override string ToString()
			{
				return String.Format("{0}", dataType);
			}
			public override SwfData ToData(SwfContext context, out SwfData outV)
			{
				// outV is set to undefined before the error is returned, so callers that ignore
				// the error still get a defined value.
				outV = SwfData.Undefined.Instance;
				return context.NewTypeError(false, "Unknown free data type");
			}
		}
	}

	/// <summary>
	/// Stands in for an action type with no dedicated class. It keeps the type for display and
	/// reports a syntax error naming that type when executed.
	/// </summary>
	internal class SwfGenericAction : SwfAction
	{
		SwfActionType actionType;

		public SwfGenericAction(SwfActionType actionType)
			: base()
		{
			this.actionType = actionType;
		}

		public override string ToString()
		{
			return ("Generic<" + actionType.ToString());
		}

		public override SwfActionType ActionType
		{
			get
			{
				return actionType;
			}
		}

		public override SwfData Execute(SwfContext context)
		{
			return context.NewSyntaxError(false, "Unknown action <" + actionType.ToString() + ">");
		}
	}

	internal sealed class SwfGetMemberAction : SwfAction
	{
		public SwfGetMemberAction() : base()
		{
		}

		public override string ToString()
		{
			return ("SwfGetMemberAction");
		}

		public override SwfActionType ActionType
		{
			get
			{
				return SwfActionType.GetMember;
			}
		}

		/// <summary>
		/// Reads a named member from a popped value. Values that cannot become objects may still
		/// reach members through a string wrapper of their text form.
		/// </summary>
		public override SwfData Execute(SwfContext context)
		{
			SwfData e;
			if (null != (e = context.PopTwo(out var o, out var n))) return context.PushUndefinedIfSilent(e);
			if (null != (e = n._ToString(context, out var name))) return context.PushUndefinedIfSilent(e);

			// When conversion fails, the value's string form is wrapped in a StringObject. The
			// lookup goes ahead only if the wrapper's prototype has the requested name.
			if (null != (e = o.ToObject(context.GlobalObject, out var a)))
			{
				if (null != o._ToString(context, out var s)) return context.PushUndefinedIfSilent(e);
				a = new SwfData.StringObject(context.GlobalObject, s);
				if (a.Prototype == null || a.Prototype.GetProperty(name) == null)
				{
					// Undefined and null produce a plain undefined; other values whose conversion
					// failed go through the silent-error path with the original error.
					return (o == SwfData.Undefined.Instance || o == SwfData.Null.Instance) ? context.PushUndefined()
						: context.PushUndefinedIfSilent(e);
				}
			}

			if (null == (e = a.Get(context, a, name, out var v, out var _))) return context.Push(v);
			// A type error raised during the member read becomes undefined instead of an error.
			if (e is SwfData.SwfTypeError) return context.PushUndefined();
			return context.PushUndefinedIfSilent(e);
		}
	}

	internal sealed class SwfGetPropertyAction : SwfAction
	{
		public SwfGetPropertyAction() : base()
		{
		}

		public override string ToString()
		{
			return ("SwfGetPropertyAction");
		}

		public override SwfActionType ActionType
		{
			get
			{
				return SwfActionType.GetProperty;
			}
		}

		/// <summary>
		/// Reads a numbered display property from a target. The popped index must be a whole number
		/// from 0 to 21; anything else, such as 2.5 or 22, yields undefined.
		/// </summary>
		public override SwfData Execute(SwfContext context)
		{
			SwfDisplayObject disp;
			SwfData e;
			double value, i;
			int index;
			SwfData v, i1;

			if (null != (e = context.PopTwo(out i1, out v))) return context.PushUndefinedIfSilent(e);
			if (null != (e = v.ToDouble(context, out value))) return context.PushUndefinedIfSilent(e);
			if (value < 0 || value > 21) return context.PushUndefined();
			i = Math.Truncate(value);
			if (value != i) return context.PushUndefined();
			// The target must resolve to a display object; a null result yields undefined without
			// an error.
			if (null != (e = context.ToDisplayObject(i1, out disp))) return context.PushUndefinedIfSilent(e);
			if (disp == null) return context.PushUndefined();


			index = (int)i;
			switch (index)
			{
				case 0: return context.Push(disp.Property_X);
				case 1: return context.Push(disp.Property_Y);
				case 2: return context.Push(disp.Property_XScale);
				case 3: return context.Push(disp.Property_YScale);
				// Properties guarded by a Has check push undefined when the display object does
				// not provide them.
				case 4: return disp.HasProperty_CurrentFrame ? context.Push(disp.Property_CurrentFrame) : context.PushUndefined();
				case 5: return disp.HasProperty_TotalFrames ? context.Push(disp.Property_TotalFrames) : context.PushUndefined();
				case 6: return context.Push(disp.Property_Alpha);
				case 7: return context.Push(disp.Property_Visible);
				case 8:
					// Width and height are computed by calls that can fail, unlike the other
					// properties, which are plain reads.
					if (null != (e = disp.GetProperty_Width(context, out var w))) return context.PushUndefinedIfSilent(e);
					return context.Push(w);
				case 9:
					if (null != (e = disp.GetProperty_Height(context, out var h))) return context.PushUndefinedIfSilent(e);
					return context.Push(h);
				case 10: return context.Push(disp.Property_Rotation);
				case 11: return context.Push(disp.Property_Target);
				case 12: return disp.HasProperty_FramesLoaded ? context.Push(disp.Property_FramesLoaded) : context.PushUndefined();
				case 13: return context.Push(disp.Property_Name);
				case 14: return context.Push(disp.Property_DropTarget);
				case 15: return context.Push(disp.Property_Url);
				case 16: return context.Push(disp.Property_HighQuality);
				case 17: return disp.HasProperty_FocusRect ? context.Push(disp.Property_FocusRect) : context.PushUndefined();
				case 18: return disp.HasProperty_SoundBufTime ? context.Push(disp.Property_SoundBufTime) : context.PushUndefined();
				case 19: return context.Push(disp.Property_Quality);
				case 20: return context.Push(disp.Property_XMouse);
				case 21: return context.Push(disp.Property_YMouse);
				default: return context.PushUndefined();
			}
		}
	}

	internal sealed class SwfGetTimeAction : SwfAction
	{
		public SwfGetTimeAction() : base()
		{
		}

		public override string ToString()
		{
			return ("SwfGetTimeAction");
		}

		public override SwfActionType ActionType
		{
			get
			{
				return SwfActionType.GetTime;
			}
		}

		public override SwfData Execute(SwfContext context)
		{
			// Pushes the machine's elapsed time in milliseconds, truncated to a whole number.
			return context.Push(Math.Truncate(context.Machine.ElapsedMilliseconds));
		}
	}

	internal sealed class SwfGetUrl2Action : SwfAction
	{
		public SwfGetUrl2ActionFlags ActionFlags;

		public SwfGetUrl2Action() : base()
		{
		}

		public override string ToString()
		{
			return ("SwfGetUrl2Action : (" + ActionFlags.ToString() + ")");
		}

		public override SwfActionType ActionType
		{
			get
			{
				return SwfActionType.GetUrl2;
			}
		}

		public override SwfData Execute(SwfContext context)
		{
			return context.NewNotImplementedError(true, this);
		}
	}

	/// <summary>
	/// Packs two load flags into bits 0 and 1 and the request method into the top two bits of one
	/// byte.
	/// </summary>
	internal struct SwfGetUrl2ActionFlags
	{
		[Flags]
		private enum Bits : byte
		{
			LoadVariables = 1,
			LoadTarget = 2,
			NoMethod = 0,
			GetMethod = 64,
			PostMethod = 128,
			RequestMethodMask = 192
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Bits bits;

		private void SetFlags(Bits flags, bool enabled)
		{
			if (enabled)
			{
				bits |= flags;
			}
			else
			{
				bits &= ~flags;
			}
		}

		public override string ToString()
		{
			return bits.ToString();
		}

		public byte RawByte
		{
			get
			{
				return (byte)bits;
			}
			set
			{
				bits = (Bits)value;
			}
		}

		public bool LoadVariables
		{
			get
			{
				return (bits & Bits.LoadVariables) != 0;
			}
			set
			{
				SetFlags(Bits.LoadVariables, value);
			}
		}

		public bool LoadTarget
		{
			get
			{
				return (bits & Bits.LoadTarget) != 0;
			}
			set
			{
				SetFlags(Bits.LoadTarget, value);
			}
		}

		public SwfRequestMethod RequestMethod
		{
			get
			{
				// Only one method bit set maps to Get or Post. Both bits set (192) match no case
				// and read as None.
				switch (bits & Bits.RequestMethodMask)
				{
					case Bits.NoMethod: return SwfRequestMethod.None;
					case Bits.GetMethod: return SwfRequestMethod.Get;
					case Bits.PostMethod: return SwfRequestMethod.Post;
				}
				return SwfRequestMethod.None;
			}
			set
			{
				Bits v;
				switch (value)
				{
					case SwfRequestMethod.None: v = Bits.NoMethod; break;
					case SwfRequestMethod.Get: v = Bits.GetMethod; break;
					case SwfRequestMethod.Post: v = Bits.PostMethod; break;
					default: return; // If invalid type passed, do nothing.
				}
				// Clears both method bits before setting the new one, so switching from Post to
				// Get does not leave 192. Unknown enum values leave the byte unchanged.
				bits = (bits & ~Bits.RequestMethodMask) | v;
			}
		}
	}

	internal sealed class SwfGetUrlAction : SwfAction
	{
		public string Url;
		public string Target;

		public SwfGetUrlAction() : base()
		{
		}

		public override string ToString()
		{
			return ("SwfGetUrlAction : (" + Url + " (" + Target + ")");
		}

		public override SwfActionType ActionType
		{
			get
			{
				return SwfActionType.GetUrl;
			}
		}

		public override SwfData Execute(SwfContext context)
		{
			return context.NewNotImplementedError(true, this);
		}
	}

	internal sealed class SwfGetVariableAction : SwfAction
	{
		public SwfGetVariableAction() : base()
		{
		}

		public override string ToString()
		{
			return ("SwfGetVariableAction");
		}

		public override SwfActionType ActionType
		{
			get
			{
				return SwfActionType.GetVariable;
			}
		}

		/// <summary>
		/// Pops a name and pushes its value, delegating the lookup to the static overload below.
		/// </summary>
		public override SwfData Execute(SwfContext context)
		{
			SwfData e;
			if (null != (e = context.PopString(out var name))) return context.PushUndefinedIfSilent(e);
			if (null != (e = Execute(context, name, out var v))) return context.PushUndefinedIfSilent(e);
			return context.Push(v);
		}

		/// <summary>
		/// Looks the name up as a variable first. If that finds nothing, the name is treated as a
		/// path, optionally split at its last colon into target and member.
		/// </summary>
		public static SwfData Execute(SwfContext context, string variableName, out SwfData outV)
		{
			SwfData e;
			if (null != (e = context.GetVariable(variableName, out outV, out _))) return e;
			if (outV != null) return null;
			int i = variableName.LastIndexOf(':');
			// Resolves only the part before the last colon, or the whole name when there is none.
			// For "a:b", the prefix length is 1, so "a" is resolved.
			if (null != (e = context.GetData(variableName, i < 0 ? variableName.Length : i, out outV))) return e;
			if (outV == null)
			{
				outV = SwfData.Undefined.Instance;
				return null;
			}
			// With no colon, the resolved data itself is the result.
			if (i < 0) return null;
			if (!(outV is SwfData.Object target))
			{
				outV = SwfData.Undefined.Instance;
				return null;
			}
			// Reads the member after the colon from the resolved target; a target that is not an
			// object gave undefined above.
			return target.Get(context, target, variableName.Substring(i + 1), out outV, out _);
		}
	}

	/// <summary>
	/// Glow filter whose Inner flag comes from the shared filter flags.
	/// </summary>
	internal sealed class SwfGlowFilter : SwfColoredFilter, ISwfGlowFilter
	{
		public Argb Color;

		public SwfGlowFilter() : base()
		{
		}

		public override SwfFilterType FilterType
		{
			get
			{
				return SwfFilterType.Glow;
			}
		}

		bool ISwfGlowFilter.Inner
		{
			get
			{
				return FilterFlags.Inner;
			}
		}

		Argb ISwfGlowFilter.Color
		{
			get
			{
				return Color;
			}
		}

		/// <summary>
		/// Returns Color's alpha channel directly, with no scaling.
		/// </summary>
		double ISwfGlowFilter.Alpha255
		{
			get
			{
				return Color.A;
			}
		}
	}
}
