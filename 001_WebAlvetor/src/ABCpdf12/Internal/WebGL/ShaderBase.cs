/*
 * Holds the shared vocabulary and helpers for generating WebGL GLSL shader text. Flag enums
 * describe which per-vertex attributes and texture uniforms a mesh needs, string constants give
 * the identifiers used in the GLSL, and static lookups turn a single flag into a GLSL name, type
 * or texture unit. A subclass passes its ShaderType and its attribute and uniform masks to the
 * constructor. Its GetVertexShader and GetFragmentShader overrides then append source to a
 * StringBuilder, optionally through the protected Write helpers, which read those stored masks.
 * Most helpers end their block with a blank line so that sections stay separated.
 */
using System;
using System.Text;

namespace WebAlvetor.ABCpdf12.Internal.WebGL
{
    internal abstract class ShaderBase
    {
        /// <summary>
        /// Each member is a single bit so that masks can combine them; WriteUsedAttributes emits
        /// declarations in this ascending bit order.
        /// </summary>
        [Flags]
        public enum MeshAttributes
        {
            Position = 1,
            Color = 2,
            TexCoord = 4,
            Normal = 8,
            Tangent = 16,
            Bitangent = 32,
            NormalMapCoord = 64,
        }

        /// <summary>
        /// Bits 1 and 2 map to texture units 0 and 1 through GetTextureUnit and
        /// GetTextureUnitIndex.
        /// </summary>
        [Flags]
        public enum MeshUniforms
        {
            DiffuseTexture = 1,
            NormalMap = 2,
        }

        /// <summary>
        /// Member names double as shader names because Name returns Type.ToString(), so renaming a
        /// member changes the generated shader identifiers.
        /// </summary>
        public enum ShaderType
        {
            Invalid,
            Pointset_Test,
            Pointset_Color,
            Lineset_Test,
            Lineset_Color,
            TriangleSet_Test,
            TriangleSet_Color,
            TriangleSet_Texture,
            TriangleSet_Color_Light,
            TriangleSet_Texture_Light,
        }

        /// <summary>
        /// UseNormalMaps lets a subclass widen its masks and change the code it emits; ShaderBase
        /// itself only stores the flags.
        /// </summary>
        [Flags]
        public enum ShaderCreationFlags
        {
            None = 0,
            UseNormalMaps = 1,
        }

        public enum LightTypes
        {
            // Pay attention to these values
            Directional = 0,
            Point = 1,
            Spot = 2,
        }

        /// <summary>
        /// Appended to Name to build the identifier for each stage, e.g. TriangleSet_Color becomes
        /// TriangleSet_Color_VertexShader.
        /// </summary>
        public const string VERTEX_SHADER_POSTFIX = "_VertexShader";
        public const string FRAGMENT_SHADER_POSTFIX = "_FragmentShader";

        /// <summary>
        /// WebGL looks up attribute and uniform locations by these exact strings, so any change
        /// must be mirrored wherever those locations are looked up.
        /// </summary>
        public const string JS_ATTRIBUTE_VERTEX_POSITION = "vertPos";
        public const string JS_ATTRIBUTE_VERTEX_COLOR = "vertColor";
        public const string JS_ATTRIBUTE_VERTEX_TEXCOORD = "vertTexCoord";
        public const string JS_ATTRIBUTE_VERTEX_NORMAL = "vertNormal";
        public const string JS_ATTRIBUTE_VERTEX_TANGENT = "vertTangent";
        public const string JS_ATTRIBUTE_VERTEX_BITANGENT = "vertBitangent";
        public const string JS_ATTRIBUTE_VERTEX_NORMALMAPCOORD = "vertNormalMapCoord";

        public const string JS_UNIFORM_TEXTURE_SAMPLER_2D = "texSampler2D";
        public const string JS_UNIFORM_NORMAL_SAMPLER = "normalSampler";

