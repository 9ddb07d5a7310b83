/*
 * Builds vertex and fragment text for a textured, lit triangle set, with an optional normal-map
 * path chosen by the UseNormalMaps creation flag. The static helpers pick the mesh attributes and
 * uniforms passed to the base constructor. They use the same flag test that both output methods
 * repeat through CreationFlags, so the declared inputs and the emitted text switch together. Each
 * output method first calls writers from TriangleSetShader_WithLight, then appends its own pieces
 * in order. The fragment output also embeds the base class's lighting function ahead of its main
 * block.
 */
using System.Text;

namespace WebAlvetor.ABCpdf12.Internal.WebGL
{
    /// <summary>
    /// Adds no fields; all variation comes from the flags forwarded to the base.
    /// </summary>
    internal sealed class TriangleSetShader_Texture_Light: TriangleSetShader_WithLight {
        public TriangleSetShader_Texture_Light (ShaderCreationFlags flags)
            : base (ShaderType.TriangleSet_Texture_Light, GetMeshAttributes(flags), GetMeshUniforms(flags), flags) {
        }

        /// <summary>
        /// Call order is output order: the WriteMediumPrecision text, the light-source struct, the
        /// attribute and uniform declarations, this class's own lines, then the body.
        /// </summary>
        public override void GetVertexShader (StringBuilder source, Indent indent) {
            WriteMediumPrecision (source, indent, true, true);
            WriteLightSourceStruct (source, indent);

            bool useNormalMaps = ((CreationFlags & ShaderCreationFlags.UseNormalMaps) != 0);

            WriteUsedAttributes (source, indent);
            // The nine booleans are passed straight to WriteGeneralUniforms. Here the first four
            // and the sixth are true; the fragment output's call sets only the sixth and seventh.
            WriteGeneralUniforms (source, indent, true, true, true, true, false, true, false);

            // These three lines and the branch after them are emitted identically in
            // GetFragmentShader, so a change here must be mirrored there to keep the two outputs
            // matching.
            source.Append (indent.String).Append (ae.amy(-1438784383)).Append (indent.LineDelimiter);
            source.Append (indent.String).Append (ae.amy(-1438777723)).Append (indent.LineDelimiter);
            source.Append (indent.String).Append (ae.amy(-1438777695)).Append (indent.LineDelimiter);

            // The normal-map path writes two lines instead of one; either way the group ends with
            // a blank line.
            if (useNormalMaps) {
                source.Append (indent.String).Append (ae.amy(-1438777654)).Append (indent.LineDelimiter);
                source.Append (indent.String).Append (ae.amy(-1438777623)).Append (indent.LineDelimiter).Append (indent.LineDelimiter);
            } else {
                source.Append (indent.String).Append (ae.amy(-1438777855)).Append (indent.LineDelimiter).Append (indent.LineDelimiter);
            }

            // Opens the body with OpenBlock(1, '{') and writes its first statement. The matching
            // CloseBlock(1, '}') is the method's final append.
            source.Append (indent.String).Append (ae.amy(-1438777910)).Append (indent.LineDelimiter).Append (indent.OpenBlock (1, '{')).Append (indent.String).Append (ae.amy(-1438784350)).Append (ae.amy(-1438778194)).Append (';').Append (indent.LineDelimiter);

            // Extra statement written only on the normal-map path.
            if (useNormalMaps) {
                source.Append (indent.String).Append (ae.amy(-1438777812)).Append (ae.amy(-1438778348)).Append (';').Append (indent.LineDelimiter);
            }

            source.Append (indent.LineDelimiter);

            source.Append (indent.String).Append (ae.amy(-1438777788)).Append (ae.amy(-1438777984)).Append (ae.amy(-1438778111)).Append (ae.amy(-1438777966)).Append (ae.amy(-1438777754)).Append (ae.amy(-1438780886)).Append (ae.amy(-1438777751)).Append (indent.LineDelimiter).Append (indent.LineDelimiter);

            source.Append (indent.String).Append (ae.amy(-1438778984)).Append (ae.amy(-1438777984)).Append (ae.amy(-1438778975)).Append (ae.amy(-1438777532)).Append ('.').Append (ae.amy(-1438778924)).Append (ae.amy(-1438778937)).Append (indent.LineDelimiter).Append (indent.LineDelimiter);

            // The normal-map path writes three statements of one shape that differ only in their
            // first and sixth pieces, then one more line. The plain path writes a single statement
            // of that shape whose sixth piece matches the first of the three.
            if (useNormalMaps) {
                source.Append (indent.String).Append (ae.amy(-1438778932)).Append (ae.amy(-1438777984)).Append (ae.amy(-1438778975)).Append (ae.amy(-1438777574)).Append (ae.amy(-1438778111)).Append (ae.amy(-1438778147)).Append (ae.amy(-1438778937)).Append (indent.LineDelimiter);
                source.Append (indent.String).Append (ae.amy(-1438779120)).Append (ae.amy(-1438777984)).Append (ae.amy(-1438778975)).Append (ae.amy(-1438777574)).Append (ae.amy(-1438778111)).Append (ae.amy(-1438778166)).Append (ae.amy(-1438778937)).Append (indent.LineDelimiter);
                source.Append (indent.String).Append (ae.amy(-1438779099)).Append (ae.amy(-1438777984)).Append (ae.amy(-1438778975)).Append (ae.amy(-1438777574)).Append (ae.amy(-1438778111)).Append (ae.amy(-1438778120)).Append (ae.amy(-1438778937)).Append (indent.LineDelimiter).Append (indent.LineDelimiter);
                source.Append (indent.String).Append (ae.amy(-1438779020)).Append (indent.LineDelimiter).Append (indent.LineDelimiter);
            } else {
                source.Append (indent.String).Append (ae.amy(-1438779204)).Append (ae.amy(-1438777984)).Append (ae.amy(-1438778975)).Append (ae.amy(-1438777574)).Append (ae.amy(-1438778111)).Append (ae.amy(-1438778147)).Append (ae.amy(-1438778937)).Append (indent.LineDelimiter).Append (indent.LineDelimiter);
            }

            // Last statement of the body; the CloseBlock that follows ends the block opened above.
            source.Append (indent.String).Append (ae.amy(-1438779193)).Append (ae.amy(-1438777935)).Append (ae.amy(-1438779152)).Append (indent.LineDelimiter);
            source.Append (indent.CloseBlock (1, '}'));
        }

