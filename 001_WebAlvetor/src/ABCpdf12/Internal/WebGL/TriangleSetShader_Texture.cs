/*
 * Builds the vertex and fragment text for a triangle set drawn with one texture. The constructor
 * gives ShaderBase the Position and TexCoord mesh attributes and the DiffuseTexture uniform. Each
 * override appends fixed pieces, in order, to the caller's StringBuilder and uses the caller's
 * Indent for leading whitespace and line breaks. Neither override reads the creation flags.
 */
using System.Text;

namespace WebAlvetor.ABCpdf12.Internal.WebGL {
    /// <summary>
    /// Declares no fields; the flags are only forwarded to the base constructor.
    /// </summary>
    internal sealed class TriangleSetShader_Texture: ShaderBase {
        public TriangleSetShader_Texture (ShaderCreationFlags flags)
            : base (ShaderType.TriangleSet_Texture, ShaderBase.MeshAttributes.Position | ShaderBase.MeshAttributes.TexCoord, ShaderBase.MeshUniforms.DiffuseTexture, flags) {
        }

        /// <summary>
        /// Pieces are appended back to back, so every line break and blank line comes from an
        /// explicit LineDelimiter; dropping one joins two lines. The body opened with OpenBlock(1,
        /// '{') is ended by the matching CloseBlock(1, '}') on the last append.
        /// </summary>
        public override void GetVertexShader (StringBuilder source, Indent indent) {
            source.Append (indent.String).Append (ae.amy(-1438780911)).Append (indent.LineDelimiter).Append (indent.LineDelimiter);
            source.Append (indent.String).Append (ae.amy(-1438780880)).Append (ae.amy(-1438780886)).Append (';').Append (indent.LineDelimiter).Append (indent.String).Append (ae.amy(-1438784361)).Append (ae.amy(-1438778194)).Append (';').Append (indent.LineDelimiter).Append (indent.LineDelimiter);
            // The three declarations share their leading piece and differ only in the second
            // piece. Those second pieces are reused in the body, so a change here must be repeated
            // there.
            source.Append (indent.String).Append (ae.amy(-1438780826)).Append (ae.amy(-1438777966)).Append (';').Append (indent.LineDelimiter).Append (indent.String).Append (ae.amy(-1438780826)).Append (ae.amy(-1438777984)).Append (';').Append (indent.LineDelimiter).Append (indent.String).Append (ae.amy(-1438780826)).Append (ae.amy(-1438777935)).Append (';').Append (indent.LineDelimiter).Append (indent.LineDelimiter);
            source.Append (indent.String).Append (ae.amy(-1438784383)).Append (indent.LineDelimiter).Append (indent.LineDelimiter);
            source.Append (indent.String).Append (ae.amy(-1438777910)).Append (indent.LineDelimiter).Append (indent.OpenBlock (1, '{'));
            source.Append (indent.String).Append (ae.amy(-1438784350)).Append (ae.amy(-1438778194)).Append (';').Append (indent.LineDelimiter).Append (indent.LineDelimiter);
            // Joins the three pieces declared above in reverse order (last declared first), with
            // the same separator piece between each pair.
            source.Append (indent.String).Append (ae.amy(-1438778093)).Append (ae.amy(-1438777935)).Append (ae.amy(-1438778111)).Append (ae.amy(-1438777984)).Append (ae.amy(-1438778111)).Append (ae.amy(-1438777966)).Append (';').Append (indent.LineDelimiter);
            source.Append (indent.String).Append (ae.amy(-1438778057)).Append (ae.amy(-1438780886)).Append (ae.amy(-1438778025)).Append (indent.LineDelimiter);
            source.Append (indent.CloseBlock (1, '}'));
        }

        /// <summary>
        /// Shorter counterpart of the vertex output: the same opening piece, one declaration, the
        /// same piece before the block header, and a one-statement body that reuses the declared
        /// piece.
        /// </summary>
        public override void GetFragmentShader (StringBuilder source, Indent indent) {
            source.Append (indent.String).Append (ae.amy(-1438780911)).Append (indent.LineDelimiter).Append (indent.LineDelimiter);
            source.Append (indent.String).Append (ae.amy(-1438784304)).Append (ae.amy(-1438778278)).Append (';').Append (indent.LineDelimiter).Append (indent.LineDelimiter);
            source.Append (indent.String).Append (ae.amy(-1438784383)).Append (indent.LineDelimiter).Append (indent.LineDelimiter);
            source.Append (indent.String).Append (ae.amy(-1438777910)).Append (indent.LineDelimiter).Append (indent.OpenBlock (1, '{'));
            source.Append (indent.String).Append (ae.amy(-1438784311)).Append (ae.amy(-1438778278)).Append (ae.amy(-1438784279)).Append (indent.LineDelimiter);
            source.Append (indent.CloseBlock (1, '}'));
        }
    }
}
