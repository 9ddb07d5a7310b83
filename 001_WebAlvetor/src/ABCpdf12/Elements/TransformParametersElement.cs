namespace WebAlvetor.ABCpdf12.Elements{
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;
/// <summary> 
///See table 8.83 in PDF reference - Optional Content Group Transition Transform Parameters Dictionary 
///and 12.4.5 - Transformation Dictionaries
/// </summary>
public class TransformParametersElement:Element {
    
  /// <summary>
  /// No indirect default is set, so the base setting applies.
  /// </summary>
  public TransformParametersElement():base(){
    ;}
  public TransformParametersElement(Atom atom,IndirectObject host):this(){
    if(!Assign(atom,host)){
      throw new ArgumentException(am.bkj(1512992882));}}
  public TransformParametersElement(IndirectObject obj):this(){
    if(!Assign(obj)){
      throw new ArgumentException(am.bkj(1512992830));}}
  public TransformParametersElement(Element relation,CreationOptions options=CreationOptions.Default):this(){
    if(options==CreationOptions.Indirect){
      Indirect=true;}
    if(options==CreationOptions.Direct){
      Indirect=false;}
    Create(relation.Host);}
  /// <summary>
  /// Assignment succeeds only for dictionaries, making the atom constructors throw otherwise.
  /// </summary>
  public override bool Assign(Atom atom,IndirectObject host){
    return base.Assign(atom,host)&&Atom is DictAtom;}
  public override object Clone(){
    return Clone<TransformParametersElement>(this,Indirect);}

  /// <summary>
  /// See PDF reference 12.4.5 - Transformation Dictionaries
  /// </summary>
  /// <param name="entry">The name of the entry</param>
  /// <returns>Return the minimum version for the entry</returns>
  public override PDFVersion GetEntryVersion(string entry){
    PDFVersion result=base.GetEntryVersion(entry);
    if(result!=PDFVersion.None){
      return result;}
    // Only Type has a local version; all other entries rely on the base class.
    if(entry==am.bkj(1512978064)){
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
      // Type is optional; a present value other than the expected name is reported.
      if(aType!=(am.bkj(1513011633))&&aType!=null){
        validation.ReportIncorrectEntryValue(aType);}
    }catch(Exception exception){
      validation.ReportException(this,exception);}finally{
      ValidationContext=null;
      validation.Finish(this);}}
 /// <summary>
 ///  (Optional) The type of PDF object that this dictionary describes.
 /// </summary>
 public string EntryType{
  get{
   return GetName(am.bkj(1512978064));}
  set{
     SetName(am.bkj(1512978064),value);}}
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
