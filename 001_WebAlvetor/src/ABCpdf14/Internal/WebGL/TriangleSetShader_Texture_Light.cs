/*
 * Generates GLSL vertex and fragment shader source for triangle meshes drawn with a diffuse
 * texture and one light source, and optionally perturbs normals with a normal map when
 * ShaderCreationFlags.UseNormalMaps is set. The constructor gives the base class an attribute set
 * and a uniform set, both computed from that one flag. GetVertexShader and GetFragmentShader read
 * CreationFlags again, so their output agrees with those sets. Both methods append to a
 * caller-supplied StringBuilder and must declare identically named and typed varyings for GLSL to
 * link them. The struct and lighting-function text comes from TriangleSetShader_WithLight.
 */
using System;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal.WebGL
{
    internal sealed class TriangleSetShader_Texture_Light : TriangleSetShader_WithLight
    {
        /// <summary>
        /// Both helpers are static because they run before the base constructor; each tests only
        /// the UseNormalMaps bit, and the flags value itself is forwarded to the base as given.
        /// </summary>
        public TriangleSetShader_Texture_Light(ShaderCreationFlags flags) : base(ShaderType.TriangleSet_Texture_Light, CalculateMeshAttributes(flags), CalculateMeshUniforms(flags), flags) { }

        /// <summary>
        /// With normal maps, the six attributes cover every input the vertex shader reads in that
        /// mode: inPosition, inTexcoord, inNormal, inTangent, inBitangent and inNormalMapcoord.
        /// Without normal maps it reads only position, texture coordinate and normal.
        /// </summary>
        private static MeshAttributes CalculateMeshAttributes(ShaderCreationFlags flags)
        {
            if ((flags & ShaderCreationFlags.UseNormalMaps) != 0)
            {
                return MeshAttributes.Position | MeshAttributes.TexCoord | MeshAttributes.Normal | MeshAttributes.Tangent | MeshAttributes.Bitangent | MeshAttributes.NormalMapCoord;
            }
            else
            {
                return MeshAttributes.Position | MeshAttributes.TexCoord | MeshAttributes.Normal;
            }
        }

        /// <summary>
        /// DiffuseTexture is needed in both modes for diffuseComponent; NormalMap is added only
        /// when the fragment shader samples normalMap.
        /// </summary>
        private static MeshUniforms CalculateMeshUniforms(ShaderCreationFlags flags)
        {
            if ((flags & ShaderCreationFlags.UseNormalMaps) != 0)
            {
                return MeshUniforms.DiffuseTexture | MeshUniforms.NormalMap;
            }
            else
            {
                return MeshUniforms.DiffuseTexture;
            }
        }

        public override void GetVertexShader(StringBuilder outstr, in Indent indent)
        {
            // Set default precision.
            WriteMediumPrecision(outstr, indent, true, true);

            // Write structs.
            WriteLightSourceStruct(outstr, indent);
            // One flag value drives both the declaration branch and the assignment branch below,
            // so the varyings declared and the varyings written stay in step.
            bool useNormalMaps = ((CreationFlags & ShaderCreationFlags.UseNormalMaps) != 0);

            // Write uniforms.
            WriteUsedAttributes(outstr, indent);
            WriteGeneralUniforms(
                outstr, indent,
                true, true, true,
                true, false, true,
                false);
            // These varying names and types must match the list in GetFragmentShader for the same
            // flags; normalMapCoord is declared whatever the flag.
            outstr.Append(indent.String).Append("varying vec2").Append(' ').Append("texCoord").Append(';').Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("varying vec3").Append(' ').Append("normalVertexCoord").Append(';').Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("varying vec2").Append(' ').Append("normalMapCoord").Append(';').Append(indent.LineDelimiter);
            if (useNormalMaps)
            {
                // With normal maps on, viewSpaceNormal3x3 is assigned below, so it is declared
                // here as well as in the else branch.
                outstr.Append(indent.String).Append("varying vec3").Append(' ').Append("viewSpaceNormal3x3").Append(';').Append(indent.LineDelimiter);
                outstr.Append(indent.String).Append("varying vec3").Append(' ').Append("viewSpaceBitangent3x3").Append(';').Append(indent.LineDelimiter);
                outstr.Append(indent.String).Append("varying vec3").Append(' ').Append("viewSpaceTangent3x3").Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            }
            else
            {
                outstr.Append(indent.String).Append("varying vec3").Append(' ').Append("viewSpaceNormal3x3").Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            }

            // Write main function.
            outstr.Append(indent.String).Append("void main()").Append(indent.LineDelimiter);
            outstr.Append(indent.OpenBlock(1, '{'));

            // Pass things to fragment shader.
            outstr.Append(indent.String).Append("texCoord").Append(" = ").Append("inTexcoord").Append(';').Append(indent.LineDelimiter);
            if (useNormalMaps)
            {
                outstr.Append(indent.String).Append("normalMapCoord").Append(" = ").Append("inNormalMapcoord").Append(';').Append(indent.LineDelimiter);
            }
            outstr.Append(indent.LineDelimiter);

            // Calculate and store in the varying list.
            outstr.Append(indent.String).Append("normalVertexCoord").Append(" = ").Append("vec3").Append('(').Append("viewModelMatrix").Append(' ').Append('*').Append(' ').Append("vec4").Append('(').Append("inPosition").Append(", 1.0)").Append(')').Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("vec3").Append(" lightDirection = ").Append("normalize").Append('(').Append("lightsource").Append('.').Append("position").Append(')').Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            if (useNormalMaps)
            {
                // Each vector is rotated into view space; the fragment shader builds the TBN
                // basis from the three.
                outstr.Append(indent.String).Append("viewSpaceNormal3x3").Append(" = ").Append("vec3").Append('(').Append("viewModelRotationMatrix").Append(' ').Append('*').Append(' ').Append("inNormal").Append(')').Append(';').Append(indent.LineDelimiter);
                outstr.Append(indent.String).Append("viewSpaceBitangent3x3").Append(" = ").Append("vec3").Append('(').Append("viewModelRotationMatrix").Append(' ').Append('*').Append(' ').Append("inBitangent").Append(')').Append(';').Append(indent.LineDelimiter);
                outstr.Append(indent.String).Append("viewSpaceTangent3x3").Append(" = ").Append("vec3").Append('(').Append("viewModelRotationMatrix").Append(' ').Append('*').Append(' ').Append("inTangent").Append(')').Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);
                outstr.Append(indent.String).Append("gl_PointSize = 1.0;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            }
            else
            {
                // Without normal maps only the rotated normal is passed on; it is a direction, so
                // it goes through viewModelRotationMatrix with no w component.
                outstr.Append(indent.String).Append("viewSpaceNormal3x3").Append(" = ").Append("vec3").Append('(').Append("viewModelRotationMatrix").Append(' ').Append('*').Append(' ').Append("inNormal").Append(')').Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            }

            // And write out the position.
            outstr.Append(indent.String).Append("gl_Position").Append(" = ").Append("normalClipMatrix").Append(' ').Append('*').Append(' ').Append("vec4").Append('(').Append("normalVertexCoord").Append(", 1.0)").Append(';').Append(indent.LineDelimiter);

            // Close main function.
            outstr.Append(indent.CloseBlock(1, '}'));
        }

        /// <summary>
        /// Declarations are emitted in dependency order: precision, the lightsource_t and
        /// material_t structs, uniforms and varyings, calculateLight, then main. calculateLight
        /// takes struct parameters and reads the ambientColor uniform, so it must come after all of
        /// them.
        /// </summary>
        public override void GetFragmentShader(StringBuilder outstr, in Indent indent)
        {
            // Booleans etc.
            bool useNormalMaps = ((CreationFlags & ShaderCreationFlags.UseNormalMaps) != 0);

            // Set default precision.
            WriteMediumPrecision(outstr, indent, true, true);

            // Write structs.
            WriteLightSourceStruct(outstr, indent);
            WriteMaterialStruct(outstr, indent);

            // Write uniforms.
            WriteUsedUniforms(outstr, indent);
            WriteGeneralUniforms(
                outstr, indent,
                false, false, false,
                false, false, true,
                true);
            // This is the same varying list GetVertexShader writes for the same flags; a type
            // mismatch, or a fragment varying the vertex shader lacks, would make program linking
            // fail.
            outstr.Append(indent.String).Append("varying vec2").Append(' ').Append("texCoord").Append(';').Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("varying vec3").Append(' ').Append("normalVertexCoord").Append(';').Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("varying vec2").Append(' ').Append("normalMapCoord").Append(';').Append(indent.LineDelimiter);
            if (useNormalMaps)
            {
                outstr.Append(indent.String).Append("varying vec3").Append(' ').Append("viewSpaceNormal3x3").Append(';').Append(indent.LineDelimiter);
                outstr.Append(indent.String).Append("varying vec3").Append(' ').Append("viewSpaceBitangent3x3").Append(';').Append(indent.LineDelimiter);
                outstr.Append(indent.String).Append("varying vec3").Append(' ').Append("viewSpaceTangent3x3").Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            }
            else
            {
                outstr.Append(indent.String).Append("varying vec3").Append(' ').Append("viewSpaceNormal3x3").Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            }
            outstr.Append(indent.String).Append("uniform lightsource_t lightsource;").Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("uniform material_t material;").Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("uniform vec3 ambientColor;").Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("uniform float opacity;").Append(indent.LineDelimiter);
            // cLightTypeNone is compared with lightsource.type in main; a light of type -1 skips
            // lighting entirely.
            outstr.Append(indent.String).Append("const int cLightTypeNone = -1;").Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("const float cMinimumOpacity = 0.0;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);

            // Write calculation functions.
            WriteBlinnLightingFunction(outstr, indent);

            // Write main function.
            {
                outstr.Append(indent.String).Append("void main()").Append(indent.LineDelimiter);
                outstr.Append(indent.OpenBlock(1, '{'));

                // Opacity 0.0 or below discards the fragment, so exactly zero opacity draws
                // nothing while 0.01 still draws.
                outstr.Append(indent.String).Append("if").Append(' ').Append('(').Append("opacity").Append(" <= ").Append("cMinimumOpacity").Append(')').Append(indent.LineDelimiter);
                outstr.Append(indent.More(1)).Append("discard;");
                outstr.Append(indent.Less(1, true)).Append(indent.LineDelimiter).Append(indent.LineDelimiter);

                // Get the rest.
                outstr.Append(indent.String).Append("vec3").Append(" normalVector = ").Append("normalize").Append('(').Append("-").Append("normalVertexCoord").Append(')').Append(';').Append(indent.LineDelimiter);
                outstr.Append(indent.String).Append("vec3 color = vec3(0.0);").Append(indent.LineDelimiter);
                // The base colour is ambientColor scaled by material.ambient, then by
                // material.diffuse. For example, ambientColor (0.5, 0.5, 0.5), ambient (1, 1, 1)
                // and diffuse (0.8, 0.2, 0.2) give (0.4, 0.1, 0.1), which is later added to the
                // calculateLight result.
                outstr.Append(indent.String).Append("color = ambientColor * ").Append("material").Append('.').Append("ambient").Append(';').Append(indent.LineDelimiter);
                outstr.Append(indent.String).Append("color *= ").Append("material").Append('.').Append("diffuse").Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);

                // A light of type -1 takes the else branch, which writes solid magenta (1, 0, 1,
                // 1) and ignores the texture, material and opacity.
                outstr.Append(indent.String).Append("if").Append(' ').Append('(').Append("lightsource").Append('.').Append("type").Append(" != cLightTypeNone)").Append(indent.LineDelimiter);
                outstr.Append(indent.OpenBlock(1, '{'));

                // Get the normal color.
                if (useNormalMaps)
                {
                    // mat3 takes its arguments as columns, so TBN maps a tangent-space vector into
                    // view space: x goes along the tangent, y along the bitangent and z along the
                    // normal.
                    outstr.Append(indent.String).Append("mat3").Append(" TBN = ").Append("mat3").Append('(').Append("viewSpaceTangent3x3").Append(", ").Append("viewSpaceBitangent3x3").Append(", ").Append("viewSpaceNormal3x3").Append(')').Append(';').Append(indent.LineDelimiter);
                    // 2.0 * rgb - 1.0 maps stored values from 0..1 to -1..1. A flat texel (0.5,
                    // 0.5, 1.0) decodes to (0, 0, 1), and TBN * (0, 0, 1) is viewSpaceNormal3x3
                    // itself, so such a texel leaves the interpolated normal unchanged.
                    outstr.Append(indent.String).Append("vec3").Append(" normalSample = ").Append("normalize").Append('(').Append("TBN").Append(' ').Append('*').Append(' ').Append("normalize").Append('(').Append("2.0").Append(' ').Append('*').Append(' ').Append("texture2D").Append('(').Append("normalMap").Append(", ").Append("normalMapCoord").Append(").rgb").Append(' ').Append('-').Append(' ').Append("1.0").Append("))").Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);
                }
                else
                {
                    // Interpolated normals are not unit length between vertices, so the normal is
                    // renormalized per fragment.
                    outstr.Append(indent.String).Append("vec3").Append(" normalSample = ").Append("normalize").Append('(').Append("viewSpaceNormal3x3").Append(')').Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);
                }

                // Calculate overall normal.
                outstr.Append(indent.String).Append("if").Append(' ').Append('(').Append("dot").Append('(').Append("normalVector").Append(", ").Append("normalSample").Append(") < 0.0)").Append(indent.LineDelimiter);
                outstr.Append(indent.More(1)).Append("normalSample").Append(" = ").Append("-").Append("normalSample").Append(';').Append(indent.LineDelimiter);
                outstr.Append(indent.Less(1, false)).Append("else").Append(indent.LineDelimiter);
                outstr.Append(indent.More(1)).Append("normalSample").Append(" = ").Append("normalize").Append('(').Append("normalSample").Append(')').Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);
                outstr.Append(indent.Less(1, true));

                // Get diffuse from the texture, sort of.
                outstr.Append(indent.String).Append("vec3").Append(" diffuseComponent = ").Append("texture2D").Append('(').Append("diffuseTexture").Append(", ").Append("texCoord").Append(").rgb").Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);

                // Then pass everything to the lighting function.
                outstr.Append(indent.String).Append("gl_FragColor = vec4(color + calculateLight(lightsource, material, normalSample, normalVector, diffuseComponent), opacity);").Append(indent.LineDelimiter);
                outstr.Append(indent.CloseBlock(1, '}'));
                outstr.Append(indent.String).Append("else").Append(indent.LineDelimiter);
                outstr.Append(indent.OpenBlock(1, '{'));
                {
                    outstr.Append(indent.String).Append("gl_FragColor").Append(" = ").Append("vec4").Append('(').Append("1.0, 0.0, 1.0, 1.0").Append(')').Append(';').Append(indent.LineDelimiter);
                }
                outstr.Append(indent.CloseBlock(1, '}'));

                // Close main function.
                outstr.Append(indent.CloseBlock(1, '}'));
            }
        }
    }
}
