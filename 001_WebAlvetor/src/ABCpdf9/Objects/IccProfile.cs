using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using am = ABCpdfNetShared.bkj;

namespace WebAlvetor.ABCpdf9.Objects
{
	/// <summary>
	/// An ICC Color Profile.
	/// </summary>
	[Category("Component"),Description("An ICC Color Profile.")]
	public class IccProfile : StreamObject
	{
		internal IccProfile(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{}

		/// <summary>IccProfile constructor.</summary>
		/// <param name="soup">Object soup to which the object will be added (can be null).</param>
		/// <param name="path">Path to a materialized ICC Profile file (that can be accessed by the process throughout usage).</param>
		[Category("Settings"),Description("IccProfile constructor.")]
		public IccProfile(ObjectSoup soup, String path) : base(path, am.bkj(1512976634))
		{
			// With a null soup the profile is left unattached to any document.
			if (soup != null)
				soup.Add((IndirectObject)this);
		}

		/// <summary>IccProfile constructor.</summary>
		/// <param name="soup">Object soup to which the object will be added (can be null).</param>
		/// <param name="data">Binary content of an ICC Profile file (version 2 or 4.</param>
		[Category("Settings"),Description("IccProfile constructor.")]
		public IccProfile(ObjectSoup soup, byte[] data) : base(data, am.bkj(1512976634))
		{
			if (soup != null)
				soup.Add((IndirectObject)this);
		}

		/// <summary>Set the raw binary content of the stream.</summary>
		/// <param name="value">Uncompressed binary content.</param>
		/// <exception cref="WebAlvetor.ABCpdf14.PDFException">Can only be used to set the uncompressed binary content.</exception>
		/// <exception cref="WebAlvetor.ABCpdf14.PDFException">Data not long enough.</exception>
		/// <exception cref="WebAlvetor.ABCpdf14.PDFException">Invalid ICC Color Profile signature.</exception>
		[Category("Settings"),Description("Set the raw binary content of the stream.")]
		public override void SetData(byte[] value)
		{
			// Only uncompressed data can be checked, since the header is read directly.
			if (Compressed)
				throw PDFException.Create(am.bkj(1512976587));
			// An ICC profile header is 128 bytes, so shorter data cannot hold one.
			if (value.Length < 128)
				throw PDFException.Create(am.bkj(1512976544));
			// Bytes 36 to 39 must hold the ICC file signature 'acsp' (97, 99, 115, 112).
			if (value[36] != 97 || value[37] != 99 || value[38] != 115 || value[39] != 112)
				throw PDFException.Create(am.bkj(1512976525));

			base.SetData(value);
			// Keeps this object alive until the base call has written the data.
			GC.KeepAlive(this);
		}

		internal bool UpdateProfile()
		{
			// Returns the native boolean for the SetProfile property.
			return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.SetProfile, 0));
		}

		internal static IccProfile[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return MakeArray<IccProfile>(inIDs, inObjects);
		}
	}
}
