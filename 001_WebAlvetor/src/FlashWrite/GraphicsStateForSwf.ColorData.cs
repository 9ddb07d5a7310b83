namespace WebAlvetor.FlashWrite
{
    internal sealed partial class GraphicsStateForSwf
    {
        private partial struct SwfColorData
        {
            /// <summary>
            /// A copy with its own last-colour array, so the copy's cache can change without
            /// touching this one.
            /// </summary>
            public void CopyTo(out SwfColorData outV)
            {
                outV = this;
                if (mLastColor != null)
                {
                    outV.mLastColor = (double[])mLastColor.Clone();
                }
            }
        }
    }
}
