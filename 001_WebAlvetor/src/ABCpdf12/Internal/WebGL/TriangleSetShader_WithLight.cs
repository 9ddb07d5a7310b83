/*
 * Abstract base that lets derived lit triangle-set shaders share text writers:
 * WriteLightSourceStruct, WriteMaterialStruct, WriteTransposeFunction and
 * WriteBlinnLightingFunction. Each writer appends its pieces to the caller's StringBuilder at the
 * Indent's current position, so the caller decides where the text lands by when it calls the
 * writer. TriangleSetShader_Texture_Light calls the struct writers before its declarations and the
 * lighting writer just before its main block. The constructor only forwards its arguments to
 * ShaderBase.
 */
using System.Text;

namespace WebAlvetor.ABCpdf12.Internal.WebGL {
    internal abstract class TriangleSetShader_WithLight: ShaderBase {
        protected TriangleSetShader_WithLight (ShaderType type, MeshAttributes attributes, MeshUniforms uniforms, ShaderCreationFlags flags)
            : base (type, attributes, uniforms, flags) {
        }

        /// <summary>
        /// Writes a header line, a braced block of five member lines, then CloseBlock(0, '}')
        /// followed by an explicitly appended ';' and a blank line. The function writers below
        /// instead end with CloseBlock(2, '}') and no semicolon.
        /// </summary>
        protected void WriteLightSourceStruct (StringBuilder source, Indent indent) {
            source.Append (indent.String).Append (ae.amy(-1438783563)).Append (indent.LineDelimiter);
            source.Append (indent.OpenBlock (1, '{'));
            source.Append (indent.String).Append (ae.amy(-1438783574)).Append (indent.LineDelimiter);
            source.Append (indent.String).Append (ae.amy(-1438783527)).Append (indent.LineDelimiter);
            source.Append (indent.String).Append (ae.amy(-1438783502)).Append (indent.LineDelimiter);
            source.Append (indent.String).Append (ae.amy(-1438783506)).Append (indent.LineDelimiter);
            // This last member line is the same piece as the first member line of
            // WriteMaterialStruct.
            source.Append (indent.String).Append (ae.amy(-1438783718)).Append (indent.LineDelimiter);
            source.Append (indent.CloseBlock (0, '}')).Append (';').Append (indent.LineDelimiter).Append (indent.LineDelimiter);
        }

        /// <summary>
        /// Same shape as WriteLightSourceStruct, with four member lines.
        /// </summary>
        protected void WriteMaterialStruct (StringBuilder source, Indent indent) {
            source.Append (indent.String).Append (ae.amy(-1438783689)).Append (indent.LineDelimiter);
            source.Append (indent.OpenBlock (1, '{'));
            source.Append (indent.String).Append (ae.amy(-1438783718)).Append (indent.LineDelimiter);
            source.Append (indent.String).Append (ae.amy(-1438783711)).Append (indent.LineDelimiter);
            source.Append (indent.String).Append (ae.amy(-1438783654)).Append (indent.LineDelimiter);
            source.Append (indent.String).Append (ae.amy(-1438783627)).Append (indent.LineDelimiter);
            source.Append (indent.CloseBlock (0, '}')).Append (';').Append (indent.LineDelimiter).Append (indent.LineDelimiter);
        }

        /// <summary>
        /// Writes a header and an opened block, then a statement whose second line follows More(3),
        /// then one more line. Less(3, true) comes before CloseBlock(2, '}'), so the More and Less
        /// counts are paired at 3.
        /// </summary>
        protected void WriteTransposeFunction (StringBuilder source, Indent indent) {
            source.Append (indent.String).Append (ae.amy(-1438783636)).Append (indent.LineDelimiter);
            source.Append (indent.OpenBlock (1, '{'));
            source.Append (indent.String).Append (ae.amy(-1438783817)).Append (indent.LineDelimiter);
            source.Append (indent.More (3)).Append (ae.amy(-1438783748)).Append (indent.LineDelimiter);
            source.Append (indent.String).Append (ae.amy(-1438783951)).Append (indent.LineDelimiter);
            source.Append (indent.Less (3, true));
            source.Append (indent.CloseBlock (2, '}'));
        }

