/*
 * Builds the vertex and fragment source text for a lit, colored mesh, with the UseNormalMaps
 * creation flag deciding both what the base class is given and what text is written. Two static
 * helpers turn the flags into attribute and uniform sets before the base constructor runs. Each
 * Get method re-reads CreationFlags and branches the same way, so the declared inputs and the
 * generated text agree. Each stage writes precision, struct and uniform text through helper calls
 * first, then its own declarations, then a braced body.
 */
using System;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal.WebGL
{
	// shader that uses blinn phong shading with a single light source
	// works with meshes with a position, a color and a normal 
	// uses either postion and normal, or a position, normal, tangent, bitangent and normal map coordinates
	sealed partial class TriangleSetShader_Color_Light : TriangleSetShader_WithLight
	{
		/// <summary>
		/// The helpers are static because a constructor initializer cannot call instance members;
		/// with UseNormalMaps unset the base receives Position, Color and Normal and no uniforms.
		/// </summary>
		public TriangleSetShader_Color_Light(ShaderCreationFlags flags)
			: base(ShaderType.TriangleSet_Color_Light, CreationAttributes_FromShaderCreationFlags(flags), CreationUniforms_FromShaderCreationFlags(flags), flags)
			{ }

		public override void GetVertexShader(StringBuilder outstr, in Indent indent)
		{
			bool UseNormalMaps = ((CreationFlags & ShaderCreationFlags.UseNormalMaps) != default);

			WriteMediumPrecision(outstr, in indent, true, true);

			WriteLightSourceStruct(outstr, in indent);
			WriteUsedAttributes(outstr, in indent);
			// Seven boolean switches; this stage sets all but the fifth and seventh, while the
			// fragment stage sets only the last two.
			WriteGeneralUniforms(outstr, in indent, true, true, true, true, false, true, false);

			outstr.Append(indent.String).Append(s0).Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append(s1).Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append(s2).Append(indent.LineDelimiter);
			// The normal-map branch writes two lines (s3, s4) where the other writes one (s5);
			// GetFragmentShader repeats the same s0 to s5 sequence under the same flag, so the two
			// stages emit matching lines.
			if (UseNormalMaps)
			{
				outstr.Append(indent.String).Append(s3).Append(indent.LineDelimiter);
				outstr.Append(indent.String).Append(s4).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			}
			else
			{
				outstr.Append(indent.String).Append(s5).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			}

			outstr.Append(indent.String).Append(s13).Append(indent.LineDelimiter);
			outstr.Append(indent.OpenBlock(1, '{'));

			outstr.Append(indent.String).Append(s43).Append(s44).Append(';').Append(indent.LineDelimiter);
			if (UseNormalMaps)
			{
				outstr.Append(indent.String).Append(s45).Append(s46).Append(';').Append(indent.LineDelimiter);
			}

			outstr.Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append(s47).Append(s48).Append(s49).Append(s50).Append(s51).Append(s52).Append(s53).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append(s54).Append(s48).Append(s55).Append(s27).Append('.').Append(s56).Append(s57).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			if (UseNormalMaps)
			{
				// Three parallel lines share the s48, s55, s59, s49 middle and differ only in
				// their first and sixth fragments; the single line in the other branch reuses s60
				// with its own first fragment s66.
				outstr.Append(indent.String).Append(s58).Append(s48).Append(s55).Append(s59).Append(s49).Append(s60).Append(s57).Append(indent.LineDelimiter);
				outstr.Append(indent.String).Append(s61).Append(s48).Append(s55).Append(s59).Append(s49).Append(s62).Append(s57).Append(indent.LineDelimiter);
				outstr.Append(indent.String).Append(s63).Append(s48).Append(s55).Append(s59).Append(s49).Append(s64).Append(s57).Append(indent.LineDelimiter).Append(indent.LineDelimiter);

				outstr.Append(indent.String).Append(s65).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			}
			else
			{
				outstr.Append(indent.String).Append(s66).Append(s48).Append(s55).Append(s59).Append(s49).Append(s60).Append(s57).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			}

			outstr.Append(indent.String).Append(s67).Append(s68).Append(s69).Append(indent.LineDelimiter);
			outstr.Append(indent.CloseBlock(1, '}'));
		}

		public override void GetFragmentShader(StringBuilder outstr, in Indent indent)
		{
			bool UseNormalMaps = ((CreationFlags & ShaderCreationFlags.UseNormalMaps) != default);

			WriteMediumPrecision(outstr, in indent, true, true);

			WriteLightSourceStruct(outstr, in indent);
			WriteMaterialStruct(outstr, in indent);
			WriteUsedUniforms(outstr, in indent);
			WriteGeneralUniforms(outstr, in indent, false, false, false, false, false, true, true);

			outstr.Append(indent.String).Append(s0).Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append(s1).Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append(s2).Append(indent.LineDelimiter);
			if (UseNormalMaps)
			{
				outstr.Append(indent.String).Append(s3).Append(indent.LineDelimiter);
				outstr.Append(indent.String).Append(s4).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			}
			else
			{
				outstr.Append(indent.String).Append(s5).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			}

			outstr.Append(indent.String).Append(s6).Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append(s7).Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append(s8).Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append(s9).Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append(s10).Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append(s11).Append(indent.LineDelimiter).Append(indent.LineDelimiter);

			WriteBlinnLightingFunction(outstr, in indent);

			outstr.Append(indent.String).Append(s13).Append(indent.LineDelimiter);
			outstr.Append(indent.OpenBlock(1, '{'));

			// This statement spans two output lines: the s18 continuation is written under
			// More(1), and the paired Less(1, true) follows it before the blank line.
			outstr.Append(indent.String).Append(s14).Append(s15).Append('.').Append(s16).Append(s17).Append(indent.LineDelimiter);
			outstr.Append(indent.More(1)).Append(s18);
			outstr.Append(indent.Less(1, true)).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append(s19).Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append(s20).Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append(s21).Append(s15).Append('.').Append(s22).Append(s23).Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append(s24).Append(s15).Append('.').Append(s25).Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append(s26).Append(s27).Append('.').Append(s28).Append(s29).Append(indent.LineDelimiter);
			// Opens a block nested inside the s13 body; it is closed after the s40 line, before
			// the outer block.
			outstr.Append(indent.OpenBlock(1, '{'));

			if (UseNormalMaps)
			{
				outstr.Append(indent.String).Append(s30).Append(s31).Append(s32).Append(indent.LineDelimiter);
				outstr.Append(indent.String).Append(s33).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			}
			else
			{
				outstr.Append(indent.String).Append(s34).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			}

			// A braceless two-way layout: s36 and s38 are each written under More(1), with s37
			// between them under Less(1, false); s37 is also written before the braced s42 block
			// below.
			outstr.Append(indent.String).Append(s35).Append(indent.LineDelimiter);
			outstr.Append(indent.More(1)).Append(s36).Append(indent.LineDelimiter);
			outstr.Append(indent.Less(1, false)).Append(s37).Append(indent.LineDelimiter);
			outstr.Append(indent.More(1)).Append(s38).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			outstr.Append(indent.Less(1, true));

			outstr.Append(indent.String).Append(s39).Append(indent.LineDelimiter).Append(indent.LineDelimiter);
			outstr.Append(indent.String).Append(s40).Append(indent.LineDelimiter);

			outstr.Append(indent.CloseBlock(1, '}'));

			outstr.Append(indent.String).Append(s37).Append(indent.LineDelimiter);
			outstr.Append(indent.OpenBlock(1, '{'));
			outstr.Append(indent.String).Append(s42).Append(indent.LineDelimiter);
			outstr.Append(indent.CloseBlock(1, '}'));

			// Final brace of the body opened after s13; the three OpenBlock calls in this method
			// are each matched by one CloseBlock.
			outstr.Append(indent.CloseBlock(1, '}'));
		}

		private static MeshAttributes CreationAttributes_FromShaderCreationFlags(ShaderCreationFlags a)
		{
			// Example: flags holding UseNormalMaps give Position, Color, Normal, Tangent,
			// Bitangent and NormalMapCoord; flags without it give only the first three.
			bool UseNormalMaps = ((a & ShaderCreationFlags.UseNormalMaps) != default);

			return (UseNormalMaps ? (MeshAttributes.Position | MeshAttributes.Color | MeshAttributes.Normal | MeshAttributes.Tangent | MeshAttributes.Bitangent | MeshAttributes.NormalMapCoord) :
				(MeshAttributes.Position | MeshAttributes.Color | MeshAttributes.Normal));
		}

		private static MeshUniforms CreationUniforms_FromShaderCreationFlags(ShaderCreationFlags a)
		{
			bool UseNormalMaps = ((a & ShaderCreationFlags.UseNormalMaps) != default);

			// Only NormalMap is requested when normal maps are on; otherwise the default value
			// leaves no uniform bits set.
			return (UseNormalMaps ? (MeshUniforms.NormalMap) : default);
		}
	}
}
