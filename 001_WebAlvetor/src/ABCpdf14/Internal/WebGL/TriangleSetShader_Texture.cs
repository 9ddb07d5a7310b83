/*
 * Generates vertex and fragment source text for meshes declared with position and
 * texture-coordinate attributes plus the DiffuseTexture uniform. Both stages write s0, then
 * declarations, then s9, then a braced body that reuses names from those declarations.
 */
using System;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal.WebGL
{
	// shader which doesn't use lighting, but makes use of a texture
	// works with meshes which have a position and texcoord vertex attributes
	sealed partial class TriangleSetShader_Texture : ShaderBase
	{
		public TriangleSetShader_Texture(ShaderCreationFlags flags)
			: base(ShaderType.TriangleSet_Texture, MeshAttributes.Position | MeshAttributes.TexCoord, MeshUniforms.DiffuseTexture, flags)
			{ }

		public override void GetVertexShader(StringBuilder outstr, in Indent indent)
		{
			outstr.Append(indent.String).Append(s0).Append(indent.LineDelimiter).Append(indent.LineDelimiter);

			outstr.Append(indent.String).Append(s1).Append(s2).Append(';').Append(indent.LineDelimiter);
			// s4 is declared here and written again in the first body statement, so both uses come
			// from one field and cannot drift apart.
			outstr.Append(indent.String).Append(s3).Append(s4).Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);

			outstr.Append(indent.String).Append(s5).Append(s6).Append(';').Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append(s5).Append(s7).Append(';').Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append(s5).Append(s8).Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);

			outstr.Append(indent.String).Append(s9).Append(indent.LineDelimiter).Append(indent.LineDelimiter);

			outstr.Append(indent.String).Append(s10).Append(indent.LineDelimiter);
			outstr.Append(indent.OpenBlock(1, '{'));

			outstr.Append(indent.String).Append(s11).Append(s4).Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			// Rejoins the s8, s7 and s6 declaration names in reverse order with s13 between them,
			// after a blank line that separates it from the s4 statement.
			outstr.Append(indent.String).Append(s12).Append(s8).Append(s13).Append(s7).Append(s13).Append(s6).Append(';').Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append(s14).Append(s2).Append(s15).Append(indent.LineDelimiter);

			outstr.Append(indent.CloseBlock(1, '}'));
		}

		public override void GetFragmentShader(StringBuilder outstr, in Indent indent)
		{
			outstr.Append(indent.String).Append(s0).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			// s17 names a declaration here and is reused inside the s18 … s19 body line, so the
			// declaration and its single use share one field.
			outstr.Append(indent.String).Append(s16).Append(s17).Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append(s9).Append(indent.LineDelimiter).Append(indent.LineDelimiter);

			outstr.Append(indent.String).Append(s10).Append(indent.LineDelimiter);
			outstr.Append(indent.OpenBlock(1, '{'));

			outstr.Append(indent.String).Append(s18).Append(s17).Append(s19).Append(indent.LineDelimiter);

			outstr.Append(indent.CloseBlock(1, '}'));
		}
	}
}
