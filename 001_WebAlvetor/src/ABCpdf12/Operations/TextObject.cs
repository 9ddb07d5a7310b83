/*
 * Holds the draw-text operators of one text object, with its stream ID and offsets kept as
 * strings.
 */
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf12.Operations {

    sealed internal class TextObject {
        public string StreamID;
        public string StreamOffsetStart;
        public string StreamOffsetEnd;
        public bool EndTextImplicit;
        public List<DrawTextOperator> TextOperators = new List<DrawTextOperator>();
        public TextObject() { }
    }
}
