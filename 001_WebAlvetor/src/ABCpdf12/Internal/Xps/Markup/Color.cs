/*
 * Represents an XPS color in one of five color types and formats it as a Color attribute value, as
 * a resource key, or as RGB channels for blending math. Channel 0 holds alpha, on a 0 to 255 scale
 * for sRGB and a 0 to 1 scale otherwise. GetRgbChannels feeds the luminosity and saturation
 * helpers, and SetLum and SetSat return new scRGB colors without a profile.
 */
using System;
using System.Text;
using System.Xml;
using WebAlvetor.FlashEngine;
using System.Globalization;

namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup {
internal sealed class Color : Element {
	public static Color New(Argb argb) {
		double[] channels = new double[4];
		// The Argb components are copied without scaling, so these channels stay on the 0 to 255
		// sRGB scale.
		channels[0] = argb.A;
		channels[1] = argb.R;
		channels[2] = argb.G;
		channels[3] = argb.B;
		return new Color(TColorType.sRGB, channels, null);
	}

	public static Color New(double[] channels) {
		return new Color(TColorType.sRGB, channels, null);
	}

	public static Color New(double[] channels, string profileUri, TColorType colorSpace) {
		return new Color(colorSpace, channels, profileUri);
	}

	private Color(TColorType colorSpace, double[] channels, string profileUri) {
		_colorType = colorSpace;
		_channels = channels;
		_profileUri = profileUri;
	}

	public override void Add(XpsDocumentResources resources, XmlWriter writer) {
		writer.WriteAttributeString("Color", GetAttribute(resources));
	}

	public string GetAttribute(XpsDocumentResources resources) {
		string profileName = null;
		// The comparison with 0 excludes sRGB, so only CMYK, NChannel and NamedColor need a
		// profile. A missing or unregistered profile throws before any text is built.
		if (_colorType != 0 && _colorType != TColorType.scRGB) {
			if (_profileUri == null || (profileName = resources[_profileUri]) == null) {
				throw new InvalidOperationException("Attempted to use an XPS color profile that isn't in resources.");
			}
		}

		string color = String.Empty;
		switch (_colorType) {
			case TColorType.sRGB:
				color = "#" + this.ChannelString;
				break;

			case TColorType.scRGB:
				color = "sc#" + this.ChannelString;
				break;

			case TColorType.CMYK:
			case TColorType.NChannel:
			case TColorType.NamedColor:
				// Named and N-channel colors share the ContextColor form with CMYK, e.g.
				// "ContextColor /p.icc 1,0.5,0,0,0".
				color = "ContextColor " + profileName + ' ' + this.ChannelString;
				break;

			default:
				throw new InvalidOperationException("Unimplemented color type");
		}

		return color;
	}

	public string GenerateKey() {
		StringBuilder keyBuilder = new StringBuilder();
		keyBuilder.Append(ColorType.ToString());
		var formatInfo = StringHelper.FormatInfo;
		// Keys for types other than sRGB get a '_' after the type name and use '_' as the decimal
		// separator, so their channel values contain no '.'. The shared FormatInfo is cloned
		// rather than changed. An opaque sRGB color 255,16,32,48 gives the key sRGB102030.
		if (ColorType != TColorType.sRGB) {
			keyBuilder.Append('_');
			formatInfo = (NumberFormatInfo)formatInfo.Clone();
			formatInfo.NumberDecimalSeparator = "_";
		}

		AppendChannels(keyBuilder, '_', formatInfo);

		if (ProfileUri != null) {
			keyBuilder.Append('_');
			keyBuilder.Append(ProfileUri);
		}
		return keyBuilder.ToString();
	}

	private void AppendChannels(StringBuilder builder, char separator, NumberFormatInfo formatInfo) {
		if (ColorType == TColorType.sRGB) {
			for (int i = 0; i < _channels.Length; i++) {
				// An opaque four-channel sRGB color drops its alpha, e.g. 255,16,32,48 gives
				// "102030" in two hex digits each.
				if (i > 0 || _channels.Length != 4 || _channels[i] < 255.0) {
					builder.Append(((byte)_channels[i]).ToString("X2", formatInfo));
				}
			}
		}
		else {
			// Separators go only between values that are actually written, so a dropped alpha
			// leaves no leading separator. An scRGB color with four channels and an alpha of at
			// least 1 drops its alpha.
			int bodyStart = builder.Length;
			for (int j = 0; j < _channels.Length; j++) {
				if (j > 0 || ColorType != TColorType.scRGB || _channels.Length != 4 || _channels[j] < 1.0) {
					if (builder.Length > bodyStart) {
						builder.Append(separator);
					}

					builder.Append(StringHelper.MakeString(_channels[j], formatInfo));
				}
			}
		}
	}

	public TColorType ColorType {
		set { _colorType = value; }
		get { return _colorType; }
	}
	TColorType _colorType;

	public string ProfileUri {
		set { _profileUri = value; }
		get { return _profileUri; }
	}
	string _profileUri;

	public double GetLuminosity(GetCmykToRgbPipeMethod getCmykToRgbPipeMethod) {
		var rgb = GetRgbChannels(getCmykToRgbPipeMethod);
		return GetLuminosity(rgb);
	}
	/// <summary>
	/// Takes three linear combinations of the 0 to 1 RGB channels and returns the square root of
	/// the sum of their squares divided by a fixed constant.
	/// </summary>
	public static double GetLuminosity(double[] rgb) {
		double x = 0.22668812500000002 * rgb[0] + 0.647148 * rgb[1] + 0.5109638750000001 * rgb[2];
		double y = 0.6818444909999999 * rgb[0] + -0.46941028000000007 * rgb[1] + -0.08133421099999999 * rgb[2];
		double z = -1.360000000005801E-06 * rgb[0] + 0.7027398 * rgb[1] + -0.66663844 * rgb[2];
		return Math.Sqrt((x * x + y * y + z * z) / 1.93616146);
	}

	public double GetSaturation(GetCmykToRgbPipeMethod getCmykToRgbPipeMethod) {
		double[] rgb = GetRgbChannels(getCmykToRgbPipeMethod);
		// Saturation is the spread between the largest and the smallest RGB channel; for example
		// 0.2, 0.6, 0.4 gives 0.4.
		return System.Math.Max(rgb[0], System.Math.Max(rgb[1], rgb[2])) - System.Math.Min(rgb[0], System.Math.Min(rgb[1], rgb[2]));
	}

	public double Alpha {
		get {
			switch (ColorType) {
				case TColorType.sRGB:
					return Channels[0]/255.0;
				default:
					return Channels[0];
			}
		}
		set {
			switch (ColorType) {
				case TColorType.sRGB:
					Channels[0] = value * 255.0;
					break;
				default:
					Channels[0] = value;
					break;
			}
		}
	}

	/// <summary>
	/// Pulls channels outside 0 to 1 toward the luminosity while keeping it fixed. If neither bound
	/// is crossed the RGB channels are returned unchanged.
	/// </summary>
	private Color getColorInGamut(GetCmykToRgbPipeMethod getCmykToRgbPipeMethod) {
		var channels = new double[4];
		channels[0] = this.Alpha;
		var rgb = this.GetRgbChannels(getCmykToRgbPipeMethod);
		double luminosity = this.GetLuminosity(getCmykToRgbPipeMethod);
		double rgbMin = Math.Min(rgb[0], Math.Min(rgb[1], rgb[2]));
		double rgbMax = Math.Max(rgb[0], Math.Max(rgb[1], rgb[2]));
		for (int k = 1; k < channels.Length; k++) {
			channels[k] = rgb[k - 1];
		}

		if (rgbMin  < 0.0) {
			for (int i = 1; i < channels.Length; i++) {
				// This maps the smallest channel to exactly 0 and leaves a channel equal to the
				// luminosity where it is. The branch below likewise maps the largest channel to
				// exactly 1, and both branches read the unadjusted rgb values.
				channels[i] = luminosity + (rgb[i - 1] - luminosity) * luminosity / (luminosity - rgbMin);
			}
		}

		if (rgbMax > 1.0) {
			for (int j = 1; j < channels.Length; j++) {
				channels[j] = luminosity + (rgb[j - 1] - luminosity) * (1.0 - luminosity) / (rgbMax - luminosity);
			}
		}

		return Color.New(channels, (string)null, Color.TColorType.scRGB);
	}

	public Color SetLum(GetCmykToRgbPipeMethod getCmykToRgbPipeMethod, double luminosity) {
		// The luminosity difference is added equally to each channel, and getColorInGamut then
		// pulls the result back into range.
		double delta = luminosity - this.GetLuminosity(getCmykToRgbPipeMethod);
		var channels = new double[4];
		channels[0] = this.Alpha;
		var rgb = this.GetRgbChannels(getCmykToRgbPipeMethod);
		for (int i = 1; i < channels.Length; i++) {
			channels[i] = rgb[i - 1] + delta;
		}

		return Color.New(channels, (string)null, Color.TColorType.scRGB).getColorInGamut(getCmykToRgbPipeMethod);
	}

	public Color SetSat(GetCmykToRgbPipeMethod getCmykToRgbPipeMethod, double saturation) {
		var rgb = this.GetRgbChannels(getCmykToRgbPipeMethod);
		int maxRgbIndex = rgb[0] > rgb[1] ? (rgb[0] > rgb[2] ? 0 : 2) : (rgb[1] > rgb[2] ? 1 : 2);
		int minRgbIndex = rgb[0] < rgb[1] ? (rgb[0] < rgb[2] ? 0 : 2) : (rgb[1] < rgb[2] ? 1 : 2);
		// Clearing the min and max bits from 7 leaves the bit of the remaining channel, and
		// shifting right by 1 turns bits 1, 2 and 4 into indexes 0, 1 and 2. For 0.2, 0.6, 0.4 the
		// max index is 1 and the min index is 0, which leaves 4, so the mid index is 2.
		int midRgbIndex = (7 & ~(1 << minRgbIndex) & ~(1 << maxRgbIndex)) >> 1;
		var channels = new double[4];
		channels[0] = Alpha;
		// The max channel becomes the saturation, the min channel becomes 0, and the mid channel
		// keeps its relative position. The example above gives 0, s, 0.5s, and a gray with no
		// spread becomes all zeros.
		if (rgb[maxRgbIndex] > rgb[minRgbIndex]) {
			channels[midRgbIndex + 1] = (rgb[midRgbIndex] - rgb[minRgbIndex]) * saturation / (rgb[maxRgbIndex] - rgb[minRgbIndex]);
			channels[maxRgbIndex + 1] = saturation;
			channels[minRgbIndex + 1] = 0;
		}
		else {
			channels[3] = channels[2] = channels[1] = 0.0;
		}

		return Color.New(channels, (string)null, Color.TColorType.scRGB);
	}

	public double[] GetRgbChannels(GetCmykToRgbPipeMethod getCmykToRgbPipeMethod) {
		// resolve the color to rgb channels
		var rgb = new double[3];
		switch (ColorType) {
			case TColorType.sRGB:
				rgb[0] = Channels[1]/255.0;
				rgb[1] = Channels[2]/255.0;
				rgb[2] = Channels[3]/255.0;
				break;

			case TColorType.scRGB:
				rgb[0] = Channels[1];
				rgb[1] = Channels[2];
				rgb[2] = Channels[3];
				break;

			case TColorType.CMYK: {
				// A CMYK pipe from the delegate is used when the delegate exists and the pipe is
				// not null. If ConvertColor reports fewer than 3 output values, the code falls
				// back to the direct formula below.
				var n = getCmykToRgbPipeMethod != null ? getCmykToRgbPipeMethod() : default;
				if(!n.IsNull) {
					
					var cmyk = new double[4] { Channels[1], Channels[2], Channels[3], Channels[4] };
					if(n.ConvertColor(cmyk, rgb) < 3) n = default; // error
				}

				if (n.IsNull) {
					// Each channel is one minus its ink times one minus black; for example C 0.2
					// with K 0.5 gives R 0.4.
					rgb[0] = (1.0 - Channels[1]) * (1.0 - Channels[4]);
					rgb[1] = (1.0 - Channels[2]) * (1.0 - Channels[4]);
					rgb[2] = (1.0 - Channels[3]) * (1.0 - Channels[4]);
				}

				break;
			}

			default:
				// NChannel and NamedColor colors are read as alpha plus RGB when they have four
				// channels, as alpha plus CMYK when they have five or more, and as mid gray
				// otherwise.
				if (Channels.Length == 4) {
					rgb[0] = Channels[1];
					rgb[1] = Channels[2];
					rgb[2] = Channels[3];
				}
				else if (Channels.Length >= 5) {
					rgb[0] = (1.0 - Channels[1]) * (1.0 - Channels[4]);
					rgb[1] = (1.0 - Channels[2]) * (1.0 - Channels[4]);
					rgb[2] = (1.0 - Channels[3]) * (1.0 - Channels[4]);
				}
				else {
					rgb[0] = 0.5;
					rgb[1] = 0.5;
					rgb[2] = 0.5;
				}
				break;
		}

		return rgb;
	}

	public double[] Channels {
		set { _channels = value; }
		get { return _channels; }
	}
	double[] _channels;

	public string ChannelString {
		get {
			StringBuilder channels = new StringBuilder();
			AppendChannels(channels, ',', StringHelper.FormatInfo);
			return channels.ToString();
		}
	}

	public enum TColorType {
		sRGB,
		scRGB,
		CMYK,
		NChannel,
		NamedColor
	}
}
}
