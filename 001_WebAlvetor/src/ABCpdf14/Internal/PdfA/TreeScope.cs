/*
 * Records values inherited down a tree under a given parent object and atom, keyed by entry name,
 * together with the object, path and validation object each value came from. SetInherited stores
 * or replaces an entry and GetInherited reads it back. Clone starts a scope for another parent
 * holding a copy of the current entries, so later SetInherited calls on either scope do not reach
 * the other.
 */
namespace WebAlvetor.ABCpdf14.Internal.PdfA
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Runtime.InteropServices;
	using WebAlvetor.ABCpdf14.Atoms;
	using WebAlvetor.ABCpdf14.Objects;

	internal sealed class TreeScope
	{
		/// <summary>
		/// Created on the first SetInherited; null means nothing has been inherited yet.
		/// </summary>
		private SortedList<string, Entry> _entries;

		public readonly IndirectObject ParentObj;
		
		public readonly Atom Parent;

		public TreeScope(in ObjectAndAtom parent)
		{
			ParentObj = parent.Object;
			Parent = parent.Atom;
		}

		public TreeScope Clone(in ObjectAndAtom parent)
		{
			var ts = new TreeScope(in parent);
			if (_entries is not null)
				ts._entries = new SortedList<string, Entry>(_entries);
			return ts;
		}

		public Atom GetInherited(string s, out IndirectObject outObj, out string outPath, out ValidationObject outVObj)
		{
			if (_entries is null)
			{
				outObj = null;
				outPath = null;
				outVObj = null;
				return null;
			}
			// A missing key leaves entry at its default, so the result and every output are null,
			// the same as for an empty scope.
			_entries.TryGetValue(s, out var entry);
			outObj = entry.Object;
			outPath = entry.Path;
			outVObj = entry.VObj;
			return entry.Atom;
		}

		public void SetInherited(string s, Atom atom, IndirectObject obj, string path, ValidationObject vobj)
		{
			if (_entries is null)
				_entries = new SortedList<string, Entry>(StringComparer.Ordinal);
			// A later call with the same name replaces the earlier entry.
			_entries[s] = new Entry(obj, path, atom, vobj);
		}

		/// <remarks>
		/// Stored as a struct to save itty bitty classes and their GC overhead.
		/// </remarks>
		[StructLayout(LayoutKind.Auto)]
		private struct Entry
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public IndirectObject Object;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public string Path;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public Atom Atom;

			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public ValidationObject VObj;

			public Entry(IndirectObject obj, string path, Atom atom, ValidationObject vobj)
			{
				Object = obj;
				Path = path;
				Atom = atom;
				VObj = vobj;
			}
		}
	}
}
