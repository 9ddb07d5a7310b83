/*
 * Pairs a run of character data with the TextStyle it was read under. The style can be set so that
 * Text and TextSpan can lend it the current reparsed style during formatting and restore the
 * original afterwards.
 */
namespace WebAlvetor.ABCpdf14.Internal.SVG.Elements
{
    internal sealed class TextChunk
    {
        private string mText;

        private TextStyle mTextStyle;

        public string Text
        {
            get
            {
                return mText;
            }
        }

        public TextStyle TextStyle
        {
            get
            {
                return mTextStyle;
            }
            set
            {
                mTextStyle = value;
            }
        }

        public TextChunk(string text, TextStyle textStyle)
        {
            mText = text;
            mTextStyle = textStyle;
        }
    }
}
