using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Internal.Drawing {
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
internal sealed class Canvas : ICanvas, IDisposable {
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public struct AlphaConstruct : System.IComparable<AlphaConstruct>, IEquatable<AlphaConstruct> { public double Alpha;
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public AlphaConstruct(double a) { Alpha = a; }
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public override bool Equals(object obj)
{ if (obj is AlphaConstruct) { AlphaConstruct x = (AlphaConstruct)obj; return Alpha == x.Alpha; } else { return false; } }
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public override int GetHashCode()
{ return Alpha.GetHashCode(); }
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public int CompareTo(AlphaConstruct v) { return Alpha.CompareTo(v.Alpha); }
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public bool Equals(AlphaConstruct v) { return Alpha.Equals(v.Alpha); }
};
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public struct FontConstruct : IEquatable<FontConstruct>
{ public NFont Font; public FontUse FontUse;
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public FontConstruct(NFont font, FontUse fontUse) { Font = font; FontUse = fontUse; }
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public bool Equals(FontConstruct v) { return Font.Equals(v.Font); } };
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
[Flags]
public enum FontUseFlags : int {
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
None = 0,
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
Vertical = 1 << 0,
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
Embed = 1 << 1,
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
Subset = 1 << 2 };
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public sealed class FontUse
{ public LanguageType Lang; public FontUseFlags Flags; public int Id;
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public FontUse(LanguageType lang) { Lang = lang; Id = 0; }
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public bool EmbedsSubset { get { return (Flags & (FontUseFlags.Embed | FontUseFlags.Subset)) == (FontUseFlags.Embed | FontUseFlags.Subset); } }
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public SortedSet<char> Chars;
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public void AddFont(NDoc doc, NFont font) { var lang = Lang.ToString();
if ((Flags & FontUseFlags.Embed) != 0) { Id = doc.EmbedFont(font, null, lang, (Flags & FontUseFlags.Vertical) != 0, (Flags & FontUseFlags.Subset) != 0, false); }
else { Id = doc.AddFont(font, null, lang, (Flags & FontUseFlags.Vertical) != 0); }}}
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public sealed class StreamWrite : IDisposable {
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public Canvas Canvas; public Content Content;
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public NIndirectObject.WriteStreamDelegate Write;
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public NDoc.WriteStringDelegate WriteStr;
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public ContentState CState; public NFont Font; public FontUse FontUse; public int TextRenderMode;
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public StreamWrite(Canvas canvas, Content content) { Canvas = canvas; Content = content; }
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public void Dispose() {
// make sure we don't have any callbacks to the older passed ContentStream instance still
Write = null;
WriteStr = null; }
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public void SetDelegate() {
// The callbacks are set only once. Dispose clears them, so a later call sets them again.
if (Write == null) { WriteStr = OnWriteString; Write = OnWriteStream; }}
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public void SetFont(ContentState cstate, NFont font, int renderMode) {
CState = cstate;
// A font change drops the cached FontUse, so it is looked up again lazily for the new font.
if (Font != font) { FontUse = null; Font = font; }
TextRenderMode = renderMode; }
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public FontUse GetFontUse() { if (FontUse == null) { FontUse = Canvas.GetFontUse(Font); } return FontUse; }
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
private int OnWriteStream(nint data, long length, int kind, nint context) {
switch (kind) {
case 0: Content.WriteStream(data, length); return 0;
// Kind 1 asks for the font resource name. Before the name is written, the render mode is synced
// with the content state so the text shows as intended.
case 1: // make sure we've chosen a usable FontUse
if (FontUse == null) { FontUse = Canvas.GetFontUse(Font); }
// make sure the text render mode is right to start with
if (CState.TextState.RenderMode != TextRenderMode) { Content.SetTextRenderMode(TextRenderMode); CState.TextState.RenderMode = TextRenderMode; }
Content.WriteFontResName(new FontConstruct(Font, FontUse)); return 1;
default: return 0; }}
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
private void OnWriteString(nint chars, int count, int flags, nint context) {
// Each UTF-16 character is two bytes, so the i-th character is read at byte offset i*2. Every
// character drawn is recorded for subset embedding.
if (count <= 0) { return; }
if (FontUse == null) { FontUse = Canvas.GetFontUse(Font); }
if (FontUse.Chars == null) { FontUse.Chars = new SortedSet<char>(); }
for (var i = 0; i < count; i++) { // each char
var ch = SafeUtils.Marshal_ReadChar(chars, i * 2);
FontUse.Chars.Add(ch); }}}
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
internal readonly Doc _doc;
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly Resources _resources;
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)] private int _objectId;
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)] private int _contentId;
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)] private double _horzRes;
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)] private double _vertRes;
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)] private double _yConversion;
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)] private double _originX;
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)] private double _originY;
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)] private RectV _bounds;
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)] private ColorV _backdrop = ColorV.White;
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)] private InterpolationModeT _interpolationMode;
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)] private SmoothingModeT _smoothingMode;
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)] private TextRenderingHintT _textRenderingHint;
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)] private SharedCache _cache;
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
internal Graphics _g;
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
internal bool BitmapDifferentToXImage = false;
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public struct SharedCacheV {
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)] private NTextStyle _textStyle;
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public NTextStyle TextStyle { get {
if (_textStyle.IsNull) { _textStyle = NTextStyle.New(); }
return _textStyle; }}
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public void Dispose() {
// The native text style is deleted once and reset, so a second Dispose does nothing.
if (!_textStyle.IsNull) { _textStyle.Delete(); _textStyle = default; }}}
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
private Canvas() {}
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
private Canvas(Doc doc, Resources resources, int objectId, int contentId) { _doc = doc; _resources = resources; this._objectId = objectId; this._contentId = contentId; }
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public static Canvas FromPage(Doc doc, Resources docRes, int page, double horzRes, double vertRes)
{ var canvas = new Canvas(doc, docRes, page, 0);
canvas.UpdateDimensions(horzRes, vertRes);
// translate document rendering settings into drawing ones
if (!canvas._doc.Rendering.AntiAliasImages) { canvas._interpolationMode = InterpolationModeT.NearestNeighbor; }
if (!canvas._doc.Rendering.AntiAliasPolygons) { canvas._smoothingMode = SmoothingModeT.None; }
if (!canvas._doc.Rendering.AntiAliasText) { canvas._textRenderingHint = TextRenderingHintT.SingleBitPerPixelGridFit; }
return canvas; }
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public static Canvas FromDimensions(double width, double height, double? hres, double? vres)
{ var doc = new Doc();
var horzres = hres ?? 96; var vertres = vres ?? 96;
// Pixel sizes become points at 72 per inch. For example, 960 pixels at the default 96 dpi gives
// 720 points.
doc.MediaBox.SetSides(0, 0, width * (72 / horzres), height * (72 / vertres));
doc.Page = doc.AddPage();
// we can use most of the canvas implementation, but the resources aren't shared
// with anything forever, hence the new Resources()
return Canvas.FromPage(doc, new Resources(doc), doc.Page, horzres, vertres); }
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public void UpdateDimensions(double horzRes, double vertRes)
{ var mediaBox = _doc.MediaBox;
this._horzRes = horzRes; this._vertRes = vertRes; this._yConversion = mediaBox.Top;
this._originX = mediaBox.Left; this._originY = mediaBox.Bottom;
this._bounds.X = mediaBox.Left; this._bounds.Y = mediaBox.Bottom; this._bounds.Width = mediaBox.Width; this._bounds.Height = mediaBox.Height; }
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public bool FlushGraphics()
{ if (_g == null) { return false; }
// make sure current graphics are finished off
_g.Flush(FlushIntentionT.Complete, null);
// true means a pending draw was flushed
return true; }
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public bool NeedsFlush() { return _g != null && _g.Content.DrawCount > 0; }
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public WebAlvetor.ABCpdf14.Objects.Page Page { get { return _doc.ObjectSoup[_doc.Page] as WebAlvetor.ABCpdf14.Objects.Page; }}
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public CanvasFormat RawFormat { get { return CanvasFormat.Pdf; }}
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public FrameDim PrimaryFrameDim { get { return FrameDim.Page; }}
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public double HorzRes { get { return _horzRes; }}
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public double VertRes { get { return _vertRes; }}
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public double Width { get { return _bounds.Width; }}
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public double Height { get { return _bounds.Height; }}
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public double YConversion { get { return _yConversion; }}
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public double OriginX { get { return _originX; }}
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public double OriginY { get { return _originY; }}
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public RectV Bounds { get { return _bounds; }}
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public ColorV Backdrop { get { return _backdrop; } set { _backdrop = value; }}
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public InterpolationModeT InterpolationMode { get { return _interpolationMode; }}
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public SmoothingModeT SmoothingMode { get { return _smoothingMode; }}
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public TextRenderingHintT TextRenderingHint { get { return _textRenderingHint; }}
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public SharedCache Cache { get {
if (_cache == null) { _cache = new SharedCache(); }
return _cache; }}
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public void Dispose() {
// we don't own the resources, only release the cached text style
if (_cache != null) { _cache.CanvasCache.Dispose(); }}
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public int GetFrameCount(FrameDim dim) { return dim == FrameDim.Page ? _doc.PageCount : 0; }
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public void SelectActiveFrame(FrameDim dim, int i)
{ if (dim != FrameDim.Page) { throw new ArgumentException("highly unlikely"); }
// Frames are counted from zero, while page numbers are counted from one.
_doc.PageNumber = i + 1; }
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public void AddActiveFrame(FrameDim dim, int i)
{ if (dim != FrameDim.Page) { throw new ArgumentException("highly unlikely"); }
_doc.Page = _doc.AddPage(i + 1); }
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public void SetAntiAliasImages(InterpolationModeT interpolation)
{ _doc.Rendering.AntiAliasImages = interpolation != InterpolationModeT.NearestNeighbor; }
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public void SetAntiAliasPolygons(SmoothingModeT smoothing)
{ _doc.Rendering.AntiAliasPolygons = smoothing != SmoothingModeT.None && smoothing != SmoothingModeT.HighSpeed; }
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public void SetAntiAliasText(TextRenderingHintT textRendering)
{ _doc.Rendering.AntiAliasText = textRendering != TextRenderingHintT.SingleBitPerPixelGridFit && textRendering != TextRenderingHintT.SingleBitPerPixel; }
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public int GetGStateFillAlpha(AlphaConstruct construct) {
// Each alpha value maps to one graphics state, so repeated alphas reuse the same state. The map is
// created on first use.
if (_resources.FillAlphaMap == null || !_resources.FillAlphaMap.TryGetValue(construct, out var gstateId)) {
gstateId = Content.NewGStateFillAlpha(this, construct); if (_resources.FillAlphaMap == null) { _resources.FillAlphaMap = new SortedDictionary<AlphaConstruct, int>(); }
_resources.FillAlphaMap.Add(construct, gstateId); }
return gstateId; }
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public int GetGStateStrokeAlpha(AlphaConstruct construct) {
if (_resources.StrokeAlphaMap == null || !_resources.StrokeAlphaMap.TryGetValue(construct, out var gstateId)) {
gstateId = Content.NewGStateStrokeAlpha(this, construct); if (_resources.StrokeAlphaMap == null) { _resources.StrokeAlphaMap = new SortedDictionary<AlphaConstruct, int>(); }
_resources.StrokeAlphaMap.Add(construct, gstateId); }
return gstateId; }
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public int GetFont(FontConstruct construct)
{ // make sure the font id is resolved
// An Id of zero means the font is not yet in the document, so it is added on first use and the Id
// is kept in the shared FontUse.
if (construct.FontUse.Id == 0) { construct.FontUse.AddFont(_doc.mDoc, construct.Font); }
// make sure its the right id
var fontId = construct.FontUse.Id;
// any subset encoding info
if (fontId != 0 && construct.FontUse.EmbedsSubset && !ListUtil.IsNullOrEmpty(construct.FontUse.Chars)) {
var count = construct.FontUse.Chars.Count;
// Below 2048 characters the set is copied into one null-terminated array. The terminator slot is
// extra, and the count passed excludes it.
if (count < 2048) { // fast path for small sets
var chars = new char[count + 1];
construct.FontUse.Chars.CopyTo(chars, 0); chars[count] = '\0';
_doc.mDoc.SetInfoArr(fontId, "EncodedChars", chars, count); }
else { // more expensive path that uses an intermediate string builder
var builder = new System.Text.StringBuilder(2048);
foreach (var ch in construct.FontUse.Chars) {
// The builder is sent to the document each time it reaches its capacity, and the characters are
// passed on in chunks. The final call below sends whatever is left over, which may be nothing.
if (builder.Length >= builder.Capacity) { _doc.mDoc.SetInfoBuilder(fontId, "EncodedChars", builder); builder.Clear(); }
builder.Append(ch);
}
// we don't know if there is anything left
_doc.mDoc.SetInfoBuilder(fontId, "EncodedChars", builder); }
// we've used the values
construct.FontUse.Chars.Clear(); }
// ensure we don't evaporate while C++ is accessing
System.GC.KeepAlive(_doc);
return fontId; }
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public FontUse GetFontUse(NFont font) {
if (!_resources.FontUseMap.TryGetValue(font, out var fontUse)) {
var lang = LanguageType.Latin;
var langs = font.GetOptionString(XMethod.DoubleByteLangs, 0);
if (langs != null) {
var languages = XUtils.StringToLanguages(langs);
foreach (var language in languages) {
// Any language other than Latin makes the font use Unicode. Otherwise Latin is the default.
if (language != LanguageType.Latin) { lang = LanguageType.Unicode; break; }}}
// new font use
fontUse = new FontUse(lang);
// Embeddable fonts are always embedded as subsets, which is what makes GetFont send the characters
// used.
if (font.Embeddable) { fontUse.Flags |= FontUseFlags.Embed | FontUseFlags.Subset; }
_resources.FontUseMap.Add(font, fontUse); }
return fontUse; }
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public string GetImage(UniqueID image, System.Func<XImage> getXImage) {
var resource = _resources.FindResource(image);
if (resource == null) {
// image hasn't been registered yet, add it now
var imageId = _doc.AddImageObject(getXImage.Invoke(), true, true, true);
// An image id of zero means the image could not be added, and null is returned so no name is
// written.
if (imageId == 0) { return null; }
// map a form xobject onto the unit square
if (_doc.ObjectSoup[imageId] is FormXObject xobj) {
// The form is mapped onto the unit square so it draws like an image, which the current transform
// then scales.
xobj.Matrix = new XTransform(xobj.BBox, XRect.FromSides(0, 0, 1, 1)); }
resource = _resources.AddResource(image, imageId); }
// finally get the nice name
var name = default(string); resource.Images.TryGetValue(_objectId, out name);
if (name == null) {
// unable to find a name for it, generate one that is specific for this page in the likely case page resources are newly minted
name = _doc.ObjectSoup.Catalog.AddResourceInternal(_doc.ObjectSoup[_objectId], _doc.ObjectSoup[resource.ID], "Resources", "XObject", "im");
resource.Images[_objectId] = name; }
// we have a name
return name; }
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public string GetPattern(UniqueID image, System.Func<XImage> getXImage) {
var resource = _resources.FindResource(image);
if (resource == null) {
// image hasn't been registered yet, add it now
var patternId = _doc.AddPattern(getXImage.Invoke()); if (patternId == 0) { return null; }
resource = _resources.AddResource(image, patternId); }
var name = default(string); resource.Patterns.TryGetValue(_objectId, out name);
if (name == null) {
// unable to find a name for it, generate one that is specific for this page in the likely case it is newly minted
name = _doc.ObjectSoup.Catalog.AddResourceInternal(_doc.ObjectSoup[_objectId], _doc.ObjectSoup[resource.ID], "Resources", "Pattern", "pa");
resource.Patterns[_objectId] = name; }
// we have a name
return name; }
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public string GetPattern(BrushV brush) {
// only linear gradient brushes are drawn as patterns
if (!(brush is LinearGradBrushV)) { return null; }
// hash lookup
var resource = _resources.FindResource(brush);
if (resource == null) {
// brush hasn't been registered yet, add it now
var patternId = AddPattern(brush);
if (patternId == 0) { return null; }
resource = _resources.AddResource(brush, patternId); }
// finally get the nice name
var name = default(string); resource.Patterns.TryGetValue(_objectId, out name);
if (name == null) {
// unable to find a name for it, generate one that is specific for this page in the likely case it is newly minted
name = _doc.ObjectSoup.Catalog.AddResourceInternal(_doc.ObjectSoup[_objectId], _doc.ObjectSoup[resource.ID], "Resources", "Pattern", "pa");
resource.Patterns[_objectId] = name; }
// we have a name
return name; }
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public int AddPattern(BrushV brush) {
// Only two-colour linear gradients are built. Other brushes and other colour counts throw.
if (!(brush is LinearGradBrushV linear)) { throw new NotSupportedException(); }
// The unit segment from (0,0) to (1,0) is mapped through the brush transform to give the shading
// axis.
var coords = new RectV(0, 0, 1, 0); coords = linear.Transform.TransformRect(coords);
if (linear.LinearColors.Length != 2) { throw new ArgumentException("incorrect, this must be a 2 color (start and end) gradient to be supported"); }
var startColor = linear.LinearColors[0]; var endColor = linear.LinearColors[1];
if (startColor.ColorSpace != endColor.ColorSpace) { throw new ArgumentException("incorrect, the 2 colors of the gradient must be of the same type"); }
var functionId = _doc.AddObject($"<</FunctionType 2 /Domain[0 1] /C0[{TextUtils.MakeString(startColor)}] /C1[{TextUtils.MakeString(endColor)}] /N 1>>");
var shadingPatternId = _doc.AddObject($"<</PatternType 2 /Shading<</ShadingType 2 /ColorSpace/{TextUtils.MakeString(startColor.ColorSpace)} /Coords[{TextUtils.MakeStringLtrb(coords)}] /Function {functionId} 0 R /Extend[false false]>>>>");
// The stream length of 9 must match the bytes of "/tp scn" plus the CRLF that follows it.
// Changing the stream text means updating the length too.
return _doc.AddObject($"<</Resources<</Shading<</tp {shadingPatternId} 0 R>>>> /PatternType 1 /Length 9 /PaintType 2 /TilingType 1 /BBox[0 0 1 1] /YStep 1 /XStep 1>>stream\r\n/tp scn\r\nendstream"); }
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public void Clear()
{ // make sure all pending graphics flushed, if any
FlushGraphics();
// clear flag
BitmapDifferentToXImage = false;
// now we can clear out data
if (_objectId != 0) {
// clear the content space
if (_doc.ObjectSoup[_objectId] is Page) {
// On a page, the content is emptied and the content id reset to zero. PrepareToWrite then makes a
// new content stream for that page.
_doc.SetInfo(_objectId, "Contents", "null");
_contentId = 0; }
else {
(_doc.ObjectSoup[_objectId] as FormXObject).ClearData();
// A form XObject is cleared and its id dropped, so PrepareToWrite creates a new form.
_objectId = 0; }
// flush any active resources
_resources.ClearImages(_objectId); }}
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public void PrepareToWrite()
{ // any time we are about to write, invalidate
// Any write marks the bitmap as no longer matching the XImage.
BitmapDifferentToXImage = true;
// make sure our resources are actually set to something proper now
if (_objectId == 0) {
// page needed - making a new one
_objectId = _doc.AddObject("<</Type /XObject /Subtype /Form>>");
_contentId = _objectId; }
else if (_contentId == 0) {
// size has changed, new content stream needed on existing page
_doc.Page = _objectId;
_contentId = _doc.FrameRect();
_doc.SetInfo(_contentId, "Contents", string.Empty); }}
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public byte[] AddInfoRefNarrow(string path, int id, byte prefix) { return Cache.AddInfoRefNarrow(_doc, _objectId, path, id, prefix); }
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public int FormatString<FontT>(string s, ref FontT font, double fontHeight, double fontSize, double x1, double y1, double x2, double y2, ref StringFormatV format, StreamWrite streamWrite) where FontT : IFont<FontT, FontCore>
{ // this step can be slow if we've got a high lang count, so there is some lazy evaluation
var fullUse = streamWrite.GetFontUse();
// now get the text style and wind on the options
var textStyle = Cache.CanvasCache.TextStyle;
textStyle.Size = fontSize;
var fstyle = font.SyntheticStyle;
textStyle.Bold = (fstyle & FontStyleT.Bold) != 0;
textStyle.Italic = (fstyle & FontStyleT.Italic) != 0;
textStyle.Underline = font.Underline;
textStyle.Strike = font.Strikeout;
// line spacing option
var offset = fontHeight - fontSize;
// When the line height is larger than the font size, the extra goes into line spacing and the
// first line moves down by the same amount.
if (!ExMath.DoubleIsZero(offset))
{ textStyle.LineSpacing = offset; y1 += offset; }
else { textStyle.LineSpacing = 0; }
// flag indiciating we pushed
var needsRestore = false;
// positioning
textStyle.HPos = format.Alignment; textStyle.VPos = format.LineAlignment;
// any character spacing?
textStyle.CharSpacing = format.CharSpacing;
textStyle.WordSpacing = format.WordSpacing;
if (!ExMath.DoubleIsZero(format.CharSpacing) || !ExMath.DoubleIsZero(format.WordSpacing)) {
streamWrite.Content.SaveState();
// The spacing changes are bracketed by a save and restore, so they do not leak into later content.
needsRestore = true; }
var lang = fullUse.Lang;
// actually format it at last
var usedChars = _doc.mDoc.FormatString(s, font.Core.Font, lang.ToString(), (fullUse.Flags & FontUseFlags.Embed) == FontUseFlags.Embed, (fullUse.Flags & FontUseFlags.Subset) == FontUseFlags.Subset, false, false, textStyle, 0, streamWrite.TextRenderMode, x1, y1, x2, y2, streamWrite.Write, 0, streamWrite.WriteStr, 0);
// ensure we don't evaporate while C++ is drawing using our callback functions
System.GC.KeepAlive(_doc);
if (needsRestore) { streamWrite.Content.RestoreState(); }
return usedChars; }
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public SizeV MeasureString<FontT>(string s, ref FontT font, double fontSizeX, double fontSizeY, ref StringFormatV format) where FontT : IFont<FontT, FontCore>
{ int cw = 0;
if (s.Length > 0) { var core = font.Core;
cw = core.Font.TextWidth(s);
// synthetic style
var fstyle = font.SyntheticStyle;
// these are test values to try to match PDF and TrueType,
// no doubt they are not universally correct
var bold = 0.0; var oblique = 0.0;
if ((fstyle & FontStyleT.Bold) != 0) { bold = 0.03; }
if (font.Italic) { oblique = 0.15; }
// all ints right now, 1000 emheight, hopefully
var ascent = core.Font.RawAscent;
var descent = core.Font.RawDescent;
var emHeight = core.Font.RawEmHeight;
// trust that Underline and Strike don't affect bbox, only baseline and measurement ...
return new SizeV((fontSizeX * ((cw) / 1000.0 + bold + oblique * ascent / emHeight)), fontSizeY * (ascent - descent) / emHeight); }
// An empty string measures zero, and the font is never consulted.
return new SizeV(0, 0); }
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public void SetContentInfo(string type, string info) {
var contentId = _contentId;
_doc.SetInfo(contentId, type, info); }
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public void AppendContentInfo(string type, int len, IList<ArraySpanV<byte>> list) { Cache.AppendInfoNarrow(_doc, _contentId, type, len, list); }
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
internal MatrixV GetInitialXForm() { var page = _doc.ObjectSoup[_doc.Page] as Page;
// Flips y and moves the origin to the top of the media box, then scales points to device pixels.
// For example, at 144 dpi a point at y=0 on a page whose MediaBox.Top is 792 maps to 792 × 2 =
// 1584.
var xform = MatrixV.Identity;
xform.PostScale(1, -1);
xform.PostTranslate(0, page.MediaBox.Top);
xform.PostScale(HorzRes / 72, VertRes / 72);
return xform; }
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public void RenderToPath<ContextT, PathT>(ref ContextT context, ref PathT path) where PathT : IGraphicsPath<ContextT> {
// make sure pending graphics are flushed
FlushGraphics();
// flatten form objects into actual contents
var page = _doc.ObjectSoup[_doc.Page] as Page; page.StampFormXObjects(true); page.VectorizeText();
// load up our content array
var content = WebAlvetor.ABCpdf14.Atoms.ArrayAtom.FromContentStream(page.GetContentData());
// do the actual painting for this page
RenderToPath(ref context, ref path, GetInitialXForm(), content); }
///////////////////////////////////////////////////////////////////////////
/// <summary>
/// internal use only
/// </summary>
public static void RenderToPath<ContextT, PathT>(ref ContextT context, ref PathT path, MatrixV xform, WebAlvetor.ABCpdf14.Atoms.ArrayAtom array) where PathT : IGraphicsPath<ContextT>
{ // collect unhandled operators
var HashSet = new HashSet<string>();
// step 1, find all the ops
var PathOps = WebAlvetor.ABCpdf14.Atoms.OpAtom.Find(array);
// setup graphics context
var GState = new Stack<MatrixV>();
GState.Push(xform);
var PointTypes = new List<GraphicsPathV.PointType>();
var Points = new List<PointV>();
var Pt = new PointV();
var TransPt = new PointV();
foreach (var Strand in PathOps) { var OpName = ((WebAlvetor.ABCpdf14.Atoms.OpAtom)array[Strand.Item2]).Text;
var Atoms = WebAlvetor.ABCpdf14.Atoms.OpAtom.GetParameters(array, Strand.Item2);
if (OpName != null) { switch (OpName.Length) {
case 1:
switch (OpName[0]) {
case 'q': GState.Push(GState.Peek()); continue;
// The initial transform at the bottom of the stack is never popped, so an unbalanced 'Q' in the
// content cannot empty the stack.
case 'Q': if (GState.Count > 1) { GState.Pop(); } continue;
// MoveTo
case 'm':
PointTypes.Add(GraphicsPathV.PointType.Start);
Pt.X = WebAlvetor.ABCpdf14.Atoms.Atom.GetDouble(Atoms[0]); Pt.Y = WebAlvetor.ABCpdf14.Atoms.Atom.GetDouble(Atoms[1]);
var m = GState.Peek();
m.TransformPoint(Pt, out TransPt);
Points.Add(TransPt); continue;
// LineTo
case 'l':
PointTypes.Add(GraphicsPathV.PointType.Line);
Pt.X = WebAlvetor.ABCpdf14.Atoms.Atom.GetDouble(Atoms[0]); Pt.Y = WebAlvetor.ABCpdf14.Atoms.Atom.GetDouble(Atoms[1]);
var l = GState.Peek();
l.TransformPoint(Pt, out TransPt);
Points.Add(TransPt); continue;
// Bezier curve
case 'c':
PointTypes.Add(GraphicsPathV.PointType.Bezier);
// need to transform all points of the curve, hence the 3 pt increment
Pt.X = WebAlvetor.ABCpdf14.Atoms.Atom.GetDouble(Atoms[0]); Pt.Y = WebAlvetor.ABCpdf14.Atoms.Atom.GetDouble(Atoms[1]);
var m1 = GState.Peek(); m1.TransformPoint(Pt, out TransPt); Points.Add(TransPt);
Pt.X = WebAlvetor.ABCpdf14.Atoms.Atom.GetDouble(Atoms[2]); Pt.Y = WebAlvetor.ABCpdf14.Atoms.Atom.GetDouble(Atoms[3]);
var m2 = GState.Peek(); m2.TransformPoint(Pt, out TransPt); Points.Add(TransPt);
Pt.X = WebAlvetor.ABCpdf14.Atoms.Atom.GetDouble(Atoms[4]); Pt.Y = WebAlvetor.ABCpdf14.Atoms.Atom.GetDouble(Atoms[5]);
var m3 = GState.Peek(); m3.TransformPoint(Pt, out TransPt); Points.Add(TransPt); continue;
// Bezier curve starting its control points at the current point
case 'v':
PointTypes.Add(GraphicsPathV.PointType.Bezier);
// The 'v' operator uses the current point as its first control point, so the last transformed
// point is repeated. It is already in device space, so it is added without another transform.
Points.Add(TransPt);
Pt.X = WebAlvetor.ABCpdf14.Atoms.Atom.GetDouble(Atoms[0]); Pt.Y = WebAlvetor.ABCpdf14.Atoms.Atom.GetDouble(Atoms[1]);
var v1 = GState.Peek(); v1.TransformPoint(Pt, out TransPt); Points.Add(TransPt);
Pt.X = WebAlvetor.ABCpdf14.Atoms.Atom.GetDouble(Atoms[2]); Pt.Y = WebAlvetor.ABCpdf14.Atoms.Atom.GetDouble(Atoms[3]);
var v2 = GState.Peek(); v2.TransformPoint(Pt, out TransPt); Points.Add(TransPt); continue;
// Bezier curve ending its control points at the end point
case 'y':
PointTypes.Add(GraphicsPathV.PointType.Bezier);
Pt.X = WebAlvetor.ABCpdf14.Atoms.Atom.GetDouble(Atoms[0]); Pt.Y = WebAlvetor.ABCpdf14.Atoms.Atom.GetDouble(Atoms[1]);
var y1 = GState.Peek(); y1.TransformPoint(Pt, out TransPt); Points.Add(TransPt);
Pt.X = WebAlvetor.ABCpdf14.Atoms.Atom.GetDouble(Atoms[2]); Pt.Y = WebAlvetor.ABCpdf14.Atoms.Atom.GetDouble(Atoms[3]);
var y2 = GState.Peek(); y2.TransformPoint(Pt, out TransPt); Points.Add(TransPt);
// The 'y' operator uses the end point as its second control point, so the end point is added twice
// to keep the three-point layout.
Points.Add(TransPt); continue;
// close the current subpath
case 'h':
case 'b':
case 's':
// Closing only flags the last recorded entry and adds no point, so point indexing is unchanged.
// With no entries yet there is nothing to flag.
if (PointTypes.Count > 0) { PointTypes[PointTypes.Count - 1] |= GraphicsPathV.PointType.Closed; }
continue;
case 'f':
case 'F':
case 'n':
case 'S':
case 'B':
// finalize a path
PointTypes.Add(GraphicsPathV.PointType.Start); Points.Add(new PointV()); continue;
} break;
case 2:
switch (OpName[0]) {
// Rectangle
case 'r':
if (OpName == "re") {
var x = WebAlvetor.ABCpdf14.Atoms.Atom.GetDouble(Atoms[0]); var y = WebAlvetor.ABCpdf14.Atoms.Atom.GetDouble(Atoms[1]);
var w = WebAlvetor.ABCpdf14.Atoms.Atom.GetDouble(Atoms[2]); var h = WebAlvetor.ABCpdf14.Atoms.Atom.GetDouble(Atoms[3]);
var r = GState.Peek();
PointTypes.Add(GraphicsPathV.PointType.Start); Pt.X = x; Pt.Y = y; r.TransformPoint(Pt, out TransPt); Points.Add(TransPt);
PointTypes.Add(GraphicsPathV.PointType.Line); Pt.X = x + w; Pt.Y = y; r.TransformPoint(Pt, out TransPt); Points.Add(TransPt);
PointTypes.Add(GraphicsPathV.PointType.Line); Pt.X = x + w; Pt.Y = y + h; r.TransformPoint(Pt, out TransPt); Points.Add(TransPt);
// close the rectangle
PointTypes.Add(GraphicsPathV.PointType.Line | GraphicsPathV.PointType.Closed); Pt.X = x; Pt.Y = y + h; r.TransformPoint(Pt, out TransPt); Points.Add(TransPt); continue; }
break;
case 'c':
if (OpName == "cm") {
var m = new MatrixV(WebAlvetor.ABCpdf14.Atoms.Atom.GetDouble(Atoms[0]), WebAlvetor.ABCpdf14.Atoms.Atom.GetDouble(Atoms[1]), WebAlvetor.ABCpdf14.Atoms.Atom.GetDouble(Atoms[2]), WebAlvetor.ABCpdf14.Atoms.Atom.GetDouble(Atoms[3]), WebAlvetor.ABCpdf14.Atoms.Atom.GetDouble(Atoms[4]), WebAlvetor.ABCpdf14.Atoms.Atom.GetDouble(Atoms[5]));
// The top transform is replaced with itself multiplied by the 'cm' matrix, which keeps the q/Q
// nesting intact. The Pop and Push are needed because the stack holds values and Peek returns a
// copy.
var top = GState.Pop(); top.Multiply(ref m); GState.Push(top); continue; }
break;
case 'b':
if (OpName == "b*") {
// close the current subpath
if (PointTypes.Count > 0) { PointTypes[PointTypes.Count - 1] |= GraphicsPathV.PointType.Closed; }
continue; }
break;
case 'f':
if (OpName == "f*") {
// finalize a path
PointTypes.Add(GraphicsPathV.PointType.Start); Points.Add(new PointV()); continue; }
break;
case 'B':
if (OpName == "B*") {
// finalize a path
PointTypes.Add(GraphicsPathV.PointType.Start); Points.Add(new PointV()); continue; }
// Only operators that fall through every case reach this line, so the set ends up holding the
// names this path conversion does not handle.
break; } break; } } HashSet.Add(OpName); }
// step 2, make the path from the candidate points
int xi = 0;
for (var i = 0; i < PointTypes.Count; i++) {
var closed = (PointTypes[i] & GraphicsPathV.PointType.Closed) != 0;
var barepointtype = (PointTypes[i] & GraphicsPathV.PointType.TypeMask);
switch (barepointtype) {
// Emits a MoveTo only when the next entry is a drawing point (its low three bits are non-zero), so
// an empty Start marker still consumes its point without drawing. A Start at the very end is never
// emitted.
case GraphicsPathV.PointType.Start: if (i < PointTypes.Count - 1 && (((byte)PointTypes[i + 1]) & 7) != 0) { path.MoveTo(ref context, Points[xi]); } xi++; break;
case GraphicsPathV.PointType.Line: if (closed) { path.ClosedLineTo(ref context, Points[xi++]); } else { path.LineTo(ref context, Points[xi++]); } break;
case GraphicsPathV.PointType.Bezier:
BezierToPoints bez;
// Each Bezier entry consumes three points, matching the three points every 'c', 'v' and 'y' case
// appends. The types list and the points list must stay in this one-to-three step or every later
// point shifts.
bez.CtrlPt0 = Points[xi++]; bez.CtrlPt1 = Points[xi++]; bez.Pt = Points[xi++];
if (closed) { path.ClosedBezierTo(ref context, ref bez); }
else { path.BezierTo(ref context, ref bez); }
break; }}}
}
}