        /// <summary>
        /// Inside one block, this writes two lines, a two-line statement using More(1) and Less(1,
        /// true), a group of four lines, then a statement that opens a nested block of seven lines.
        /// Both blocks are ended with CloseBlock(2, '}').
        /// </summary>
        protected void WriteBlinnLightingFunction (StringBuilder source, Indent indent) {
            source.Append (indent.String).Append (ae.amy(-1438783888)).Append (indent.LineDelimiter);
            source.Append (indent.OpenBlock (1, '{'));
            source.Append (indent.String).Append (ae.amy(-1438785132)).Append (indent.LineDelimiter);
            source.Append (indent.String).Append (ae.amy(-1438785137)).Append (indent.LineDelimiter);

            // Shares its leading pieces with a statement in TriangleSetShader_Texture_Light's
            // fragment output; only the last piece differs.
            source.Append (indent.String).Append (ae.amy(-1438778662)).Append (ae.amy(-1438777532)).Append ('.').Append (ae.amy(-1438778687)).Append (ae.amy(-1438785109)).Append (indent.LineDelimiter);
            source.Append (indent.More (1)).Append (ae.amy(-1438785064)).Append (ae.amy(-1438777532)).Append ('.').Append (ae.amy(-1438785045)).Append (';').Append (indent.Less (1, true)).Append (indent.LineDelimiter).Append (indent.LineDelimiter);

            source.Append (indent.String).Append (ae.amy(-1438785251)).Append (indent.LineDelimiter);
            source.Append (indent.String).Append (ae.amy(-1438785231)).Append (indent.LineDelimiter);
            source.Append (indent.String).Append (ae.amy(-1438785200)).Append (indent.LineDelimiter);
            source.Append (indent.String).Append (ae.amy(-1438785382)).Append (ae.amy(-1438777532)).Append ('.').Append (ae.amy(-1438785360)).Append (ae.amy(-1438785374)).Append (indent.LineDelimiter).Append (indent.LineDelimiter);

            source.Append (indent.String).Append (ae.amy(-1438785341)).Append (indent.LineDelimiter);
            source.Append (indent.String).Append (ae.amy(-1438785300)).Append (indent.LineDelimiter);
            // Opens the nested block. The pieces on either side of the first '.' here reappear
            // together in the nested block's sixth line.
            source.Append (indent.String).Append (ae.amy(-1438778662)).Append (ae.amy(-1438677710)).Append ('.').Append (ae.amy(-1438785527)).Append (ae.amy(-1438785479)).Append (ae.amy(-1438777532)).Append ('.').Append (ae.amy(-1438778687)).Append (ae.amy(-1438785450)).Append (indent.LineDelimiter);
            source.Append (indent.OpenBlock (1, '{'));
            source.Append (indent.String).Append (ae.amy(-1438785465)).Append (indent.LineDelimiter);
            source.Append (indent.String).Append (ae.amy(-1438784634)).Append (indent.LineDelimiter);
            source.Append (indent.String).Append (ae.amy(-1438784563)).Append (indent.LineDelimiter);
            source.Append (indent.String).Append (ae.amy(-1438784753)).Append (indent.LineDelimiter);
            source.Append (indent.String).Append (ae.amy(-1438784691)).Append (indent.LineDelimiter);
            source.Append (indent.String).Append (ae.amy(-1438784846)).Append (ae.amy(-1438677710)).Append ('.').Append (ae.amy(-1438785527)).Append (ae.amy(-1438778937)).Append (indent.LineDelimiter);
            source.Append (indent.String).Append (ae.amy(-1438784820)).Append (ae.amy(-1438777532)).Append ('.').Append (ae.amy(-1438778740)).Append (ae.amy(-1438784800)).Append (indent.LineDelimiter);
            // Ends the nested block. The following line is the last statement of the function
            // body, which the final CloseBlock then ends.
            source.Append (indent.CloseBlock (2, '}'));
            source.Append (indent.String).Append (ae.amy(-1438785021)).Append (indent.LineDelimiter);
            source.Append (indent.CloseBlock (2, '}'));
        }
    }
}
