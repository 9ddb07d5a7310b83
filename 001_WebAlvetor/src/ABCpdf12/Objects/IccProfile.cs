/*
 * Represents an ICC colour profile stream in an ObjectSoup. It either wraps an existing indirect
 * object or is built from a file path or byte array and added to the soup. New bytes go through
 * SetData, which checks the ICC header before handing them to the base stream. The alternate
 * colour space comes from the "N" entry of the stream's atom, which is refreshed from the profile
 * data when missing.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using PDFException = WebAlvetor.ABCpdf14.PDFException;
using static WebAlvetor.ABCpdf14.Internal.XUtils;
using static WebAlvetor.ABCpdf14.Internal.NObjectType;
using static WebAlvetor.ABCpdf14.Internal.ObjectMethod;

namespace WebAlvetor.ABCpdf12.Objects
{
	[Category("Component")]
	[Description("An ICC Color Profile.")]
	public class IccProfile : StreamObject, IEquatable<IccProfile>
	{
		internal IccProfile(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }

		[Category("Settings")]
		[Description("IccProfile constructor.")]
		public IccProfile(ObjectSoup soup, string path) : base(path, Atom.kICCProfile)
		{
			// A null soup is accepted and simply skips registration.
			if (soup != null) soup.Add(this);
		}

		[Category("Settings")]
		[Description("IccProfile constructor.")]
		public IccProfile(ObjectSoup soup, byte[] data) : base(data, Atom.kICCProfile)
		{
			if (soup != null) soup.Add(this);
		}

		[Category("Settings")]
		[Description("Test whether the two IccProfiles are the same.")]
        public bool Equals(IccProfile other) { return base.Equals(other); }

		[Category("Settings")]
		[Description("Set the raw binary content of the stream.")]
		public override void SetData(byte[] value)
		{
			if (Compressed) throw PDFException.Create("Cannot write to a compressed ICC profile.");
			// An ICC header is 128 bytes, so shorter data is rejected before the signature bytes
			// at offsets 36 to 39 are indexed.
			if (value.Length < 128) throw PDFException.Create("Invalid ICC profile - too small.");
			if (value[36] != (byte)'a' || value[37] != (byte)'c' || value[38] != (byte)'s' || value[39] != (byte)'p') throw PDFException.Create("Invalid ICC profile - missing acsp signature.");
			base.SetData(value);
			// Keeps this wrapper reachable until the base write has returned.
			GC.KeepAlive(this);
		}

		[Category("Settings")]
		[Description("Updates this object to reflect the values contained within the embedded ICC color profile data.")]
		public bool UpdateProfile() { return KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.SetProfile, 0)); }

		[Category("Settings")]
		[Description("The alternate color space for this ICC color profile. This represents the base non-ICC color space.")]
		public ColorSpaceType AlternateColorSpaceType
		{
			get
			{
				Atom a = Atom.GetItem(Atom, "N");
				if (a == null)
				{
					// When the atom has no "N" entry, the embedded profile is parsed to fill it in
					// and the lookup is repeated; if it is still missing, null is passed on to
					// GetColorSpaceType.
					UpdateProfile();
					a = Atom.GetItem(Atom, "N");
				}
				return ColorSpace.GetColorSpaceType(this, a);
			}
		}

		internal new static IccProfile[] MakeArray(int[] inIDs, ObjectSoup inObjects) { return MakeArray<IccProfile>(inIDs, inObjects); }
	}
}
