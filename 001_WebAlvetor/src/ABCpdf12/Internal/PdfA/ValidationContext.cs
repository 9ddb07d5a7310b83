using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal.PdfValidation;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Internal.PdfA{
  /// <summary>
  /// Carries the state used while validating one object against a definition. This covers a
  /// reference-counted DefScope shared between contexts, a tree scope, inherited page and Type 3
  /// font resources, and the direct parent entry. GetChild builds the context for a nested item,
  /// and Complete releases this context's hold on its scope. ValidationComparer decides whether two
  /// contexts are equivalent.
  /// </summary>
  internal sealed class ValidationContext{
    public readonly ObjectDef Def;
    DefScope _scope;
    bool _signaled;
    bool ParentHasTreeSignature;
    TreeScope _treeScope;
    int _pageId;
    IndirectObject _pageResourcesObject;
    string _pageResourcesPath;
    Atom _pageResources;
    IndirectObject _type3FontResourcesObject;
    string _type3FontResourcesPath;
    Atom _type3FontResources;
    DirectParent _parent;

    public ValidationContext(ObjectDef def,Atom obj){
      Def=def;
      _scope=CreateDefScope(def,obj,null);
    }
    ValidationContext(ObjectDef def,DefScope scope){
      Def=def;
      _scope=scope;
    }
    /// <summary>
    /// Copies the given context's state under a new definition and takes a new reference on the
    /// shared scope, which this copy later releases with Complete.
    /// </summary>
    public ValidationContext(ValidationContext context,ObjectDef def){
      Def=def;
      _scope=context._scope;
      if(_scope!=null){
        _scope.AddRef();
      }
      _signaled=context._signaled;
      ParentHasTreeSignature=context.ParentHasTreeSignature;
      _treeScope=context._treeScope;
      _pageResourcesObject=context._pageResourcesObject;
      _pageResourcesPath=context._pageResourcesPath;
      _pageResources=context._pageResources;
      _type3FontResourcesObject=context._type3FontResourcesObject;
      _type3FontResourcesPath=context._type3FontResourcesPath;
      _type3FontResources=context._type3FontResources;
      _parent=context._parent;
    }
    /// <summary>
    /// Copies every field and shares the same DefScope without taking a new reference on it.
    /// </summary>
    ValidationContext(ValidationContext context){
      Def=context.Def;
      _scope=context._scope;
      _signaled=context._signaled;
      ParentHasTreeSignature=context.ParentHasTreeSignature;
      _treeScope=context._treeScope;
      _pageResourcesObject=context._pageResourcesObject;
      _pageResourcesPath=context._pageResourcesPath;
      _pageResources=context._pageResources;
      _type3FontResourcesObject=context._type3FontResourcesObject;
      _type3FontResourcesPath=context._type3FontResourcesPath;
      _type3FontResources=context._type3FontResources;
      _parent=context._parent;
    }

    /// <summary>
    /// Only dictionary-like definitions get a scope, and every other definition gets null.
    /// </summary>
    static DefScope CreateDefScope(ObjectDef def,Atom obj,Atom parent){
      return def is DictDef ||
        def is AbstractDictDef ||
        def is AbstractVariantDef
      ? new DefScope(obj,parent):null;
    }

    public bool ParentHasTreeScope{
      get{return ParentHasTreeSignature;}
    }

    public int PageId{
      get{return _pageId;}
      set{_pageId=value;}
    }
    public IndirectObject PageResourcesObject{get{return _pageResourcesObject;}}
    public string PageResourcesPath{get{return _pageResourcesPath;}}
    public Atom PageResources{get{return _pageResources;}}
    public IndirectObject Type3FontResourcesObject{get{return _type3FontResourcesObject;}}
    public string Type3FontResourcesPath{get{return _type3FontResourcesPath;}}
    public Atom Type3FontResources{get{return _type3FontResources;}}
    public Atom DirectParent{get{return _parent.Atom;}}
    public string DirectEntry{get{return _parent.Entry;}}
    public int DirectIndex{get{return _parent.Index;}}

    public void SetPageResources(IndirectObject obj,string path,Atom atom){
      _pageResourcesObject=obj;
      _pageResourcesPath=path;
      _pageResources=atom;
    }

    public void SetType3FontResources(IndirectObject obj,string path,Atom atom){
      _type3FontResourcesObject=obj;
      _type3FontResourcesPath=path;
      _type3FontResources=atom;
    }

    public void SetDirectParent(ref DirectParent parent){
      _parent=parent;
    }

    public void SetDirectParent(ValidationContext context){
      _parent=context._parent;
    }

    public void Complete(){
      if(_scope!=null) _scope.SubtractRef();
    }

    public DefScope DefScope{get{return _scope;}}
    public TreeScope TreeScope{get{return _treeScope;}}

    /// <summary>
    /// An index of -1 asks about the tree-root flag. Any other index is looked up in the scope's
    /// signals.
    /// </summary>
    public bool Signaled(int signalIndex){
      if(signalIndex==-1) return _signaled;
      return _scope.GetSignal(signalIndex)!=null;
    }

    public Signal GetSignal(int signalIndex){
      if(signalIndex==-1) return null;
      return _scope.GetSignal(signalIndex);
    }

    /// <summary>
    /// Lazily creates a scope with no atom and no parent when this context has none.
    /// </summary>
    public DefScope EnsureDefScope(){
      if(_scope==null){
        _scope=new DefScope(null,null);
      }
      return _scope;
    }

    /// <summary>
    /// Copies this context, then gives the copy its own TreeScope table whose Parent is the scope's
    /// atom. Inherited values set through the copy don't reach this context's tree scope.
    /// </summary>
    public ValidationContext CloneTreeScope(){
      return new ValidationContext(this){
        _treeScope=_treeScope.Clone(
          _scope==null?null:_scope.Atom
        ),
      };
    }

    /// <summary>
    /// A non-shared child reuses this scope and adds a reference to it. A shared child gets a fresh
    /// scope for obj, whose parent is this scope's atom only when the definition references its
    /// parent. Resources pass down, but PageId, the direct parent and the signaled flag aren't
    /// copied.
    /// </summary>
    public ValidationContext GetChild(ObjectDef def,ItemFlags flags,Atom obj,bool shared){
      var child=new ValidationContext(def,!shared?_scope:CreateDefScope(def,obj,!def.ReferencesParent || _scope==null?null:_scope.Atom));
      child._pageResourcesObject=_pageResourcesObject;
      child._pageResourcesPath=_pageResourcesPath;
      child._pageResources=_pageResources;
      child._type3FontResourcesObject=_type3FontResourcesObject;
      child._type3FontResourcesPath=_type3FontResourcesPath;
      child._type3FontResources=_type3FontResources;
      if(!shared && _scope!=null){
        _scope.AddRef();
      }
      // A tree root starts a new, empty tree scope and is marked signaled.
      if(0!=(flags & ItemFlags.IsTreeRoot)){
        child._signaled=true;
        child._treeScope=new TreeScope(null);
      }else if(!shared || 0!=(flags & (ItemFlags.IsTreeChild | ItemFlags.IsTreeSibling | ItemFlags.IsTreeLeafCount))){
        child._treeScope=_treeScope;
      }else{
        // A shared non-tree child gets no tree scope, but records that its parent had one.
        if(_treeScope!=null){
          child.ParentHasTreeSignature=true;
        }
      }
      return child;
    }

    #region Class ValidationComparer

    public sealed class ValidationComparer{
      ValidationContext Data1;

      public ValidationComparer(ValidationContext context){
        Data1=context;
      }

      public bool EqualTo(ValidationContext data2){
        return Equal(Data1,data2);
      }

      static Atom GetParentAtom(DefScope scope){
        return scope==null?null:scope.Parent;
      }

      /// <summary>
      /// Two contexts match when they have the same definition object, the same scope parent, the
      /// same signaled flag, and tree scopes that are both absent or share the same parent.
      /// Resources and PageId aren't compared. Two nulls match.
      /// </summary>
      public static bool Equal(ValidationContext data1,ValidationContext data2){
        if(data1!=null){
          return 
            data2!=null && 
            ReferenceEquals(data1.Def,data2.Def) &&
            Atom.NativeSame(GetParentAtom(data1._scope),GetParentAtom(data2._scope)) &&
            data1._signaled==data2._signaled &&
            (
              data1._treeScope==null?
                data2._treeScope==null:
                data2._treeScope!=null && Atom.NativeSame(data1._treeScope.Parent,data2._treeScope.Parent)
            );
        }
        return data2==null;
      }
    }

    #endregion
  }
}
