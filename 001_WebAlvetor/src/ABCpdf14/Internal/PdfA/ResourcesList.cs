/*
 * Holds a set of atoms made of one owned list plus links to other ResourcesList instances, and
 * presents everything reachable through those links as one ICollection<Atom>. Reads (Count,
 * Contains, CopyTo and enumeration) walk every distinct list reached through the links, recording
 * visited lists and instances so each is taken once. Writes (Add, Remove) touch only the owned
 * list, while AddResources and Clear change the links. Atoms are matched with Atom.NativeSame, and
 * null atoms fall back to the list's own default equality.
 */
namespace WebAlvetor.ABCpdf14.Internal.PdfA
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Runtime.InteropServices;
	using WebAlvetor.ABCpdf14.Atoms;

	internal sealed partial class ResourcesList: ICollection<Atom>
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<Atom> _list;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<ResourcesList> _others;

		public ResourcesList()
		{
		}

		/// <summary>
		/// Yields the owned list unless outLists already holds it, then descends into each linked
		/// instance not yet in outListLists. Both visited lists are passed down to the nested walk,
		/// so they grow across the whole traversal.
		/// </summary>
		private IEnumerator<List<Atom>> PrivateEnumerator(List<List<Atom>> outLists, List<ResourcesList> outListLists)
		{
			if (_list is not null && !outLists.Contains(_list))
			{
				// Recorded before yielding, so a consumer that reads outLists, as Enumerator does,
				// already finds this list there when it is yielded.
				outLists.Add(_list);
				yield return _list;
			}
			if (_others is not null)
			{
				int otherCount = _others.Count;
				for (int i = 0; i < otherCount; i++)
				{
					ResourcesList listList = _others[i];
					if (outListLists.Contains(listList))
						continue;
					// Marked before descending, so a link that leads back to this instance is cut
					// off by the Contains check above.
					outListLists.Add(listList);
					var listEnum = new PrivatePair(listList, outLists, outListLists).GetEnumerator();
				try
				{
					while (listEnum.MoveNext())
					{
						List<Atom> list = listEnum.Current;
						yield return list;
					}
				}
				finally
				{
					// Disposing the nested enumerator lets its own finally blocks run when the
					// outer walk stops early.
					if (listEnum != null) ((IDisposable)listEnum).Dispose();
				}
				}
			}
		}

		/// <summary>
		/// Starts a fresh walk from this instance with an empty set of visited lists.
		/// </summary>
		private PrivatePair EnumPair()
		{
			return new PrivatePair(this, new List<List<Atom>>(), null);
		}

		/// <summary>
		/// Builds a match test by native identity rather than reference equality, used whenever the
		/// item is not null.
		/// </summary>
		private static Predicate<Atom> Finder(Atom atom)
		{
			return item =>
				{
					return Atom.NativeSame(atom, item);
				};
		}

		bool ICollection<Atom>.IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public int Count
		{
			get
			{
				// Sums the sizes of the distinct lists, so an atom held in two different lists is
				// counted once per list: owned [A,B] plus linked [B] gives 3.
				int count = 0;
				var outerEnum = EnumPair().GetEnumerator();
			try
			{
				while (outerEnum.MoveNext())
				{
					List<Atom> list = outerEnum.Current;
					count += list.Count;
				}
			}
			finally
			{
				outerEnum.Dispose();
			}
				return count;
			}
		}

		public void Clear()
		{
			// Drops only this instance's own state; linked instances keep their atoms and links.
			_list = null;
			_others = null;
		}

		public bool Contains(Atom item)
		{
			// A null item cannot go through Finder, so it is looked up with List.Contains instead.
			Predicate<Atom> p = (item is null) ? null :
				Finder(item);
			var outerEnum = EnumPair().GetEnumerator();
			try
			{
				while (outerEnum.MoveNext())
				{
					List<Atom> list = outerEnum.Current;
					if ((p is null) ? list.Contains(item) : list.Exists(p))
						return true;
				}
			}
			finally
			{
				outerEnum.Dispose();
			}
			return false;
		}

		public void Add(Atom item)
		{
			// The first atom goes in unchecked because the new list is empty.
			if (_list is null)
			{
				_list = new List<Atom>();
				_list.Add(item);
				return;
			}
			var p = (item is null) ? null :
				Finder(item);
			// Duplicates are checked only against the owned list, so an atom already held by a
			// linked instance is still added here.
			if ((p is null) ? !_list.Contains(item) : !_list.Exists(p))
				_list.Add(item);
		}

		public bool Remove(Atom item)
		{
			// Only the owned list is searched; atoms reached through links are never removed and
			// yield false.
			if (_list is not null)
			{
				if (item is null)
				{
					return _list.Remove(item);
				}
				else
				{
					// Only the first matching entry is removed.
					int index = _list.FindIndex(Finder(item));
					if (index >= 0)
					{
						_list.RemoveAt(index);
						return true;
					}
				}
			}
			return false;
		}

		public void CopyTo(Atom[] array, int index)
		{
			if (array is null)
				throw new ArgumentNullException(nameof(array));
			// The up-front room check covers only the owned list; room for atoms from linked lists
			// is checked one at a time below.
			if (index < 0 || (_list is not null && array.Length - index < _list.Count))
				throw new ArgumentOutOfRangeException("index", index, "Index out of range.");
			int count = 0;
			var outerEnum = EnumPair().GetEnumerator();
			try
			{
				while (outerEnum.MoveNext())
				{
					var list = outerEnum.Current;
					// The first non-empty list is copied whole at index, without deduplication; an
					// empty list leaves count at zero, so the next list is also copied whole.
					if (count <= 0)
					{
						list.CopyTo(array, index);
						count = list.Count;
						continue;
					}
					Atom atom = null;
					// The closure reads atom, which the loop below reassigns before each search.
					var finder = new Predicate<Atom>((item) =>
					{
						return Atom.NativeSame(item, atom);
					});
					for (int i = 0; i < list.Count; i++)
					{
						atom = list[i];
						// Later lists append only atoms not already in array[index..index+count).
						// Example: owned [A,B] and linked [B,C] at index 0 give A, B, C with count
						// 3.
						if ((atom is null) ? Array.IndexOf(array, atom, index, count) < 0 : Array.FindIndex(array, index, count, finder) < 0)
						{
							// Thrown when the next free slot would lie past the end of the array.
							if (array.Length <= index + count)
								throw new ArgumentOutOfRangeException("index", index, "Index out of range.");
							array[index + count] = atom;
							++count;
						}
					}
				}
			}
			finally
			{
				outerEnum.Dispose();
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public IEnumerator<Atom> GetEnumerator()
		{
			return new Enumerator(this);
		}

		private sealed partial class Enumerator: IEnumerator<Atom>
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private List<List<Atom>> _allLists;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private IEnumerator<List<Atom>> _listEnum;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int _listIndex;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int _itemIndex;

			public Enumerator(ResourcesList outer)
			{
				_allLists = new List<List<Atom>>();
				_listEnum = new PrivatePair(outer, _allLists, null).GetEnumerator();
				_listIndex = -1;
			}

			public Atom Current
			{
				get
				{
					// Valid only after MoveNext has returned true.
					return _allLists[_listIndex][_itemIndex];
				}
			}

			public void Reset()
			{
				// Replays from the lists already gathered in _allLists and pulls from _listEnum
				// only past them.
				_listIndex = -1;
				_itemIndex = 0;
			}

			public bool MoveNext()
			{
				// Tries the next item of the current list first.
				if (_listIndex >= 0)
				{
					if (_listIndex >= _allLists.Count)
						return false;
					if (++_itemIndex < _allLists[_listIndex].Count)
						return true;
					_itemIndex = 0;
				}
				// Moves to the next list, reading gathered ones first and asking _listEnum for
				// more once they run out. Empty lists are skipped because _itemIndex is 0 here, so
				// lists [A], [], [B] give A, then B.
				while(++_listIndex < _allLists.Count || _listEnum.MoveNext())
				{
					if (_itemIndex < _allLists[_listIndex].Count)
						return true;
				}
				// _listIndex now equals _allLists.Count, so later calls return false at the check
				// above.
				return false;
			}

			object IEnumerator.Current { get { return Current; } }

			public void Dispose() { _listEnum.Dispose(); }
		}

		[StructLayout(LayoutKind.Auto)]
		private partial struct PrivatePair
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private ResourcesList _outer;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private List<List<Atom>> _outLists;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private List<ResourcesList> _outListLists;

			public PrivatePair(ResourcesList outer, List<List<Atom>> outLists, List<ResourcesList> outListLists)
			{
				_outer = outer;
				_outLists = outLists;
				// A null outListLists gets a fresh list, so EnumPair and Enumerator start with no
				// visited instances.
				_outListLists = outListLists ?? new List<ResourcesList>();
			}
		}

		public void AddResources(ResourcesList list)
		{
			// A link to this same instance is ignored, and duplicates are skipped by
			// List.Contains.
			if (list == this)
				return;
			if (_others is null)
			{
				_others = new List<ResourcesList>();
				_others.Add(list);
				return;
			}
			if (!_others.Contains(list))
				_others.Add(list);
		}
	}
}