        /// <summary>
        /// Unlike the vertex output, this also writes the material struct, and it calls
        /// WriteUsedUniforms where the vertex output calls WriteUsedAttributes.
        /// </summary>
        public override void GetFragmentShader (StringBuilder source, Indent indent) {
            WriteMediumPrecision (source, indent, true, true);
            WriteLightSourceStruct (source, indent);
            WriteMaterialStruct (source, indent);

            bool useNormalMaps = ((CreationFlags & ShaderCreationFlags.UseNormalMaps) != 0);

            WriteUsedUniforms (source, indent);
            WriteGeneralUniforms (source, indent, false, false, false, false, false, true, true);

            source.Append (indent.String).Append (ae.amy(-1438784383)).Append (indent.LineDelimiter);
            source.Append (indent.String).Append (ae.amy(-1438777723)).Append (indent.LineDelimiter);
            source.Append (indent.String).Append (ae.amy(-1438777695)).Append (indent.LineDelimiter);

            if (useNormalMaps) {
                source.Append (indent.String).Append (ae.amy(-1438777654)).Append (indent.LineDelimiter);
                source.Append (indent.String).Append (ae.amy(-1438777623)).Append (indent.LineDelimiter).Append (indent.LineDelimiter);
            } else {
                source.Append (indent.String).Append (ae.amy(-1438777855)).Append (indent.LineDelimiter).Append (indent.LineDelimiter);
            }

            // Six declaration lines that appear only in the fragment output. They end in a blank
            // line so that the lighting function text starts on its own.
            source.Append (indent.String).Append (ae.amy(-1438779363)).Append (indent.LineDelimiter);
            source.Append (indent.String).Append (ae.amy(-1438779340)).Append (indent.LineDelimiter);
            source.Append (indent.String).Append (ae.amy(-1438779299)).Append (indent.LineDelimiter);
            source.Append (indent.String).Append (ae.amy(-1438779294)).Append (indent.LineDelimiter);
            source.Append (indent.String).Append (ae.amy(-1438778488)).Append (indent.LineDelimiter);
            source.Append (indent.String).Append (ae.amy(-1438778415)).Append (indent.LineDelimiter).Append (indent.LineDelimiter);

            // By call order alone, the lighting function text lands after all declarations and
            // before the main block header.
            WriteBlinnLightingFunction (source, indent);

            source.Append (indent.String).Append (ae.amy(-1438777910)).Append (indent.LineDelimiter);
            // Main body. The three OpenBlock calls in this method (this one and two nested) are
            // balanced by three CloseBlock calls, and the last of these ends this block.
            source.Append (indent.OpenBlock (1, '{'));
            source.Append (indent.String).Append (ae.amy(-1438778384)).Append (ae.amy(-1438677710)).Append ('.').Append (ae.amy(-1438778606)).Append (ae.amy(-1438778624)).Append (indent.LineDelimiter);
            // The statement's second line is written after More(1) and followed by Less(1, true),
            // the same pattern the base class's lighting function uses.
            source.Append (indent.More (1)).Append (ae.amy(-1438778574)).Append (indent.Less (1, true)).Append (indent.LineDelimiter).Append (indent.LineDelimiter);

            source.Append (indent.String).Append (ae.amy(-1438784508)).Append (indent.LineDelimiter);
            source.Append (indent.String).Append (ae.amy(-1438784424)).Append (indent.LineDelimiter);
            source.Append (indent.String).Append (ae.amy(-1438778516)).Append (ae.amy(-1438677710)).Append ('.').Append (ae.amy(-1438778740)).Append (ae.amy(-1438778025)).Append (indent.LineDelimiter);
            source.Append (indent.String).Append (ae.amy(-1438784401)).Append (ae.amy(-1438677710)).Append ('.').Append (ae.amy(-1438753420)).Append (';').Append (indent.LineDelimiter).Append (indent.LineDelimiter);

            // Starts with the same pieces as a statement in WriteBlinnLightingFunction, differing
            // only in its last piece, and opens a nested block.
            source.Append (indent.String).Append (ae.amy(-1438778662)).Append (ae.amy(-1438777532)).Append ('.').Append (ae.amy(-1438778687)).Append (ae.amy(-1438778635)).Append (indent.LineDelimiter);
            source.Append (indent.OpenBlock (1, '{'));

            // The normal-map path writes two lines and the plain path one; both end with a blank
            // line.
            if (useNormalMaps) {
                source.Append (indent.String).Append (ae.amy(-1438778654)).Append (ae.amy(-1438778295)).Append (ae.amy(-1438778879)).Append (indent.LineDelimiter);
                source.Append (indent.String).Append (ae.amy(-1438778794)).Append (indent.LineDelimiter).Append (indent.LineDelimiter);
            } else {
                source.Append (indent.String).Append (ae.amy(-1438778778)).Append (indent.LineDelimiter).Append (indent.LineDelimiter);
            }

            // The next lines alternate between More(1) and Less(1, false), and Less(1, true) then
            // returns before the following statement. The piece on the Less(1, false) line is the
            // same one written right after the first nested block closes.
            source.Append (indent.String).Append (ae.amy(-1438784075)).Append (indent.LineDelimiter);
            source.Append (indent.More (1)).Append (ae.amy(-1438784088)).Append (indent.LineDelimiter);
            source.Append (indent.Less (1, false)).Append (ae.amy(-1438784053)).Append (indent.LineDelimiter);
            source.Append (indent.More (1)).Append (ae.amy(-1438784002)).Append (indent.LineDelimiter).Append (indent.LineDelimiter);

            source.Append (indent.Less (1, true));
            source.Append (indent.String).Append (ae.amy(-1438784226)).Append (indent.LineDelimiter).Append (indent.LineDelimiter);

            source.Append (indent.String).Append (ae.amy(-1438784202)).Append (indent.LineDelimiter);
            // Closes the block opened before the normal-map branch. A second nested block follows
            // and is closed before the main block's own CloseBlock.
            source.Append (indent.CloseBlock (1, '}'));
            source.Append (indent.String).Append (ae.amy(-1438784053)).Append (indent.LineDelimiter);
            source.Append (indent.OpenBlock (1, '{'));
            source.Append (indent.String).Append (ae.amy(-1438784180)).Append (indent.LineDelimiter);
            source.Append (indent.CloseBlock (1, '}'));
            source.Append (indent.CloseBlock (1, '}'));
        }

