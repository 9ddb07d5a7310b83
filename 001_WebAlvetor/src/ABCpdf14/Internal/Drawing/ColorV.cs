/*
 * Stores a colour in RGB, gray or CMYK as doubles plus alpha, reusing the same fields across
 * spaces. ScR, ScG and ScB carry red, green and blue or cyan, magenta and yellow, and ScK carries
 * the gray level or the black component. The active colour space decides which fields matter, so
 * equality, hashing, quantizing and clamping all switch on it and ignore the rest. Byte properties
 * convert these doubles to and from 0–255 values for alpha and RGB, or 0–100 percentages for CMYK.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
    [StructLayout(LayoutKind.Auto)]
    internal struct ColorV
    {
        /// <summary>
        /// Starts with full alpha and zero components, and ScK becomes 1 for every space other than
        /// gray: a CMYK colour built here is full black, while a gray one has level 0. The field is
        /// set directly, so the space is not checked here.
        /// </summary>
        public ColorV(BasicColorSpace cs)
        {
            colorSpace = cs;
            ScA = 1;
            ScR = ScG = ScB = ScK = 0;
            if (cs != BasicColorSpace.DeviceGray)
                ScK = 1;            
        }

        public ColorV(double scA, double scR, double scG, double scB)
        {
            colorSpace = BasicColorSpace.DeviceRgb;
            ScA = scA;
            ScR = scR;
            ScG = scG;
            ScB = scB;
            ScK = 0;            
        }

        public ColorV(double scA, double scGy)
        {
            colorSpace = BasicColorSpace.DeviceGray;
            ScA = scA;
            ScR = ScG = ScB = 0;
            ScK = scGy;            
        }

        public ColorV(double scA, double scC, double scM, double scY, double scK)
        {
            colorSpace = BasicColorSpace.DeviceCmyk;
            ScA = scA;
            ScR = scC;
            ScG = scM;
            ScB = scY;
            ScK = scK;            
        }

        public static ColorV Black
        {
            // RGB black with full alpha.
            get { return new ColorV(1, 0, 0, 0); }
        }

        public static ColorV White
        {
            // RGB white with full alpha.
            get { return new ColorV(1, 1, 1, 1); }
        }

        /// <summary>
        /// Scales 0–255 channels to units, so FromArgb(255, 128, 0, 0) gives ScA 1 and ScR about
        /// 0.502.
        /// </summary>
        public static ColorV FromArgb(int alpha, int red, int green, int blue)
        {
            return new ColorV(alpha / 255.0, red / 255.0, green / 255.0, blue / 255.0);
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private BasicColorSpace colorSpace;

        /// <summary>
        /// Changing the space does not convert the colour. It resets the components the new space
        /// uses (RGB zeros R, G and B; gray sets ScK to 0; CMYK zeros C, M and Y and sets ScK to 1)
        /// and leaves the others as they were. Any other value throws InvalidEnumArgumentException
        /// before the space changes. Setting the current space keeps all values.
        /// </summary>
        public BasicColorSpace ColorSpace
        {
            get
            {
                return colorSpace;
            }
            set
            {
                if (value == colorSpace)
                    return;

                switch (value)
                {
                    case BasicColorSpace.DeviceRgb:
                        ScB = ScG = ScR = 0;
                        break;
                    case BasicColorSpace.DeviceGray:
                        ScK = 0;
                        break;
                    case BasicColorSpace.DeviceCmyk:
                        ScB = ScG = ScR = 0;
                        ScK = 1;
                        break;
                    default:
                        throw new InvalidEnumArgumentException();
                }

                colorSpace = value;
            }
        }

        /// <summary>
        /// ScC, ScM and ScY are aliases for ScR, ScG and ScB, so writing one overwrites the other.
        /// </summary>
        public double ScC
        {
            get { return ScR; }
            set { ScR = value; }
        }

        public double ScM
        {
            get { return ScG; }
            set { ScG = value; }
        }

        public double ScY
        {
            get { return ScB; }
            set { ScB = value; }
        }

        public double ScA;
        public double ScR;
        public double ScG;
        public double ScB;
        public double ScK;
        
        public byte A
        {
            get { return ExMath.ScaleUnitToByte(ScA); }
            set { ScA = value / 255.0; }
        }

        public byte R
        {
            get { return ExMath.ScaleUnitToByte(ScR); }
            set { ScR = value / 255.0; }
        }

        public byte G
        {
            get { return ExMath.ScaleUnitToByte(ScG); }
            set { ScG = value / 255.0; }
        }

        public byte B
        {
            get { return ExMath.ScaleUnitToByte(ScB); }
            set { ScB = value / 255.0; }
        }

        /// <summary>
        /// K, C, M and Y use percentages rather than bytes: setting C to 50 stores ScR 0.5, and C
        /// reads back ScR.
        /// </summary>
        public byte K
        {
            get { return ExMath.ScaleUnitToPercentage(ScK); }
            set { ScK = value / 100.0; }
        }

        public byte C
        {
            get { return ExMath.ScaleUnitToPercentage(ScR); }
            set { ScR = value / 100.0; }
        }

        public byte M
        {
            get { return ExMath.ScaleUnitToPercentage(ScG); }
            set { ScG = value / 100.0; }
        }

        public byte Y
        {
            get { return ExMath.ScaleUnitToPercentage(ScB); }
            set { ScB = value / 100.0; }
        }

        public override bool Equals(object obj)
        {
            if (obj is ColorV)
                return ValueEquals((ColorV)obj);
            else
                return false;
        }

        /// <summary>
        /// Hashes the space and alpha, then only the fields that space uses. This matches
        /// ValueEquals, so equal colours get equal hashes even when their unused fields differ; for
        /// an unrecognised space only space and alpha count.
        /// </summary>
        public override int GetHashCode()
        {
            int result = 17;

            NumAlgorithm.CombineHash(ref result, colorSpace.GetHashCode());
            NumAlgorithm.CombineHash(ref result, ScA.GetHashCode());

            switch(colorSpace)
            {
                case BasicColorSpace.DeviceRgb:
                    NumAlgorithm.CombineHash(ref result, ScR.GetHashCode());
                    NumAlgorithm.CombineHash(ref result, ScG.GetHashCode());
                    NumAlgorithm.CombineHash(ref result, ScB.GetHashCode());

                    break;
                case BasicColorSpace.DeviceGray:
                    NumAlgorithm.CombineHash(ref result, ScK.GetHashCode());
                    break;
                case BasicColorSpace.DeviceCmyk:
                    NumAlgorithm.CombineHash(ref result, ScC.GetHashCode());
                    NumAlgorithm.CombineHash(ref result, ScM.GetHashCode());
                    NumAlgorithm.CombineHash(ref result, ScY.GetHashCode());
                    NumAlgorithm.CombineHash(ref result, ScK.GetHashCode());
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Colours in different spaces are never equal, even if they would look the same, and the
        /// doubles are compared exactly. For an unrecognised space, equal alpha is enough.
        /// </summary>
        public bool ValueEquals(in ColorV v)
        {
            if (colorSpace != v.colorSpace)
                return false;
            if (ScA != v.ScA)
                return false;
            switch (colorSpace)
            {
                case BasicColorSpace.DeviceRgb:
                    return (ScR == v.ScR && ScG == v.ScG && ScB == v.ScB);
                case BasicColorSpace.DeviceGray:
                    return (ScK == v.ScK);
                case BasicColorSpace.DeviceCmyk:
                    return (ScR == v.ScR && ScG == v.ScG && ScB == v.ScB && ScK == v.ScK);
                default:
                    return true;
            }
        }

        /// <summary>
        /// Passes alpha through QuantizeAlpha and each component the space uses through
        /// QuantizeColorComp; unused fields are left as they are.
        /// </summary>
        public void QuantizeWithBlackDefault(IColorSystem csystem)
        {
            ScA = csystem.QuantizeAlpha(ScA);
            switch (colorSpace)
            {
                case BasicColorSpace.DeviceRgb:
                    ScR = csystem.QuantizeColorComp(ScR);
                    ScG = csystem.QuantizeColorComp(ScG);
                    ScB = csystem.QuantizeColorComp(ScB);
                    break;
                case BasicColorSpace.DeviceGray:
                    ScK = csystem.QuantizeColorComp(ScK);
                    break;
                case BasicColorSpace.DeviceCmyk:
                    ScC = csystem.QuantizeColorComp(ScC);
                    ScM = csystem.QuantizeColorComp(ScM);
                    ScY = csystem.QuantizeColorComp(ScY);
                    ScK = csystem.QuantizeColorComp(ScK);
                    break;
                default:
                    colorSpace = BasicColorSpace.DeviceGray; // Default colour space.
                    ScK = 0; // Black.
                    break;
            }
        }

        /// <summary>
        /// Clamps alpha and only the components the current space uses, each through
        /// ExMath.ClampToUnit; for an unrecognised space only alpha is clamped.
        /// </summary>
        public void Clamp()
        {
            ExMath.ClampToUnit(ref ScA);
            switch (colorSpace)
            {
                case BasicColorSpace.DeviceRgb:
                    ExMath.ClampToUnit(ref ScR);
                    ExMath.ClampToUnit(ref ScG);
                    ExMath.ClampToUnit(ref ScB);
                    break;
                case BasicColorSpace.DeviceGray:
                    ExMath.ClampToUnit(ref ScK);
                    break;
                case BasicColorSpace.DeviceCmyk:
                    ExMath.ClampToUnit(ref ScR);
                    ExMath.ClampToUnit(ref ScG);
                    ExMath.ClampToUnit(ref ScB);
                    ExMath.ClampToUnit(ref ScK);
                    break;
                default:
                    break;
            }
        }
    }
}
