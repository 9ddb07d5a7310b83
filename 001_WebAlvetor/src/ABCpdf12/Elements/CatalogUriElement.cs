/*
 * Wraps a PDF dictionary that has one string entry, exposed through EntryBase, on top of the
 * shared Element machinery. Construction either binds to an existing atom or object, rejecting
 * anything that is not a dictionary, or creates a new element in a related element's host.
 * Validate reads the single entry while ValidationContext is set, so the getter reports any
 * problem into that validation.
 */
using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
#pragma warning disable 1591
namespace WebAlvetor.ABCpdf12.Elements {
public class CatalogUriElement : Element {
#region uiproperties
#endregion uiproperties
#region construction/destruction
    public CatalogUriElement() {}
    /// <summary>
    /// A failed Assign, including a non-dictionary atom, throws ArgumentException, so no half-bound
    /// instance escapes the constructor.
    /// </summary>
    public CatalogUriElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882)); }
    public CatalogUriElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }
    public CatalogUriElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
    /// <summary>
    /// base.Assign runs first and &amp;&amp; short-circuits, so the dictionary check only looks at
    /// an atom the base has already accepted.
    /// </summary>
    public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom; }
    public override Object Clone() { return Element.Clone(this, Indirect); }
    #endregion construction/destruction
    #region entries
    /// <summary>
    /// The base class answers first; only when it returns Unknown does this class map its own key
    /// to PDF 1.0, and every other key stays Unknown.
    /// </summary>
    public override PDFVersion GetEntryVersion(string entry) { PDFVersion @base = base.GetEntryVersion(entry); if (@base != PDFVersion.Unknown) return @base; if (entry == am.bkj(1512992467)) { @base = PDFVersion.PDF10; } return @base; }
    /// <summary>
    /// An early return after Start(this) still runs the finally block, so Finish(this) is called
    /// and ValidationContext is cleared on every path.
    /// </summary>
    public override void Validate(Validation validation) {try{if (!validation.Start(this))return;
base.Validate(validation);
ValidationContext = validation;

validation.Start(am.bkj(1512992467));
var _ = EntryBase;
            }catch(Exception e){validation.ReportException(this, e);}finally{ValidationContext = null;validation.Finish(this);}}
    public string EntryBase { get { return GetString(am.bkj(1512992467)); } set { SetString(am.bkj(1512992467), value); } }
    #endregion entries
    public override void ClearCache() { base.ClearCache(); }
}}
#pragma warning restore 1591
