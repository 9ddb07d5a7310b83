/*
 * Ties one dictionary entry to the object being validated, so that messages can name both. Most
 * members pass straight through to the wrapped FormatObjectDef. The entry variants build their own
 * arguments: object id, entry name and the caller's text, in that order.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Internal.PdfValidation;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Internal.PdfA;

[StructLayout(LayoutKind.Auto)]
internal struct FormatItemDef
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private FormatObjectDef<ObjectDef> mDef;
    public readonly string Entry;

    /// <summary>
    /// The struct is copied here. Format strings that are later cached through this copy do not
    /// reach the caller's original.
    /// </summary>
    public FormatItemDef(ref FormatObjectDef<ObjectDef> def, string entry)
    {
        mDef = def;
        Entry = entry;
    }

    public ObjectDef Def
        => mDef.Def;

    public IndirectObject Object
        => mDef.Object;

    public ValidationContext Context
        => mDef.Context;

    public string Format
        => mDef.Format;

    public string FormatArg
        => mDef.FormatArg;

    public string EntryFormat
        => mDef.EntryFormat;

    public void AddErrorFormat(PdfAValidator validator, PdfAClause clause, string arg)
        => mDef.AddErrorFormat(validator, clause, arg);

    public void AddWarningFormat(PdfAValidator validator, string arg)
        => mDef.AddWarningFormat(validator, arg);

    public void AddErrorEntryFormat(PdfAValidator validator, PdfAClause clause, string arg)
        => validator.AddErrorFormat(clause, mDef.EntryFormat, new object[] { mDef.Object.ID, Entry, arg });

    public void AddWarningEntryFormat(PdfAValidator validator, string arg)
        => validator.AddWarningFormat(mDef.EntryFormat, new object[] { mDef.Object.ID, Entry, arg });

    /// <summary>
    /// Hands the entry name on as the final argument, so the warning names the entry rather than
    /// the type.
    /// </summary>
    public void AddWarningForUsing(PdfAValidator validator, PdfSpec pdfSpec)
        => mDef.AddWarningForUsing(validator, pdfSpec, Entry);
}
