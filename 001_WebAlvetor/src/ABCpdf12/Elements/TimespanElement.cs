namespace WebAlvetor.ABCpdf12.Elements{
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;
/// <summary> 
///See table 10.34 in PDF reference - Entries Common to All Timespan Events
/// </summary>
public class TimespanElement:Element {
    
  /// <summary>
  /// Timespans keep the base indirect setting unless the relation constructor is given explicit
  /// options.
  /// </summary>
  public TimespanElement():base(){
    ;}
  public TimespanElement(Atom atom,IndirectObject host):this(){
    if(!Assign(atom,host)){
      throw new ArgumentException(am.bkj(1512992882));}}
  public TimespanElement(IndirectObject obj):this(){
    if(!Assign(obj)){
      throw new ArgumentException(am.bkj(1512992830));}}
  public TimespanElement(Element relation,CreationOptions options=CreationOptions.Default):this(){
    if(options==CreationOptions.Indirect){
      Indirect=true;}
    if(options==CreationOptions.Direct){
      Indirect=false;}
    Create(relation.Host);}
  /// <summary>
  /// Only dictionary atoms are accepted, so other objects make the atom constructors throw.
  /// </summary>
  public override bool Assign(Atom atom,IndirectObject host){
    return base.Assign(atom,host)&&Atom is DictAtom;}
  public override object Clone(){
    return Clone<TimespanElement>(this,Indirect);}

  /// <summary>
  /// See PDF reference table 10.34 - Entries Common to All Timespan Events
  /// </summary>
  /// <param name="entries">Return the required entries</param>
  internal override void GetRequiredEntries(List<string> entries){
    base.GetRequiredEntries(entries);
    // Two entries are required here in addition to the base list; Type stays optional.
    entries.AddRange(new string[]{am.bkj(1512988249),am.bkj(1512991402)});}
  /// <summary>
  /// See PDF reference table 10.34 - Entries Common to All Timespan Events
  /// </summary>
  /// <param name="entry">The name of the entry</param>
  /// <returns>Return the minimum version for the entry</returns>
  public override PDFVersion GetEntryVersion(string entry){
    PDFVersion result=base.GetEntryVersion(entry);
    if(result!=PDFVersion.None){
      return result;}
    if(entry==am.bkj(1512978064)){
      result=PDFVersion.PDF10;}
    else    if(entry==am.bkj(1512988249)){
      result=PDFVersion.PDF10;}
    else    if(entry==am.bkj(1512991402)){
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
      // An absent Type is allowed; a present one must match exactly.
      if(aType!=(am.bkj(1513012245))&&aType!=null){
        validation.ReportIncorrectEntryValue(aType);}
      validation.Start(am.bkj(1512988249));
      string aS=EntryS;
      if(aS==null){
        validation.ReportMissingRequiredEntry();}
      // The S entry must hold the same name as its own key, so the key string is reused as the
      // expected value.
      if(aS!=(am.bkj(1512988249))&&aS!=null){
        validation.ReportIncorrectEntryValue(aS);}
      validation.Start(am.bkj(1512991402));
      // The amount is only checked for presence; any number, including zero or negative, passes.
      if(!EntryV.HasValue){
        validation.ReportMissingRequiredEntry();}
    }catch(Exception exception){
      validation.ReportException(this,exception);}finally{
      ValidationContext=null;
      validation.Finish(this);}}
 /// <summary>
 ///  (Optional) The type of PDF object that this dictionary describes; if present, shall be Timespan 
 /// for a timespan dictionary.
 /// </summary>
 public string EntryType{
  get{
   return GetName(am.bkj(1512978064));}
  set{
     SetName(am.bkj(1512978064),value);}}
 /// <summary>
 ///  (Required) The type of timespan trigger associated with this element; shall be S.
 /// </summary>
 public string EntryS{
  get{
   return GetName(am.bkj(1512988249));}
  set{
     SetName(am.bkj(1512988249),value);}}
 /// <summary>
 ///  (Required) The amount of time of the timespan.
 /// </summary>
 public double? EntryV{
  // Null when the entry is absent or not a number; setting null removes it.
  get{
   return GetReal(am.bkj(1512991402));}
  set{
     SetReal(am.bkj(1512991402),value);}}
 /// <summary>
 /// Clear cache used to optimise Get methods. Subsequent Get methods will have to
 /// look again at the underlying Raw object data. If the underlying Raw object data has
 /// been changed through this Element's Set methods the cache will have been updated 
 /// automatically and ClearCache is not necessary.
 /// </summary>
 public override void ClearCache(){
  base.ClearCache();}
}
}
