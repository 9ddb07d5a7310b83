/*
 * Exporter helpers for DPI-to-point scaling, document titles, output folder preparation, save path
 * resolution and rectangle normalisation.
 */
using System;
using System.IO;

using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static class ExporterUtils
	{
		/// <summary>
		/// The scale is 72 divided by the DPI, so 144 DPI gives 0.5. The guard keeps that division
		/// finite; zero or negative DPI fail it and leave the scale at 1.
		/// </summary>
		public static void CalculateDocScale(Doc doc, out double scaleX, out double scaleY)
		{
			scaleX = scaleY = 1.0;
			double dx = doc.Rendering.DotsPerInchX;
			if (dx != 72.0)
			{
				if (dx < 1.0 ? dx * double.MaxValue > 72.0 : dx * 2.220446049250313e-16 < 72.0)
				{
					scaleX = 72.0 / dx;
				}
			}
			double dy = doc.Rendering.DotsPerInchY;
			if (dy != 72.0)
			{
				if (dy < 1.0 ? dy * double.MaxValue > 72.0 : dy * 2.220446049250313e-16 < 72.0)
				{
					scaleY = 72.0 / dy;
				}
			}
		}

		public static bool GetDocumentTitle(Doc inDoc, out string title)
		{
			title = inDoc.GetInfo(0, "Title");
			if (title == null || title.Length == 0)
			{
				title = "Untitled.febx";
				return false;
			}
			return true;
		}

		/// <summary>
		/// Skips the current directory so it is never emptied. Otherwise it creates a missing
		/// folder or, if asked, deletes its subfolders and files but keeps the folder itself.
		/// </summary>
		public static void CheckCreateFolder(string folderPath, bool clearIfExists)
		{
			if (XPath.GetFullPath(folderPath) != XPath.GetFullPath(Directory.GetCurrentDirectory()))
			{
				if (!Directory.Exists(folderPath))
				{
					Directory.CreateDirectory(folderPath);
				}
				else if (clearIfExists)
				{
					DirectoryInfo di = new DirectoryInfo(folderPath);
					foreach (DirectoryInfo dir in di.GetDirectories())
					{
						dir.Delete(true);
					}
					foreach (FileInfo file in di.GetFiles())
					{
						file.Delete();
					}
				}
			}
		}

		/// <summary>
		/// Returns the output file path, or null when the stream is not a FileStream over an
		/// existing file. Example: C:\out\report.htm with no SaveOptions.Folder gives absPath
		/// C:\out\report and relPath ImagePathRoot + "report/". A rooted Folder becomes absPath
		/// and, as a URI, relPath.
		/// </summary>
		public static string GetRelativeAndAbsoluteSavePath(Doc inDoc, Stream outputStream, out string absPath, out string relPath)
		{
			string saveFilePath = null;
			{
				FileStream fs = outputStream as FileStream;
				if (fs != null)
				{
					saveFilePath = fs.Name;
					if (saveFilePath.Length <= 0 || !File.Exists(saveFilePath))
					{ // not valid
						saveFilePath = null;
					}
				}
			}
			string saveOptionsFolder = inDoc.SaveOptions.Folder != null && inDoc.SaveOptions.Folder.Length > 0 ? inDoc.SaveOptions.Folder : null;
			if (saveOptionsFolder != null && Path.IsPathRooted(saveOptionsFolder))
			{
				absPath = saveOptionsFolder.TrimEnd('/', '\\'); // absolute
			}
			else
			{
				absPath = Path.Combine(
					saveFilePath != null ? Path.GetDirectoryName(saveFilePath) : Directory.GetCurrentDirectory(),
					(saveOptionsFolder != null)
						? saveOptionsFolder.TrimEnd('/', '\\')
						: (saveFilePath != null)
							? Path.GetFileNameWithoutExtension(saveFilePath)
							: String.Empty
					);
			}
			if (saveOptionsFolder != null)
			{
				if (Path.IsPathRooted(saveOptionsFolder))
				{ // absolute
					relPath = new Uri(absPath).ToString() + "/";
				}
				else
				{ // make relative
					relPath = Utilities.ImagePathRoot + HttpUtils.UrlPathEncode(saveOptionsFolder.Replace('\\', '/')) + "/";
				}
			}
			else
			{
				relPath = saveFilePath != null ? Utilities.ImagePathRoot + HttpUtils.UrlPathEncode(Path.GetFileNameWithoutExtension(saveFilePath)) + "/" : 
					Utilities.ImagePathRoot;
			}
			return saveFilePath;
		}

		/// <summary>
		/// Returns null for a null rect or for one narrower or shorter than PDFLimits.Epsilon. A
		/// negative width or height is first rebuilt from its sides.
		/// </summary>
		static public XRect CheckRect(XRect rect)
		{
			if (rect != null)
			{
				if (rect.Width < 0 || rect.Height < 0)
				{
					rect = XRect.FromSides(rect.Left, rect.Top, rect.Right, rect.Bottom);
				}
			}
			double eps = PDFLimits.Epsilon;
			if (rect != null)
			{
				if (rect.Width < eps || rect.Height < eps)
				{
					rect = null;
				}
			}
			return rect;
		}

		/// <summary>
		/// rect must not be null. dX and dY report how far the left and bottom edges moved when
		/// CheckRect rebuilt it, or 0 when the result is null.
		/// </summary>
		static public XRect CheckRectEx(XRect rect, out double dX, out double dY)
		{
			double x = rect.Left;
			double y = rect.Bottom;
			rect = CheckRect(rect);
			dX = rect != null ? rect.Left - x : 0;
			dY = rect != null ? rect.Bottom - y : 0;
			return rect;
		}
	}
}