        public const string JS_UNIFORM_MODEL_MATRIX = "modelMatrix";
        public const string JS_UNIFORM_VIEW_MATRIX = "viewMatrix";
        public const string JS_UNIFORM_INVERSE_VIEW_MATRIX = "inverseViewMatrix";
        public const string JS_UNIFORM_PROJECTION_MATRIX = "projectionMatrix";
        public const string JS_UNIFORM_NORMAL_MATRIX = "normalMatrix";

        /// <summary>
        /// Light and material names are struct member names, prefixed in GLSL by the instance name
        /// as in light.position, which is why specular can appear in both groups.
        /// </summary>
        public const string JS_UNIFORM_LIGHT_INSTANCE = "light";
        public const string JS_UNIFORM_LIGHT_FLAGS = "flags";
        public const string JS_UNIFORM_LIGHT_POSITION = "position";
        public const string JS_UNIFORM_LIGHT_AMBIENT = "ambient";
        public const string JS_UNIFORM_LIGHT_DIFFUSE = "diffuse";
        public const string JS_UNIFORM_LIGHT_SPECULAR = "specular";

        public const string JS_UNIFORM_MATERIAL_INSTANCE = "material";
        public const string JS_UNIFORM_MATERIAL_SPECULAR = "specular";
        public const string JS_UNIFORM_MATERIAL_OPACITY = "opacity";
        public const string JS_UNIFORM_MATERIAL_SHININESS = "shininess";
        public const string JS_UNIFORM_MATERIAL_DOUBLESIDED = "doublesided";

        #region Attribute and Uniform Helper Methods

        /// <summary>
        /// Expects exactly one flag. A combined mask such as Position | Color (3), or 0, matches no
        /// case and yields an empty string, as it does in the sibling lookups below.
        /// </summary>
        public static string GetAttributeName (MeshAttributes attribute)
        {
            string name = string.Empty;

            switch (attribute)
            {
                case MeshAttributes.Position:
                    name = JS_ATTRIBUTE_VERTEX_POSITION;
                    break;

                case MeshAttributes.Color:
                    name = JS_ATTRIBUTE_VERTEX_COLOR;
                    break;

                case MeshAttributes.TexCoord:
                    name = JS_ATTRIBUTE_VERTEX_TEXCOORD;
                    break;

                case MeshAttributes.Normal:
                    name = JS_ATTRIBUTE_VERTEX_NORMAL;
                    break;

                case MeshAttributes.Tangent:
                    name = JS_ATTRIBUTE_VERTEX_TANGENT;
                    break;

                case MeshAttributes.Bitangent:
                    name = JS_ATTRIBUTE_VERTEX_BITANGENT;
                    break;

                case MeshAttributes.NormalMapCoord:
                    name = JS_ATTRIBUTE_VERTEX_NORMALMAPCOORD;
                    break;
            }

            return name;
        }

        /// <summary>
        /// Position, Normal, Tangent and Bitangent are vec3, Color is vec4, and both coordinate
        /// sets are vec2.
        /// </summary>
        public static string GetAttributeGLSLType (MeshAttributes attribute)
        {
            string type = string.Empty;

            switch (attribute)
            {
                case MeshAttributes.Position:
                    type = "vec3";
                    break;

                case MeshAttributes.Color:
                    type = "vec4";
                    break;

                case MeshAttributes.TexCoord:
                    type = "vec2";
                    break;

                case MeshAttributes.Normal:
                    type = "vec3";
                    break;

                case MeshAttributes.Tangent:
                    type = "vec3";
                    break;

                case MeshAttributes.Bitangent:
                    type = "vec3";
                    break;

                case MeshAttributes.NormalMapCoord:
                    type = "vec2";
                    break;
            }

            return type;
        }

        /// <summary>
        /// Both current uniforms are samplers. A new MeshUniforms bit without a case here makes
        /// WriteUsedUniforms write a declaration with an empty type.
        /// </summary>
        public static string GetUniformGLSLType (MeshUniforms uniform)
        {
            string type = string.Empty;

            switch (uniform)
            {
                case MeshUniforms.DiffuseTexture:
                case MeshUniforms.NormalMap:
                    type = "sampler2D";
                    break;
            }

            return type;
        }

