/*
 * Records the draw-text operators gathered for one text object, with its stream ID and offsets
 * kept as strings.
 */
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Operations
{
    sealed class TextObject
    {
        public string StreamID;
        public string StreamOffsetStart;
        public string StreamOffsetEnd;
        public bool EndTextImplicit;
        public List<DrawTextOperator> TextOperators = new List<DrawTextOperator>();
    }
}
