/*
 * Generates the GLSL source for a minimal triangle shader pair. The vertex stage maps each vertPos
 * through projection * view * model into clip space, and the fragment stage fills every covered
 * pixel with opaque red, so triangles show as flat silhouettes. Declarations are appended by hand
 * to the caller's StringBuilder rather than through the base class helpers, and they must match
 * the Position attribute given to the base constructor.
 */
namespace WebAlvetor.ABCpdf12.Internal.WebGL
{
    /// <summary>
    /// Naive triangle set shader making use of the projection and viewport 
    /// matrices without color information
    /// </summary>
    internal sealed class TriangleSetShader_Test : ShaderBase
    {
        /// <summary>
        /// Passes only Position (1) and a uniform mask of 0, so UsedMeshAttributes reports just
        /// vertPos and UsedMeshUniforms reports no samplers.
        /// </summary>
        public TriangleSetShader_Test (ShaderCreationFlags flags) :
            base(ShaderType.TriangleSet_Test,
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

            // The projection matrix is leftmost because, with column vectors, the model matrix
            // applies to the position first.
            stringBuilder.Append(indent.String).Append("mat4 mvpMatrix = ").Append(JS_UNIFORM_PROJECTION_MATRIX).Append(" * ").Append(JS_UNIFORM_VIEW_MATRIX).Append(" * ").Append(JS_UNIFORM_MODEL_MATRIX).Append(';').Append(indent.LineDelimiter);
            stringBuilder.Append(indent.String).Append("gl_Position = mvpMatrix * vec4(").Append(JS_ATTRIBUTE_VERTEX_POSITION).Append(", 1.0);").Append(indent.LineDelimiter);

            stringBuilder.Append(indent.CloseBlock(1, '}'));
        }

        public override void GetFragmentShader(System.Text.StringBuilder stringBuilder, Indent indent)
        {
            // Required here because GLSL ES fragment shaders have no default float precision.
            stringBuilder.Append(indent.String).Append("precision mediump float;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            stringBuilder.Append(indent.String).Append("void main()").Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{'));
            stringBuilder.Append(indent.String).Append("gl_FragColor = vec4(1.0, 0.0, 0.0, 1.0);").Append(indent.LineDelimiter);
            stringBuilder.Append(indent.CloseBlock(1, '}'));
        }
    }
}
