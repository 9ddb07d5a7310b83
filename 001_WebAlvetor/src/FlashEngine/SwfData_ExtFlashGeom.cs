/*
 * Script objects for points, rectangles, affine matrices and colour transforms, each keeping its
 * numbers in fields. The point, matrix and colour transform classes each have a nested prototype
 * subclass that registers script properties. In those prototypes the getters push a field, and the
 * numeric setters all go through Flash_Geom_Point.SetDoubleReturn, so all three types share one
 * conversion rule. Matrix methods change the six fields in place: identity and createBox overwrite
 * them, while rotate, scale, translate and concat compose the new operation after the current
 * transform. Argument conversion failures are passed to PushUndefinedIfSilent rather than raised
 * directly.
 */
using System;

namespace WebAlvetor.FlashEngine
{
	using SwfContext = Execution.SwfContext;

	/*	IMPLEMENTATION NOTES:  Implementation of FLASH package
	 ***/
	
	abstract partial class SwfData
	{

		// STRUCTS =========================================================

		
		public partial class Flash_Geom_Point : SwfData.Object
		{
			/// <summary>
			/// Public fields so that the x and y property setters can write them by ref through
			/// SetDoubleReturn.
			/// </summary>
			public double				X;
			public double				Y;

			/// <summary>
			/// Used by the prototype subclass; X and Y stay 0.
			/// </summary>
			protected		Flash_Geom_Point(SwfData.ConstructInfoT info, SwfData.Object prototype, SwfData.Function constructor) : base (info, prototype, constructor) {}

			public			Flash_Geom_Point	(SwfData.GlobalObject global, double x, double y) : base (global.ConstructInfo, global.Flash_Geom_PointPrototype, global.Flash_Geom_PointConstructor)
			{
				X=x;
				Y=y;
			}

			static internal SwfData SetDoubleReturn (Execution.SwfContext context, ref CallArgs args, ref double outV, double diff)
			{
				if (args.Length>0)
				{
					double itemV=0;
					SwfData o;
					
					SwfData cnvr=args.Get(context, 0, out o)
						??  o.ToDouble  (context, out itemV);
						
					if (cnvr!=null)			return context.PushUndefinedIfSilent (cnvr);

					outV=itemV+diff;
					return context.PushUndefined ();
				}
				else
				{
					// The missing-argument case still assigns outV, using whatever double
					// Undefined converts to.
					outV=Undefined.Instance.ToDouble (context.GlobalObject)+diff;
					return context.PushUndefined ();
				}
			}

			/// <summary>
			/// Only x and y are registered with RawDataProperty; length and the methods are
			/// DontEnum.
			/// </summary>
			internal class PointPrototype : SwfData.Flash_Geom_Point
			{
				public				PointPrototype (SwfData.ConstructInfoT info, Function funcPrototype, SwfData.Object objectPrototype) : base (info, objectPrototype, null)
				{
					AddProperty (2283027117/*x*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (X);							},
						delegate (Execution.SwfContext context)			{	return SetDoubleReturn (context, ref context.Args, ref X, 0);	}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
	    			
					AddProperty (2282983303/*y*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (Y);							},
						delegate (Execution.SwfContext context)			{	return SetDoubleReturn (context, ref context.Args, ref Y, 0);	}
						), SwfData.Object.PropertyAttributes.RawDataProperty);

					// length gets the GetLength getter and a null setter delegate.
					AddProperty (2282684888/*length*/, new SwfMemberData.Property (info, funcPrototype, GetLength, null), SwfData.Object.PropertyAttributes.DontEnum);
	    			

#region "Free Methods"
					// The methods are bound to the class's Call* handlers, each registered with
					// its own trailing count.
					AddProperty (2282682469/*clone*/, new Function.DelegateFunction (info, funcPrototype, CallClone, 0), SwfData.Object.PropertyAttributes.DontEnum);
					AddProperty (2282680445/*add*/, new Function.DelegateFunction (info, funcPrototype, CallAdd, 1), SwfData.Object.PropertyAttributes.DontEnum);
					AddProperty (2282683280/*toString*/, new Function.DelegateFunction (info, funcPrototype, CallToString, 0), SwfData.Object.PropertyAttributes.DontEnum);
					AddProperty (2282680395/*equals*/, new Function.DelegateFunction (info, funcPrototype, CallEquals, 1), SwfData.Object.PropertyAttributes.DontEnum);
					AddProperty (2282680388/*normalize*/, new Function.DelegateFunction (info, funcPrototype, CallNormalize, 1), SwfData.Object.PropertyAttributes.DontEnum);
					AddProperty (2282571337/*offset*/, new Function.DelegateFunction (info, funcPrototype, CallOffset, 2), SwfData.Object.PropertyAttributes.DontEnum);
					AddProperty (2282680404/*subtract*/, new Function.DelegateFunction (info, funcPrototype, CallSubtract, 1), SwfData.Object.PropertyAttributes.DontEnum);
#endregion
		
				}
			}

