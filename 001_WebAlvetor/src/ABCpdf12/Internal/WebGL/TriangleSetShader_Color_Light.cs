/*
 * Generates a lit, per-vertex-coloured triangle shader pair using a Blinn lighting function, with
 * optional normal mapping selected by ShaderCreationFlags.UseNormalMaps. The constructor widens
 * the attribute and uniform masks when normal maps are requested, and both GetVertexShader and
 * GetFragmentShader read the same flag again so that their declarations stay in step. The vertex
 * stage moves position, light direction and normal (or a tangent-space basis) into view space and
 * passes them on through varyings that WriteVaryings writes for both stages. The fragment stage
 * chooses the normal, light direction and distance, then calls BlinnLighting, which an inherited
 * helper emits along with the light and material structs.
 */
using System;

namespace WebAlvetor.ABCpdf12.Internal.WebGL
{
    /// <summary>
    /// Simple blinn lit vertex color shader
    /// </summary>
    internal sealed class TriangleSetShader_Color_Light : TriangleSetShader_WithLight
    {
        /// <summary>
        /// With UseNormalMaps the mask is Position | Color | Normal | Tangent | Bitangent |
        /// NormalMapCoord (123); otherwise it is Position | Color | Normal (11).
        /// </summary>
        private static MeshAttributes GetAttributes (ShaderCreationFlags flags)
        {
            if ((flags & ShaderCreationFlags.UseNormalMaps) != 0)
            {
                return (MeshAttributes.Position | MeshAttributes.Color | MeshAttributes.Normal | MeshAttributes.Tangent | MeshAttributes.Bitangent | MeshAttributes.NormalMapCoord);
            }
            else
            {
                return (MeshAttributes.Position | MeshAttributes.Color | MeshAttributes.Normal);
            }
        }

        /// <summary>
        /// Requests the normalSampler uniform only when normal maps are used; otherwise it returns
        /// 0, so WriteUsedUniforms then writes nothing.
        /// </summary>
        private static MeshUniforms GetUniforms(ShaderCreationFlags flags)
        {
            if ((flags & ShaderCreationFlags.UseNormalMaps) != 0)
            {
                return MeshUniforms.NormalMap;
            }

            return 0;
        }

        public TriangleSetShader_Color_Light (ShaderCreationFlags flags) :
            base (ShaderType.TriangleSet_Color_Light,
                GetAttributes(flags),
                GetUniforms(flags),
                flags)
        {
        }

