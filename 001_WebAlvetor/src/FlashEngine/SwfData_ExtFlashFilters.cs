/*
 * Script objects for three filter kinds (blur, glow and drop shadow). Each class keeps its
 * settings in plain fields and exposes them through public accessors and explicit implementations
 * of the engine's native filter interfaces. Each class also has a nested prototype subclass that
 * registers script properties and a toString method over those fields. The glow and drop shadow
 * classes can also be built from a native filter value: their constructors turn the packed colour
 * and fixed-point angle into script units, and the explicit interface members turn them back.
 * Assign copies one filter's settings into another of the same type.
 */
using System;
using System.Text;

namespace WebAlvetor.FlashEngine
{
	using Debug = System.Diagnostics.Debug;
	using Execution;

#region "Blur"

	abstract partial class SwfData
	{
		public partial class Flash_Filters_BlurFilter : FilterBase<Flash_Filters_BlurFilter>, ISwfBlurFilter, ISwfFilter
		{
			/// <summary>
			/// Builds the prototype that carries the script-visible blurX, blurY, quality and
			/// toString members; the prototype passes null to the base as its constructor function.
			/// </summary>
			static public				Flash_Filters_BlurFilter NewBlurFilterPrototype (SwfData.ConstructInfoT info, Function funcPrototype, SwfData.Object objectPrototype)
			{
				return new Flash_Filters_BlurFilter.BlurFilterPrototype (info, funcPrototype, objectPrototype);
			}

			/// <summary>
			/// Delegates to SwfData.Object.GetNativeObject with this class as the type argument, so
			/// the caller gets the result typed as a blur filter.
			/// </summary>
			static public						Flash_Filters_BlurFilter GetNativeObject (SwfData.Object obj)
			{
				return SwfData.Object.GetNativeObject<Flash_Filters_BlurFilter> (obj);
			}
			
			/// <summary>
			/// These accessors store values exactly as given; nothing limits the range, so a
			/// negative blur or an unusual quality value is kept unchanged.
			/// </summary>
			public double	BlurX				{	get => blurX;									set => blurX=value;	}
			public double	BlurY				{	get => blurY;									set => blurY=value;	}
			public int		Quality				{	get => quality;									set => quality=value;	}
			
		/// <summary>
		/// Fixed per class: every blur filter reports SwfFilterType.Blur when it is reached through
		/// ISwfFilter.
		/// </summary>
		SwfFilterType ISwfFilter.FilterType		=>	SwfFilterType.Blur;

			/// <summary>
			/// Copies all three settings from v. A setting added to this class must also be copied
			/// here, or it will not carry over when one blur filter is assigned from another.
			/// </summary>
			protected override void				Assign (Flash_Filters_BlurFilter v)
			{
				blurX=v.blurX;
				blurY=v.blurY;
				quality=v.quality;
			}

#region "SwfBlurFilter"
			/// <summary>
			/// Prototype object for blur filters; accessors expose blurX, blurY and quality as blurX, blurY
			/// and quality.
			/// </summary>
			internal class BlurFilterPrototype : Flash_Filters_BlurFilter
			{
				/// <summary>
				/// Each property pairs a getter that pushes the field onto the context with a
				/// setter that converts argument 0 directly into the field through an out
				/// parameter. An out target is always written before a normal return, so the field
				/// is overwritten even when the conversion returns a non-null result; that result
				/// then goes to PushUndefinedIfSilent.
				/// </summary>
				public				BlurFilterPrototype (SwfData.ConstructInfoT info, Function funcPrototype, SwfData.Object objectPrototype) : base (info, objectPrototype, null)
				{
					AddProperty (2282682732/*blurX*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (blurX);		},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToDoubleA (context, out blurX));	}
						), SwfData.Object.PropertyAttributes.RawDataProperty);

					AddProperty (2282682744/*blurY*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (blurY);		},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToDoubleA (context, out blurY));	}
						), SwfData.Object.PropertyAttributes.RawDataProperty);

					// quality is an int: a write converts it with ToInt32, and a read widens it to
					// double before pushing.
					AddProperty (2282682636/*quality*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (quality);		},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToInt32 (context, out quality));		}
						), SwfData.Object.PropertyAttributes.RawDataProperty);

					// Registered as DontEnum. The double settings are formatted with
					// SwfContext._ToString and quality with default int formatting.
					AddProperty (2282683280/*toString*/, new Function.DelegateFunction (info, funcPrototype, delegate (Execution.SwfContext context)
					{
						return context.PushString (new string (string.Format ("[BlurFilter blurX={0} blurY={1} quality={2}]", SwfContext._ToString (blurX), SwfContext._ToString (blurY), quality)));
						
					}, 0), SwfData.Object.PropertyAttributes.DontEnum);
	    		}
			}
#endregion
		}
	}
#endregion

#region "GlowFilter"

