namespace WebAlvetor.ABCpdf12.Elements{
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;
/// <summary> 
///See table 8.69 in PDF reference - Field Dictionary for Variable Text 
/// Note that this is not currently listed under fields in appendix A - Data tagged Extensions to PDF
/// </summary>
public class TextFieldElement:FieldElement {
  /// <summary>
  /// Fields are created indirect unless the relation constructor is asked for a direct object.
  /// </summary>
  public TextFieldElement():base(){
    
    Indirect=true;}
  public TextFieldElement(Atom atom,IndirectObject host):this(){
    if(!Assign(atom,host)){
      throw new ArgumentException(am.bkj(1512992882));}}
  public TextFieldElement(IndirectObject obj):this(){
    if(!Assign(obj)){
      throw new ArgumentException(am.bkj(1512992830));}}
  public TextFieldElement(Element relation,CreationOptions options=CreationOptions.Default):this(){
    if(options==CreationOptions.Indirect){
      Indirect=true;}
    if(options==CreationOptions.Direct){
      Indirect=false;}
    Create(relation.Host);}
  public override object Clone(){
    return Clone<TextFieldElement>(this,Indirect);}

  /// <summary>
  /// See PDF reference 12.7 - Interactive Forms
  /// </summary>
  /// <param name="entry">The name of the entry</param>
  /// <returns>Return the minimum version for the entry</returns>
  public override PDFVersion GetEntryVersion(string entry){
    // Base versions take precedence; the single local entry is checked only when the base has
    // none.
    PDFVersion result=base.GetEntryVersion(entry);
    if(result!=PDFVersion.None){
      return result;}
    if(entry==am.bkj(1513015889)){
      // This entry needs an extension level of PDF 1.7, not a plain version number.
      result=PDFVersion.PDF17Extension3;}
    return result;}
  /// <summary>
  /// Validates element and its subelements.
  /// </summary>
  public override void Validate(Validation validation){
    try{
      if(!validation.Start(this)){
        return;}
      // Base validation runs first and also resets the context, so this class sets its own
      // afterwards.
      base.Validate(validation);
      ValidationContext=validation;
      validation.Start(am.bkj(1513015889));
      // The getter performs the real type check; no range check for 0.0 to 1.0 is applied here.
      _=EntryDataPrep;
    }catch(Exception exception){
      validation.ReportException(this,exception);}finally{
      ValidationContext=null;
      validation.Finish(this);}}
 /// <summary>
 ///  (Optional) A value of type real from 0.0 (data preparation minimum) to 1.0 (data preparation maximum) representing 
 /// the relative importance of preparing respondent data for storage in the PDF format. 
 /// A value of 0.0 indicates that converting to PDF is the most important operation of this tool, 
 /// while a value of 1.0 indicates that data fidelity when later imported from the PDF is most important.
 /// </summary>
 public double? EntryDataPrep{
  get{
   return GetReal(am.bkj(1513015889));}
  set{
     SetReal(am.bkj(1513015889),value);}}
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
