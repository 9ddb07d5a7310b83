namespace WebAlvetor.ABCpdf12.Elements{
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;
/// <summary> 
///See PDF reference 12.5.6.7 - Text Markup Annotations
/// </summary>
public class TextMarkupAnnotationElement:MarkupAnnotationElement {
  /// <summary>
  /// Cached wrapper for the quad point array; null until first read and reset by ClearCache.
  /// </summary>
  [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryQuadPoints;
  /// <summary>
  /// Markup annotations default to indirect objects.
  /// </summary>
  public TextMarkupAnnotationElement():base(){
    
    Indirect=true;}
  public TextMarkupAnnotationElement(Atom atom,IndirectObject host):this(){
    if(!Assign(atom,host)){
      throw new ArgumentException(am.bkj(1512992882));}}
  public TextMarkupAnnotationElement(IndirectObject obj):this(){
    if(!Assign(obj)){
      throw new ArgumentException(am.bkj(1512992830));}}
  public TextMarkupAnnotationElement(Element relation,CreationOptions options=CreationOptions.Default):this(){
    if(options==CreationOptions.Indirect){
      Indirect=true;}
    if(options==CreationOptions.Direct){
      Indirect=false;}
    Create(relation.Host);}
  public override object Clone(){
    return Clone<TextMarkupAnnotationElement>(this,Indirect);}

  /// <summary>
  /// See PDF reference 12.5.6.7 - Text Markup Annotations
  /// </summary>
  /// <param name="entries">Return the required entries</param>
  internal override void GetRequiredEntries(List<string> entries){
    base.GetRequiredEntries(entries);
    // Subtype and quad points are both required on top of the inherited entries.
    entries.AddRange(new string[]{am.bkj(1512964490),am.bkj(1513008471)});}
  /// <summary>
  /// See PDF reference 12.5.6.7 - Text Markup Annotations
  /// </summary>
  /// <param name="entry">The name of the entry</param>
  /// <returns>Return the minimum version for the entry</returns>
  public override PDFVersion GetEntryVersion(string entry){
    // Local versions are used only for entries the base class does not know.
    PDFVersion result=base.GetEntryVersion(entry);
    if(result!=PDFVersion.None){
      return result;}
    if(entry==am.bkj(1512964490)){
      result=PDFVersion.PDF10;}
    else    if(entry==am.bkj(1513008471)){
      result=PDFVersion.PDF10;}
    else    if(entry==am.bkj(1512991598)){
      result=PDFVersion.PDF16;}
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
      validation.Start(am.bkj(1512964490));
      string aSubtype=EntrySubtype;
      if(aSubtype==null){
        validation.ReportMissingRequiredEntry();}
      // Null is left to the missing-entry report above so one fault is not reported twice.
      if(aSubtype!=(am.bkj(1513009942))&&aSubtype!=(am.bkj(1513009382))&&aSubtype!=(am.bkj(1513009975))&&aSubtype!=(am.bkj(1513009398))&&aSubtype!=null){
        validation.ReportIncorrectEntryValue(aSubtype);}
      validation.Start(am.bkj(1513008471));
      IList<double> aQuadPoints=EntryQuadPoints;
      if(aQuadPoints==null){
        validation.ReportMissingRequiredEntry();}
      // Each element is read while the array carries the validation context, so non-numeric items
      // are reported.
      if(aQuadPoints!=null){
        int count=aQuadPoints.Count;
        try{
          // The cached wrapper exists here because the getter above filled it when the entry was
          // present.
          mEntryQuadPoints.ValidationContext=ValidationContext;
          for(int i=0;i<count;i+=1){
            _=aQuadPoints[i];
          }}finally{
            mEntryQuadPoints.ValidationContext=null;}}
      validation.Start(am.bkj(1512991598));
      _=EntryIT;
    }catch(Exception exception){
      validation.ReportException(this,exception);}finally{
      ValidationContext=null;
      validation.Finish(this);}}
 /// <summary>
 ///  (Required) An array of 8 × n numbers specifying the coordinates of n quadrilaterals in default user 
 /// space. Each quadrilateral pertains to a portion of the markup annotation’s item that is to be marked, and 
 /// consists of 8 numbers, given in the following order:

 /// • x1, y1 the x and Y coordinates of the first vertex of the quadrilateral 

 /// • x2, y2 the x and Y coordinates of the second vertex 

 /// • x3, y3 the x and Y coordinates of the third vertex 

 /// • x4, y4 the x and Y coordinates of the fourth vertex 
 /// </summary>
 public IList<double> EntryQuadPoints{
  get{
   // Read lazily and cached; the same wrapper is returned until the entry is set or the cache
   // cleared.
   if(mEntryQuadPoints==null){
    mEntryQuadPoints=GetAtomicArrayElement<double>(am.bkj(1513008471),false,AtomicTypes.Numbers);}
   return mEntryQuadPoints;}
  set{
    // The setter returns the new wrapper, keeping the cache in step with the stored value.
    mEntryQuadPoints=SetAtomicArrayElement<double>(am.bkj(1513008471),AtomicTypes.Numbers,mEntryQuadPoints,value);}}
 /// <summary>
 ///  (Optional; PDF 1.6) A name describing the intent of the annotation.
 /// </summary>
 public override string EntryIT{
  get{
   return GetName(am.bkj(1512991598));}
  set{
     SetName(am.bkj(1512991598),value);}}
 /// <summary>
 /// Clear cache used to optimise Get methods. Subsequent Get methods will have to
 /// look again at the underlying Raw object data. If the underlying Raw object data has
 /// been changed through this Element's Set methods the cache will have been updated 
 /// automatically and ClearCache is not necessary.
 /// </summary>
 public override void ClearCache(){
  base.ClearCache();
  // Dropping the wrapper forces the next read to rebuild it from the raw dictionary.
  mEntryQuadPoints=null;}
}
}
