/*
 * Generates the GLSL source of a minimal point shader pair for WebGL. The vertex stage moves each
 * position through projection * view * model and draws it as a 10-pixel point, and the fragment
 * stage paints every point opaque red. Both methods append complete shader text to the caller's
 * StringBuilder, using the Indent object for leading whitespace, line breaks and the braces of
 * main. The declarations are written by hand and match the single Position attribute passed to the
 * base constructor.
 */
namespace WebAlvetor.ABCpdf12.Internal.WebGL
{
    /// <summary>
    /// Naive pointset shader making use of the projection and viewport matrices
    /// without color information
    /// </summary>
    internal sealed class PointsetShader_Test : ShaderBase
    {
        /// <summary>
        /// Declares only Position and a uniform mask of 0, so UsedMeshAttributes reports just
        /// vertPos and UsedMeshUniforms reports no samplers. The three matrices are written below
        /// as literal uniforms instead.
        /// </summary>
        public PointsetShader_Test(ShaderCreationFlags flags) :
            base (ShaderType.Pointset_Test,
                MeshAttributes.Position,
                0,
                flags)
        {
        }

        public override void GetVertexShader(System.Text.StringBuilder stringBuilder, Indent indent)
        {
            stringBuilder.Append(indent.String).Append("precision mediump float;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);

            stringBuilder.Append(indent.String).Append("attribute vec3 ").Append(JS_ATTRIBUTE_VERTEX_POSITION).Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);

            stringBuilder.Append(indent.String).Append("uniform mat4 ").Append(JS_UNIFORM_MODEL_MATRIX).Append(';').Append(indent.LineDelimiter);
            stringBuilder.Append(indent.String).Append("uniform mat4 ").Append(JS_UNIFORM_VIEW_MATRIX).Append(';').Append(indent.LineDelimiter);
            stringBuilder.Append(indent.String).Append("uniform mat4 ").Append(JS_UNIFORM_PROJECTION_MATRIX).Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);

            stringBuilder.Append(indent.String).Append("void main()").Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{'));

            // gl_PointSize sets the rasterised point size in pixels; if it is not written, the
            // point size is undefined in WebGL and points may not appear.
            stringBuilder.Append(indent.String).Append("gl_PointSize = 10.0;").Append(indent.LineDelimiter);
            stringBuilder.Append(indent.String).Append("mat4 mvpMatrix = ").Append(JS_UNIFORM_PROJECTION_MATRIX).Append(" * ").Append(JS_UNIFORM_VIEW_MATRIX).Append(" * ").Append(JS_UNIFORM_MODEL_MATRIX).Append(';').Append(indent.LineDelimiter);
            stringBuilder.Append(indent.String).Append("gl_Position = mvpMatrix * vec4(").Append(JS_ATTRIBUTE_VERTEX_POSITION).Append(", 1.0);").Append(indent.LineDelimiter);

            stringBuilder.Append(indent.CloseBlock(1, '}'));
        }

        public override void GetFragmentShader(System.Text.StringBuilder stringBuilder, Indent indent)
        {
            // GLSL ES fragment shaders have no default float precision, so this declaration must
            // come before any float is used.
            stringBuilder.Append(indent.String).Append("precision mediump float;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            stringBuilder.Append(indent.String).Append("void main()").Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{'));
            stringBuilder.Append(indent.String).Append("gl_FragColor = vec4(1.0, 0.0, 0.0, 1.0);").Append(indent.LineDelimiter);
            stringBuilder.Append(indent.CloseBlock(1, '}'));
        }
    }
}
