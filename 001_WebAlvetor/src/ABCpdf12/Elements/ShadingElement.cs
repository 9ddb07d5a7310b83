namespace WebAlvetor.ABCpdf12.Elements;

using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

/// <summary>
/// Typed view over a shading dictionary; Assign accepts only dictionary atoms.
/// </summary>
public class ShadingElement : Element
{
    public ShadingElement() { }

    public ShadingElement(Atom atom, IndirectObject host) : this()
    {
        if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
    }

    public ShadingElement(IndirectObject obj) : this()
    {
        if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
    }
    public ShadingElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
    {
        if (options == CreationOptions.Indirect) Indirect = true;
        if (options == CreationOptions.Direct) Indirect = false;
        Create(relation.Host);
    }

    public override bool Assign(Atom atom, IndirectObject host)
    {
        // A non-dictionary atom fails Assign, so the constructors taking an atom throw rather than
        // wrap a stream or array.
        return base.Assign(atom, host) && Atom is DictAtom;
    }

    public override object Clone() => Clone<ShadingElement>(this, Indirect); 

    internal override void GetRequiredEntries(List<string> entries)
    {
        base.GetRequiredEntries(entries);
        entries.AddRange(new[] { am.bkj(1513009554), am.bkj(1512977562), });
    }

    public override PDFVersion GetEntryVersion(String entry)
    {
        PDFVersion ver = base.GetEntryVersion(entry);
        // Base versions take priority; every local shading key is reported as PDF 1.0, AntiAlias
        // included, although its comment says PDF 1.4.
        if (ver != PDFVersion.Default) return ver;

        if (entry == am.bkj(1513009554))
            ver = PDFVersion.PDF10;
        else if (entry == am.bkj(1512977562))
            ver = PDFVersion.PDF10;
        else if (entry == am.bkj(1512992560))
            ver = PDFVersion.PDF10;
        else if (entry == am.bkj(1512977165))
            ver = PDFVersion.PDF10;
        else if (entry == am.bkj(1513020758))
            ver = PDFVersion.PDF10;
        return ver;
    }

    public override void Validate(Validation validation)
    {
        try
        {
            // One loop index is declared here and reused by each array loop below.
            int i;
            if (!validation.Start(this)) return;

            base.Validate(validation);
            ValidationContext = validation;

            // Required - (Required) The shading type:
            // 1	Function-based shading
            // 2	Axial shading
            // 3	Radial shading
            // 4	Free-form Gouraud-shaded triangle mesh
            // 5	Lattice-form Gouraud-shaded triangle mesh
            // 6	Coons patch mesh
            // 7	Tensor-product patch mesh
            validation.Start(am.bkj(1513009554));
            Int32? EntryShadingType = this.EntryShadingType;
            // A missing type is reported once; the range check below runs only on a value that
            // exists.
            if (EntryShadingType == null) validation.ReportMissingRequiredEntry();
            if (EntryShadingType != null)
            {
                // Only 1 through 7 pass; 0, negatives and 8 or more are reported as incorrect with
                // the number as text.
                switch (EntryShadingType.Value)
                {
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                        break;
                    default:
                        validation.ReportIncorrectEntryValue(EntryShadingType.ToString());
                        break;
                }
            }


            // Required - (Required) The color space in which color values are expressed. This may be any device, CIE-based, or special color space except a Pattern space.
            validation.Start(am.bkj(1512977562));
            ColorSpaceElement EntryColorSpace = this.EntryColorSpace;
            if (EntryColorSpace == null) validation.ReportMissingRequiredEntry();
            // The colour space validates itself; nothing here rejects a Pattern space.
            if (EntryColorSpace != null) EntryColorSpace.Validate(validation);

            
            // Optional - (Optional) An array of color components appropriate to the color space, specifying a single background color value. If present, this color shall be used, before any painting operation involving the shading, to fill those portions of the area to be painted that lie outside the bounds of the shading object.
            validation.Start(am.bkj(1512992560));
            System.Collections.Generic.IList<Double> EntryBackground = this.EntryBackground;
            if (EntryBackground != null)
            {
                int count = EntryBackground.Count;
                try
                {
                    // The background numbers are only read, not counted against the colour space
                    // components, so a wrong length is not reported here.
                    mEntryBackground.ValidationContext = ValidationContext;
                    for (i = 0; i < count; i++)
                    {
                        Double dbl = EntryBackground[i];
                    }
                }
                finally { mEntryBackground.ValidationContext = null; }
            }


            // Optional - (Optional) An array of four numbers— xmin, xmax, ymin, and ymax—specifying the left, right, bottom, and top coordinates, respectively, of the shading’s bounding box. The coordinates are interpreted in the shading’s target coordinate space.If this entry is present, both the shading dictionary and any content streams referring to it shall specify bounding boxes (see Section 4.8.4, "Bounding Boxes").
            validation.Start(am.bkj(1512977165));
            RectangleElement EntryBBox = this.EntryBBox;
            // The rectangle does its own checks; absence is not an error because the entry is
            // optional.
            if (EntryBBox != null) EntryBBox.Validate(validation);


            // @Optional - (Optional; PDF 1.4) A flag indicating whether to filter the shading function to prevent aliasing artifacts.
            validation.Start(am.bkj(1513020758));
            // Read only so that any read fault is reported through the catch; no value rule
            // applies.
            Boolean? AntiAlias = this.EntryAntiAlias;
        }
        catch (System.Exception exc) { validation.ReportException(this, exc); }
        finally { ValidationContext = null; validation.Finish(this); }
    }

