/*
 * Produces the GLSL source for a line set that carries no per-vertex data beyond position. The
 * constructor declares only the position attribute and no mesh uniforms. The vertex program
 * transforms each position by the projection, view and model matrices, and the fragment program
 * paints every fragment opaque black.
 */
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal.WebGL
{
	internal sealed class LinesetShader_Test : ShaderBase
	{
		public LinesetShader_Test(ShaderCreationFlags flags)
			: base(ShaderType.Lineset_Test, MeshAttributes.Position, (MeshUniforms)0, flags)
		{
		}
		public override void GetVertexShader(System.Text.StringBuilder outstr, in Indent indent)
		{
			outstr.Append(indent.String).Append("precision mediump float;").Append(indent.LineDelimiter)
				  .Append(indent.LineDelimiter);
			// No color attribute is declared here, which matches the constructor registering only
			// Position.
			outstr.Append(indent.String).Append("attribute vec3 vertPos;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append("uniform mat4 modelMatrix;").Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append("uniform mat4 viewMatrix;").Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append("uniform mat4 projectionMatrix;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append("void main(void)").Append(indent.LineDelimiter);
			outstr.Append(indent.OpenBlock(1, '{'));
			// The product order is the same as in the colored shaders: model is applied first and
			// projection last.
			outstr.Append(indent.String).Append("mat4 mvpMatrix = projectionMatrix * viewMatrix * modelMatrix;").Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append("gl_Position = mvpMatrix * vec4(vertPos, 1.0);").Append(indent.LineDelimiter);
			outstr.Append(indent.CloseBlock(1, '}'));
		}

		public override void GetFragmentShader(System.Text.StringBuilder outstr, in Indent indent)
		{
			outstr.Append(indent.String).Append("precision mediump float;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append("void main(void)").Append(indent.LineDelimiter);
			outstr.Append(indent.OpenBlock(1, '{'));
			// The components are red, green, blue and alpha, so (0, 0, 0, 1) makes every line
			// fully opaque black.
			outstr.Append(indent.String).Append("gl_FragColor = vec4(0, 0, 0, 1);").Append(indent.LineDelimiter);
			outstr.Append(indent.CloseBlock(1, '}'));
		}
	}
}
