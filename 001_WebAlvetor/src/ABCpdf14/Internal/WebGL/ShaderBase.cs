/*
 * Shared groundwork for the WebGL shader generators. Enums describe the shader variant, vertex
 * attributes, texture uniforms and creation options, and constants hold the identifiers that the
 * GLSL text and the JavaScript side must agree on. Static lookups turn a single attribute or
 * uniform flag into its GLSL name, type, texture unit or mesh JSON field. A subclass passes its
 * type and flag sets to the constructor, and its overrides append GLSL to a StringBuilder,
 * optionally through the protected Write helpers.
 */
using System;

namespace WebAlvetor.ABCpdf14.Internal.WebGL
{
	// Any shader uses these
	internal abstract class ShaderBase
	{
		/// <summary>
		/// Name is built from the member's text via ToString, so renaming a member also changes
		/// VertexShaderName and FragmentShaderName.
		/// </summary>
		public enum ShaderType
		{
			Invalid = 0,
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
		public enum LightTypes
		{
			Directional,
			Point,
			Spot,
		}

		/// <summary>
		/// Each member is one bit, so a shader's attribute set is a combination; for example,
		/// Position | Color is 3.
		/// </summary>
		[Flags]
		public enum MeshAttributes
		{
			Position	= 1 << 0,
			Color		= 1 << 1,
			TexCoord	= 1 << 2,
			Normal		= 1 << 3,
			Tangent		= 1 << 4,
			Bitangent	= 1 << 5,
			NormalMapCoord = 1 << 6,
		}
		/// <summary>
		/// No member is zero, so a shader without textures passes (MeshUniforms)0.
		/// </summary>
		[Flags]
		public enum MeshUniforms
		{
			DiffuseTexture	= 1 << 0,
			NormalMap		= 1 << 1,
		}
		[Flags]
		public enum ShaderCreationFlags
		{
			None			= 0,
			UseNormalMaps	= 1 << 0
		}
		
		public const string VERTEX_SHADER_POSTFIX = "_VertexShader";
		public const string FRAGMENT_SHADER_POSTFIX = "_FragmentShader";
		/// <summary>
		/// These strings are the identifiers written into the GLSL text, such as vertPos and
		/// modelMatrix. The subclasses hard-code the same names, so a change here must be mirrored
		/// there.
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
		/// The light and material names below are field names inside the light and material uniform
		/// structs, which is why both specular constants share the same text.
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


		/// <summary>
		/// This matches exactly one flag. A combined value such as Position | Color, or any value
		/// outside the enum, falls through and returns an empty string.
		/// </summary>
		public static string GetAttributeName(MeshAttributes meshAttr)
		{
			var result = string.Empty;
			switch (meshAttr)
			{
				case MeshAttributes.Position:
					result = JS_ATTRIBUTE_VERTEX_POSITION;
					break;
				case MeshAttributes.Color:
					result = JS_ATTRIBUTE_VERTEX_COLOR;
					break;
				case MeshAttributes.TexCoord:
					result = JS_ATTRIBUTE_VERTEX_TEXCOORD;
					break;
				case MeshAttributes.Normal:
					result = JS_ATTRIBUTE_VERTEX_NORMAL;
					break;
				case MeshAttributes.Tangent:
					result = JS_ATTRIBUTE_VERTEX_TANGENT;
					break;
				case MeshAttributes.Bitangent:
					result = JS_ATTRIBUTE_VERTEX_BITANGENT;
					break;
				case MeshAttributes.NormalMapCoord:
					result = JS_ATTRIBUTE_VERTEX_NORMALMAPCOORD;
					break;
			}
			return result;
		}

