/*
 * Records inherited attribute values by name, with ordinal sorting, keeping for each the atom plus
 * the object, path and ValidationObject it came from. Clone copies the table for a new parent, so
 * a child's later SetInherited calls leave the original scope's table unchanged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Internal.PdfA{
  internal sealed class TreeScope{
    [StructLayout(LayoutKind.Auto)]
    struct Inherited{
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public IndirectObject Object;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public string Path;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Atom Atom;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public ValidationObject VObject;
      public Inherited(IndirectObject obj,string path,Atom atom,ValidationObject vObj){
        Object=obj;
        Path=path;
        Atom=atom;
        VObject=vObj;
      }
    }

    /// <summary>
    /// Stays null until the first SetInherited call.
    /// </summary>
    SortedList<string,Inherited> _list;
    /// <summary>
    /// The atom this scope was created for, used when comparing contexts.
    /// </summary>
    public readonly Atom Parent;

    public TreeScope(Atom parent){
      Parent=parent;
    }

    public TreeScope Clone(Atom parent){
      var scope=new TreeScope(parent);
      if(_list!=null){
        scope._list=new SortedList<string,Inherited>(_list);
      }
      return scope;
    }

    /// <summary>
    /// An unknown attribute, or an empty scope, gives null for the atom and every out value, since
    /// TryGetValue leaves the default struct.
    /// </summary>
    public Atom GetInherited(string attribute,out IndirectObject obj,out string path,out ValidationObject vObj){
      if(_list==null){
        obj=null;
        path=null;
        vObj=null;
        return null;
      }
      Inherited data;
      _list.TryGetValue(attribute,out data);
      obj=data.Object;
      path=data.Path;
      vObj=data.VObject;
      return data.Atom;
    }

    public void SetInherited(string attribute,Atom atom,IndirectObject obj,string path,ValidationObject vObj){
      if(_list==null){
        _list=new SortedList<string,Inherited>(StringComparer.Ordinal);
      }
      // Setting an attribute that is already present replaces its entry.
      _list[attribute]=new Inherited(obj,path,atom,vObj);
    }
  }
}
