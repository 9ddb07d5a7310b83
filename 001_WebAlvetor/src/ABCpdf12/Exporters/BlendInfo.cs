using System.Diagnostics;
using WebAlvetor.ABCpdf12;

namespace WebAlvetor.ABCpdf12.Exporters
{
	/// <summary>
	/// Represents a set of <see cref="BlendMode"/> information.
	/// </summary>
	public sealed class BlendInfo
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double _opacity;

		/// <summary>
		///  Gets the opacity.
		/// </summary>
		public double Opacity
		{
			get
			{
				return _opacity;
			}
		}

		private void SetOpacity(double opacity)
		{
			_opacity = opacity;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double _shape;

		/// <summary>
		/// Gets the shape.
		/// </summary>
		public double Shape
		{
			get
			{
				return _shape;
			}
		}

		private void SetShape(double shape)
		{
			_shape = shape;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double _alpha;

		/// <summary>
		/// Gets the alpha.
		/// </summary>
		public double Alpha
		{
			get
			{
				return _alpha;
			}
		}

		private void SetAlpha(double alpha)
		{
			_alpha = alpha;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private BlendMode _blendingMode;

		/// <summary>
		/// Gets the mode.
		/// </summary>
		public BlendMode BlendingMode
		{
			get
			{
				return _blendingMode;
			}
		}

		private void SetBlendingMode(BlendMode mode)
		{
			_blendingMode = mode;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _softMaskID;

		/// <summary>
		/// Gets the soft mask ID.
		/// </summary>
		public int SoftMaskID
		{
			get
			{
				return _softMaskID;
			}
		}

		private void SetSoftMaskID(int softMaskID)
		{
			_softMaskID = softMaskID;
		}

		/// <summary>
		/// All values are fixed at construction; the setters are private, so a BlendInfo never
		/// changes afterwards.
		/// </summary>
		internal BlendInfo(double opacity, double shape, double alpha, BlendMode mode, int softMaskID)
		{
			SetOpacity(opacity);
			SetShape(shape);
			SetAlpha(alpha);
			SetBlendingMode(mode);
			SetSoftMaskID(softMaskID);
		}
	}
} 
