/*
 * Generates an unlit, per-vertex-coloured triangle shader pair for WebGL. The vertex stage takes a
 * position and an RGBA colour, moves the position through projection * view * model and passes the
 * colour's RGB through the vertexColor varying. The fragment stage outputs that interpolated
 * colour with alpha forced to 1.0, so vertex alpha has no effect. The varying must be declared
 * identically in both stages because WebGL links the stages by name and type.
 */
namespace WebAlvetor.ABCpdf12.Internal.WebGL
{
    /// <summary>
    /// Naive unlit triangle set shader making use of the projection and viewport 
    /// matrices along with color information
    /// </summary>
    internal sealed class TriangleSetShader_Color : ShaderBase
    {
        /// <summary>
        /// Position | Color gives a mask of 3. No mesh uniforms are requested, so no texture
        /// sampler is declared.
        /// </summary>
        public TriangleSetShader_Color (ShaderCreationFlags flags) :
            base(ShaderType.TriangleSet_Color,
                MeshAttributes.Position | MeshAttributes.Color,
                0,
                flags)
        {
        }

        public override void GetVertexShader(System.Text.StringBuilder stringBuilder, Indent indent)
        {
            stringBuilder.Append(indent.String).Append("precision mediump float;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);

            stringBuilder.Append(indent.String).Append("attribute vec3 ").Append(JS_ATTRIBUTE_VERTEX_POSITION).Append(';').Append(indent.LineDelimiter).Append(indent.String).Append("attribute vec4 ").Append(JS_ATTRIBUTE_VERTEX_COLOR).Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);

            stringBuilder.Append(indent.String).Append("uniform mat4 ").Append(JS_UNIFORM_MODEL_MATRIX).Append(';').Append(indent.LineDelimiter);
            stringBuilder.Append(indent.String).Append("uniform mat4 ").Append(JS_UNIFORM_VIEW_MATRIX).Append(';').Append(indent.LineDelimiter);
            stringBuilder.Append(indent.String).Append("uniform mat4 ").Append(JS_UNIFORM_PROJECTION_MATRIX).Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);

            // Only three components cross to the fragment stage; the .rgb swizzle below drops the
            // alpha of the vec4 attribute.
            stringBuilder.Append(indent.String).Append("varying vec3 vertexColor;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);

            stringBuilder.Append(indent.String).Append("void main()").Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{'));

            stringBuilder.Append(indent.String).Append("vertexColor = vertColor.rgb;").Append(indent.LineDelimiter);
            // With column vectors, the matrix nearest the vector applies first, so a position is
            // moved by the model matrix, then the view matrix, then the projection matrix.
            stringBuilder.Append(indent.String).Append("mat4 mvpMatrix = ").Append(JS_UNIFORM_PROJECTION_MATRIX).Append(" * ").Append(JS_UNIFORM_VIEW_MATRIX).Append(" * ").Append(JS_UNIFORM_MODEL_MATRIX).Append(';').Append(indent.LineDelimiter);
            stringBuilder.Append(indent.String).Append("gl_Position = mvpMatrix * vec4(").Append(JS_ATTRIBUTE_VERTEX_POSITION).Append(", 1.0);").Append(indent.LineDelimiter);

            stringBuilder.Append(indent.CloseBlock(1, '}'));
        }

        public override void GetFragmentShader(System.Text.StringBuilder stringBuilder, Indent indent)
        {
            // Required here because GLSL ES fragment shaders have no default float precision.
            stringBuilder.Append(indent.String).Append("precision mediump float;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);

            stringBuilder.Append(indent.String).Append("varying vec3 vertexColor;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);

            stringBuilder.Append(indent.String).Append("void main()").Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{'));
            stringBuilder.Append(indent.String).Append("gl_FragColor = vec4(vertexColor, 1.0);").Append(indent.LineDelimiter);
            stringBuilder.Append(indent.CloseBlock(1, '}'));
        }
    }
}
