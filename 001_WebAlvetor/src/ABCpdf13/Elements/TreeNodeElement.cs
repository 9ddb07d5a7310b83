using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Operations;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Elements;
using WebAlvetor.ABCpdf13.Deprecated;
namespace WebAlvetor.ABCpdf13.Elements {
public class TreeNodeElement : Element {
#if DEBUGAPI
#else
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
#endif
    private Element.Factory mElementFactory;
    #region Construction

    /// <summary>
    /// Create a <see cref="TreeNodeElement"/>.
    /// </summary>
    public TreeNodeElement() {Indirect = true;}

    /// <summary>
    /// Create a <see cref="TreeNodeElement"/> from an <see cref="Atom"/> in a <see cref="IndirectObject"/>.
    /// </summary>
    /// <param name="atom">The <see cref="Atom"/> containing the _object.</param>
    /// <param name="host">The <see cref="IndirectObject"/> containing the _object.</param>
    public TreeNodeElement(Atom atom, IndirectObject host) : this() {
        if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
    }

    /// <summary>
    /// Create a <see cref="TreeNodeElement"/> from a <see cref="IndirectObject"/>.
    /// </summary>
    /// <param name="obj">The <see cref="IndirectObject"/> containing the _object.</param>
    public TreeNodeElement(IndirectObject obj) : this() {
        if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
    }

    /// <summary>
    /// Create a <see cref="TreeNodeElement"/> from an element.
    /// </summary>
    /// <param name="relation">An element in the _object containing this element.</param>
    /// <param name="options">Options describing how the _object will be created, including direct, indirect and inheritable.</param>
    public TreeNodeElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
        if (options == CreationOptions.Indirect) Indirect = true;
        if (options == CreationOptions.Direct) Indirect = false;
        Create(relation.Host);
    }
    #endregion

    internal Element.Factory ElementFactory {
        get {
            return mElementFactory;
        } set {
            mElementFactory = value;
        }
    }
    
    /// <summary>
    /// Initalize an element from an <see cref="Atom"/> in an <see cref="IndirectObject"/>.
    /// </summary>
    /// <param name="atom">The <see cref="Atom"/> containing the element.</param>
    /// <param name="host">The <see cref="IndirectObject"/> containing the element.</param>
    /// <returns>True if the element was created successfully; otherwise false.</returns>
    public override bool Assign(Atom atom, IndirectObject host) {
        DictAtom dict = host.Resolve(atom) as DictAtom;
        if (dict != null && dict.Count > 0) {
            if (dict.Contains(am.bkj(1512965796)) || dict.Contains(am.bkj(1512965828)) || dict.Contains(am.bkj(1513006904))) {
                if (!dict.Contains(am.bkj(1513006645))) Indirect = false;
            }
        }
        return base.Assign(atom, host) && this.Atom is DictAtom;
    }

    /// <summary>
    /// This is the root node; it has no parent.
    /// </summary>
    public bool IsRoot { get { 
        return DictAtom != null && DictAtom[am.bkj(1513006645)] == null;
    }}

    /// <summary>
    /// This is a middle node belonging to another node.  A node cannot be both intermediate and a leaf.
    /// </summary>
    public bool IsIntermediate { get { 
        return IsRoot == false && DictAtom != null && DictAtom[am.bkj(1512965796)] != null;
    }}

    /// <summary>
    /// This is a leaf node; it has no children.  A node cannot be both intermediate and a leaf.
    /// </summary>
    public bool IsLeaf { get { 
        return IsRoot == false && DictAtom != null && DictAtom[am.bkj(1512965796)] == null;
    }}
}
}
