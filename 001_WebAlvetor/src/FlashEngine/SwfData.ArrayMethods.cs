/*
 * Script methods of the Array prototype, built on the array's string-keyed members "0" to Length -
 * 1 rather than on a backing list. Most methods that change the array first copy the elements into
 * a List with Elements. They reshape that list and write it back with SetElements, which also
 * deletes leftover members and resets Length. Arguments are read through CallArgs.Get, and
 * positions through Position. If reading an argument fails, the method returns the error or hands
 * it to PushUndefinedIfSilent before the array is touched. indexOf and lastIndexOf compare
 * elements through StrictEqual.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
	internal abstract partial class SwfData
	{
		public partial class Array
		{
			internal sealed partial class ArrayPrototype
			{
				// The Array prototype's methods; each works on the array it is called on and gives
				// undefined on any other object. Elements are the members "0" to Length - 1.

				static string Key(uint i)
				{
					// The invariant format makes index 12 always become "12", the same member name
					// whatever the current culture.
					return i.ToString(NumberFormatInfo.InvariantInfo);
				}

				static SwfData Element(Array array, uint i)
				{
					// A missing member, or one that is not SwfData, reads as undefined, so the
					// slots a longer length adds give undefined.
					return array.GetProperty(Key(i)) as SwfData ?? Undefined.Instance;
				}

				static void SetElement(Array array, uint i, SwfData value)
				{
					array.SetProperty(Key(i), value);
				}

				static List<SwfData> Elements(Array array)
				{
					// The cap only bounds the first allocation for a huge Length; the loop still
					// adds one entry per index and the list grows as needed.
					var list = new List<SwfData>((int)Math.Min(array.Length, 65536u));
					for (uint i = 0; i < array.Length; i++)
						list.Add(Element(array, i));
					return list;
				}

				static void SetElements(Array array, List<SwfData> list)
				{
					// Members past the new count are deleted while Length still holds the old
					// value: an old length of 5 and a list of 3 delete "3" and "4", write "0" to
					// "2", then set Length to 3.
					for (uint i = (uint)list.Count; i < array.Length; i++)
						array.DeleteProperty(Key(i));
					for (int i = 0; i < list.Count; i++)
						SetElement(array, (uint)i, list[i]);
					array.Length = (uint)list.Count;
				}

				/// <summary>
				/// Reads the arguments from index from onward; after an error the list holds only
				/// those read before it, so callers check error before using the list.
				/// </summary>
				static List<SwfData> Arguments(SwfContext context, ref CallArgs args, uint from, out SwfData error)
				{
					var list = new List<SwfData>();
					error = null;
					for (uint i = from; i < args.Length; i++)
					{
						if ((error = args.Get(context, i, out SwfData value)) != null)
							return list;
						list.Add(value);
					}
					return list;
				}

				/// <summary>
				/// An integer argument (a position or a count), with the default when it is missing
				/// or undefined; a negative position counts from the end.
				/// </summary>
				static SwfData Position(SwfContext context, ref CallArgs args, uint i, int length, int missing, out int position)
				{
					position = missing;
					// A missing argument keeps the default, and so does an undefined one just
					// below.
					if (args.Length <= i)
						return null;
					SwfData error = args.Get(context, i, out SwfData value);
					if (error != null || value == Undefined.Instance)
						return error;
					if ((error = value.ToDouble(context, out double d)) != null)
						return error;
					// NaN becomes 0 and fractions truncate toward zero, so 2.9 gives 2 and -1.5
					// gives -1.
					d = double.IsNaN(d) ? 0 : Math.Truncate(d);
					// With length 5, -2 gives 3, -9 gives 0 and 7 is clamped to 5, so the position
					// always lies in 0..length.
					if (d < 0)
						d = Math.Max(0, length + d);
					position = (int)Math.Min(d, length);
					return null;
				}

				static bool StrictEqual(SwfContext context, SwfData x, SwfData y)
				{
					// The same reference is equal first; numbers compare by value, so NaN never
					// equals NaN, strings by text, and any other pair, such as two distinct
					// objects or a number and a string, is unequal.
					if (x == y)
						return true;
					if (x is Number && y is Number)
						return ((Primitive)x).ToDouble(context.GlobalObject) == ((Primitive)y).ToDouble(context.GlobalObject);
					if (x is String && y is String)
						return ((Primitive)x)._ToString(context.GlobalObject) == ((Primitive)y)._ToString(context.GlobalObject);
					if (x is Boolean && y is Boolean)
						return x.ToBoolean() == y.ToBoolean();
					return false;
				}

				SwfData LengthGetMethod(SwfContext context, ref CallArgs args)
				{
					return args.Object is Array array ? context.Push(array.Length) : context.PushUndefined();
				}

				/// <summary>
				/// Setting the length drops the elements at and past it.
				/// </summary>
				SwfData LengthSetMethod(SwfContext context, ref CallArgs args)
				{
					if (!(args.Object is Array array) || args.Length <= 0)
						return context.PushUndefined();
					SwfData error = args.Get(context, 0, out SwfData value);
					double d = 0;
					if (error != null || (error = value.ToDouble(context, out d)) != null)
						return context.PushUndefinedIfSilent(error);
					// Negative, fractional or over-large lengths raise a RangeError: 2.5 and -1
					// fail, 3 passes.
					if (d < 0 || d > uint.MaxValue || d != Math.Truncate(d))
						return context.NewRangeErrorInMember(true, "Array", "length");
					// Shrinking from 5 to 2 deletes "2", "3" and "4"; growing writes no members,
					// and the new slots read as undefined through Element.
					for (uint i = (uint)d; i < array.Length; i++)
						array.DeleteProperty(Key(i));
					array.Length = (uint)d;
					return context.PushUndefined();
				}

				static SwfData Join(SwfContext context, Array array, string separator)
				{
					var text = new System.Text.StringBuilder();
					for (uint i = 0; i < array.Length; i++)
					{
						// The separator goes before every element but the first, even an empty
						// one, so [1, undefined, 3] joins to "1,,3".
						if (i > 0)
							text.Append(separator);
						SwfData element = Element(array, i);
						if (element == Undefined.Instance || element == Null.Instance)
							continue;
						SwfData error = element._ToString(context, out string s);
						// A failed conversion drops the partial text and hands the error to
						// PushEmptyStringIfSilent.
						if (error != null)
							return context.PushEmptyStringIfSilent(error);
						text.Append(s);
					}
					return context.Push(text.ToString());
				}

				SwfData ToStringMethod(SwfContext context, ref CallArgs args)
				{
					return args.Object is Array array ? Join(context, array, ",") : context.PushUndefined();
				}

				SwfData JoinMethod(SwfContext context, ref CallArgs args)
				{
					if (!(args.Object is Array array))
						return context.PushUndefined();
					string separator = ",";
					if (args.Length > 0)
					{
						SwfData error = args.Get(context, 0, out SwfData value);
						// An undefined separator keeps ","; any other value is converted to text,
						// so join(0) uses "0".
						if (error == null && value != Undefined.Instance)
							error = value._ToString(context, out separator);
						if (error != null)
							return context.PushEmptyStringIfSilent(error);
					}
					return Join(context, array, separator);
				}

				SwfData LastIndexOfMethod(SwfContext context, ref CallArgs args)
				{
					if (!(args.Object is Array array))
						return context.PushUndefined();
					SwfData value = Undefined.Instance;
					SwfData error = args.Length > 0 ? args.Get(context, 0, out value) : null;
					// Capping at int.MaxValue keeps the index arithmetic below in int.
					int length = (int)Math.Min(array.Length, int.MaxValue);
					int from = length - 1;
					// The start defaults to the last index; an explicit start is clamped to length
					// by Position, and the loop's Math.Min brings it back to length - 1.
					error = error ?? Position(context, ref args, 1, length, length - 1, out from);
					if (error != null)
						return context.PushUndefinedIfSilent(error);
					for (int i = Math.Min(from, length - 1); i >= 0; i--)
					{
						if (StrictEqual(context, Element(array, (uint)i), value))
							return context.Push(i);
					}
					return context.Push(-1);
				}

				SwfData IndexOfMethod(SwfContext context, ref CallArgs args)
				{
					if (!(args.Object is Array array))
						return context.PushUndefined();
					// With no argument the searched value is undefined, which also matches the
					// unset slots.
					SwfData value = Undefined.Instance;
					SwfData error = args.Length > 0 ? args.Get(context, 0, out value) : null;
					int length = (int)Math.Min(array.Length, int.MaxValue);
					int from = 0;
					error = error ?? Position(context, ref args, 1, length, 0, out from);
					if (error != null)
						return context.PushUndefinedIfSilent(error);
					// The search goes upward from the start, so [5, 6, 7].indexOf(7, -1) starts at
					// 2 and returns 2.
					for (int i = from; i < length; i++)
					{
						if (StrictEqual(context, Element(array, (uint)i), value))
							return context.Push(i);
					}
					return context.Push(-1);
				}

				SwfData PopMethod(SwfContext context, ref CallArgs args)
				{
					if (!(args.Object is Array array))
						return context.PushUndefined();
					if (array.Length == 0)
						return context.PushUndefined();
					// The last element is read before its member is deleted and Length is dropped
					// by one: [a, b] returns b and becomes [a].
					SwfData last = Element(array, array.Length - 1);
					array.DeleteProperty(Key(array.Length - 1));
					array.Length--;
					return context.Push(last);
				}

				SwfData PushMethod(SwfContext context, ref CallArgs args)
				{
					if (!(args.Object is Array array))
						return context.PushUndefined();
					List<SwfData> items = Arguments(context, ref args, 0, out SwfData error);
					if (error != null)
						return context.PushUndefinedIfSilent(error);
					foreach (SwfData item in items)
						SetElement(array, array.Length++, item);
					return context.Push(array.Length);
				}

				SwfData ReverseMethod(SwfContext context, ref CallArgs args)
				{
					if (!(args.Object is Array array))
						return context.PushUndefined();
					// The copy turns unset slots into undefined, so after the rewrite every index
					// holds an explicit member.
					List<SwfData> list = Elements(array);
					list.Reverse();
					SetElements(array, list);
					return context.Push(array);
				}

				SwfData ShiftMethod(SwfContext context, ref CallArgs args)
				{
					if (!(args.Object is Array array))
						return context.PushUndefined();
					List<SwfData> list = Elements(array);
					if (list.Count == 0)
						return context.PushUndefined();
					SwfData first = list[0];
					list.RemoveAt(0);
					SetElements(array, list);
					return context.Push(first);
				}

				SwfData UnshiftMethod(SwfContext context, ref CallArgs args)
				{
					if (!(args.Object is Array array))
						return context.PushUndefined();
					List<SwfData> items = Arguments(context, ref args, 0, out SwfData error);
					if (error != null)
						return context.PushUndefinedIfSilent(error);
					List<SwfData> list = Elements(array);
					// The arguments go in front in their given order: [c].unshift(a, b) gives [a,
					// b, c] and returns 3.
					list.InsertRange(0, items);
					SetElements(array, list);
					return context.Push(array.Length);
				}

				SwfData SliceMethod(SwfContext context, ref CallArgs args)
				{
					if (!(args.Object is Array array))
						return context.PushUndefined();
					List<SwfData> list = Elements(array);
					int end = 0;
					// The end is read only if the start was read without error; slice(-2) on five
					// elements gives start 3 and end 5 and copies indices 3 and 4.
					SwfData error = Position(context, ref args, 0, list.Count, 0, out int start) ?? Position(context, ref args, 1, list.Count, list.Count, out end);
					if (error != null)
						return context.PushUndefinedIfSilent(error);
					var result = new Array(context.GlobalObject);
					// An end at or before the start gives an empty array instead of a negative
					// GetRange count.
					SetElements(result, end > start ? list.GetRange(start, end - start) : new List<SwfData>());
					return context.Push(result);
				}

				SwfData SpliceMethod(SwfContext context, ref CallArgs args)
				{
					if (!(args.Object is Array array))
						return context.PushUndefined();
					List<SwfData> list = Elements(array);
					int count = 0;
					SwfData error = Position(context, ref args, 0, list.Count, 0, out int start);
					if (error == null)
						error = Position(context, ref args, 1, list.Count - start, list.Count - start, out count);
					List<SwfData> items = error == null ? Arguments(context, ref args, 2, out error) : null;
					if (error != null)
						return context.PushUndefinedIfSilent(error);
					var removed = new Array(context.GlobalObject);
					// For example, splice(1, 2, x) on [a, b, c, d] returns [b, c] and leaves [a,
					// x, d].
					SetElements(removed, list.GetRange(start, count));
					list.RemoveRange(start, count);
					list.InsertRange(start, items);
					SetElements(array, list);
					return context.Push(removed);
				}

				/// <summary>
				/// sort([compare]) and sort(options): by a compare function, or by text, with the
				/// option bits 1 (ignore case), 2 (descending) and 16 (numeric).
				/// </summary>
				SwfData SortMethod(SwfContext context, ref CallArgs args)
				{
					if (!(args.Object is Array array))
						return context.PushUndefined();
					Function compare = null;
					int options = 0;
					if (args.Length > 0)
					{
						SwfData error = args.Get(context, 0, out SwfData value);
						if (error != null)
							return context.PushUndefinedIfSilent(error);
						compare = value as Function;
						// Only a number argument supplies option bits; with a compare function the
						// options stay 0, so bit 2 has no effect then.
						if (compare == null && value is Number)
							value.ToInt32(context, out options);
					}
					List<SwfData> list = Elements(array);
					SwfData failure = null;
					Comparison<SwfData> comparison = (a, b) =>
					{
						if (failure != null)
							return 0;
						// Bit 16 compares as numbers, so 9 sorts before 10; by text "10" comes
						// before "9", and bit 1 makes that ordinal comparison ignore case.
						if ((options & 16) != 0)
						{
							a.ToDouble(context, out double x);
							b.ToDouble(context, out double y);
							return x.CompareTo(y);
						}
						a._ToString(context, out string s);
						b._ToString(context, out string t);
						return (options & 1) != 0 ? string.Compare(s, t, StringComparison.OrdinalIgnoreCase) : string.CompareOrdinal(s, t);
					};
					if (compare != null)
					{
						comparison = (a, b) =>
						{
							// After the first failing call, every later comparison returns 0
							// without calling the function again.
							if (failure != null)
								return 0;
							double order = 0;
							// The function gets (a, b), and only the sign of its popped result
							// counts: -3 puts a first. A failed call leaves order at 0.
							failure = compare.Call(context, new InternalArguments(new SwfData[] { a, b }, 0)) ?? context.PopDouble(out order);
							return order < 0 ? -1 : order > 0 ? 1 : 0;
						};
					}
					// A stable sort, so equal elements keep their order.
					var indexed = new List<KeyValuePair<int, SwfData>>();
					for (int i = 0; i < list.Count; i++)
						indexed.Add(new KeyValuePair<int, SwfData>(i, list[i]));
					// The original index breaks ties, because List.Sort is not stable; bit 2
					// negates only the comparison, so equal elements keep their order in
					// descending sorts too.
					indexed.Sort((a, b) =>
					{
						int c = comparison(a.Value, b.Value);
						if ((options & 2) != 0)
							c = -c;
						return c != 0 ? c : a.Key.CompareTo(b.Key);
					});
					// A failure that is not silent is returned before the write-back, so the array
					// keeps its old order; a silent one still writes the sorted list.
					if (failure != null && !context.ErrorIsNullOrSilent(failure))
						return failure;
					for (int i = 0; i < list.Count; i++)
						list[i] = indexed[i].Value;
					SetElements(array, list);
					return context.Push(array);
				}
			}
		}
	}
}