	abstract partial class SwfData
	{
		/// <summary>
		/// Glow filter state. Colour is held as RGB in color, and opacity is held separately in
		/// alpha, where the native conversions treat 1 as full opacity (255).
		/// </summary>
		public class Flash_Filters_GlowFilter : FilterBase<Flash_Filters_GlowFilter>, ISwfGlowFilter, ISwfColoredFilter, ISwfFilter
		{
			double			blurX;
			double			blurY;
			double			strength;
			int				quality;
			bool			knockout;
			bool			inner;
			/// <summary>
			/// The native-value constructor masks color to RGB, but a script write through the
			/// color property stores the full converted 32-bit value without masking.
			/// </summary>
			uint			color;
			double			alpha;

			/// <summary>
			/// Used by the prototype subclass; every setting keeps its C# default of zero or false.
			/// </summary>
			protected		Flash_Filters_GlowFilter (SwfData.ConstructInfoT info, SwfData.Object prototype, Function constructor) : base (info, prototype, constructor)
			{}
		
			/// <summary>
			/// Script-side defaults; knockout and inner stay false from field initialisation.
			/// </summary>
			public			Flash_Filters_GlowFilter (SwfData.GlobalObject global) : base (global.ConstructInfo, global.Flash_Filters_GlowFilterPrototype, global.Flash_Filters_GlowFilterConstructor)
			{
				blurX=6;
				blurY=6;
				strength=2;
				quality=1;
				color=0xff0000;
				alpha=1;
			}
		
			/// <summary>
			/// The plain settings are read through an ISwfGlowFilter cast, while colour and alpha
			/// are both taken from v.Color.
			/// </summary>
			public			Flash_Filters_GlowFilter (SwfData.GlobalObject global, SwfGlowFilter v) : base (global.ConstructInfo, global.Flash_Filters_GlowFilterPrototype, global.Flash_Filters_GlowFilterConstructor)
			{
				var gf=(ISwfGlowFilter)v;
				blurX=gf.BlurX;
				blurY=gf.BlurY;
				strength=gf.Strength;
				quality=gf.Quality;
				knockout=gf.Knockout;
				inner=gf.Inner;
				// Masking with 0x00ffffff keeps only RGB. Example: ARGB 0x80FF8800 gives
				// color=0xFF8800 and alpha≈0.502.
				color=(uint)(v.Color.ToArgb () & 0x00ffffff);
				alpha=v.Color.A/255.0;
			}

			/// <summary>
			/// Builds the prototype that holds the script properties and toString for glow filters.
			/// </summary>
			static public				Flash_Filters_GlowFilter NewGlowFilterPrototype (SwfData.ConstructInfoT info, Function funcPrototype, SwfData.Object objectPrototype)
			{
				return new Flash_Filters_GlowFilter.GlowFilterPrototype (info, funcPrototype, objectPrototype);
			}
			/// <summary>
			/// Delegates to SwfData.Object.GetNativeObject typed as a glow filter.
			/// </summary>
			static public						Flash_Filters_GlowFilter GetNativeObject (SwfData.Object obj)
			{
				return SwfData.Object.GetNativeObject<Flash_Filters_GlowFilter> (obj);
			}
			
		SwfFilterType ISwfFilter.FilterType		=>	SwfFilterType.Glow;
		
		/// <summary>
		/// Pass-through accessors with no range checks; the explicit ISwfGlowFilter members below
		/// are the only ones that convert units.
		/// </summary>
		public double	BlurX				{	get => blurX;			set => blurX=value;	}
		public double	BlurY				{	get => blurY;			set => blurY=value;	}
		public double	Strength			{	get => strength;			set => strength=value;	}
		public int		Quality				{	get => quality;			set => quality=value;	}
		public bool		Knockout			{	get => knockout;			set => knockout=value;	}
		public bool		Inner				{	get => inner;			set => inner=value;	}
		public uint		Color				{	get => color;			set => color=value;	}
		/// <summary>
		/// The native colour is rebuilt from color alone; the top byte is zero, and alpha is supplied
		/// separately through Alpha255.
		/// </summary>
		Argb ISwfGlowFilter.				Color => Argb.FromArgb ((int)color);
		public double	Alpha				{	get => alpha;			set => alpha=value;	}
		/// <summary>
		/// Native alpha is scaled 0..255; example: alpha=0.5 gives 127.5.
		/// </summary>
		double ISwfGlowFilter.				Alpha255 => alpha*255;
		
