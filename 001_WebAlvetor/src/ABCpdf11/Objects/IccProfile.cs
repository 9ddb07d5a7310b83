using System;
using am = WebAlvetor.ABCpdf11.Localize.AtomMarshal;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Objects
{
    #region IccProfile

	/// <summary>
	/// An ICC Color Profile.
	/// </summary>
    [System.ComponentModel.Category("Component")]
    [System.ComponentModel.Description("An ICC Color Profile.")]
    public class IccProfile : WebAlvetor.ABCpdf11.Objects.StreamObject, System.IEquatable<IccProfile>
    {
        internal IccProfile(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, WebAlvetor.ABCpdf11.Objects.ObjectSoup objects) : base(inIndirectObject, objects) {}

		/// <summary>
		/// IccProfile constructor.
		/// </summary>
		/// <param name="soup"> The ObjectSoup to which this object should be assigned. </param>
		/// <param name="path"> The path to the file. */
		/// </param>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("IccProfile constructor.")]
        public IccProfile(ObjectSoup soup, String path) : base(path, am.bkj(1512976634))
        {
            // A null soup is allowed and leaves the profile unattached, so it cannot resolve
            // references until it is added to a soup.
            if (soup != null) soup.Add(this);
        }

		/// <summary>
		/// IccProfile constructor.
		/// </summary>
		/// <param name="soup"> The ObjectSoup to which this object should be assigned. </param>
		/// <param name="data"> The ICC profile data. </param>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("IccProfile constructor.")]
        public IccProfile(ObjectSoup soup, Byte[] data) : base(data, am.bkj(1512976634))
        {
            if (soup != null) soup.Add(this);
        }

		/// <summary>
		/// Test whether the two IccProfiles are the same.
		/// </summary>
		/// <returns> Whether the two objects are equal. */
		/// </returns>
		/// <param name="other"> The IccProfile to compare with. */
		/// </param>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Test whether the two IccProfiles are the same.")]
        public bool Equals(IccProfile other)
        {
            return base.Equals(other);
        }

		/// <summary>
		/// Set the raw binary content of the stream.
		/// This method removes any filters, so the data provided should be uncompressed.
		/// </summary>
		/// <param name="value"> The raw binary content of the stream. */
		/// </param>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Set the raw binary content of the stream.")]
        public override void SetData(Byte[] value)
        {
            if (Compressed) throw PDFException.Create(am.bkj(1512976587));
            // Data shorter than 128 bytes is rejected before indexing, so the signature check
            // below can never read past the end of the array.
            if (value.Length < 128) throw PDFException.Create(am.bkj(1512976544));
            // The length check and the bytes at offsets 36 to 39 are applied to the new data only
            // when it is uncompressed, since compressed bytes cannot be inspected this way; the
            // check above rejects compressed streams first.
            if (value[36] != 97 || value[37] != 99 || value[38] != 115 || value[39] != 112) throw PDFException.Create(am.bkj(1512976525));
            base.SetData(value);

            // Keeps this wrapper reachable until the native SetData call has returned, so the
            // finalizer cannot delete the native object mid-call.
            System.GC.KeepAlive(this);
        }

		/// <summary>
		/// Updates this object to reflect the values contained within the embedded ICC color profile data.
		/// </summary>
		/// <returns> A bool value indicating whether the update process is successful. */
		/// </returns>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Updates this object to reflect the values contained within the embedded ICC color profile data.")]
        public bool UpdateProfile()
        {
            // Returns false when the native update fails; the object is left as it was in that
            // case.
            return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.SetProfile, 0));
        }

		/// <summary>
		/// The alternate color space for this ICC color profile.
		/// This represents the base non-ICC color space.
		/// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The alternate color space for this ICC color profile. This represents the base non-ICC color space.")]
		public ColorSpaceType AlternateColorSpaceType
		{
			get
            {
                // If the alternate entry is absent, UpdateProfile is run once to fill the object
                // from the profile data, then the lookup is retried; the result may still be null.
                Atom alt = Atom.GetItem(Atom, am.bkj(1512976488));
                if (alt == null) {
                    UpdateProfile();
                    alt = Atom.GetItem(Atom, am.bkj(1512976488));
                }
                return ColorSpace.GetColorSpaceType(this, alt);
            }
		}

		#region IInternalObject

		internal static IccProfile[] MakeArray(Int32[] inIDs, ObjectSoup inObjects)
		{
			return IndirectObject.MakeArray<IccProfile>(inIDs, inObjects);
		}
		#endregion
    }
    #endregion
}
