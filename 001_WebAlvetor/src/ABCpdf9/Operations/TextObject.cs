/*
 * Holds the draw-text operators gathered for one text object, along with its stream ID and its
 * start and end offsets, all kept as strings.
 */
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf9.Operations
{
    internal sealed class TextObject
    {
        public string StreamID;
        public string StreamOffsetStart;
        public string StreamOffsetEnd;
        public bool EndTextImplicit;
        public List<DrawTextOperator> TextOperators = new List<DrawTextOperator>();
    }
}
