/*
 * Groups a list of control tags, an int array of frame end indexes, and a dictionary from label
 * strings to indexes.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace WebAlvetor.FlashEngine
{
    [StructLayout(LayoutKind.Auto)]
    struct SwfFrameControlList
    {
        public List<SwfControlTag> ControlList;
        public int[] FrameControlEndIndexList;
        public Dictionary<string, int> FrameLabelIndexDictionary;
    }
}
