/*
 * Routes numbered messages from native rendering code to an IExporter. Callback gets a pointer to
 * a message block and reads the message ID from a fixed offset. A MessageReader then decodes the
 * payload for that ID, and a status of 1 or 0 is written back into the block's first int32. ID -1
 * copies the exporter's RenderingFlags into the decoded render options instead of calling an
 * exporter method.
 */
using System;
using WebAlvetor.ABCpdf14.Exporters;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal sealed class MessageDispatcher
	{
		private IExporter _exporter;
		public MessageDispatcher(IExporter exporter)
		{
			this._exporter = exporter;
		}
		private static MessageReader CreateReader(nint pm)
		{
			// The reader takes the pointer stored after the first pointer-size slot and the int32
			// stored after the second slot.
			return new MessageReader(SafeUtils.Marshal_ReadIntPtr(pm, IntPtr.Size), SafeUtils.Marshal_ReadInt32(pm, 2 * IntPtr.Size));
		}
		public void Callback(nint data, nint pm)
		{
			// The ID lies 4 bytes past the reader's int32, for example at byte 20 when pointers
			// are 8 bytes.
			int messageID = SafeUtils.Marshal_ReadInt32(pm, 2 * IntPtr.Size + 4);
			bool ok = true;
			try
			{
				switch (messageID)
				{
					case -1:
						{
							ExporterRenderOptions options = CreateReader(pm).ReadExporterRenderOptions();
							// Each of the five options is overwritten from the matching exporter
							// flag before Update is called.
							options.TransferPageData = ((this._exporter.RenderingFlags & ExporterFlags.TransferPageData) != 0);
							options.RequiresTextLayout = ((this._exporter.RenderingFlags & ExporterFlags.RequiresPageLayout) != 0);
							options.AllowVerticalTextRuns = ((this._exporter.RenderingFlags & ExporterFlags.AllowVerticalTextRuns) != 0);
							options.UseTextAscentDescent = ((this._exporter.RenderingFlags & ExporterFlags.UseTextAscentDescent) != 0);
							options.IgnorePatternAlpha = ((this._exporter.RenderingFlags & ExporterFlags.IgnorePatternAlpha) != 0);
							options.Update();
							break;
						}
					case 0:
						this._exporter.StartPage(CreateReader(pm).ReadPage());
						break;
					case 1:
						this._exporter.EndPage(CreateReader(pm).ReadPageLayout());
						break;
					case 2:
						// Only AddText and SetCurrentFont report their own success; the other
						// handled IDs leave ok true.
						ok = this._exporter.AddText(CreateReader(pm).ReadText());
						break;
					case 3:
						this._exporter.AddPath(CreateReader(pm).ReadPath());
						break;
					case 4:
						this._exporter.AddImage(CreateReader(pm).ReadImageData());
						break;
					case 6:
						this._exporter.AddClip(CreateReader(pm).ReadRegion());
						break;
					case 7:
						this._exporter.SaveGraphicsState();
						break;
					case 8:
						this._exporter.RestoreGraphicsState();
						break;
					case 9:
						ok = this._exporter.SetCurrentFont(CreateReader(pm).ReadFont());
						break;
					case 10:
						this._exporter.PaintShade(CreateReader(pm).ReadPatternBitmap());
						break;
					case 11:
						this._exporter.SetCurrentColor(CreateReader(pm).ReadColor());
						break;
					case 12:
						this._exporter.PushTransparencyGroup(CreateReader(pm).ReadTransparencyGroup());
						break;
					case 13:
						this._exporter.PopTransparencyGroup(CreateReader(pm).ReadBlendInfo());
						break;
					// IDs 5 and 14 are accepted with no action, while an unknown ID reports
					// failure.
					case 5:
						break;
					case 14:
						break;
					default:
						ok = false;
						break;
				}
			}
			catch (Exception)
			{
				// Any exception from decoding or exporting becomes a failure status, so it never
				// leaves Callback.
				ok = false;
			}
			SafeUtils.Marshal_WriteInt32(pm, ok ? 1 : 0);
		}
	}
}
