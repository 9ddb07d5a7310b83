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
			/// Builds the blur filter prototype registered on the global object.
			/// </summary>
			static public				Flash_Filters_BlurFilter NewBlurFilterPrototype (SwfData.ConstructInfoT info, Function funcPrototype, SwfData.Object objectPrototype)
			{
				return new Flash_Filters_BlurFilter.BlurFilterPrototype (info, funcPrototype, objectPrototype);
			}

			/// <summary>
			/// Returns the native blur filter behind a script object.
			/// </summary>
			static public						Flash_Filters_BlurFilter GetNativeObject (SwfData.Object obj)
			{
				return SwfData.Object.GetNativeObject<Flash_Filters_BlurFilter> (obj);
			}
			
			public double	BlurX				{	get => blurX;									set => blurX=value;	}
			public double	BlurY				{	get => blurY;									set => blurY=value;	}
			public int		Quality				{	get => quality;									set => quality=value;	}
			
		SwfFilterType ISwfFilter.FilterType		=>	SwfFilterType.Blur;

			protected override void				Assign (Flash_Filters_BlurFilter v)
			{
				// Copies every blur field; a field added to the class must also be added here.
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

					// quality is stored as an int but read back as a double so scripts see an
					// ordinary number.
					AddProperty (2282682636/*quality*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (quality);		},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToInt32 (context, out quality));		}
						), SwfData.Object.PropertyAttributes.RawDataProperty);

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
		public class Flash_Filters_GlowFilter : FilterBase<Flash_Filters_GlowFilter>, ISwfGlowFilter, ISwfColoredFilter, ISwfFilter
		{
			double			ax;
			double			ay;
			double			st;
			int				zz;
			bool			ko;
			bool			in_;
			uint			cc;
			double			a2;

			protected		Flash_Filters_GlowFilter (SwfData.ConstructInfoT info, SwfData.Object prototype, Function constructor) : base (info, prototype, constructor)
			{}
		
			/// <summary>
			/// Script-constructed defaults: blur 6 by 6, strength 2, quality 1, colour 0xFF0000 and
			/// alpha 1; knockout and inner stay false.
			/// </summary>
			public			Flash_Filters_GlowFilter (SwfData.GlobalObject global) : base (global.ConstructInfo, global.Flash_Filters_GlowFilterPrototype, global.Flash_Filters_GlowFilterConstructor)
			{
				ax=6;
				ay=6;
				st=2;
				zz=1;
				cc=0xff0000;
				a2=1;
			}
		
			/// <summary>
			/// Copies from a native glow filter. The native colour carries alpha in its top byte;
			/// it is split into a 24-bit RGB value and an alpha from 0 to 1.
			/// </summary>
			public			Flash_Filters_GlowFilter (SwfData.GlobalObject global, SwfGlowFilter v) : base (global.ConstructInfo, global.Flash_Filters_GlowFilterPrototype, global.Flash_Filters_GlowFilterConstructor)
			{
				var gf=(ISwfGlowFilter)v;
				ax=gf.BlurX;
				ay=gf.BlurY;
				st=gf.Strength;
				zz=gf.Quality;
				ko=gf.Knockout;
				in_=gf.Inner;
				// Masking with 0x00ffffff keeps only RGB. Example: ARGB 0x80FF8800 gives
				// cc=0xFF8800 and a2≈0.502.
				cc=(uint)(v.Color.ToArgb () & 0x00ffffff);
				a2=v.Color.A/255.0;
			}

			static public				Flash_Filters_GlowFilter NewGlowFilterPrototype (SwfData.ConstructInfoT info, Function funcPrototype, SwfData.Object objectPrototype)
			{
				return new Flash_Filters_GlowFilter.GlowFilterPrototype (info, funcPrototype, objectPrototype);
			}
			static public						Flash_Filters_GlowFilter GetNativeObject (SwfData.Object obj)
			{
				return SwfData.Object.GetNativeObject<Flash_Filters_GlowFilter> (obj);
			}
			
		SwfFilterType ISwfFilter.FilterType		=>	SwfFilterType.Glow;
		
		public double	BlurX				{	get => ax;			set => ax=value;	}
		public double	BlurY				{	get => ay;			set => ay=value;	}
		public double	Strength			{	get => st;			set => st=value;	}
		public int		Quality				{	get => zz;			set => zz=value;	}
		public bool		Knockout			{	get => ko;			set => ko=value;	}
		public bool		Inner				{	get => in_;			set => in_=value;	}
		public uint		Color				{	get => cc;			set => cc=value;	}
		/// <summary>
		/// The native colour is rebuilt from cc alone; the top byte is zero, and alpha is supplied
		/// separately through Alpha255.
		/// </summary>
		Argb ISwfGlowFilter.				Color => Argb.FromArgb ((int)cc);
		public double	Alpha				{	get => a2;			set => a2=value;	}
		/// <summary>
		/// Native alpha is scaled 0..255; example: a2=0.5 gives 127.5.
		/// </summary>
		double ISwfGlowFilter.				Alpha255 => a2*255;
		
			/// <summary>
			/// Copies every glow field; must stay in step with the field list.
			/// </summary>
			protected override void				Assign (Flash_Filters_GlowFilter v)
			{
				ax=v.ax;
				ay=v.ay;
				st=v.st;
				zz=v.zz;
				ko=v.ko;
				in_=v.in_;
				cc=v.cc;
				a2=v.a2;
			}

#region "SwfGlowFilter"
			internal class GlowFilterPrototype : Flash_Filters_GlowFilter
			{
				public				GlowFilterPrototype (SwfData.ConstructInfoT info, Function funcPrototype, SwfData.Object objectPrototype) : base (info, objectPrototype, null)
				{
					AddProperty (2283065864/*color*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushUInt32 (cc);		},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToUInt32 (context, out cc));		}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
					AddProperty (2282682732/*blurX*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (ax);		},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToDoubleA (context, out ax));	}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
					AddProperty (2282682744/*blurY*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (ay);		},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToDoubleA (context, out ay));	}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
					AddProperty (2282583875/*strength*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (st);		},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToDoubleA (context, out st));	}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
					AddProperty (2282682548/*knockout*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushBool (ko);	},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToBool (context, out ko));		}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
						
					AddProperty (2282682685/*inner*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushBool (in_);	},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToBool (context, out in_));		}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
						
					AddProperty (2282682636/*quality*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (zz);		},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToInt32 (context, out zz));		}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
						
					AddProperty (2282682610/*alpha*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (a2);		},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToDoubleA (context, out a2));	}
						), SwfData.Object.PropertyAttributes.RawDataProperty);

					AddProperty (2282683280/*toString*/, new Function.DelegateFunction (info, funcPrototype, delegate (Execution.SwfContext context)
					{
						var sb=new StringBuilder ("[GlowFilter alpha=");
						sb.Append (SwfContext._ToString (a2));
						sb.Append (" blurX=");
						sb.Append (SwfContext._ToString (ax));
						sb.Append (" blurY=");
						sb.Append (SwfContext._ToString (ay));
						sb.Append (" color=0x");
						// The colour is written as six hex digits, so 0xFF prints as 0x0000FF.
						sb.AppendX (cc, 6);
						sb.Append (" inner=");
						sb.Append ((string)(in_ ? "true" : "false"));
						sb.Append (" knockout=");
						sb.Append ((string)(ko ? "true" : "false"));
						sb.Append (" quality=");
						sb.Append (zz.ToString ());
						sb.Append (" strength=");
						sb.Append (SwfContext._ToString (st));
						sb.Append ("]");

						return context.PushString (new string (sb.ToString ()));

					}, 0), SwfData.Object.PropertyAttributes.DontEnum);
	    		}
			}
