namespace WebAlvetor.ABCpdf12.Elements;

using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

/// <summary>
/// Typed view over a set-OCG-state action dictionary; entry keys and expected values come from
/// am.bkj lookups, so compare keys only through those calls.
/// </summary>
public class SetOcgStateActionElement : ActionElement
{
    public SetOcgStateActionElement() { }

    public SetOcgStateActionElement(Atom atom, IndirectObject host) : this()
    {
        // A failed Assign throws here rather than leaving a half-bound view that later getters
        // would read from.
        if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
    }

    public SetOcgStateActionElement(IndirectObject obj) : this()
    {
        if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
    }
    /// <summary>
    /// Creates a real instance.
    /// </summary>
    /// <param name="relation">Base element.</param>
    /// <param name="options">Indirect or direct.</param>
    public SetOcgStateActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
        // Default leaves Indirect at whatever the parameterless constructor set, so only an
        // explicit option changes it.
        if (options == CreationOptions.Indirect) Indirect = true;
        if (options == CreationOptions.Direct) Indirect = false;
        // The new dictionary lives in the same host as the relation element, so relation must
        // already be bound or Host will not resolve.
        Create(relation.Host);
    }

    /// <summary>
    /// Indirect is passed so the copy is stored the same way as the source, direct or as its own
    /// object.
    /// </summary>
    public override object Clone() => Clone<SetOcgStateActionElement>(this, Indirect); 

    internal override void GetRequiredEntries(List<string> entries)
    {
        base.GetRequiredEntries(entries);
        // These two keys are added after the base list, so a missing base entry is reported before
        // the action's own ones.
        entries.AddRange(new[] { am.bkj(1512988249), am.bkj(1513020789) });
    }

    public override PDFVersion GetEntryVersion(String entry)
    {
        PDFVersion ver = base.GetEntryVersion(entry);
        // A version set by the base class wins; the local table applies only to keys the base left
        // at Default.
        if (ver != PDFVersion.Default) return ver;

        if (entry == am.bkj(1512988249))
            ver = PDFVersion.PDF10;
        else if (entry == am.bkj(1513020789))
            ver = PDFVersion.PDF10;
        else if (entry == am.bkj(1513020737))
            ver = PDFVersion.PDF10;
        // Keys not listed fall through as Default, which callers read as no version claim from
        // this class.
        return ver;
    }

    public override void Validate(Validation validation)
    {
        try
        {
            // Start returning false stops a dictionary that is already being validated from being
            // checked again, which also ends cycles between objects.
            if (!validation.Start(this)) return;

            base.Validate(validation);
            // ValidationContext is set only after base.Validate, so the base pass runs without it;
            // the finally block clears it again on every exit.
            ValidationContext = validation;

            //@Required - (Required) A name specifying the type of action that this dictionary describes; must be SetOCGState for a set-OCG-state action.
            validation.Start(am.bkj(1512988249));
            string entryS = EntryS;
            if (entryS == null) validation.ReportMissingRequiredEntry();
            // A null value has already been reported as missing, so the value check runs only when
            // the entry exists.
            if (entryS != null && entryS != am.bkj(1512994504)) validation.ReportIncorrectEntryValue(entryS);

            //@Required - (Required) An array that specifies a sequence of state changes to be applied to the optional content groups. The array consists of zero or more state-setting elements followed by zero or more state-changing elements.
            validation.Start(am.bkj(1513020789));
            ArrayElement<Element> state = EntryState;
            if (state == null) validation.ReportMissingRequiredEntry();
            if (state != null)
            {
                // The count is read once, so elements added while the loop runs are not validated
                // in this pass.
                int count = state.Count;
                try
                {
                    // The array sees the context only for the loop and loses it in finally, even
                    // when an element throws.
                    mEntryState.ValidationContext = ValidationContext;
                    for (int i = 0; i < count; i++)
                    {
                        Element el = state[i];
                        // Null slots are skipped, so an unreadable element is never reported from
                        // here.
                        if (el == null) continue;
                        el.Validate(validation);
                    }
                }
                finally { mEntryState.ValidationContext = null; }
            }

            //@Optional - (Required if State contains the name OFF or ON; otherwise optional; PDF 1.6) A flag indicating whether to preserve the ON/OFF status of optional content groups that are members of RBGroups arrays; see "Implementation Notes" in Section 4.10, "Optional Content".
            //If true, the states of optional content groups that are members of RBGroups arrays remain unchanged when the set-OCG-state action is invoked (except for optional content groups that appear in the name array), and the remaining optional content groups are set to the states indicated by the states array.
            //If false, the ON/OFF states of all optional content groups are set according to the states array, ignoring whatever states might be indicated in the RBGroups array;
            validation.Start(am.bkj(1513020737));
            // The value is read so that the read itself goes through the validation context; no
            // rule is checked on it.
            Boolean? PreserveRB = EntryPreserveRB;
        }
        catch (Exception exc) { validation.ReportException(this, exc); }
        finally { ValidationContext = null; validation.Finish(this); }
    }

    #region Entries
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ArrayElement<Element> mEntryState;
    //@Required - (Required) An array that specifies a sequence of state changes to be applied to the optional content groups. The array consists of zero or more state-setting elements followed by zero or more state-changing elements.
    public ArrayElement<Element> EntryState
    {
        // Cached after the first read; ClearCache must drop this field or a changed dictionary
        // would return the old array.
        get => mEntryState ??= GetArrayElement<Element>(am.bkj(1513020789), false, false, false, ElementFactories.AutodetectFactory);

        // The setter stores what SetArrayElement returns, so the cache and the dictionary refer to
        // the same array.
        set => mEntryState = SetArrayElement<Element>(am.bkj(1513020789), false, false, false, ElementFactories.AutodetectFactory, value);
    }

    //@Optional - (Required if State contains the name OFF or ON; otherwise optional; PDF 1.6) A flag indicating whether to preserve the ON/OFF status of optional content groups that are members of RBGroups arrays; see "Implementation Notes" in Section 4.10, "Optional Content".
    //If true, the states of optional content groups that are members of RBGroups arrays remain unchanged when the set-OCG-state action is invoked (except for optional content groups that appear in the name array), and the remaining optional content groups are set to the states indicated by the states array.
    //If false, the ON/OFF states of all optional content groups are set according to the states array, ignoring whatever states might be indicated in the RBGroups array;
    public Boolean? EntryPreserveRB { get => GetBool(am.bkj(1513020737)); set => SetBool(am.bkj(1513020737), value); }

    #endregion

    /// <summary>
    /// Base cache is cleared first, then the array field, so the next access reads the dictionary
    /// again.
    /// </summary>
    public override void ClearCache()
    {
        base.ClearCache();
        mEntryState = null;
    }
}
