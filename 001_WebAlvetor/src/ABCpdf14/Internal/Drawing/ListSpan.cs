/*
 * Presents a run of `count` items starting at `index` inside another IList<T> as a list of its
 * own, shifting every position by that offset and forwarding reads and writes to the backing list.
 * Inserts and removals through the span change the backing list and adjust `count`, so items after
 * the span move with them. Most lookups and bulk operations first try a whole-list shortcut, then
 * a T[] or List<T> fast path, then a plain loop. ListUtil builds spans, returning the list itself
 * when the span would cover all of it, and makes shallow array copies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Internal.Drawing {
	internal sealed class ListSpan<T> : IList<T> {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IList<T> list;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int index;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int count;

		public ListSpan(IList<T> list, int i, int count) {
			this.list = list;
			this.index = i;
			this.count = count;
		}

		public int Count { get { return count; } }
		public bool IsReadOnly { get { return list.IsReadOnly; } }

		public T this[int index] {
			get {
				// Bounds are checked against the span, not the backing list; e.g. with index 5,
				// span position 2 reads list[7].
				if(index<0 || index>=count)
					throw new IndexOutOfRangeException("ListSpan indexer");
				else
					return list[this.index+index];
			}
			set {
				if(index<0 || index>=count)
					throw new IndexOutOfRangeException("ListSpan indexer");
				else
					list[this.index+index] = value;
			}
		}

		/// <summary>
		/// Moves the window without validating it against the backing list.
		/// </summary>
		public void SetRange(int i, int count) {
			this.index = i;
			this.count = count;
		}

		public void Clear() {
			if(count>0) {
				// A span covering the whole list clears it outright; otherwise only the span's
				// items are removed.
				if(index==0 && count==list.Count) {
					list.Clear();
				} else {
					List<T> l = list as List<T>;
					if(l!=null) {
						l.RemoveRange(index, count);
					} else {
						int pos;
						// The post-decrement visits index+count-1 down to index, removing from the
						// end so lower positions are not shifted before they are reached.
						for(pos = index+count; pos-->index; ) {
							list.RemoveAt(pos);
						}
					}
				}
				count = 0;
			}
		}

		public bool Contains(T item) {
			if(count<=0) {
				return false;
			} else if(index==0 && count==list.Count) {
				return list.Contains(item);
			} else {
				T[] array = list as T[];
				if(array!=null) {
					return Array.IndexOf(array, item, index, count)>=0;
				} else {
					List<T> l = list as List<T>;
					if(l!=null) {
						return l.IndexOf(item, index, count)>=0;
					} else {
						EqualityComparer<T> comparer = EqualityComparer<T>.Default;
						int i, end = index+count;
						for(i = index; i<end; i++) {
							if(comparer.Equals(list[i], item))
								return true;
						}
						return false;
					}
				}
			}
		}

		public void Add(T item) {
			// Inserts just past the span's last item, so the new item falls inside the span and
			// everything after it shifts up by one.
			list.Insert(index+count, item);
			count++;
		}

		public bool Remove(T item) {
			if(list.IsReadOnly) {
				throw new NotSupportedException();
			} else if(count<=0) {
				return false;
			} else {
				int i;
				// A whole-list span delegates to list.Remove; otherwise only the first match
				// inside the span is removed.
				if(index==0 && count==list.Count) {
					if(!list.Remove(item))
						return false;
				} else {
					List<T> l = list as List<T>;
					if(l!=null) {
						i = l.IndexOf(item, index, count);
						if(i<0)
							return false;
					} else {
						EqualityComparer<T> comparer = EqualityComparer<T>.Default;
						int end = index+count;
						i = index;
						while(i<end) {
							if(comparer.Equals(list[i], item))
								break;
							i++;
						}
						if(i>=end)
							return false;
					}
					list.RemoveAt(i);
				}
				count--;
				return true;
			}
		}

		public void CopyTo(T[] array, int arrayIndex) {
			if(count>0) {
				// With an empty span nothing is checked or copied, not even a null array.
				if(array==null)
					throw new ArgumentNullException("array");
				else if(arrayIndex<0 || arrayIndex>=array.Length)
					throw new IndexOutOfRangeException("CopyTo arrayIndex");
				else if(arrayIndex+count>array.Length)
					throw new ArgumentException("ListSpan too big for array", "array");
				else if(index==0 && count==list.Count) {
					list.CopyTo(array, arrayIndex);
				} else {
					T[] items = list as T[];
					if(items!=null) {
						Array.Copy(items, index, array, arrayIndex, count);
					} else {
						List<T> l = list as List<T>;
						if(l!=null) {
							l.CopyTo(index, array, arrayIndex, count);
						} else {
							int i;
							for(i = 0; i<count; i++) {
								array[arrayIndex+i] = list[index+i];
							}
						}
					}
				}
			}
		}

		public int IndexOf(T item) {
			if(count<=0) {
				return -1;
			} if(index==0 && count==list.Count) {
				return list.IndexOf(item);
			} else {
				T[] array = list as T[];
				if(array!=null) {
					int found = Array.IndexOf(array, item, index, count);
					// The absolute position is made span-relative; e.g. with index 3, a match at 7
					// returns 4.
					return found>=0 ? found-index : -1;
				} else {
					List<T> l = list as List<T>;
					if(l!=null) {
						int found = l.IndexOf(item, index, count);
						return found>=0 ? found-index : -1;
					} else {
						EqualityComparer<T> comparer = EqualityComparer<T>.Default;
						int i, end = index+count;
						for(i = index; i<end; i++) {
							if(comparer.Equals(list[i], item))
								return i-index;
						}
						return -1;
					}
				}
			}
		}

		public void Insert(int index, T item) {
			// Index may equal count, which appends at the span's end.
			if(index<0 || index>count)
				throw new IndexOutOfRangeException("ListSpan indexer");
			else {
				list.Insert(this.index+index, item);
				count++;
			}
		}

		public void RemoveAt(int index) {
			if(index<0 || index>=count)
				throw new IndexOutOfRangeException("ListSpan indexer");
			else {
				list.RemoveAt(this.index+index);
				count--;
			}
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}
		public IEnumerator<T> GetEnumerator() {
			int i;
			// The upper bound is recomputed on each step and items are read lazily, so changes
			// during enumeration show up in it.
			for(i = index; i<index+count; i++)
				yield return list[i];
		}
	}

	internal static class ListUtil {
		public static bool IsNullOrEmpty<T>(ICollection<T> list) {
			// Null and zero-count collections are treated alike.
			return list==null || !(list.Count>0);
		}

		public static IList<T> GetListSpan<T>(IList<T> list, int i, int count) {
			// Returns the list itself, not a wrapper, so callers may get the original back.
			if(i==0 && count==list.Count) {
				return list;
			} else {
				return new ListSpan<T>(list, i, count);
			}
		}

		public static void AddRange<T>(List<T> list, IList<T> source, int i, int count) {
			if(count>0) {
				// Skipped for zero count, so no span is built.
				list.AddRange(ListUtil.GetListSpan(source, i, count));
			}
		}

		public static void NewArray<T>(ref T[] list) {
			// Replaces the caller's reference with a shallow copy, leaving the old array
			// untouched.
			list = NewArray(list);
		}

		public static T[] NewArray<T>(T[] list) {
			T[] array = new T[list.Length];
			Array.Copy(list, array, list.Length);
			return array;
		}

		public static T[] NewArrayOrNull<T>(T[] list) {
			// Null passes through as null instead of failing on Length.
			if(list!=null) {
				return NewArray(list);
			} else
				return null;
		}
	}
}
