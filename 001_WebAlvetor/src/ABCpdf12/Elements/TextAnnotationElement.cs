namespace WebAlvetor.ABCpdf12.Elements{
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;
/// <summary> 
///See PDF reference 12.5.6.4 - Text Annotations
/// </summary>
public class TextAnnotationElement:MarkupAnnotationElement {
  /// <summary>
  /// New instances default to indirect; the relation constructor below may override this before
  /// creating.
  /// </summary>
  public TextAnnotationElement():base(){
    
    Indirect=true;}
  /// <summary>
  /// Throws when the atom cannot be assigned to this element type rather than returning a
  /// half-built wrapper.
  /// </summary>
  public TextAnnotationElement(Atom atom,IndirectObject host):this(){
    if(!Assign(atom,host)){
      throw new ArgumentException(am.bkj(1512992882));}}
  public TextAnnotationElement(IndirectObject obj):this(){
    if(!Assign(obj)){
      throw new ArgumentException(am.bkj(1512992830));}}
  /// <summary>
  /// Default options leave the indirect setting from the parameterless constructor unchanged; only
  /// explicit Indirect or Direct changes it.
  /// </summary>
  public TextAnnotationElement(Element relation,CreationOptions options=CreationOptions.Default):this(){
    if(options==CreationOptions.Indirect){
      Indirect=true;}
    if(options==CreationOptions.Direct){
      Indirect=false;}
    Create(relation.Host);}
  public override object Clone(){
    return Clone<TextAnnotationElement>(this,Indirect);}

  /// <summary>
  /// See PDF reference 12.5.6.4 - Text Annotations
  /// </summary>
  /// <param name="entries">Return the required entries</param>
  internal override void GetRequiredEntries(List<string> entries){
    base.GetRequiredEntries(entries);
    // Adds this type's required entries after the base list, so callers see inherited requirements
    // first.
    entries.Add(am.bkj(1512964490));
    if(EntryState!=null){
      entries.Add(am.bkj(1513015872));}}
  /// <summary>
  /// See PDF reference 12.5.6.4 - Text Annotations
  /// </summary>
  /// <param name="entry">The name of the entry</param>
  /// <returns>Return the minimum version for the entry</returns>
  public override PDFVersion GetEntryVersion(string entry){
    // A version already known to the base class wins; the local table is consulted only when the
    // base reports None.
    PDFVersion result=base.GetEntryVersion(entry);
    if(result!=PDFVersion.None){
      return result;}
    if(entry==am.bkj(1512964490)){
      result=PDFVersion.PDF10;}
    else    if(entry==am.bkj(1513005899)){
      result=PDFVersion.PDF10;}
    else    if(entry==am.bkj(1512998614)){
      result=PDFVersion.PDF10;}
    else    if(entry==am.bkj(1513020789)){
      result=PDFVersion.PDF15;}
    else    if(entry==am.bkj(1513015872)){
      result=PDFVersion.PDF15;}
    else    if(entry==am.bkj(1512991598)){
      result=PDFVersion.PDF16;}
    // Entries not listed here keep None, meaning no minimum version is known for them.
    return result;}
  /// <summary>
  /// Validates element and its subelements.
  /// </summary>
  public override void Validate(Validation validation){
    try{
      // A false start means this element is not to be validated now, so nothing is reported and
      // Finish is skipped too.
      if(!validation.Start(this)){
        return;}
      base.Validate(validation);
      // Set only after base validation, because the base clears the shared context in its own
      // finally block.
      ValidationContext=validation;
      validation.Start(am.bkj(1512964490));
      string aSubtype=EntrySubtype;
      if(aSubtype==null){
        validation.ReportMissingRequiredEntry();}
      // A missing subtype is reported once as missing above, so null is excluded here to avoid a
      // second report.
      if(aSubtype!=(am.bkj(1512980017))&&aSubtype!=null){
        validation.ReportIncorrectEntryValue(aSubtype);}
      validation.Start(am.bkj(1513005899));
      // Reading each property is enough to validate it: the getter reports type problems through
      // the active context.
      _=EntryOpen;
      validation.Start(am.bkj(1512998614));
      _=EntryName;
      validation.Start(am.bkj(1513020789));
      _=EntryState;
      validation.Start(am.bkj(1513015872));
      _=EntryStateModel;
      validation.Start(am.bkj(1512991598));
      _=EntryIT;
    }catch(Exception exception){
      // Any exception during validation becomes a report on this element instead of escaping to
      // the caller.
      validation.ReportException(this,exception);}finally{
      // Cleared before Finish so later property reads outside validation report nothing.
      ValidationContext=null;
      validation.Finish(this);}}
 /// <summary>
 ///  (Optional; meaningful only if the Contents entry is present; PDF 1.0) 
 /// A flag specifying whether the annotation should initially be displayed open (see 12.5.2, “Annotation Dictionaries”). 
 /// Default value: false (closed).
 /// </summary>
 public bool? EntryOpen{
  get{
   return GetBool(am.bkj(1513005899));}
  set{
     SetBool(am.bkj(1513005899),value);}}
 /// <summary>
 ///  (Optional; PDF 1.0) The name of an icon that is used in displaying the annotation. 
 /// Standard names are Comment, Key, Note, Help, NewParagraph, and Paragraph; additional names may be supported; 
 /// see Icon and State Names). 
 /// Default value: Note.
 /// </summary>
 public string EntryName{
  get{
   return GetName(am.bkj(1512998614));}
  set{
     SetName(am.bkj(1512998614),value);}}
 /// <summary>
 ///  (Optional; PDF 1.5) The state to which the original annotation should be set; 
 /// see 12.5.6.3, “Annotation States,” for information about annotation states. Default value: Unmarked.
 /// </summary>
 public string EntryState{
  get{
   return GetString(am.bkj(1513020789));}
  set{
     SetString(am.bkj(1513020789),value);}}
 /// <summary>
 ///  (Optional; PDF 1.5) The annotation state model corresponding to the state specified by the 
 /// State entry. See 12.5.6.3, “Annotation States,” for information about annotation states.
 /// </summary>
 public string EntryStateModel{
  get{
   return GetString(am.bkj(1513015872));}
  set{
     SetString(am.bkj(1513015872),value);}}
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
  base.ClearCache();}
}
}
