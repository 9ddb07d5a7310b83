/*
 * Maps a file path or an export type name to an exporter for XPS, Word (DocX) or HTML output, each
 * built with options from WindowsMediaProxyFactory. Both public methods classify their input the
 * same way, so HasExporter returns true for exactly the types MakeExporter can build. The two must
 * be kept in step when a type is added.
 */
using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Exporters;
using WebAlvetor.ABCpdf14.Internal.Office;
using WebAlvetor.ABCpdf14.Internal.WebGL;
using WebAlvetor.ABCpdf14.Internal.HTML;
using WebAlvetor.ABCpdf14.Internal.Xps;
using WebAlvetor.ABCpdf14.Internal.Windows;
using XpsClr = System.Windows.Xps.Serialization;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal static class ExporterFactory
	{
		public static bool HasExporter(string inPath)
		{
			string type = GetClassificationString(inPath);
			if (String.Equals(type, Utilities.ExportTypeXPS, System.StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}
			if (String.Equals(type, Utilities.ExportTypeDocX, System.StringComparison.OrdinalIgnoreCase)
				|| String.Equals(type, Utilities.ExportTypeHTM, System.StringComparison.OrdinalIgnoreCase)
				|| String.Equals(type, Utilities.ExportTypeHTML, System.StringComparison.OrdinalIgnoreCase)
			)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns null for any unrecognised type. saveOptions is read only on the HTML branch,
		/// where Html5WebGL embedded graphics selects the WebGL exporter instead of the plain HTML
		/// one.
		/// </summary>
		public static IExporter MakeExporter(string inType, NSaveOptions saveOptions)
		{
			string type = GetClassificationString(inType);

			// Office
			if (String.Equals(type, Utilities.ExportTypeXPS, System.StringComparison.OrdinalIgnoreCase))
			{
				return new XpsDocumentExporter(WindowsMediaProxyFactory.NewOptions());
			}
			if (String.Equals(type, Utilities.ExportTypeDocX, System.StringComparison.OrdinalIgnoreCase))
			{
				return new WordExporter<WindowsMediaProxyFactory, System.Windows.Media.PathGeometry>(WindowsMediaProxyFactory.NewOptions());
			}

			// HTML
			if (String.Equals(type, Utilities.ExportTypeHTM, System.StringComparison.OrdinalIgnoreCase)
				|| String.Equals(type, Utilities.ExportTypeHTML, System.StringComparison.OrdinalIgnoreCase)
			)
			{
				if (saveOptions.EmbeddedGraphics == XSaveOptions.EmbeddedGraphicsType.Html5WebGL)
				{
					return new WebGLExporter<WindowsMediaProxyFactory, System.Windows.Media.PathGeometry>(WindowsMediaProxyFactory.NewOptions(), null);
				}
				return new HTMLExporter<WindowsMediaProxyFactory, System.Windows.Media.PathGeometry>(WindowsMediaProxyFactory.NewOptions());
			}

			// failed
			return null;
		}

		/// <summary>
		/// Uses the extension from Utilities.FindFileExtension when it is non-empty, otherwise the
		/// input itself. This lets both "report.xps" and a bare type name be compared, ignoring
		/// case, against the export type constants.
		/// </summary>
		static private string GetClassificationString(string path)
		{
			string s = Utilities.FindFileExtension(path);
			if (s != null && s.Length > 0)
			{
				return s;
			}
			return path;
		}
	}
}
