/*
 * Writes the vertex and fragment source text for meshes declared with position and color
 * attributes and no uniforms, by appending fixed string fields to the caller's StringBuilder. Each
 * emitted line starts with indent.String and ends with indent.LineDelimiter, and a doubled
 * delimiter leaves a blank line.
 */
using System;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal.WebGL
{
	// shader that works with meshes with only a position and a color
	sealed partial class TriangleSetShader_Color : ShaderBase
	{
		public TriangleSetShader_Color(ShaderCreationFlags flags)
			: base(ShaderType.TriangleSet_Color, MeshAttributes.Position | MeshAttributes.Color, default(MeshUniforms), flags)
			{ }

		public override void GetVertexShader(StringBuilder outstr, in Indent indent)
		{
			outstr.Append(indent.String).Append(s0).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append(s1).Append(s2).Append(';').Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append(s3).Append(s4).Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);

			// s5 is the shared prefix of three declarations, and s6, s7 and s8 are joined again in
			// the body line, so each declared name and its later use come from the same field.
			outstr.Append(indent.String).Append(s5).Append(s6).Append(';').Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append(s5).Append(s7).Append(';').Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append(s5).Append(s8).Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);

			outstr.Append(indent.String).Append(s9).Append(indent.LineDelimiter).Append(indent.LineDelimiter);

			outstr.Append(indent.String).Append(s10).Append(indent.LineDelimiter);
			// OpenBlock and CloseBlock take the same depth and brace pair, so the s11 and s12
			// lines sit inside one balanced block.
			outstr.Append(indent.OpenBlock(1, '{'));

			outstr.Append(indent.String).Append(s11).Append(indent.LineDelimiter);

			// Joins s8, s7 and s6 in reverse of their declaration order with s13 between each;
			// swapping the order changes the emitted text.
			outstr.Append(indent.String).Append(s12).Append(s8).Append(s13).Append(s7).Append(s13).Append(s6).Append(';').Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append(s14).Append(s2).Append(s15).Append(indent.LineDelimiter);

			outstr.Append(indent.CloseBlock(1, '}'));
		}

		public override void GetFragmentShader(StringBuilder outstr, in Indent indent)
		{
			outstr.Append(indent.String).Append(s0).Append(indent.LineDelimiter).Append(indent.LineDelimiter);

			outstr.Append(indent.String).Append(s9).Append(indent.LineDelimiter).Append(indent.LineDelimiter);

			outstr.Append(indent.String).Append(s10).Append(indent.LineDelimiter);
			outstr.Append(indent.OpenBlock(1, '{'));

			outstr.Append(indent.String).Append(s16).Append(indent.LineDelimiter);

			outstr.Append(indent.CloseBlock(1, '}'));
		}
	}
}
