/*
 * Implements several script runtime values: an enumerator over an arguments object's own members,
 * Array with index-driven length tracking, cloning and three sort comparers, the two Boolean
 * primitive singletons and Boolean wrapper objects, Button, the call-argument and
 * construction-info structs, an exception type and Date. Most methods report failure by returning
 * a non-null SwfData and pass their real result through an out parameter, with null meaning
 * success. The comparers cannot return such a value through IComparer, so they throw DataException
 * with the error attached. Array.Put and CloneAsArrayCore are the points where an array's Length
 * is kept up to date.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Resources;
using System.Globalization;
using System.Runtime.InteropServices;

namespace WebAlvetor.FlashEngine
{
	using global::WebAlvetor.FlashEngine.Execution;
	using Char = System.Char;

	internal abstract partial class SwfData : SwfFreeData
	{
		public sealed partial class Arguments : SwfData.Object
		{
			internal sealed partial class OwnMembersEnumerator : IEnumerable<KeyValuePair<string,SwfMemberSource>>, System.Collections.IEnumerable, IEnumerator<KeyValuePair<string,SwfMemberSource>>, System.Collections.IEnumerator, IDisposable
			{
				/// <summary>
				/// Hand-written state machine. State 0 is a fresh start, 1 means a shared slot was
				/// just yielded, 2 means a direct slot was just yielded, 3 means an entry from
				/// BaseAllOwnProperties was just yielded, and -1 and -3 mean a call is in progress.
				/// Any other state returns false at once. The stages run in order: shared slots,
				/// then the rest of args, then the base properties.
				/// </summary>
				bool System.Collections.IEnumerator.MoveNext()
				{
					// Set to true just before each normal return. It stays false only when an
					// exception escapes, and the finally block then disposes the enumerator.
					bool finished = false;
					try
					{
						int state = _state;
						SwfData.Arguments args = _arguments;
						// First call: fix the invariant number format so that slot keys such as
						// "0" or "12" do not depend on the current culture.
						if ( state == 0 )
						{
							_state = -1;
							_numberFormat = NumberFormatInfo.InvariantInfo;
							_index = 0;
						}
						else if ( state == 1 || state == 2 )
						{
							// Resuming after a yielded slot, so step past the index that was just
							// returned before scanning again.
							_state = -1;
							_index++;
						}
						else if ( state != 3 )
						{
							// Covers states such as -1 or -3, which are left behind by a call that
							// did not finish normally. These end the enumeration without touching
							// any stage.
							finished = true;
							return false;
						}

						// State 2 already lies past sharedLength, so it skips stage one and goes
						// on to the direct-slot loop.
						if ( state == 0 || state == 1 )
						{
							// Stage one walks the shared slots below sharedLength. Each value comes through
							// GetSharedMember, and a null result is reported as Undefined so that
							// every yielded entry carries a value.
							for ( ; _index < args.sharedLength; _index++ )
							{
								if ( args.args[ _index ] != null )
								{
									// The owner out value is not used. The source object becomes
									// the object side of the yielded SwfMemberSource.
									SwfData member = args.activation.GetSharedMember( _index, out SwfData.Object owner, out SwfData.Object source ) as SwfData;
									// The key is the slot index as text: slot 2 yields the key
									// "2", paired with the live shared value.
									_current = new KeyValuePair<string,SwfMemberSource>( _index.ToString( _numberFormat ), new SwfMemberSource( source, member ?? SwfData.Undefined.Instance ) );
									_state = 1;
									finished = true;
									return true;
								}
							}
							// Moves the index to sharedLength so that stage two starts at the first slot
							// past the shared range, even when stage one ended early.
							_index = args.sharedLength;
						}

						// State 3 skips both slot loops and only advances the existing properties
						// enumerator.
						if ( state != 3 )
						{
							// Stage two yields the remaining non-null slots directly from args,
							// with the arguments object itself as the owner.
							for ( ; _index < args.args.Length; _index++ )
							{
								if ( args.args[ _index ] != null )
								{
									_current = new KeyValuePair<string,SwfMemberSource>( _index.ToString( _numberFormat ), new SwfMemberSource( args, args.args[ _index ] ) );
									_state = 2;
									finished = true;
									return true;
								}
							}
							// Once both slot stages are exhausted, the enumeration goes on to the
							// entries of BaseAllOwnProperties(). State 3 re-enters straight here on the next call.
							_propertiesEnumerator = args.BaseAllOwnProperties().GetEnumerator();
						}

						// State -3 marks that _propertiesEnumerator is in use while MoveNext runs on it. If the call
						// throws, finished stays false and the finally block disposes this
						// enumerator.
						_state = -3;
						if ( _propertiesEnumerator.MoveNext() )
						{
							_current = _propertiesEnumerator.Current;
							_state = 3;
							finished = true;
							return true;
						}
						// Every stage is exhausted, so End runs and the enumerator reference is
						// dropped. finished is true, so the finally block does not dispose again.
						End();
						_propertiesEnumerator = null;
						finished = true;
						return false;
					}
					finally
					{
						// Reached with finished false only on an exception, so the enumerator is
						// disposed before the exception propagates.
						if ( !finished ) ( (IDisposable) this ).Dispose();
					}
				}
			}
		}

		public partial class Array : SwfData.Object
		{
			/// <summary>
			/// Set by Put to one past the highest numeric index written, and assigned directly by
			/// NewInitializedArray and CloneAsArrayCore. SetProperty calls elsewhere do not change
			/// it.
			/// </summary>
			public uint Length;

			/// <summary>
			/// Lets subclasses such as ArrayPrototype choose their own prototype and constructor,
			/// which may be null.
			/// </summary>
			protected Array( SwfData.ConstructInfoT info, SwfData.Object prototype, SwfData.Function constructor ) :
				base( info, prototype, constructor )
			{
			}

			/// <summary>
			/// Ordinary array linked to the global object's Array prototype and constructor.
			/// </summary>
			public Array( SwfData.GlobalObject global ) : base( global.ConstructInfo, global.ArrayPrototype, global.ArrayConstructor )
			{
			}

			public static SwfData.Array NewArrayPrototype( SwfData.ConstructInfoT info, SwfData.Function funcPrototype, SwfData.Object objectPrototype )
			{
				return new ArrayPrototype( info, funcPrototype, objectPrototype );
			}

			/// <summary>
			/// Pops an element count off the context stack, then pops that many values into indexes
			/// 0 upward. With count 3 and popped values a, b, c, the result is "0"=a, "1"=b, "2"=c
			/// and Length 3. On any failed pop it returns that error with outArr null.
			/// </summary>
			public static SwfData NewInitializedArray( SwfContext context, out SwfData.Array outArr )
			{
				SwfData outV;
				SwfData v = context.PopDouble( out double number );
				if ( v != null )
				{
					outArr = null;
					return v;
				}
				// Rejects counts that cannot be an array length. -1 fails the first test, and 2.5
				// truncates to 2, which is not equal to 2.5, so both produce a RangeError.
				if ( number < 0 || number > uint.MaxValue || (uint) Math.Truncate( number ) != number )
				{
					outArr = null;
					return context.NewRangeErrorInInit( false, "Array" );
				}
				SwfData.Array arr = new SwfData.Array( context.GlobalObject );
				uint i;
				uint count = (uint) number;
				NumberFormatInfo i2u = NumberFormatInfo.InvariantInfo;
				for ( i = 0; i < count; ++i )
				{
					v = context.Pop( out outV );
					if ( v != null )
					{
						outArr = null;
						return v;
					}
					// SetProperty bypasses Put, so Length is not grown per element and is set once
					// after the loop instead.
					arr.SetProperty( i.ToString( i2u ), outV );
				}
				// Reached only when every pop succeeded. A failure part way through drops the
				// partly filled array.
				arr.Length = count;
				outArr = arr;
				return null;
			}

			public override string Class
			{
				get
				{
					return "Array";
				}
			}

			/// <summary>
			/// Stores through the base class and then grows Length only. With Length 3, a put at
			/// index 7 makes Length 8, and a put at index 1 leaves it at 3. Index uint.MaxValue is
			/// excluded because i + 1 would wrap to 0.
			/// </summary>
			public override SwfData Put( SwfContext context, uint i, string key, SwfData.Object excludePrototype, SwfData value )
			{
				base.Put( context, i, key, excludePrototype, value );
				if ( i < uint.MaxValue && i >= this.Length ) this.Length = i + 1;
				return null;
			}

			public override SwfData Put( SwfContext context, string key, SwfData.Object excludePrototype, SwfData value )
			{
				// Keys that do not parse as uint, such as "abc" or "-1", are stored without
				// touching Length. A key like "+5" parses to 5 and is stored under its original
				// text "+5", while Length is grown from 5.
				if ( !uint.TryParse( key, NumberStyles.AllowLeadingSign, NumberFormatInfo.InvariantInfo, out uint id ) )
					return base.Put( context, key, excludePrototype, value );
				return this.Put( context, id, key, excludePrototype, value );
			}
			/// <summary>
			/// Copy that keeps this array's own prototype and constructor rather than the global
			/// Array ones, and copies up to this array's Length.
			/// </summary>
			public SwfData CloneAsArray( SwfContext context, out SwfData.Array outV )
			{
				var arr = new SwfData.Array( context.GlobalObject.ConstructInfo, this.Prototype, this.Constructor );
				var v = SwfData.Array.CloneAsArrayCore( context, arr, this, this.Length );
				if ( v != null )
				{
					outV = null;
					return v;
				}
				outV = arr;
				return null;
			}

			/// <summary>
			/// Copies the indexes below length from any object into a new plain Array, which takes
			/// the global Array prototype.
			/// </summary>
			public static SwfData CloneAsArray( SwfContext context, SwfData.Object obj, uint length, out SwfData.Array outV )
			{
				var arr = new SwfData.Array( context.GlobalObject );
				var v = SwfData.Array.CloneAsArrayCore( context, arr, obj, length );
				if ( v != null )
				{
					outV = null;
					return v;
				}
				outV = arr;
				return null;
			}

			/// <summary>
			/// Copies own index properties first, then walks the prototype chain and copies only
			/// indexes not yet taken. Values nearer the object therefore shadow inherited ones.
			/// sorter records every copied index.
			/// </summary>
			private static SwfData CloneAsArrayCore( SwfContext inC, SwfData.Array outA, SwfData.Object inO, uint length )
			{
				List< uint > sorter;
				NumberFormatInfo i2u = NumberFormatInfo.InvariantInfo;
				sorter = new List< uint >();
				foreach ( var property in inO.AllOwnProperties )
				{
					// Only keys that parse as uint and fall below length are copied. Other keys,
					// such as names or indexes at or beyond length, are ignored.
					if ( uint.TryParse( property.Key, NumberStyles.AllowLeadingSign, i2u, out uint id ) &&
						id < length )
					{
						// Getters run with the source object as the receiver and with the
						// prototype of the object that owns the member.
						var inI = new SwfData.Invocation( property.Value.DirectObject.Prototype, inO );
						// A failing read aborts the whole clone and returns that error. outA is
						// then discarded by both callers.
						var v = property.Value.Data.GetData( inC, ref inI, out SwfData outV );
						if ( v != null ) return v;
						sorter.Add( id );
						outA.SetProperty( property.Key, outV );
					}
				}
				// sorter is re-sorted only when it has grown since the last sort. The binary
				// search covers just that sorted prefix, so ids added while scanning the current
				// prototype are not searched until the next level.
				int lastSortSize = 0;
				var comparer = Comparer<uint>.Default;
				for ( SwfData.Object obj = inO.Prototype; obj != null; obj = obj.Prototype )
				{
					if ( sorter.Count > lastSortSize )
					{
						sorter.Sort();
						lastSortSize = sorter.Count;
					}
					foreach ( var property in obj.AllOwnProperties )
					{
						if ( uint.TryParse( property.Key, NumberStyles.AllowLeadingSign, i2u, out uint id ) &&
							id < length &&
							sorter.BinarySearch( 0, lastSortSize, id, comparer ) < 0 )
						{
							var inI = new SwfData.Invocation( property.Value.DirectObject.Prototype, inO );
							var v = property.Value.Data.GetData( inC, ref inI, out SwfData outV );
							if ( v != null ) return v;
							sorter.Add( id );
							outA.SetProperty( property.Key, outV );
						}
					}
				}
				// Length becomes the requested length however many indexes were found. A length of
				// 5 with only index 0 present leaves indexes 1 to 4 absent.
				outA.Length = length;
				return null;
			}

			internal sealed partial class ArrayPrototype : SwfData.Array
			{
				/// <summary>
				/// Prototype shared by arrays. It chains to the Object prototype and has no
				/// constructor. Only length is DontDelete, while every method is DontEnum, so
				/// property enumeration skips them all.
				/// </summary>
				public ArrayPrototype( SwfData.ConstructInfoT info, SwfData.Function funcPrototype, SwfData.Object objectPrototype )
					: base( info, objectPrototype, null )
				{
					// The length accessor is installed as a non-enumerable, non-deletable property
					// on the prototype, with LengthGetMethod and LengthSetMethod as its two call methods.
					this.AddProperty( "length", new SwfMemberData.Property( info, funcPrototype,
						new SwfData.Function.CallMethod( this.LengthGetMethod ),
						new SwfData.Function.CallMethod( this.LengthSetMethod ) ),
						PropertyAttributes.DontEnum | PropertyAttributes.DontDelete );
					this.AddProperty( "toString", new SwfData.Function.DelegateFunction( info, funcPrototype, new SwfData.Function.CallMethod( ToStringMethod ), 0 ), PropertyAttributes.DontEnum );
					this.AddProperty( "join", new SwfData.Function.DelegateFunction( info, funcPrototype, new SwfData.Function.CallMethod( JoinMethod ), 0 ), PropertyAttributes.DontEnum );
					this.AddProperty( "lastIndexOf", new SwfData.Function.DelegateFunction( info, funcPrototype, new SwfData.Function.CallMethod( LastIndexOfMethod ), 1 ), PropertyAttributes.DontEnum );
					this.AddProperty( "pop", new SwfData.Function.DelegateFunction( info, funcPrototype, new SwfData.Function.CallMethod( PopMethod ), 0 ), PropertyAttributes.DontEnum );
					this.AddProperty( "push", new SwfData.Function.DelegateFunction( info, funcPrototype, new SwfData.Function.CallMethod( PushMethod ), 0 ), PropertyAttributes.DontEnum );
					this.AddProperty( "reverse", new SwfData.Function.DelegateFunction( info, funcPrototype, new SwfData.Function.CallMethod( ReverseMethod ), 0 ), PropertyAttributes.DontEnum );
					this.AddProperty( "shift", new SwfData.Function.DelegateFunction( info, funcPrototype, new SwfData.Function.CallMethod( ShiftMethod ), 0 ), PropertyAttributes.DontEnum );
					this.AddProperty( "slice", new SwfData.Function.DelegateFunction( info, funcPrototype, new SwfData.Function.CallMethod( SliceMethod ), 2 ), PropertyAttributes.DontEnum );
					this.AddProperty( "sort", new SwfData.Function.DelegateFunction( info, funcPrototype, new SwfData.Function.CallMethod( SortMethod ), 0 ), PropertyAttributes.DontEnum );
					this.AddProperty( "splice", new SwfData.Function.DelegateFunction( info, funcPrototype, new SwfData.Function.CallMethod( SpliceMethod ), 1 ), PropertyAttributes.DontEnum );
					this.AddProperty( "unshift", new SwfData.Function.DelegateFunction( info, funcPrototype, new SwfData.Function.CallMethod( UnshiftMethod ), 2 ), PropertyAttributes.DontEnum );
					this.AddProperty( "indexOf", new SwfData.Function.DelegateFunction( info, funcPrototype, new SwfData.Function.CallMethod( IndexOfMethod ), 0 ), PropertyAttributes.DontEnum );
				}

				/// <summary>
				/// Sort comparer for element values, driven by flag bits. Bit 1 makes string
				/// comparison case-insensitive, bit 2 reverses the order, bit 4 throws on any tie,
				/// and bit 16 compares as numbers instead of strings.
				/// </summary>
				internal sealed class ValueComparer : IComparer<SwfData>
				{
					private SwfContext _context;
					private int _flags;

					public ValueComparer( SwfContext context, int flags )
					{
						this._context = context;
						this._flags = flags;
					}

					public int Compare( SwfData x, SwfData y )
					{
						// The same reference compares equal. This also covers both values being
						// null or both being Undefined, and it still counts as a tie under bit 4.
						if ( ReferenceEquals( x, y ) )
						{
							if ( ( this._flags & 4 ) != 0 ) throw new SwfData.DataException( "Sorted elements are not unique." );
							return 0;
						}
						// null sorts after everything, then Undefined. These early returns come
						// before the bit 2 reversal, so such values stay last even in descending
						// order.
						if ( x == null ) return 1;
						if ( y == null ) return -1;
						if ( ReferenceEquals( x, SwfData.Undefined.Instance ) ) return 1;
						if ( ReferenceEquals( y, SwfData.Undefined.Instance ) ) return -1;
						int result;
						SwfData v;
						if ( ( this._flags & 16 ) != 0 )
						{
							v = x.ToDouble( this._context, out double numX );
							if ( v != null ) throw new SwfData.DataException( "Conversion to number failed.", v );
							v = y.ToDouble( this._context, out double numY );
							if ( v != null ) throw new SwfData.DataException( "Conversion to number failed.", v );
							// Numeric mode: 10 against 9 gives 1. In string mode "10" against "9"
							// gives a negative result because '1' sorts before '9'. A NaN operand
							// makes both tests false, so the result is 0.
							result = numX < numY ? -1 : numX > numY ? 1 : 0;
						}
						else
						{
							v = x._ToString( this._context, out string strX );
							if ( v != null ) throw new SwfData.DataException( "Conversion to string failed.", v );
							v = y._ToString( this._context, out string strY );
							if ( v != null ) throw new SwfData.DataException( "Conversion to string failed.", v );
							if ( ( this._flags & 1 ) != 0 )
								result = string.Compare( strX, strY, StringComparison.OrdinalIgnoreCase );
							else
								result = string.CompareOrdinal( strX, strY );
						}
						// Distinct values that convert to the same number or string also count as
						// a tie under bit 4.
						if ( result == 0 && ( this._flags & 4 ) != 0 ) throw new SwfData.DataException( "Sorted elements are not unique." );
						// The reversal is applied after the tie check, so it never hides a tie.
						if ( ( this._flags & 2 ) != 0 ) result = -result;
						return result;
					}
				}

				/// <summary>
				/// Sorts objects by a list of field names held in _fields under the keys "0" to
				/// fieldCount-1, where the first field that differs decides. Fields ["age","name"]
				/// with {age:3,name:"b"} against {age:3,name:"a"} tie on "3", then "b" &gt; "a"
				/// puts x after y.
				/// </summary>
				internal sealed class FieldComparer : IComparer<SwfData>
				{
					private SwfContext _context;
					private int _flags;
					private SwfData.Object _fields;
					private uint _fieldCount;

					public FieldComparer( SwfContext context, int flags, SwfData.Object fields, uint fieldCount )
					{
						this._context = context;
						this._flags = flags;
						this._fields = fields;
						this._fieldCount = fieldCount;
					}

					public int Compare( SwfData x, SwfData y )
					{
						if ( ReferenceEquals( x, y ) )
						{
							if ( ( this._flags & 4 ) != 0 ) throw new SwfData.DataException( "Sorted elements are not unique." );
							return 0;
						}
						if ( x == null ) return 1;
						if ( y == null ) return -1;
						if ( ReferenceEquals( x, SwfData.Undefined.Instance ) ) return 1;
						if ( ReferenceEquals( y, SwfData.Undefined.Instance ) ) return -1;
						// Non-objects sort after objects. Two distinct non-object values both give
						// null here, so they compare as equal, or as a tie under bit 4.
						SwfData.Object objX = x as SwfData.Object;
						SwfData.Object objY = y as SwfData.Object;
						if ( ReferenceEquals( objX, objY ) )
						{
							if ( ( this._flags & 4 ) != 0 ) throw new SwfData.DataException( "Sorted elements are not unique." );
							return 0;
						}
						if ( objX == null ) return 1;
						if ( objY == null ) return -1;
						NumberFormatInfo i2u = NumberFormatInfo.InvariantInfo;
						for ( uint i = 0; i < this._fieldCount; ++i )
						{
							// Field names are read from _fields by index each time. An Undefined
							// entry is skipped, and any other value is converted to a string to
							// give the property name.
							SwfData v = this._fields.Get( this._context, this._fields, i.ToString( i2u ), out SwfData field, out SwfData.Object fieldOwner );
							if ( v != null ) throw new SwfData.DataException( "Property lookup failed.", v );
							if ( ReferenceEquals( field, SwfData.Undefined.Instance ) ) continue;
							v = field._ToString( this._context, out string name );
							if ( v != null ) throw new SwfData.DataException( "Conversion to string failed.", v );
							v = objX.TryGet( this._context, objX, name, out bool found, out SwfData valueX );
							if ( v != null ) throw new SwfData.DataException( "Property lookup failed.", v );
							// A missing property is treated as null, so objects lacking the field
							// sort after those that have it.
							if ( !found ) valueX = null;
							v = objY.TryGet( this._context, objY, name, out found, out SwfData valueY );
							if ( v != null ) throw new SwfData.DataException( "Property lookup failed.", v );
							if ( !found ) valueY = null;
							// Identical values, or the field missing on both objects, leave the
							// decision to the next field.
							if ( ReferenceEquals( valueX, valueY ) ) continue;
							if ( valueX == null ) return 1;
							if ( valueY == null ) return -1;
							if ( ReferenceEquals( valueX, SwfData.Undefined.Instance ) ) return 1;
							if ( ReferenceEquals( valueY, SwfData.Undefined.Instance ) ) return -1;
							int result;
							if ( ( this._flags & 16 ) != 0 )
							{
								v = valueX.ToDouble( this._context, out double numX );
								if ( v != null ) throw new SwfData.DataException( "Conversion to number failed.", v );
								v = valueY.ToDouble( this._context, out double numY );
								if ( v != null ) throw new SwfData.DataException( "Conversion to number failed.", v );
								result = numX < numY ? -1 : numX > numY ? 1 : 0;
							}
							else
							{
								v = valueX._ToString( this._context, out string strX );
								if ( v != null ) throw new SwfData.DataException( "Conversion to string failed.", v );
								v = valueY._ToString( this._context, out string strY );
								if ( v != null ) throw new SwfData.DataException( "Conversion to string failed.", v );
								if ( ( this._flags & 1 ) != 0 )
									result = string.Compare( strX, strY, StringComparison.OrdinalIgnoreCase );
								else
									result = string.CompareOrdinal( strX, strY );
							}
							// Only a nonzero result ends the loop, and bit 2 reverses that field's
							// result before it is returned.
							if ( result != 0 )
							{
								if ( ( this._flags & 2 ) != 0 ) result = -result;
								return result;
							}
						}
						// Every field matched, so the two objects tie: 0 is returned, or the
						// comparer throws under bit 4.
						if ( ( this._flags & 4 ) != 0 ) throw new SwfData.DataException( "Sorted elements are not unique." );
						return 0;
					}
				}

				/// <summary>
				/// Sort comparer that calls a script function with the two elements. The two-slot
				/// _values array and the _arguments wrapping it are reused on every call, and each
				/// comparison overwrites both slots.
				/// </summary>
				internal sealed class FunctionComparer : IComparer<SwfData>
				{
					private SwfContext _context;
					private int _flags;
					private SwfData.Function _function;
					private SwfData[] _values;
					private SwfData.InternalArguments _arguments;

					public FunctionComparer( SwfContext context, int flags, SwfData.Function function )
					{
						this._context = context;
						this._flags = flags;
						this._function = function;
						this._values = new SwfData[ 2 ];
						this._arguments = new SwfData.InternalArguments( this._values, 0 );
					}

					public int Compare( SwfData x, SwfData y )
					{
						if ( ReferenceEquals( x, y ) )
						{
							if ( ( this._flags & 4 ) != 0 ) throw new SwfData.DataException( "Sorted elements are not unique." );
							return 0;
						}
						if ( x == null ) return 1;
						if ( y == null ) return -1;
						if ( ReferenceEquals( x, SwfData.Undefined.Instance ) ) return 1;
						if ( ReferenceEquals( y, SwfData.Undefined.Instance ) ) return -1;
						this._values[ 0 ] = x;
						this._values[ 1 ] = y;
						// The function's return value is taken off the context stack after the
						// call, not from the call's own return value.
						SwfData v = this._function.Call( this._context, this._arguments );
						if ( v != null ) throw new SwfData.DataException( "Compare function call failed.", v );
						v = this._context.Pop( out SwfData returned );
						if ( v != null ) throw new SwfData.DataException( "Compare function returned no value.", v );
						v = returned.ToDouble( this._context, out double number );
						if ( v != null ) throw new SwfData.DataException( "Conversion to number failed.", v );
						// Only the sign of the result matters: 0.5 gives 1, -3 gives -1, and 0 or
						// NaN gives 0.
						int result = number > 0 ? 1 : number < 0 ? -1 : 0;
						if ( result == 0 && ( this._flags & 4 ) != 0 ) throw new SwfData.DataException( "Sorted elements are not unique." );
						if ( ( this._flags & 2 ) != 0 ) result = -result;
						return result;
					}
				}
			}
		}

		public abstract class Boolean : SwfData.Primitive
		{
			/// <summary>
			/// The private constructor means only the nested FalseValue and TrueValue can exist.
			/// From always returns one of their two singletons, so booleans can be compared by
			/// reference.
			/// </summary>
			private Boolean()
			{
			}

			public static SwfData.Boolean From( bool v ) { return v ? (SwfData.Boolean) TrueValue.Instance : FalseValue.Instance; }

			public override SwfDataType DataType
			{
				get { return SwfDataType.Boolean; }
			}

			public override SwfData.String TypeName
			{
				// A new SwfData.String is created on every read.
				get { return new SwfData.String( "boolean" ); }
			}

			/// <summary>
			/// false primitive: every number conversion yields 0, every string conversion yields
			/// "false", and integer tests succeed with 0.
			/// </summary>
			internal sealed class FalseValue : SwfData.Boolean
			{
				private FalseValue() { }
				public static readonly SwfData.Boolean.FalseValue Instance = new SwfData.Boolean.FalseValue();
				public override string ToString()
				{
					return "false";
				}
				public override bool ToBoolean()
				{
					return false;
				}
				public override string _ToString( SwfData.GlobalObject v )
				{
					return "false";
				}
				public override double ToDouble( SwfData.GlobalObject v )
				{
					return 0;
				}
				public override uint ToUInt32()
				{
					return 0;
				}
				public override ushort ToUInt16()
				{
					return 0;
				}
				public override int ToInt32()
				{
					return 0;
				}
				public override bool TryToInteger( out int value )
				{
					value = 0;
					return true;
				}
				public override bool TryTruncateToInt32( out int value )
				{
					value = 0;
					return true;
				}
				public override SwfData _ToString( SwfContext context, out string outS )
				{
					outS = "false";
					return null;
				}
				public override SwfData ToDouble( SwfContext context, out double outN )
				{
					outN = 0;
					return null;
				}
				public override SwfData ToInt32( SwfContext context, out int v )
				{
					v = 0;
					return null;
				}
				public override SwfData TryToInteger( SwfContext context, out bool result, out int value )
				{
					value = 0;
					result = true;
					return null;
				}
				public override SwfData TryTruncateToInt32( SwfContext context, out bool result, out int value )
				{
					value = 0;
					result = true;
					return null;
				}
				public override SwfData ToObject( SwfData.GlobalObject v, out SwfData.Object outO )
				{
					// Each call creates a new wrapper object, so two wrappers of false are never
					// the same reference.
					outO = SwfData.BooleanObject.From( v, false );
					return null;
				}
			}

			/// <summary>
			/// true primitive: every number conversion yields 1, every string conversion yields
			/// "true", and integer tests succeed with 1.
			/// </summary>
			internal sealed class TrueValue : SwfData.Boolean
			{
				private TrueValue() { }
				public static readonly SwfData.Boolean.TrueValue Instance = new SwfData.Boolean.TrueValue();
				public override string ToString()
				{
					return "true";
				}
				public override bool ToBoolean()
				{
					return true;
				}
				public override string _ToString( SwfData.GlobalObject v )
				{
					return "true";
				}
				public override double ToDouble( SwfData.GlobalObject v )
				{
					return 1;
				}
				public override uint ToUInt32()
				{
					return 1u;
				}
				public override ushort ToUInt16()
				{
					return 1;
				}
				public override int ToInt32()
				{
					return 1;
				}
				public override bool TryToInteger( out int value )
				{
					value = 1;
					return true;
				}
				public override bool TryTruncateToInt32( out int value )
				{
					value = 1;
					return true;
				}
				public override SwfData _ToString( SwfContext context, out string outS )
				{
					outS = "true";
					return null;
				}
				public override SwfData ToDouble( SwfContext context, out double outN )
				{
					outN = 1;
					return null;
				}
				public override SwfData ToInt32( SwfContext context, out int v )
				{
					v = 1;
					return null;
				}
				public override SwfData TryToInteger( SwfContext context, out bool result, out int value )
				{
					value = 1;
					result = true;
					return null;
				}
				public override SwfData TryTruncateToInt32( SwfContext context, out bool result, out int value )
				{
					value = 1;
					result = true;
					return null;
				}
				public override SwfData ToObject( SwfData.GlobalObject v, out SwfData.Object outO )
				{
					outO = SwfData.BooleanObject.From( v, true );
					return null;
				}
			}
		}

		public abstract partial class BooleanObject : SwfData.Object
		{
			/// <summary>
			/// The wrapped boolean is fixed by the concrete subclass and never stored as a field.
			/// </summary>
			public abstract bool Value { get; }

			protected BooleanObject( SwfData.ConstructInfoT info, SwfData.Object prototype, SwfData.Function constructor ) :
				base( info, prototype, constructor )
			{
			}

			public static SwfData.BooleanObject NewBooleanPrototype( SwfData.ConstructInfoT info, SwfData.Function funcPrototype, SwfData.Object objectPrototype )
			{
				return new BooleanPrototype( info, funcPrototype, objectPrototype );
			}

			public static SwfData.BooleanObject From( SwfData.GlobalObject global, bool v )
			{
				// Creates a new wrapper on each call, linked to the global Boolean prototype and
				// constructor.
				return v ? (SwfData.BooleanObject) new TrueObject( global.ConstructInfo, global.BooleanPrototype, global.BooleanConstructor ) :
					new FalseObject( global.ConstructInfo, global.BooleanPrototype, global.BooleanConstructor );
			}

			public override string Class
			{
				get { return "Boolean"; }
			}

			internal sealed partial class BooleanPrototype : SwfData.BooleanObject
			{
				/// <summary>
				/// Boolean prototype with toString and valueOf, both DontEnum. Its own Value is
				/// false, so the prototype itself reads as a false wrapper.
				/// </summary>
				public BooleanPrototype( SwfData.ConstructInfoT info, SwfData.Function funcPrototype, SwfData.Object objectPrototype )
					: base( info, objectPrototype, null )
				{
					this.AddProperty( "toString", new SwfData.Function.DelegateFunction( info, funcPrototype, new SwfData.Function.CallMethod( ToStringMethod ), 0 ), PropertyAttributes.DontEnum );
					this.AddProperty( "valueOf", new SwfData.Function.DelegateFunction( info, funcPrototype, new SwfData.Function.CallMethod( ValueOfMethod ), 0 ), PropertyAttributes.DontEnum );
				}
				public override bool Value
				{
					get { return false; }
				}
			}

			internal sealed class TrueObject : SwfData.BooleanObject
			{
				public TrueObject( SwfData.ConstructInfoT info, SwfData.Object prototype, SwfData.Function constructor )
					: base( info, prototype, constructor )
				{
				}

				public override bool Value
				{
					get { return true; }
				}
			}

			internal sealed class FalseObject : SwfData.BooleanObject
			{
				public FalseObject( SwfData.ConstructInfoT info, SwfData.Object prototype, SwfData.Function constructor )
					: base( info, prototype, constructor )
				{
				}

				public override bool Value
				{
					get { return false; }
				}
			}

		}
		public class Button : SwfData.Object
		{
			protected Button( SwfData.ConstructInfoT info, SwfData.Object prototype, SwfData.Function constructor ) :
				base( info, prototype, constructor )
			{
			}

			/// <summary>
			/// Button linked to the global Button prototype and constructor.
			/// </summary>
			public Button( SwfData.GlobalObject global ) : base( global.ConstructInfo, global.ButtonPrototype, global.ButtonConstructor )
			{
			}

			public static SwfData.Button NewButtonPrototype( SwfData.ConstructInfoT info, SwfData.Function funcPrototype, SwfData.Object objectPrototype )
			{
				var prototype = new PrototypeObject( info, funcPrototype, objectPrototype );
				return prototype;
			}

			public static SwfData.Button GetNativeObject( SwfData.Object obj )
			{
				return SwfData.Object.GetNativeObject< SwfData.Button >( obj );
			}

			internal sealed class PrototypeObject : SwfData.Button
			{
				/// <summary>
				/// The Button prototype chains to the Object prototype with no constructor, and
				/// receives its display properties from DisplayProperties.AddContainerPropertiesTo.
				/// </summary>
				public PrototypeObject( SwfData.ConstructInfoT info, SwfData.Function funcPrototype, SwfData.Object objectPrototype )
					: base( info, objectPrototype, null )
				{
					SwfData.DisplayProperties.AddContainerPropertiesTo( info, funcPrototype, this );
				}
			}
		}

		[ StructLayout( LayoutKind.Auto ) ]
		public partial struct CallArgs
		{
			/// <summary>
			/// Carries the receiver and super-prototype for a call together with its arguments,
			/// where Args may be null.
			/// </summary>
			public Invocation Invoke;
			internal readonly InternalArguments Args;

			public CallArgs( ref Invocation invoke, InternalArguments args )
			{
				this.Invoke = invoke;
				this.Args = args;
			}

			public CallArgs( Invocation invoke, InternalArguments args )
			{
				this.Invoke = invoke;
				this.Args = args;
			}

			public Object SuperPrototype { get { return this.Invoke.SuperPrototype; } }

			public Object Object { get { return this.Invoke.Object; } }

			public uint Length
			{
				get
				{
					// A null Args reads as zero arguments.
					if ( this.Args != null ) return this.Args.Length;
					return 0;
				}
			}

			public SwfData Get( SwfContext context, uint i, out SwfData outV )
			{
				return this.Args.Get( context, i, out outV );
			}
		}

		[ StructLayout( LayoutKind.Auto ) ]
		public struct ConstructInfoT
		{
			/// <summary>
			/// Comparer used to match identifier names, handed to each object at construction.
			/// </summary>
			public StringComparer IdentifierComparer;
			public ConstructInfoT( StringComparer identifierComparer ) { this.IdentifierComparer = identifierComparer; }
		}

		public sealed class DataException : System.Exception
		{
			/// <summary>
			/// Engine error value that caused the exception. It is null when thrown only with a
			/// message, as for the sort uniqueness check.
			/// </summary>
			public readonly SwfData Error;
			public DataException( string message ) : base( message ) { }
			public DataException( string message, SwfData error ) : base( message ) { this.Error = error; }
		}

		public partial class Date : SwfData.Object
		{
			private DateTime _dateTime;

			protected Date( SwfData.ConstructInfoT info, SwfData.Object prototype, SwfData.Function constructor ) :
				base( info, prototype, constructor )
			{
			}

			public Date( SwfData.GlobalObject global, DateTime v ) : base( global.ConstructInfo, global.DatePrototype, global.DateConstructor )
			{
				this._dateTime = v;
			}

			public static SwfData.Date NewDatePrototype( SwfData.ConstructInfoT info, SwfData.Function funcPrototype, SwfData.Object objectPrototype )
			{
				return new DatePrototype( info, funcPrototype, objectPrototype );
			}

			public override string Class
			{
				get { return "Date"; }
			}

			private double getTime()
			{
				// Milliseconds since the Unix epoch: a value one second past the epoch gives 1000.
				// DateTime subtraction ignores Kind, so a local time is measured as if it were
				// UTC.
				return ( this._dateTime - new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc ) ).TotalMilliseconds;
			}
		}
	}
}
