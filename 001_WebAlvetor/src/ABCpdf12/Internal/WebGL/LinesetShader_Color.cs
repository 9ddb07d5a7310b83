namespace WebAlvetor.ABCpdf12.Internal.WebGL {
	using System;
	using System.Drawing;
	using System.Text;

	/// <summary>Defines a two point vertex shader pair for colored lines.</summary>
	internal sealed class LinesetShader_Color : ShaderBase {
		#region Methods

		/// <summary>Creates a new instance of the <see cref="LinesetShader_Color" />.</summary>
		public LinesetShader_Color(ShaderCreationFlags flags)
			: base(ShaderType.Lineset_Color, MeshAttributes.Position | MeshAttributes.Color, (MeshUniforms)0, flags) { }
		/// <summary>Gets the vertex shader content.</summary>
		/// <param name="text">The collection of text into which to write the shader code.</param>
		/// <param name="indent">The amount of indentation to apply on any new line.</param>
		public override void GetVertexShader(StringBuilder text, Indent indent) {
			// This header fragment starts every vertex and fragment shader in these shader
			// classes. Changing it affects all of them.
			text.Append(indent.String).Append(ae.amy(-1438780911)).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			// Each declaration is built from a qualifier fragment and a name fragment, and the
			// semicolon is appended here rather than being part of either fragment. The same name
			// fragments are reused in the body below, so a declaration and its use must refer to
			// the same fragment.
			text.Append(indent.String).Append(ae.amy(-1438780880)).Append(ae.amy(-1438780886)).Append(';').Append(indent.LineDelimiter);
			text.Append(indent.String).Append(ae.amy(-1438780836)).Append(ae.amy(-1438780810)).Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);

			// The same qualifier fragment is used for three declarations. Their names appear
			// again, in reverse order, in the product on the line that computes the position.
			text.Append(indent.String).Append(ae.amy(-1438780826)).Append(ae.amy(-1438777966)).Append(';').Append(indent.LineDelimiter);
			text.Append(indent.String).Append(ae.amy(-1438780826)).Append(ae.amy(-1438777984)).Append(';').Append(indent.LineDelimiter);
			text.Append(indent.String).Append(ae.amy(-1438780826)).Append(ae.amy(-1438777935)).Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);

			text.Append(indent.String).Append(ae.amy(-1438777944)).Append(indent.LineDelimiter).Append(indent.LineDelimiter);

			// The body opens with OpenBlock, and its lines use indent.String so they are indented
			// one level inside it.
			text.Append(indent.String).Append(ae.amy(-1438777910)).Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{'));
			// This copies the value declared on line 482 through to the fragment stage. It matches
			// the Color attribute passed to the base constructor.
			text.Append(indent.String).Append(ae.amy(-1438777884)).Append(ae.amy(-1438780810)).Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			// The three names are joined by the same operator fragment in the order written.
			// Changing that order changes the product.
			text.Append(indent.String).Append(ae.amy(-1438778093)).Append(ae.amy(-1438777935)).Append(ae.amy(-1438778111)).Append(ae.amy(-1438777984)).Append(ae.amy(-1438778111)).Append(ae.amy(-1438777966)).Append(';').Append(indent.LineDelimiter);
			text.Append(indent.String).Append(ae.amy(-1438778057)).Append(ae.amy(-1438780886)).Append(ae.amy(-1438778025)).Append(indent.LineDelimiter);
			text.Append(indent.CloseBlock(1, '}'));
		}
		/// <summary>Gets the fragment shader content.</summary>
		/// <param name="text">The collection of text into which to write the shader code.</param>
		/// <param name="indent">The amount of indentation to apply on any new line.</param>
		public override void GetFragmentShader(StringBuilder text, Indent indent) {
			text.Append(indent.String).Append(ae.amy(-1438780911)).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			// The fragment stage repeats the shared declaration from the vertex stage so the value
			// passed from the vertex stage can be read here.
			text.Append(indent.String).Append(ae.amy(-1438777944)).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			text.Append(indent.String).Append(ae.amy(-1438777910)).Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{'));
			text.Append(indent.String).Append(ae.amy(-1438778023)).Append(indent.LineDelimiter);
			text.Append(indent.CloseBlock(1, '}'));
		}

		#endregion
	}
}