			/// <summary>
			/// Copies all eight settings, including alpha. A new setting must also be added here to
			/// survive assignment.
			/// </summary>
			protected override void				Assign (Flash_Filters_GlowFilter v)
			{
				blurX=v.blurX;
				blurY=v.blurY;
				strength=v.strength;
				quality=v.quality;
				knockout=v.knockout;
				inner=v.inner;
				color=v.color;
				alpha=v.alpha;
			}

#region "SwfGlowFilter"
			/// <summary>
			/// Registers the same pattern as the blur prototype, a pushing getter and a setter that
			/// converts into the field, for all eight glow settings, plus toString.
			/// </summary>
			internal class GlowFilterPrototype : Flash_Filters_GlowFilter
			{
				public				GlowFilterPrototype (SwfData.ConstructInfoT info, Function funcPrototype, SwfData.Object objectPrototype) : base (info, objectPrototype, null)
				{
					// color is pushed as an unsigned 32-bit value and written back with ToUInt32,
					// with no masking to RGB.
					AddProperty (2283065864/*color*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushUInt32 (color);		},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToUInt32 (context, out color));		}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
					AddProperty (2282682732/*blurX*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (blurX);		},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToDoubleA (context, out blurX));	}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
					AddProperty (2282682744/*blurY*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (blurY);		},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToDoubleA (context, out blurY));	}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
					AddProperty (2282583875/*strength*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (strength);		},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToDoubleA (context, out strength));	}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
					// knockout and inner are converted with ToBool on write and pushed as booleans
					// on read.
					AddProperty (2282682548/*knockout*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushBool (knockout);	},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToBool (context, out knockout));		}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
						
					AddProperty (2282682685/*inner*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushBool (inner);	},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToBool (context, out inner));		}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
						
					// As in the blur prototype, quality is pushed as a double but stored through
					// ToInt32.
					AddProperty (2282682636/*quality*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (quality);		},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToInt32 (context, out quality));		}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
						
					AddProperty (2282682610/*alpha*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (alpha);		},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToDoubleA (context, out alpha));	}
						), SwfData.Object.PropertyAttributes.RawDataProperty);

					// Keys are written in alphabetical order. Booleans are written as the
					// lowercase literals true and false, because bool.ToString() would give True
					// and False. The colour follows a 0x prefix and is written by AppendX with a
					// width argument of 6.
					AddProperty (2282683280/*toString*/, new Function.DelegateFunction (info, funcPrototype, delegate (Execution.SwfContext context)
					{
						var sb=new StringBuilder ("[GlowFilter alpha=");
						sb.Append (SwfContext._ToString (alpha));
						sb.Append (" blurX=");
						sb.Append (SwfContext._ToString (blurX));
						sb.Append (" blurY=");
						sb.Append (SwfContext._ToString (blurY));
						sb.Append (" color=0x");
						sb.AppendX (color, 6);
						sb.Append (" inner=");
						sb.Append (inner ? "true" : "false");
						sb.Append (" knockout=");
						sb.Append (knockout ? "true" : "false");
						sb.Append (" quality=");
						sb.Append (quality.ToString ());
						sb.Append (" strength=");
						sb.Append (SwfContext._ToString (strength));
						sb.Append ("]");

						return context.PushString (new string (sb.ToString ()));

					}, 0), SwfData.Object.PropertyAttributes.DontEnum);
	    		}
			}
#endregion
		}
#endregion

#region "DropShadowFilter"

