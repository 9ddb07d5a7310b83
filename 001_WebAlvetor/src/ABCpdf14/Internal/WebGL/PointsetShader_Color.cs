/*
 * Produces the GLSL source for a point set colored per vertex. Construction declares position and
 * color attributes and no mesh uniforms. The vertex program fixes the point size, passes each
 * vertex color on through a varying, and transforms the position by the projection, view and model
 * matrices. The fragment program outputs that color. Each method appends to the caller's
 * StringBuilder, using the Indent for prefixes and line ends.
 */
using System.Text;


namespace WebAlvetor.ABCpdf14.Internal.WebGL
{
	internal sealed class PointsetShader_Color : ShaderBase
	{
		public PointsetShader_Color(ShaderCreationFlags flags)
			: base(ShaderType.Pointset_Color, MeshAttributes.Position | MeshAttributes.Color, (MeshUniforms)0, flags)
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
			outstr.Append(indent.String).Append("varying vec4 geometryColor;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append("void main(void)").Append(indent.LineDelimiter);
			outstr.Append(indent.OpenBlock(1, '{'));
			// Point primitives take their on-screen size in pixels from gl_PointSize, so each
			// point is drawn as a 7-pixel square. Leaving it unset makes the point size undefined
			// in WebGL.
			outstr.Append(indent.String).Append("gl_PointSize = 7.0;").Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append("geometryColor = vertColor;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append("mat4 mvpMatrix = projectionMatrix * viewMatrix * modelMatrix;").Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append("gl_Position = mvpMatrix * vec4(vertPos, 1.0);").Append(indent.LineDelimiter);
			outstr.Append(indent.CloseBlock(1, '}'));
		}

		public override void GetFragmentShader(System.Text.StringBuilder outstr, in Indent indent)
		{
			outstr.Append(indent.String).Append("precision mediump float;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			// This must match the varying written by the vertex program in both name and type, or
			// the color will not reach this stage.
			outstr.Append(indent.String).Append("varying vec4 geometryColor;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append("void main(void)").Append(indent.LineDelimiter);
			outstr.Append(indent.OpenBlock(1, '{'));
			outstr.Append(indent.String).Append("gl_FragColor = geometryColor;").Append(indent.LineDelimiter);
			outstr.Append(indent.CloseBlock(1, '}'));
		}
	}
}
