namespace WebAlvetor.ABCpdf12.Internal.WebGL {
	using System;
	using System.Text;

	/// <summary>Defines a two point vertex shader pair for uncolored test lines.</summary>
	internal sealed class LinesetShader_Test : ShaderBase {
		#region Methods

		/// <summary>Creates a new instance of the <see cref="LinesetShader_Test" />.</summary>
		public LinesetShader_Test(ShaderCreationFlags flags)
			: base(ShaderType.Lineset_Test, MeshAttributes.Position, (MeshUniforms)0, flags) { }
		/// <summary>Gets the vertex shader content.</summary>
		/// <param name="text">The collection of text into which to write the shader code.</param>
		/// <param name="indent">The amount of indentation to apply on any new line.</param>
		public override void GetVertexShader(StringBuilder text, Indent indent) {
			// This test shader follows the colored-line shader but declares only the position
			// input, which matches the Position-only attributes given to the base constructor.
			text.Append(indent.String).Append(ae.amy(-1438780911)).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			text.Append(indent.String).Append(ae.amy(-1438780880)).Append(ae.amy(-1438780886)).Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			text.Append(indent.String).Append(ae.amy(-1438780826)).Append(ae.amy(-1438777966)).Append(';').Append(indent.LineDelimiter);
			text.Append(indent.String).Append(ae.amy(-1438780826)).Append(ae.amy(-1438777984)).Append(';').Append(indent.LineDelimiter);
			text.Append(indent.String).Append(ae.amy(-1438780826)).Append(ae.amy(-1438777935)).Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);

			// There is no shared declaration before the body and no pass-through line inside it,
			// because nothing besides position is passed to the fragment stage.
			text.Append(indent.String).Append(ae.amy(-1438777910)).Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{'));
			text.Append(indent.String).Append(ae.amy(-1438778093)).Append(ae.amy(-1438777935)).Append(ae.amy(-1438778111)).Append(ae.amy(-1438777984)).Append(ae.amy(-1438778111)).Append(ae.amy(-1438777966)).Append(';').Append(indent.LineDelimiter);
			text.Append(indent.String).Append(ae.amy(-1438778057)).Append(ae.amy(-1438780886)).Append(ae.amy(-1438778025)).Append(indent.LineDelimiter);
			text.Append(indent.CloseBlock(1, '}'));
		}
		/// <summary>Gets the fragment shader content.</summary>
		/// <param name="text">The collection of text into which to write the shader code.</param>
		/// <param name="indent">The amount of indentation to apply on any new line.</param>
		public override void GetFragmentShader(StringBuilder text, Indent indent) {
			// The fragment shader has no inputs from the vertex stage. Its single body line uses a
			// fragment that is not used by the colored shaders.
			text.Append(indent.String).Append(ae.amy(-1438780911)).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			text.Append(indent.String).Append(ae.amy(-1438777910)).Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{'));
			text.Append(indent.String).Append(ae.amy(-1438777991)).Append(indent.LineDelimiter);
			text.Append(indent.CloseBlock(1, '}'));
		}

		#endregion
	}
}
