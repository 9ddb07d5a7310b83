namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Defines the interface for a validation process on a SDK object graph
	/// </summary>
	public abstract class Validation
	{
		/// <summary>
		/// Starts validation of an element
		/// </summary>
		public abstract bool Start(Element element);
		/// <summary>
		/// Starts validation of an entry in the current element
		/// </summary>
		public abstract void Start(string entry);
		/// <summary>
		/// Starts validation of an indexed item in the current element
		/// </summary>
		public abstract void Start(int index);
		/// <summary>
		/// Finishes validation of an element
		/// </summary>
		public abstract void Finish(Element element);
		/// <summary>
		/// Called when a new object is found
		/// </summary>
		public abstract void Seen(WebAlvetor.ABCpdf14.Atoms.RefAtom refAtom);
		/// <summary>
		/// Reports an incorrect atom version
		/// </summary>
		public abstract void ReportEntryVersion(string entry, PDFVersion version);
		/// <summary>
		/// Reports an unknown name
		/// </summary>
		public abstract void ReportUnknownEntryName(string entry);
		/// <summary>
		/// Reports an incorrect value
		/// </summary>
		public abstract void ReportIncorrectEntryValue(string value);
		/// <summary>
		/// Reports a missing required entry
		/// </summary>
		public abstract void ReportMissingRequiredEntry();
		/// <summary>
		/// Reports a missing object
		/// </summary>
		public abstract void ReportNotIndirectObject();
		/// <summary>
		/// Reports an incorrect item type in an array
		/// </summary>
		public abstract void ReportIncorrectItemType(string expectedType, string actualType, WebAlvetor.ABCpdf14.Atoms.Atom atom);
		/// <summary>
		/// Reports the wrong number of array items
		/// </summary>
		public abstract void ReportIncorrectNumberOfEntries(int expected, int found);
		/// <summary>
		/// Reports an exception during validation of an element
		/// </summary>
		public abstract void ReportException(Element element, System.Exception ex);
		/// <summary>
		/// Reports a recursive structure in an element
		/// </summary>
		public abstract void ReportRecursiveStructure();
	}
	
	/// <summary>
	/// A base class that implements the Validation abstract class
	/// </summary>
	public abstract class ValidationBase : Validation
	{
		/// <summary>
		/// Coverage is off while null; when it is set, Start adds each visited type name to it.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private System.Collections.Generic.HashSet<string> mCoverage;
	
		/// <summary>
		/// A null stack disables path tracking; GetStackTrace requires the stack to be set.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private System.Collections.Generic.Stack<ValidationStackNode> mStack;
	
		/// <summary>
		/// Maps an object ID to how many times Seen recorded it; Done exposes only the keys.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private System.Collections.Generic.Dictionary<int, int> mRefCounts = new System.Collections.Generic.Dictionary<int, int>();
	
		/// <summary>
		/// Keyed by the unwrapped atom pointer, so two wrappers over one atom are matched as the
		/// same active node.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private System.Collections.Generic.Dictionary<nint, RecursionNode> mActiveAtoms = new System.Collections.Generic.Dictionary<nint, RecursionNode>(new WebAlvetor.ABCpdf14.Internal.IntPtrComparer());
	
		/// <inheritdoc />
		public ValidationBase()
		{
		}
	
	
		/// <summary>
		/// A list of all SDK object classes
		/// </summary>
		public static System.Collections.Generic.HashSet<string> AllTypes
		{
			get
			{
				// A fresh copy is returned, so callers may change it without affecting the shared
				// names.
				return new System.Collections.Generic.HashSet<string>(Constants.sClassNames);
			}
		}
	
		/// <summary>
		/// A coverage accessor
		/// </summary>
		public System.Collections.Generic.HashSet<string> Coverage
		{
			get
			{
				return mCoverage;
			}
			set
			{
				mCoverage = value;
			}
		}
	
		/// <summary>
		/// A stack accessor
		/// </summary>
		public System.Collections.Generic.Stack<ValidationStackNode> Stack
		{
			get
			{
				return mStack;
			}
			set
			{
				mStack = value;
			}
		}
	
		/// <summary>
		/// A done accessor
		/// </summary>
		public System.Collections.Generic.HashSet<int> Done
		{
			get
			{
				// A snapshot of the IDs seen so far; later Seen calls do not change a set already
				// returned.
				return new System.Collections.Generic.HashSet<int>(mRefCounts.Keys);
			}
		}
	
		/// <inheritdoc />
		public override bool Start(Element element)
		{
			// add type name to coverage list
			if (Coverage != null)
				Coverage.Add(element.GetType().Name);
	
			// track current structure
			if (Stack != null)
				Stack.Push(new ValidationStackNode(element));
	
			// Loop detection applies only to owned dictionaries and arrays, because only these can
			// contain themselves.
			if (element.Owner != null)
			{
				var atom = element.Atom;
				if (atom is WebAlvetor.ABCpdf14.Atoms.DictAtom || atom is WebAlvetor.ABCpdf14.Atoms.ArrayAtom)
				{
					// check for recursion
					var ptr = Element.GetUnwrappedAtom(atom);
					RecursionNode node = null;
					mActiveAtoms.TryGetValue(ptr, out node);
					// The same atom reached through a different element while still active on this
					// path counts as a loop; re-entry by the same element does not.
					bool recursiveReference = node != null && node.Element != element;
					if (node == null)
						node = new RecursionNode(element);
					// The count is raised even when a loop is reported, because the caller's
					// finally block still calls Finish and decrements it.
					node.RefCount++;
					mActiveAtoms[ptr] = node;
					if (recursiveReference)
					{
						ReportRecursiveStructure();
						return false;
					}
				}
			}
	
			// bail out only for an element without owner whose ref has already been seen
			int refCount = 0;
			var refAtom = element.Ref;
			if (refAtom != null)
				mRefCounts.TryGetValue(refAtom.ID, out refCount);
			// An owned element always proceeds; an unowned one is skipped once its ID has a
			// positive seen count. Example: after Seen(5), an unowned element with ID 5 returns
			// false.
			return refCount <= 0 || element.Owner != null;
		}
	
		/// <inheritdoc />
		public override void Finish(Element element)
		{
			if (element.Owner != null)
			{
				var atom = element.Atom;
				if (atom is WebAlvetor.ABCpdf14.Atoms.DictAtom || atom is WebAlvetor.ABCpdf14.Atoms.ArrayAtom)
				{
					var ptr = Element.GetUnwrappedAtom(atom);
					RecursionNode node = null;
					mActiveAtoms.TryGetValue(ptr, out node);
					// A post-decrement yields the prior count, so a prior value of 1 means this
					// was the last active visit to the atom.
					var refCount = node.RefCount--;
					if (refCount == 1)
						mActiveAtoms[ptr] = null;
				}
			}
	
			// update tracked structure
			if (Stack != null)
			{
				// Pops the node pushed by the matching Start, which holds only when Start and
				// Finish stay paired.
				var popped = Stack.Pop().Element;
			}
		}
	
		///<inheritdoc />
		public override void Start(string entry)
		{
			// Records which entry of the top element is being checked, for use in GetStackTrace.
			if (Stack != null)
				Stack.Peek().Entry = entry;
		}
	
		///<inheritdoc />
		public override void Start(int index)
		{
			// The index defaults to -1 until an indexed item is started.
			if (Stack != null)
				Stack.Peek().Index = index;
		}
	
		/// <inheritdoc />
		public override void Seen(WebAlvetor.ABCpdf14.Atoms.RefAtom refAtom)
		{
			if (refAtom != null)
			{
				var refID = refAtom.ID;
				int refCount = 0;
				// First sighting stores 1; each repeat adds one, e.g. three calls give 3.
				mRefCounts.TryGetValue(refAtom.ID, out refCount);
				mRefCounts[refID] = refCount + 1;
			}
		}
	
		/// <inheritdoc />
		public override void ReportIncorrectItemType(string expectedType, string actualType, WebAlvetor.ABCpdf14.Atoms.Atom atom)
		{
			// A reference found where another type was expected is still counted as seen.
			if (atom is WebAlvetor.ABCpdf14.Atoms.RefAtom)
				Seen((WebAlvetor.ABCpdf14.Atoms.RefAtom)atom);
		}
	
		/// <summary>
		/// Returns a debug stack trace
		/// </summary>
		public string GetStackTrace()
		{
			ValidationStackNode node;
			string trace = string.Empty;
			var stackArray = Stack.ToArray();
			Element parent = null;
			// ToArray lists the top of the stack first, so walking from the end prints the path
			// from root to current.
			for (int i = Stack.Count - 1; i >= 0; --i)
			{
				node = stackArray[i];
				var el = node.Element;
				// Consecutive nodes for the same element are merged so each element appears once
				// in the trace.
				if (el != parent)
				{
					if (parent != null)
						trace += am.bkj(1512971238);
					trace += el.GetType().Name;
					if (el.Ref != null)
						trace += am.bkj(1513016547) + el.Ref.ID.ToString() + am.bkj(1512984179);
					// Entry starts empty, so the entry part is added only after Start(string) has
					// set it.
					if (node.Entry.Length > 0)
						trace += am.bkj(1513016571) + node.Entry + am.bkj(1513016560);
				}
				parent = el;
			}
			return trace;
		}
	
	
		/// <summary>
		/// Tracks, per active atom, the first element that reached it and how many nested visits
		/// are open.
		/// </summary>
		private sealed class RecursionNode
		{
			public Element Element;
			public int RefCount;
	
			public RecursionNode(Element element)
			{
				Element = element;
				RefCount = 0;
			}
		}
	}
	
	/// <summary>
	/// Defines a stack node for a validation process on a SDK object graph
	/// </summary>
	public class ValidationStackNode
	{
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private Element mElement;
	
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string mEntry;
	
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int mIndex;
	
		/// <summary>
		/// A constructor accessor
		/// </summary>
		public ValidationStackNode(Element element)
		{
			this.Element = element;
			// Empty entry and index -1 mean no entry or item of this element has been started yet.
			mEntry = string.Empty;
			mIndex = -1;
		}
	
		/// <summary>
		/// An element accessor
		/// </summary>
		public Element Element
		{
			get
			{
				return mElement;
			}
			private set
			{
				mElement = value;
			}
		}
	
		/// <summary>
		/// An entry accessor
		/// </summary>
		public string Entry
		{
			get
			{
				return mEntry;
			}
			set
			{
				mEntry = value;
			}
		}
	
		/// <summary>
		/// An index accessor
		/// </summary>
		public int Index
		{
			get
			{
				return mIndex;
			}
			set
			{
				mIndex = value;
			}
		}
	}
}