        /// <summary>
        /// Both stages call this with the same flag, so the varying lists match by name and type as
        /// WebGL linking requires. With a normal map, the fragment normal comes from tbnMatrix and
        /// the map coordinates instead of an interpolated vertNormal_vs.
        /// </summary>
        private void WriteVaryings(System.Text.StringBuilder stringBuilder, Indent indent, bool hasNormalMap)
        {
            stringBuilder.Append(indent.String).Append("varying vec3 vertexColor;").Append(indent.LineDelimiter).Append(indent.String).Append("varying vec3 view_vertPos;").Append(indent.LineDelimiter).Append(indent.String).Append("varying vec3 view_light_Direction;").Append(indent.LineDelimiter);

            if (hasNormalMap)
            {
                stringBuilder.Append(indent.String).Append("varying vec2 vertexNormalMapCoord;").Append(indent.LineDelimiter).Append(indent.String).Append("varying mat3 tbnMatrix;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            }
            else
            {
                stringBuilder.Append(indent.String).Append("varying vec3 vertNormal_vs;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            }
        }

        public override void GetVertexShader(System.Text.StringBuilder stringBuilder, Indent indent)
        {
            // Sets both float and int precision. The light struct is written before
            // WriteGeneralUniforms declares the uniform of type lightSource_t.
            WriteMediumPrecision(stringBuilder, indent, true, true);
            WriteLightSourceStruct(stringBuilder, indent);

            var hasNormalMap = ((CreationFlags & ShaderCreationFlags.UseNormalMaps) != 0);

            WriteUsedAttributes(stringBuilder, indent);
            // Enables the model, view, projection and normal matrices and the light; inverse view
            // and material stay off here.
            WriteGeneralUniforms(stringBuilder, indent, true, true, true, true, false, true, false);

            WriteVaryings(stringBuilder, indent, hasNormalMap);

            stringBuilder.Append(indent.String).Append("void main()").Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{')).Append(indent.String).Append("vertexColor = ").Append(JS_ATTRIBUTE_VERTEX_COLOR).Append(';').Append(indent.LineDelimiter);

            if (hasNormalMap)
            {
                stringBuilder.Append(indent.String).Append("vertexNormalMapCoord = ").Append(JS_ATTRIBUTE_VERTEX_NORMALMAPCOORD).Append(';').Append(indent.LineDelimiter);
            }

            // view_vertPos is the position in view space. The light vector is rotated only by the
            // upper 3x3 of the view matrix, which drops translation, and the result is then
            // normalized.
            stringBuilder.Append(indent.LineDelimiter).Append(indent.String).Append("view_vertPos = (").Append(JS_UNIFORM_VIEW_MATRIX).Append(" * ").Append(JS_UNIFORM_MODEL_MATRIX).Append(" * vec4(").Append(JS_ATTRIBUTE_VERTEX_POSITION).Append(", 1.0)).xyz;").Append(indent.LineDelimiter).Append(indent.LineDelimiter).Append(indent.String).Append("view_light_Direction = normalize(mat3(").Append(JS_UNIFORM_VIEW_MATRIX).Append(") * ").Append(JS_UNIFORM_LIGHT_INSTANCE).Append('.').Append("position.xyz").Append(");").Append(indent.LineDelimiter).Append(indent.LineDelimiter);

            if (hasNormalMap)
            {
                // Each basis vector goes through the normal matrix and then the view rotation, and
                // the three become the columns of tbnMatrix, so a tangent-space (0, 0, 1) maps
                // onto vertNormal_vs.
                stringBuilder.Append(indent.String).Append("vec3 vertNormal_vs = normalize(mat3(").Append(JS_UNIFORM_VIEW_MATRIX).Append(") * ").Append(JS_UNIFORM_NORMAL_MATRIX).Append(" * ").Append(JS_ATTRIBUTE_VERTEX_NORMAL).Append(");").Append(indent.LineDelimiter).Append(indent.String).Append("vec3 vertTangent_vs = normalize(mat3(").Append(JS_UNIFORM_VIEW_MATRIX).Append(") * ").Append(JS_UNIFORM_NORMAL_MATRIX).Append(" * ").Append(JS_ATTRIBUTE_VERTEX_TANGENT).Append(");").Append(indent.LineDelimiter).Append(indent.String).Append("vec3 vertBitangent_vs = normalize(mat3(").Append(JS_UNIFORM_VIEW_MATRIX).Append(") * ").Append(JS_UNIFORM_NORMAL_MATRIX).Append(" * ").Append(JS_ATTRIBUTE_VERTEX_BITANGENT).Append(");").Append(indent.LineDelimiter).Append(indent.LineDelimiter).Append(indent.String).Append("tbnMatrix = mat3(vertTangent_vs, vertBitangent_vs, vertNormal_vs);").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            }
            else
            {
                // In this branch vertNormal_vs is the varying declared by WriteVaryings, not a
                // local variable.
                stringBuilder.Append(indent.String).Append("vertNormal_vs = normalize(mat3(").Append(JS_UNIFORM_VIEW_MATRIX).Append(") * ").Append(JS_UNIFORM_NORMAL_MATRIX).Append(" * ").Append(JS_ATTRIBUTE_VERTEX_NORMAL).Append(");").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            }

            // Gives the same result as projection * view * model * position, reusing the
            // view-space position computed above.
            stringBuilder.Append(indent.String).Append("gl_Position = ").Append(JS_UNIFORM_PROJECTION_MATRIX).Append(" * vec4(view_vertPos, 1.0);").Append(indent.LineDelimiter).Append(indent.CloseBlock(1, '}'));
        }

        public override void GetFragmentShader(System.Text.StringBuilder stringBuilder, Indent indent)
        {
            // The fragment stage also needs the material struct for the opacity, specular and
            // shininess reads in main.
            WriteMediumPrecision(stringBuilder, indent, true, true);
            WriteLightSourceStruct(stringBuilder, indent);
            WriteMaterialStruct(stringBuilder, indent);

            var hasNormalMap = ((CreationFlags & ShaderCreationFlags.UseNormalMaps) != 0);

            // Declares normalSampler only when normal maps are on. No matrices are declared in
            // this stage, so only the light and material uniforms are enabled.
            WriteUsedUniforms(stringBuilder, indent);
            WriteGeneralUniforms(stringBuilder, indent, false, false, false, false, false, true, true);

            WriteVaryings(stringBuilder, indent, hasNormalMap);

            // These globals come before BlinnLighting is written, so they are in scope both for
            // that function and for main.
            stringBuilder.Append(indent.String).Append("vec3 viewDirection;").Append(indent.LineDelimiter).Append(indent.String).Append("vec3 normal;").Append(indent.LineDelimiter).Append(indent.String).Append("vec3 lightDirection;").Append(indent.LineDelimiter).Append(indent.String).Append("float lightDistance;").Append(indent.LineDelimiter).Append(indent.String).Append("vec4 lightColor;").Append(indent.LineDelimiter).Append(indent.String).Append("vec4 specularColor;").Append(indent.LineDelimiter).Append(indent.LineDelimiter);

            WriteBlinnLightingFunction(stringBuilder, indent);

            // Fragments with material opacity below 0.01 are discarded. Lighting runs only when
            // light.flags.x is positive; otherwise the else branch below sets lightColor to zero,
            // which produces black.
            stringBuilder.Append(indent.String).Append("void main()").Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{')).Append(indent.String).Append("if (").Append(JS_UNIFORM_MATERIAL_INSTANCE).Append('.').Append("opacity").Append(" < 0.01)").Append(indent.LineDelimiter).Append(indent.More(1)).Append("discard;").Append(indent.Less(1, true)).Append(indent.LineDelimiter).Append(indent.LineDelimiter).Append(indent.String).Append("viewDirection = normalize(-view_vertPos);").Append(indent.LineDelimiter).Append(indent.String).Append("lightDistance = 0.0;").Append(indent.LineDelimiter).Append(indent.String).Append("specularColor = vec4(").Append(JS_UNIFORM_MATERIAL_INSTANCE).Append('.').Append("specular").Append(", 1.0);").Append(indent.LineDelimiter).Append(indent.String).Append("float shininess = ").Append(JS_UNIFORM_MATERIAL_INSTANCE).Append('.').Append("shininess").Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter).Append(indent.String).Append("if (0.0 < ").Append(JS_UNIFORM_LIGHT_INSTANCE).Append('.').Append("flags").Append(".x)").Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{'));
            
            if (hasNormalMap)
            {
                // Texture channels stored in the range 0 to 1 are remapped to -1 to 1. For
                // example, a stored (0.5, 0.5, 1.0) becomes (0, 0, 1), which tbnMatrix turns into
                // the interpolated vertex normal.
                stringBuilder.Append(indent.String).Append("vec3 normalMapValue = 2.0 * texture2D(").Append(JS_UNIFORM_NORMAL_SAMPLER).Append(", vertexNormalMapCoord).rgb - 1.0;").Append(indent.LineDelimiter).Append(indent.String).Append("normal = normalize(tbnMatrix * normalMapValue.xyz);").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            }
            else
            {
                stringBuilder.Append(indent.String).Append("normal = normalize(vertNormal_vs);").Append(indent.LineDelimiter).Append(indent.LineDelimiter);
            }

            // A w of 0 marks a directional light, so the negated stored vector is used. Otherwise
            // view_light_Direction is treated as a position, and the direction runs from the
            // fragment toward it. lightDistance is computed after both branches either way.
            stringBuilder.Append(indent.String).Append("if (light.position.w == 0.0)").Append(indent.LineDelimiter).Append(indent.More(1)).Append("lightDirection = normalize(-view_light_Direction);").Append(indent.LineDelimiter).Append(indent.Less(1, false)).Append("else").Append(indent.LineDelimiter).Append(indent.More(1)).Append("lightDirection = normalize(view_light_Direction - view_vertPos);").Append(indent.LineDelimiter).Append(indent.LineDelimiter).Append(indent.Less(1, true)).Append(indent.String).Append("lightDistance = distance(view_light_Direction, view_vertPos);").Append(indent.LineDelimiter).Append(indent.LineDelimiter).Append(indent.String).Append("lightColor = BlinnLighting(normal, lightDirection, lightDistance, vertexColor);").Append(indent.LineDelimiter).Append(indent.CloseBlock(1, '}')).Append(indent.String).Append("else").Append(indent.LineDelimiter).Append(indent.OpenBlock(1, '{')).Append(indent.String).Append("lightColor = vec4(0.0);").Append(indent.LineDelimiter).Append(indent.CloseBlock(1, '}')).Append(indent.String).Append("gl_FragColor = lightColor;").Append(indent.LineDelimiter).Append(indent.CloseBlock(1, '}'));
        }
    }
}
