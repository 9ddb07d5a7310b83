/*
 * Emits a minimal vertex and fragment pair for meshes declared with only a position attribute and
 * no uniforms, following the same line layout as the colored variant but without its s3/s4 and s9
 * lines.
 */
using System;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal.WebGL
{
	// for testing purposes
	sealed partial class TriangleSetShader_Test : ShaderBase
	{
		public TriangleSetShader_Test(ShaderCreationFlags flags)
			: base(ShaderType.TriangleSet_Test, MeshAttributes.Position, default(MeshUniforms), flags)
		{ }

		public override void GetVertexShader(StringBuilder outstr, in Indent indent)
		{
			outstr.Append(indent.String).Append(s0).Append(indent.LineDelimiter).Append(indent.LineDelimiter);

			outstr.Append(indent.String).Append(s1).Append(s2).Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);

			// s5 prefixes the three declarations whose names s6, s7 and s8 are rejoined, in
			// reverse order with s13 between them, in the body line.
			outstr.Append(indent.String).Append(s5).Append(s6).Append(';').Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append(s5).Append(s7).Append(';').Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append(s5).Append(s8).Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);

			outstr.Append(indent.String).Append(s10).Append(indent.LineDelimiter);
			outstr.Append(indent.OpenBlock(1, '{'));

			outstr.Append(indent.String).Append(s11).Append(s8).Append(s13).Append(s7).Append(s13).Append(s6).Append(';').Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append(s14).Append(s2).Append(s15).Append(indent.LineDelimiter);

			outstr.Append(indent.CloseBlock(1, '}'));
		}

		public override void GetFragmentShader(StringBuilder outstr, in Indent indent)
		{
			outstr.Append(indent.String).Append(s0).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append(s10).Append(indent.LineDelimiter);
			outstr.Append(indent.OpenBlock(1, '{'));

			// The body holds a single s17 line, and nothing but s0 is written ahead of its block.
			outstr.Append(indent.String).Append(s17).Append(indent.LineDelimiter);

			outstr.Append(indent.CloseBlock(1, '}'));
		}
	}
}
