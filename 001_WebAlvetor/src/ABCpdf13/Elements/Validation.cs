/*
 * Validation is the set of callbacks an Element's Validate method drives: Start(element) opens the
 * check, Start(entry) and Start(index) mark the current position, Report methods record problems,
 * and Finish(element) closes it from a finally block. ValidationBase keeps the shared bookkeeping.
 * It has an optional coverage set of type names, an optional stack of nodes for path traces, seen
 * counts per object ID, and a table of dictionary and array atoms under check, used to detect
 * cycles. Every Start(element) must be paired with Finish(element), because Finish pops the stack
 * and decrements the active count.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	public abstract class Validation
	{
		public abstract bool Start(Element element);

		public abstract void Start(string entry);

		public abstract void Start(int index);

		public abstract void Finish(Element element);

		public abstract void Seen(RefAtom refAtom);

		public abstract void ReportEntryVersion(string entry, PDFVersion version);

		public abstract void ReportUnknownEntryName(string entry);

		public abstract void ReportIncorrectEntryValue(string value);

		public abstract void ReportMissingRequiredEntry();

		public abstract void ReportNotIndirectObject();

		public abstract void ReportIncorrectItemType(string expectedType, string actualType, Atom atom);

		public abstract void ReportIncorrectNumberOfEntries(int expected, int found);

		public abstract void ReportException(Element element, Exception ex);

		public abstract void ReportRecursiveStructure();

		public Validation()
		{
		}
	}

	public abstract class ValidationBase : Validation
	{
		public ValidationBase()
		{
		}

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private HashSet<string> mCoverage;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Stack<ValidationStackNode> mStack;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Dictionary<int, int> mSeenCounts = new Dictionary<int, int>();

		/// <summary>
		/// Keyed by the unwrapped atom handle. Each value records the Element whose Start created
		/// it and how many Starts on that atom have not yet finished.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Dictionary<nint, ActiveAtom> mActiveAtoms = new Dictionary<nint, ActiveAtom>(new WebAlvetor.ABCpdf14.Internal.IntPtrComparer());

		/// <summary>
		/// Each call builds a new set from Constants.sClassNames, so changing the result does not
		/// affect later calls.
		/// </summary>
		public static HashSet<string> AllTypes
		{
			get
			{
				return (new HashSet<string>(Constants.sClassNames));
			}
		}

		public HashSet<string> Coverage
		{
			get
			{
				return (mCoverage);
			}
			set
			{
				mCoverage = value;
			}
		}

		public Stack<ValidationStackNode> Stack
		{
			get
			{
				return (mStack);
			}
			set
			{
				mStack = value;
			}
		}

		/// <summary>
		/// Returns a new set of the IDs passed to Seen; the counts themselves are dropped.
		/// </summary>
		public HashSet<int> Done
		{
			get
			{
				return (new HashSet<int>(mSeenCounts.Keys));
			}
		}

		public override bool Start(Element element)
		{
			if ((Coverage != null))
			{
				Coverage.Add(element.GetType().Name);
			}

			if ((Stack != null))
			{
				Stack.Push(new ValidationStackNode(element));
			}

			if ((element.Owner != null))
			{
				Atom atom = element.Atom;
				if ((atom is DictAtom)
					|| (atom is ArrayAtom))
				{
					nint key = Element.GetUnwrappedAtom(atom);
					ActiveAtom replaced = null;
					mActiveAtoms.TryGetValue(key, out replaced);
					// The same Element object coming back to its own atom is not recursion; a
					// different Element wrapping an atom still active is. Count is raised even
					// when recursion is reported, because Validate's finally still calls Finish
					// and decrements it.
					bool isRecursive = ((replaced != null)
								&& (!((object)(replaced.FirstElement) == (object)(element))));
					if ((replaced == null))
					{
						replaced = new ActiveAtom(element);
					}

					replaced.Count++;
					mActiveAtoms[key] = replaced;
					if ((isRecursive))
					{
						ReportRecursiveStructure();
						return (false);
					}
				}
			}

			int seen = 0;
			RefAtom r = element.Ref;
			if ((r != null))
			{
				mSeenCounts.TryGetValue(r.ID, out seen);
			}

			// Skips an Element whose Ref ID was already passed to Seen, unless it has an Owner.
			// Example: after Seen on ID 12, seen is 1, so an Owner-less Element with Ref ID 12
			// gets false.
			return (((seen <= 0)
						|| (element.Owner != null)));
		}

		public override void Finish(Element element)
		{
			if ((element.Owner != null))
			{
				Atom atom = element.Atom;
				if ((atom is DictAtom)
					|| (atom is ArrayAtom))
				{
					nint key = Element.GetUnwrappedAtom(atom);
					ActiveAtom replaced = null;
					mActiveAtoms.TryGetValue(key, out replaced);
					// Post-decrement compares the old count with 1. When it reaches 0 the entry is
					// set to null rather than removed, so the next Start on that atom creates a
					// fresh ActiveAtom.
					if ((replaced.Count-- == 1))
					{
						mActiveAtoms[key] = null;
					}
				}
			}

			if ((Stack != null))
			{
				// The popped node is discarded; this Pop balances the Push in Start.
				Element removed = Stack.Pop().Element;
			}
		}

		public override void Start(string entry)
		{
			if ((Stack != null))
			{
				// Stack must be non-empty, so this is only valid between Start(element) and
				// Finish.
				Stack.Peek().Entry = entry;
			}
		}

		public override void Start(int index)
		{
			if ((Stack != null))
			{
				Stack.Peek().Index = index;
			}
		}

		public override void Seen(RefAtom refAtom)
		{
			if ((refAtom != null))
			{
				int id = refAtom.ID;
				int seen = 0;
				mSeenCounts.TryGetValue(refAtom.ID, out seen);
				mSeenCounts[id] = (seen + 1);
			}
		}

		public override void ReportIncorrectItemType(string expectedType, string actualType, Atom atom)
		{
			if ((atom is RefAtom))
			{
				// A reference of the wrong type is counted as seen, so a later Owner-less Element
				// with that ID is skipped by Start.
				Seen(((RefAtom)(atom)));
			}
		}

		public string GetStackTrace()
		{
			string s = string.Empty;
			ValidationStackNode node;
			int i;
			Element lastE;
			ValidationStackNode[] stackArray = Stack.ToArray();
			lastE = null;
			// ToArray puts the top of the stack at index 0, so counting down prints the outermost
			// element first. Consecutive nodes for the same Element print once, as the type name,
			// then "[ID 0 R]" and "(entry)" when present.
			for (i = (Stack.Count - 1); (i >= 0); i--)
			{
				node = stackArray[i];
				if (((object)node.Element != (object)lastE))
				{
					if ((lastE != null))
					{
						s += "\r\n\tReferenced by ";
					}

					s += node.Element.GetType().Name;
					if ((node.Element.Ref != null))
					{
						s = s + " [" + node.Element.Ref.ID.ToString() + " 0 R]";
					}

					if ((node.Entry.Length > 0))
					{
						s = s + " (" + node.Entry + ")";
					}
				}

				lastE = node.Element;
			}

			return (s);
		}

		/// <summary>
		/// Tracks one active dictionary or array atom: the first Element that started it and the
		/// number of unfinished Starts.
		/// </summary>
		private sealed class ActiveAtom
		{
			public Element FirstElement;

			public int Count;

			public ActiveAtom(Element element)
			{
				FirstElement = element;
				Count = 0;
			}
		}
	}

	public class ValidationStackNode
	{
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Element mElement;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string mEntry;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int mIndex;

		public ValidationStackNode(Element element)
		{
			SetElement(element);
			// Entry starts empty and Index at -1 until Start(string) or Start(int) sets them;
			// GetStackTrace omits an empty Entry.
			Entry = string.Empty;
			Index = -1;
		}

		public Element Element
		{
			get
			{
				return (mElement);
			}
		}

		private void SetElement(Element element)
		{
			mElement = element;
		}

		public string Entry
		{
			get
			{
				return (mEntry);
			}
			set
			{
				mEntry = value;
			}
		}

		public int Index
		{
			get
			{
				return (mIndex);
			}
			set
			{
				mIndex = value;
			}
		}
	}
}
