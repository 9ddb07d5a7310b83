/*
 * Bundles an object definition with the object and context under validation. It builds error and
 * warning messages from format strings that are looked up only when first needed. The generic form
 * does the work. The non-generic form wraps it with ObjectDef and can turn it into a more specific
 * definition type. Because the format strings are cached inside the struct, the cache persists
 * only when members are called on the same variable, not on copies.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Internal.PdfValidation;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Internal.PdfA;

[StructLayout(LayoutKind.Auto)]
internal struct FormatObjectDef
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private FormatObjectDef<ObjectDef> mDef;

    public FormatObjectDef(ObjectDef def, IndirectObject obj, ValidationContext context)
        => mDef = new FormatObjectDef<ObjectDef>(def, obj, context);

    public FormatObjectDef(ObjectDef def, IndirectObject obj, ValidationContext context, string format, string formatArg)
        => mDef = new FormatObjectDef<ObjectDef>(def, obj, context, format, formatArg);

    public FormatObjectDef(ref FormatObjectDef<ObjectDef> def, ValidationContext context)
        => mDef = new FormatObjectDef<ObjectDef>(ref def, context);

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

    /// <summary>
    /// The cast fails at run time if Def is not a DefT.
    /// </summary>
    public FormatObjectDef<DefT> ToDef<DefT>()
        where DefT : ObjectDef
    { return new FormatObjectDef<DefT>(ref mDef); }

    public void AddErrorFormat(PdfAValidator validator, PdfAClause clause, string arg)
        => mDef.AddErrorFormat(validator, clause, arg);

    public void AddWarningForUsing(PdfAValidator validator)
        => mDef.AddWarningForUsing(validator);
}

[StructLayout(LayoutKind.Auto)]
internal struct FormatObjectDef<DefT> where DefT : ObjectDef
{
    public readonly DefT Def;
    public readonly IndirectObject Object;
    public readonly ValidationContext Context;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string mFormat;
    public readonly string FormatArg;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string mEntryFormat;

    public FormatObjectDef(DefT def, IndirectObject obj, ValidationContext context)
    {
        Def = def;
        Object = obj;
        Context = context;
        mFormat = null;
        FormatArg = null;
        mEntryFormat = null;
    }

    public FormatObjectDef(DefT def, IndirectObject obj, ValidationContext context, string format, string formatArg)
    {
        Def = def;
        Object = obj;
        Context = context;
        mFormat = format;
        FormatArg = formatArg;
        mEntryFormat = null;
    }

    public FormatObjectDef(ref FormatObjectDef<ObjectDef> def)
    {
        Def = (DefT)def.Def;
        Object = def.Object;
        Context = def.Context;
        mFormat = def.mFormat;
        FormatArg = def.FormatArg;
        mEntryFormat = def.mEntryFormat;
    }

    public FormatObjectDef(ref FormatObjectDef<ObjectDef> def, ValidationContext context)
    {
        // Def comes from the new context, not from the copied value. Object and cached formats are
        // still copied.
        Def = (DefT)context.Def;
        Object = def.Object;
        Context = context;
        mFormat = def.mFormat;
        FormatArg = def.FormatArg;
        mEntryFormat = def.mEntryFormat;
    }

    public string Format
    {
        get
        {
            // Computed from the definition's capitalised type name on first read, then kept.
            if (mFormat == null)
                mFormat = PdfAValidator.GetFormat(Def.CapTypeName);
            return mFormat;
        }
    }

    public string EntryFormat
    {
        get
        {
            if (mEntryFormat == null)
                mEntryFormat = PdfAValidator.GetEntryFormat(ref mFormat, FormatArg, Def.CapTypeName);
            return mEntryFormat;
        }
    }

    public FormatObjectDef<ObjectDef> ToDef()
    {
        // Cached format strings carry over to the result, so it does not look them up again.
        FormatObjectDef<ObjectDef> result = new FormatObjectDef<ObjectDef>(Def, Object, Context, mFormat, FormatArg);
        result.mEntryFormat = mEntryFormat;
        return result;
    }

    /// <summary>
    /// Format arguments are the object id, FormatArg and the caller's text, in that order.
    /// </summary>
    public void AddErrorFormat(PdfAValidator validator, PdfAClause clause, string arg)
        => validator.AddErrorFormat(clause, Format, new object[] { Object.ID, FormatArg, arg });

    public void AddWarningFormat(PdfAValidator validator, string arg)
        => validator.AddWarningFormat(Format, new object[] { Object.ID, FormatArg, arg });

    /// <summary>
    /// Passes the cached field, which is still null if Format has not been read yet, rather than
    /// the lazy property.
    /// </summary>
    public void AddTypeError(PdfAValidator validator, PdfAClause clause)
        => validator.AddTypeError(Def, mFormat, FormatArg, clause, Object);

    public void AddWarningForUsing(PdfAValidator validator)
        => validator.AddWarningForUsing(Def.PdfSpec, Format, Object.ID, FormatArg, Def.TypeName, true);

    public void AddWarningForUsing(PdfAValidator validator, PdfSpec pdfSpec, string arg10)
        => validator.AddWarningForUsing(pdfSpec, Format, Object.ID, FormatArg, arg10, false);
}
