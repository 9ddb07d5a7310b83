/*
 * Binds a field dictionary that adds no entries beyond those of FieldElement, so it contributes
 * only construction paths and cloning. The parameterless constructor marks the element indirect,
 * every other constructor chains to it, and among these constructors only CreationOptions.Direct
 * turns that off.
 */
using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
#pragma warning disable 1591
namespace WebAlvetor.ABCpdf12.Elements {
public class CheckboxFieldElement : FieldElement {
#region uiproperties
#endregion uiproperties
#region construction/destruction
    public CheckboxFieldElement() {Indirect = true;}
    /// <summary>
    /// Assign is inherited unchanged, so whatever FieldElement accepts binds here; a failure throws
    /// ArgumentException.
    /// </summary>
    public CheckboxFieldElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882)); }
    public CheckboxFieldElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }
    public CheckboxFieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
    /// <summary>
    /// Clone keeps the current Indirect setting of this instance.
    /// </summary>
    public override Object Clone() { return Element.Clone(this, Indirect); }
    #endregion construction/destruction
    public override void ClearCache() { base.ClearCache(); }
}}
#pragma warning restore 1591
