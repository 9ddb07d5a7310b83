using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using am = WebAlvetor.ABCpdf13.Atoms.Atom.my;

namespace WebAlvetor.ABCpdf13.Elements
{
  /// <summary>
  /// Represents array dictionary element items.
  /// </summary>
  /// <typeparam name="T"></typeparam>
  public class ArrayElementDebugView<T>
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ICollection<T> mCollection;

    /// <summary>
    /// Initializes a new instance of ArrayElementDebugView<T>.
    /// </summary>
    /// <param name="collection">ICollection<T></param>
    public ArrayElementDebugView(ICollection<T> collection)
    {
      // Rejects null at construction so that Items can use the collection without checking.
      if(collection==null)
        throw new ArgumentNullException(am.bkj(1513033932));
      mCollection = collection;
    }

    /// <summary>
    /// Items.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
    public T[] Items
    {
      get
      {
        // Takes a snapshot sized to Count at the time of the call; the debugger shows the copy,
        // not a live view.
        T[] items = new T[mCollection.Count];
        mCollection.CopyTo(items, 0);
        return items;
      }
    }
  }
}