			/// <summary>
			/// Builds the prototype that holds the point properties and methods.
			/// </summary>
			public static Flash_Geom_Point NewPointPrototype (SwfData.ConstructInfoT info, Function funcPrototype, SwfData.Object objectPrototype)
			{
				return new Flash_Geom_Point.PointPrototype (info, funcPrototype, objectPrototype);
			}

		}


		public partial class Flash_Geom_Rectangle : SwfData.Object
		{
			/// <summary>
			/// Position and size exactly as passed to the constructor; nothing keeps the width or
			/// height non-negative.
			/// </summary>
			double					xx;
			double					yy;
			double					ww;
			double					hh;
			
			protected		Flash_Geom_Rectangle(SwfData.ConstructInfoT info, SwfData.Object prototype, SwfData.Function constructor) : base (info, prototype, constructor) {}
			
			public			Flash_Geom_Rectangle	(SwfData.GlobalObject global, double x, double y, double width, double height) : base (global.ConstructInfo, global.Flash_Geom_RectanglePrototype, global.Flash_Geom_RectangleConstructor)
			{
				xx=x;
				yy=y;
				ww=width;
				hh=height;
			}
		}
		
		
		public partial class Flash_Geom_Matrix : SwfData.Object
		{
			/// <summary>
			/// The six affine coefficients. Concat and rotate treat a point (x, y) as mapping to
			/// (aa*x + cc*y + tx, bb*x + dd*y + ty).
			/// </summary>
			double					aa;
			double					bb;
			double					cc;
			double					dd;
			double					tx;
			double					ty;
			
			/// <summary>
			/// Used by the prototype subclass. All six coefficients stay 0 here, not the identity.
			/// </summary>
			protected		Flash_Geom_Matrix (SwfData.ConstructInfoT info, SwfData.Object prototype, SwfData.Function constructor) : base (info, prototype, constructor) {}

			/// <summary>
			/// The parameters map in order: m00→aa, m01→bb, m10→cc, m11→dd, m20→tx, m21→ty.
			/// </summary>
			public			Flash_Geom_Matrix	(SwfData.GlobalObject global, double m00, double m01, double m10, double m11, double m20, double m21) : base (global.ConstructInfo, global.Flash_Geom_MatrixPrototype, global.Flash_Geom_MatrixConstructor)
			{
				aa=m00;
				bb=m01;
				cc=m10;
				dd=m11;
				tx=m20;
				ty=m21;
			}
			
			/// <summary>
			/// Applies r after the current transform, so that the result maps a point through this
			/// matrix first and then through r. Example: if this matrix scales by 2 with tx=5 and r
			/// is a pure scale by 2, the result has aa=dd=4 and tx=10.
			/// </summary>
			void Concat (double ra, double rb, double rc, double rd, double rtx, double rty)
			{
				// The temporaries keep the old aa, cc and tx, which the paired bb, dd and ty
				// updates still need; writing aa first would corrupt bb.
				var a1 = ra * aa + rc*bb;
				bb = rb * aa + rd*bb;
				aa = a1;
					
				var c1 = ra * cc + rc*dd;
				dd = rb*cc + rd*dd;
				cc = c1;
					
				var tx1 = ra * tx + rc*ty + rtx;
				ty = rb * tx + rd*ty + rty;
				tx = tx1;
			}
			/// <summary>
			/// Inverts in place. There is no check for a zero determinant, so such input leaves
			/// infinities or NaN from double division.
			/// </summary>
			void Invert ()
			{
				double adbc;
				double t;
					
				// When bb or cc is zero, bb*cc drops out and the determinant reduces to aa*dd.
				// Example: aa=2, dd=4, bb=cc=0 gives aa=0.5 and dd=0.25.
				if (StaticMath.DoubleIsZero (bb) || StaticMath.DoubleIsZero (cc))
				{
					adbc = aa * dd;
					aa = 1/aa;
					dd = 1/dd;
					bb = -bb/adbc;
					cc = -cc/adbc;
				}
				else if (StaticMath.DoubleIsZero (aa) || StaticMath.DoubleIsZero (dd))
				{
					adbc = bb * cc;
					t = -(aa/adbc);
					aa = -(dd/adbc);
					dd = t;
					t = 1/bb;
					bb = 1/cc;
					cc = t;
				}
				else
				{
					// General case: a 2×2 inverse using the full determinant aa*dd - bb*cc.
					adbc = aa * dd - bb * cc;
					t = aa/adbc;
					aa = dd/adbc;
					dd = t;
					bb = - bb/adbc;
					cc = - cc/adbc;
				}
					
				// This must run after the linear part because it uses the inverted coefficients.
				// Example: aa=0.5, dd=0.25, bb=cc=0 with tx=6, ty=8 gives tx=-3 and ty=-2.
				t = - tx * aa - ty * cc;
				ty = - tx * bb - ty * dd;
				tx = t;
			}
			
