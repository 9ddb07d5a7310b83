// Stand-in for the cloud vision service (Google Cloud Vision "images:annotate") that
// CloudVisionOperation posts page and image renderings to. The service can't be had here, so this
// answers from the image it is given: it reads the picture's size from its PNG, JPEG, GIF or BMP
// header and replies in the service's JSON shape with one page of that size, no recognised text
// and a label naming the format and size. It recognises no text and detects nothing in the picture.
// Use: cloudVisionOperation.CloudVisionTask = WebAlvetor.Stubs.Cloud.CloudVisionStandIn.Annotate;
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace WebAlvetor.Stubs.Cloud
{
	public static class CloudVisionStandIn
	{
		public static Task<string> Annotate(string imageBase64)
		{
			byte[] image = Convert.FromBase64String(imageBase64);
			string format = ReadSize(image, out int width, out int height);
			if (format == null)
				return Task.FromResult("{\"error\":{\"code\":400,\"message\":\"Bad image data.\",\"status\":\"INVALID_ARGUMENT\"}}");
			string label = string.Format(CultureInfo.InvariantCulture, "{0} image {1}x{2}", format, width, height);
			return Task.FromResult(string.Format(CultureInfo.InvariantCulture,
				"{{\"responses\":[{{\"fullTextAnnotation\":{{\"text\":\"\",\"pages\":[{{\"width\":{0},\"height\":{1},\"blocks\":[]}}]}}," +
				"\"webDetection\":{{\"bestGuessLabels\":[{{\"label\":\"{2}\"}}]}}}}]}}", width, height, label));
		}

		/// <summary>The format's name and the picture's size, or null for data it does not know.</summary>
		private static string ReadSize(byte[] d, out int width, out int height)
		{
			width = height = 0;
			if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
			{
				width = BigEndian(d, 16, 4);
				height = BigEndian(d, 20, 4);
				return "PNG";
			}
			if (d.Length >= 10 && d[0] == 'G' && d[1] == 'I' && d[2] == 'F')
			{
				width = d[6] | d[7] << 8;
				height = d[8] | d[9] << 8;
				return "GIF";
			}
			if (d.Length >= 26 && d[0] == 'B' && d[1] == 'M')
			{
				width = BitConverter.ToInt32(d, 18);
				height = Math.Abs(BitConverter.ToInt32(d, 22));
				return "BMP";
			}
			if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
			{
				// Walks the JPEG segments to the first start-of-frame marker, which holds the size.
				int i = 2;
				while (i + 9 < d.Length && d[i] == 0xFF)
				{
					int marker = d[i + 1];
					int length = BigEndian(d, i + 2, 2);
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						height = BigEndian(d, i + 5, 2);
						width = BigEndian(d, i + 7, 2);
						return "JPEG";
					}
					i += 2 + length;
				}
			}
			return null;
		}

		private static int BigEndian(byte[] d, int offset, int count)
		{
			int value = 0;
			for (int i = 0; i < count; i++)
				value = value << 8 | d[offset + i];
			return value;
		}
	}
}
