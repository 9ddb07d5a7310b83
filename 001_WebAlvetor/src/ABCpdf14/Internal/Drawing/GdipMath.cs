/*
 * Provides tolerance-based double comparisons and conversions between graphics units, with points
 * as the common measure. Each unit maps to a ratio of points per unit. Display and Pixel are fixed
 * at 96 per inch in ConvertUnit, while ConvertToWorld takes their rate from a dpi passed in by the
 * caller.
 */
namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
   internal static class GdipMath
   {
      #region ZeroLimit, IsPositive, IsNonZero, AreEqual

      /// <summary>
      /// This is an absolute tolerance: values within ±1e-9 count as zero, and AreEqual applies it
      /// to the difference of its two values.
      /// </summary>
      public const double ZeroLimit = 1e-9;

      public static bool IsPositive(double v) => v > ZeroLimit;

      public static bool IsNonZero(double v) => v > ZeroLimit || v < -ZeroLimit;

      public static bool AreEqual(double v1, double v2) => !IsNonZero(v1 - v2);

      #endregion

      #region Private Members

      /// <summary>
      /// The two outputs form points per unit as unitsPerInch / pixelsPerInch: Inch is 72/1,
      /// Document 6/25 (300 units = 72pt), World, Display and Pixel 72/96, and Millimeter 360/127
      /// (about 2.835pt per mm). Point and any other unit fall to 1/1.
      /// </summary>
      static void NumberOfUnitsPerInch(GraphicsUnitT units, out int unitsPerInch, out int pixelsPerInch)
      {
         switch (units) {
            case GraphicsUnitT.Inch:
               unitsPerInch = 72;
               pixelsPerInch = 1;
               break;

            case GraphicsUnitT.Document:
               unitsPerInch = 6;
               pixelsPerInch = 25;
               break;

            case GraphicsUnitT.World:
            case GraphicsUnitT.Display:
            case GraphicsUnitT.Pixel:
               unitsPerInch = 72;
               pixelsPerInch = 96;
               break;
            
            case GraphicsUnitT.Millimeter:
               unitsPerInch = 360;
               pixelsPerInch = 127;
               break;

            default:
               unitsPerInch = 1;
               pixelsPerInch = 1;
               break;
         }
      }

      // Display and pixel occur in client-to-device so are equivalent
      static bool AreSameUnit(GraphicsUnitT fromUnit, GraphicsUnitT toUnit) =>
         fromUnit == toUnit || (fromUnit == GraphicsUnitT.Display || fromUnit == GraphicsUnitT.Pixel) &&
            (toUnit == GraphicsUnitT.Display || toUnit == GraphicsUnitT.Pixel);

      #endregion

      #region ConvertUnit

      public static double ConvertUnit(GraphicsUnitT fromUnit, GraphicsUnitT toUnit, double v)
      {
         if (AreSameUnit(fromUnit, toUnit))
            return v;
         // World is a pass-through target, so the value is returned unconverted.
         if (toUnit == GraphicsUnitT.World)
            return v;
         NumberOfUnitsPerInch(fromUnit, out var unitsPerInch, out var pixelsPerInch);
         if (toUnit == GraphicsUnitT.Point)
            return v * unitsPerInch / pixelsPerInch;
         // Here the first output holds the target's numerator and the second its denominator, so
         // the value in points is divided by the target's points per unit. Example: 1 Inch to
         // Pixel gives 1·72·96 / (1·72) = 96.
         NumberOfUnitsPerInch(toUnit, out var toPixelsPerInch1, out var toUnitsPerInch1);
         return v * unitsPerInch * toUnitsPerInch1 / (pixelsPerInch * toPixelsPerInch1);
      }

      /// <summary>
      /// Works like ConvertUnit, but Display and Pixel use the caller's dpi, and a World source is
      /// returned unchanged. Example: 300 pixels at 150 dpi become 300·72/150 = 144 points.
      /// </summary>
      public static double ConvertToWorld(GraphicsUnitT fromUnit, GraphicsUnitT toUnit, double dpi, double v)
      {
         if (AreSameUnit(fromUnit, toUnit) || fromUnit == GraphicsUnitT.World)
            return v;
         if (toUnit == GraphicsUnitT.World)
            return v;
         if (toUnit == GraphicsUnitT.Point) {
            if (fromUnit == GraphicsUnitT.Display || fromUnit == GraphicsUnitT.Pixel)
               return v * 72 / dpi;
            NumberOfUnitsPerInch(fromUnit, out var unitsPerInch1, out var pixelsPerInch1);
            return v * unitsPerInch1 / pixelsPerInch1;
         }
         NumberOfUnitsPerInch(fromUnit, out var unitsPerInch, out var pixelsPerInch);
         if (toUnit == GraphicsUnitT.Display || toUnit == GraphicsUnitT.Pixel)
            return v * unitsPerInch * dpi / (pixelsPerInch * 72);
         NumberOfUnitsPerInch(toUnit, out var toPixelsPerInch1, out var toUnitsPerInch1);
         return v * unitsPerInch * toUnitsPerInch1 / (pixelsPerInch * toPixelsPerInch1);
      }

      #endregion
   }
}