		/// <summary>
		/// This follows the same single-flag rule. Position, normal, tangent and bitangent are
		/// three-component, color has four components, and the two coordinate sets have two.
		/// </summary>
		public static string GetAttributeGLSLType(MeshAttributes meshAttr)
		{
			var result = string.Empty;
			switch (meshAttr)
			{
				case MeshAttributes.Position:
					result = "vec3";
					break;
				case MeshAttributes.Color:
					result = "vec4";
					break;
				case MeshAttributes.TexCoord:
					result = "vec2";
					break;
				case MeshAttributes.Normal:
					result = "vec3";
					break;
				case MeshAttributes.Tangent:
					result = "vec3";
					break;
				case MeshAttributes.Bitangent:
					result = "vec3";
					break;
				case MeshAttributes.NormalMapCoord:
					result = "vec2";
					break;
			}
			return result;
		}

		/// <summary>
		/// Both texture kinds are declared as sampler2D; any other value gives an empty string.
		/// </summary>
		public static string GetUniformGLSLType(MeshUniforms meshUni)
		{
			var result = string.Empty;
			switch (meshUni)
			{
				case MeshUniforms.DiffuseTexture:
				case MeshUniforms.NormalMap:
					result = "sampler2D";
					break;
			}
			return result;
		}
		public static string GetUniformName(MeshUniforms meshUni)
		{
			var result = string.Empty;
			switch (meshUni)
			{
				case MeshUniforms.DiffuseTexture:
					result = "diffuseTexture";
					break;
				case MeshUniforms.NormalMap:
					result = "normalMap";
					break;
			}
			return result;
		}
		/// <summary>
		/// This returns JavaScript source text rather than a value: the diffuse texture goes to
		/// texture unit 0 and the normal map to unit 1.
		/// </summary>
		public static string GetTextureUnit(MeshUniforms meshUni)
		{
			var result = string.Empty;
			switch (meshUni)
			{
				case MeshUniforms.DiffuseTexture:
					result = "gl.TEXTURE0";
					break;
				case MeshUniforms.NormalMap:
					result = "gl.TEXTURE1";
					break;
			}
			return result;
		}
		/// <summary>
		/// This gives the same unit as a digit string, so it must stay in step with GetTextureUnit:
		/// 0 for the diffuse texture and 1 for the normal map.
		/// </summary>
		public static string GetTextureUnitIndex(MeshUniforms meshUni)
		{
			var result = string.Empty;
			switch (meshUni)
			{
				case MeshUniforms.DiffuseTexture:
					result = "0";
					break;
				case MeshUniforms.NormalMap:
					result = "1";
					break;
			}
			return result;
		}
		/// <summary>
		/// Maps a texture uniform, through JSONUtils, to the mesh JSON field that holds its data.
		/// </summary>
		public static string GetMeshTextureField(MeshUniforms meshUni)
		{
			var result = string.Empty;
			switch (meshUni)
			{
				case MeshUniforms.DiffuseTexture:
					result = JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.DiffuseTexture);
					break;
				case MeshUniforms.NormalMap:
					result = JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.NormalMap);
					break;
			}
			return result;
		}


		/// <summary>
		/// Stores the descriptors once; all of them are get-only, so they stay fixed for the
		/// object's lifetime.
		/// </summary>
		protected ShaderBase(ShaderType type, MeshAttributes meshAttr, MeshUniforms meshUniforms, ShaderCreationFlags createFlags = ShaderCreationFlags.None)
		{
			Type			= type;
			UsedMeshAttributes = meshAttr;
			UsedMeshUniforms = meshUniforms;
			CreationFlags	= createFlags;
		}

		public string Name => Type.ToString();
		public string VertexShaderName => Name + VERTEX_SHADER_POSTFIX;
		public string FragmentShaderName => Name + FRAGMENT_SHADER_POSTFIX;


		public MeshAttributes	UsedMeshAttributes	{ get; }
		public MeshUniforms		UsedMeshUniforms	{ get; }
		public ShaderType		Type				{ get; }
		protected ShaderCreationFlags CreationFlags { get; }


