/*
 * Creates and caches shader objects by ShaderType and turns their GLSL sources into output for a
 * web page. GetCreateShaderForType appends shaders to a private list and returns their position,
 * which later calls to GetShader use as a handle. The shaders can be written inline as a pair of
 * script elements each through WriteEmbeddedShaders. They can also be written as a JSON
 * "shaderMap" object, saved to a separate JavaScript file that a single script element loads,
 * through WriteExternalShaders. AddAllShaderHelperFunctions appends shared GLSL helper functions,
 * such as clamping and shadow-map sampling, to a caller's buffer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using WebAlvetor.ABCpdf14.Internal;
using static WebAlvetor.ABCpdf14.Internal.WebGL.ShaderBase;
using static WebAlvetor.ABCpdf14.Internal.WebGL.TriangleSetShader_Color;
using static WebAlvetor.ABCpdf14.Internal.WebGL.TriangleSetShader_Color_Light;
using static WebAlvetor.ABCpdf14.Internal.WebGL.TriangleSetShader_Texture;
using static WebAlvetor.ABCpdf14.Internal.WebGL.TriangleSetShader_Texture_Light;

namespace WebAlvetor.ABCpdf14.Internal.WebGL {
	internal sealed class WebGLShaderManager {
		#region Internal Functions

		public WebGLShaderManager( ) {
			shaders = new List<ShaderBase>( );
		}

		/// <summary>
		/// When a shader of this type is already in the list, its index is returned and flags are
		/// ignored. Flags therefore only take effect the first time a type is requested, and a
		/// later call with different flags gets the earlier shader back unchanged.
		/// </summary>
		public int GetCreateShaderForType( ShaderType type, ShaderCreationFlags flags = ShaderCreationFlags.None ) {
			int shaderIdx = getIndexForType( type );
			if ( shaderIdx != -1 ) {
				return shaderIdx;
			}

			ShaderBase shader = null;
			switch ( type ) {
				case ShaderType.Pointset_Test:
					shader = new PointsetShader_Test( flags );
					break;

				case ShaderType.Pointset_Color:
					shader = new PointsetShader_Color( flags );
					break;

				case ShaderType.Lineset_Test:
					shader = new LinesetShader_Test( flags );
					break;

				case ShaderType.Lineset_Color:
					shader = new LinesetShader_Color( flags );
					break;

				case ShaderType.TriangleSet_Test:
					shader = new TriangleSetShader_Test( flags );
					break;

				case ShaderType.TriangleSet_Color:
					shader = new TriangleSetShader_Color( flags );
					break;

				case ShaderType.TriangleSet_Texture:
					shader = new TriangleSetShader_Texture( flags );
					break;

				case ShaderType.TriangleSet_Color_Light:
					shader = new TriangleSetShader_Color_Light( flags );
					break;

				case ShaderType.TriangleSet_Texture_Light:
					shader = new TriangleSetShader_Texture_Light( flags );
					break;

				default:
					// An unlisted type throws before anything is added, so this method never
					// appends a null entry.
					throw new GraphicsException( MsgStrings.GetString( MsgStrings.BAD_SHADER_TYPE ) );
			}
			// The index is the count taken before the add, so it equals the new shader's list
			// position; because entries are only appended, indices handed out earlier stay valid.
			shaderIdx = shaders.Count;
			shaders.Add( shader );
			return shaderIdx;
		}

		/// <summary>
		/// For each shader, in creation order, emits a vertex script element and then a fragment
		/// script element.
		/// </summary>
		public void WriteEmbeddedShaders( XmlWriter writer ) {
			foreach ( var shader in shaders ) {
				//	Vertex Shader
				writeVertexShaderManaged( writer, shader );

				//	Fragment Shader
				writeFragmentShaderManaged( writer, shader );
			}
		}

		/// <summary>
		/// Builds a JSON object whose "shaderMap" member maps each shader's Name to its
		/// vertexSource and fragmentSource strings. The shader code is appended directly between
		/// the quotes, laid out with newIndent, while globalIndent lays out the surrounding JSON.
		/// </summary>
		public void GetShadersAsJSON( StringBuilder outstr ) {
			Indent globalIndent = new Indent( "    ", 4 );
			Indent newIndent = new Indent( "        ", 4 );
			outstr.Append( globalIndent.LineDelimiter ).Append( globalIndent.OpenBlock( 1, '{' ) ).Append( globalIndent.String ).Append( "\"shaderMap\": {" ).Append( globalIndent.LineDelimiter ).Append( globalIndent.OpenBlock( 1, '{' ) );
			for ( int i = 0; i < shaders.Count; i++ ) {
				ShaderBase shader = shaders[ i ];
				outstr.Append( globalIndent.String ).Append( '\"' ).Append( shader.Name ).Append( "\": {" ).Append( globalIndent.LineDelimiter ).Append( globalIndent.OpenBlock( 1, '{' ) );
				//Vertex Shader
				outstr.Append( globalIndent.String ).Append( "\"vertexSource\": \"" );
				shader.GetVertexShader( outstr, newIndent );
				outstr.Append( "\"," ).Append( globalIndent.LineDelimiter );
				//Fragment Shader
				outstr.Append( globalIndent.String ).Append( "\"fragmentSource\": \"" );
				shader.GetFragmentShader( outstr, newIndent );
				outstr.Append( '"' ).Append( globalIndent.LineDelimiter );
				// Every entry but the last is followed by a comma, so the entries form a valid
				// JSON member list.
				if ( i < shaders.Count - 1 ) {
					outstr.Append( globalIndent.CloseBlock( 0, '}' ) ).Append( ',' ).Append( globalIndent.LineDelimiter );
				} else {
					outstr.Append( globalIndent.CloseBlock( 1, '}' ) );
				}
			}
			outstr.Append( globalIndent.CloseBlock( 1, '}' ) ).Append( globalIndent.CloseBlock( 1, '}' ) );
		}

		/// <summary>
		/// Writes the JSON from GetShadersAsJSON to "shaderMap_&lt;shadersID&gt;.js" in
		/// assetFolder, as an assignment to a variable named shadersVariableID. It then emits a
		/// script element that loads the file from assetFolderRelative. Calling again with the same
		/// shadersID overwrites the earlier file.
		/// </summary>
		public void WriteExternalShaders( XmlWriter writer, string shadersID, string shadersVariableID, string assetFolder, string assetFolderRelative ) {
			StringBuilder shaderBlock = new StringBuilder( );

			GetShadersAsJSON( shaderBlock );


			string shaderFile = "shaderMap_" + shadersID + ".js";

			using ( var js = new StreamWriter( System.IO.Path.Combine( assetFolder, shaderFile ) ) ) {
				string functionBundle = "var " + shadersVariableID + " = " + shaderBlock.ToString( ) + ";";

				js.Write( functionBundle );
				js.Close( );
			}

			string relativePath = System.IO.Path.Combine( assetFolderRelative, shaderFile );
			writer.WriteStartElement( "script" );
			writer.WriteAttributeString( "type", "text/javascript" );
			writer.WriteAttributeString( "src", relativePath );
			writer.WriteFullEndElement( );
		}

		/// <summary>
		/// Appends the helpers in a fixed order: saturate, PCFShadowMap, StandardShadowMap, then
		/// the attribute and uniform block; only the saturate variant depends on embedded.
		/// </summary>
		public void AddAllShaderHelperFunctions( StringBuilder outstr, in Indent indent, bool embedded  ) {
			addSaturateFunctionToFragmentShader( outstr, in indent, embedded );
			addPCFShadowMapFragmentFunction( outstr, in indent );
			addStandardShadowMapFragmentFunction( outstr, in indent );
			addAttributeAndUniformFunction( outstr, in indent );
		}

		/// <summary>
		/// Valid indices are those returned by GetCreateShaderForType; anything outside 0..Count-1
		/// throws rather than returning null.
		/// </summary>
		public ShaderBase GetShader( int shaderIdx ) {
			if ( shaderIdx < 0 || shaderIdx >= shaders.Count ) {
				throw new GraphicsException( MsgStrings.GetString( MsgStrings.BAD_SHADER_INDEX ) );
			}
			return shaders[ shaderIdx ];
		}
		#endregion

		#region Internal Properties

		#endregion

		#region Private Functions

		/// <summary>
		/// embedded selects the variant written for inline script elements; otherwise the variant
		/// for the external JavaScript output is used.
		/// </summary>
		void addSaturateFunctionToFragmentShader( StringBuilder sb, in Indent indent, bool embedded ) {
			if ( embedded ) {
				addSaturateFunctionToFragmentShaderManaged( sb, in indent );
			} else {
				addSaturateFunctionToFragmentShaderJS( sb, in indent );
			}
		}

		void addSaturateFunctionToFragmentShaderManaged( StringBuilder sb, in Indent indent ) {
			sb.Append( indent.String ).Append( "float saturate( float val ) {" ).Append( indent.OpenBlock( 1, '{' ) );
			sb.Append( indent.String ).Append( "" );
			sb.Append( indent.String ).Append( "" );
			sb.Append( indent.More( 1 ) ).Append( "" );
			sb.Append( indent.Less( 1, false ) ).Append( "" );
			sb.Append( indent.More( 1 ) ).Append( "" );
			sb.Append( indent.Less( 1, true ) );
			sb.Append( indent.String ).Append( "" );
			// Clamps to [0,1]: 1.3 gives 1.0, -0.2 gives 0.0, and 0.4 stays 0.4.
			sb.Append( indent.String ).Append( "return min( max( val, 0.0 ), 1.0 );" );
			sb.Append( indent.CloseBlock( 2, '}' ) );
		}
		
		void addSaturateFunctionToFragmentShaderJS( StringBuilder sb, in Indent indent ) {
			sb.Append( indent.String ).Append( "float saturate( float val ) {" ).Append( indent.OpenBlock( 1, '{' ) );
			sb.Append( indent.String ).Append( "" );
			sb.Append( indent.More( 1 ) ).Append( "" );
			sb.Append( indent.Less( 1, true ) );
			sb.Append( indent.String ).Append( "" );
			sb.Append( indent.String ).Append( "" );
			sb.Append( indent.String ).Append( "" );
			sb.Append( indent.String ).Append( "" );
			sb.Append( indent.More( 1 ) ).Append( "" );
			sb.Append( indent.Less( 1, false ) ).Append( "" );
			sb.Append( indent.More( 1 ) ).Append( "" );
			sb.Append( indent.Less( 1, true ) );
			sb.Append( indent.String ).Append( "" );
			sb.Append( indent.CloseBlock( 2, '}' ) );
		}

		void addStandardShadowMapFragmentFunction( StringBuilder sb, in Indent indent ) {
			sb.Append( indent.String ).Append( "float StandardShadowMap( vec3 clipSpace, vec2 CameraClipPlanes, sampler2D shadowSampler ) {" ).Append( indent.OpenBlock( 1, '{' ) );

			sb.Append( indent.String ).Append( "" );
			sb.Append( indent.String ).Append( "" );
			sb.Append( indent.String ).Append( "" ).Append( indent.CreateSimpleBlock( "", 1, '{', '}' ) );

			sb.Append( indent.String ).Append( "" );
			sb.Append( indent.String ).Append( "" );
			sb.Append( indent.String ).Append( "" );
			sb.Append( indent.String ).Append( "" );

			sb.Append( indent.String ).Append( "" ).Append( indent.OpenBlock( 1, '{' ) );
			sb.Append( indent.String ).Append( "" );
			sb.Append( indent.String ).Append( "sum += (depthVal>shadowVal) ? 1.0 : 0.0;" );
			sb.Append( indent.String ).Append( "" );
			sb.Append( indent.CloseBlock( 1, '}' ) );

			// The result is a single comparison: 1.0 when the fragment's depth is greater than the
			// stored shadow value, otherwise 0.0.
			sb.Append( indent.String ).Append( "return (depthVal>shadowVal) ? 1.0 : 0.0;" );

			sb.Append( indent.CloseBlock( 2, '}' ) );
		}

		/// <summary>
		/// Generates a percentage-closer filter. It samples the shadow texture on a square grid
		/// around the fragment and counts the samples whose stored depth is less than the
		/// fragment's depth. It returns that count as a fraction, so shadow edges get values
		/// between 0.0 and 1.0 instead of a hard 0 or 1.
		/// </summary>
		void addPCFShadowMapFragmentFunction( StringBuilder sb, in Indent indent ) {
			sb.Append( indent.String ).Append( "float PCFShadowMap( vec3 clipSpace, vec2 CameraClipPlanes, sampler2D shadowSampler ) {" ).Append( indent.OpenBlock( 1, '{' ) );

			// Maps clipSpace.z linearly between the two clip planes: with CameraClipPlanes (1, 11)
			// and z = 6, depthVal = (6-1)/(11-1) = 0.5.
			sb.Append( indent.String ).Append( "float depthVal = (clipSpace.z-CameraClipPlanes.x)/(CameraClipPlanes.y-CameraClipPlanes.x);" );
			sb.Append( indent.String ).Append( "vec2 offsetStep = vec2(1.0, 1.0)/" +
				TriangleSetShader_Texture_Light_PCF_Shadows.PCF_DIM + ".0;" );

			sb.Append( indent.String ).Append( "float sum = 0.0;" );
			// The constants are baked into the GLSL as float literals. With PCF_HALF_FLOOR = 1
			// this emits "f=-1.0; f<2.0", so f takes -1, 0 and 1; the nested g loop does the same,
			// giving 3 x 3 = 9 samples.
			sb.Append( indent.String ).Append( "for ( float f=" +
				-TriangleSetShader_Texture_Light_PCF_Shadows.PCF_HALF_FLOOR +
				".0; f<" +
				(TriangleSetShader_Texture_Light_PCF_Shadows.PCF_HALF_FLOOR + 1) +
				".0; f+=1.0 ) {" );
			sb.Append( indent.String ).Append( "for ( float g=" +
				-TriangleSetShader_Texture_Light_PCF_Shadows.PCF_HALF_FLOOR +
				".0; g<" +
				(TriangleSetShader_Texture_Light_PCF_Shadows.PCF_HALF_FLOOR + 1) +
				".0; g+=1.0 ) {" ).Append( indent.OpenBlock( 1, '{' ) );
			// clipSpace.xy*0.5+0.5 maps the -1..1 clip range to 0..1 texture coordinates, so x =
			// -1 becomes 0.0 and x = 0 becomes 0.5. Each (f,g) step then shifts the lookup by
			// 1/PCF_DIM.
			sb.Append( indent.String ).Append( "vec4 shadowCol = texture2D( shadowSampler, clipSpace.xy*0.5 + 0.5 + vec2(f,g)*offsetStep );" );
			// Recombines a depth spread over the four color channels by weighting them with 1,
			// 1/255, 1/255² and 1/255³.
			sb.Append( indent.String ).Append( "float shadowVal = dot( shadowCol, vec4(1.0,1.0/255.0,1.0/65025.0, 1.0/16581375.0) );" );
			sb.Append( indent.String ).Append( "sum += (depthVal>shadowVal) ? 1.0 : 0.0;" );
			sb.Append( indent.String ).Append( "" );
			sb.Append( indent.CloseBlock( 2, '}' ) );

			// C# multiplication binds before string concatenation, so this emits the square of
			// PCF_DIM, for example "return sum/9.0;" when PCF_DIM is 3. The result is a true
			// average only when PCF_DIM equals the per-axis sample count, 2*PCF_HALF_FLOOR+1.
			sb.Append( indent.String ).Append( "return sum/" +
				TriangleSetShader_Texture_Light_PCF_Shadows.PCF_DIM*TriangleSetShader_Texture_Light_PCF_Shadows.PCF_DIM + ".0;" );

			sb.Append( indent.CloseBlock( 2, '}' ) );
		}

		/// <summary>
		/// Emits one generated entry for each MeshAttributes value and each MeshUniforms value.
		/// Each entry uses the name from GetAttributeName or GetUniformName and the text from
		/// EnumAnalyzer.WriteTypeAndValueString.
		/// </summary>
		void addAttributeAndUniformFunction( StringBuilder sb, in Indent indent ) {
			sb.Append( indent.String ).Append( "" ).Append( indent.OpenBlock( 1, '{' ) );
			sb.Append( indent.String ).Append( "" ).Append( indent.OpenBlock( 1, '{' ) );
			sb.Append( indent.String ).Append( "" );
			sb.Append( indent.String ).Append( "" );
			sb.Append( indent.String ).Append( "" );
			sb.Append( indent.String ).Append( "" );
			sb.Append( indent.String ).Append( "" );
			sb.Append( indent.String ).Append( "" );

			// Enum.GetValues covers every member, so a member added to MeshAttributes or
			// MeshUniforms gets its entry here with no change to this method.
			foreach ( MeshAttributes attribute in Enum.GetValues( typeof( MeshAttributes ) ) ) {
				string attributeName = GetAttributeName( attribute );
				sb.Append( indent.String ).Append( "" ).Append( EnumAnalyzer<MeshAttributes>.WriteTypeAndValueString( attribute ) ).Append( "" ).Append( indent.OpenBlock( 1, '{' ) );
				sb.Append( indent.String ).Append( "" ).Append( attributeName ).Append( "" ).Append( attributeName ).Append( "" );
				sb.Append( indent.String ).Append( "" ).Append( attributeName ).Append( "" );
				sb.Append( indent.CloseBlock( 2, '}' ) );
			}

			foreach ( MeshUniforms uniform in Enum.GetValues( typeof( MeshUniforms ) ) ) {
				string uniformName = GetUniformName( uniform );
				sb.Append( indent.String ).Append( "" ).Append( EnumAnalyzer<MeshUniforms>.WriteTypeAndValueString( uniform ) ).Append( "" ).Append( indent.OpenBlock( 1, '{' ) );
				sb.Append( indent.String ).Append( "" ).Append( uniformName ).Append( "" ).Append( uniformName ).Append( "" );
				sb.Append( indent.CloseBlock( 2, '}' ) );
			}

			sb.Append( indent.String ).Append( "" );
			sb.Append( indent.String ).Append( "" );
			sb.Append( indent.String ).Append( "" );
			sb.Append( indent.String ).Append( "" );
			sb.Append( indent.String ).Append( "" );
			sb.Append( indent.String ).Append( "" ).Append( '.' ).Append( "" );
			sb.Append( indent.String ).Append( "" ).Append( '.' ).Append( "" );
			sb.Append( indent.String ).Append( "" ).Append( '.' ).Append( "" );
			sb.Append( indent.String ).Append( "" ).Append( '.' ).Append( "" );
			sb.Append( indent.String ).Append( "" ).Append( '.' ).Append( "" );
			sb.Append( indent.String ).Append( "" ).Append( '.' ).Append( "" );
			sb.Append( indent.String ).Append( "" ).Append( '.' ).Append( "" );
			sb.Append( indent.String ).Append( "" ).Append( '.' ).Append( "" );
			sb.Append( indent.String ).Append( "" ).Append( '.' ).Append( "" );
			sb.Append( indent.CloseBlock( 1, '}' ) );

			sb.Append( indent.String ).Append( "" );

			sb.Append( indent.CloseBlock( 2, '}' ) );
		}

		/// <summary>
		/// Linear search that returns the index of the first shader whose Type matches, or -1 when
		/// none does.
		/// </summary>
		int getIndexForType( ShaderType type ) {
			for ( int i = 0; i < shaders.Count; i++ ) {
				if ( shaders[ i ].Type == type ) {
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Wraps the vertex source in a script element whose id is the shader's VertexShaderName.
		/// WriteRaw inserts the text without XML escaping, so the GLSL appears in the page exactly
		/// as generated.
		/// </summary>
		void writeVertexShaderManaged( XmlWriter writer, ShaderBase shader ) {
			//	Vertex Shader
			writer.WriteStartElement( "script" );
			writer.WriteAttributeString( "id", shader.VertexShaderName );
			writer.WriteAttributeString( "type", "x-shader/x-vertex" );
			StringBuilder vShader = new StringBuilder( );
			// The leading newline puts the shader source on its own line after the opening tag.
			vShader.Append( '\n' );
			Indent vertIndent = new Indent( "            ", 4 );
			vertIndent.More( 2 );
			shader.GetVertexShader( vShader, vertIndent );
			writer.WriteRaw( vShader.ToString( ) );
			writer.WriteFullEndElement( );
		}

		void writeFragmentShaderManaged( XmlWriter writer, ShaderBase shader ) {
			//	Fragment Shader
			writer.WriteStartElement( "script" );
			writer.WriteAttributeString( "id", shader.FragmentShaderName );
			writer.WriteAttributeString( "type", "x-shader/x-fragment" );
			StringBuilder fShader = new StringBuilder( );
			fShader.Append( '\n' );
			Indent fragIndent = new Indent( "            ", 4 );
			fragIndent.More( 2 );
			shader.GetFragmentShader( fShader, fragIndent );
			writer.WriteRaw( fShader.ToString( ) );
			writer.WriteFullEndElement( );
		}
		#endregion

		#region Private Properties

		#endregion

		/// <summary>
		/// Shaders in creation order; a shader's position here is the index that
		/// GetCreateShaderForType handed out for it.
		/// </summary>
		private List<ShaderBase> shaders;
	}

}
