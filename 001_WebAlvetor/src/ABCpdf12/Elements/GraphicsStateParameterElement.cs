/*
 * Wraps a dictionary atom held by an IndirectObject host and exposes its entries as typed,
 * nullable properties. It also reports the PDF version each entry key belongs to and checks the
 * dictionary in a validation pass. Scalar entries read and write straight through GetReal, GetNum,
 * GetBool and GetName. Array, function, halftone and mask entries are wrapped once and cached in
 * protected m-fields. Entries that may hold either a name or an object pick their wrapper type
 * from the resolved atom on first read. Validate reads each entry through these properties,
 * lending the current ValidationContext to cached array wrappers while their items are checked,
 * and ClearCache drops every cached wrapper so the next read rebuilds it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
namespace WebAlvetor.ABCpdf12.Elements
{
/// <summary>
/// Element subclass whose atom must be a DictAtom: the Assign(atom, host) override rejects any
/// other atom, and the adopting constructors throw when assignment fails.
/// </summary>
public class GraphicsStateParameterElement : Element
{
public GraphicsStateParameterElement()
: base()
{
}
public GraphicsStateParameterElement(Atom atom, IndirectObject host)
: this()
{
// Throws when base assignment fails or the atom is not a dictionary, so this constructor only
// yields an instance wrapping a dictionary atom.
if (!Assign(atom, host))
{
throw new ArgumentException(am.bkj(1512992882));
}
}
public GraphicsStateParameterElement(IndirectObject obj)
: this()
{
// Uses the single-argument Assign overload; a false result throws instead of leaving a
// half-assigned element.
if (!Assign(obj))
{
throw new ArgumentException(am.bkj(1512992830));
}
}
/// <summary>
/// Creates a new object in the host of relation, so a null relation throws NullReferenceException.
/// Indirect and Direct set the Indirect flag before Create is called; Default leaves the flag as
/// the base constructor set it.
/// </summary>
public GraphicsStateParameterElement(Element relation, CreationOptions options = CreationOptions.Default)
: this()
{
if (options == CreationOptions.Indirect)
{
Indirect = true;
}
if (options == CreationOptions.Direct)
{
Indirect = false;
}
Create(relation.Host);
}
public override bool Assign(Atom atom, IndirectObject host)
{
// Base assignment runs first so Atom is populated before the type test; both must succeed for a
// true result.
return base.Assign(atom, host) && Atom is DictAtom;
}
#pragma warning disable 1591
public override object Clone()
{
// Copies through Element.Clone, passing the current Indirect flag.
return Element.Clone(this, Indirect);
}
/// <summary>
/// The base answer wins when it is nonzero; only a zero base result reaches the lookup below. The
/// lookup dispatches on key length, then on one character, so each key meets at most two string
/// comparisons. Null or unknown keys fall through and return the base result, which is the zero
/// value. For example, a four-character key starting with 'T' is compared with a single fixed key
/// and yields PDF10 on a match.
/// </summary>
public override PDFVersion GetEntryVersion(string entry)
{
PDFVersion a = base.GetEntryVersion(entry);
if ((int)a != 0)
{
return a;
}
if (entry != null)
{
int n = entry.Length;
switch (n)
{
case 4:
switch (entry[0])
{
case 'F':
if (entry == am.bkj(1512967825))
{
return PDFVersion.PDF13;
}
break;
case 'T':
if (entry == am.bkj(1512978064))
{
return PDFVersion.PDF10;
}
break;
case 'U':
if (entry == am.bkj(1513007510))
{
return PDFVersion.PDF13;
}
break;
}
break;
case 2:
// Two-character keys switch on the second character, not the first; the many empty cases simply
// break and end with the zero result.
switch (entry[1])
{
case 'A':
if (entry == am.bkj(1513011857))
{
return PDFVersion.PDF10;
}
if (entry == am.bkj(1512994773))
{
return PDFVersion.PDF14;
}
break;
case 'B':
break;
case 'C':
if (entry == am.bkj(1513007482))
{
return PDFVersion.PDF13;
}
break;
case 'D':
break;
case 'E':
break;
case 'F':
break;
case 'G':
if (entry == am.bkj(1512993865))
{
return PDFVersion.PDF10;
}
break;
case 'H':
break;
case 'I':
if (entry == am.bkj(1512993862))
{
return PDFVersion.PDF13;
}
break;
case 'J':
if (entry == am.bkj(1513007475))
{
return PDFVersion.PDF13;
}
break;
case 'K':
if (entry == am.bkj(1513007371))
{
return PDFVersion.PDF14;
}
break;
case 'L':
if (entry == am.bkj(1513007432))
{
return PDFVersion.PDF13;
}
if (entry == am.bkj(1513007425))
{
return PDFVersion.PDF13;
}
break;
case 'M':
if (entry == am.bkj(1513007410))
{
return PDFVersion.PDF13;
}
// This key's version depends on the stored value: a resolved array adds PDF20Deprecated to PDF14,
// and any other value gives PDF14 alone. Host is only dereferenced when DictAtom is present; with
// no DictAtom the result is plain PDF14.
if (entry == am.bkj(1512994766))
{
Atom blendMode = DictAtom != null ? Host.Resolve(DictAtom[am.bkj(1512994766)]) : null;
return blendMode is ArrayAtom ? PDFVersion.PDF14 | PDFVersion.PDF20Deprecated : PDFVersion.PDF14;
}
break;
case 'N':
break;
case 'O':
break;
case 'P':
if (entry == am.bkj(1513007454))
{
return PDFVersion.PDF10;
}
break;
case 'Q':
break;
case 'R':
if (entry == am.bkj(1513007404))
{
// Results can combine flags with |, so one key can carry both a version and PDF20Deprecated.
return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
}
break;
case 'S':
break;
case 'T':
if (entry == am.bkj(1513007397))
{
return PDFVersion.PDF10;
}
break;
case 'U':
break;
case 'V':
break;
case 'W':
if (entry == am.bkj(1513007469))
{
return PDFVersion.PDF13;
}
break;
case 'a':
if (entry == am.bkj(1512994780))
{
return PDFVersion.PDF14;
}
break;
case 'p':
if (entry == am.bkj(1513007447))
{
return PDFVersion.PDF13;
}
break;
}
break;
case 3:
switch (entry[0])
{
case 'A':
if (entry == am.bkj(1512998513))
{
return PDFVersion.PDF14;
}
break;
case 'B':
if (entry == am.bkj(1513007390))
{
return PDFVersion.PDF13;
}
break;
case 'H':
if (entry == am.bkj(1513008888))
{
return PDFVersion.PDF20;
}
break;
case 'O':
if (entry == am.bkj(1513007360))
{
return PDFVersion.PDF13;
}
break;
case 'T':
if (entry == am.bkj(1513008866))
{
return PDFVersion.PDF13 | PDFVersion.PDF20Deprecated;
}
break;
case 'U':
if (entry == am.bkj(1513007380))
{
return PDFVersion.PDF10;
}
break;
}
break;
case 1:
if (entry == am.bkj(1512994389))
{
return PDFVersion.PDF13;
}
break;
case 5:
if (entry == am.bkj(1512975174))
{
return PDFVersion.PDF14;
}
break;
case 14:
if (entry == am.bkj(1513008886))
{
return PDFVersion.PDF20;
}
break;
}
}
return a;
}
/// <summary>
/// When validation.Start(this) returns false the method returns at once. Otherwise each entry key
/// is opened with validation.Start(key) and its value is read through the matching property. Scalar
/// entries are only read, while name values are compared with allowed names and mismatches go to
/// ReportIncorrectEntryValue. Nested elements validate themselves.
/// </summary>
public override void Validate(Validation validation)
{
try
{
if (!validation.Start(this))
{
return;
}
base.Validate(validation);
// Set after base.Validate so the array wrappers below can be given the same context; the outer
// finally clears it.
ValidationContext = validation;
validation.Start(am.bkj(1512978064));
{
string val = EntryType;
// A missing entry (null) passes; any other name than the single allowed one is reported.
if (val != am.bkj(1512977546) && val != null)
{
validation.ReportIncorrectEntryValue(val);
}
}
validation.Start(am.bkj(1513007469));
{
var val = EntryLW;
}
validation.Start(am.bkj(1513007482));
{
var val = EntryLC;
}
validation.Start(am.bkj(1513007475));
{
var val = EntryLJ;
}
validation.Start(am.bkj(1513007432));
{
var val = EntryML;
}
validation.Start(am.bkj(1512994389));
{
// Reading EntryD fills mEntryD through the getter, so inside this null check the field is the same
// non-null wrapper as val.
ArrayElement<Element> val = EntryD;
if (val != null)
{
int c_0 = val.Count;
try
{
// The context is lent to the wrapper only for the loop and removed in finally even if an item
// throws; null items are skipped.
mEntryD.ValidationContext = ValidationContext;
for (int i_0 = 0; i_0 < c_0; i_0++)
{
Element val_0_0 = val[i_0];
if (val_0_0 != null)
{
#pragma warning disable 0612
val_0_0.Validate(validation);
#pragma warning restore 0612
}
}
}
finally
{
mEntryD.ValidationContext = null;
}
}
}
validation.Start(am.bkj(1512993862));
{
string val = EntryRI;
// Four names or absence are accepted; anything else is reported.
if (val != am.bkj(1513008859) && val != am.bkj(1513008806) && val != am.bkj(1512994644) && val != am.bkj(1513008781) && val != null)
{
validation.ReportIncorrectEntryValue(val);
}
}
validation.Start(am.bkj(1513007454));
{
var val = EntryOP;
}
validation.Start(am.bkj(1513007447));
{
var val = Entry_op;
}
validation.Start(am.bkj(1513007360));
{
var val = EntryOPM;
}
validation.Start(am.bkj(1512967825));
{
// Same lending pattern as EntryD; each non-null item validates itself as whatever type the factory
// produced.
ArrayElement<Element> val = EntryFont;
if (val != null)
{
int c_1 = val.Count;
try
{
mEntryFont.ValidationContext = ValidationContext;
for (int i_1 = 0; i_1 < c_1; i_1++)
{
Element val_1_0 = val[i_1];
if (val_1_0 != null)
{
#pragma warning disable 0612
val_1_0.Validate(validation);
#pragma warning restore 0612
}
}
}
finally
{
mEntryFont.ValidationContext = null;
}
}
}
validation.Start(am.bkj(1512993865));
{
// EntryBG only holds a function wrapper, so it is validated directly when present.
FunctionElement val = EntryBG;
if (val != null)
{
val.Validate(validation);
}
}
validation.Start(am.bkj(1513007390));
{
// EntryBG2 may be a name or a function; a name must equal its one allowed value, and either form
// is then validated.
var val = EntryBG2;
if (val != null && val is Element && val.Atom is NameAtom)
{
string n_0 = ((NameAtom)val.Atom).Text;
if (n_0 != am.bkj(1513008786) && n_0 != null)
{
validation.ReportIncorrectEntryValue(n_0);
}
}
if (val != null && val is Element)
{
val.Validate(validation);
}
}
validation.Start(am.bkj(1513007380));
{
FunctionElement val = EntryUCR;
if (val != null)
{
val.Validate(validation);
}
}
validation.Start(am.bkj(1513007510));
{
var val = EntryUCR2;
if (val != null && val is Element && val.Atom is NameAtom)
{
string n_2 = ((NameAtom)val.Atom).Text;
if (n_2 != am.bkj(1513008786) && n_2 != null)
{
validation.ReportIncorrectEntryValue(n_2);
}
}
if (val != null && val is Element)
{
val.Validate(validation);
}
}
validation.Start(am.bkj(1513007404));
{
// A name must match its one allowed value; a non-name value is then walked as an array or
// validated as a single function.
var val = EntryTR;
if (val != null && val is Element && val.Atom is NameAtom)
{
string n_3 = ((NameAtom)val.Atom).Text;
if (n_3 != am.bkj(1512983572) && n_3 != null)
{
validation.ReportIncorrectEntryValue(n_3);
}
}
// The transfer entry may be a name, an array of functions or a single function; the generic
// ArrayElement form is walked item by item, and a single function element is validated itself.
if (val != null && val.GetType().IsGenericType && val.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
{
// The cast matches the ArrayElement<FunctionElement> that the EntryTR getter builds for array
// atoms.
IList<FunctionElement> val_3 = (IList<FunctionElement>)val;
if (val_3 != null)
{
int c_4 = val_3.Count;
for (int i_4 = 0; i_4 < c_4; i_4++)
{
FunctionElement val_5_0 = val_3[i_4];
if (val_5_0 != null)
{
#pragma warning disable 0612
val_5_0.Validate(validation);
#pragma warning restore 0612
}
}
}
}
else if (val is FunctionElement)
{
val.Validate(validation);
}
}
validation.Start(am.bkj(1513008866));
{
var val = EntryTR2;
if (val != null && val is Element && val.Atom is NameAtom)
{
string n_5 = ((NameAtom)val.Atom).Text;
// Unlike EntryTR, two names are accepted here, plus absence.
if (n_5 != am.bkj(1512983572) && n_5 != am.bkj(1513008786) && n_5 != null)
{
validation.ReportIncorrectEntryValue(n_5);
}
}
if (val != null && val.GetType().IsGenericType && val.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
{
IList<FunctionElement> val_6 = (IList<FunctionElement>)val;
if (val_6 != null)
{
int c_7 = val_6.Count;
for (int i_7 = 0; i_7 < c_7; i_7++)
{
FunctionElement val_8_0 = val_6[i_7];
if (val_8_0 != null)
{
#pragma warning disable 0612
val_8_0.Validate(validation);
#pragma warning restore 0612
}
}
}
}
else if (val is FunctionElement)
{
val.Validate(validation);
}
}
validation.Start(am.bkj(1513007397));
{
// A non-name value comes from the getter as a HalftoneElement and validates itself.
var val = EntryHT;
if (val != null && val is Element && val.Atom is NameAtom)
{
string n_8 = ((NameAtom)val.Atom).Text;
if (n_8 != am.bkj(1513008786) && n_8 != null)
{
validation.ReportIncorrectEntryValue(n_8);
}
}
if (val != null && val is Element)
{
val.Validate(validation);
}
}
validation.Start(am.bkj(1513007425));
{
var val = EntryFL;
}
validation.Start(am.bkj(1513007410));
{
var val = EntrySM;
}
validation.Start(am.bkj(1513011857));
{
var val = EntrySA;
}
validation.Start(am.bkj(1512994766));
{
// Each non-null name in EntryBM is checked against a fixed set. A match continues with the next
// item; anything unmatched falls out of the switches to ReportIncorrectEntryValue.
IList<string> val = EntryBM;
if (val != null)
{
int c_9 = val.Count;
try
{
mEntryBM.ValidationContext = ValidationContext;
for (int i_9 = 0; i_9 < c_9; i_9++)
{
string n_9 = val[i_9];
if (n_9 != null)
{
// Dispatch is on length, then on one character, so each name meets at most one string comparison.
// For example, a five-character name reaches only the case-5 comparison and is reported if it
// differs.
switch (n_9.Length)
{
case 6:
switch (n_9[0])
{
case 'D':
if (n_9 == am.bkj(1512994708))
{
continue;
}
break;
case 'N':
if (n_9 == am.bkj(1512994702))
{
continue;
}
break;
case 'S':
if (n_9 == am.bkj(1512994715))
{
continue;
}
break;
}
break;
case 10:
// Ten-character names are told apart by their fourth character (index 3), not the first.
switch (n_9[3])
{
case 'f':
if (n_9 == am.bkj(1512994631))
{
continue;
}
break;
case 'i':
if (n_9 == am.bkj(1512994597))
{
continue;
}
break;
case 'o':
if (n_9 == am.bkj(1512994678))
{
continue;
}
break;
case 'p':
if (n_9 == am.bkj(1512994657))
{
continue;
}
break;
case 'u':
if (n_9 == am.bkj(1512994644))
{
continue;
}
break;
}
break;
case 7:
switch (n_9[0])
{
case 'L':
if (n_9 == am.bkj(1512994583))
{
continue;
}
break;
case 'O':
if (n_9 == am.bkj(1512994565))
{
continue;
}
break;
}
break;
case 9:
switch (n_9[0])
{
case 'C':
if (n_9 == am.bkj(1512994017))
{
continue;
}
break;
case 'E':
if (n_9 == am.bkj(1512994001))
{
continue;
}
break;
case 'H':
if (n_9 == am.bkj(1512994033))
{
continue;
}
break;
case 'S':
if (n_9 == am.bkj(1512993985))
{
continue;
}
break;
}
break;
case 8:
if (n_9 == am.bkj(1512994570))
{
continue;
}
break;
case 3:
if (n_9 == am.bkj(1512993953))
{
continue;
}
break;
case 5:
if (n_9 == am.bkj(1512993983))
{
continue;
}
break;
}
validation.ReportIncorrectEntryValue(n_9);
continue;
}
}
}
finally
{
mEntryBM.ValidationContext = null;
}
}
}
validation.Start(am.bkj(1512975174));
{
// A name value is not compared with any list here; any present value, name or mask, is validated.
var val = EntrySMask;
if (val != null && val is Element && val.Atom is NameAtom)
{
string n_10 = ((NameAtom)val.Atom).Text;
}
if (val != null && val is Element)
{
val.Validate(validation);
}
}
validation.Start(am.bkj(1512994773));
{
var val = EntryCA;
}
validation.Start(am.bkj(1512994780));
{
var val = Entry_ca;
}
validation.Start(am.bkj(1512998513));
{
var val = EntryAIS;
}
validation.Start(am.bkj(1513007371));
{
var val = EntryTK;
}
validation.Start(am.bkj(1513008886));
{
// Three names or absence are accepted; any other name is reported.
string n_12 = EntryUseBlackPtComp;
if ((n_12 != am.bkj(1513008748) && n_12 != am.bkj(1513008741) && n_12 != am.bkj(1513008786)) && n_12 != null)
{
validation.ReportIncorrectEntryValue(n_12);
}
}
validation.Start(am.bkj(1513008888));
{
// Exactly two numbers are expected. Any other count is reported with 2 as the expected count and
// the actual count, and the items themselves are only read.
IList<double> val = EntryHTO;
if (val != null)
{
int c_13 = val.Count;
if (c_13 != 2)
{
validation.ReportIncorrectNumberOfEntries(2, c_13);
}
try
{
mEntryHTO.ValidationContext = ValidationContext;
for (int i_13 = 0; i_13 < c_13; i_13++)
{
double val_13_0 = val[i_13];
}
}
finally
{
mEntryHTO.ValidationContext = null;
}
}
}
}
catch (Exception ex)
{
// Any exception from reading or validating an entry becomes a report against this element rather
// than leaving the method.
validation.ReportException(this, ex);
}
finally
{
// Runs on every exit path, including the early return after Start(this) is false, so Finish is
// called even then.
ValidationContext = null;
validation.Finish(this);
}
}
#pragma warning restore 1591
/// <summary>
/// Scalar entries such as this one have no cache: every get and set goes straight to the
/// dictionary, and the setter forwards a null value to SetName unchanged.
/// </summary>
public string EntryType
{
get
{
return GetName(am.bkj(1512978064));
}
set
{
SetName(am.bkj(1512978064), value);
}
}
public double? EntryLW
{
get
{
return GetReal(am.bkj(1513007469));
}
set
{
SetReal(am.bkj(1513007469), value);
}
}
public int? EntryLC
{
get
{
return GetNum(am.bkj(1513007482));
}
set
{
SetNum(am.bkj(1513007482), value);
}
}
public int? EntryLJ
{
get
{
return GetNum(am.bkj(1513007475));
}
set
{
SetNum(am.bkj(1513007475), value);
}
}
public double? EntryML
{
get
{
return GetReal(am.bkj(1513007432));
}
set
{
SetReal(am.bkj(1513007432), value);
}
}
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected ArrayElement<Element> mEntryD;
public ArrayElement<Element> EntryD
{
get
{
if (mEntryD == null)
{
// Built on first read; later reads return the same wrapper until ClearCache or the setter replaces
// it.
mEntryD = GetArrayElement<Element>(am.bkj(1512994389), false, false, false, ElementFactories.AutodetectFactory);
}
return mEntryD;
}
set
{
// Stores what SetArrayElement returns, so the cache and the dictionary refer to the same wrapper.
mEntryD = SetArrayElement<Element>(am.bkj(1512994389), false, false, false, ElementFactories.AutodetectFactory, value);
}
}
public string EntryRI
{
get
{
return GetName(am.bkj(1512993862));
}
set
{
SetName(am.bkj(1512993862), value);
}
}
public bool? EntryOP
{
get
{
return GetBool(am.bkj(1513007454));
}
set
{
SetBool(am.bkj(1513007454), value);
}
}
public bool? Entry_op
{
get
{
return GetBool(am.bkj(1513007447));
}
set
{
SetBool(am.bkj(1513007447), value);
}
}
public int? EntryOPM
{
get
{
return GetNum(am.bkj(1513007360));
}
set
{
SetNum(am.bkj(1513007360), value);
}
}
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected ArrayElement<Element> mEntryFont;
public ArrayElement<Element> EntryFont
{
get
{
if (mEntryFont == null)
{
// Built like EntryD, except that the first Boolean argument is true.
mEntryFont = GetArrayElement<Element>(am.bkj(1512967825), true, false, false, ElementFactories.AutodetectFactory);
}
return mEntryFont;
}
set
{
mEntryFont = SetArrayElement<Element>(am.bkj(1512967825), true, false, false, ElementFactories.AutodetectFactory, value);
}
}
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected FunctionElement mEntryBG;
public FunctionElement EntryBG
{
get
{
if (mEntryBG == null)
{
mEntryBG = GetElement<FunctionElement>(am.bkj(1512993865), false, ElementFactories.AutodetectFactory);
}
return mEntryBG;
}
set
{
mEntryBG = SetElement<FunctionElement>(am.bkj(1512993865), false, ElementFactories.AutodetectFactory, value);
}
}
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected Element mEntryBG2;
public Element EntryBG2
{
// a_1 keeps the raw atom and a_2 its resolved value. A name wraps the raw atom in a plain Element;
// anything else becomes a FunctionElement. When the entry is absent the cache stays null, so every
// read repeats the lookup.
get
{
if (mEntryBG2 == null)
{
Atom a_1 = DictAtom[am.bkj(1513007390)];
Atom a_2 = Host.Resolve(a_1);
if (a_2 != null)
{
if (a_2 is NameAtom)
{
mEntryBG2 = new Element(a_1, Host);
}
else
{
mEntryBG2 = GetElement<FunctionElement>(am.bkj(1513007390), false, ElementFactories.AutodetectFactory);
}
}
}
return mEntryBG2;
}
set
{
// Order matters: a value whose atom is a name is stored as a plain Element before the
// FunctionElement test. Null reaches SetElement with a null factory and value.
if (value != null && value.Atom is NameAtom)
{
mEntryBG2 = SetElement<Element>(am.bkj(1513007390), false, ElementFactories.AutodetectFactory, value);
}
else if (value is FunctionElement)
{
mEntryBG2 = SetElement<FunctionElement>(am.bkj(1513007390), false, ElementFactories.AutodetectFactory, value as FunctionElement);
}
else if (value != null)
{
mEntryBG2 = SetElement<Element>(am.bkj(1513007390), false, ElementFactories.AutodetectFactory, value);
}
else
{
mEntryBG2 = SetElement<Element>(am.bkj(1513007390), false, null, null);
}
}
}
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected FunctionElement mEntryUCR;
public FunctionElement EntryUCR
{
get
{
if (mEntryUCR == null)
{
mEntryUCR = GetElement<FunctionElement>(am.bkj(1513007380), false, ElementFactories.AutodetectFactory);
}
return mEntryUCR;
}
set
{
mEntryUCR = SetElement<FunctionElement>(am.bkj(1513007380), false, ElementFactories.AutodetectFactory, value);
}
}
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected Element mEntryUCR2;
public Element EntryUCR2
{
get
{
if (mEntryUCR2 == null)
{
// Same name-or-function resolution as EntryBG2, keyed on its own entry.
Atom a_3 = DictAtom[am.bkj(1513007510)];
Atom a_4 = Host.Resolve(a_3);
if (a_4 != null)
{
if (a_4 is NameAtom)
{
mEntryUCR2 = new Element(a_3, Host);
}
else
{
mEntryUCR2 = GetElement<FunctionElement>(am.bkj(1513007510), false, ElementFactories.AutodetectFactory);
}
}
}
return mEntryUCR2;
}
set
{
if (value != null && value.Atom is NameAtom)
{
mEntryUCR2 = SetElement<Element>(am.bkj(1513007510), false, ElementFactories.AutodetectFactory, value);
}
else if (value is FunctionElement)
{
mEntryUCR2 = SetElement<FunctionElement>(am.bkj(1513007510), false, ElementFactories.AutodetectFactory, value as FunctionElement);
}
else if (value != null)
{
mEntryUCR2 = SetElement<Element>(am.bkj(1513007510), false, ElementFactories.AutodetectFactory, value);
}
else
{
mEntryUCR2 = SetElement<Element>(am.bkj(1513007510), false, null, null);
}
}
}
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected Element mEntryTR;
public Element EntryTR
{
get
{
// Three shapes are handled: a name, an array built as ArrayElement<FunctionElement> (which
// Validate's cast depends on), or a single function.
if (mEntryTR == null)
{
Atom a_5 = DictAtom[am.bkj(1513007404)];
Atom a_6 = Host.Resolve(a_5);
if (a_6 != null)
{
if (a_6 is NameAtom)
{
mEntryTR = new Element(a_5, Host);
}
else if (a_6 is ArrayAtom)
{
mEntryTR = GetArrayElement<FunctionElement>(am.bkj(1513007404), false, true, false, ElementFactories.AutodetectFactory);
}
else
{
mEntryTR = GetElement<FunctionElement>(am.bkj(1513007404), false, ElementFactories.AutodetectFactory);
}
}
}
return mEntryTR;
}
set
{
if (value != null && value.Atom is NameAtom)
{
// Name values take precedence over the FunctionElement check, as in the other mixed-type setters.
mEntryTR = SetElement<Element>(am.bkj(1513007404), false, ElementFactories.AutodetectFactory, value);
}
else if (value is FunctionElement)
{
// A lone FunctionElement is stored directly as a single function.
mEntryTR = SetElement<FunctionElement>(am.bkj(1513007404), false, ElementFactories.AutodetectFactory, value as FunctionElement);
}
else if (value != null)
{
mEntryTR = SetElement<Element>(am.bkj(1513007404), false, ElementFactories.AutodetectFactory, value);
}
else
{
mEntryTR = SetElement<Element>(am.bkj(1513007404), false, null, null);
}
}
}
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected Element mEntryTR2;
public Element EntryTR2
{
get
{
// Same three-way resolution as EntryTR, for the second transfer key.
if (mEntryTR2 == null)
{
Atom a_7 = DictAtom[am.bkj(1513008866)];
Atom a_8 = Host.Resolve(a_7);
if (a_8 != null)
{
if (a_8 is NameAtom)
{
mEntryTR2 = new Element(a_7, Host);
}
else if (a_8 is ArrayAtom)
{
mEntryTR2 = GetArrayElement<FunctionElement>(am.bkj(1513008866), false, true, false, ElementFactories.AutodetectFactory);
}
else
{
mEntryTR2 = GetElement<FunctionElement>(am.bkj(1513008866), false, ElementFactories.AutodetectFactory);
}
}
}
return mEntryTR2;
}
set
{
if (value != null && value.Atom is NameAtom)
{
mEntryTR2 = SetElement<Element>(am.bkj(1513008866), false, ElementFactories.AutodetectFactory, value);
}
else if (value is FunctionElement)
{
mEntryTR2 = SetElement<FunctionElement>(am.bkj(1513008866), false, ElementFactories.AutodetectFactory, value as FunctionElement);
}
else if (value != null)
{
mEntryTR2 = SetElement<Element>(am.bkj(1513008866), false, ElementFactories.AutodetectFactory, value);
}
else
{
mEntryTR2 = SetElement<Element>(am.bkj(1513008866), false, null, null);
}
}
}
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected Element mEntryHT;
public Element EntryHT
{
get
{
// Non-name values become HalftoneElement rather than FunctionElement.
if (mEntryHT == null)
{
Atom a_9 = DictAtom[am.bkj(1513007397)];
Atom a_10 = Host.Resolve(a_9);
if (a_10 != null)
{
if (a_10 is NameAtom)
{
mEntryHT = new Element(a_9, Host);
}
else
{
mEntryHT = GetElement<HalftoneElement>(am.bkj(1513007397), false, ElementFactories.AutodetectFactory);
}
}
}
return mEntryHT;
}
set
{
if (value != null && value.Atom is NameAtom)
{
mEntryHT = SetElement<Element>(am.bkj(1513007397), false, ElementFactories.AutodetectFactory, value);
}
else if (value is HalftoneElement)
{
mEntryHT = SetElement<HalftoneElement>(am.bkj(1513007397), false, ElementFactories.AutodetectFactory, value as HalftoneElement);
}
else if (value != null)
{
mEntryHT = SetElement<Element>(am.bkj(1513007397), false, ElementFactories.AutodetectFactory, value);
}
else
{
mEntryHT = SetElement<Element>(am.bkj(1513007397), false, null, null);
}
}
}
public double? EntryFL
{
get
{
return GetReal(am.bkj(1513007425));
}
set
{
SetReal(am.bkj(1513007425), value);
}
}
public double? EntrySM
{
get
{
return GetReal(am.bkj(1513007410));
}
set
{
SetReal(am.bkj(1513007410), value);
}
}
public bool? EntrySA
{
get
{
return GetBool(am.bkj(1513011857));
}
set
{
SetBool(am.bkj(1513011857), value);
}
}
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected AtomicArrayElement<string> mEntryBM;
public IList<string> EntryBM
{
get
{
if (mEntryBM == null)
{
// Names are held as an atomic string array. The setter passes the current cached wrapper together
// with the new value.
mEntryBM = GetAtomicArrayElement<string>(am.bkj(1512994766), true, AtomicTypes.Names);
}
return mEntryBM;
}
set
{
mEntryBM = SetAtomicArrayElement<string>(am.bkj(1512994766), AtomicTypes.Names, mEntryBM, value);
}
}
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected Element mEntrySMask;
public Element EntrySMask
{
get
{
if (mEntrySMask == null)
{
Atom a_11 = DictAtom[am.bkj(1512975174)];
Atom a_12 = Host.Resolve(a_11);
if (a_12 != null)
{
if (a_12 is NameAtom)
{
mEntrySMask = new Element(a_11, Host);
}
else
{
// Non-name values are wrapped as SoftMaskElement with a null factory. The other mixed entries pass
// the autodetect factory instead.
mEntrySMask = GetElement<SoftMaskElement>(am.bkj(1512975174), false, null);
}
}
}
return mEntrySMask;
}
set
{
if (value != null && value.Atom is NameAtom)
{
mEntrySMask = SetElement<Element>(am.bkj(1512975174), false, ElementFactories.AutodetectFactory, value);
}
else if (value is SoftMaskElement)
{
// The SoftMaskElement branch also passes a null factory, matching the getter.
mEntrySMask = SetElement<SoftMaskElement>(am.bkj(1512975174), false, null, value as SoftMaskElement);
}
else if (value != null)
{
mEntrySMask = SetElement<Element>(am.bkj(1512975174), false, ElementFactories.AutodetectFactory, value);
}
else
{
mEntrySMask = SetElement<Element>(am.bkj(1512975174), false, null, null);
}
}
}
public double? EntryCA
{
get
{
return GetReal(am.bkj(1512994773));
}
set
{
SetReal(am.bkj(1512994773), value);
}
}
public double? Entry_ca
{
get
{
return GetReal(am.bkj(1512994780));
}
set
{
SetReal(am.bkj(1512994780), value);
}
}
public bool? EntryAIS
{
get
{
return GetBool(am.bkj(1512998513));
}
set
{
SetBool(am.bkj(1512998513), value);
}
}
public bool? EntryTK
{
get
{
return GetBool(am.bkj(1513007371));
}
set
{
SetBool(am.bkj(1513007371), value);
}
}
public string EntryUseBlackPtComp
{
get
{
// Read as a raw name; Validate accepts three values or absence.
return GetName(am.bkj(1513008886));
}
set
{
SetName(am.bkj(1513008886), value);
}
}
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected AtomicArrayElement<double> mEntryHTO;
public IList<double> EntryHTO
{
get
{
if (mEntryHTO == null)
{
// Numbers are held as an atomic double array; Validate expects exactly two items.
mEntryHTO = GetAtomicArrayElement<double>(am.bkj(1513008888), false, AtomicTypes.Numbers);
}
return mEntryHTO;
}
set
{
mEntryHTO = SetAtomicArrayElement<double>(am.bkj(1513008888), AtomicTypes.Numbers, mEntryHTO, value);
}
}
#pragma warning disable 1591
/// <summary>
/// Clears the base cache, then every cached wrapper, so the next property read rebuilds it from the
/// current dictionary. Without this, wrappers would keep reflecting the dictionary as it was when
/// they were first read.
/// </summary>
public override void ClearCache()
{
base.ClearCache();
mEntryD = null;
mEntryFont = null;
mEntryBG = null;
mEntryBG2 = null;
mEntryUCR = null;
mEntryUCR2 = null;
mEntryTR = null;
mEntryTR2 = null;
mEntryHT = null;
mEntryBM = null;
mEntrySMask = null;
mEntryHTO = null;
}
private static class FactoryCache
{
public static Element.Factory DefaultFactory;
}
#pragma warning restore 1591
}
}
