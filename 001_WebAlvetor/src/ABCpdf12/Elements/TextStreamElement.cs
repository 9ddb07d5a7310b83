namespace WebAlvetor.ABCpdf12.Elements{
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;
/// <summary> 
///See Table 169 in PDF reference - Additional Stream Dictionary Entries for a PostScript XObject
/// </summary>
public class TextStreamElement:StreamElement {
  public TextStreamElement():base(){
    
    Indirect=true;}
  public TextStreamElement(Atom atom,IndirectObject host):this(){
    if(!Assign(atom,host)){
      throw new ArgumentException(am.bkj(1512992882));}}
  public TextStreamElement(IndirectObject obj):this(){
    if(!Assign(obj)){
      throw new ArgumentException(am.bkj(1512992830));}}
  public TextStreamElement(Element relation,CreationOptions options=CreationOptions.Default):this(){
    if(options==CreationOptions.Indirect){
      Indirect=true;}
    if(options==CreationOptions.Direct){
      Indirect=false;}
    Create(relation.Host);}
  /// <summary>
  /// See PDF reference - Table 169 in PDF reference - PDF 1.5
  /// </summary>
  /// <param name="entry">The name of the entry</param>
  /// <returns>Return the minimum version for the entry</returns>
  public override PDFVersion GetEntryVersion(string entry){
    // Every entry is reported with the version that the base stream assigns to it.
    return base.GetEntryVersion(entry);}
}
}
