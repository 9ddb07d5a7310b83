/*
 * Produces the GLSL source for a line set colored per vertex. The constructor declares position
 * and color as the mesh attributes it consumes, with no mesh uniforms. GetVertexShader copies each
 * vertex color into a varying and places the vertex using the combined projection, view and model
 * matrices. GetFragmentShader writes that interpolated color out. Both methods only append text to
 * the caller's StringBuilder, taking the prefix and line breaks from the given Indent.
 */
using System.Text;


namespace WebAlvetor.ABCpdf14.Internal.WebGL
{
	internal sealed class LinesetShader_Color : ShaderBase
	{
		public LinesetShader_Color(ShaderCreationFlags flags)
			: base(ShaderType.Lineset_Color, MeshAttributes.Position | MeshAttributes.Color, (MeshUniforms)0, flags)
		{
		}
		public override void GetVertexShader(System.Text.StringBuilder outstr, in Indent indent)
		{
			outstr.Append(indent.String).Append("precision mediump float;").Append(indent.LineDelimiter)
				  .Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append("attribute vec3 vertPos;").Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append("attribute vec4 vertColor;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append("uniform mat4 modelMatrix;").Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append("uniform mat4 viewMatrix;").Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append("uniform mat4 projectionMatrix;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			// The varying's name must match the declaration in GetFragmentShader, or the color
			// will not link through to the fragment stage.
			outstr.Append(indent.String).Append("varying vec4 geometryColor;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append("void main(void)").Append(indent.LineDelimiter);
			outstr.Append(indent.OpenBlock(1, '{'));
			outstr.Append(indent.String).Append("geometryColor = vertColor;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			// With column vectors the rightmost matrix applies first, so the vertex goes through
			// model, then view, then projection.
			outstr.Append(indent.String).Append("mat4 mvpMatrix = projectionMatrix * viewMatrix * modelMatrix;").Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append("gl_Position = mvpMatrix * vec4(vertPos, 1.0);").Append(indent.LineDelimiter);
			outstr.Append(indent.CloseBlock(1, '}'));
		}

		public override void GetFragmentShader(System.Text.StringBuilder outstr, in Indent indent)
		{
			outstr.Append(indent.String).Append("precision mediump float;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append("varying vec4 geometryColor;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append("void main(void)").Append(indent.LineDelimiter);
			outstr.Append(indent.OpenBlock(1, '{'));
			outstr.Append(indent.String).Append("gl_FragColor = geometryColor;").Append(indent.LineDelimiter);
			outstr.Append(indent.CloseBlock(1, '}'));
		}
	}
}
