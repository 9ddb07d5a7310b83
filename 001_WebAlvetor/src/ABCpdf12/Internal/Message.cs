/*
 * Wraps a pointer and length that hold one serialized rendering message and turns it into a call
 * on an IExporter. Each handler that needs a payload creates a fresh MessageReader over the same
 * bytes, decodes a single kind of item such as a page, path, text, clip or color, and forwards it.
 * Most handlers return true, but the text and font handlers pass on the exporter's own result.
 */
using System;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf12.Exporters;

namespace WebAlvetor.ABCpdf12.Internal;

/// <summary>
/// Auto layout lets the runtime order the two fields as it chooses.
/// </summary>
[StructLayout(LayoutKind.Auto)]
internal struct Message
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private nint data;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int dataLength;

    public Message(nint data, int dataLen)
    {
        this.data = data;
        dataLength = dataLen;
    }

    private MessageReader CreateReader()
    {
        return new MessageReader(data, dataLength);
    }

    /// <summary>
    /// Decodes the render options, then overrides five of them from bits in the exporter's
    /// RenderingFlags. The values the message carried for those five are replaced, and Update runs
    /// only after all five are set.
    /// </summary>
    public bool Initialize(IExporter exporter)
    {
        ExporterRenderOptions exporterRenderOptions = CreateReader().ReadExporterRenderOptions();
        exporterRenderOptions.TransferPageData = (exporter.RenderingFlags & ExporterFlags.TransferPageData) != 0;
        exporterRenderOptions.RequiresTextLayout = (exporter.RenderingFlags & ExporterFlags.RequiresPageLayout) != 0;
        exporterRenderOptions.AllowVerticalTextRuns = (exporter.RenderingFlags & ExporterFlags.AllowVerticalTextRuns) != 0;
        exporterRenderOptions.UseTextAscentDescent = (exporter.RenderingFlags & ExporterFlags.UseTextAscentDescent) != 0;
        exporterRenderOptions.IgnorePatternAlpha = (exporter.RenderingFlags & ExporterFlags.IgnorePatternAlpha) != 0;
        exporterRenderOptions.Update();
        return true;
    }

    public bool StartPage(IExporter exporter)
    {
        PageInfo pageInfo = CreateReader().ReadPage();
        exporter.StartPage(pageInfo);
        return true;
    }

    /// <summary>
    /// An empty message carries no layout, so the exporter gets a new default PageLayout instead of
    /// a decoded one.
    /// </summary>
    public bool EndPage(IExporter exporter)
    {
        PageLayout layout = null;
        if (dataLength > 0)
        {
            layout = CreateReader().ReadPageLayout();
        }
        else
        {
            layout = new PageLayout();
        }
        exporter.EndPage(layout);
        return true;
    }

    public bool AddText(IExporter exporter)
    {
        return exporter.AddText(CreateReader().ReadText());
    }

    public bool AddPath(IExporter exporter)
    {
        exporter.AddPath(CreateReader().ReadPath());
        return true;
    }

    public bool AddBitmap(IExporter exporter)
    {
        exporter.AddImage(CreateReader().ReadImageData());
        return true;
    }

    public bool AddClip(IExporter exporter)
    {
        exporter.AddClip(CreateReader().ReadRegion());
        return true;
    }

    /// <summary>
    /// Saving and restoring the graphics state carry no payload, so no reader is created.
    /// </summary>
    public bool SaveGraphicsState(IExporter exporter)
    {
        exporter.SaveGraphicsState();
        return true;
    }

    public bool RestoreGraphicsState(IExporter exporter)
    {
        exporter.RestoreGraphicsState();
        return true;
    }

    public bool SetCurrentFont(IExporter exporter)
    {
        return exporter.SetCurrentFont(CreateReader().ReadFont());
    }

    public bool PaintShade(IExporter exporter)
    {
        PatternBitmap pattern = CreateReader().ReadPatternBitmap();
        exporter.PaintShade(pattern);
        return true;
    }

    public bool SetCurrentColor(IExporter exporter)
    {
        exporter.SetCurrentColor(CreateReader().ReadColor());
        return true;
    }

    public bool PushTransparencyGroup(IExporter exporter)
    {
        exporter.PushTransparencyGroup(CreateReader().ReadTransparencyGroup());
        return true;
    }

    public bool PopTransparencyGroup(IExporter exporter)
    {
        exporter.PopTransparencyGroup(CreateReader().ReadBlendInfo());
        return true;
    }
}
