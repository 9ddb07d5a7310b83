using System;

namespace WebAlvetor.ABCpdf14.Internal.Office
{
    /// <summary>
    /// Represents co-ordinate systems in the Word model, particularly helpers to convert units and size values.
    /// </summary>
    sealed class WordCoords
    {
        //Here we set a few global units:
        //browser  = 1/96 inch (or CSS pts) (although point definition changes on different platforms)
        //point    = 1/72 inch
        //audit    = 1/72.27 inch
        //points are the typographic standard, so we go with:
        //1 pt     = 1/72 inch
        //12700 EMU = 1 pt

        //SpreadsheetML uses universalMeasure(Unit of Measurement), a double without units.
        //http://msdn.microsoft.com/en-us/library/documentformat.openxml.drawing.universalmeasure.aspx
        //can use millimetres, centimetres, decimetres, metres, inches, feet, yards, points, picas(12p = 1 inch)
        //WordprocessingML uses TwipsMeasureValue 
        //http://msdn.microsoft.com/en-us/library/documentformat.openxml.wordprocessing.twipsmeasurevalue.aspx
        // 1440th of an inch (1 in == 72 pt)
        // 20 twips in a point i.e. 1/20 point

        //EMU English units
        // in = 914400 EMUs
        // cm = 360000 EMUs
        // m  = 36000000 EMUs
        // pt = 12700 EMUs

        //HTML co-ordinates are based on points i.e. 1/72 inch, whereas Word uses is Twips (1/1440 of inch) i.e. 20 Twips per point
        //PDF co-ordinates are based on points and flow up the y-axis from 0 at the origin, 
        //Word uses similar co-ordinates except that it flows on top-left origin, as in HTML.

        public const int PDF2EMU = 12700;
        /// <summary>
        /// The default of 792 pt applies only when the parameterless constructor is used; the value
        /// is fixed once the object is built.
        /// </summary>
        public readonly double PDF_HEIGHT = 792.0;

        public WordCoords()
        {
        }

        public WordCoords(double pdfHeight)
        {
            PDF_HEIGHT = pdfHeight;
        }

        ///<summary>
        ///SmallEpsilon is close to zero, so small that below this is really very small and can be a rounding error
        ///</summary>
        public static double SmallEpsilon => 0.025;
        ///<summary>
        ///Does the very little value round off to zero or basically zero?
        ///Essentially inVal close to zero
        ///</summary>
        public static bool TooSmall(double inVal) => (inVal <= SmallEpsilon && inVal >= -SmallEpsilon);
        ///<summary>
        /// Convert points to English Metric Units, rounded off to the nearest EMU. 
        ///</summary>
        public static long ToEMUs(double inVal) => (long)Math.Round(inVal * PDF2EMU);
        ///<summary>
        /// Convert points to twips, rounded off to the nearest twip, never below zero. 
        /// Twips are in 1/1440 of an inch and Twip = 1/20 of a point
        /// 1 inch == 1440 twips, 1 point = 20 twips
        ///</summary>
        public static ulong ToTwipsU(double inVal) => (ulong)Math.Max(0.0, Math.Round(inVal * 20));
        ///<summary>
        /// Convert points to twips, rounded off to the nearest twip. 
        /// Twips are in 1/1440 of an inch and Twip = 1/20 of a point
        /// 1 inch == 1440 twips, 1 point = 20 twips
        ///</summary>
        public static long ToTwips(double inVal) => (long)Math.Round(inVal * 20);
        ///<summary>
        /// Convert points to halfpoints, rounded off to the nearest half-point, never below zero. 
        /// 1 halfpoint == 1/144 of an inch and Halfpoint = 1/2 of a point
        ///</summary>
        public static ulong ToHalfPtrU(double inVal) => (ulong)Math.Max(0.0, Math.Round(inVal * 2));
        ///<summary>
        /// Convert points to halfpoints, rounded off to the nearest half-point. 
        /// 1 halfpoint == 1/144 of an inch and Halfpoint = 1/2 of a point
        ///</summary>
        public static long ToHalfPts(double inVal) => (long)Math.Round(inVal * 2);
    }
}
