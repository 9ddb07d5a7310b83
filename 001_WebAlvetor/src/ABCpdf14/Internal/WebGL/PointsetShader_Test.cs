/*
 * Produces the GLSL source for a point set that needs only positions. The constructor declares the
 * position attribute alone, with no mesh uniforms. The vertex program sets a fixed point size and
 * applies the projection, view and model matrices, and the fragment program colors every point
 * opaque black.
 */
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal.WebGL
{
	internal sealed class PointsetShader_Test : ShaderBase
	{
		public PointsetShader_Test(ShaderCreationFlags flags)
			: base(ShaderType.Pointset_Test, MeshAttributes.Position, (MeshUniforms)0, flags)
		{
		}
		public override void GetVertexShader(System.Text.StringBuilder outstr, in Indent indent)
		{
			outstr.Append(indent.String).Append("precision mediump float;").Append(indent.LineDelimiter)
				  .Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append("attribute vec3 vertPos;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append("uniform mat4 modelMatrix;").Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append("uniform mat4 viewMatrix;").Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append("uniform mat4 projectionMatrix;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append("void main(void)").Append(indent.LineDelimiter);
			outstr.Append(indent.OpenBlock(1, '{'));
			// Without a written gl_PointSize, the size of a point primitive is undefined, so this
			// fixes every point at 7 pixels.
			outstr.Append(indent.String).Append("gl_PointSize = 7.0;").Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append("mat4 mvpMatrix = projectionMatrix * viewMatrix * modelMatrix;").Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append("gl_Position = mvpMatrix * vec4(vertPos, 1.0);").Append(indent.LineDelimiter);
			outstr.Append(indent.CloseBlock(1, '}'));
		}

		public override void GetFragmentShader(System.Text.StringBuilder outstr, in Indent indent)
		{
			outstr.Append(indent.String).Append("precision mediump float;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append("void main(void)").Append(indent.LineDelimiter);
			outstr.Append(indent.OpenBlock(1, '{'));
			// No varying is received, so the color is constant: (0, 0, 0, 1) is opaque black.
			outstr.Append(indent.String).Append("gl_FragColor = vec4(0, 0, 0, 1);").Append(indent.LineDelimiter);
			outstr.Append(indent.CloseBlock(1, '}'));
		}
	}
}
