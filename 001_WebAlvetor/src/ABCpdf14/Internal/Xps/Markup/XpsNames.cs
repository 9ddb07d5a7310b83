/*
 * Names holds the element and attribute names of the markup. Dotted names such as Path.Fill are
 * XAML property elements, which carry a value as a child element when it is too complex for an
 * attribute. Plain names are elements or attributes. StaticResourceExtension and
 * BrushURIReferenceEnding wrap a resource key into a reference. Strings and XpsStrings hold
 * message keys, whose values equal their names, and the text format of a matrix.
 */
namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup;

/// <summary>
/// Element and attribute names of the XPS (fixed page) markup that the writer emits, and the static
/// resource reference syntax.
/// </summary>
internal static class Names
{
    /// <summary>
    /// Closes what StaticResourceExtension opens: the key "b0" becomes "{StaticResource b0}".
    /// </summary>
    public const string BrushURIReferenceEnding = "}";
    public const string Center = "Center";
    /// <summary>
    /// The clip geometry is given as a child of the Path rather than as the Clip attribute.
    /// </summary>
    public const string ClipPath = "Path.Clip";
    public const string Data = "Data";
    public const string DataPath = "Path.Data";
    public const string EndPoint = "EndPoint";
    public const string Fill = "Fill";
    public const string FillPath = "Path.Fill";
    public const string FillRule = "FillRule";
    public const string GradientOrigin = "GradientOrigin";
    public const string IsClosed = "IsClosed";
    public const string IsFilled = "IsFilled";
    public const string IsStroked = "IsStroked";
    public const string LinearGradientBrush = "LinearGradientBrush";
    /// <summary>
    /// The stop elements are nested inside this property element of the brush.
    /// </summary>
    public const string LinearGradientStops = "LinearGradientBrush.GradientStops";
    /// <summary>
    /// An attached property that FixedPage defines and that is set on another element, such as a
    /// Path, to make it a link.
    /// </summary>
    public const string NavigateUri = "FixedPage.NavigateUri";
    public const string Opacity = "Opacity";
    public const string OpacityMask = "OpacityMask";
    public const string OpacityMaskPath = "Path.OpacityMask";
    public const string Path = "Path";
    public const string PathFigure = "PathFigure";
    public const string PathGeometry = "PathGeometry";
    public const string Points = "Points";
    public const string PolyBezierSegment = "PolyBezierSegment";
    public const string PolyLineSegment = "PolyLineSegment";
    public const string PolyQuadraticBezierSegment = "PolyQuadraticBezierSegment";
    public const string RadialGradientBrush = "RadialGradientBrush";
    public const string RadialGradientStops = "RadialGradientBrush.GradientStops";
    public const string RadiusX = "RadiusX";
    public const string RadiusY = "RadiusY";
    public const string RenderTransform = "RenderTransform";
    public const string SolidColorBrush = "SolidColorBrush";
    public const string StartPoint = "StartPoint";
    /// <summary>
    /// The trailing space separates the keyword from the key that follows it.
    /// </summary>
    public const string StaticResourceExtension = "{StaticResource ";
    public const string Stroke = "Stroke";
    public const string StrokeDashArray = "StrokeDashArray";
    public const string StrokeDashCap = "StrokeDashCap";
    public const string StrokeDashOffset = "StrokeDashOffset";
    public const string StrokeEndLineCap = "StrokeEndLineCap";
    public const string StrokeLineJoin = "StrokeLineJoin";
    public const string StrokeMiterLimit = "StrokeMiterLimit";
    public const string StrokePath = "Path.Stroke";
    public const string StrokeStartLineCap = "StrokeStartLineCap";
    public const string StrokeThickness = "StrokeThickness";
    public const string Transform = "Transform";
    public const string VisualBrush = "VisualBrush";
    public const string VisualBrushVisual = "VisualBrush.Visual";
}

/// <summary>
/// Stand-in for the markup messages, which are not part of the source: each message is its own key. The
/// matrix format is the XPS matrix syntax, m11,m12,m21,m22,offsetX,offsetY.
/// </summary>
internal static class Strings
{
    /// <summary>
    /// Six placeholders in the order m11, m12, m21, m22, offsetX, offsetY. A scale of 2 moved by
    /// (10, 20) gives "2,0,0,2,10,20". Numbers must use '.' as the decimal separator, because the
    /// comma here separates values.
    /// </summary>
    public const string MatrixString = "{0},{1},{2},{3},{4},{5}";
    /// <summary>
    /// The value is the key itself, so a message built from it shows only the key's name.
    /// </summary>
    public const string LineSegmentMissingPoints = "LineSegmentMissingPoints";
    public const string MakePointInvalidArgument = "MakePointInvalidArgument";
    public const string MakePointsInvalidArgument = "MakePointsInvalidArgument";
    public const string MakeRectInvalidArgument = "MakeRectInvalidArgument";
}

/// <summary>
/// Stand-in for the XPS writer messages: each message is its own key.
/// </summary>
internal static class XpsStrings
{
    /// <summary>
    /// Like the keys in Strings, each value is its own name.
    /// </summary>
    public const string XpsColorProfileUriNotAvailable = "XpsColorProfileUriNotAvailable";
    public const string XpsGlyphsFontUriNotAvailable = "XpsGlyphsFontUriNotAvailable";
    public const string XpsImageUriNotAvailable = "XpsImageUriNotAvailable";
    public const string XpsUnknownColorType = "XpsUnknownColorType";
}