#endregion
		}
#endregion

#region "DropShadowFilter"

		public class Flash_Filters_DropShadowFilter : FilterBase<Flash_Filters_DropShadowFilter>, ISwfDropShadowFilter, ISwfBorderFilter, ISwfColoredFilter, ISwfFilter
		{
			double			aa;
			double			bb;
			double			cc;
			int				dd;
			bool			ee;
			double			ff;
			double			gg;
			bool			hh;
			uint			ii;
			double			jj;
			bool			kk;
		
			protected		Flash_Filters_DropShadowFilter (SwfData.ConstructInfoT info, SwfData.Object prototype, Function constructor) : base (info, prototype, constructor)
			{}
		
			/// <summary>
			/// Script-constructed defaults: blur 4 by 4, strength 1, quality 1, angle 45 degrees,
			/// distance 4, alpha 1; colour is 0 and all flags false.
			/// </summary>
			public			Flash_Filters_DropShadowFilter (SwfData.GlobalObject global) : base (global.ConstructInfo, global.Flash_Filters_DropShadowFilterPrototype, global.Flash_Filters_DropShadowFilterConstructor)
			{
				aa=4;
				bb=4;
				cc=1;
				dd=1;
				ff=45;
				gg=4;
				jj=1;
			}
		
			public			Flash_Filters_DropShadowFilter (SwfData.GlobalObject global, SwfDropShadowFilter v) : base (global.ConstructInfo, global.Flash_Filters_DropShadowFilterPrototype, global.Flash_Filters_DropShadowFilterConstructor)
			{
				var dsf=(ISwfDropShadowFilter)v;
				aa=dsf.BlurX;
				bb=dsf.BlurY;
				cc=dsf.Strength;
				dd=dsf.Quality;
				ee=dsf.Knockout;
				// The native angle is fixed point; dividing the raw value by the raw value of one
				// yields radians, which are then converted to degrees. Example: a raw value of pi
				// times One gives 180.
				ff=(v.Angle.RawInt32*180)/(Fixed32.One.RawInt32*System.Math.PI);
				gg=dsf.Distance;
				hh=dsf.Inner;
				// Only RGB is kept in ii; the alpha byte becomes jj in the range 0 to 1.
				ii=(uint)(v.Color.ToArgb () & 0x00ffffff);
				jj=v.Color.A/255.0;
				kk=dsf.HideObject;
			}

			static public						Flash_Filters_DropShadowFilter NewDropShadowFilterPrototype (SwfData.ConstructInfoT info, Function funcPrototype, SwfData.Object objectPrototype)
			{
				return new Flash_Filters_DropShadowFilter.DropShadowFilterPrototype (info, funcPrototype, objectPrototype);
			}
			static public						Flash_Filters_DropShadowFilter GetNativeObject (SwfData.Object obj)
			{
				return SwfData.Object.GetNativeObject<Flash_Filters_DropShadowFilter> (obj);
			}

		SwfFilterType ISwfFilter.FilterType		=>	SwfFilterType.DropShadow;
		
		public double	BlurX				{	get => aa;						set => aa=value;	}
		public double	BlurY				{	get => bb;						set => bb=value;	}
		public double	Strength			{	get => cc;						set => cc=value;	}
		public int		Quality				{	get => dd;						set => dd=value;	}
		public bool		Knockout			{	get => ee;						set => ee=value;	}
		public double	Angle				{	get => ff;						set => ff=value;	}
		/// <summary>
		/// Scripts set the angle in degrees; the renderer receives radians. Example: 45 becomes
		/// about 0.785.
		/// </summary>
		double ISwfBorderFilter.			Angle => ff*System.Math.PI/180;
		public double	Distance			{	get => gg;						set => gg=value;	}
		public bool		Inner				{	get => hh;						set => hh=value;	}
		public uint		Color				{	get => ii;						set => ii=value;	}
		/// <summary>
		/// Native colour is rebuilt from the 24-bit value; alpha comes from Alpha255.
		/// </summary>
		Argb ISwfDropShadowFilter.			Color => Argb.FromArgb ((int)ii);
		public double	Alpha				{	get => jj;						set => jj=value;	}
		double ISwfDropShadowFilter.		Alpha255 => jj*255;
		public bool		HideObject			{	get => kk;						set => kk=value;	}
		
			/// <summary>
			/// Copies every drop shadow field; must stay in step with the field list.
			/// </summary>
			protected override void				Assign (Flash_Filters_DropShadowFilter v)
			{
				aa=v.aa;
				bb=v.bb;
				cc=v.cc;
				dd=v.dd;
				ee=v.ee;
				ff=v.ff;
				gg=v.gg;
				hh=v.hh;
				ii=v.ii;
				jj=v.jj;
				kk=v.kk;
			}

#region "SwfFlash_Filters_DropShadowFilter"
			internal class DropShadowFilterPrototype : Flash_Filters_DropShadowFilter
			{
				public				DropShadowFilterPrototype (SwfData.ConstructInfoT info, Function funcPrototype, SwfData.Object objectPrototype) : base (info, objectPrototype, null)
				{
					AddProperty (2283065864/*color*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushUInt32 (ii);		},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToUInt32 (context, out ii));		}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
					AddProperty (2283019291/*hideObject*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushBool (kk);	},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToBool (context, out kk));		}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
					AddProperty (2282682732/*blurX*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (aa);		},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToDoubleA (context, out aa));	}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
					AddProperty (2282682744/*blurY*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (bb);		},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToDoubleA (context, out bb));	}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
					AddProperty (2282583875/*strength*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (cc);		},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToDoubleA (context, out cc));	}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
					// angle is stored as set, in degrees, with no wrapping into 0..360.
					AddProperty (2282682740/*angle*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (ff);		},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToDoubleA (context, out ff));	}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
					AddProperty (2282682993/*distance*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (gg);		},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToDoubleA (context, out gg));	}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
					AddProperty (2282682548/*knockout*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushBool (ee);	},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToBool (context, out ee));		}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
					AddProperty (2282682685/*inner*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushBool (hh);	},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToBool (context, out hh));		}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
					AddProperty (2282682636/*quality*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (dd);		},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToInt32 (context, out dd));		}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
					AddProperty (2282682610/*alpha*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (jj);		},
						delegate (Execution.SwfContext context)			{	return context.PushUndefinedIfSilent (context.Args.Get (context, 0).ToDoubleA (context, out jj));	}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
	    		
					AddProperty (2282683280/*toString*/, new Function.DelegateFunction (info, funcPrototype, delegate (Execution.SwfContext context)
					{
						var sb=new StringBuilder ("[DropShadowFilter alpha=");
						sb.Append (SwfContext._ToString (jj));
						sb.Append (" angle=");
						sb.Append (SwfContext._ToString (ff));
						sb.Append (" blurX=");
						sb.Append (SwfContext._ToString (aa));
						sb.Append (" blurY=");
						sb.Append (SwfContext._ToString (bb));
						sb.Append (" color=0x");
						sb.AppendX (ii, 6);
						sb.Append (" distance=");
						sb.Append (SwfContext._ToString (gg));
						sb.Append (" hideObject=");
						sb.Append ((string)(kk ? "true" : "false"));
						sb.Append (" inner=");
						sb.Append ((string)(hh ? "true" : "false"));
						sb.Append (" knockout=");
						sb.Append ((string)(ee ? "true" : "false"));
						sb.Append (" quality=");
						sb.Append (dd.ToString ());
						sb.Append (" strength=");
						sb.Append (SwfContext._ToString (cc));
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
