namespace WebAlvetor.ABCpdf12.Elements{
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;
/// <summary> 
///See PDF reference table 10.37 - Additional Entries Specific to a Thread Action
/// </summary>
public class ThreadActionElement:ActionElement {
  /// <summary>
  /// Cached entry wrappers; each stays null until read and is reset by ClearCache.
  /// </summary>
  [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] protected FileSpecificationElement mEntryF;
  [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] protected Element mEntryD;
  [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] protected Element mEntryB;
    
  /// <summary>
  /// Unlike most elements here, actions keep the base class's indirect setting.
  /// </summary>
  public ThreadActionElement():base(){
    ;}
  public ThreadActionElement(Atom atom,IndirectObject host):this(){
    if(!Assign(atom,host)){
      throw new ArgumentException(am.bkj(1512992882));}}
  public ThreadActionElement(IndirectObject obj):this(){
    if(!Assign(obj)){
      throw new ArgumentException(am.bkj(1512992830));}}
  public ThreadActionElement(Element relation,CreationOptions options=CreationOptions.Default):this(){
    if(options==CreationOptions.Indirect){
      Indirect=true;}
    if(options==CreationOptions.Direct){
      Indirect=false;}
    Create(relation.Host);}
  public override object Clone(){
    return Clone<ThreadActionElement>(this,Indirect);}

