/*
 * A brush whose image and identity are fetched through two delegates; CopyTo hands the same
 * delegate references to another brush without invoking them.
 */
namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
    using System;
    using System.Drawing.Drawing2D;
    using WebAlvetor.FlashEngine;

    //--------------------------------
    // TextureBrushV

    internal class TextureBrushV : BrushV
    {
        public Func<XImage> GetImage;
        public Func<UniqueID> GetUniqueID;

        public void CopyTo(TextureBrushV brush)
        {
            brush.GetImage = GetImage;
            brush.GetUniqueID = GetUniqueID;
        }
    }
}