        public static string GetUniformName (MeshUniforms uniform)
        {
            string name = string.Empty;

            switch (uniform)
            {
                case MeshUniforms.DiffuseTexture:
                    name = JS_UNIFORM_TEXTURE_SAMPLER_2D;
                    break;

                case MeshUniforms.NormalMap:
                    name = JS_UNIFORM_NORMAL_SAMPLER;
                    break;
            }

            return name;
        }

        /// <summary>
        /// Returns the unit name, while GetTextureUnitIndex returns the matching digit; the two
        /// must stay paired, DiffuseTexture with 0 and NormalMap with 1.
        /// </summary>
        public static string GetTextureUnit (MeshUniforms uniform)
        {
            string name = string.Empty;

            switch (uniform)
            {
                case MeshUniforms.DiffuseTexture:
                    name = "texUnit0";
                    break;

                case MeshUniforms.NormalMap:
                    name = "texUnit1";
                    break;
            }

            return name;
        }

        public static string GetTextureUnitIndex (MeshUniforms uniform)
        {
            string index = string.Empty;

            switch (uniform)
            {
                case MeshUniforms.DiffuseTexture:
                    index = "0";
                    break;

                case MeshUniforms.NormalMap:
                    index = "1";
                    break;
            }

            return index;
        }

        /// <summary>
        /// Returns the JSONUtils field name for the same texture kind, or an empty string for any
        /// other value.
        /// </summary>
        public static string GetMeshTextureField (MeshUniforms uniform)
        {
            string field = string.Empty;

            switch (uniform)
            {
                case MeshUniforms.DiffuseTexture:
                    field = JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.DiffuseTexture);
                    break;

                case MeshUniforms.NormalMap:
                    field = JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.NormalMap);
                    break;
            }

