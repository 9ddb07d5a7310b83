/*
 * A gradient fill style with a matrix, gradient flags and a list of ratio-and-color gradient
 * records.
 */
using System.Collections.Generic;

namespace WebAlvetor.FlashEngine
{
    interface ISwfGradientFillStyle : ISwfFillStyle
    {
        ISwfMatrix Matrix { get; }
        SwfGradientFlags GradientFlags { get; }
        IList<SwfGradientRecord> Records { get; }
    }
}
