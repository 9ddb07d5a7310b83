namespace WebAlvetor.ABCpdf12.Internal.WebGL {
	using System;
	using System.Drawing;
	using System.Text;

	/// <summary>Defines a vertex shader set for colored points.</summary>
	internal sealed class PointsetShader_Color : ShaderBase {
		#region Methods

		/// <summary>Creates a new instance of the <see cref="PointsetShader_Color" />.</summary>
		public PointsetShader_Color(ShaderCreationFlags flags)
			: base(ShaderType.Pointset_Color, MeshAttributes.Position | MeshAttributes.Color, (MeshUniforms)0, flags) { }
		/// <summary>Gets the vertex shader content.</summary>
		/// <param name="text">The collection of text into which to write the shader code.</param>
		/// <param name="indent">The amount of indentation to apply on any new line.</param>
		public override void GetVertexShader(StringBuilder text, Indent indent) {
			// This matches the colored-line shader apart from the extra first body line below.
			// Keep the two in step when editing the shared declarations.
			text.Append(indent.String).Append(ae.amy(-1438780911)).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			text.Append(indent.String).Append(ae.amy(-1438780880)).Append(ae.amy(-1438780886)).Append(';').Append(indent.LineDelimiter);
			text.Append(indent.String).Append(ae.amy(-1438780836)).Append(ae.amy(-1438780810)).Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);

			text.Append(indent.String).Append(ae.amy(-1438780826)).Append(ae.amy(-1438777966)).Append(';').Append(indent.LineDelimiter);
			text.Append(indent.String).Append(ae.amy(-1438780826)).Append(ae.amy(-1438777984)).Append(';').Append(indent.LineDelimiter);
			text.Append(indent.String).Append(ae.amy(-1438780826)).Append(ae.amy(-1438777935)).Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);

			text.Append(indent.String).Append(ae.amy(-1438777944)).Append(indent.LineDelimiter).Append(indent.LineDelimiter);

			text.Append(indent.String).Append(ae.amy(-1438777910)).Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{'));
			// This body line is the only part not found in the colored-line shader, and it comes
			// before the value is passed through and the position is computed.
			text.Append(indent.String).Append(ae.amy(-1438778232)).Append(indent.LineDelimiter);
			text.Append(indent.String).Append(ae.amy(-1438777884)).Append(ae.amy(-1438780810)).Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			text.Append(indent.String).Append(ae.amy(-1438778093)).Append(ae.amy(-1438777935)).Append(ae.amy(-1438778111)).Append(ae.amy(-1438777984)).Append(ae.amy(-1438778111)).Append(ae.amy(-1438777966)).Append(';').Append(indent.LineDelimiter);
			text.Append(indent.String).Append(ae.amy(-1438778057)).Append(ae.amy(-1438780886)).Append(ae.amy(-1438778025)).Append(indent.LineDelimiter);
			text.Append(indent.CloseBlock(1, '}'));
		}
		/// <summary>Gets the fragment shader content.</summary>
		/// <param name="text">The collection of text into which to write the shader code.</param>
		/// <param name="indent">The amount of indentation to apply on any new line.</param>
		public override void GetFragmentShader(StringBuilder text, Indent indent) {
			// The fragment stage is the same as the colored-line fragment stage, so a change to
			// one usually belongs in the other as well.
			text.Append(indent.String).Append(ae.amy(-1438780911)).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			text.Append(indent.String).Append(ae.amy(-1438777944)).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			text.Append(indent.String).Append(ae.amy(-1438777910)).Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{'));
			text.Append(indent.String).Append(ae.amy(-1438778023)).Append(indent.LineDelimiter);
			text.Append(indent.CloseBlock(1, '}'));
		}

		#endregion
	}
}
