/*
 * Supplies GLSL text shared by lit triangle-set shaders: the lightsource_t and material_t struct
 * definitions and a calculateLight function that combines attenuated diffuse, a specular term,
 * ambient and emission. Derived shaders call these writers in the order GLSL needs, with each
 * struct before any uniform or parameter of its type and calculateLight after the ambientColor
 * uniform it reads. Each writer appends to the given StringBuilder through the Indent helper and
 * keeps no state of its own.
 */
using System;
using System.Text;

namespace WebAlvetor.ABCpdf14.Internal.WebGL
{
    internal abstract class TriangleSetShader_WithLight : ShaderBase
    {
        protected TriangleSetShader_WithLight(ShaderType type, MeshAttributes meshAttr, MeshUniforms meshUniforms, ShaderCreationFlags flags) : base(type, meshAttr, meshUniforms, flags) { }

        /// <summary>
        /// calculateLight and the derived shaders' main functions reference these field names
        /// (type, position, halfVector, color, power), so renaming one means changing those GLSL
        /// strings too.
        /// </summary>
        protected void WriteLightSourceStruct(StringBuilder outstr, in Indent indent)
        {
            outstr.Append(indent.String).Append("struct lightsource_t").Append(indent.LineDelimiter);
            outstr.Append(indent.OpenBlock(1, '{'));
            outstr.Append(indent.String).Append("int type").Append(';').Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("vec3 position").Append(';').Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("vec3 halfVector").Append(';').Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("vec3 color").Append(';').Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("float power").Append(';').Append(indent.LineDelimiter);
            // A GLSL struct definition needs a semicolon after its closing brace, hence the ';'
            // after CloseBlock.
            outstr.Append(indent.CloseBlock(0, '}')).Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);
        }

