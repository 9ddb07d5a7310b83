/*
 * Generates the main WebGL script of an exported page and writes it to an XmlWriter, right after
 * the shader sources. WriteAllContents checks the Settings first and has the WebGLShaderManager
 * write the shaders. It then calls a fixed sequence of private Write methods, each appending one
 * or more script functions or objects to a single StringBuilder. The finished text goes out raw
 * inside one element. Every Write method shares the _indent field, so each keeps its block and
 * indent calls paired and leaves indentation where the next method expects it. Settings flags
 * choose between embedded and referenced geometry, shaders and textures, and between image-based
 * and data-based texture loading.
 */
using System;
using System.Text;
using System.Xml;

namespace WebAlvetor.ABCpdf14.Internal.WebGL
{
	/// <summary>
	/// Build one instance with the output writer, the shader manager and the settings, then call
	/// WriteAllContents. Apart from the indentation held in _indent, the instance keeps no state
	/// between the private Write methods; each appends straight to the StringBuilder it is handed.
	/// </summary>
	internal sealed class WebGLMainScript
	{
		#region Object Model

		/// <summary>
		/// Receives both the shader elements and the script element, in that order. The class
		/// writes to it but never opens, flushes or closes it; the caller owns it.
		/// </summary>
		private XmlWriter _writer;
		/// <summary>
		/// Writes the shader sources and also appends the shader helper functions into the middle
		/// of the script. That is why it is needed both before and during the StringBuilder phase.
		/// </summary>
		private WebGLShaderManager _shaderManager;
		/// <summary>
		/// Indentation state shared by every Write method. It starts at Indent.Default and is
		/// raised in WriteAllContents before any script text is appended. Nothing in this class
		/// resets it, so each method depends on the methods before it having closed every block and
		/// undone every More they issued. An unbalanced call would shift the indentation of
		/// everything written after it.
		/// </summary>
		private Indent _indent;
		/// <summary>
		/// A private copy of the caller's Settings. Settings is a struct, so storing it here copies
		/// every field. Changes the caller makes after construction are not seen by this instance.
		/// </summary>
		private Settings _settings;

		//--------------------------------------------------------------------
		public WebGLMainScript( XmlWriter writer, WebGLShaderManager shaderMan, in Settings settings )
		{
			_writer = writer;
			_shaderManager = shaderMan;
			// The in parameter avoids a copy at the call. The assignment to the field still copies
			// the whole struct.
			_settings = settings;
			// Every instance starts from the same default indentation. The extra levels added
			// later in WriteAllContents are relative to this.
			_indent = Indent.Default;
		}

		//--------------------------------------------------------------------
		public bool WriteAllContents()
		{
			// Fails fast: when Verify rejects the settings, the method returns false before the
			// shaders or the script are written, so the writer receives nothing. The caller must
			// check the result, because no exception signals the rejection.
			if ( !_settings.Verify() )
				return false;

			// With embedded shaders the sources go inline. Otherwise the manager is given the id,
			// the variable name and both asset folder forms so it can emit a reference instead.
			// The same EmbeddedShaders flag is passed again later to AddAllShaderHelperFunctions,
			// so the helpers match the chosen form.
			if ( _settings.EmbeddedShaders )
				_shaderManager.WriteEmbeddedShaders( _writer );
			else
				_shaderManager.WriteExternalShaders(
					_writer,
					_settings.ShadersID,
					_settings.ShadersVariable,
					_settings.AssetFolder,
					_settings.AssetFolderRelative );

			// The whole script is assembled in memory and written in one call at the end. If a
			// Write method throws partway through, the shaders are already on the writer but no
			// script element is started.
			StringBuilder sb = new StringBuilder();
			// Called for its effect on _indent; the return value is dropped. Everything appended
			// afterwards is indented two levels deeper than Indent.Default.
			_indent.More( 2 );
			//Start main script block:
			sb.Append( '\n' );

			//Write constants and enum maps
			WriteConstantsAndEnumMaps( sb );
			// The utility functions and setup come before the shader helpers, so the emitted text
			// keeps a fixed order. Moving a call changes where its functions appear in the page.
			WriteUtilityFunctions( sb );
			WriteSetupFunction( sb );

			//Now write all helper functions
			_shaderManager.AddAllShaderHelperFunctions( sb, _indent, _settings.EmbeddedShaders );

			// Emits one of two sets of texture functions, chosen by TexturesAsHiddenImages. The
			// same flag changes the texture lines in WriteObjectStructures and an extra line in
			// WriteLoadGeometryFunction. Together these keep the emitted calls consistent with the
			// functions that were actually emitted.
			WriteTextureFunctions( sb );
			WriteGeometryHelperFunction( sb );
			WriteGeometryPreparationFunction( sb );

			//Write object structures
			WriteObjectStructures( sb );
			// Object support, geometry loading, scene, view and the render and draw helpers follow
			// the PathObject definition. Each writes its own top-level block and leaves _indent at
			// the level it found.
			WriteObjectSupportFunction( sb );
			WriteLoadGeometryFunction( sb );
			WriteSceneFunction( sb );
			WriteViewFunction( sb );
			WriteRenderHelperFunction( sb );
			WriteDrawHelperFunction( sb );
			WriteDrawStateFunction( sb );

			//Write the main functions
			WriteShaderSupportFunctions( sb );
			WriteRenderStateFunction( sb );
			// Animate is written just before the main drawing function, which comes last in the
			// script text.
			WriteAnimateFunction( sb );

			//Last but not least the draw function at the end
			WriteDrawFunction( sb );

			//Write the script to the stream
			_writer.WriteStartElement( StringTable.Get( 1512790636 ) );
			// The element name, attribute name and attribute value all come from StringTable, so
			// these three calls decide how the page labels the script block.
			_writer.WriteAttributeString( StringTable.Get( 1513038877 ), StringTable.Get( 1512790649 ) );
			// WriteRaw inserts the text without XML escaping. Characters such as < or & in the
			// generated script reach the output unchanged.
			_writer.WriteRaw( sb.ToString() );
			// WriteFullEndElement always writes a separate end tag, even for an empty body, rather
			// than a self-closing element.
			_writer.WriteFullEndElement();

			// True only after the shaders and the script element have both been written.
			return true;
		}

		/// <summary>
		/// Writes the main drawing function, whose name comes from Settings.MainFunctionName. It is
		/// the last function in the script.
		/// </summary>
		private void WriteDrawFunction( StringBuilder sb )
		{
			// The name is spliced in verbatim between "function " and "()". Verify only ensures it
			// is not null or empty, so it must already be a valid script identifier.
			sb.Append( _indent.String ).Append( "function " ).Append( _settings.MainFunctionName ).Append( "()" ).Append( _indent.OpenBlock( 1 ) );
			sb.Append( _indent.String ).Append( StringTable.Get( 1512644052 ) );
			sb.Append( _indent.String ).Append( StringTable.Get( 1512644028 ) );
			sb.Append( _indent.String ).Append( StringTable.Get( 1512643968 ) );
			sb.Append( _indent.String ).Append( StringTable.Get( 1512643989 ) );
			sb.Append( _indent.String ).Append( StringTable.Get( 1512643961 ) );
			sb.Append( _indent.String ).Append( StringTable.Get( 1512643931 ) );
			// Closes with CloseBlock(1), while most other top-level functions here close with
			// CloseBlock(2). It is the last thing appended before the script is written out.
			sb.Append( _indent.CloseBlock( 1 ) );
		}

		/// <summary>
		/// Writes ten fixed lines and a blank line, then one lookup map for each of four enums:
		/// mesh attributes, mesh uniforms, normal attributes and light types.
		/// </summary>
		private void WriteConstantsAndEnumMaps( StringBuilder sb )
		{
			// Each fixed line is prefixed with the current indent string; the strings themselves
			// carry no leading indentation.
			sb.Append( _indent.String ).Append( StringTable.Get( 1512643874 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512643901 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512643840 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512643861 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512641274 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512641231 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512641235 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512641214 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512641178 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512641135 ) ).Append( '\n' );
			//Now write the maps
			EnumAnalyzer<ShaderBase.MeshAttributes>.WriteAsJavascipt( sb, _indent );
			// The maps come from EnumAnalyzer, the same class that other methods use through
			// WriteTypeAndValueString to splice single enum values into the script. Adding an enum
			// member changes both places with no edit here.
			EnumAnalyzer<ShaderBase.MeshUniforms>.WriteAsJavascipt( sb, _indent );
			EnumAnalyzer<GeometryBase.NormalAttributes>.WriteAsJavascipt( sb, _indent );
			EnumAnalyzer<ShaderBase.LightTypes>.WriteAsJavascipt( sb, _indent );
		}