		/// <summary>
		/// Drop shadow state: the glow settings plus angle, distance and hideObject. Angle is kept
		/// in degrees for script and served in radians through ISwfBorderFilter.
		/// </summary>
		public class Flash_Filters_DropShadowFilter : FilterBase<Flash_Filters_DropShadowFilter>, ISwfDropShadowFilter, ISwfBorderFilter, ISwfColoredFilter, ISwfFilter
		{
			double			blurX;
			double			blurY;
			double			strength;
			int				quality;
			bool			knockout;
			double			angle;
			double			distance;
			bool			inner;
			uint			color;
			double			alpha;
			bool			hideObject;
		
			/// <summary>
			/// Used by the prototype subclass; every setting keeps its C# default of zero or false.
			/// </summary>
			protected		Flash_Filters_DropShadowFilter (SwfData.ConstructInfoT info, SwfData.Object prototype, Function constructor) : base (info, prototype, constructor)
			{}
		
			/// <summary>
			/// Script-side defaults; color stays 0, and knockout, inner and hideObject stay false
			/// from field initialisation.
			/// </summary>
			public			Flash_Filters_DropShadowFilter (SwfData.GlobalObject global) : base (global.ConstructInfo, global.Flash_Filters_DropShadowFilterPrototype, global.Flash_Filters_DropShadowFilterConstructor)
			{
				blurX=4;
				blurY=4;
				strength=1;
				quality=1;
				angle=45;
				distance=4;
				alpha=1;
			}
		
			/// <summary>
			/// Same colour and alpha handling as the glow filter; in addition, the angle is
			/// converted from the native fixed-point radians to degrees.
			/// </summary>
			public			Flash_Filters_DropShadowFilter (SwfData.GlobalObject global, SwfDropShadowFilter v) : base (global.ConstructInfo, global.Flash_Filters_DropShadowFilterPrototype, global.Flash_Filters_DropShadowFilterConstructor)
			{
				var dsf=(ISwfDropShadowFilter)v;
				blurX=dsf.BlurX;
				blurY=dsf.BlurY;
				strength=dsf.Strength;
				quality=dsf.Quality;
				knockout=dsf.Knockout;
				// Dividing the raw value by Fixed32.One's raw value gives radians, and the 180/π
				// factor turns them into degrees. Example: a raw angle equal to
				// Fixed32.One.RawInt32 (one radian) gives about 57.2958.
				angle=(v.Angle.RawInt32*180)/(Fixed32.One.RawInt32*System.Math.PI);
				distance=dsf.Distance;
				inner=dsf.Inner;
				// Only RGB is kept in color; the alpha byte becomes alpha in the range 0 to 1.
				color=(uint)(v.Color.ToArgb () & 0x00ffffff);
				alpha=v.Color.A/255.0;
				hideObject=dsf.HideObject;
			}

			/// <summary>
			/// Builds the prototype that holds the script properties and toString for drop shadow
			/// filters.
			/// </summary>
			static public						Flash_Filters_DropShadowFilter NewDropShadowFilterPrototype (SwfData.ConstructInfoT info, Function funcPrototype, SwfData.Object objectPrototype)
			{
				return new Flash_Filters_DropShadowFilter.DropShadowFilterPrototype (info, funcPrototype, objectPrototype);
			}
			/// <summary>
			/// Delegates to SwfData.Object.GetNativeObject typed as a drop shadow filter.
			/// </summary>
			static public						Flash_Filters_DropShadowFilter GetNativeObject (SwfData.Object obj)
			{
				return SwfData.Object.GetNativeObject<Flash_Filters_DropShadowFilter> (obj);
			}

		SwfFilterType ISwfFilter.FilterType		=>	SwfFilterType.DropShadow;
		
		public double	BlurX				{	get => blurX;						set => blurX=value;	}
		public double	BlurY				{	get => blurY;						set => blurY=value;	}
		public double	Strength			{	get => strength;						set => strength=value;	}
		public int		Quality				{	get => quality;						set => quality=value;	}
		public bool		Knockout			{	get => knockout;						set => knockout=value;	}
		public double	Angle				{	get => angle;						set => angle=value;	}
		/// <summary>
		/// Turns the stored degrees back into radians. Example: the default 45 gives π/4, about
		/// 0.7854.
		/// </summary>
		double ISwfBorderFilter.			Angle => angle*System.Math.PI/180;
		public double	Distance			{	get => distance;						set => distance=value;	}
		public bool		Inner				{	get => inner;						set => inner=value;	}
		public uint		Color				{	get => color;						set => color=value;	}
		/// <summary>
		/// Same colour rebuild as the glow filter: RGB from color, with alpha supplied separately
		/// through Alpha255 as alpha times 255.
		/// </summary>
		Argb ISwfDropShadowFilter.			Color => Argb.FromArgb ((int)color);
		public double	Alpha				{	get => alpha;						set => alpha=value;	}
		double ISwfDropShadowFilter.		Alpha255 => alpha*255;
		public bool		HideObject			{	get => hideObject;						set => hideObject=value;	}
		
