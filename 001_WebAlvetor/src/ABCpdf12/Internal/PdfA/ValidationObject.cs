/*
 * Tracks one indirect object during validation: a queue of contexts it must still be checked
 * under, plus resource lists and resource signal bits. AddContext drops a context equal to one
 * already queued. NextContext peeks at the current context, and SetNextValidated completes it and
 * moves on. ClearContext completes only the contexts not yet validated, because earlier ones were
 * completed as they passed.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal.PdfValidation;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Internal.PdfA{
  internal sealed class ValidationObject{
    public readonly IndirectObject Object;
    public readonly Atom Atom;
    List<ValidationContext> _contexts;
    int _nextContext;
    bool _resourcesUnique;
    bool _resourcesIndependent;
    ResourcesList _pageResourcesList;
    ResourcesList _resourcesList;
    int _resourcesSignaled;

    public ValidationObject(IndirectObject obj){
      Object=obj;
      Atom=obj.Atom;
    }

    public void ClearContext(){
      if(_contexts!=null && _contexts.Count>0){
        for(int i=_nextContext;i<_contexts.Count;i++){
          _contexts[i].Complete();
        }
        _contexts.Clear();
        _nextContext=0;
      }
    }

    public bool NextContext(out ValidationContext context){
      if(_contexts==null || _nextContext>=_contexts.Count){
        context=null;
        return false;
      }
      context=_contexts[_nextContext];
      return true;
    }

    public void AddContext(ValidationContext context){
      if(_contexts==null){
        _contexts=new List<ValidationContext>();
        _contexts.Add(context);
      }else if(!_contexts.Exists(new ValidationContext.ValidationComparer(context).EqualTo)){
        _contexts.Add(context);
      }else{
        // The duplicate is completed at once, releasing its hold on the scope.
        context.Complete();
      }
    }

    public void SetNextValidated(){
      _contexts[_nextContext].Complete();
      _nextContext++;
    }

    public bool ResourcesUnique{get{return _resourcesUnique;}}
    public bool ResourcesIndependent{get{return _resourcesIndependent;}}
    public ResourcesList PageResourcesList{get{return _pageResourcesList;}}
    public ResourcesList ResourcesList{get{return _resourcesList;}}

    /// <summary>
    /// Both lists are created together once. A unique request clears only the resources list, and
    /// the unique flag is never reset.
    /// </summary>
    public void MakeResourcesLists(bool unique){
      if(_pageResourcesList==null){
        _pageResourcesList=new ResourcesList();
        _resourcesList=new ResourcesList();
      }else if(unique){
        _resourcesList.Clear();
      }
      if(unique) _resourcesUnique=true;
    }

    /// <summary>
    /// Runs once. It empties both lists if they exist.
    /// </summary>
    public void SetResourcesIndependent(){
      if(_resourcesIndependent) return;
      _resourcesIndependent=true;
      if(_pageResourcesList!=null){
        _pageResourcesList.Clear();
        _resourcesList.Clear();
      }
    }

    static bool IsResourceSignalIndex(int i){
      return i==0 ||
        i==1 ||
        i==2;
    }
    public static bool IsResourceSignal(Signal signal){
      return signal.Global && IsResourceSignalIndex(signal.Index);
    }

    /// <summary>
    /// Sets one bit per signal index, so index 2 sets bit value 4. Indexes 0 to 2 are the resource
    /// signals.
    /// </summary>
    public void SignalResources(Signal signal){
      _resourcesSignaled|=1<<signal.Index;
    }
    public bool SignaledResources(int index){
      return 0!=(_resourcesSignaled & (1<<index));
    }
  }
}