    #region Entries
    // @Required - (Required) The shading type:
    // 1	Function-based shading
    // 2	Axial shading
    // 3	Radial shading
    // 4	Free-form Gouraud-shaded triangle mesh
    // 5	Lattice-form Gouraud-shaded triangle mesh
    // 6	Coons patch mesh
    // 7	Tensor-product patch mesh
    public Int32? EntryShadingType { get => GetNum(am.bkj(1513009554)); set => SetNum(am.bkj(1513009554), value); }

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ColorSpaceElement mEntryColorSpace;
    // Required - (Required) The color space in which color values are expressed. This may be any device, CIE-based, or special color space except a Pattern space.
    public ColorSpaceElement EntryColorSpace
    {
        // Each cached element must be cleared in ClearCache, otherwise edits made through the raw
        // dictionary are not seen.
        get => mEntryColorSpace ??= GetElement<ColorSpaceElement>(am.bkj(1512977562), false, ElementFactories.ColorSpaceFactory);

        set => mEntryColorSpace = SetElement<ColorSpaceElement>(am.bkj(1512977562), false, ElementFactories.ColorSpaceFactory, value);
    }

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected AtomicArrayElement<Double> mEntryBackground;
    // Optional - (Optional) An array of color components appropriate to the color space, specifying a single background color value. If present, this color shall be used, before any painting operation involving the shading, to fill those portions of the area to be painted that lie outside the bounds of the shading object.
    public System.Collections.Generic.IList<Double> EntryBackground
    {
        get => mEntryBackground ??= GetAtomicArrayElement<Double>(am.bkj(1512992560), false, AtomicTypes.Numbers);

        // The current cached array is passed in so the setter can reuse or replace it.
        set => mEntryBackground = SetAtomicArrayElement<Double>(am.bkj(1512992560), AtomicTypes.Numbers, mEntryBackground, value);
    }

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected RectangleElement mEntryBBox;
    // Optional - (Optional) An array of four numbers— xmin, xmax, ymin, and ymax—specifying the left, right, bottom, and top coordinates, respectively, of the shading’s bounding box. The coordinates are interpreted in the shading’s target coordinate space.If this entry is present, both the shading dictionary and any content streams referring to it shall specify bounding boxes (see Section 4.8.4, "Bounding Boxes").
    public RectangleElement EntryBBox
    {
        get => mEntryBBox ??= GetElement<RectangleElement>(am.bkj(1512977165), false, null);

        set => mEntryBBox = SetElement<RectangleElement>(am.bkj(1512977165), false, null, value);
    }

    // @Optional - (Optional; PDF 1.4) A flag indicating whether to filter the shading function to prevent aliasing artifacts.
    public Boolean? EntryAntiAlias { get => GetBool(am.bkj(1513020758)); set => SetBool(am.bkj(1513020758), value); }

    #endregion

    public override void ClearCache()
    {
        base.ClearCache();
        // Background and BBox are cached too and cleared here; AntiAlias and ShadingType read
        // directly and need no clearing.
        mEntryColorSpace = null;
        mEntryBackground = null;
        mEntryBBox = null;
    }
}
