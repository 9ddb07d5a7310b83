/*
 * Holds a set of atoms made of its own list plus links to other lists whose contents count as its
 * own. Add and Remove change only the own list, and AddResources adds links. Count, Contains,
 * CopyTo and enumeration walk the own list and then each linked list in turn, going down through
 * their links as well. A shared visited-lists and visited-parents state keeps each list and each
 * parent to one visit. Atoms are matched by reference, except null, which uses the list's own
 * equality.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Internal.PdfA{
  internal sealed partial class ResourcesList:ICollection<Atom>{

    #region Fields

    /// <summary>
    /// Own atoms, in insertion order. Stays null until the first Add, and Clear sets it back to
    /// null.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    List<Atom> _atoms;
    /// <summary>
    /// Linked lists whose atoms reads include. Stays null until the first AddResources.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    List<ResourcesList> _parents;

    #endregion

    #region Construction

    public ResourcesList(){
    }

    #endregion

    #region Special

    /// <summary>
    /// Yields the own list unless it was already yielded, then recurses into each parent not yet
    /// visited. Both visited sets are shared across the whole walk, so a list reachable by two
    /// routes is yielded once.
    /// </summary>
    IEnumerator<List<Atom>> GetAllLists(List<List<Atom>> lists,List<ResourcesList> parents){
      if(_atoms!=null && !lists.Contains(_atoms)){
        lists.Add(_atoms);
        yield return _atoms;
      }
      if(_parents!=null){
        int n=_parents.Count;
        for(int i=0;i<n;i++){
          var parent=_parents[i];
          // Marking the parent before descending stops a cycle of links from recursing without
          // end.
          if(parents.Contains(parent)) continue;
          parents.Add(parent);
          var iter=new XIter(parent,lists,parents).GetEnumerator();
          while(iter.MoveNext()){
            var list=iter.Current;
            yield return list;
          }
        }
      }
    }

    XIter GetAllLists(){
      return new XIter(this,new List<List<Atom>>(),null);
    }

    /// <summary>
    /// Matches by reference, so two distinct atoms that are equal by value are still both kept.
    /// </summary>
    static Predicate<Atom> GetEqualityPredicate(Atom atom){
      return delegate(Atom atom2){return ReferenceEquals(atom,atom2);};
    }

    #endregion

    #region ICollection<Atom> Members

    bool ICollection<Atom>.IsReadOnly{
      get{return false;}
    }

    /// <summary>
    /// Adds up the sizes of every distinct list reached. An atom held by two lists therefore counts
    /// once for each list.
    /// </summary>
    public int Count{
      get{
        int count=0;
        var iter=GetAllLists().GetEnumerator();
        while(iter.MoveNext()){
          var list=iter.Current;
          count+=list.Count;
        }
        return count;
      }
    }

    public void Clear(){
      _atoms=null;
      _parents=null;
    }

    public bool Contains(Atom atom){
      // A null atom can't use the reference predicate, so it falls back to List.Contains.
      var predicate=atom==null?(Predicate<Atom>)null:GetEqualityPredicate(atom);
      var iter=GetAllLists().GetEnumerator();
      while(iter.MoveNext()){
        var list=iter.Current;
        if(predicate==null?
          list.Contains(atom):
          list.Exists(predicate)
        ){
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Adds only to the own list and skips an atom already there by reference. A null atom is
    /// stored at most once.
    /// </summary>
    public void Add(Atom atom){
      if(_atoms==null){
        _atoms=new List<Atom>();
        _atoms.Add(atom);
      }else if(atom==null?
        !_atoms.Contains(atom):
        !_atoms.Exists(GetEqualityPredicate(atom))
      ){
        _atoms.Add(atom);
      }
    }

    /// <summary>
    /// Removes only the first reference match from the own list. An atom reached through a linked
    /// list is left in place and false is returned.
    /// </summary>
    public bool Remove(Atom atom){
      if(_atoms!=null){
        if(atom==null) return _atoms.Remove(atom);
        int index=_atoms.FindIndex(GetEqualityPredicate(atom));
        if(index>=0){
          _atoms.RemoveAt(index);
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// The first list is copied whole at destIndex. Each later list appends only atoms not already
    /// in the filled range. For example, own [a,b] and a parent [b,c] give a,b,c with k=3.
    /// </summary>
    public void CopyTo(Atom[] atoms,int destIndex){
      if(atoms==null) throw new System.ArgumentNullException("atoms");
      // Checks room only for the own list. Room for appended atoms is checked one by one further
      // down.
      if(destIndex<0 || _atoms!=null && atoms.Length-destIndex<_atoms.Count) throw new System.ArgumentOutOfRangeException("destIndex",destIndex,"");
      int k=0;
      var iter=GetAllLists().GetEnumerator();
      while(iter.MoveNext()){
        var list=iter.Current;
        // If the first list yielded is empty, k stays 0, so the next list is also block-copied at
        // destIndex.
        if(k<=0){
          list.CopyTo(atoms,destIndex);
          k=list.Count;
        }else{
          for(int i=0;i<list.Count;i++){
            var atom=list[i];
            Predicate<Atom> predicate=delegate(Atom atom2){return ReferenceEquals(atom,atom2);};
            if(atom==null?
              Array.IndexOf<Atom>(atoms,atom,destIndex,k)<0:
              Array.FindIndex<Atom>(atoms,destIndex,k,predicate)<0
            ){
              // Throws as soon as an atom that still needs to be added has no slot left in the
              // array.
              if(atoms.Length<=destIndex+k) throw new System.ArgumentOutOfRangeException("destIndex",destIndex,"");
              atoms[destIndex+k]=atom;
              k+=1;
            }
          }
        }
      }
    }

    IEnumerator IEnumerable.GetEnumerator(){
      return GetEnumerator();
    }

    public IEnumerator<Atom> GetEnumerator(){
      return new XIter2(this);
    }

    /// <summary>
    /// Linking a list to itself is ignored, and a list already linked isn't added twice.
    /// </summary>
    public void AddResources(ResourcesList resources){
      if(ReferenceEquals(resources,this)) return;
      if(_parents==null){
        _parents=new List<ResourcesList>();
        _parents.Add(resources);
      }else if(!_parents.Contains(resources)){
        _parents.Add(resources);
      }
    }

    #endregion

    [StructLayout(LayoutKind.Auto)]
    partial struct XIter{
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      ResourcesList _outer;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      List<List<Atom>> _lists;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      List<ResourcesList> _parents;
      /// <summary>
      /// A null parents argument starts a new walk with no parent visited yet.
      /// </summary>
      public XIter(ResourcesList outer,List<List<Atom>> lists,List<ResourcesList> parents){
        _outer=outer;
        _lists=lists;
        _parents=parents??new List<ResourcesList>();
      }
    }

    sealed partial class XIter2:IEnumerator<Atom>{
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      List<List<Atom>> _lists;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      IEnumerator<List<Atom>> _iter;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      int _listIndex;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      int _atomIndex;
      /// <summary>
      /// Pulls lists from the walk one at a time into _lists, which is shared with that walk.
      /// Already fetched lists stay cached for replay.
      /// </summary>
      public XIter2(ResourcesList outer){
        _lists=new List<List<Atom>>();
        _iter=new XIter(outer,_lists,null).GetEnumerator();
        _listIndex=-1;
      }
      /// <summary>
      /// Valid only after MoveNext has returned true.
      /// </summary>
      public Atom Current{
        get{
          return _lists[_listIndex][_atomIndex];
        }
      }
      /// <summary>
      /// Replays from the cached lists. The underlying walk isn't restarted, so it continues from
      /// where it stopped.
      /// </summary>
      public void Reset(){
        _listIndex=-1;
        _atomIndex=0;
      }
      /// <summary>
      /// Moves to the next atom in the current list, or else to the next non-empty list, fetching
      /// more from the walk as needed. Once the walk ends, _listIndex equals _lists.Count, so the
      /// check at the top keeps returning false.
      /// </summary>
      public bool MoveNext(){
        int i;
        if(_listIndex>=0){
          if(_listIndex>=_lists.Count) return false;
          i=_atomIndex+1;
          _atomIndex=i;
          if(i<_lists[_listIndex].Count) return true;
          _atomIndex=0;
        }
        do{
          i=_listIndex+1;
          _listIndex=i;
          if(i>=_lists.Count && !_iter.MoveNext()) return false;
        }while(_atomIndex>=_lists[_listIndex].Count);
        return true;
      }
    }
  }
}