  /// <summary>
  /// See PDF reference table 10.37 - Additional Entries Specific to a Thread Action
  /// </summary>
  /// <param name="entries">Return the required entries</param>
  internal override void GetRequiredEntries(List<string> entries){
    base.GetRequiredEntries(entries);
    entries.AddRange(new string[]{am.bkj(1512988249),am.bkj(1512994389)});}
  /// <summary>
  /// See PDF reference table 10.37 - Additional Entries Specific to a Thread Action
  /// </summary>
  /// <param name="entry">The name of the entry</param>
  /// <returns>Return the minimum version for the entry</returns>
  public override PDFVersion GetEntryVersion(string entry){
    // The base answer wins; local entries are only used when the base returns None.
    PDFVersion result=base.GetEntryVersion(entry);
    if(result!=PDFVersion.None){
      return result;}
    if(entry==am.bkj(1512988249)){
      result=PDFVersion.PDF10;}
    else    if(entry==am.bkj(1512980394)){
      result=PDFVersion.PDF10;}
    else    if(entry==am.bkj(1512994389)){
      result=PDFVersion.PDF10;}
    else    if(entry==am.bkj(1512982751)){
      result=PDFVersion.PDF10;}
    return result;}
  /// <summary>
  /// Validates element and its subelements.
  /// </summary>
  public override void Validate(Validation validation){
    try{
      if(!validation.Start(this)){
        return;}
      base.Validate(validation);
      ValidationContext=validation;
      validation.Start(am.bkj(1512988249));
      string aS=EntryS;
      if(aS==null){
        validation.ReportMissingRequiredEntry();}
      // Any action type other than the one expected for a thread action is flagged.
      if(aS!=(am.bkj(1512993136))&&aS!=null){
        validation.ReportIncorrectEntryValue(aS);}
      validation.Start(am.bkj(1512980394));
      FileSpecificationElement aF=EntryF;
      if(aF!=null){
        aF.Validate(validation);}
      validation.Start(am.bkj(1512994389));
      Element aD=EntryD;
      // Integer and string forms are read only so their getters can report bad values; both still
      // go through Validate below.
      if(aD!=null&&aD.Atom is NumAtom){
        _=((NumAtom)aD.Atom).Num;}
      if(aD!=null&&aD.Atom is StringAtom){
        _=((StringAtom)aD.Atom).Text;}
      if(aD!=null){
        aD.Validate(validation);}
      validation.Start(am.bkj(1512982751));
      Element aB=EntryB;
      // A bead may be given as an integer, read here for its check before the general validation.
      if(aB!=null&&aB.Atom is NumAtom){
        _=((NumAtom)aB.Atom).Num;}
      if(aB!=null){
        aB.Validate(validation);}
    }catch(Exception exception){
      validation.ReportException(this,exception);}finally{
      ValidationContext=null;
      validation.Finish(this);}}
 /// <summary>
 ///  (Optional) The file containing the destination thread.
 /// </summary>
 public FileSpecificationElement EntryF{
  get{
   if(mEntryF==null){
    mEntryF=GetElement<FileSpecificationElement>(am.bkj(1512980394),false,ElementFactories.FileSpecificationFactory);}
   return mEntryF;}
  set{
    mEntryF=SetElement<FileSpecificationElement>(am.bkj(1512980394),false,ElementFactories.FileSpecificationFactory,value);}}
 /// <summary>
 ///  (Required) The destination thread: a thread dictionary, an integer or a text string.
 /// </summary>
 public Element EntryD{
  get{
   if(mEntryD==null){
    // The raw atom is kept for the wrapper so a reference stays a reference; only the resolved
    // value decides the type.
    Atom atom=DictAtom[am.bkj(1512994389)];
    Atom resAtom1=Host.Resolve(atom);
    // A missing entry leaves the cache null, so the next read looks again.
    if(resAtom1!=null){
    if(resAtom1 is NumAtom){
     // Numbers and strings get a plain wrapper; anything else is treated as a thread dictionary
     // stored indirectly.
     mEntryD=new Element(atom,Host);}
    else    if(resAtom1 is StringAtom){
     mEntryD=new Element(atom,Host);}
    else{
     mEntryD=GetElement<ThreadElement>(am.bkj(1512994389),true,null);}}}
   return mEntryD;}
  set{
   // Numbers and strings are stored direct; thread dictionaries and other elements are stored as
   // indirect references.
   if(value!=null&&value.Atom is NumAtom){
   mEntryD=SetElement<Element>(am.bkj(1512994389),false,ElementFactories.AutodetectFactory,value);}
   else   if(value!=null&&value.Atom is StringAtom){
   mEntryD=SetElement<Element>(am.bkj(1512994389),false,ElementFactories.AutodetectFactory,value);}
   else  if(value is ThreadElement){
   mEntryD=SetElement<ThreadElement>(am.bkj(1512994389),true,null,value as ThreadElement);}
   else  if(value!=null){
   mEntryD=SetElement<Element>(am.bkj(1512994389),true,ElementFactories.AutodetectFactory,value);}
   else{
   // Null removes the entry and clears the cache.
   mEntryD=SetElement<Element>(am.bkj(1512994389),false,null,null);}}}
 /// <summary>
 ///  (Optional) A bead in the destination article at which to begin reading: a bead dictionary or an integer.
 /// </summary>
 public Element EntryB{
  get{
   if(mEntryB==null){
    // Resolution decides the form: a number gets a plain wrapper, anything else is read as a bead
    // dictionary.
    Atom atom=DictAtom[am.bkj(1512982751)];
    Atom resAtom1=Host.Resolve(atom);
    if(resAtom1!=null){
    if(resAtom1 is NumAtom){
     mEntryB=new Element(atom,Host);}
    else{
     mEntryB=GetElement<BeadElement>(am.bkj(1512982751),true,null);}}}
   return mEntryB;}
  set{
   // Numbers are stored direct; beads and other elements go in as indirect references; null
   // removes the entry.
   if(value!=null&&value.Atom is NumAtom){
   mEntryB=SetElement<Element>(am.bkj(1512982751),false,ElementFactories.AutodetectFactory,value);}
   else  if(value is BeadElement){
   mEntryB=SetElement<BeadElement>(am.bkj(1512982751),true,null,value as BeadElement);}
   else  if(value!=null){
   mEntryB=SetElement<Element>(am.bkj(1512982751),true,ElementFactories.AutodetectFactory,value);}
   else{
   mEntryB=SetElement<Element>(am.bkj(1512982751),false,null,null);}}}
 /// <summary>
 /// Clear cache used to optimise Get methods. Subsequent Get methods will have to
 /// look again at the underlying Raw object data. If the underlying Raw object data has
 /// been changed through this Element's Set methods the cache will have been updated 
 /// automatically and ClearCache is not necessary.
 /// </summary>
 public override void ClearCache(){
  base.ClearCache();
  // All three cached wrappers are dropped so later reads reflect the raw dictionary.
  mEntryF=null;
  mEntryD=null;
  mEntryB=null;}
}
}
