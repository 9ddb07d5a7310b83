/*
 * Defines the abstract base for values in a Flash-style script interpreter, plus the machinery
 * that binds call arguments into a function's scope. Conversion and access methods return a
 * SwfData that is null on success, or non-null to signal a failure that callers hand straight
 * back. Results travel through out parameters. An Activation is filled either from the context's
 * value stack (PopArguments) or from a prepared InternalArguments (CopyArguments). Either way it
 * builds an Arguments object whose first sharedLength indices read and write through to the
 * activation's parameter properties, while higher indices live in the Arguments' own array.
 * ToInternalArguments flattens that view back into an InternalArguments.
 */
using am = WebAlvetor.ABCpdf14.am;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace WebAlvetor.FlashEngine
{
	internal abstract partial class SwfData : SwfFreeData
	{
		public abstract SwfData.String TypeName
		{
			get;
		}

		public abstract bool ToBoolean ( );

		public abstract SwfData _ToString( WebAlvetor.FlashEngine.Execution.SwfContext context , out string outV );

		public abstract SwfData ToDouble( WebAlvetor.FlashEngine.Execution.SwfContext context , out double outV );

		public abstract SwfData ToInt32( WebAlvetor.FlashEngine.Execution.SwfContext context , out int outV );

		public abstract SwfData TryToInteger( WebAlvetor.FlashEngine.Execution.SwfContext context , out bool outSuccessful , out int outV );

		public abstract SwfData TryTruncateToInt32( WebAlvetor.FlashEngine.Execution.SwfContext context , out bool outSuccessful , out int outV );

		public abstract SwfData ToObject( SwfData.GlobalObject global , out SwfData.Object outV );

		protected SwfData ( )
		{
		}

		/// <summary>
		/// A value is already data, so it hands itself back and reports success with a null result.
		/// </summary>
		public override SwfData ToData( WebAlvetor.FlashEngine.Execution.SwfContext context , out SwfData outV )
		{
			outV = this;
			return null;
		}

		/// <summary>
		/// Converts through ToInt32 and reinterprets the bits, so -1 becomes 4294967295. A failure
		/// from ToInt32 is returned unchanged, and outV still receives the cast of whatever v held.
		/// </summary>
		public SwfData ToUInt32( WebAlvetor.FlashEngine.Execution.SwfContext context , out uint outV )
		{
			int v;
			SwfData r = ToInt32 ( context , out v );
			outV = (uint)v;
			return r;
		}

		/// <summary>
		/// Follows the same route as ToUInt32 but keeps only the low 16 bits: 65537 becomes 1, and
		/// -1 becomes 65535.
		/// </summary>
		public SwfData ToUInt16( WebAlvetor.FlashEngine.Execution.SwfContext context , out ushort outV )
		{
			int v;
			SwfData r = ToInt32 ( context , out v );
			outV = (ushort)v;
			return r;
		}

		/// <summary>
		/// Base for natively implemented functions. Calling one as a plain function acts as a type
		/// check that yields its first argument only when that argument is an object this function
		/// reports as an instance.
		/// </summary>
		private abstract class BuiltinFunction : SwfData.Function
		{
			protected BuiltinFunction ( SwfData.ConstructInfoT info, SwfData.Function functionPrototype, SwfData.Object prototypeObj, int length ) : base ( info, functionPrototype, null , length )
			{
				// Links this function and prototypeObj both ways. A fixed property on the function
				// points to prototypeObj, and a non-enumerable property on prototypeObj points
				// back.
				ResetProperty ( am.bkj ( 1512682396U ) , prototypeObj, SwfData.Object.PropertyAttributes.Fixed );
				prototypeObj .AddProperty ( am.bkj ( 1512682348U ) , this, SwfData.Object.PropertyAttributes.DontEnum );
			}

			public override int Length
			{
				get
				{
					return ( 0 );
				}
			}

			/// <summary>
			/// Pushes exactly one result. It pushes null when there are no arguments, when the
			/// first argument is not an object, or when HasInstance says no; otherwise it pushes
			/// the object itself. Failures from reading the argument or from HasInstance go through
			/// PushNullIfSilent instead of being returned raw.
			/// </summary>
			public override SwfData Call( WebAlvetor .FlashEngine .Execution .SwfContext context , ref CallArgs args )
			{
				if ( args .Length <= 0 )
				{
					return context .PushNull ( );
				}
				SwfData retV;
				// Index 0U is the first argument; its value arrives in retV.
				SwfData r = args .Get ( context , 0U , out retV );
				if ( r != null )
				{
					return context .PushNullIfSilent ( r );
				}
				SwfData.Object outObj = retV as SwfData.Object;
				if ( outObj == null )
				{
					return context .PushNull ( );
				}
				bool hasInstance;
				r = HasInstance ( context, outObj, out hasInstance );
				if ( r != null )
				{
					return context .PushNullIfSilent ( r );
				}
				if ( ! hasInstance )
				{
					return context .PushNull ( );
				}
				return context .Push ( outObj );
			}
		}

		/// <summary>
		/// Adds construction through New, with subclasses supplying the object-building step in
		/// ConstructObject.
		/// </summary>
		private abstract class BuiltinConstructorFunction : BuiltinFunction
		{
			protected abstract SwfData ConstructObject( WebAlvetor.FlashEngine.Execution.SwfContext context , ref Invocation inv );

			protected BuiltinConstructorFunction ( SwfData.ConstructInfoT info, SwfData.Function functionPrototype, SwfData.Object prototypeObj, int length ) : base ( info, functionPrototype, prototypeObj , length )
			{
			}

			/// <summary>
			/// Runs ConstructObject with the caller's invocation first. If that succeeds and leaves
			/// an object on top of the stack, ConstructObject runs again. The second call uses an
			/// invocation whose this is that object and whose prototype is the object's prototype,
			/// and it reuses the same argument list.
			/// </summary>
			public sealed override SwfData New( WebAlvetor.FlashEngine.Execution.SwfContext context , ref CallArgs args )
			{
				SwfData r = ConstructObject ( context, ref args .Invoke );
				if ( r != null )
				{
					return r;
				}
				SwfData v;
				// Peek reads the top of the stack without removing it, so the value stays there as
				// the result of New.
				r = context .Peek ( out v );
				if ( r != null )
				{
					return r;
				}
				SwfData.Object newObj = v as SwfData.Object;
				if ( newObj == null )
				{
					// A non-object on top ends construction here with success, leaving the value
					// in place.
					return null;
				}
				CallArgs args2 = new CallArgs ( new Invocation ( newObj.Prototype , newObj ) , args.Args );
				r = ConstructObject ( context, ref args2 .Invoke );
				// When the second call fails with an error that is not silent, the pushed object
				// is popped. A non-null result from PopDiscard takes precedence; otherwise the
				// original error is returned.
				if ( ! context .ErrorIsNullOrSilent ( r ) )
				{
					return context .PopDiscard ( ) ?? r;
				}
				return r;
			}
		}

		/// <summary>
		/// Scope object for one function call. The parameter names become its properties unless a
		/// register is assigned to them, and ThisObject is the receiver of the call.
		/// </summary>
		public sealed class Activation : SwfData.Object
		{
			public readonly SwfData.Object ThisObject;

			/// <summary>
			/// Names of the declared parameters in order. Position i matches argument i and entry i
			/// of regIndexList.
			/// </summary>
			private string[] formalParameters;

			public Activation ( SwfData.ConstructInfoT info, SwfData.Object obj, string[] formalParameters ) : base ( info )
			{
				this.ThisObject = obj;
				this.formalParameters = formalParameters;
			}

			/// <summary>
			/// Installs all three fixed-key special properties unconditionally: the receiver and a
			/// super object as fixed properties, and the arguments object as a variable.
			/// </summary>
			private SwfData InitializeSpecials ( SwfData.Object superPrototype, SwfData.Arguments args )
			{
				ResetProperty ( am.bkj ( 1512684509U ) , ThisObject, SwfData.Object.PropertyAttributes.Fixed );
				ResetProperty ( am.bkj ( 1512685032U ) , args, SwfData.Object.PropertyAttributes.Variable );
				ResetProperty ( am.bkj ( 1512684456U ) , new SwfData.Function.SuperObject ( ThisObject, superPrototype ) , SwfData.Object.PropertyAttributes.Fixed );
				return null;
			}

			/// <summary>
			/// Variant for flagged calls. Each Suppress flag skips one special property, and each
			/// Preload flag stores a value into the next free register.
			/// </summary>
			private SwfData InitializeSpecials( WebAlvetor.FlashEngine.Execution.SwfContext context, SwfData.Object superPrototype, SwfData.Arguments args, SwfDefineFunction2ActionFlags flags, SwfData[] registerList )
			{
				if ( ! flags .SuppressThis )
				{
					ResetProperty ( am.bkj ( 1512684509U ) , ThisObject, SwfData.Object.PropertyAttributes.Fixed );
				}
				if ( ! flags .SuppressArguments )
				{
					ResetProperty ( am.bkj ( 1512685032U ) , args, SwfData.Object.PropertyAttributes.Variable );
				}
				if ( ! flags .SuppressSuper )
				{
					ResetProperty ( am.bkj ( 1512684456U ) , new SwfData.Function.SuperObject ( ThisObject, superPrototype ) , SwfData.Object.PropertyAttributes.Fixed );
				}
				// Preloaded values fill consecutive registers starting at 1, in the order this,
				// arguments, super, root, parent, global; register 0 is not written here. Once the
				// next index passes the array end, the remaining flags are ignored. For example,
				// with a four-slot list and every flag set, only registers 1, 2 and 3 receive
				// this, arguments and super.
				int i = 1;
				if ( i >= registerList .Length )
				{
					return null;
				}
				if ( flags .PreloadThis )
				{
					registerList [ i ] = ThisObject;
					if ( ++ i >= registerList .Length )
					{
						return null;
					}
				}
				if ( flags .PreloadArguments )
				{
					registerList [ i ] = args;
					if ( ++ i >= registerList .Length )
					{
						return null;
					}
				}
				if ( flags .PreloadSuper )
				{
					registerList [ i ] = new SwfData.Function.SuperObject ( ThisObject, superPrototype );
					if ( ++ i >= registerList .Length )
					{
						return null;
					}
				}
				if ( flags .PreloadRoot )
				{
					// A missing root sprite and a root without an action object both store
					// undefined.
					registerList [ i ] = context .RootSprite == null ?SwfData.Undefined .Instance : (SwfData)context .RootSprite .ActionObject ?? SwfData .Undefined .Instance;
					if ( ++ i >= registerList .Length )
					{
						return null;
					}
				}
				if ( flags .PreloadParent )
				{
					// The parent is read from context.Sprite, which must be non-null here. A
					// missing parent or a parent without an action object gives undefined.
					registerList [ i ] = context .Sprite .Parent == null ?SwfData .Undefined .Instance : (SwfData)context .Sprite .Parent .ActionObject ?? SwfData .Undefined .Instance;
					if ( ++ i >= registerList .Length )
					{
						return null;
					}
				}
				if ( flags .PreloadGlobal )
				{
					registerList [ i ] = context .GlobalObject;
				}
				return null;
			}

			/// <summary>
			/// Stack-based entry: pops the argument count and values, then installs every special
			/// property.
			/// </summary>
			public SwfData Initialize( WebAlvetor.FlashEngine.Execution.SwfContext context , SwfData.Function callee , SwfData.Function caller , SwfData.Object superPrototype , out SwfData.Arguments outArgs )
			{
				SwfData r = PopArguments ( context, callee, caller, out outArgs, null, null );
				if ( r != null )
				{
					return r;
				}
				return InitializeSpecials ( superPrototype, outArgs );
			}

			/// <summary>
			/// Stack-based entry for flagged calls. Parameters with a valid register index go to
			/// registers instead of properties.
			/// </summary>
			public SwfData Initialize( WebAlvetor.FlashEngine.Execution.SwfContext context , SwfData.Function callee , SwfData.Function caller , SwfData.Object superPrototype , out SwfData.Arguments outArgs , SwfData[] registerList , byte[] regIndexList , SwfDefineFunction2ActionFlags flags )
			{
				SwfData r = PopArguments ( context, callee, caller, out outArgs, registerList, regIndexList );
				if ( r != null )
				{
					return r;
				}
				return InitializeSpecials ( context, superPrototype, outArgs, flags, registerList );
			}

			/// <summary>
			/// Reads the argument count from the stack, then pops that many values. The first len
			/// values bind to parameters, where len is the lesser of the count and the parameter
			/// count, and unmatched parameters get undefined. Later values fill the Arguments array
			/// up to int.MaxValue entries; any beyond that become non-enumerable numbered
			/// properties.
			/// </summary>
			private SwfData PopArguments( WebAlvetor.FlashEngine.Execution.SwfContext context, SwfData.Function callee, SwfData.Function caller, out SwfData.Arguments outArgs, SwfData[] registerList, byte[] regIndexList )
			{
				SwfData r;
				uint i;
				uint count;
				double argCount;
				r = context .PopDouble ( out argCount );
				if ( r != null )
				{
					outArgs = null;
					return r;
				}
				// The count must be a whole number from 0 to uint.MaxValue, and NaN fails both
				// comparisons. For example, 2.5 truncates to 2, which differs from 2.5, so a range
				// error is returned before any argument value is popped.
				if ( ! ( argCount >= 0d ) || ! ( argCount <= 4294967295d ) || ( count = (uint)Math.Truncate ( argCount ) ) != argCount )
				{
					outArgs = null;
					return context .NewRangeErrorInInit ( false , am.bkj ( 1512685032U ) );
				}
				SwfData.Arguments args = new SwfData.Arguments ( context .GlobalObject , this, callee, caller );
				uint len = Math.Min ( count, (uint)formalParameters .Length );
				uint j,k;
				for ( i =0; i < len;i ++ )
				{
					SwfData item;
					r = context .Pop ( out item );
					if ( r != null )
					{
						outArgs = null;
						return r;
					}
					// A register index of 0, or one at or past the register list length, means no
					// register, so the value becomes a property named after the parameter. When
					// regIndexList is given it needs an entry for each parameter.
					if ( regIndexList == null ||regIndexList [ (int)i ] <= 0  || regIndexList [ (int)i ] >= registerList .Length )
					{
						ResetProperty ( formalParameters [ (int)i ], item, SwfData.Object.PropertyAttributes.Variable );
					}
					else
					{
						registerList [ (int)regIndexList [ (int)i ] ] = item;
					}
				}
				// Parameters that received no value are still defined, as undefined, so they exist
				// in the scope.
				for ( j =len;j <(uint)formalParameters .Length;j ++ )
				{
					if ( regIndexList == null ||regIndexList [ (int)j ] <= 0 || regIndexList [ (int)j ] >= registerList .Length )
					{
						ResetProperty ( formalParameters [ (int)j ], SwfData.Undefined.Instance, SwfData.Object.PropertyAttributes.Variable );
					}
					else
					{
						registerList [ (int)regIndexList [ (int)j ] ] = SwfData.Undefined.Instance;
					}
				}
				// Caps the array part at int.MaxValue so the int casts and list sizes stay valid.
				uint argCountLoop = Math.Min ( count, 2147483647U );
				List<SwfData> args2 = new List<SwfData> ( (int)len );
				// Slots below len are placeholders only; Arguments reads those indices through the
				// activation rather than from this array.
				for ( k =0;k <len;k ++ )
				{
					args2 .Add ( SwfData.Undefined.Instance );
				}
				// Here i starts at len, the first argument without a parameter, and stops at
				// argCountLoop. It keeps its final value for the while loop below.
				for ( i =len;i <argCountLoop;i ++ )
				{
					SwfData popped;
					r = context .Pop ( out popped );
					if ( r != null )
					{
						outArgs = null;
						return r;
					}
					args2 .Add ( popped );
				}
				// The stored length is the full count, and len is the number of leading indices
				// shared with parameters.
				args .Initialize ( count, len, args2 .ToArray ( ) );
				NumberFormatInfo nfi = NumberFormatInfo .InvariantInfo;
				// Runs only when the count exceeds int.MaxValue. The key is formatted with the
				// invariant culture so it matches what TryParseIndex parses.
				while ( i < count )
				{
					SwfData item2;
					r = context .Pop ( out item2 );
					if ( r != null )
					{
						outArgs = null;
						return r;
					}
					args .ResetProperty ( i .ToString ( nfi ) , item2, SwfData.Object.PropertyAttributes.DontEnum );
					i ++;
				}
				outArgs = args;
				return null;
			}

			/// <summary>
			/// Entry for calls whose arguments arrive already collected in an InternalArguments
			/// rather than on the stack.
			/// </summary>
			public SwfData Initialize( WebAlvetor.FlashEngine.Execution.SwfContext context , SwfData.InternalArguments args , SwfData.Function callee , SwfData.Function caller , SwfData.Object superPrototype , out SwfData.Arguments outArgs )
			{
				SwfData r = CopyArguments ( context, args, callee, caller, out outArgs, null, null );
				if ( r != null )
				{
					return r;
				}
				return InitializeSpecials ( superPrototype, outArgs );
			}

			public SwfData Initialize( WebAlvetor.FlashEngine.Execution.SwfContext context , SwfData.InternalArguments args , SwfData.Function callee , SwfData.Function caller , SwfData.Object superPrototype , out SwfData.Arguments outArgs , SwfData[] registerList , byte[] regIndexList , SwfDefineFunction2ActionFlags flags )
			{
				SwfData r = CopyArguments ( context, args, callee, caller, out outArgs, registerList, regIndexList );
				if ( r != null )
				{
					return r;
				}
				return InitializeSpecials ( context, superPrototype, outArgs, flags, registerList );
			}

			/// <summary>
			/// Binds parameters from an InternalArguments. Its List holds dense values starting at
			/// Index. When the declared Length exceeds that dense part, its Array supplies the
			/// remaining values from its own and inherited numeric properties. Null list entries
			/// read as undefined.
			/// </summary>
			private SwfData CopyArguments( WebAlvetor.FlashEngine.Execution.SwfContext context, SwfData.InternalArguments iArgs, SwfData.Function callee, SwfData.Function caller, out SwfData.Arguments outArgs, SwfData[] registerList, byte[] regIndexList )
			{
				uint i,j,argCount,
				c,argCountLoop,formalParameterLoop,formalParameterLoop2,
				j2;
				SwfData r;
				SwfData.Object p;
				uint length;
				SwfData item;
				SwfData [ ] args;
				SwfData [ ] argList;
				SwfData.Array array;
				NumberFormatInfo nfi;
				List<uint> existingArgumentIndices;
				int sortedCount;
				SwfData.Arguments args2 =new SwfData.Arguments ( context .GlobalObject , this, callee, caller );
				// An absent or empty internal argument set yields an arguments object of length 0.
				// Every parameter is then reset to undefined.
				if ( iArgs == null || (length = iArgs .Length) <= 0 )
				{
					for ( j = 0U;j < (uint)formalParameters .Length;j ++ )
					{
						if ( regIndexList == null || regIndexList [ (int)j ] <= 0 || regIndexList [ (int)j ] >= registerList .Length )
						{
							ResetProperty ( formalParameters [ (int)j ], SwfData.Undefined.Instance, SwfData.Object.PropertyAttributes.Variable );
						}
						else
						{
							registerList [ (int)regIndexList [ (int)j ] ] = SwfData.Undefined.Instance;
						}
					}
					args2 .Initialize ( 0U, 0U, new SwfData[0] );
					outArgs = args2;
					return null;
				}
				// i is the offset of the first argument inside iArgs.List. formalParameterLoop
				// counts the shared leading indices and is never more than the declared length.
				i = iArgs .Index;
				formalParameterLoop = Math .Min ( length, (uint)formalParameters .Length );
				args = iArgs .List;
				// With no dense values at or after the offset, every parameter is undefined and
				// the array part holds only undefined placeholders for the shared indices. An
				// argCount of 0 then sends every index below length to the Array lookup below.
				if ( args == null || i >= (uint)args .Length )
				{
					argCount = 0U;
					for ( j = 0U;j < (uint)formalParameters .Length;j ++ )
					{
						if ( regIndexList == null || regIndexList [ (int)j ] <= 0 || regIndexList [ (int)j ] >= registerList .Length )
						{
							ResetProperty ( formalParameters [ (int)j ], SwfData.Undefined.Instance, SwfData.Object.PropertyAttributes.Variable );
						}
						else
						{
							registerList [ (int)regIndexList [ (int)j ] ] = SwfData.Undefined.Instance;
						}
					}
					argCountLoop = formalParameterLoop;
					argList = new SwfData [ (int)argCountLoop ];
					for ( j2 =0;j2 < argCountLoop;j2 ++ )
					{
						argList [(int)j2]=SwfData .Undefined .Instance;
					}
				}
				else
				{
					// argCount counts the dense values from the offset. Example: a list of 5 with
					// Index 1 gives 4; with 2 parameters and Length 6, the parameters bind to list
					// entries 1 and 2.
					argCount = (uint)args .Length -i;
					uint formalParameterLoop2Count= Math .Min ( formalParameterLoop, argCount );
					for ( j = 0U;j < formalParameterLoop2Count;j ++ )
					{
						if ( regIndexList == null ||regIndexList [ (int)j ] <= 0 || regIndexList [ (int)j ] >= registerList .Length )
						{
							ResetProperty ( formalParameters [ (int)j ], args [ (int)( i + j ) ] ?? SwfData.Undefined.Instance, SwfData.Object.PropertyAttributes.Variable );
						}
						else
						{
							registerList [ (int)regIndexList [ (int)j ] ] = args [ (int)(i + j) ] ?? SwfData.Undefined.Instance;
						}
					}
					for ( c = formalParameterLoop2Count;c < (uint)formalParameters .Length;c ++ )
					{
						if ( regIndexList == null ||regIndexList [ (int)c ] <= 0 || regIndexList [ (int)c ] >= registerList .Length )
						{
							ResetProperty ( formalParameters [ (int)c ], SwfData.Undefined.Instance, SwfData.Object.PropertyAttributes.Variable );
						}
						else
						{
							registerList [ (int)regIndexList [ (int)c ] ] = SwfData.Undefined.Instance;
						}
					}
					// The array part covers the shared indices plus every dense value up to the
					// declared length. Continuing the example, max(2, min(6, 4)) gives 4 slots:
					// slots 0 and 1 are placeholders, and slots 2 and 3 copy list entries 3 and 4.
					argCountLoop = Math.Max(formalParameterLoop,Math.Min(length,argCount));
					argList = new SwfData [ (int)argCountLoop ];
					for ( formalParameterLoop2 =0;formalParameterLoop2 < formalParameterLoop;formalParameterLoop2 ++ )
					{
						argList [ (int)formalParameterLoop2 ] = SwfData.Undefined.Instance;
					}
					uint argLoop=Math.Min(argCountLoop,argCount);
					for ( j = formalParameterLoop;j < argLoop;j ++ )
					{
						argList [ (int)j ] = args [ (int)( i + j ) ] ?? SwfData.Undefined.Instance;
					}
					for ( argLoop=Math.Max(formalParameterLoop,argLoop);argLoop < argCountLoop;argLoop ++ )
					{
						argList [ (int)argLoop ] = SwfData.Undefined.Instance;
					}
				}
				// Length stays the declared value even when fewer values were found, so indices
				// between argCount and length stay absent unless the Array fills them.
				args2 .Initialize ( length, formalParameterLoop, argList );
				// When the dense values already reach the declared length, there is nothing left
				// to look up.
				if ( length <= argCount )
				{
					outArgs = args2;
					return null;
				}
				// Holes past the dense part are resolved from the Array's own properties first,
				// then up its prototype chain.
				array = iArgs .Array;
				if ( array == null )
				{
					outArgs = args2;
					return null;
				}
				nfi = NumberFormatInfo .InvariantInfo;
				existingArgumentIndices = new List<uint> ( );
				foreach ( KeyValuePair<string, SwfMemberSource> pair in array .AllOwnProperties )
				{
					// Only keys that parse as unsigned integers are considered. Each is shifted
					// down by the offset and kept only if it lands between argCount and length.
					// Example: with offset 1, key "4" maps to index 3.
					if ( ! uint .TryParse ( pair.Key, NumberStyles.AllowLeadingSign, nfi, out c ) )
					{
						continue;
					}
					if ( c < i )
					{
						continue;
					}
					c -= i;
					if ( c >= length || c < argCount )
					{
						continue;
					}
					Invocation inv = new Invocation ( pair.Value.DirectObject .Prototype, array) ;
					// The member's value is read through GetData with an invocation whose this is
					// the array.
					r = (pair.Value.Data.GetData ( context, ref inv, out item ));
					if ( r != null )
					{
						outArgs = null;
						return r;
					}
					// Records the index so a prototype property with the same index is skipped
					// later.
					existingArgumentIndices .Add ( c );
					// A shared index goes to its register when one is assigned; otherwise it goes
					// through Put onto the activation's parameter property.
					if ( c < formalParameterLoop )
					{
						if ( regIndexList != null && regIndexList [ (int)c ] > 0 && regIndexList [ (int)c ] < registerList .Length )
						{
							registerList [ (int)regIndexList [ (int)c ] ] = item;
							continue;
						}
						r = Put ( context, formalParameters [ (int)c ], item );
						if ( r == null )
						{
							continue;
						}
						else
						{
							outArgs = null;
							return r;
						}
					}
					// Indices inside the array part overwrite their placeholder directly.
					if ( c < argCountLoop )
					{
						argList [ (int)c ] = item;
						continue;
					}
					// Indices beyond the array part become properties of the Arguments. With a
					// zero offset the original key is reused; otherwise the shifted index is
					// formatted as the key.
					r = args2 .Put ( context, c, i == 0 ? pair .Key : c .ToString ( nfi ) , item );
					if ( r == null )
					{
						continue;
					}
					else
					{
						outArgs = null;
						return r;
					}
				}
				sortedCount = 0;
				Comparer<uint> cmp = Comparer<uint> .Default;
				// Walks each prototype of the array in turn. The index list is re-sorted only when
				// it has grown, which keeps the binary search over the first sortedCount entries
				// valid. Indices added while scanning one prototype are therefore checked only
				// from the next prototype on.
				for ( p = array. Prototype; p != null; p = p .Prototype )
				{
					if ( existingArgumentIndices .Count > sortedCount )
					{
						existingArgumentIndices .Sort ( );
						sortedCount = existingArgumentIndices .Count;
					}
					foreach ( KeyValuePair<string, SwfMemberSource> pair2 in p .AllOwnProperties )
					{
						if ( ! uint .TryParse ( pair2.Key, NumberStyles.AllowLeadingSign, nfi, out j ) )
						{
							continue;
						}
						if ( j < i )
						{
							continue;
						}
						j -= i;
						if ( j >= length || j < argCount )
						{
							continue;
						}
						// An index already supplied by the array or by a nearer prototype is not
						// overwritten.
						if ( existingArgumentIndices .BinarySearch ( 0, sortedCount, j, cmp ) >= 0 )
						{
							continue;
						}
						Invocation inv2 = new Invocation ( pair2.Value.DirectObject .Prototype, array) ;
						r = pair2.Value.Data .GetData ( context, ref inv2, out SwfData v ) ;
						if ( r != null )
						{
							outArgs = null;
							return r;
						}
						existingArgumentIndices .Add ( j );
						if ( j < formalParameterLoop )
						{
							if ( regIndexList != null && regIndexList [ (int)j ] > 0 && regIndexList [ (int)j ] < registerList .Length )
							{
								registerList [ (int)regIndexList [ (int)j ] ] = v;
								continue;
							}
							r = Put ( context, formalParameters [ (int)j ], v );
							if ( r == null )
							{
								continue;
							}
							else
							{
								outArgs = null;
								return r;
							}
						}
						if ( j < argCountLoop )
						{
							argList [ (int)j ] = v;
							continue;
						}
						r = args2 .Put ( context, j, i == 0 ? pair2 .Key : j .ToString ( nfi ) , v );
						if ( r == null )
						{
							continue;
						}
						else
						{
							outArgs = null;
							return r;
						}
					}
				}
				outArgs = args2;
				return null;
			}

			/// <summary>
			/// Reads parameter i through the activation's own property lookup; i must be below the
			/// parameter count.
			/// </summary>
			internal SwfData TryGetShared( WebAlvetor.FlashEngine.Execution.SwfContext context , uint i , out bool hasProperty , out SwfData outV )
			{
				return TryGet ( context, this, formalParameters [ (int)i ] , out hasProperty , out outV );
			}

			internal SwfData GetShared( WebAlvetor.FlashEngine.Execution.SwfContext context , uint i , out SwfData outV , out SwfData.Object outDirectObj )
			{
				return Get ( context, this, formalParameters [ (int)i ] , out outV , out outDirectObj );
			}

			internal SwfMemberData GetSharedMember( uint i , out SwfData.Object outObj , out SwfData.Object outDirectObj )
			{
				return GetMember ( this, formalParameters [ (int)i ] , out outObj , out outDirectObj );
			}

			/// <summary>
			/// Writes parameter i as a normal property assignment on the activation.
			/// </summary>
			internal SwfData PutShared( WebAlvetor.FlashEngine.Execution.SwfContext context , uint i , SwfData v )
			{
				return Put ( context, formalParameters [ (int)i ] , v );
			}
		}

		public sealed partial class Arguments : SwfData.Object
		{
			/// <summary>
			/// Scope whose parameter properties hold the values for the shared indices.
			/// </summary>
			private SwfData.Activation activation;

			/// <summary>
			/// Indices below this value are shared. Their args slot only marks whether the index is
			/// present, and the value itself lives on the activation.
			/// </summary>
			private uint sharedLength;

			/// <summary>
			/// One slot per index of the array part; a null slot means the index was deleted.
			/// </summary>
			private SwfData[] args;

			/// <summary>
			/// Sets the callee and caller under fixed keys, storing null for caller when there is
			/// none. It then copies a fixed set of members from the array prototype as
			/// non-enumerable own properties, skipping any the prototype lacks.
			/// </summary>
			public Arguments ( SwfData.GlobalObject global, SwfData.Activation activation , SwfData.Function callee , SwfData.Function caller ) : base ( global .ConstructInfo, global.ObjectPrototype , null )
			{
				this.activation = activation;
				AddProperty ( am.bkj ( 1512685048U ) , callee, SwfData.Object.PropertyAttributes.DontEnum );
				AddProperty ( am.bkj ( 1512685045U ) , ( caller == null ?(SwfMemberData)SwfData.Null.Instance : caller ), SwfData.Object.PropertyAttributes.DontEnum );
				SwfData.Array arrayProto = global .ArrayPrototype;
				SwfMemberData md;
				foreach ( string key in new string[] { am.bkj ( 1512684998U ) , am.bkj ( 1512685011U ) , am.bkj ( 1512684974U ) , am.bkj ( 1512684964U ) , am.bkj ( 1512684979U ) , am.bkj ( 1512684941U ) , am.bkj ( 1512684953U ) , am.bkj ( 1512684949U ) , am.bkj ( 1512684896U ) , am.bkj ( 1512684925U ) , am.bkj ( 1512684878U ) } )
				{
					md = arrayProto .GetProperty ( key );
					if ( md != null )
					{
						AddProperty ( key, md, SwfData.Object.PropertyAttributes.DontEnum );
					}
				}
			}

			/// <summary>
			/// Must run before any indexed access, because the overrides below read args. A length
			/// up to int.MaxValue is stored under its fixed key as an Int32, and larger lengths as
			/// a Double.
			/// </summary>
			internal void Initialize( uint length, uint sharedLength, SwfData[] list )
			{
				this .sharedLength = sharedLength;
				this .args = list;
				if ( length <= 2147483647U )
				{
					ResetProperty ( am.bkj ( 1512684888U ) , new SwfData.Int32 ( (int)length ) , SwfData.Object.PropertyAttributes.DontEnum );
				}
				else
				{
					ResetProperty ( am.bkj ( 1512684888U ) , new SwfData.Double ( (double)length ) , SwfData.Object.PropertyAttributes.DontEnum );
				}
			}

			internal override System.Collections.Generic.IEnumerable<System .Collections .Generic .KeyValuePair<string, SwfMemberSource>> AllOwnProperties
			{
				get
				{
					return BaseAllOwnProperties ( );
				}
			}

			private System .Collections .Generic .IEnumerable<System .Collections .Generic .KeyValuePair<string, SwfMemberSource>> BaseAllOwnProperties ( )
			{
				return base .AllOwnProperties;
			}

			private bool TryParseIndex( string key, out uint outI )
			{
				return uint .TryParse ( key, NumberStyles .AllowLeadingSign, NumberFormatInfo .InvariantInfo, out outI );
			}

			/// <summary>
			/// Indices inside the array are present unless deleted; any other key falls back to the
			/// stored properties.
			/// </summary>
			public override bool HasOwnProperty( string key )
			{
				uint i;
				return TryParseIndex ( key, out i ) &&i < args .Length? args [ (int)i ] != null : base .HasOwnProperty ( key );
			}

			/// <summary>
			/// Indexed slots inside the array are not enumerable; every other key defers to the
			/// base rule.
			/// </summary>
			public override bool CanEnumerateOwn( string key )
			{
				uint i;
				return ( ! TryParseIndex ( key, out i ) || i >= args .Length ) &&base .CanEnumerateOwn ( key );
			}

			/// <summary>
			/// A deleted shared slot reads as undefined but not present, while a deleted unshared
			/// slot falls back to the stored properties. A live shared slot reads its parameter
			/// from the activation. Example: with sharedLength 2, index 1 reads the second
			/// parameter, while index 3 returns args[3] directly.
			/// </summary>
			public override SwfData TryGet( WebAlvetor.FlashEngine.Execution.SwfContext context , SwfData.Object obj , string key , out bool outHasProperty , out SwfData outV )
			{
				uint i;
				if ( ! TryParseIndex ( key, out i ) || i >= args .Length )
				{
					return base .TryGet ( context, obj, key , out outHasProperty , out outV );
				}
				outV = args [ (int)i ];
				if ( outV == null )
				{
					if ( i >= sharedLength )
					{
						return base .TryGet ( context, obj, key , out outHasProperty , out outV );
					}
					else
					{
						outHasProperty = false;
						outV = SwfData.Undefined.Instance;
						return null;
					}
				}
				if ( i >= sharedLength )
				{
					outHasProperty = true;
					return null;
				}
				return activation .TryGetShared ( context, i, out outHasProperty , out outV );
			}

			/// <summary>
			/// Uses the same routing as TryGet, reporting this object as the holder for values kept
			/// here.
			/// </summary>
			public override SwfData Get( WebAlvetor.FlashEngine.Execution.SwfContext context , SwfData.Object obj , string key , SwfData.Object excludePrototype , out SwfData outV , out SwfData.Object outDirectObj )
			{
				uint i;
				if ( ! TryParseIndex ( key, out i ) || i >= args .Length )
				{
					return base .Get ( context, obj, key , excludePrototype , out outV , out outDirectObj );
				}
				outV = args [ (int)i ];
				if ( outV == null )
				{
					if ( i >= sharedLength )
					{
						return base .Get ( context, obj, key , excludePrototype , out outV , out outDirectObj );
					}
					else
					{
						outDirectObj = this;
						outV = SwfData.Undefined.Instance;
						return null;
					}
				}
				if ( i >= sharedLength )
				{
					outDirectObj = this;
					return null;
				}
				return activation .GetShared ( context, i, out outV , out outDirectObj );
			}

			/// <summary>
			/// Returns member data with the same routing, deferring shared slots to the
			/// activation's member for that parameter.
			/// </summary>
			internal override SwfMemberData GetMember( SwfData.Object obj , string key , out SwfData.Object outObj , out SwfData.Object outDirectObj )
			{
				uint i;
				if ( ! TryParseIndex ( key, out i ) || i >= args .Length )
				{
					return base .GetMember ( obj, key , out outObj , out outDirectObj );
				}
				SwfData item = args [ (int)i ];
				if ( item == null )
				{
					if ( i >= sharedLength )
					{
						return base .GetMember ( obj, key , out outObj , out outDirectObj );
					}
					else
					{
						outDirectObj = this;
						outObj = obj;
						return SwfData.Undefined.Instance;
					}
				}
				if ( i >= sharedLength )
				{
					outDirectObj = this;
					outObj = obj;
					return item;
				}
				return activation .GetSharedMember ( i, out outObj , out outDirectObj );
			}

			/// <summary>
			/// Non-index keys and indices past the array become variable properties unless already
			/// present, in which case a non-null value is assigned. Inside the array, an unshared
			/// slot takes the value, or undefined if it was empty and no value is given. A shared
			/// slot is marked live, and the value goes to the parameter.
			/// </summary>
			public override SwfData DefineLocalVariable( WebAlvetor.FlashEngine.Execution.SwfContext context , string key , SwfData value )
			{
				uint i;
				if ( ! TryParseIndex ( key, out i ) )
				{
					if ( HasProperty ( key ) )
					{
						return value != null?Put ( context, key, value ) : null;
					}
					ResetProperty ( key, (value ?? SwfData.Undefined.Instance) , SwfData.Object.PropertyAttributes.Variable );
					return null;
				}
				if ( i >= args .Length )
				{
					if ( HasProperty ( key ) )
					{
						return value != null ?Put ( context, i, key, value ) : null;
					}
					ResetProperty ( key, ( value ?? SwfData.Undefined.Instance ) , SwfData.Object.PropertyAttributes.Variable );
					return null;
				}
				if ( i >= sharedLength )
				{
					if ( value != null )
					{
						args [ (int)i ] = value;
					}
					else if ( args [ (int)i ] == null )
					{
						args [ (int)i ] = SwfData.Undefined.Instance;
					}
					return null;
				}
				// Setting the slot to a non-null value revives a deleted shared index, so reads go
				// back to the activation.
				args [ (int)i ] = SwfData.Undefined.Instance;
				return value != null ?activation .PutShared ( context, i, value ) : null;
			}

			/// <summary>
			/// An assignment to a shared index also revives the slot and writes the parameter; an
			/// unshared index is stored in the array.
			/// </summary>
			public override SwfData Put( WebAlvetor.FlashEngine.Execution.SwfContext context , uint i , string key , SwfData.Object excludePrototype , SwfData value )
			{
				if ( i >= args .Length )
				{
					return base .Put ( context, i, key , excludePrototype , value );
				}
				if ( i >= sharedLength )
				{
					args [ (int)i ] = value;
					return null;
				}
				args [ (int)i ] = SwfData.Undefined.Instance;
				return activation .PutShared ( context, i, value );
			}

			/// <summary>
			/// Numeric keys are routed through the index overload.
			/// </summary>
			public override SwfData Put( WebAlvetor.FlashEngine.Execution.SwfContext context , string key , SwfData.Object excludePrototype , SwfData value )
			{
				uint i;
				if ( ! TryParseIndex ( key, out i ) )
				{
					return base .Put ( context, key, excludePrototype , value );
				}
				return Put ( context, i, key , excludePrototype , value );
			}

			public override bool HasProperty( string key )
			{
				uint i;
				return ( TryParseIndex ( key, out i ) &&i < args .Length &&args [ (int)i ] != null ) ||base .HasProperty ( key );
			}

			/// <summary>
			/// Deleting an index inside the array only clears its slot and reports success. For a
			/// shared index, the parameter property itself is left in place.
			/// </summary>
			public override bool Delete( string key )
			{
				uint i;
				if ( TryParseIndex ( key, out i ) && i < args .Length )
				{
					args [ (int)i ] = null;
					return true;
				}
				return base .Delete ( key );
			}

			/// <summary>
			/// Builds an InternalArguments with offset 0 from the current view. The local
			/// sharedLength holds the stored length converted to uint, not this.sharedLength. The
			/// copied entries are that length capped by the array size, and CloneAsArray supplies
			/// the Array that CopyArguments consults past the dense part.
			/// </summary>
			public SwfData ToInternalArguments( WebAlvetor.FlashEngine.Execution.SwfContext context , out SwfData.InternalArguments outArgs )
			{
				SwfData r;
				uint i;
				uint length;
				SwfData[] args;
				uint j;
				SwfData item;
				uint sharedLength;
				SwfData.Array arr;
				SwfData.Object obj;
				r = Get ( context , this , am. bkj ( 1512684888U ) , out item , out obj );
				if ( r != null )
				{
					outArgs = null;
					return r;
				}
				r = item .ToUInt32 ( context, out sharedLength );
				if ( r != null )
				{
					outArgs = null;
					return r;
				}
				r = SwfData.Array .CloneAsArray ( context, this, sharedLength, out arr );
				if ( r != null )
				{
					outArgs = null;
					return r;
				}
				length = Math.Min ( sharedLength, (uint)this .args.Length );
				args = new SwfData [ length ];
				// Shared entries are read from the activation; deleted ones become undefined.
				for ( i =0,j=Math.Min(length,this.sharedLength);i <j;i ++ )
				{
					if ( this .args [ i ] == null )
					{
						args [ (int)i ] = SwfData .Undefined .Instance;
					}
					else
					{
						r = activation .GetShared ( context, i, out item , out obj );
						if ( r != null )
						{
							outArgs = null;
							return r;
						}
						args [ (int)i ] = item;
					}
				}
				// Copies the unshared entries from the array, turning deleted slots into
				// undefined.
				for ( j = this.sharedLength; j < length ;j ++ )
				{
					args [ (int)j ] = this .args [ (int)j ] ?? SwfData.Undefined.Instance;
				}
				outArgs = new SwfData .InternalArguments ( args, arr, 0U );
				return null;
			}
		}
	}
}