			/// <summary>
			/// Copies all eleven settings. A new setting must also be listed here to survive
			/// assignment.
			/// </summary>
			protected override void				Assign (Flash_Filters_DropShadowFilter v)
			{
				blurX=v.blurX;
				blurY=v.blurY;
				strength=v.strength;
				quality=v.quality;
				knockout=v.knockout;
				angle=v.angle;
				distance=v.distance;
				inner=v.inner;
				color=v.color;
				alpha=v.alpha;
				hideObject=v.hideObject;
			}

#region "SwfFlash_Filters_DropShadowFilter"
			/// <summary>
			/// Registers a pushing getter and a setter that converts into the field for all eleven
			/// drop shadow settings, plus toString.
			/// </summary>
			internal class DropShadowFilterPrototype : Flash_Filters_DropShadowFilter
			{
				public				DropShadowFilterPrototype (SwfData.ConstructInfoT info, Function funcPrototype, SwfData.Object objectPrototype) : base (info, objectPrototype, null)
				{
					AddProperty (2283065864/*color*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushUInt32 (color);		},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToUInt32 (context, out color));		}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
					AddProperty (2283019291/*hideObject*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushBool (hideObject);	},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToBool (context, out hideObject));		}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
					AddProperty (2282682732/*blurX*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (blurX);		},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToDoubleA (context, out blurX));	}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
					AddProperty (2282682744/*blurY*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (blurY);		},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToDoubleA (context, out blurY));	}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
					AddProperty (2282583875/*strength*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (strength);		},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToDoubleA (context, out strength));	}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
					// Script reads and writes degrees with no wrapping. Example: 405 is stored as
					// 405 and comes out of ISwfBorderFilter.Angle as about 7.0686 radians.
					AddProperty (2282682740/*angle*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (angle);		},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToDoubleA (context, out angle));	}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
					AddProperty (2282682993/*distance*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (distance);		},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToDoubleA (context, out distance));	}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
					AddProperty (2282682548/*knockout*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushBool (knockout);	},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToBool (context, out knockout));		}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
					AddProperty (2282682685/*inner*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushBool (inner);	},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToBool (context, out inner));		}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
					// quality is pushed as a double but stored through ToInt32, as in the other
					// prototypes.
					AddProperty (2282682636/*quality*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (quality);		},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToInt32 (context, out quality));		}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
					AddProperty (2282682610/*alpha*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (alpha);		},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToDoubleA (context, out alpha));	}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
	    		
					// Keys are in alphabetical order from alpha to strength, and the booleans are
					// written as lowercase literals. Angle is printed in the stored degrees.
					AddProperty (2282683280/*toString*/, new Function.DelegateFunction (info, funcPrototype, delegate (Execution.SwfContext context)
					{
						var sb=new StringBuilder ("[DropShadowFilter alpha=");
						sb.Append (SwfContext._ToString (alpha));
						sb.Append (" angle=");
						sb.Append (SwfContext._ToString (angle));
						sb.Append (" blurX=");
						sb.Append (SwfContext._ToString (blurX));
						sb.Append (" blurY=");
						sb.Append (SwfContext._ToString (blurY));
						sb.Append (" color=0x");
						sb.AppendX (color, 6);
						sb.Append (" distance=");
						sb.Append (SwfContext._ToString (distance));
						sb.Append (" hideObject=");
						sb.Append (hideObject ? "true" : "false");
						sb.Append (" inner=");
						sb.Append (inner ? "true" : "false");
						sb.Append (" knockout=");
						sb.Append (knockout ? "true" : "false");
						sb.Append (" quality=");
						sb.Append (quality.ToString ());
						sb.Append (" strength=");
						sb.Append (SwfContext._ToString (strength));
						sb.Append ("]");

						return context.PushString (new string (sb.ToString ()));

					}, 0), SwfData.Object.PropertyAttributes.DontEnum);
	    		}
			}
#endregion
		}
#endregion

	}
}
