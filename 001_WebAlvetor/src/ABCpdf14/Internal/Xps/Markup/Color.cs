/*
 * Holds a colour as a type tag, a channel array with alpha in slot 0 and an optional profile key,
 * and turns it into XPS Color attribute text or a key string. sRGB channels are read as 0–255
 * values in A,R,G,B order, scRGB channels as fractions in the same order, and CMYK has four
 * components after alpha. GetRgbChannels reduces any type to three RGB fractions. The luminosity
 * and saturation helpers build on it and return new scRGB colours.
 */
using System;
using System.Globalization;
using System.Text;
using System.Xml;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal.Xps.Markup
{
    //------------------------------------------------------
    // Color
    //------------------------------------------------------
    internal sealed class Color : Element
    {
        //------------------------------------------------------
        // Public Constructors
        //------------------------------------------------------
        #region Public Constructors

        public static Color New(Argb color)
        {
            // Alpha goes first, matching the layout that Alpha, GetRgbChannels and ChannelString
            // read.
            return new Color(TColorType.sRGB, new double[] { color.A, color.R, color.G, color.B }, null);
        }

        public static Color New(double[] channels)
        {
            return new Color(TColorType.sRGB, channels, null);
        }

        public static Color New(double[] channels, string profileUri, TColorType type)
        {
            return new Color(type, channels, profileUri);
        }


        private Color(TColorType type, double[] channels, string profileUri)
            : base()
        {
            _type = type;
            _channels = channels;
            _profileUri = profileUri;
        }

        #endregion Public Constructors
        //------------------------------------------------------
        // Public Methods
        //------------------------------------------------------
        #region Public Methods

        public override void Add(XpsDocumentResources resources, XmlWriter xmlWriter)
        {
            xmlWriter.WriteAttributeString("Color", GetAttribute(resources));
        }

        public string GetAttribute(XpsDocumentResources resources)
        {
            string profile = null;
            // Every type other than the two RGB ones needs a profile key that resources can
            // resolve; otherwise an InvalidOperationException is thrown before any text is built.
            if (_type != TColorType.sRGB && _type != TColorType.scRGB)
            {
                if (_profileUri == null || (profile = resources[_profileUri]) == null)
                    throw new InvalidOperationException(XpsStrings.XpsColorProfileUriNotAvailable);
            }
            string result = string.Empty;
            switch (_type)
            {
                case TColorType.sRGB:
                    result = "#" + ChannelString;
                    break;
                case TColorType.scRGB:
                    result = "sc#" + ChannelString;
                    break;
                case TColorType.CMYK:
                case TColorType.NChannel:
                case TColorType.NamedColor:
                    // Channels (1, 0, 0.5, 0, 0) give ContextColor, the resolved profile URI, then
                    // all five values comma-separated, alpha included.
                    result = "ContextColor " + profile + " " + ChannelString;
                    break;
                default:
                    throw new InvalidOperationException(XpsStrings.XpsUnknownColorType);
            }
            return result;
        }

        public string GenerateKey()
        {
            StringBuilder sb = new StringBuilder();

            // sRGB (255,16,32,48) gives sRGB102030. Other types add '_' after the type name and
            // between channels, then '_' and ProfileUri if it is set.
            sb.Append(ColorType.ToString());

            NumberFormatInfo fi = StringHelper.FormatInfo;
            if (ColorType != TColorType.sRGB)
            {
                sb.Append('_');
                // The format is cloned so that forcing '.' as the decimal separator leaves the
                // shared StringHelper.FormatInfo untouched.
                fi = (NumberFormatInfo)fi.Clone();
                fi.NumberDecimalSeparator = ".";
            }
            AddChannelString(sb, '_', fi);

            if (ProfileUri != null)
            {
                sb.Append('_');
                sb.Append(ProfileUri);
            }

            return sb.ToString();
        }

        private void AddChannelString(StringBuilder sb, char delimiter, NumberFormatInfo fi)
        {
            // Each channel becomes two hex digits with no delimiter, and the byte cast truncates,
            // so 127.9 prints as 7F. An alpha of 255 or more in a four-channel array is dropped:
            // (255,16,32,48) gives 102030, while (128,16,32,48) gives 80102030.
            if (ColorType == TColorType.sRGB)
            {
                for (int i = 0; i < _channels.Length; i++)
                {
                    if (i > 0 || _channels.Length != 4 || _channels[i] < 255.0)
                        sb.Append(((byte)_channels[i]).ToString("X2", fi));
                }
            }
            else
            {
                // Delimiters are counted from the builder's length on entry, so a prefix already
                // in sb, such as GenerateKey's, gets no extra delimiter.
                int start = sb.Length;
                for (int i = 0; i < _channels.Length; i++)
                {
                    // Four-channel scRGB drops an alpha of 1.0 or more in the same way; other
                    // types keep every channel.
                    if (i > 0 || ColorType != TColorType.scRGB || _channels.Length != 4 || _channels[i] < 1.0)
                    {
                        if (sb.Length > start)
                            sb.Append(delimiter);
                        sb.Append(StringHelper.MakeString(_channels[i], fi));
                    }
                }
            }
        }

        #endregion Public Methods
        //------------------------------------------------------
        // Public Properties
        //------------------------------------------------------
        #region Public Properties

        public TColorType ColorType
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        public string ProfileUri
        {
            get
            {
                return _profileUri;
            }
            set
            {
                _profileUri = value;
            }
        }

        public double GetLuminosity(GetCmykToRgbPipeMethod getPipe)
        {
            return GetLuminosity(GetRgbChannels(getPipe));
        }

        /// <summary>
        /// Takes three weighted sums of the RGB fractions, squares and adds them, divides by a
        /// fixed value and takes the root. Black gives 0. White gives sums near 1.385, 0.131 and
        /// 0.036, whose squares total about 1.936, so the result is about 1.
        /// </summary>
        public static double GetLuminosity(double[] rgb)
        {
            double y = 0.22668812500000002 * rgb[0] + 0.647148 * rgb[1] + 0.5109638750000001 * rgb[2];
            double i = 0.6818444909999999 * rgb[0] + -0.46941028000000007 * rgb[1] + -0.08133421099999999 * rgb[2];
            double q = -1.360000000005801e-06 * rgb[0] + 0.7027398 * rgb[1] + -0.66663844 * rgb[2];
            return Math.Sqrt((y * y + i * i + q * q) / 1.93616146);
        }

        public double GetSaturation(GetCmykToRgbPipeMethod getPipe)
        {
            var rgb = GetRgbChannels(getPipe);
            return Math.Max(rgb[0], Math.Max(rgb[1], rgb[2])) - Math.Min(rgb[0], Math.Min(rgb[1], rgb[2]));
        }

        public double Alpha
        {
            // sRGB alpha converts between 0–255 and 0–1, while other types store it as is. The
            // setter writes into the Channels array.
            get { return ColorType == TColorType.sRGB ? Channels[0] / 255.0 : Channels[0]; }
            set { Channels[0] = ColorType == TColorType.sRGB ? value * 255.0 : value; }
        }

        /// <summary>
        /// Pulls out-of-range channels toward the luminosity. A minimum n below 0 scales each
        /// channel's distance from lum by lum/(lum - n), and a maximum x above 1 scales it by (1 -
        /// lum)/(x - lum). Both loops start from rgb, so when both limits are crossed the upper
        /// clip's values are kept.
        /// </summary>
        private Color ClipRGB(GetCmykToRgbPipeMethod getPipe)
        {
            double[] rgb = GetRgbChannels(getPipe);
            double lum = GetLuminosity(getPipe),
                n = Math.Min(rgb[0], Math.Min(rgb[1], rgb[2])),
                x = Math.Max(rgb[0], Math.Max(rgb[1], rgb[2]));

            var result = new double[4];
            result[0] = Alpha;
            for (int i = 1; i < result.Length; i++)
                result[i] = rgb[i - 1];
            if (n < 0)
                for (int i = 1; i < result.Length; i++)
                    result[i] = lum + ((rgb[i - 1] - lum) * lum) / (lum - n);
            if (x > 1)
                for (int i = 1; i < result.Length; i++)
                    result[i] = lum + ((rgb[i - 1] - lum) * (1 - lum)) / (x - lum);
            return New(result, null, TColorType.scRGB);
        }

        public Color SetLum(GetCmykToRgbPipeMethod getPipe, double lum)
        {
            // Shifts all channels by the same d, then clips. Grey (0.2,0.2,0.2) has a luminosity
            // of about 0.2, so a target of 0.5 gives d of about 0.3 and roughly (0.5,0.5,0.5),
            // which needs no clipping.
            var d = lum - GetLuminosity(getPipe);
            var result = new double[4];
            result[0] = Alpha;
            var rgb = GetRgbChannels(getPipe);
            for (int i = 1; i < result.Length; i++)
                result[i] = rgb[i - 1] + d;
            return New(result, null, TColorType.scRGB).ClipRGB(getPipe);
        }

        public Color SetSat(GetCmykToRgbPipeMethod getPipe, double sat)
        {
            var rgb = GetRgbChannels(getPipe);
            // medChannel is the single bit left in 7 after clearing the min and max bits, shifted
            // so that bits 1, 2 and 4 map to 0, 1 and 2. For min 0 and max 2, 7&~1&~4 = 2, which
            // shifts to 1.
            int maxChannel = rgb[0] > rgb[1] ? (rgb[0] > rgb[2] ? 0 : 2) : (rgb[1] > rgb[2] ? 1 : 2),
                minChannel = rgb[0] < rgb[1] ? (rgb[0] < rgb[2] ? 0 : 2) : (rgb[1] < rgb[2] ? 1 : 2),
                medChannel = (7 & ~(1 << minChannel) & ~(1 << maxChannel)) >> 1;

            var result = new double[4];
            result[0] = Alpha;
            // The minimum becomes 0, the maximum becomes sat, and the middle channel keeps its
            // relative place: (0.2,0.6,1.0) with sat 0.5 gives (0, 0.25, 0.5). Equal channels have
            // no spread and give black at the same alpha.
            if (rgb[maxChannel] > rgb[minChannel])
            {
                result[medChannel + 1] = (rgb[medChannel] - rgb[minChannel]) * sat / (rgb[maxChannel] - rgb[minChannel]);
                result[maxChannel + 1] = sat;
                result[minChannel + 1] = 0;
            }
            else result[1] = result[2] = result[3] = 0;

            return New(result, null, TColorType.scRGB);
        }

        public double[] GetRgbChannels(GetCmykToRgbPipeMethod getPipe)
        {
            var result = new double[3];
            switch (ColorType)
            {
                case TColorType.sRGB:
                    result[0] = Channels[1] / 255.0;
                    result[1] = Channels[2] / 255.0;
                    result[2] = Channels[3] / 255.0;
                    break;
                case TColorType.scRGB:
                    result[0] = Channels[1];
                    result[1] = Channels[2];
                    result[2] = Channels[3];
                    break;
                case TColorType.CMYK:
                    // Falls back to a new NColorPipe when none is supplied or when conversion
                    // fills fewer than three values. If the pipe reports IsNull, each channel is
                    // (1 - C)(1 - K), so C 0.2 and K 0.5 give 0.4.
                    var pipe = (getPipe != null) ? getPipe() : new NColorPipe();
                    if (!pipe.IsNull)
                    {
                        if (pipe.ConvertColor(new double[] { Channels[1], Channels[2], Channels[3], Channels[4] }, result) < 3)
                            pipe = new NColorPipe();
                    }
                    if (pipe.IsNull)
                    {
                        result[0] = (1 - Channels[1]) * (1 - Channels[4]);
                        result[1] = (1 - Channels[2]) * (1 - Channels[4]);
                        result[2] = (1 - Channels[3]) * (1 - Channels[4]);
                    }
                    break;
                default:
                    // For NChannel and NamedColor, four channels are read as alpha plus RGB, and
                    // five or more as alpha plus CMYK using the same formula. Fewer channels give
                    // mid grey 0.5.
                    if (Channels.Length == 4)
                    {
                        result[0] = Channels[1];
                        result[1] = Channels[2];
                        result[2] = Channels[3];
                    }
                    else if (Channels.Length >= 5)
                    {
                        result[0] = (1 - Channels[1]) * (1 - Channels[4]);
                        result[1] = (1 - Channels[2]) * (1 - Channels[4]);
                        result[2] = (1 - Channels[3]) * (1 - Channels[4]);
                    }
                    else
                    {
                        result[0] = 0.5;
                        result[1] = 0.5;
                        result[2] = 0.5;
                    }
                    break;
            }
            return result;
        }

        public double[] Channels
        {
            get
            {
                return _channels;
            }
            set
            {
                _channels = value;
            }
        }

        public string ChannelString
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                AddChannelString(sb, ',', StringHelper.FormatInfo);
                return sb.ToString();
            }
        }

        #endregion Public Properties
        //------------------------------------------------------
        // Public Enumerations
        //------------------------------------------------------
        #region Public Enumerations

        public enum TColorType
        {
            sRGB,
            scRGB,
            CMYK,
            NChannel,
            NamedColor
        }

        #endregion Public Enumerations
        //------------------------------------------------------
        // Private Fields
        //------------------------------------------------------
        #region Private Fields

        private TColorType _type;
        private double[] _channels;
        private string _profileUri;

        #endregion Private Fields
    }
}
