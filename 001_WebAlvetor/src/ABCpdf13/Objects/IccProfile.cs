using System;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.Objects
{
	/// <summary>
	/// An ICC Color Profile.
	/// </summary>
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("An ICC Color Profile.")]
	public class IccProfile : StreamObject, IEquatable<IccProfile>
	{
    	#region --- region: construction ------------------------------------------------------

		/// <summary>
		/// Wraps an existing profile stream; unlike the public constructors, no data is checked
		/// here.
		/// </summary>
		internal IccProfile(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }

		/// <summary>
		/// IccProfile constructor.
		/// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("IccProfile constructor.")]
		public IccProfile(ObjectSoup soup, string path) : base(path, KeyGenerator.OpenCS_Quickcrypt(1512976634))
		{
            // A null soup is allowed and leaves the profile unregistered.
            if (soup != null) soup.Add(this);
        }

		/// <summary>
		/// IccProfile constructor.
		/// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("IccProfile constructor.")]
		public IccProfile(ObjectSoup soup, byte[] data) : base(data, KeyGenerator.OpenCS_Quickcrypt(1512976634))
		{
            // A null soup is allowed and leaves the profile unregistered.
            if (soup != null) soup.Add(this);
        }

        /// <summary>
        /// Test whether the two IccProfiles are the same.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Test whether the two IccProfiles are the same.")]
        public bool Equals(IccProfile other) { return(base.Equals(other)); }

		#endregion

		#region --- region: methods -----------------------------------------------------------

        /// <summary>
        /// Set the raw binary content of the stream.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Set the raw binary content of the stream.")]
        public override void SetData(byte[] value)
		{
			// The header check below reads raw bytes, so it can't be done while the stream is
			// compressed.
			if (Compressed)
				throw PDFException.Create(KeyGenerator.OpenCS_Quickcrypt(1512976587));
			// Bytes 36 to 39 are read next, and any profile shorter than 128 bytes is rejected, so
			// those indexes stay in range. A null value throws here.
			if (value.Length < 128)
				throw PDFException.Create(KeyGenerator.OpenCS_Quickcrypt(1512976544));

			// ensure the header is valid
			if (value[36]!='a' || value[37]!='c' || value[38]!='s' || value[39]!='p')
				throw PDFException.Create(KeyGenerator.OpenCS_Quickcrypt(1512976525));

			// The data is stored only after every check passes, so rejected data leaves the stream
			// as it was.
			base.SetData(value); GC.KeepAlive(this);
		}

        /// <summary>
        /// Updates this object to reflect the values contained within the embedded ICC color profile data.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Updates this object to reflect the values contained within the embedded ICC color profile data.")]
        public bool UpdateProfile()
		{
            // Returns the native call's success flag; KeepAlive holds this wrapper until the call
            // has finished.
            return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(WebAlvetor.ABCpdf14.Internal.ObjectMethod.SetProfile, 0));
		}

        /// <summary>
        /// The alternate color space for this ICC color profile. This represents the base non-ICC color space.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The alternate color space for this ICC color profile. This represents the base non-ICC color space.")]
        public ColorSpaceType AlternateColorSpaceType
		{
			get
			{
				// Read the stored alternate space first, and only rebuild it from the profile data
				// when the entry is missing.
				Atom alt = Atom.GetItem(Atom, KeyGenerator.OpenCS_Quickcrypt(1512976488));
				if (alt == null)
				{
					// The result of UpdateProfile is ignored, so alt may still be null here and is
					// passed on as null.
					UpdateProfile();
					alt = Atom.GetItem(Atom, KeyGenerator.OpenCS_Quickcrypt(1512976488));
				}
					
				return ColorSpace.GetColorSpaceType(this, alt);
			}
		}

		#endregion

		#region --- region: static ------------------------------------------------------------

		/// <summary>
		/// Turns a list of object IDs into typed wrappers taken from the given soup.
		/// </summary>
		internal static IccProfile[] MakeArray(int[] inIDs, ObjectSoup inObjects) { return MakeArray<IccProfile>(inIDs, inObjects); }

		#endregion
  	}
}