		public abstract void GetVertexShader(System.Text.StringBuilder outstr, in Indent indent);
		public abstract void GetFragmentShader(System.Text.StringBuilder outstr, in Indent indent);

		/// <summary>
		/// Emits up to two precision lines and always finishes with a blank line, even when both
		/// flags are false.
		/// </summary>
		protected void WriteMediumPrecision(System.Text.StringBuilder outstr, in Indent indent, bool forFloat, bool forInt)
		{
			if (forFloat)
				outstr.Append(indent.String).Append("precision mediump float;").Append(indent.LineDelimiter);
			if (forInt)
				outstr.Append(indent.String).Append("precision mediump int;").Append(indent.LineDelimiter);
			outstr.Append(indent.LineDelimiter);
		}

		/// <summary>
		/// Enum.GetValues returns members sorted by value, so attributes are declared in bit order.
		/// With Position | Color this writes attribute vec3 vertPos; and then attribute vec4
		/// vertColor;. A blank line follows even when no bit is set.
		/// </summary>
		protected void WriteUsedAttributes(System.Text.StringBuilder outstr, in Indent indent)
		{
			foreach (MeshAttributes attr in Enum.GetValues(typeof(MeshAttributes)))
			{
				if ((UsedMeshAttributes & attr) == 0)
					continue;

				var attrName = GetAttributeName(attr);
				var attrType = GetAttributeGLSLType(attr);
				outstr.Append(indent.String).Append("attribute ").Append(attrType).Append(' ').Append(attrName).Append(';').Append(indent.LineDelimiter);
			}
			outstr.Append(indent.LineDelimiter);
		}
		/// <summary>
		/// Unlike WriteUsedAttributes, this writes the trailing blank line only when at least one
		/// uniform was declared, so a shader with (MeshUniforms)0 adds nothing.
		/// </summary>
		protected void WriteUsedUniforms(System.Text.StringBuilder outstr, in Indent indent)
		{
			bool hasfields = false;
			foreach (MeshUniforms attr in Enum.GetValues(typeof(MeshUniforms)))
			{
				if ((UsedMeshUniforms & attr) == 0)
					continue;

				var attrName = GetUniformName(attr);
				var attrType = GetUniformGLSLType(attr);
				outstr.Append(indent.String).Append("uniform ").Append(attrType).Append(' ').Append(attrName).Append(';').Append(indent.LineDelimiter);
				hasfields = true;
			}
			if (hasfields)
				outstr.Append(indent.LineDelimiter);
		}
		/// <summary>
		/// Each flag adds one declaration in a fixed order, and a blank line always follows. The
		/// light and material lines use the struct types light_instance_t and material_instance_t,
		/// which GLSL requires to be declared earlier in the same source.
		/// </summary>
		protected void WriteGeneralUniforms(System.Text.StringBuilder outstr, in Indent indent, bool modelMat, bool viewMat, bool projMat, bool normalMat, bool invViewMat, bool light, bool material)
		{
			if (modelMat)
				outstr.Append(indent.String).Append("uniform mat4 modelMatrix;").Append(indent.LineDelimiter);
			if (viewMat)
				outstr.Append(indent.String).Append("uniform mat4 viewMatrix;").Append(indent.LineDelimiter);
			if (projMat)
				outstr.Append(indent.String).Append("uniform mat4 projectionMatrix;").Append(indent.LineDelimiter);
			if (normalMat)
				outstr.Append(indent.String).Append("uniform mat3 normalMatrix;").Append(indent.LineDelimiter);
			if (invViewMat)
				outstr.Append(indent.String).Append("uniform mat4 inverseViewMatrix;").Append(indent.LineDelimiter);
			if (light)
				outstr.Append(indent.String).Append("uniform light_instance_t light;").Append(indent.LineDelimiter);
			if (material)
				outstr.Append(indent.String).Append("uniform material_instance_t material;").Append(indent.LineDelimiter);
			outstr.Append(indent.LineDelimiter);
		}
	}
}
