/*
 * Marks text lying wholly in a page's header or footer rectangle as PDF artifacts. Scan flattens
 * the page's content layers into one array. During Process, ShowText tallies where each text run
 * lands, and ProcessItem records each BT...ET block whose text sits in one area as a Range.
 * Compact merges touching ranges, Artifact wraps them in marked-content operators, and the
 * contents are rewritten only if markers were added.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Resources;

namespace WebAlvetor.ABCpdf13.Operations{
internal class Artifacter:ContentStreamScanner{
XRect header;
XRect footer;
int headerCount;
int footerCount;
int otherCount;
List<Artifacter.Range> ranges;
int blockStart;
public Artifacter(){
List<string> operators=new List<string>();
operators.AddRange(OperatorCategories.SpecialGraphicsState);
operators.AddRange(OperatorCategories.TextObjects);
operators.AddRange(OperatorCategories.TextPositioning);
operators.AddRange(OperatorCategories.TextShowing);
operators.AddRange(OperatorCategories.TextState);
Operators=new HashSet<string>(operators);
}
public Artifacter(Artifacter/*!*/  parent):base(parent){
Operators=parent.Operators;
}
public void Scan(Page/*!*/  page,XRect header,XRect footer){
// A null or zero-area rectangle disables that side; with neither, the page is left untouched.
bool hasHeader=header!=null&&header.HasArea;
bool hasFooter=footer!=null&&footer.HasArea;
if(!hasHeader&&!hasFooter){
return;
}
ArrayAtom contents=ArrayAtom.FromContentLayers(page.GetLayers());
this.header=header;
this.footer=footer;
ranges=new List<Artifacter.Range>();
Process(page,contents);
int count=contents.Count;
Artifact(Compact(ranges),contents);
// Only a changed array is written back, as one new layer built from its data minus the first and
// last byte.
if(count!=contents.Count){
byte[] data=contents.GetData();
StreamObject layer=new StreamObject(page.Soup);
layer.SetData(data,1,data.Length-2);
Atom.RemoveItem(page.Atom,"Contents");
page.AddLayer(layer);
}
}
public override void ProcessItem(IndirectObject/*!*/  owner,ArrayAtom/*!*/  contents,string/*!*/  op,int pos){
base.ProcessItem(owner,contents,op,pos);
if(op=="BT"){
headerCount=footerCount=otherCount=0;
blockStart=pos;
return;
}
if(op=="ET"){
// A block mixing header and footer text adds no range, and any text outside both areas aborts the
// scan.
if(headerCount>0&&footerCount==0&&otherCount==0){
ranges.Add(new Artifacter.Range(blockStart,pos,Artifacter.Range.AreaType.Header));
}
if(headerCount==0&&footerCount>0&&otherCount==0){
ranges.Add(new Artifacter.Range(blockStart,pos,Artifacter.Range.AreaType.Footer));
}
if(otherCount>0){
Abort();
}
}
}
public override void ShowText(List<int> /*!*/  codes,List<int> /*!*/  widths,List<double> /*!*/  advances,double advanceTotal,StringBuilder /*!*/  text,List<string> /*!*/  strings,bool vertical){
// Models the run as a one-unit-thick box along its advance, mapped to page space to get its
// bounds.
XRect box=vertical?XRect.FromSides(0,0,1,advanceTotal):XRect.FromSides(0,0,advanceTotal,1);
XRect bounds=XRect.FromPoints(Text.GetTextRenderingMatrix(State).TransformPoints(box.GetCorners()));
// Footer is tested first, so text inside both rectangles counts as footer.
if(footer!=null&&footer.Contains(bounds)){
footerCount++;
}
else if(header!=null&&header.Contains(bounds)){
headerCount++;
}
else{
otherCount++;
}
}
public static List<Artifacter.Range> Compact(List<Artifacter.Range> items){
if(items==null){
return null;
}
List<Artifacter.Range> result=new List<Artifacter.Range>();
foreach(Artifacter.Range item in items){
Artifacter.Range last=result.Count>0?result[result.Count-1]:null;
// For example (3,10,Header) then (11,20,Header) becomes (3,20,Header), altering the input's Range
// object.
if(last!=null&&item.Area==last.Area&&item.Start==last.End+1){
last.End=item.End;
}
else{
result.Add(item);
}
}
return result;
}
public static void Artifact(List<Artifacter.Range> items,ArrayAtom contents){
if(items==null){
return;
}
string footerStart="/Artifact BMC";
string headerStart="/Artifact <</Type/Pagination/Subtype/Header>> BDC";
string end="EMC";
// Inserting from the last range back keeps earlier indices valid; the input list is reversed in
// place.
items.Reverse();
foreach(Artifacter.Range range in items){
contents.InsertRange(range.End+1,ArrayAtom.FromContentStream(end));
string start=range.Area==Artifacter.Range.AreaType.Header?headerStart:footerStart;
contents.InsertRange(range.Start,ArrayAtom.FromContentStream(start));
}
}
[DebuggerDisplay(@"\{ {Start} to {End} of {Area} \}")]
public class Range{
public int Start;
public int End;
public Artifacter.Range.AreaType Area;
public Range(int start,int end,Artifacter.Range.AreaType area){
Start=start;
End=end;
Area=area;
}
public enum AreaType{
Header,
Footer,
}
}
}
}