            return field;
        }

        #endregion

        /// <summary>
        /// Derived only from Type, so two instances of the same ShaderType share a name even when
        /// their creation flags differ.
        /// </summary>
        public string Name
        {
            get
            {
                return Type.ToString();
            }
        }

        public string VertexShaderName
        {
            get
            {
                return (Name + VERTEX_SHADER_POSTFIX);
            }
        }

        public string FragmentShaderName
        {
            get
            {
                return (Name + FRAGMENT_SHADER_POSTFIX);
            }
        }

        /// <summary>
        /// Set only by the constructor; the Write helpers read these masks to choose which
        /// declarations to emit.
        /// </summary>
        public MeshAttributes UsedMeshAttributes { get; private set; }
        public MeshUniforms UsedMeshUniforms { get; private set; }
        public ShaderType Type { get; private set; }
        protected ShaderCreationFlags CreationFlags { get; private set; }

        /// <summary>
        /// A uniforms value of 0 means no texture samplers; flags default to None.
        /// </summary>
        protected ShaderBase (ShaderType type, MeshAttributes attributes, MeshUniforms uniforms, ShaderCreationFlags flags = ShaderCreationFlags.None)
        {
            Type = type;
            UsedMeshAttributes = attributes;
            UsedMeshUniforms = uniforms;
            CreationFlags = flags;
        }

        public abstract void GetVertexShader (StringBuilder stringBuilder, Indent indent);
        public abstract void GetFragmentShader (StringBuilder stringBuilder, Indent indent);

        /// <summary>
        /// GLSL ES fragment shaders have no default float precision, so callers writing a fragment
        /// stage pass useFloats as true. The trailing blank line is written even when both flags
        /// are false.
        /// </summary>
        protected void WriteMediumPrecision (StringBuilder stringBuilder, Indent indent, bool useFloats, bool useInts)
        {
            if (useFloats)
                stringBuilder.Append(indent.String).Append("precision mediump float;").Append(indent.LineDelimiter);

            if (useInts)
                stringBuilder.Append(indent.String).Append("precision mediump int;").Append(indent.LineDelimiter);

            stringBuilder.Append(indent.LineDelimiter);
        }

        /// <summary>
        /// Enum.GetValues returns members sorted by value, so declarations appear in bit order. For
        /// example, Position | Color | Normal (11) writes vertPos vec3, vertColor vec4 and
        /// vertNormal vec3. A blank line follows even when the mask is 0.
        /// </summary>
        protected void WriteUsedAttributes (StringBuilder stringBuilder, Indent indent)
        {
            foreach (MeshAttributes attribute in Enum.GetValues(typeof(MeshAttributes)))
            {
                if ((UsedMeshAttributes & attribute) != 0)
                {
                    string name = GetAttributeName(attribute);
                    string glslType = GetAttributeGLSLType(attribute);

                    stringBuilder.Append(indent.String).Append("attribute ").Append(glslType).Append(' ').Append(name).Append(';').Append(indent.LineDelimiter);
                }
            }

            stringBuilder.Append(indent.LineDelimiter);
        }

        /// <summary>
        /// Unlike the attribute helper, this one writes the trailing blank line only when at least
        /// one sampler was declared, which writeLine tracks.
        /// </summary>
        protected void WriteUsedUniforms (StringBuilder stringBuilder, Indent indent)
        {
            bool writeLine = false;

            foreach (MeshUniforms uniform in Enum.GetValues(typeof(MeshUniforms)))
            {
                if ((UsedMeshUniforms & uniform) != 0)
                {
                    string name = GetUniformName(uniform);
                    string glslType = GetUniformGLSLType(uniform);

                    stringBuilder.Append(indent.String).Append("uniform ").Append(glslType).Append(' ').Append(name).Append(';').Append(indent.LineDelimiter);

                    writeLine = true;
                }
            }

            if (writeLine)
            {
                stringBuilder.Append(indent.LineDelimiter);
            }
        }

        /// <summary>
        /// Each bool enables one declaration, and the output order is fixed whatever the arguments:
        /// model, view, projection, normal (mat3), inverse view, light, material. The light and
        /// material uniforms use the lightSource_t and material_t types, which GLSL requires to be
        /// declared earlier in the same source.
        /// </summary>
        protected void WriteGeneralUniforms (StringBuilder stringBuilder, Indent indent, bool modelMatrix, bool viewMatrix, bool projectionMatrix, bool normalMatrix, bool inverse_viewMatrix, bool lightSource, bool material)
        {
            // The scene parameters

            if (modelMatrix)
                stringBuilder.Append(indent.String).Append("uniform ").Append("mat4 ").Append(JS_UNIFORM_MODEL_MATRIX).Append(';').Append(indent.LineDelimiter);

            if (viewMatrix)
                stringBuilder.Append(indent.String).Append("uniform ").Append("mat4 ").Append(JS_UNIFORM_VIEW_MATRIX).Append(';').Append(indent.LineDelimiter);

            if (projectionMatrix)
                stringBuilder.Append(indent.String).Append("uniform ").Append("mat4 ").Append(JS_UNIFORM_PROJECTION_MATRIX).Append(';').Append(indent.LineDelimiter);

            if (normalMatrix)
                stringBuilder.Append(indent.String).Append("uniform ").Append("mat3 ").Append(JS_UNIFORM_NORMAL_MATRIX).Append(';').Append(indent.LineDelimiter);

            if (inverse_viewMatrix)
                stringBuilder.Append(indent.String).Append("uniform ").Append("mat4 ").Append(JS_UNIFORM_INVERSE_VIEW_MATRIX).Append(';').Append(indent.LineDelimiter);

            if (lightSource)
                stringBuilder.Append(indent.String).Append("uniform ").Append("lightSource_t ").Append(JS_UNIFORM_LIGHT_INSTANCE).Append(';').Append(indent.LineDelimiter);

            if (material)
                stringBuilder.Append(indent.String).Append("uniform ").Append("material_t ").Append(JS_UNIFORM_MATERIAL_INSTANCE).Append(';').Append(indent.LineDelimiter);

            stringBuilder.Append(indent.LineDelimiter);
        }
    }
}
