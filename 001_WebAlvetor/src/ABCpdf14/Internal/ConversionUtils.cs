/*
 * Parses a rectangle string made of exactly four space-separated numbers into a double array,
 * returning null when the string is malformed.
 */
using System;
using System.Globalization;

namespace WebAlvetor.ABCpdf14.Internal
{
    internal static class ConversionUtils
    {
        static readonly char[] s_Spaces = {' '};
        public static double[] RectToDoubles(string rect)
        {
            // Limiting the split to 5 parts makes a fifth number fail the length check. Runs of
            // spaces are ignored, so "0 0 612 792" yields {0, 0, 612, 792}.
            string[] parts= rect.Split(s_Spaces, 5, StringSplitOptions.RemoveEmptyEntries);
            if(parts.Length!= 4)
                return null;
            var doubles = new double[4];
            try
            {
                for(int i= 0; i< 4; i++)
                    doubles[i]= double.Parse(parts[i], NumberFormatInfo.InvariantInfo);
            }
            catch(Exception e)
            {
                // Bad or out-of-range numbers give null, and any other exception propagates.
                if(e is FormatException || e is OverflowException)
                    return null;
                throw;
            }
            return doubles;
        }
    }
}
