using System.Drawing;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Pkcs;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Exporters
{
	/// <summary>
	/// Stores information about transparency groups, which are 
	/// used to determine soft mask IDs.
	/// </summary>
	internal sealed class TransparencyGroup
	{
		/// <summary>
		/// TransparencyGroup holds plain values only; Color is a struct, so the backdrop color is
		/// copied on read.
		/// </summary>
		private int _softMaskID;
		private bool _isolated;
		private bool _knockout;
		private bool _softMaskLuminosity;
		private bool _softMaskAlpha;
		private Color _backdropColor;

		/// <summary>
		/// Constructor.
		/// </summary>
		internal TransparencyGroup(int softMaskID, bool isolated, bool knockout, bool softMaskLuminosity, bool softMaskAlpha, Color backdropColor)
		{
			// The values are stored without checks, and the two soft mask flags are independent of
			// each other.
			SetSoftMaskID(softMaskID);
			SetIsolated(isolated);
			SetKnockout(knockout);
			SetSoftMaskLuminosity(softMaskLuminosity);
			SetSoftMaskAlpha(softMaskAlpha);
			SetBackdropColor(backdropColor);
		}

		/// <summary>
		/// Gets the ID of the soft mask that was created.
		/// </summary>
		public int SoftMaskID
		{
			get { return _softMaskID; }
		}
		private void SetSoftMaskID(int value) { _softMaskID = value; }

		/// <summary>
		/// Gets a value indicating whether the group was isolated.
		/// </summary>
		public bool Isolated
		{
			get { return _isolated; }
		}
		private void SetIsolated(bool value) { _isolated = value; }

		/// <summary>
		/// Gets a value indicating whether the group exhibited knockout behaviour.
		/// </summary>
		public bool Knockout
		{
			get { return _knockout; }
		}
		private void SetKnockout(bool value) { _knockout = value; }

		/// <summary>
		/// Gets a value indicating whether a soft mask luminosity is associated 
		/// with this group.
		/// </summary>
		public bool SoftMaskLuminosity
		{
			get { return _softMaskLuminosity; }
		}
		private void SetSoftMaskLuminosity(bool value) { _softMaskLuminosity = value; }

		/// <summary>
		/// Gets a value indicating whether a soft mask alpha is associated 
		/// with this group.
		/// </summary>
		public bool SoftMaskAlpha
		{
			get { return _softMaskAlpha; }
		}
		private void SetSoftMaskAlpha(bool value) { _softMaskAlpha = value; }

		/// <summary>
		/// Gets the backdrop color for luminosity masks.
		/// </summary>
		public Color BackdropColor
		{
			get { return _backdropColor; }
		}
		private void SetBackdropColor(Color value) { _backdropColor = value; }
	}
}
