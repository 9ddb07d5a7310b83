/*
 * Represents one XPS path element: its geometry, fill, stroke, clip, transform and stroke styling,
 * written out as markup. Add first writes plain attributes and leaves out those that hold their
 * default values. It then offers the opacity mask, fill and stroke the chance to write themselves
 * as attributes. Any brush that declines is written afterwards as a property child element.
 * Geometry is kept either as an abbreviated data string or as a PathGeometry object, and setting
 * one clears the other, so only one form is emitted.
 */
namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup;

using System.Xml;

#region Path

internal sealed class Path : Element {
    public enum ELineCap {
        Flat,
        Round,
        Square,
        Triangle
    }

    public enum ELineJoin {
        Miter,
        Bevel,
        Round
    }

    private string abbreviatedData;
    private PathGeometry data;
    private Brush fill;
    private Matrix renderTransform;
    private PathGeometry clip;
    private Brush stroke;
    private double[] strokeDashArray;
    private ELineCap strokeDashCap;
    private double strokeDashOffset;
    private ELineCap strokeEndLineCap;
    private ELineCap strokeStartLineCap;
    private ELineJoin strokeLineJoin;
    /// <summary>
    /// These defaults of 10 and 1 are the same values that Add compares against and leaves out of
    /// the markup.
    /// </summary>
    private double strokeMiterLimit = 10;
    private double strokeThickness = 1;
    private string navigateUri;

    public Path() { }

    public override void Add(XpsDocumentResources resources, XmlWriter xmlWriter) {
        xmlWriter.WriteStartElement(Names.Path);
        AddKey(resources, xmlWriter);
        if (RenderTransform != null) xmlWriter.WriteAttributeString(Names.RenderTransform, RenderTransform.ToString());
        if (AbbreviatedData != null) xmlWriter.WriteAttributeString(Names.Data, AbbreviatedData);
        if (Opacity != 1.0f) xmlWriter.WriteAttributeString(Names.Opacity, StringHelper.MakeString(Opacity));

        // Dash cap and offset are written only together with a dash array, whatever their own
        // values.
        if (StrokeDashArray != null) {
            xmlWriter.WriteAttributeString(Names.StrokeDashArray, StringHelper.MakeString(StrokeDashArray));
            xmlWriter.WriteAttributeString(Names.StrokeDashCap, StrokeDashCap.ToString());
            xmlWriter.WriteAttributeString(Names.StrokeDashOffset, StringHelper.MakeString(StrokeDashOffset));
        }

        if (StrokeEndLineCap != ELineCap.Flat) xmlWriter.WriteAttributeString(Names.StrokeEndLineCap, StrokeEndLineCap.ToString());

        if (StrokeStartLineCap != ELineCap.Flat) xmlWriter.WriteAttributeString(Names.StrokeStartLineCap, StrokeStartLineCap.ToString());

        if (StrokeLineJoin != ELineJoin.Miter) xmlWriter.WriteAttributeString(Names.StrokeLineJoin, StrokeLineJoin.ToString());

        // The miter limit is written only when the join is Miter and the limit differs from 10.
        // With any other join the limit is dropped.
        if (StrokeLineJoin == ELineJoin.Miter && StrokeMiterLimit != 10) xmlWriter.WriteAttributeString(Names.StrokeMiterLimit, StringHelper.MakeString(StrokeMiterLimit));

        if (StrokeThickness != 1) xmlWriter.WriteAttributeString(Names.StrokeThickness, StringHelper.MakeString(StrokeThickness));

        if (NavigateUri != null) xmlWriter.WriteAttributeString(Names.NavigateUri, NavigateUri);

        // Every attribute-form write must finish here, before the first child element below,
        // because XmlWriter rejects attributes once element content has started. These flags
        // record which brushes still need a child element.
        var wroteOpacityMaskAsAttribute = false;
        var wroteFillAsAttribute = false;
        var wroteStrokeAsAttribute = false;

        // When AddAsAttribute returns false, the brush has written nothing and must be nested as a
        // child instead. A solid brush with no key and opacity below 1 is one such case.
        if (OpacityMask != null && OpacityMask.AddAsAttribute(Names.OpacityMask, resources, xmlWriter)) wroteOpacityMaskAsAttribute = true;

        if (Fill != null && Fill.AddAsAttribute(Names.Fill, resources, xmlWriter)) wroteFillAsAttribute = true;

        if (Stroke != null && Stroke.AddAsAttribute(Names.Stroke, resources, xmlWriter)) wroteStrokeAsAttribute = true;

        // Child elements are written in the order clip, opacity mask, fill, stroke, data.
        if (Clip != null) {
            xmlWriter.WriteStartElement(Names.ClipPath);
            Clip.Add(resources, xmlWriter);
            xmlWriter.WriteEndElement();
        }

        if (OpacityMask != null && !wroteOpacityMaskAsAttribute) {
            xmlWriter.WriteStartElement(Names.OpacityMaskPath);
            OpacityMask.Add(resources, xmlWriter);
            xmlWriter.WriteEndElement();
        }

        if (Fill != null && !wroteFillAsAttribute) {
            xmlWriter.WriteStartElement(Names.FillPath);
            Fill.Add(resources, xmlWriter);
            xmlWriter.WriteEndElement();
        }

        if (Stroke != null && !wroteStrokeAsAttribute) {
            xmlWriter.WriteStartElement(Names.StrokePath);
            Stroke.Add(resources, xmlWriter);
            xmlWriter.WriteEndElement();
        }

        // Data is written as a child only when it is set. Since setting AbbreviatedData clears
        // Data, at most one of the data attribute and the data child appears.
        if (Data != null) {
            xmlWriter.WriteStartElement(Names.DataPath);
            Data.Add(resources, xmlWriter);
            xmlWriter.WriteEndElement();
        }

        xmlWriter.WriteEndElement();
        WriteNewLine(xmlWriter);
    }

    /// <summary>
    /// Setting either geometry form nulls the other, so assigning Data after AbbreviatedData
    /// discards the string.
    /// </summary>
    public string AbbreviatedData {
        get => abbreviatedData;
        set {
            abbreviatedData = value;
            data = null;
        }
    }

    public PathGeometry Data {
        get => data;
        set {
            data = value;
            abbreviatedData = null;
        }
    }

    public Brush Fill {
        get => fill;
        set => fill = value;
    }

    public Matrix RenderTransform {
        get => renderTransform;
        set => renderTransform = value;
    }

    public PathGeometry Clip {
        get => clip;
        set => clip = value;
    }

    public Brush Stroke {
        get => stroke;
        set => stroke = value;
    }

    public double[] StrokeDashArray {
        get => strokeDashArray;
        set => strokeDashArray = value;
    }

    public ELineCap StrokeDashCap {
        get => strokeDashCap;
        set => strokeDashCap = value;
    }

    public double StrokeDashOffset {
        get => strokeDashOffset;
        set => strokeDashOffset = value;
    }

    public ELineCap StrokeEndLineCap {
        get => strokeEndLineCap;
        set => strokeEndLineCap = value;
    }

    public ELineCap StrokeStartLineCap {
        get => strokeStartLineCap;
        set => strokeStartLineCap = value;
    }

    public ELineJoin StrokeLineJoin {
        get => strokeLineJoin;
        set => strokeLineJoin = value;
    }

    public double StrokeMiterLimit {
        get => strokeMiterLimit;
        set => strokeMiterLimit = value;
    }

    public double StrokeThickness {
        get => strokeThickness;
        set => strokeThickness = value;
    }

    public string NavigateUri {
        get => navigateUri;
        set => navigateUri = value;
    }
}

#endregion
