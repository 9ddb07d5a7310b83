using System;
using System.IO;
using WebAlvetor.ABCpdf14;

namespace WebAlvetor.Example
{
	/// <summary>
	/// The library's example: creates a document, adds text and an image, adds a page, saves it to
	/// the file named on the command line, reads that file back into a new document, appends it to
	/// another one and prints what the engine answered at each step.
	/// </summary>
	internal static class Program
	{
		private static int Main(string[] args)
		{
			string path = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "example.pdf");
			try
			{
				using (Doc doc = new Doc())
				{
					Console.WriteLine("new Doc: {0} page(s)", doc.PageCount);
					doc.Rect.String = "72 72 540 720";
					Console.WriteLine("Rect: {0}", doc.Rect.String);
					doc.Page = doc.AddPage();
					Console.WriteLine("AddPage: page {0} of {1} (ID {2})", doc.PageNumber, doc.PageCount, doc.Page);
					doc.FontSize = 24;
					Console.WriteLine("AddText: ID {0}", doc.AddText("Hello from WebAlvetor"));
					doc.Rect.String = "72 400 272 600";
					Console.WriteLine("AddImage: ID {0}", doc.AddImage(MakeBitmap(4, 4)));
					doc.Page = doc.AddPage();
					Console.WriteLine("AddPage: page {0} of {1} (ID {2})", doc.PageNumber, doc.PageCount, doc.Page);
					doc.Save(path);
					Console.WriteLine("Save: {0} ({1} bytes)", path, new FileInfo(path).Length);
				}

				using (Doc read = new Doc())
				using (Doc combined = new Doc())
				{
					read.Read(path);
					Console.WriteLine("Read: {0} page(s)", read.PageCount);
					combined.Page = combined.AddPage();
					combined.Append(read);
					Console.WriteLine("Append: {0} page(s)", combined.PageCount);
				}
				Console.WriteLine("Licence: {0}", XSettings.LicenseType);
				return 0;
			}
			catch (Exception exc)
			{
				Console.WriteLine("Failed: {0}", exc.Message);
				return 1;
			}
		}

		/// <summary>
		/// A small grey 24-bit BMP file, so the example needs no image file of its own.
		/// </summary>
		private static byte[] MakeBitmap(int width, int height)
		{
			int stride = (width * 3 + 3) & ~3;
			int size = 54 + stride * height;
			byte[] data = new byte[size];
			data[0] = (byte)'B'; data[1] = (byte)'M';
			BitConverter.GetBytes(size).CopyTo(data, 2);
			BitConverter.GetBytes(54).CopyTo(data, 10);
			BitConverter.GetBytes(40).CopyTo(data, 14);
			BitConverter.GetBytes(width).CopyTo(data, 18);
			BitConverter.GetBytes(height).CopyTo(data, 22);
			BitConverter.GetBytes((short)1).CopyTo(data, 26);
			BitConverter.GetBytes((short)24).CopyTo(data, 28);
			BitConverter.GetBytes(stride * height).CopyTo(data, 34);
			for (int i = 54; i < size; i++)
				data[i] = 0x80;
			return data;
		}
	}
}
