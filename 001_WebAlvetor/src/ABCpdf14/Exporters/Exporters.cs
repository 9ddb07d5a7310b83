using System;
using System.IO;

namespace WebAlvetor.ABCpdf14.Exporters;

/// <summary>
/// Stored as a byte; the member order fixes each numeric value, so new modes must go before Max.
/// </summary>
public enum BlendMode : byte
{
	Normal,

	// Separable blend modes          
	Multiply,
	Screen,
	Overlay,
	Darken,
	Lighten,
	ColorDodge,
	ColorBurn,
	HardLight,
	SoftLight,
	Difference,
	Exclusion,

	// Non-separable blend modes      
	Hue,
	Saturation,
	Color,
	Luminosity,

	// Sentinel: num of blend modes   
	Max
}

public enum ColorPurpose : byte
{
	/// <summary>
	/// Values start at 1, so a zero value matches no purpose.
	/// </summary>
	Fill = 1,
	Stroke = 2,
	Backdrop = 3,
}


/// <summary>
/// IExporter interface.
/// </summary>
/// <remarks>
/// 
/// StartDoc(),
/// StartPage()
/// 
/// _====
/// SetCurrentFont(),
/// SetCurrentColor(),
/// AddPath(), 
/// AddClip(), 
/// AddImage()
/// _====
/// 
/// EndPage(&lt;PageLayout&gt;)
/// EndDoc()
/// 
/// </remarks>
internal interface IExporter : IDisposable
{
	/// <summary>
	/// Flags that tell the caller how to feed this exporter, read before any content is passed in.
	/// </summary>
	ExporterFlags RenderingFlags { get; }

	/// <summary>
	/// Calls run in the order given in the remarks: StartDoc, then StartPage, content and EndPage
	/// for each page, then EndDoc.
	/// </summary>
	void StartDoc(Doc doc, Stream? stream);
	void StartPage(PageInfo page);
	/// <summary>
	/// The layout may be null, which an exporter whose flags include RequiresPageLayout has to
	/// allow for.
	/// </summary>
	void EndPage(PageLayout? inPageLayout);
	void EndDoc();

	// content
	bool AddText(TextObject inText);
	void AddPath(PathObject inPath);
	void AddImage(ImageBitmap inBitmap);
	void AddClip(ClipRegion inRegion);

	// graphics state
	void SaveGraphicsState();
	void RestoreGraphicsState();
	bool SetCurrentFont(Font inFont);
	void PaintShade(PatternBitmap pattern);
	void SetCurrentColor(Color color);

	/// <summary>
	/// Each push is matched by a pop, which receives the blend settings for the group.
	/// </summary>
	void PushTransparencyGroup(TransparencyGroup group);
	void PopTransparencyGroup(BlendInfo blendInfo);
};

/// <summary>
/// The development/testing interface for exporters
/// that support Write().
/// </summary>
internal interface IExporterEx : IExporter
{
	/// <summary>
	/// Exposes the output through which the exporter writes.
	/// </summary>
	object? Writer { get; }

	/// <summary>
	/// Writes the default page separator sequence to Writer.
	/// </summary>
	/// <param name="pageNum">The page number</param>
	/// <returns>TRUE if default separator written,
	/// false if not.</returns>
	bool WriteDefaultPageSeparator(uint pageNum);
};

/// <summary>
/// To be included in exporters that know how to handle incremental updates
/// </summary>
interface ILayoutContent
{
	bool AddToLayout(string layoutID);
}

[Flags]
internal enum ExporterFlags
{
	/// <summary>
	/// Single bits, so several flags can be combined in RenderingFlags.
	/// </summary>
	TransferPageData = 1,
	RequiresPageLayout = 2,
	AllowVerticalTextRuns = 4,
	UseTextAscentDescent = 8,
	IgnorePatternAlpha = 16,
};