        /// <summary>
        /// calculateLight reads all four material_t fields, and the fragment main in
        /// TriangleSetShader_Texture_Light reads diffuse and ambient.
        /// </summary>
        protected void WriteMaterialStruct(StringBuilder outstr, in Indent indent)
        {
            outstr.Append(indent.String).Append("struct material_t").Append(indent.LineDelimiter);
            outstr.Append(indent.OpenBlock(1, '{'));
            outstr.Append(indent.String).Append("vec3 diffuse").Append(';').Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("vec3 specular").Append(';').Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("vec3 emission").Append(';').Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("vec3 ambient").Append(';').Append(indent.LineDelimiter);
            outstr.Append(indent.CloseBlock(0, '}')).Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);
        }

        protected void WriteTransposeFunction(StringBuilder outstr, in Indent indent)
        {
            outstr.Append(indent.String).Append("vec3 transpose(vec3 v)").Append(indent.LineDelimiter);
            outstr.Append(indent.OpenBlock(1, '{'));
            outstr.Append(indent.String).Append("return vec3(v.x, v.y, v.z);").Append(indent.LineDelimiter);
            outstr.Append(indent.More(3)).Append("mat3 m = mat3(v.xyz, v.xyz, v.xyz);").Append(indent.LineDelimiter);
            outstr.Append(indent.String).Append("return vec3(m[0].x, m[1].y, m[2].z);").Append(indent.LineDelimiter);
            outstr.Append(indent.Less(3, true));
            outstr.Append(indent.CloseBlock(2, '}'));
        }

        /// <summary>
        /// The generated function reads an ambientColor uniform that it does not declare, so the
        /// caller must emit that uniform first; the lightsource_t and material_t structs must also
        /// come before it.
        /// </summary>
        protected void WriteBlinnLightingFunction(StringBuilder outstr, in Indent indent)
        {
            outstr.Append(indent.String).Append("vec3 calculateLight(lightsource_t").Append(' ').Append("lightsource").Append(", material_t").Append(' ').Append("material").Append(", vec3").Append(' ').Append("viewSpaceNormal").Append(", vec3").Append(' ').Append("normalizedCoordinate").Append(", vec3").Append(' ').Append("diffuseMaterialComponent").Append(')').Append(indent.LineDelimiter);
            outstr.Append(indent.OpenBlock(1, '{'));
            {
                outstr.Append(indent.String).Append("vec3 lightVector").Append(';').Append(indent.LineDelimiter);
                // Other light types use position minus coordinate, while type 0 replaces it with
                // the light position itself, which then serves directly as the direction.
                outstr.Append(indent.String).Append("lightVector").Append(" = ").Append("lightsource.position").Append(" - ").Append("normalizedCoordinate").Append(';').Append(indent.LineDelimiter);
                outstr.Append(indent.String).Append("if").Append(' ').Append('(').Append("lightsource").Append('.').Append("type").Append(" == 0)").Append(indent.LineDelimiter);
                outstr.Append(indent.More(1)).Append("lightVector").Append(" = ").Append("lightsource").Append('.').Append("position").Append(';');
                outstr.Append(indent.Less(1, true)).Append(indent.LineDelimiter).Append(indent.LineDelimiter);

                // These fixed weights make specular contribute a quarter of material.specular, and
                // ambient 0.3 of ambientColor * material.ambient.
                outstr.Append(indent.String).Append("const float cMaterialSpecularStrength").Append(" = ").Append("0.25").Append(';').Append(indent.LineDelimiter);
                outstr.Append(indent.String).Append("const float cMaterialAmbientStrength").Append(" = ").Append("0.3").Append(';').Append(indent.LineDelimiter);

                outstr.Append(indent.String).Append("vec3").Append(' ').Append("lightColor").Append(" = ").Append("vec3").Append('(').Append("0.0").Append(')').Append(';').Append(indent.LineDelimiter);
                // Attenuation falls linearly from 1 at distance 0 to 0 at distance power, is
                // clamped there, and is then squared. Distance 2 with power 8 gives 1 - 0.25 =
                // 0.75, then 0.5625; any distance of 8 or more gives 0, which removes the diffuse
                // and specular terms.
                outstr.Append(indent.String).Append("float").Append(' ').Append("attenuationLinear").Append(" = ").Append("max").Append('(').Append("0.0, 1.0 - (").Append("length").Append('(').Append("lightVector").Append(") / ").Append("lightsource").Append('.').Append("power").Append("))").Append(';').Append(indent.LineDelimiter).Append(indent.LineDelimiter);
                outstr.Append(indent.String).Append("float").Append(' ').Append("attenuationQuadratic").Append(" = ").Append("attenuationLinear").Append(" * ").Append("attenuationLinear").Append(';').Append(indent.LineDelimiter);
                // The vector is normalized only after length() was taken above, so attenuation
                // sees the true distance.
                outstr.Append(indent.String).Append("lightVector").Append(" = ").Append("normalize").Append('(').Append("lightVector").Append(')').Append(';').Append(indent.LineDelimiter);

                // Back-facing fragments skip this whole block and return vec3(0.0), so this
                // function gives them no ambient, emission or light colour.
                outstr.Append(indent.String).Append("if").Append(' ').Append('(').Append("gl_FrontFacing").Append(')').Append(indent.LineDelimiter);
                outstr.Append(indent.OpenBlock(1, '{'));
                {
                    outstr.Append(indent.String).Append("float").Append(' ').Append("lightVectorDotProduct").Append(" = ").Append("dot").Append('(').Append("viewSpaceNormal").Append(", ").Append("lightVector").Append(");").Append(indent.LineDelimiter);
                    outstr.Append(indent.String).Append("float").Append(' ').Append("lightVectorDotHalfVector").Append(" = ").Append("dot").Append('(').Append("viewSpaceNormal").Append(", ").Append("lightsource").Append('.').Append("halfVector").Append(')').Append(';').Append(indent.LineDelimiter);
                    // Diffuse is attenuationQuadratic * material.diffuse *
                    // diffuseMaterialComponent; for example, 0.5625 * (1, 1, 1) * (0.8, 0.4, 0.2)
                    // gives (0.45, 0.225, 0.1125).
                    outstr.Append(indent.String).Append("lightColor").Append(" += ").Append("vec3").Append('(').Append("attenuationQuadratic").Append(" * ").Append("material").Append('.').Append("diffuse").Append(" * ").Append("diffuseMaterialComponent").Append(')').Append(';').Append(indent.LineDelimiter);
                    // The specular term divides the normal-halfVector dot by the normal-light dot
                    // and clamps negatives to 0 with max. It raises the result to the 16th power,
                    // then scales it by attenuation, material.specular and 0.25.
                    outstr.Append(indent.String).Append("lightColor").Append(" += ").Append("vec3").Append('(').Append("attenuationQuadratic").Append(" * ").Append("material").Append('.').Append("specular").Append(" * ").Append("cMaterialSpecularStrength").Append(" * ").Append("pow").Append('(').Append("max").Append('(').Append("0.0, ").Append("lightVectorDotHalfVector").Append('/').Append("lightVectorDotProduct").Append("), 16.0").Append(')').Append(')').Append(';').Append(indent.LineDelimiter);
                    outstr.Append(indent.String).Append("lightColor").Append(" += ").Append("ambientColor").Append(" * ").Append("material").Append('.').Append("ambient").Append(" * ").Append("cMaterialAmbientStrength").Append(';').Append(indent.LineDelimiter);
                    outstr.Append(indent.String).Append("lightColor").Append(" += ").Append("material").Append('.').Append("emission").Append(';').Append(indent.LineDelimiter);
                    // The final multiply tints every accumulated term by the light colour,
                    // including ambient and emission, so a black light colour returns black.
                    outstr.Append(indent.String).Append("lightColor").Append(" *= ").Append("lightsource").Append('.').Append("color").Append(';').Append(indent.LineDelimiter);
                }
                outstr.Append(indent.CloseBlock(2, '}'));

                outstr.Append(indent.String).Append("return").Append(' ').Append("lightColor").Append(';').Append(indent.LineDelimiter);
            }
            // Close function.
            outstr.Append(indent.CloseBlock(2, '}'));
        }
    }
}
