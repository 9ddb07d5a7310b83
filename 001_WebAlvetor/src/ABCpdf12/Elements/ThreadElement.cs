namespace WebAlvetor.ABCpdf12.Elements{
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;
/// <summary> 
///See PDF reference table 10.36 - Entries in an Article Thread Dictionary 
/// </summary>
public class ThreadElement:Element {
  [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] protected BeadElement mEntryF;
  [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] protected DocumentInformationElement mEntryI;
    
  /// <summary>
  /// Thread dictionaries default to indirect objects.
  /// </summary>
  public ThreadElement():base(){
    
    Indirect=true;}
  public ThreadElement(Atom atom,IndirectObject host):this(){
    if(!Assign(atom,host)){
      throw new ArgumentException(am.bkj(1512992882));}}
  public ThreadElement(IndirectObject obj):this(){
    if(!Assign(obj)){
      throw new ArgumentException(am.bkj(1512992830));}}
  public ThreadElement(Element relation,CreationOptions options=CreationOptions.Default):this(){
    if(options==CreationOptions.Indirect){
      Indirect=true;}
    if(options==CreationOptions.Direct){
      Indirect=false;}
    Create(relation.Host);}
  public override bool Assign(Atom atom,IndirectObject host){
    // Assignment fails unless the atom is a dictionary, so the atom constructors throw for any
    // other object.
    return base.Assign(atom,host)&&Atom is DictAtom;}
  public override object Clone(){
    return Clone<ThreadElement>(this,Indirect);}

  /// <summary>
  /// See PDF reference table 10.36 - Entries in an Article Thread Dictionary 
  /// </summary>
  /// <param name="entries">Return the required entries</param>
  internal override void GetRequiredEntries(List<string> entries){
    base.GetRequiredEntries(entries);
    entries.AddRange(new string[]{am.bkj(1512980394)});}
  /// <summary>
  /// See PDF reference table 10.36 - Entries in an Article Thread Dictionary 
  /// </summary>
  /// <param name="entry">The name of the entry</param>
  /// <returns>Return the minimum version for the entry</returns>
  public override PDFVersion GetEntryVersion(string entry){
    PDFVersion result=base.GetEntryVersion(entry);
    if(result!=PDFVersion.None){
      return result;}
    if(entry==am.bkj(1512978064)){
      result=PDFVersion.PDF10;}
    else    if(entry==am.bkj(1512980394)){
      result=PDFVersion.PDF10;}
    else    if(entry==am.bkj(1512993850)){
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
      validation.Start(am.bkj(1512978064));
      string aType=EntryType;
      // Type is optional, so only a present value that differs is reported.
      if(aType!=(am.bkj(1512993136))&&aType!=null){
        validation.ReportIncorrectEntryValue(aType);}
      validation.Start(am.bkj(1512980394));
      BeadElement aF=EntryF;
      if(aF==null){
        validation.ReportMissingRequiredEntry();}
      if(aF!=null){
        // The first bead must be an indirect reference; a direct bead is reported but still
        // validated.
        if(aF.Ref==null&&ValidationContext!=null){
          ValidationContext.ReportNotIndirectObject();}
        aF.Validate(validation);}
      validation.Start(am.bkj(1512993850));
      DocumentInformationElement aI=EntryI;
      if(aI!=null){
        aI.Validate(validation);}
    }catch(Exception exception){
      validation.ReportException(this,exception);}finally{
      ValidationContext=null;
      validation.Finish(this);}}
 /// <summary>
 ///  (Optional) The type of PDF object that this dictionary describes; if present, shall be Thread for a thread 
 /// dictionary.
 /// </summary>
 public string EntryType{
  get{
   return GetName(am.bkj(1512978064));}
  set{
     SetName(am.bkj(1512978064),value);}}
 /// <summary>
 ///  (Required; shall be an indirect reference) The first bead in the thread (see the discussion following this table).
 /// </summary>
 public BeadElement EntryF{
  get{
   if(mEntryF==null){
    // Read as an indirect reference; the cached bead is reused until set or cleared.
    mEntryF=GetElement<BeadElement>(am.bkj(1512980394),true,null);}
   return mEntryF;}
  set{
    mEntryF=SetElement<BeadElement>(am.bkj(1512980394),true,null,value);}}
 /// <summary>
 ///  (Optional) A thread information dictionary containing information about the thread 
 /// (see Table 10.38 and the discussion following this table).
 /// </summary>
 public DocumentInformationElement EntryI{
  get{
   if(mEntryI==null){
    // Stored direct; the cache is filled on first read.
    mEntryI=GetElement<DocumentInformationElement>(am.bkj(1512993850),false,null);}
   return mEntryI;}
  set{
    mEntryI=SetElement<DocumentInformationElement>(am.bkj(1512993850),false,null,value);}}
 /// <summary>
 /// Clear cache used to optimise Get methods. Subsequent Get methods will have to
 /// look again at the underlying Raw object data. If the underlying Raw object data has
 /// been changed through this Element's Set methods the cache will have been updated 
 /// automatically and ClearCache is not necessary.
 /// </summary>
 public override void ClearCache(){
  base.ClearCache();
  // Both cached wrappers are dropped so the next read consults the raw entries.
  mEntryF=null;
  mEntryI=null;}
}
}