			/// <summary>
			/// Registers the six coefficient properties and the matrix methods on the prototype.
			/// </summary>
			internal class MatrixPrototype : SwfData.Flash_Geom_Matrix
			{
				public				MatrixPrototype (SwfData.ConstructInfoT info, Function funcPrototype, SwfData.Object objectPrototype) : base (info, objectPrototype, null)
				{
					AddProperty (2283019912/*a*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (aa);									},
						delegate (Execution.SwfContext context)			{	return Flash_Geom_Point.SetDoubleReturn (context, ref context.Args, ref aa, 0);	}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
					AddProperty (2282982727/*b*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (bb);									},
						delegate (Execution.SwfContext context)			{	return Flash_Geom_Point.SetDoubleReturn (context, ref context.Args, ref bb, 0);	}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
					AddProperty (2282983351/*c*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (cc);									},
						delegate (Execution.SwfContext context)			{	return Flash_Geom_Point.SetDoubleReturn (context, ref context.Args, ref cc, 0);	}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
					AddProperty (2282984223/*d*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (dd);									},
						delegate (Execution.SwfContext context)			{	return Flash_Geom_Point.SetDoubleReturn (context, ref context.Args, ref dd, 0);	}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
					AddProperty (2282680147/*tx*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (tx);									},
						delegate (Execution.SwfContext context)			{	return Flash_Geom_Point.SetDoubleReturn (context, ref context.Args, ref tx, 0);	}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
					AddProperty (2282680104/*ty*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (ty);									},
						delegate (Execution.SwfContext context)			{	return Flash_Geom_Point.SetDoubleReturn (context, ref context.Args, ref ty, 0);	}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
	    			

#region "Free Methods"
					AddProperty (2282682469/*clone*/, new Function.DelegateFunction (info, funcPrototype, CallClone, 0), SwfData.Object.PropertyAttributes.DontEnum);

					AddProperty (2282683280/*toString*/, new Function.DelegateFunction (info, funcPrototype, delegate (Execution.SwfContext context)
							{
								// Uses default .NET double formatting through string.Format, not
								// SwfContext._ToString as the filter toString methods do.
								return context.PushString (new string (string.Format ("(a={0}, b={1}, c={2}, d={3}, tx={4}, ty={5})", aa, bb, cc, dd, tx, ty)));

							}, 0), SwfData.Object.PropertyAttributes.DontEnum);

					AddProperty (2282684998/*concat*/, new Function.DelegateFunction (info, funcPrototype, delegate (Execution.SwfContext context)
							{
								CallArgs args=context.Args;
								double ra, rb, rc, rd, rtx, rty;
								SwfData data;
								SwfData causedUndefined;

								// The && chain stops at the first conversion that returns
								// non-null. Concat runs only when all six arguments convert, so
								// the matrix either changes completely or not at all. This method
								// takes six numbers, not a matrix object.
								if ( (causedUndefined=args.Get (context, 0, out data, 0).ToDouble (context, out ra))== null
									&& (causedUndefined=args.GetOffset (context, 1, out data, 0).ToDouble (context, out rb))==null
									&& (causedUndefined=args.GetOffset (context, 2, out data, 0).ToDouble (context, out rc))==null
									&& (causedUndefined=args.GetOffset (context, 3, out data, 0).ToDouble (context, out rd))==null
									&& (causedUndefined=args.GetOffset (context, 4, out data, 0).ToDouble (context, out rtx))==null
									&& (causedUndefined=args.GetOffset (context, 5, out data, 0).ToDouble (context, out rty))==null
									)
									Concat (ra, rb, rc, rd, rtx, rty);
								return context.PushUndefinedIfSilent (causedUndefined);

							}, 1), SwfData.Object.PropertyAttributes.DontEnum);
							
					// Overwrites the linear part from the scale values and an optional rotation.
					// tx and ty are only touched when a fourth argument is given.
					AddProperty (2282680097/*createBox*/, new Function.DelegateFunction (info, funcPrototype, delegate (Execution.SwfContext context)
							{
								double scaleX;
								double scaleY;
								SwfData data;
								SwfData causedUndefined = context.Args.Get (context, 0, out data, 0).ToDouble (context, out scaleX);
								if (causedUndefined==null)
								{
									causedUndefined = context.Args.GetOffset (context, 1 , out data, 0).ToDouble (context, out scaleY);
									if (causedUndefined==null)
									{
										// With only two arguments the result is a pure scale.
										// Example: (2, 3) gives aa=2, dd=3 and bb=cc=0, with tx
										// and ty left untouched.
										if (context.Args.Length < 3)
										{
											aa=scaleX;
											dd=scaleY;
											bb=0;
											cc=0;
										}
										else
										{
											double rot;
											causedUndefined = context.Args.GetOffset (context, 2 , out data, 0).ToDouble (context, out rot);
                                            if (causedUndefined == null)
                                            {
												double sn, cs;
												// A zero angle skips SinCos so that sn and cs are
												// exactly 0 and 1.
												if (StaticMath.DoubleIsZero (rot))
												{
													sn=0;
													cs=1;
												}
												else
												{
													StaticMath.SinCos (rot, out sn, out cs);
												}

                                                // Example: scaleX=2, scaleY=3 and a rotation whose
                                                // sine is 1 and cosine is 0 give aa=0, dd=0, cc=-2
                                                // and bb=3.
                                                aa = cs*scaleX;
                                                dd = cs*scaleY;
                                                cc = -sn*scaleX;
                                                bb = sn*scaleY;
                                            }
										}

										// tx is always read from the fourth argument. ty comes
										// from the fifth argument, or keeps its previous value
										// when there is none, and both are then multiplied by the
										// scales. Example: (2, 3, 0, 10, 20) gives tx=20 and
										// ty=60.
										if (context.Args.Length >= 4)
										{
                                            causedUndefined = context.Args.GetOffset (context, 3, out data, 0).ToDouble (context, out tx);

                                            if (   causedUndefined == null
												&&  (   context.Args.Length < 5
													||  (causedUndefined = context.Args.GetOffset (context, 4, out data, 0).ToDouble (context, out ty))==null
													)
												)
											{
												tx*=scaleX;
												ty*=scaleY;
											}
										}
									}
								}
								return context.PushUndefinedIfSilent (causedUndefined);
							
							}, 2), SwfData.Object.PropertyAttributes.DontEnum);

					// Rotation defaults to 0. bb is never assigned in this method.
					AddProperty (2282680113/*createGradientBox*/, new Function.DelegateFunction (info, funcPrototype, delegate (Execution.SwfContext context)
							{

								double width;
								double height;
								SwfData data;
								SwfData causedUndefined = context.Args.Get (context, 0, out data, 0).ToDouble (context, out width);
								if (causedUndefined==null)
								{
                                    causedUndefined = context.Args.GetOffset (context, 1, out data, 0).ToDouble (context, out height);
                                    if (causedUndefined == null)
                                    {
										double rot;
										if (context.Args.Length < 3)
										{
											rot=0;
										}
										else
										{
											causedUndefined = context.Args.GetOffset (context, 2, out data, 0).ToDouble (context, out rot);
										}

                                        if (causedUndefined == null)
                                        {
                                            // Width and height are scaled by 0.00048828125
                                            // (1/2048), cast to float and passed through
                                            // Get.floatToHalf. Height's value goes to both dd and
                                            // cc.
                                            aa = Get.floatToHalf ((float)(width*0.00048828125), 0);
                                            dd = cc = Get.floatToHalf ((float)(height*0.00048828125), 0);

											// Without a fourth argument and with zero rotation,
											// this block is skipped, and tx, ty and cc keep the
											// values just set or held before.
											if (context.Args.Length >= 4 || !StaticMath.DoubleIsZero (rot))
											{
												causedUndefined = context.Args.GetOffset (context, 3, out data, 0).ToDouble (context, out tx);

                                            	if (   causedUndefined == null
													&&  (   context.Args.Length < 5
														||  (causedUndefined = context.Args.GetOffset (context, 4, out data, 0).ToDouble (context, out ty))==null
														)
													)
												{
													// Example with zero rotation: width 100, height 200,
													// tx 10 and ty 20 give halfw=50 and halfh=100, cs=1
													// and cc=0, then tx=1+10-50=-39 and ty=1+20-100=-79,
													// and dd is multiplied by 100.
													double halfw = 0.5*width;
													double halfh = 0.5*height;
													double sn;
													double cs;

													if (StaticMath.DoubleIsZero (rot))
													{
														cs=1;
														sn=0;
													}
													else
													{
														StaticMath.SinCos (rot, out sn, out cs);
														// For a nonzero rotation, cs is replaced by sn*halfw
														// + cs*halfh before it is used in both the tx and ty
														// offsets.
														cs = sn*halfw + cs*halfh;
													}

													cc = sn*dd;

													tx = cs + tx - halfw; 
	                                                dd = dd * halfh;
    	                                            ty = cs + ty - halfh;
                                                }
                                            }
                                        }
                                    }
								}
								return context.PushUndefinedIfSilent (causedUndefined);
							
							}, 2), SwfData.Object.PropertyAttributes.DontEnum);

					AddProperty (2282680089/*deltaTransformPoint*/, new Function.DelegateFunction (info, funcPrototype, CallDeltaTransformPoint, 1), SwfData.Object.PropertyAttributes.DontEnum);

					// Resets all six fields to the identity transform. It takes no arguments and
					// cannot fail.
					AddProperty (2282680039/*identity*/, new Function.DelegateFunction (info, funcPrototype, delegate (Execution.SwfContext context)
							{
								aa=1;
								bb=0;
								cc=0;
								dd=1;
								tx=0;
								ty=0;
								return context.PushUndefined ();
							}, 0), SwfData.Object.PropertyAttributes.DontEnum);

					// Always pushes undefined; Invert itself reports nothing.
					AddProperty (2282680054/*invert*/, new Function.DelegateFunction (info, funcPrototype, delegate (Execution.SwfContext context)
							{
								Invert ();
								return context.PushUndefined ();
							}, 0), SwfData.Object.PropertyAttributes.DontEnum);

					// Rotates after the current transform, including the translation. Example: the
					// identity with tx=1, ty=0, rotated by an angle whose sine is 1 and cosine is
					// 0, gives aa=0, bb=1, cc=-1, dd=0, tx=0 and ty=1.
					AddProperty (2282583194/*rotate*/, new Function.DelegateFunction (info, funcPrototype, delegate (Execution.SwfContext context)
							{
								double theta;
								SwfData data;
								SwfData causedUndefined = context.Args.Get (context, 0, out data, 0).ToDouble (context, out theta);
								if (causedUndefined==null)
								{
									double sn, cs;
									
									if (StaticMath.DoubleIsZero (theta))
									{
										sn=0;
										cs=1;
									}
									else
									{
										StaticMath.SinCos (theta, out sn, out cs);
									}

									// Temporaries keep the old aa, cc and tx for the paired
									// updates of bb, dd and ty.
									var a1 = aa*cs - bb*sn;
									bb = aa*sn + bb*cs;
									aa = a1;

									var c1 = cc*cs - dd*sn;
									dd = cc*sn + dd*cs;
									cc = c1;

									var tx1 = tx*cs - ty*sn;
									ty = tx*sn + ty*cs;
									tx = tx1;
								}
								return context.PushUndefinedIfSilent (causedUndefined);

							}, 1), SwfData.Object.PropertyAttributes.DontEnum);

					// Scales after the current transform: every x output (aa, cc, tx) is
					// multiplied by sx and every y output (bb, dd, ty) by sy. Example: the
					// identity with tx=5, scaled by (2, 3), gives aa=2, dd=3 and tx=10.
					AddProperty (2282583182/*scale*/, new Function.DelegateFunction (info, funcPrototype, delegate (Execution.SwfContext context)
							{
								double sx;
								SwfData data;
								SwfData causedUndefined = context.Args.Get (context, 0, out data, 0).ToDouble (context, out sx);
								if (causedUndefined==null)
								{
									double sy;
									causedUndefined = context.Args.GetOffset (context, 1 , out data, 0).ToDouble (context, out sy);
									if (causedUndefined==null)
									{
										aa *= sx;
										bb *= sy;
										cc *= sx;
        								dd *= sy;
        								tx *= sx;
        								ty *= sy;
									}
								}
								return context.PushUndefinedIfSilent (causedUndefined);
							
							}, 2), SwfData.Object.PropertyAttributes.DontEnum);

					AddProperty (2282680003/*transformPoint*/, new Function.DelegateFunction (info, funcPrototype, CallTransformPoint, 1), SwfData.Object.PropertyAttributes.DontEnum);
							
					// Only the translation moves; the linear part is unchanged, so translating
					// never scales or rotates.
					AddProperty (2282583230/*translate*/, new Function.DelegateFunction (info, funcPrototype, delegate (Execution.SwfContext context)
							{
								double dx;
								SwfData data;
								SwfData causedUndefined = context.Args.Get (context, 0, out data, 0).ToDouble (context, out dx);
								if (causedUndefined==null)
								{
									double dy;
									causedUndefined = context.Args.GetOffset (context, 1 , out data, 0).ToDouble (context, out dy);
									if (causedUndefined==null)
									{
										tx += dx;
        								ty += dy;
									}
								}
								return context.PushUndefinedIfSilent (causedUndefined);
							
							}, 2), SwfData.Object.PropertyAttributes.DontEnum);
#endregion
		
				}
			}