		/// <summary>
		/// Writes one utility function that nests several levels of blocks and uses inline
		/// More/Less pairs for continuation lines.
		/// </summary>
		private void WriteUtilityFunctions( StringBuilder sb )
		{
			// Four OpenBlock calls in this chain are matched by the four CloseBlock calls at its
			// end, three with 1 and the last with 2. Each More(1) is undone by a Less(1, …) on the
			// same line. Changing one side without the other misindents everything after this
			// function.
			sb.Append( _indent.String ).Append( StringTable.Get( 1512641136 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512641107 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512641035 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512641525 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512641421 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512641383 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512641323 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512641291 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512640765 ) ).Append( _indent.More( 1 ) ).Append( StringTable.Get( 1512640724 ) ).Append( _indent.Less( 1, false ) )
			.Append( StringTable.Get( 1512640665 ) ).Append( _indent.More( 1 ) ).Append( StringTable.Get( 1512640628 ) ).Append( _indent.Less( 1, false ) )
			.Append( StringTable.Get( 1512640548 ) ).Append( _indent.More( 1 ) ).Append( StringTable.Get( 1512640531 ) ).Append( _indent.Less( 1, false ) )
			.Append( StringTable.Get( 1512622314 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512640971 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512640959 ) ).Append( _indent.More( 1 ) ).Append( StringTable.Get( 1512640920 ) ).Append( _indent.Less( 1, true ) )
			.Append( _indent.CloseBlock( 1 ) )
			.Append( _indent.CloseBlock( 1 ) )
			.Append( _indent.CloseBlock( 1 ) )
			.Append( _indent.CloseBlock( 2 ) );
		}

		/// <summary>
		/// Writes the setup function. It reads the canvas named in the settings and emits its
		/// context, helper and render-state lines, including the depth-test choice, as several
		/// blocks in sequence.
		/// </summary>
		private void WriteSetupFunction( StringBuilder sb )
		{
			//Setup function header
			sb.Append( _indent.String ).Append( "function setup()" ).Append( _indent.OpenBlock( 1 ) );
			//get the canvas
			sb.Append( _indent.String ).Append( "var canvas = document.getElementById('" ).Append( _settings.CanvasName ).Append( "');" ).Append( _indent.String ).Append( "canvas.width = canvas.clientWidth;" );
			// CreateSimpleBlock wraps one StringTable line in a block in a single call. The two
			// uses follow the same shape with different conditions and bodies.
			sb.Append( _indent.String ).Append( StringTable.Get( 1512640794 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512642241 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512642187 ) ).Append( _indent.CreateSimpleBlock( StringTable.Get( 1512642182 ), 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512642116 ) ).Append( _indent.CreateSimpleBlock( StringTable.Get( 1512642132 ), 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512642557 ) ).Append( _indent.More( 1 ) ).Append( StringTable.Get( 1512642509 ) ).Append( _indent.Less( 1, true ) )
			.Append( _indent.CloseBlock( 2 ) );
			// Each of the statements on this and the next lines opens a block, writes two body
			// lines and closes with CloseBlock(2). That keeps _indent at the setup function's body
			// level between them.
			sb.Append( _indent.String ).Append( StringTable.Get( 1512642527 ) ).Append( _indent.OpenBlock( 1 ) ).Append( _indent.String ).Append( StringTable.Get( 1512642476 ) ).Append( _indent.String ).Append( StringTable.Get( 1512642457 ) ).Append( _indent.CloseBlock( 2 ) );
			// EnableDepthTest is written as the literal true or false inside a More/Less
			// continuation. The same flag also decides whether an extra string is spliced into the
			// render-state function.
			sb.Append( _indent.String ).Append( StringTable.Get( 1512642408 ) ).Append( _indent.More( 1 ) ).Append( _settings.EnableDepthTest ? "true" : "false" ).Append( StringTable.Get( 1512627181 ) ).Append( _indent.Less( 1, true ) ).Append( _indent.String ).Append( StringTable.Get( 1512642305 ) );
			sb.Append( _indent.String ).Append( StringTable.Get( 1512641760 ) ).Append( _indent.OpenBlock( 1 ) ).Append( _indent.String ).Append( StringTable.Get( 1512641753 ) ).Append( _indent.String ).Append( StringTable.Get( 1512641701 ) ).Append( _indent.CloseBlock( 2 ) );
			sb.Append( _indent.String ).Append( StringTable.Get( 1512641624 ) ).Append( _indent.OpenBlock( 1 ) ).Append( _indent.String ).Append( StringTable.Get( 1512641586 ) ).Append( _indent.String ).Append( StringTable.Get( 1512641554 ) ).Append( _indent.CloseBlock( 2 ) );
			// A single line after the grouped blocks, just before the setup function itself is
			// closed.
			sb.Append( _indent.String ).Append( StringTable.Get( 1512642047 ) );
			//Finally, close off the setup function
			sb.Append( _indent.CloseBlock( 2 ) );
		}

		/// <summary>
		/// Image-based diffuse loader, written only when TexturesAsHiddenImages is set. It takes
		/// its texture unit from ShaderBase for the DiffuseTexture uniform.
		/// </summary>
		private void WriteDiffuseImageLoader( StringBuilder sb )
		{
			// The header and most body lines are shared with WriteNormalMapImageLoader. The two
			// differ only in the header, the texture unit and two lines in the middle.
			sb.Append( _indent.String ).Append( StringTable.Get( 1512641901 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512641873 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512641806 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512639223 ) ).Append( ShaderBase.GetTextureUnit( ShaderBase.MeshUniforms.DiffuseTexture ) ).Append( StringTable.Get( 1512639186 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512639144 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512639130 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512639055 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512638997 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512639395 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512639353 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512639274 ) )
			.Append( _indent.CloseBlock( 2 ) );
		}

		/// <summary>
		/// Image-based normal-map loader. It mirrors the diffuse loader but uses the NormalMap
		/// texture unit and its own two middle lines.
		/// </summary>
		private void WriteNormalMapImageLoader( StringBuilder sb )
		{
			sb.Append( _indent.String ).Append( StringTable.Get( 1512639292 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512641873 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512641806 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512639223 ) ).Append( ShaderBase.GetTextureUnit( ShaderBase.MeshUniforms.NormalMap ) ).Append( StringTable.Get( 1512639186 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512639144 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512639130 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512639055 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512638694 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512638653 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512639353 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512639274 ) )
			.Append( _indent.CloseBlock( 2 ) );
		}

		/// <summary>
		/// Data-mode support function. It is written only when TexturesAsHiddenImages is false,
		/// ahead of the loaders that follow it in WriteTextureFunctions.
		/// </summary>
		private void WriteTextureSupportFunction( StringBuilder sb )
		{
			sb.Append( _indent.String ).Append( StringTable.Get( 1512638536 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512638508 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512638482 ) ).Append( _indent.More( 1 ) ).Append( StringTable.Get( 1512638937 ) ).Append( _indent.Less( 1, true ) )
			.Append( _indent.CloseBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512627514 ) )
			.Append( _indent.CloseBlock( 2 ) );
		}

		/// <summary>
		/// Data-mode diffuse texture loader. It splices in the DiffuseTexture unit and the JSON
		/// field name for the diffuse texture, so the script reads the same key that JSONUtils maps
		/// that field to.
		/// </summary>
		private void WriteDiffuseTextureLoader( StringBuilder sb )
		{
			sb.Append( _indent.String ).Append( StringTable.Get( 1512638882 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512638871 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512639223 ) ).Append( ShaderBase.GetTextureUnit( ShaderBase.MeshUniforms.DiffuseTexture ) ).Append( StringTable.Get( 1512639186 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512638788 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512639130 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512638722 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512638997 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512639395 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512640172 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512639353 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512640155 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512640121 ) ).Append( JSONUtils.GetJSONFieldName( JSONUtils.JSONDataField.DiffuseTexture ) ).Append( StringTable.Get( 1512640072 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512640043 ) ).Append( _indent.More( 1 ) ).Append( StringTable.Get( 1512640008 ) ).Append( _indent.Less( 1, true ) )
			.Append( _indent.CloseBlock( 2 ) );
		}

		/// <summary>
		/// Data-mode normal-map loader. It follows the same line pattern as the diffuse loader with
		/// the NormalMap unit and two different middle lines. Instead of a spliced JSON field name
		/// it uses one fixed line from StringTable.
		/// </summary>
		private void WriteNormalMapTextureLoader( StringBuilder sb )
		{
			sb.Append( _indent.String ).Append( StringTable.Get( 1512640018 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512638871 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512639223 ) ).Append( ShaderBase.GetTextureUnit( ShaderBase.MeshUniforms.NormalMap ) ).Append( StringTable.Get( 1512639186 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512638788 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512639130 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512638722 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512638694 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512638653 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512639353 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512640155 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512640453 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512640043 ) ).Append( _indent.More( 1 ) ).Append( StringTable.Get( 1512640008 ) ).Append( _indent.Less( 1, true ) )
			.Append( _indent.CloseBlock( 2 ) );
		}

