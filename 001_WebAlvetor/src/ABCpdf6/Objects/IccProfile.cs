using System;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf6.Objects
{
	/// <summary>
	/// Contains colorimetric information that can be used to render this CMYK image correctly.
	/// </summary>
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("An ICC Color Profile.")]
	public class IccProfile : StreamObject
	{
		internal IccProfile(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		/// <summary>
		/// Create new IccProfile.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("IccProfile constructor.")]
		public IccProfile(ObjectSoup soup, string path) : base(path, "A")
		{
			if (soup != null)
			{
				// With a null soup the profile stays unattached to any document.
				soup.Add(this);
			}
		}

		/// <summary>
		/// Create new IccProfile.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("IccProfile constructor.")]
		public IccProfile(ObjectSoup soup, byte[] data) : base(data, "A")
		{
			if (soup != null)
			{
				soup.Add(this);
			}
		}

		/// <summary>
		/// Sets the raw bytes of the stream from a byte array.
		/// </summary>
		/// <remarks>
		/// Calling this method means that the stream will be modified. If you don't
		/// change a stream, don't call this method.
		/// </remarks>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Set the raw binary content of the stream.")]
		public override void SetData(byte[] value)
		{
			if (Compressed)
			{
				throw PDFException.Create("Cannot set StreamObject.Data on PDF with compressed object streams.");
			}

			// 128 bytes is the ICC header size; shorter data cannot hold the signature checked
			// next.
			if (value.Length < 128)
			{
				throw PDFException.Create("Bad ICC file.");
			}

			// Bytes 36 to 39 of a valid ICC header hold the 'acsp' signature.
			if (value[36] != 'a' || value[37] != 'c' || value[38] != 's' || value[39] != 'p')
			{
				throw PDFException.Create("Bad ICC file.");
			}

			base.SetData(value);
			GC.KeepAlive(this);
		}

		internal bool UpdateProfile()
		{
			bool val = mIndirectObject.get_PropBool(ObjectMethod.SetProfile, 0);
			return XUtils.KeepAlive(this, val);
		}

		internal static new IccProfile[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{ 
			return MakeArray<IccProfile>(inIDs, inObjects);
		}
	}
}