			public static Flash_Geom_Matrix NewMatrixPrototype (SwfData.ConstructInfoT info, Function funcPrototype, SwfData.Object objectPrototype)
			{
				return new Flash_Geom_Matrix.MatrixPrototype (info, funcPrototype, objectPrototype);
			}
			
		}

		public partial class Flash_Geom_ColorTransform : SwfData.Object
		{
			/// <summary>
			/// The fields map to script properties: M00, M11, M22 and M33 are the red, green, blue
			/// and alpha multipliers, and M40 to M43 are the matching offsets.
			/// </summary>
			public double			M00;
			public double			M11;
			public double			M22;
			public double			M33;
			public double			M40;
			public double			M41;
			public double			M42;
			public double			M43;
			
			protected		Flash_Geom_ColorTransform	(SwfData.ConstructInfoT info, SwfData.Object prototype, SwfData.Function constructor) : base (info, prototype, constructor) {}

			/// <summary>
			/// All eight fields stay 0, including the multipliers.
			/// </summary>
			public			Flash_Geom_ColorTransform	(SwfData.GlobalObject global) : base (global.ConstructInfo, global.Flash_Geom_ColorTransformPrototype, global.Flash_Geom_ColorTransformConstructor)
			{
			}

			/// <summary>
			/// Registers the eight component properties, the color property, clone and concat.
			/// </summary>
			internal class ColorTransformPrototype : SwfData.Flash_Geom_ColorTransform
			{
				public				ColorTransformPrototype (SwfData.ConstructInfoT info, Function funcPrototype, SwfData.Object objectPrototype) : base (info, objectPrototype, null)
				{
					AddProperty (2282682892/*redMultiplier*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (M00);								},
						delegate (Execution.SwfContext context)			{	return Flash_Geom_Point.SetDoubleReturn (context, ref context.Args, ref M00, 0);	}
						), SwfData.Object.PropertyAttributes.RawDataProperty);

					AddProperty (2282682896/*greenMultiplier*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (M11);								},
						delegate (Execution.SwfContext context)			{	return Flash_Geom_Point.SetDoubleReturn (context, ref context.Args, ref M11, 0);	}
						), SwfData.Object.PropertyAttributes.RawDataProperty);

					AddProperty (2282682874/*blueMultiplier*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (M22);								},
						delegate (Execution.SwfContext context)			{	return Flash_Geom_Point.SetDoubleReturn (context, ref context.Args, ref M22, 0);	}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
					
					AddProperty (2282682831/*alphaMultiplier*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (M33);								},
						delegate (Execution.SwfContext context)			{	return Flash_Geom_Point.SetDoubleReturn (context, ref context.Args, ref M33, 0);	}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
						
					AddProperty (2282682833/*redOffset*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (M40);								},
						delegate (Execution.SwfContext context)			{	return Flash_Geom_Point.SetDoubleReturn (context, ref context.Args, ref M40, 0);	}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
						
					AddProperty (2282682785/*greenOffset*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (M41);								},
						delegate (Execution.SwfContext context)			{	return Flash_Geom_Point.SetDoubleReturn (context, ref context.Args, ref M41, 0);	}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
						
					AddProperty (2282682807/*blueOffset*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (M42);								},
						delegate (Execution.SwfContext context)			{	return Flash_Geom_Point.SetDoubleReturn (context, ref context.Args, ref M42, 0);	}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
						
					AddProperty (2282682756/*alphaOffset*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushDouble (M43);								},
						delegate (Execution.SwfContext context)			{	return Flash_Geom_Point.SetDoubleReturn (context, ref context.Args, ref M43, 0);	}
						), SwfData.Object.PropertyAttributes.RawDataProperty);
						
					// The getter packs the red, green and blue offsets into RGB. Each offset is
					// clamped to int and then to 0..255. Example: offsets 300, -5 and 16 give
					// 0xFF0010.
					AddProperty (2282680170/*color*/, new SwfMemberData.Property (info, funcPrototype,
						delegate (Execution.SwfContext context)			{	return context.PushUInt32 (((uint)System.Math.Min (255, System.Math.Max (0, StaticMath.ClampToInt32 (M40))) << 16) | ((uint)System.Math.Min (255, System.Math.Max (0, StaticMath.ClampToInt32 (M41))) << 8) | (uint)System.Math.Min (255, System.Math.Max (0, StaticMath.ClampToInt32 (M42))));		},
						delegate (Execution.SwfContext context)			{
	    																SwfData sd;
	    																uint c=0;
	    																// c starts at 0, and ToUInt32 runs only when Get
	    																// returns null.
	    																SwfData undefined=context.Args.Get (context, 0, out sd) ?? sd.ToUInt32 (context, out c);

	    																if (undefined==null)
	    																{
																			// A valid write splits the value into the three
																			// offsets and zeroes the red, green and blue
																			// multipliers and the alpha offset. alphaMultiplier
																			// (M33) is left unchanged. Example: 0x336699 gives
																			// offsets 51, 102 and 153.
																			M40 = (c >> 16) & 0xff;
																			M41 = (c >> 8) & 0xff;
																			M42 = c & 0xff;
																			M43=0;
																			M11=0;
																			M22=0;
																			M00=0;
	    																}
						
																		return context.PushUndefinedIfSilent (undefined);
																	}
						), SwfData.Object.PropertyAttributes.RawDataProperty);

					AddProperty (2282682469/*clone*/, new Function.DelegateFunction (info, funcPrototype, CallClone, 0), SwfData.Object.PropertyAttributes.DontEnum);

					AddProperty (2282684998/*concat*/, new Function.DelegateFunction (info, funcPrototype, delegate (Execution.SwfContext context)
					{
						// Requires a colour transform argument: multipliers are multiplied and
						// offsets are added without scaling. Example: M00=0.5 and M40=10, combined
						// with M00=0.5 and M40=20, give M00=0.25 and M40=30.
						SwfData undefined=context.Args.Get (context, 0, out SwfData it);
						if (undefined==null)
						{
							if (it is SwfData.Flash_Geom_ColorTransform ct)
							{
								M00*=ct.M00;
								M11*=ct.M11;
								M22*=ct.M22;
								M33*=ct.M33;
								M40+=ct.M40;
								M41+=ct.M41;
								M42+=ct.M42;
								M43+=ct.M43;
							}
							else
							{
								// Any other argument raises a TypeError with
								// ErrorConstants.kInvalidBlend. That result goes to
								// PushUndefinedIfSilent and no field changes.
								undefined=SwfData.TypeError.Throw (context, ErrorConstants.kInvalidBlend);
							}
						}
						return context.PushUndefinedIfSilent (undefined);
						
					}, 1), SwfData.Object.PropertyAttributes.DontEnum);
	    		}
			}

			/// <summary>
			/// Builds the prototype that holds the colour transform properties and methods.
			/// </summary>
			public static Flash_Geom_ColorTransform NewColorTransformPrototype (SwfData.ConstructInfoT info, Function funcPrototype, SwfData.Object objectPrototype)
			{
				return new Flash_Geom_ColorTransform.ColorTransformPrototype (info, funcPrototype, objectPrototype);
			}
			
		}		
	}
}