		/// <summary>
		/// Writes the function that builds the diffuse texture from data. It uses the
		/// DiffuseTexture JSON field name twice and nests one conditional block and one further
		/// block before closing.
		/// </summary>
		private void WriteDiffuseTextureFromDataFunction( StringBuilder sb )
		{
			sb.Append( _indent.String ).Append( StringTable.Get( 1512640437 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512640121 ) ).Append( JSONUtils.GetJSONFieldName( JSONUtils.JSONDataField.DiffuseTexture ) ).Append( StringTable.Get( 1512640382 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512640266 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512639731 ) ).Append( _indent.More( 1 ) ).Append( StringTable.Get( 1512623058 ) ).Append( _indent.Less( 1, false ) ).Append( StringTable.Get( 1512639672 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512640121 ) ).Append( JSONUtils.GetJSONFieldName( JSONUtils.JSONDataField.DiffuseTexture ) ).Append( StringTable.Get( 1512639634 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512642457 ) )
			.Append( _indent.CloseBlock( 2 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512639615 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512639569 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512639501 ) )
			.Append( _indent.CloseBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512639993 ) )
			.Append( _indent.CloseBlock( 2 ) );
		}

		/// <summary>
		/// Same structure as the diffuse version, but the lines that carried the spliced field name
		/// are whole StringTable entries and one inner line differs.
		/// </summary>
		private void WriteNormalMapTextureFromDataFunction( StringBuilder sb )
		{
			sb.Append( _indent.String ).Append( StringTable.Get( 1512639919 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512639894 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512640266 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512639731 ) ).Append( _indent.More( 1 ) ).Append( StringTable.Get( 1512623058 ) ).Append( _indent.Less( 1, false ) ).Append( StringTable.Get( 1512639672 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512639795 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512642457 ) )
			.Append( _indent.CloseBlock( 2 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512639615 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512639569 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512637165 ) )
			.Append( _indent.CloseBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512639993 ) )
			.Append( _indent.CloseBlock( 2 ) );
		}

		/// <summary>
		/// Writes the function that loads texture data. It is the only texture function whose
		/// source depends on EmbeddedJSONTextures.
		/// </summary>
		private void WriteTextureDataFunction( StringBuilder sb )
		{
			sb.Append( _indent.String ).Append( StringTable.Get( 1512637151 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512637118 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512637072 ) );
			// Embedded textures are referenced by TextureID, otherwise by TextureVariable. This
			// mirrors how WriteLoadGeometryFunction picks between GeometryID and GeometryVariable
			// with the same prefix strings. Verify checks neither texture setting, so whichever
			// one the flag selects must be filled in by the caller.
			if ( _settings.EmbeddedJSONTextures )
				sb.Append( _indent.String ).Append( StringTable.Get( 1512636995 ) ).Append( _settings.TextureID ).Append( StringTable.Get( 1512636938 ) );
			else
				sb.Append( _indent.String ).Append( StringTable.Get( 1512636956 ) + _settings.TextureVariable + StringTable.Get( 1512639186 ) );
			// After the source line the body is fixed except for the DiffuseTexture unit number.
			// It ends with one nested block closed by CloseBlock(1), then the function closed by
			// CloseBlock(2).
			sb.Append( _indent.String ).Append( StringTable.Get( 1512637438 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512637392 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512637314 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512637256 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512637192 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512639223 ) ).Append( ShaderBase.GetTextureUnit( ShaderBase.MeshUniforms.DiffuseTexture ) ).Append( StringTable.Get( 1512639186 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512636634 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512636514 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512636907 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512636871 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512636802 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512636750 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512636678 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512638150 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512638135 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512638101 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512638025 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512638001 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512638457 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512638393 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512638335 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512638258 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512637690 ) )
			.Append( _indent.CloseBlock( 1 ) )
			.Append( _indent.CloseBlock( 2 ) );
		}

		/// <summary>
		/// Chooses between two texture strategies. With TexturesAsHiddenImages, only the two image
		/// loaders are written. Otherwise six functions are written: a support function, two
		/// loaders, two from-data builders and the data loader.
		/// </summary>
		private void WriteTextureFunctions( StringBuilder sb )
		{
			// For example, with TexturesAsHiddenImages true the script gets two texture functions
			// and none of the data-mode ones, so nothing emitted elsewhere may call the data-mode
			// functions in that mode.
			if ( _settings.TexturesAsHiddenImages )
			{
				WriteDiffuseImageLoader( sb );
				WriteNormalMapImageLoader( sb );
				return;
			}
			// The data-mode functions are written in a fixed order, with the support function
			// first and the data loader last.
			WriteTextureSupportFunction( sb );
			WriteDiffuseTextureLoader( sb );
			WriteNormalMapTextureLoader( sb );
			WriteDiffuseTextureFromDataFunction( sb );
			WriteNormalMapTextureFromDataFunction( sb );
			WriteTextureDataFunction( sb );
		}

		/// <summary>
		/// Writes a geometry helper function: three body lines, then one nested block of eight
		/// lines, with both blocks closed at the end.
		/// </summary>
		private void WriteGeometryHelperFunction( StringBuilder sb )
		{
			sb.Append( _indent.String ).Append( StringTable.Get( 1512637602 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512637592 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512637555 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512637472 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512637460 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512637941 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512637909 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512637843 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512637785 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512651461 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512651419 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512651357 ) )
			.Append( _indent.CloseBlock( 1 ) )
			.Append( _indent.CloseBlock( 2 ) );
		}

		/// <summary>
		/// Writes the function that prepares geometry data read from JSON. It checks the normals,
		/// copies a set of fields, expands positions from indices, handles per-mesh versus
		/// per-vertex normals and returns.
		/// </summary>
		private void WriteGeometryPreparationFunction( StringBuilder sb )
		{
			// The JSON field names are looked up once and spliced into many lines, so the emitted
			// script uses the same keys JSONUtils maps each field to.
			string geomType = JSONUtils.GetJSONFieldName( JSONUtils.JSONDataField.GeometryType );
			string attribs = JSONUtils.GetJSONFieldName( JSONUtils.JSONDataField.MeshAttributes );
			string shad = JSONUtils.GetJSONFieldName( JSONUtils.JSONDataField.Shader );
			string ind = JSONUtils.GetJSONFieldName( JSONUtils.JSONDataField.Indices );
			string pos = JSONUtils.GetJSONFieldName( JSONUtils.JSONDataField.Positions );
			string norm = JSONUtils.GetJSONFieldName( JSONUtils.JSONDataField.Normals );
			string normAttrib = JSONUtils.GetJSONFieldName( JSONUtils.JSONDataField.NormalAttributes );
			string colors = JSONUtils.GetJSONFieldName( JSONUtils.JSONDataField.Colors );
			string colorIndices = JSONUtils.GetJSONFieldName( JSONUtils.JSONDataField.ColorIndices );

			// The body opens with a conditional on the normals field, then emits one copy line for
			// each of six fields. The inner loop over indices uses More(8) and Less(8, true) for a
			// deeper continuation. The per-mesh comparison uses the NormalAttributes.PerMesh value
			// from EnumAnalyzer, the same class that wrote the NormalAttributes map.
			sb.Append( _indent.String ).Append( StringTable.Get( 1512651755 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512651740 ) ).Append( norm ).Append( StringTable.Get( 1512651693 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512651707 ) ).Append( _indent.More( 1 ) ).Append( StringTable.Get( 1512651634 ) ).Append( _indent.Less( 1, false ) )
			.Append( StringTable.Get( 1512651566 ) ).Append( _indent.More( 1 ) ).Append( StringTable.Get( 1512650990 ) ).Append( _indent.Less( 1, true ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512650946 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512650916 ) ).Append( geomType ).Append( StringTable.Get( 1512650890 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512650916 ) ).Append( shad ).Append( StringTable.Get( 1512650911 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512650916 ) ).Append( attribs ).Append( StringTable.Get( 1512650874 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512650916 ) ).Append( colors ).Append( StringTable.Get( 1512650871 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512650916 ) ).Append( colorIndices ).Append( StringTable.Get( 1512650781 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512650916 ) ).Append( pos ).Append( StringTable.Get( 1512650781 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512650916 ) ).Append( ind ).Append( StringTable.Get( 1512651247 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512651262 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512651206 ) ).Append( ind ).Append( StringTable.Get( 1512651175 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512651145 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512651116 ) ).Append( pos ).Append( StringTable.Get( 1512651102 ) ).Append( _indent.More( 8 ) ).Append( StringTable.Get( 1512651052 ) ).Append( pos ).Append( StringTable.Get( 1512651070 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512651052 ) ).Append( pos ).Append( StringTable.Get( 1512651008 ) ).Append( _indent.Less( 8, true ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512652520 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512651740 ) ).Append( normAttrib ).Append( StringTable.Get( 1512652537 ) ).Append( EnumAnalyzer<GeometryBase.NormalAttributes>.WriteTypeAndValueString( GeometryBase.NormalAttributes.PerMesh ) ).Append( StringTable.Get( 1512651693 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512652532 ) ).Append( norm ).Append( StringTable.Get( 1512652457 ) ).Append( norm ).Append( StringTable.Get( 1512652479 ) ).Append( norm ).Append( StringTable.Get( 1512652429 ) )
			.Append( _indent.CloseBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512622314 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512652532 ) ).Append( norm ).Append( StringTable.Get( 1512652447 ) ).Append( norm ).Append( StringTable.Get( 1512652411 ) ).Append( norm ).Append( StringTable.Get( 1512651008 ) )
			.Append( _indent.CloseBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512652359 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512652347 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512650916 ) ).Append( pos ).Append( StringTable.Get( 1512652785 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512650916 ) ).Append( ind ).Append( StringTable.Get( 1512652701 ) )
			.Append( _indent.CloseBlock( 2 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512652657 ) )
			.Append( _indent.CloseBlock( 2 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512652589 ) )
			.Append( _indent.CloseBlock( 2 ) );
		}

		/// <summary>
		/// Defines the PathObject constructor text. It fills in basic fields, then creates an
		/// attribute buffer for each geometry stream present in the JSON, sets up the two texture
		/// uniforms, the index buffer and the child objects, and finally closes the definition.
		/// </summary>
		private void WriteObjectStructures( StringBuilder sb )
		{
			// The JSON field names are looked up once per call; each is used in more than one
			// spliced line below.
			string geomType = JSONUtils.GetJSONFieldName( JSONUtils.JSONDataField.GeometryType );
			string displayName = JSONUtils.GetJSONFieldName( JSONUtils.JSONDataField.DisplayName );
			string attribs = JSONUtils.GetJSONFieldName( JSONUtils.JSONDataField.MeshAttributes );
			string unmis = JSONUtils.GetJSONFieldName( JSONUtils.JSONDataField.MeshUniforms );
			string shad = JSONUtils.GetJSONFieldName( JSONUtils.JSONDataField.Shader );
			string diffuse = JSONUtils.GetJSONFieldName( JSONUtils.JSONDataField.DiffuseTexture );
			string mater = JSONUtils.GetJSONFieldName( JSONUtils.JSONDataField.Material );

			// The header "var PathObject = " followed by an opened block starts the definition.
			// The final CloseBlock(2) at the end of this method closes it.
			sb.Append( _indent.String ).Append( "var PathObject = " ).Append( _indent.OpenBlock( 1 ) );
			sb.Append( _indent.String ).Append( StringTable.Get( 1512652009 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512651980 ) ).Append( geomType ).Append( StringTable.Get( 1512627181 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512651948 ) ).Append( displayName ).Append( StringTable.Get( 1512627181 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512651912 ) ).Append( attribs ).Append( StringTable.Get( 1512627181 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512651874 ) ).Append( unmis ).Append( StringTable.Get( 1512627181 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512651846 ) ).Append( shad ).Append( StringTable.Get( 1512651784 ) ).Append( attribs ).Append( StringTable.Get( 1512651784 ) ).Append( unmis ).Append( StringTable.Get( 1512639186 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512651803 ) ).Append( mater ).Append( StringTable.Get( 1512652283 ) );

			//Positions
			string ind = JSONUtils.GetJSONFieldName( JSONUtils.JSONDataField.Indices );
			// Positions have no guard block. Unlike the streams that follow, their buffer is
			// always created, and the normal, tangent, bitangent and color loops use its size
			// variable as their bound.
			string pos = JSONUtils.GetJSONFieldName( JSONUtils.JSONDataField.Positions );
			// Each attribute name is built the same way: a common prefix, the attribute name from
			// ShaderBase and a common suffix. The buffer and size names then add their own fixed
			// tails to that base, so every stream's three names differ only in the ShaderBase
			// attribute name.
			string posAttrib = StringTable.Get( 1512652273 ) + ShaderBase.GetAttributeName( ShaderBase.MeshAttributes.Position ) + StringTable.Get( 1512652224 );
			string posAttribBuffer = posAttrib + StringTable.Get( 1512652253 );
			string posAttribSize = posAttrib + StringTable.Get( 1512652204 );
			sb.Append( _indent.String ).Append( posAttrib ).Append( StringTable.Get( 1512652223 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512652184 ) ).Append( posAttrib ).Append( StringTable.Get( 1512639186 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512652146 ) ).Append( pos ).Append( StringTable.Get( 1512652095 ) )
			.Append( _indent.String ).Append( posAttribBuffer ).Append( StringTable.Get( 1512650874 ) )
			.Append( _indent.String ).Append( posAttribSize ).Append( StringTable.Get( 1512652058 ) ).Append( pos ).Append( StringTable.Get( 1512649450 ) ).Append( posAttribBuffer ).Append( StringTable.Get( 1512652283 ) );

			//Normals
			string normAttrib = StringTable.Get( 1512652273 ) + ShaderBase.GetAttributeName( ShaderBase.MeshAttributes.Normal ) + StringTable.Get( 1512652224 );
			// Normals reuse the same naming pattern; only the ShaderBase attribute differs from
			// the position names.
			string normAttribBuffer = normAttrib + StringTable.Get( 1512652253 );
			string normAttribSize = normAttrib + StringTable.Get( 1512652204 );
			string norm = JSONUtils.GetJSONFieldName( JSONUtils.JSONDataField.Normals );
			string attrib = JSONUtils.GetJSONFieldName( JSONUtils.JSONDataField.NormalAttributes );
			// Normals are handled only when the normals field is present in the JSON. A loop
			// bounded by the position size variable fills the data in one of two ways, chosen by
			// comparing the normal-attributes field with PerMesh. The first way writes three lines
			// from the normals field; the second writes three different lines from it. After the
			// loop the buffer and size lines are emitted and one more two-line block is written.
			sb.Append( _indent.String ).Append( StringTable.Get( 1512651740 ) ).Append( norm ).Append( StringTable.Get( 1512649467 ) ).Append( norm ).Append( StringTable.Get( 1512649413 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( normAttrib ).Append( StringTable.Get( 1512652223 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512652184 ) ).Append( normAttrib ).Append( StringTable.Get( 1512639186 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512649390 ) ).Append( pos ).Append( StringTable.Get( 1512649357 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512649373 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512651262 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512649305 ) ).Append( posAttribSize ).Append( StringTable.Get( 1512649252 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512651740 ) ).Append( attrib ).Append( StringTable.Get( 1512652537 ) ).Append( EnumAnalyzer<GeometryBase.NormalAttributes>.WriteTypeAndValueString( GeometryBase.NormalAttributes.PerMesh ) ).Append( StringTable.Get( 1512651693 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512649271 ) ).Append( norm ).Append( StringTable.Get( 1512649705 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512649701 ) ).Append( norm ).Append( StringTable.Get( 1512649695 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512649643 ) ).Append( norm ).Append( StringTable.Get( 1512649613 ) )
			.Append( _indent.CloseBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512622314 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512649271 ) ).Append( norm ).Append( StringTable.Get( 1512649625 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512649701 ) ).Append( norm ).Append( StringTable.Get( 1512649625 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512649643 ) ).Append( norm ).Append( StringTable.Get( 1512649625 ) )
			.Append( _indent.CloseBlock( 1 ) )
			.Append( _indent.CloseBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512649581 ) )
			.Append( _indent.String ).Append( normAttribBuffer ).Append( StringTable.Get( 1512650874 ) )
			.Append( _indent.String ).Append( normAttribSize ).Append( StringTable.Get( 1512649505 ) ).Append( normAttribBuffer ).Append( StringTable.Get( 1512652283 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512649485 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512648931 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512648865 ) )
			.Append( _indent.CloseBlock( 1 ) )
			.Append( _indent.CloseBlock( 2 ) );

			//Tangents
			string tanAttrib = StringTable.Get( 1512652273 ) + ShaderBase.GetAttributeName( ShaderBase.MeshAttributes.Tangent ) + StringTable.Get( 1512652224 );
			// Tangent names follow the same prefix, attribute name and suffix pattern.
			string tanAttribBuffer = tanAttrib + StringTable.Get( 1512652253 );
			string tanAttribSize = tanAttrib + StringTable.Get( 1512652204 );
			string tan = JSONUtils.GetJSONFieldName( JSONUtils.JSONDataField.Tangents );
			// Same structure as the normals block. The per-mesh check still reads the
			// normal-attributes field, so tangents follow the same per-mesh or per-vertex choice
			// as normals. This block has no trailing two-line block.
			sb.Append( _indent.String ).Append( StringTable.Get( 1512651740 ) ).Append( tan ).Append( StringTable.Get( 1512649467 ) ).Append( tan ).Append( StringTable.Get( 1512649413 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( tanAttrib ).Append( StringTable.Get( 1512652223 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512652184 ) ).Append( tanAttrib ).Append( StringTable.Get( 1512639186 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512648859 ) ).Append( pos ).Append( StringTable.Get( 1512649357 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512648831 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512651262 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512649305 ) ).Append( posAttribSize ).Append( StringTable.Get( 1512649252 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512651740 ) ).Append( attrib ).Append( StringTable.Get( 1512652537 ) ).Append( EnumAnalyzer<GeometryBase.NormalAttributes>.WriteTypeAndValueString( GeometryBase.NormalAttributes.PerMesh ) ).Append( StringTable.Get( 1512651693 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512648761 ) ).Append( tan ).Append( StringTable.Get( 1512649705 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512648720 ) ).Append( tan ).Append( StringTable.Get( 1512649695 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512649163 ) ).Append( tan ).Append( StringTable.Get( 1512649613 ) )
			.Append( _indent.CloseBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512622314 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512648761 ) ).Append( tan ).Append( StringTable.Get( 1512649625 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512648720 ) ).Append( tan ).Append( StringTable.Get( 1512649625 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512649163 ) ).Append( tan ).Append( StringTable.Get( 1512649625 ) )
			.Append( _indent.CloseBlock( 1 ) )
			.Append( _indent.CloseBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512649122 ) )
			.Append( _indent.String ).Append( tanAttribBuffer ).Append( StringTable.Get( 1512650874 ) )
			.Append( _indent.String ).Append( tanAttribSize ).Append( StringTable.Get( 1512649063 ) ).Append( tanAttribBuffer ).Append( StringTable.Get( 1512627181 ) )
			.Append( _indent.CloseBlock( 2 ) );

			//Bitangents
			string bitAttrib = StringTable.Get( 1512652273 ) + ShaderBase.GetAttributeName( ShaderBase.MeshAttributes.Bitangent ) + StringTable.Get( 1512652224 );
			// Bitangent names follow the same pattern.
			string bitAttribBuffer = bitAttrib + StringTable.Get( 1512652253 );
			string bitAttribSize = bitAttrib + StringTable.Get( 1512652204 );
			string bit = JSONUtils.GetJSONFieldName( JSONUtils.JSONDataField.Bitangents );
			// Same structure as the tangents block, with its own three per-entry lines and the
			// same per-mesh check on the normal-attributes field.
			sb.Append( _indent.String ).Append( StringTable.Get( 1512651740 ) ).Append( bit ).Append( StringTable.Get( 1512649467 ) ).Append( bit ).Append( StringTable.Get( 1512649413 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( bitAttrib ).Append( StringTable.Get( 1512652223 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512652184 ) ).Append( bitAttrib ).Append( StringTable.Get( 1512639186 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512649024 ) ).Append( pos ).Append( StringTable.Get( 1512649357 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512649018 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512651262 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512649305 ) ).Append( posAttribSize ).Append( StringTable.Get( 1512649252 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512651740 ) ).Append( attrib ).Append( StringTable.Get( 1512652537 ) ).Append( EnumAnalyzer<GeometryBase.NormalAttributes>.WriteTypeAndValueString( GeometryBase.NormalAttributes.PerMesh ) ).Append( StringTable.Get( 1512651693 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512650488 ) ).Append( bit ).Append( StringTable.Get( 1512649705 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512650449 ) ).Append( bit ).Append( StringTable.Get( 1512649695 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512650382 ) ).Append( bit ).Append( StringTable.Get( 1512649613 ) )
			.Append( _indent.CloseBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512622314 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512650488 ) ).Append( bit ).Append( StringTable.Get( 1512649625 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512650449 ) ).Append( bit ).Append( StringTable.Get( 1512649625 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512650382 ) ).Append( bit ).Append( StringTable.Get( 1512649625 ) )
			.Append( _indent.CloseBlock( 1 ) )
			.Append( _indent.CloseBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512650343 ) )
			.Append( _indent.String ).Append( bitAttribBuffer ).Append( StringTable.Get( 1512650874 ) )
			.Append( _indent.String ).Append( bitAttribSize ).Append( StringTable.Get( 1512650302 ) ).Append( bitAttribBuffer ).Append( StringTable.Get( 1512627181 ) )
			.Append( _indent.CloseBlock( 2 ) );

			//Colors
			string colAttrib = StringTable.Get( 1512652273 ) + ShaderBase.GetAttributeName( ShaderBase.MeshAttributes.Color ) + StringTable.Get( 1512652224 );
			// Color names follow the same pattern. Colors also need the color-indices field name
			// for the indexed branch below.
			string colAttribBuffer = colAttrib + StringTable.Get( 1512652253 );
			string colAttribSize = colAttrib + StringTable.Get( 1512652204 );
			string colors = JSONUtils.GetJSONFieldName( JSONUtils.JSONDataField.Colors );
			string colorIndices = JSONUtils.GetJSONFieldName( JSONUtils.JSONDataField.ColorIndices );
			// Colors write four lines per entry, in one of two ways. In the first branch, selected
			// by a condition involving the color-indices and colors fields, a loop over the
			// position size copies straight from the colors field. In the else branch, a loop over
			// the color indices writes one line from the indices, then four lines from colors.
			sb.Append( _indent.String ).Append( StringTable.Get( 1512651740 ) ).Append( colors ).Append( StringTable.Get( 1512649467 ) ).Append( colors ).Append( StringTable.Get( 1512649413 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( colAttrib ).Append( StringTable.Get( 1512652223 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512652184 ) ).Append( colAttrib ).Append( StringTable.Get( 1512639186 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512650265 ) ).Append( posAttribSize ).Append( StringTable.Get( 1512650725 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512650742 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512651740 ) ).Append( colorIndices ).Append( StringTable.Get( 1512650684 ) ).Append( colors ).Append( StringTable.Get( 1512650649 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512649305 ) ).Append( posAttribSize ).Append( StringTable.Get( 1512649252 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512650595 ) ).Append( colors ).Append( StringTable.Get( 1512649705 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512650564 ) ).Append( colors ).Append( StringTable.Get( 1512649695 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512650553 ) ).Append( colors ).Append( StringTable.Get( 1512649613 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512650514 ) ).Append( colors ).Append( StringTable.Get( 1512649975 ) )
			.Append( _indent.CloseBlock( 1 ) )
			.Append( _indent.CloseBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512622314 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512651206 ) ).Append( colorIndices ).Append( StringTable.Get( 1512651175 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512649923 ) ).Append( colorIndices ).Append( StringTable.Get( 1512649902 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512650595 ) ).Append( colors ).Append( StringTable.Get( 1512649914 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512650564 ) ).Append( colors ).Append( StringTable.Get( 1512649856 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512650553 ) ).Append( colors ).Append( StringTable.Get( 1512649838 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512650514 ) ).Append( colors ).Append( StringTable.Get( 1512649844 ) )
			.Append( _indent.CloseBlock( 1 ) )
			.Append( _indent.CloseBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512649810 ) )
			.Append( _indent.String ).Append( colAttribBuffer ).Append( StringTable.Get( 1512649745 ) )
			.Append( _indent.String ).Append( colAttribSize ).Append( StringTable.Get( 1512650210 ) ).Append( colAttribBuffer ).Append( StringTable.Get( 1512627181 ) )
			.Append( _indent.CloseBlock( 2 ) );

			//Texture coordinates
			string texAttrib = StringTable.Get( 1512652273 ) + ShaderBase.GetAttributeName( ShaderBase.MeshAttributes.TexCoord ) + StringTable.Get( 1512652224 );
			// Texture-coordinate names follow the same pattern.
			string texAttribBuffer = texAttrib + StringTable.Get( 1512652253 );
			string texAttribSize = texAttrib + StringTable.Get( 1512652204 );
			string texCoords = JSONUtils.GetJSONFieldName( JSONUtils.JSONDataField.TextureCoords );
			// A direct copy, like positions but guarded by the presence of the texture-coordinates
			// field. There is no per-mesh choice and no loop.
			sb.Append( _indent.String ).Append( StringTable.Get( 1512651740 ) ).Append( texCoords ).Append( StringTable.Get( 1512649467 ) ).Append( texCoords ).Append( StringTable.Get( 1512649413 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( texAttrib ).Append( StringTable.Get( 1512652223 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512652184 ) ).Append( texAttrib ).Append( StringTable.Get( 1512639186 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512652146 ) ).Append( texCoords ).Append( StringTable.Get( 1512652095 ) )
			.Append( _indent.String ).Append( texAttribBuffer ).Append( StringTable.Get( 1512650185 ) )
			.Append( _indent.String ).Append( texAttribSize ).Append( StringTable.Get( 1512652058 ) ).Append( texCoords ).Append( StringTable.Get( 1512649450 ) ).Append( texAttribBuffer ).Append( StringTable.Get( 1512627181 ) )
			.Append( _indent.CloseBlock( 2 ) );

			//Normal map coordinates
			string nmAttrib = StringTable.Get( 1512652273 ) + ShaderBase.GetAttributeName( ShaderBase.MeshAttributes.NormalMapCoord ) + StringTable.Get( 1512652224 );
			// Normal-map coordinate names follow the same pattern.
			string nmAttribBuffer = nmAttrib + StringTable.Get( 1512652253 );
			string nmAttribSize = nmAttrib + StringTable.Get( 1512652204 );
			string nmCoords = JSONUtils.GetJSONFieldName( JSONUtils.JSONDataField.NormalMapCoords );
			// The first block fills the normal-map coordinate attribute from its own JSON field
			// when present. The second block, guarded by a condition on the NormalMap uniform
			// value and the texture-coordinates field, fills the same attribute from the texture
			// coordinates instead.
			sb.Append( _indent.String ).Append( StringTable.Get( 1512651740 ) ).Append( nmCoords ).Append( StringTable.Get( 1512649467 ) ).Append( nmCoords ).Append( StringTable.Get( 1512649413 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( nmAttrib ).Append( StringTable.Get( 1512652223 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512652184 ) ).Append( nmAttrib ).Append( StringTable.Get( 1512639186 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512652146 ) ).Append( nmCoords ).Append( StringTable.Get( 1512652095 ) )
			.Append( _indent.String ).Append( nmAttribBuffer ).Append( StringTable.Get( 1512650185 ) )
			.Append( _indent.String ).Append( nmAttribSize ).Append( StringTable.Get( 1512652058 ) ).Append( nmCoords ).Append( StringTable.Get( 1512649450 ) ).Append( nmAttribBuffer ).Append( StringTable.Get( 1512627181 ) )
			.Append( _indent.CloseBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512650202 ) ).Append( EnumAnalyzer<ShaderBase.MeshUniforms>.WriteTypeAndValueString( ShaderBase.MeshUniforms.NormalMap ) ).Append( StringTable.Get( 1512650162 ) ).Append( texCoords ).Append( StringTable.Get( 1512649467 ) ).Append( texCoords ).Append( StringTable.Get( 1512649413 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( nmAttrib ).Append( StringTable.Get( 1512652223 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512652184 ) ).Append( nmAttrib ).Append( StringTable.Get( 1512639186 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512652146 ) ).Append( texCoords ).Append( StringTable.Get( 1512652095 ) )
			.Append( _indent.String ).Append( nmAttribBuffer ).Append( StringTable.Get( 1512650185 ) )
			.Append( _indent.String ).Append( nmAttribSize ).Append( StringTable.Get( 1512652058 ) ).Append( texCoords ).Append( StringTable.Get( 1512649450 ) ).Append( nmAttribBuffer ).Append( StringTable.Get( 1512627181 ) )
			.Append( _indent.CloseBlock( 2 ) );

			//Texture uniforms
			string normalMap = JSONUtils.GetJSONFieldName( JSONUtils.JSONDataField.NormalMap );
			// Writes the diffuse texture uniform block, guarded by the DiffuseTexture uniform
			// value.
			sb.Append( _indent.String ).Append( StringTable.Get( 1512650112 ) ).Append( EnumAnalyzer<ShaderBase.MeshUniforms>.WriteTypeAndValueString( ShaderBase.MeshUniforms.DiffuseTexture ) ).Append( StringTable.Get( 1512651693 ) ).Append( _indent.OpenBlock( 1 ) );
			// In hidden-image mode the line names the diffuse field twice. In data mode a
			// different prefix uses it once. This must match the loader functions
			// WriteTextureFunctions wrote for the same flag.
			if ( _settings.TexturesAsHiddenImages )
				sb.Append( _indent.String ).Append( StringTable.Get( 1512652273 ) ).Append( diffuse ).Append( StringTable.Get( 1512650086 ) ).Append( diffuse ).Append( StringTable.Get( 1512639186 ) );
			else
				sb.Append( _indent.String ).Append( StringTable.Get( 1512650077 ) ).Append( diffuse ).Append( StringTable.Get( 1512639186 ) );
			// Closes the diffuse block, then opens the normal-map uniform block with the same
			// guard pattern for the NormalMap uniform.
			sb.Append( _indent.CloseBlock( 2 ) ).Append( _indent.String ).Append( StringTable.Get( 1512650112 ) ).Append( EnumAnalyzer<ShaderBase.MeshUniforms>.WriteTypeAndValueString( ShaderBase.MeshUniforms.NormalMap ) ).Append( StringTable.Get( 1512651693 ) ).Append( _indent.OpenBlock( 1 ) );
			// Same two forms as the diffuse texture, using the normal-map JSON field name.
			if ( _settings.TexturesAsHiddenImages )
				sb.Append( _indent.String ).Append( StringTable.Get( 1512652273 ) ).Append( normalMap ).Append( StringTable.Get( 1512649994 ) ).Append( normalMap ).Append( StringTable.Get( 1512639186 ) );
			else
				sb.Append( _indent.String ).Append( StringTable.Get( 1512647399 ) ).Append( normalMap ).Append( StringTable.Get( 1512639186 ) );
			sb.Append( _indent.CloseBlock( 2 ) );

			//Indices
			sb.Append( _indent.String ).Append( StringTable.Get( 1512647378 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512647298 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512647238 ) ).Append( ind ).Append( StringTable.Get( 1512652095 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512647194 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512647666 ) ).Append( ind ).Append( StringTable.Get( 1512647593 ) );

			//Children
			string children = JSONUtils.GetJSONFieldName( JSONUtils.JSONDataField.Children );
			// The children part writes one lead line, then a block that runs only when the
			// children field is present. Inside it, a loop over the children writes two lines per
			// child.
			sb.Append( _indent.String ).Append( StringTable.Get( 1512647614 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512651740 ) ).Append( children ).Append( StringTable.Get( 1512649467 ) ).Append( children ).Append( StringTable.Get( 1512649413 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512647576 ) ).Append( children ).Append( StringTable.Get( 1512647499 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512647508 ) ).Append( children ).Append( StringTable.Get( 1512647430 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512646890 ) )
			.Append( _indent.CloseBlock( 1 ) )
			.Append( _indent.CloseBlock( 2 ) );
			// A closing line inside the definition, just before CloseBlock(2) closes PathObject
			// itself.
			sb.Append( _indent.String ).Append( StringTable.Get( 1512646851 ) );
			sb.Append( _indent.CloseBlock( 2 ) );
		}

		/// <summary>
		/// Writes the object support function as fifteen fixed body lines in one block, with no
		/// values spliced in.
		/// </summary>
		private void WriteObjectSupportFunction( StringBuilder sb )
		{
			sb.Append( _indent.String ).Append( StringTable.Get( 1512646826 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512646837 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512646717 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512647145 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512647113 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512647072 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512647044 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512647031 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512646952 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512648401 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512648286 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512648667 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512648579 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512648512 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512648455 ) )
			.Append( _indent.CloseBlock( 2 ) );
		}

		/// <summary>
		/// Writes the function that loads the geometry. Its source line comes from the geometry
		/// settings, and the rest of the body is fixed apart from one texture-dependent line.
		/// </summary>
		private void WriteLoadGeometryFunction( StringBuilder sb )
		{
			sb.Append( _indent.String ).Append( StringTable.Get( 1512647934 ) ).Append( _indent.OpenBlock( 1 ) );
			// Embedded geometry is referenced by GeometryID, otherwise by GeometryVariable. Verify
			// requires GeometryID even when the variable form is used, so both must be set for a
			// non-embedded export to pass.
			if ( _settings.EmbeddedGeometry )
				sb.Append( _indent.String ).Append( StringTable.Get( 1512636995 ) ).Append( _settings.GeometryID ).Append( StringTable.Get( 1512647877 ) );
			else
				sb.Append( _indent.String ).Append( StringTable.Get( 1512636956 ) + _settings.GeometryVariable + StringTable.Get( 1512647852 ) );
			sb.Append( _indent.String ).Append( StringTable.Get( 1512647867 ) );
			// The extra line is written only in data-texture mode. This pairs with
			// WriteTextureFunctions, which writes the data-mode texture functions only in that
			// mode.
			if ( !_settings.TexturesAsHiddenImages )
				sb.Append( _indent.String ).Append( StringTable.Get( 1512647810 ) );
			sb.Append( _indent.String ).Append( StringTable.Get( 1512647829 ) );
			sb.Append( _indent.String ).Append( StringTable.Get( 1512647757 ) );
			// A block of three lines follows; the function then continues with two runs of four
			// fixed lines.
			sb.Append( _indent.String ).Append( StringTable.Get( 1512647717 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512648179 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512648112 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512648049 ) )
			.Append( _indent.CloseBlock( 2 ) );
			sb.Append( _indent.String ).Append( StringTable.Get( 1512647990 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512647952 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512645360 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512645290 ) );
			sb.Append( _indent.String ).Append( StringTable.Get( 1512645250 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512645246 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512645170 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512645622 ) );
			// The last nested block contains one line and a More/Less continuation. Two more lines
			// and the function's closing follow it.
			sb.Append( _indent.String ).Append( StringTable.Get( 1512645515 ) ).Append( _indent.OpenBlock( 1 ) );
			sb.Append( _indent.String ).Append( StringTable.Get( 1512645489 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512645437 ) ).Append( _indent.More( 1 ) ).Append( StringTable.Get( 1512645382 ) ).Append( _indent.Less( 1, true ) );
			sb.Append( _indent.CloseBlock( 2 ) );
			sb.Append( _indent.String ).Append( StringTable.Get( 1512644856 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512644793 ) );
			sb.Append( _indent.CloseBlock( 2 ) );
		}

		/// <summary>
		/// Writes the scene function: twenty-four fixed body lines in one block. The view settings
		/// in Settings are not spliced in here.
		/// </summary>
		private void WriteSceneFunction( StringBuilder sb )
		{
			sb.Append( _indent.String ).Append( StringTable.Get( 1512644734 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512644691 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512644661 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512645066 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512645031 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512645009 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512646378 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512646354 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512646283 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512646267 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512646185 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512646169 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512646605 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512646586 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512646558 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512646483 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512646407 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512645835 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512645821 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512645747 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512645647 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512646107 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512646039 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512645932 ) )
			.Append( _indent.CloseBlock( 2 ) );
		}

		/// <summary>
		/// Writes the view function from twelve fixed lines. Viewport, ScaleX, ScaleY, NearClip and
		/// FarClip are read by this class only in Verify, and CameraPositionZ, OrthoProjection and
		/// DynamicView are not read at all, so none of them change this text.
		/// </summary>
		private void WriteViewFunction( StringBuilder sb )
		{
			sb.Append( _indent.String ).Append( StringTable.Get( 1512645908 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512659699 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512659679 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512659637 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512659565 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512659499 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512659456 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512659960 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512659883 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512659841 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512659827 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512659713 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512659145 ) )
			.Append( _indent.CloseBlock( 2 ) );
		}

		/// <summary>
		/// Writes the draw helper function: three lines, one nested block of three lines, and one
		/// line after it.
		/// </summary>
		private void WriteDrawHelperFunction( StringBuilder sb )
		{
			sb.Append( _indent.String ).Append( StringTable.Get( 1512659118 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512659081 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512659071 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512659004 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512659443 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512659389 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512659358 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512627514 ) )
			.Append( _indent.CloseBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512638937 ) )
			.Append( _indent.CloseBlock( 2 ) );
		}

		/// <summary>
		/// Writes the draw-state function as six fixed lines; its last line reuses a StringTable
		/// entry that the texture loaders also use.
		/// </summary>
		private void WriteDrawStateFunction( StringBuilder sb )
		{
			sb.Append( _indent.String ).Append( StringTable.Get( 1512659321 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512659268 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512659255 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512659223 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512660654 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512660579 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512640008 ) )
			.Append( _indent.CloseBlock( 2 ) );
		}

		/// <summary>
		/// Writes the render helper function. It opens with an inline two-way branch written
		/// through More/Less continuations, then four fixed lines.
		/// </summary>
		private void WriteRenderHelperFunction( StringBuilder sb )
		{
			sb.Append( _indent.String ).Append( StringTable.Get( 1512660568 ) ).Append( _indent.OpenBlock( 1 ) );
			// Each More(1) is followed by a Less(1, …) on the same chain. The false flag keeps the
			// else part on the same logical line; the true flag ends the statement.
			sb.Append( _indent.String ).Append( StringTable.Get( 1512660536 ) ).Append( _indent.More( 1 ) ).Append( StringTable.Get( 1512660504 ) ).Append( _indent.Less( 1, false ) ).Append( StringTable.Get( 1512622314 ) ).Append( _indent.More( 1 ) ).Append( StringTable.Get( 1512660855 ) ).Append( _indent.Less( 1, true ) );
			sb.Append( _indent.String ).Append( StringTable.Get( 1512660162 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512660145 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512660082 ) );
			sb.Append( _indent.String ).Append( StringTable.Get( 1512660004 ) );
			sb.Append( _indent.CloseBlock( 2 ) );
		}

		/// <summary>
		/// Writes the shader support function. It has a fixed preamble, then one generated branch
		/// for every MeshAttributes and every MeshUniforms value, then a switch on geometry type
		/// and a final nested block.
		/// </summary>
		private void WriteShaderSupportFunctions( StringBuilder sb )
		{
			sb.Append( _indent.String ).Append( StringTable.Get( 1512660453 ) ).Append( _indent.OpenBlock( 1 ) );
			sb.Append( _indent.String ).Append( StringTable.Get( 1512660446 ) );
			// Most lines here are built from three or four StringTable pieces: a shared prefix, a
			// variable part and a suffix. A line is changed by changing its middle piece without
			// disturbing the shared prefixes.
			sb.Append( _indent.String ).Append( StringTable.Get( 1512660353 ) ).Append( StringTable.Get( 1512630794 ) ).Append( StringTable.Get( 1512660343 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512660353 ) ).Append( StringTable.Get( 1512630821 ) ).Append( StringTable.Get( 1512660262 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512660353 ) ).Append( StringTable.Get( 1512630706 ) ).Append( StringTable.Get( 1512660255 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512660353 ) ).Append( StringTable.Get( 1512630871 ) ).Append( StringTable.Get( 1512657615 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512657573 ) ).Append( StringTable.Get( 1512630703 ) ).Append( StringTable.Get( 1512657515 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512657479 ) ).Append( StringTable.Get( 1512630625 ) ).Append( StringTable.Get( 1512628986 ) ).Append( StringTable.Get( 1512657458 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512657830 ) ).Append( StringTable.Get( 1512630625 ) ).Append( StringTable.Get( 1512631825 ) ).Append( StringTable.Get( 1512657810 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512657830 ) ).Append( StringTable.Get( 1512630625 ) ).Append( StringTable.Get( 1512630236 ) ).Append( StringTable.Get( 1512657740 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512657830 ) ).Append( StringTable.Get( 1512630625 ) ).Append( StringTable.Get( 1512630069 ) ).Append( StringTable.Get( 1512657721 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512657830 ) ).Append( StringTable.Get( 1512630625 ) ).Append( StringTable.Get( 1512631609 ) ).Append( StringTable.Get( 1512657130 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512657093 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512657830 ) ).Append( StringTable.Get( 1512789344 ) ).Append( StringTable.Get( 1512631609 ) ).Append( StringTable.Get( 1512657060 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512657020 ) ).Append( StringTable.Get( 1512789344 ) ).Append( StringTable.Get( 1512806382 ) ).Append( StringTable.Get( 1512656939 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512657020 ) ).Append( StringTable.Get( 1512789344 ) ).Append( StringTable.Get( 1512629426 ) ).Append( StringTable.Get( 1512657378 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512657339 ) ).Append( StringTable.Get( 1512789344 ) ).Append( StringTable.Get( 1512631767 ) ).Append( StringTable.Get( 1512657302 ) )
			.Append( _indent.CloseBlock( 2 ) );

			// Enum.GetValues returns every member in ascending value order, so the generated
			// branches follow the enum's numbering. Adding a member to MeshAttributes adds a
			// branch with no edit here, provided ShaderBase.GetAttributeName returns a name for
			// it.
			foreach ( ShaderBase.MeshAttributes attribute in Enum.GetValues( typeof( ShaderBase.MeshAttributes ) ) )
			{
				string name = ShaderBase.GetAttributeName( attribute );
				sb.Append( _indent.String ).Append( StringTable.Get( 1512657197 ) ).Append( EnumAnalyzer<ShaderBase.MeshAttributes>.WriteTypeAndValueString( attribute ) ).Append( StringTable.Get( 1512651693 ) ).Append( _indent.OpenBlock( 1 ) )
				.Append( _indent.String ).Append( StringTable.Get( 1512657158 ) ).Append( name ).Append( StringTable.Get( 1512658673 ) )
				.Append( _indent.String ).Append( StringTable.Get( 1512658625 ) ).Append( name ).Append( StringTable.Get( 1512658570 ) ).Append( name ).Append( StringTable.Get( 1512658577 ) )
				.Append( _indent.CloseBlock( 2 ) );
			}

			// One branch is generated per MeshUniforms value, even for members that may not be
			// textures. ShaderBase must supply a texture unit, a mesh texture field and a texture
			// unit index for every member.
			foreach ( ShaderBase.MeshUniforms uniform in Enum.GetValues( typeof( ShaderBase.MeshUniforms ) ) )
			{
				// The sampler name is the uniform name with a fixed suffix. It is paired with the
				// uniform's texture unit index, so each sampler is bound to its own unit.
				string samplerName = ShaderBase.GetUniformName( uniform ) + StringTable.Get( 1512658496 );
				sb.Append( _indent.String ).Append( StringTable.Get( 1512658514 ) ).Append( EnumAnalyzer<ShaderBase.MeshUniforms>.WriteTypeAndValueString( uniform ) ).Append( StringTable.Get( 1512651693 ) ).Append( _indent.OpenBlock( 1 ) )
				.Append( _indent.String ).Append( StringTable.Get( 1512639223 ) ).Append( ShaderBase.GetTextureUnit( uniform ) ).Append( StringTable.Get( 1512639186 ) )
				.Append( _indent.String ).Append( StringTable.Get( 1512658481 ) ).Append( ShaderBase.GetMeshTextureField( uniform ) ).Append( StringTable.Get( 1512639186 ) )
				.Append( _indent.String ).Append( StringTable.Get( 1512657339 ) ).Append( samplerName ).Append( StringTable.Get( 1512983197 ) ).Append( ShaderBase.GetTextureUnitIndex( uniform ) ).Append( StringTable.Get( 1512639186 ) )
				.Append( _indent.CloseBlock( 2 ) );
			}

			// Lines and triangles get their own branches, using the geometry type strings from
			// GeometryBase. The triangles branch holds a further two-way choice, and a final else
			// covers every other geometry type.
			sb.Append( _indent.String ).Append( StringTable.Get( 1512658915 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512658852 ) ).Append( GeometryBase.GetGeometryTypeString( WebAlvetor.ABCpdf14.Exporters.PathObject.GeometryType.Lines ) ).Append( StringTable.Get( 1512658821 ) ).Append( _indent.More( 1 ) ).Append( StringTable.Get( 1512658832 ) ).Append( _indent.Less( 1, false ) )
			.Append( StringTable.Get( 1512658746 ) ).Append( GeometryBase.GetGeometryTypeString( WebAlvetor.ABCpdf14.Exporters.PathObject.GeometryType.Triangles ) ).Append( StringTable.Get( 1512658821 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512658716 ) ).Append( _indent.More( 1 ) ).Append( StringTable.Get( 1512658172 ) ).Append( _indent.Less( 1, false ) )
			.Append( StringTable.Get( 1512622314 ) ).Append( _indent.More( 1 ) ).Append( StringTable.Get( 1512658075 ) ).Append( _indent.Less( 1, true ) )
			.Append( _indent.CloseBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512622314 ) ).Append( _indent.More( 1 ) ).Append( StringTable.Get( 1512657953 ) ).Append( _indent.Less( 1, true ) );
			// A one-line statement with a More/Less continuation comes before the last nested
			// block.
			sb.Append( _indent.String ).Append( StringTable.Get( 1512658377 ) ).Append( _indent.More( 1 ) ).Append( StringTable.Get( 1512658357 ) ).Append( _indent.Less( 1, true ) );
			sb.Append( _indent.String ).Append( StringTable.Get( 1512658274 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512658264 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512655592 ) )
			.Append( _indent.CloseBlock( 1 ) )
			.Append( _indent.CloseBlock( 1 ) );
			sb.Append( _indent.CloseBlock( 2 ) );
		}

		/// <summary>
		/// Writes the render-state function: one or two setup lines, then three blocks.
		/// </summary>
		private void WriteRenderStateFunction( StringBuilder sb )
		{
			sb.Append( _indent.String ).Append( StringTable.Get( 1512655576 ) ).Append( _indent.OpenBlock( 1 ) );
			// With EnableDepthTest set, an extra StringTable piece is inserted before the closing
			// string; otherwise nothing is inserted. This matches the true or false the setup
			// function received for the same flag.
			sb.Append( _indent.String ).Append( StringTable.Get( 1512655546 ) ).Append( _indent.String ).Append( StringTable.Get( 1512655475 ) ).Append( _settings.EnableDepthTest ? StringTable.Get( 1512655446 ) : string.Empty ).Append( StringTable.Get( 1512647852 ) );
			sb.Append( _indent.String ).Append( StringTable.Get( 1512655411 ) );
			sb.Append( _indent.String ).Append( StringTable.Get( 1512655384 ) ).Append( _indent.OpenBlock( 1 ) );
			sb.Append( _indent.String ).Append( StringTable.Get( 1512655809 ) );
			sb.Append( _indent.CloseBlock( 2 ) );
			// This block and the next share their first and third lines and differ in the other
			// two, so a change to a shared line must go into both.
			sb.Append( _indent.String ).Append( StringTable.Get( 1512655800 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512659499 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512655771 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512655678 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512655103 ) )
			.Append( _indent.CloseBlock( 2 ) );
			// Unlike the block above, this one closes with CloseBlock(1), and the CloseBlock(2)
			// after it closes the function itself.
			sb.Append( _indent.String ).Append( StringTable.Get( 1512655069 ) ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512659499 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512655036 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512655678 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512654931 ) )
			.Append( _indent.CloseBlock( 1 ) );
			sb.Append( _indent.CloseBlock( 2 ) );
		}

		/// <summary>
		/// Writes animate with an inner doAnimate that calls draw() and flushes the WebGLUtil
		/// context. The final StringTable line decides how doAnimate is invoked.
		/// </summary>
		private void WriteAnimateFunction( StringBuilder sb )
		{
			//Animate function header
			sb.Append( _indent.String ).Append( "function animate()" ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( "function doAnimate()" ).Append( _indent.OpenBlock( 1 ) )
			.Append( _indent.String ).Append( "draw();" )
			.Append( _indent.String ).Append( "WebGLUtil.gl.flush();" )
			.Append( _indent.CloseBlock( 1 ) )
			.Append( _indent.String ).Append( StringTable.Get( 1512655242 ) )
			.Append( _indent.CloseBlock( 2 ) );
		}

		#endregion

		/// <summary>
		/// Options read by WebGLMainScript. Build it through the two-argument constructor: a
		/// default instance has ScaleX and ScaleY at zero and a null Viewport, so Verify rejects
		/// it.
		/// </summary>
		public struct Settings
		{
			public string AssetFolder;
			/// <summary>
			/// Passed with AssetFolder to the shader manager when the shaders are written as
			/// references rather than embedded.
			/// </summary>
			public string AssetFolderRelative;
			public bool EnableDepthTest;
			public string CanvasName;
			public string MainFunctionName;
			/// <summary>
			/// Required by Verify in every mode, though it is spliced into the script only when
			/// EmbeddedGeometry is set.
			/// </summary>
			public string GeometryID;
			public string GeometryVariable;
			public string ShadersID;
			public string ShadersVariable;
			public bool EmbeddedGeometry;
			/// <summary>
			/// Chooses image-based over data-based texture loading. It affects the texture
			/// functions, the texture uniform lines in PathObject and one line of the geometry
			/// loader.
			/// </summary>
			public bool TexturesAsHiddenImages;
			public bool EmbeddedJSONTextures;
			public bool EmbeddedShaders;
			public string TextureID;
			public string TextureVariable;
			/// <summary>
			/// Must be set, with positive width and height, before Verify passes. The constructor
			/// leaves it null.
			/// </summary>
			public XRect Viewport;
			public double ScaleX;
			public double ScaleY;
			public double NearClip;
			public double FarClip;
			public double CameraPositionZ;
			public bool OrthoProjection;
			public bool DynamicView;

			/// <summary>
			/// Sets every field, so the instance starts from known defaults. Only the two asset
			/// folders come from the caller; CanvasName, MainFunctionName, GeometryID and Viewport
			/// stay null, so Verify fails until the caller assigns them.
			/// </summary>
			public Settings( string assetFolder, string assetFolderRelative )
			{
				CanvasName = null;
				MainFunctionName = null;
				GeometryID = null;
				GeometryVariable = null;
				ShadersID = null;
				ShadersVariable = null;
				EmbeddedGeometry = false;
				TexturesAsHiddenImages = false;
				EmbeddedJSONTextures = false;
				EmbeddedShaders = false;
				TextureID = null;
				TextureVariable = null;
				Viewport = null;
				OrthoProjection = false;
				DynamicView = false;
				AssetFolder = assetFolder;
				AssetFolderRelative = assetFolderRelative;
				EnableDepthTest = false;
				// Chained assignment: both scales start at 1.0. For example, ScaleX 1.0 passes the
				// positive-scale check, while 0.0 or -1.0 would not.
				ScaleX = ScaleY = 1.0;
				// These defaults already meet Verify's rule that FarClip exceeds NearClip: 10.0 >
				// 1.0 > 0.0.
				NearClip = 1.0;
				FarClip = 10.0;
				CameraPositionZ = 3.0;
			}

			/// <summary>
			/// True only when the canvas name, main function name and geometry id are non-empty,
			/// both scales are positive, the viewport exists with positive size, NearClip is
			/// positive and FarClip is strictly greater than NearClip. Texture, shader and asset
			/// fields are not checked.
			/// </summary>
			public bool Verify()
			{
				bool valid = true;
				// The null check on Viewport comes before its Height and Width, so short-circuit
				// evaluation never reads a missing viewport. For example, NearClip 1.0 with
				// FarClip 1.0 fails because the comparison is strict, and NearClip 0.0 fails even
				// when FarClip is 10.0.
				if ( string.IsNullOrEmpty( CanvasName ) || string.IsNullOrEmpty( MainFunctionName ) || string.IsNullOrEmpty( GeometryID )
					|| ScaleX <= 0.0 || ScaleY <= 0.0
					|| Viewport == null || Viewport.Height <= 0.0 || Viewport.Width <= 0.0
					|| NearClip <= 0.0 || FarClip <= NearClip )
					valid = false;
				return valid;
			}
		}
	}
}
