using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// Validation object.
	/// </summary>

	public abstract class ValidationBase : Validation
	{
		/// <summary>
		/// Create a new <see cref="ValidationBase" />.
		/// </summary>

		public ValidationBase()
		{
		}

		/// <summary>
		/// All known etc.
		/// </summary>

		public static HashSet<string> AllTypes
		{
			get { return new HashSet<string>(Constants.sClassNames); }
		}

		/// <summary>
		/// Coverage.
		/// </summary>

		public HashSet<string> Coverage
		{
			get { return mSeenElements; }
			set { mSeenElements = value; }
		}

		/// <summary>
		/// Stack.
		/// </summary>

		public Stack<ValidationStackNode> Stack
		{
			get { return mElementStack; }
			set { mElementStack = value; }
		}

		/// <summary>
		/// Atom references processed.
		/// </summary>

		public HashSet<int> Done
		{
			// This returns a copy of the seen reference IDs, so changing it does not affect the
			// walker.
			get { return new HashSet<int>(mSeenRefs.Keys); }
		}

		private sealed class refEntry
		{
			public Element element;
			public int count;
			public refEntry(Element e)
			{
				element = e;
				count = 0;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Dictionary<IntPtr, refEntry> mSeenElementRefs = new Dictionary<IntPtr, refEntry>(new IntPtrComparer());
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Dictionary<int, int> mSeenRefs = new Dictionary<int, int>();
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private HashSet<string> mSeenElements;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Stack<ValidationStackNode> mElementStack;

		#region Validation

		/// <summary>
		/// Start validating an <see cref="Elements.Element" />.
		/// </summary>

		/// <param name="element">The <see cref="Elements.Element" />.</param>

		/// <returns>True if validation style is to continue.</returns>

		public override bool Start(Element element)
		{
			if (Coverage != null)
				Coverage.Add(element.GetType().Name);
			if (Stack != null)
				Stack.Push(new ValidationStackNode(element));

			// Skip unwrapped indirects that have already been visited.

			if (element.Owner != null)
			{
				var atom = element.Atom;
				if (atom is DictAtom || atom is ArrayAtom)
				{
					// The key is the unwrapped atom, so wrappers that share the same underlying
					// dictionary or array map to the same entry.
					var key = Element.GetUnwrappedAtom(atom);
					refEntry entry = null;
					mSeenElementRefs.TryGetValue(key, out entry);
					// A second, different wrapper over an atom that is still being walked means a
					// loop; the same wrapper entering again only raises the count.
					var circularity = entry != null && !object.ReferenceEquals(entry.element, element);
					if (entry == null)
						entry = new refEntry(element);
					// The count is raised before the early return, so Finish can still lower it
					// when it runs from the caller's finally block.
					entry.count++;
					mSeenElementRefs[key] = entry;
					if (circularity)
					{
						ReportRecursiveStructure();
						return false;
					}
				}
			}

			// Skip indirects that have already been visited.

			var count = 0;
			var refAtom = element.Ref;
			if (refAtom != null)
				mSeenRefs.TryGetValue(refAtom.ID, out count);

			// A referenced object counted in mSeenRefs is skipped only when it has no owner; owned
			// elements always continue.
			return count <= 0 || element.Owner != null;
		}

		/// <summary>
		/// Finish validating an <see cref="Elements.Element" />.
		/// </summary>

		/// <param name="element">The <see cref="Elements.Element" />.</param>

		public override void Finish(Element element)
		{
			if (element.Owner != null)
			{
				var atom = element.Atom;
				if (atom is DictAtom || atom is ArrayAtom)
				{
					var key = Element.GetUnwrappedAtom(atom);
					refEntry entry = null;
					mSeenElementRefs.TryGetValue(key, out entry);
					// The entry is set to null rather than removed, so TryGetValue in Start later
					// finds null and treats the atom as unvisited.
					if (entry.count-- == 1)
						mSeenElementRefs[key] = null;
				}
			}
			if (Stack != null)
			{
				// Every Start(Element) pushes a node, so Finish must run exactly once for each
				// Start to keep the stack aligned.
				var node = Stack.Pop();
				Element popped = node.Element;
			}
		}

		/// <summary>
		/// Start validating an entry.
		/// </summary>

		/// <param name="entry">The name of the entry.</param>

		public override void Start(string entry)
		{
			if (Stack != null)
				Stack.Peek().Entry = entry;
		}

		/// <summary>
		/// Start validating an entry.
		/// </summary>

		/// <param name="index">The index of the entry.</param>

		public override void Start(int index)
		{
			if (Stack != null)
				Stack.Peek().Index = index;
		}

		/// <summary>
		/// Record a reference.
		/// </summary>

		public override void Seen(RefAtom refAtom)
		{
			if (refAtom != null)
			{
				var id = refAtom.ID;
				var count = 0;
				// Each call adds one to the count for that ID, so the first sighting stores 1.
				mSeenRefs.TryGetValue(refAtom.ID, out count);
				mSeenRefs[id] = count + 1;
			}
		}

		/// <summary>
		/// Report incorrect item type.
		/// </summary>

		/// <param name="expectedType">Expected.</param>
		/// <param name="actualType">Actual.</param>
		/// <param name="atom">The <see cref="Atoms.Atom" />.</param>

		public override void ReportIncorrectItemType(string expectedType, string actualType, Atoms.Atom atom)
		{
			// A reference with the wrong type is still marked as seen, so its object is not walked
			// again later.
			if (atom is RefAtom)
				Seen((RefAtom)atom);
		}

		/// <summary>
		/// Get stack trace.
		/// </summary>

		/// <returns>The stack trace.</returns>

		public string GetStackTrace()
		{
			var trace = string.Empty;
			ValidationStackNode node;
			ValidationStackNode[] array;
			var prev = default(Element);
			array = Stack.ToArray();
			// ToArray lists the top of the stack first, so walking back from the end prints the
			// outermost element first; repeated nodes for the same element are merged.
			for (int i = Stack.Count - 1; i >= 0; i--)
			{
				node = array[i];
				if (!object.ReferenceEquals(node.Element, prev))
				{
					if (prev != null)
						trace += am.bkj(1512971238);
					trace += node.Element.GetType().Name;
					if (node.Element.Ref != null)
						trace += am.bkj(1513016547) + node.Element.Ref.ID.ToString() + am.bkj(1512984179);
					if (node.Entry.Length > 0)
						trace += am.bkj(1513016571) + node.Entry + am.bkj(1513016560);
				}
				prev = node.Element;
			}
			return trace;
		}

		#endregion
	}
}