        /// <summary>
        /// With UseNormalMaps set, this returns six attribute flags (Position, TexCoord, Normal,
        /// Tangent, Bitangent, NormalMapCoord); without it, three (Position, TexCoord, Normal). It
        /// must stay static because it is called in the constructor's base initializer.
        /// </summary>
        static ShaderBase.MeshAttributes GetMeshAttributes(ShaderCreationFlags flags) {
            if ((flags & ShaderCreationFlags.UseNormalMaps) != 0) {
                return ShaderBase.MeshAttributes.Position | ShaderBase.MeshAttributes.TexCoord | ShaderBase.MeshAttributes.Normal |
                ShaderBase.MeshAttributes.Tangent | ShaderBase.MeshAttributes.Bitangent | ShaderBase.MeshAttributes.NormalMapCoord;
            } else {
                return ShaderBase.MeshAttributes.Position | ShaderBase.MeshAttributes.TexCoord | ShaderBase.MeshAttributes.Normal;
            }
        }

        /// <summary>
        /// Adds NormalMap to DiffuseTexture only when UseNormalMaps is set, giving two uniform
        /// flags instead of one. It uses the same test as GetMeshAttributes and the output methods.
        /// </summary>
        static ShaderBase.MeshUniforms GetMeshUniforms(ShaderCreationFlags flags) {
            if ((flags & ShaderCreationFlags.UseNormalMaps) != 0) {
                return ShaderBase.MeshUniforms.DiffuseTexture | ShaderBase.MeshUniforms.NormalMap;
            } else {
                return ShaderBase.MeshUniforms.DiffuseTexture;
            }
        }
    }
}
