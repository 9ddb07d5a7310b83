/*
 * Keeps one shader object per shader type for a WebGL export and turns those shaders into output
 * text. GetCreateShaderForType creates each type at most once and returns the shader's position in
 * a list that only grows, and GetShader later resolves that position, so indices stay valid for
 * the manager's lifetime. The same list is written either as paired vertex and fragment script
 * elements in an XML stream, or as one JSON object that can be saved to an external .js file
 * linked by a script tag. Separate private builders append shared GLSL helper code, kept as arrays
 * of quoted source lines, for point images and glyphs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Internal.WebGL {
    internal sealed class WebGLShaderManager {

        /// <summary>
        /// Shaders in creation order. A shader's position here is the index handed to callers, so
        /// entries are only ever appended.
        /// </summary>
        List<ShaderBase> m_basicShaders;

        public WebGLShaderManager() {
            m_basicShaders = new List<ShaderBase>();
        }

        /// <summary>
        /// If a shader of this type already exists, its index is returned and the flags passed on
        /// this call are ignored. Otherwise the matching shader is built and appended. Example: on
        /// an empty manager, TriangleSet_Color gives 0, Lineset_Test then gives 1, and
        /// TriangleSet_Color again gives 0.
        /// </summary>
        public int GetCreateShaderForType( ShaderBase.ShaderType shaderType, ShaderBase.ShaderCreationFlags flags = ShaderBase.ShaderCreationFlags.None ) {
            int typeIndex = getShaderIndexForType( shaderType );
            if( typeIndex != -1 )
                return typeIndex;

            ShaderBase shaderBase = null;
            switch( shaderType ) {
                case ShaderBase.ShaderType.Pointset_Test:                shaderBase = new PointsetShader_Test( flags );                break;
                case ShaderBase.ShaderType.Pointset_Color:              shaderBase = new PointsetShader_Color( flags );              break;
                case ShaderBase.ShaderType.Lineset_Test:                shaderBase = new LinesetShader_Test( flags );                break;
                case ShaderBase.ShaderType.Lineset_Color:              shaderBase = new LinesetShader_Color( flags );              break;
                case ShaderBase.ShaderType.TriangleSet_Test:         shaderBase = new TriangleSetShader_Test( flags );       break;
                case ShaderBase.ShaderType.TriangleSet_Color:       shaderBase = new TriangleSetShader_Color( flags );     break;
                case ShaderBase.ShaderType.TriangleSet_Texture:   shaderBase = new TriangleSetShader_Texture( flags );   break;
                case ShaderBase.ShaderType.TriangleSet_Color_Light:       shaderBase = new TriangleSetShader_Color_Light( flags );       break;
                case ShaderBase.ShaderType.TriangleSet_Texture_Light:   shaderBase = new TriangleSetShader_Texture_Light( flags );   break;
                // A type with no case here throws before the list is touched, so no index is used
                // up.
                default:
                    throw new GraphicsException( "WebGLShaderManager::GetCreateShaderForType unexpected shader handler!" );
            }

            // The index is read before Add so that it equals the new entry's position.
            typeIndex = m_basicShaders.Count;
            m_basicShaders.Add( shaderBase );
            return typeIndex;
        }

        /// <summary>
        /// write out all the shaders we are using in embedded format
        /// </summary>
        public void WriteEmbeddedShaders( XmlWriter writer ) {
            // For each shader in creation order, the vertex element is written before the fragment
            // element. An empty manager writes nothing.
            foreach( ShaderBase shader in m_basicShaders ) {
                                                                    createVertexShaderElement( writer, shader );
                                                                    createFragmentShaderElement( writer, shader );
            }
        }

        /// <summary>
        /// Stores data about shaders used for rendering 3d data and glyphs in a json string.
        /// </summary>
        public void GetShadersAsJSON(StringBuilder sb) {
            // Shader source text gets its own Indent instead of shaderIndent, which lays out only
            // the surrounding JSON structure.
            Indent shaderIndent = new Indent(4, "Indent::WebGLShaderManager::GetShadersAsJSON(1)");
            Indent codeIndent = new Indent(4, "Indent::WebGLShaderManager::GetShadersAsJSON(2)");

            // Opens the outer object and its single i3d_shaders key. Both are closed together at
            // the end.
            sb.Append(shaderIndent.LineDelimiter).Append(shaderIndent.OpenBlock(1,'{')).Append(shaderIndent.String);
            sb.Append("\"i3d_shaders\":").Append(shaderIndent.LineDelimiter).Append(shaderIndent.OpenBlock(1,'{'));

            // this is the JSON object block that provides all the vertex and fragment shaders that we define
            for(int count = 0; count < m_basicShaders.Count; count++) {

                ShaderBase shader = m_basicShaders[count];

                // Each shader becomes a key named by shader.Name, whose value holds vs and fs
                // strings. The GLSL is appended between the quotes exactly as the shader produces
                // it.
                sb.Append(shaderIndent.String).Append('"').Append(shader.Name).Append("\" : ").Append(shaderIndent.LineDelimiter).Append(shaderIndent.OpenBlock(1,'{'));

                sb.Append(shaderIndent.String).Append("\"vs\":\"");
                shader.GetVertexShader(sb, codeIndent);
                sb.Append("\",").Append(shaderIndent.LineDelimiter);

                sb.Append(shaderIndent.String).Append("\"fs\":\"");
                shader.GetFragmentShader(sb, codeIndent);
                sb.Append('"').Append(shaderIndent.LineDelimiter);

                // Every block except the last is followed by a comma. With three shaders, counts 0
                // and 1 end with a comma, and count 2, which equals Count - 1, closes without one.
                if(count < (m_basicShaders.Count - 1))
                    sb.Append(shaderIndent.CloseBlock(0,'}')).Append(',').Append(shaderIndent.LineDelimiter);
                else
                    sb.Append(shaderIndent.CloseBlock(1, '}'));
            }

            // Closes i3d_shaders and then the outer object. With no shaders, only these two
            // closings follow the openings.
            sb.Append(shaderIndent.CloseBlock(1, '}')).Append(shaderIndent.CloseBlock(1, '}'));
        }

        /// <summary>
        /// Builds the same JSON as GetShadersAsJSON, saves it as a script that assigns it to a
        /// variable, and links that script from the output. For fileName doc1 and fileVariable
        /// shaders, the file external_shaders_doc1.js holds the single statement var shaders =
        /// {...};.
        /// </summary>
        public void WriteExternalShaders( XmlWriter file, string fileName, string fileVariable, string fileSystemPath, string urlSystemPath ) {
            StringBuilder shaderJson = new StringBuilder();
            GetShadersAsJSON(shaderJson);

            string shaderFileName = "external_shaders_" + fileName + ".js";
            // StreamWriter given a path creates the file, or overwrites an existing file of the
            // same name in fileSystemPath.
            using( StreamWriter writer = new StreamWriter( Path.Combine( fileSystemPath, shaderFileName ) ) ) {

                string shaderLine = "var " + fileVariable + " = " + shaderJson.ToString() + ";\r\n";
                writer.Write( shaderLine );
                writer.Close();
            }

            // The src reuses the same file name under urlSystemPath, so the link points at the
            // file only if both paths refer to the same folder.
            string uri = Path.Combine( urlSystemPath, shaderFileName );

            file.WriteStartElement( "script" );
            file.WriteAttributeString( "type", "text/javascript" );
            file.WriteAttributeString( "src", uri );
            // WriteFullEndElement emits an explicit closing script tag even though the element has
            // no content.
            file.WriteFullEndElement();
        }

        /// <summary>
        /// creates all the helper function shaders that we need for geometry and glyph drawing
        /// </summary>
        public void AddAllShaderHelperFunctions( StringBuilder sb, Indent indent, bool singleImageMode ) {
            // Output order is fixed: points vertex code, glyph vertex code, points fragment code,
            // then glyph fragment code. Only the points vertex code depends on singleImageMode.
            createVertexShaderSource_Points( sb, indent, singleImageMode );
            createVertexShaderSource_Glyphs( sb, indent );
            createFragmentShaderSource_Points( sb, indent );
            createFragmentShaderSource_Glyphs( sb, indent );
        }

        public ShaderBase GetShader( int index ) {
            // Valid indices are those returned by GetCreateShaderForType. Anything outside
            // 0..Count-1 throws instead of returning null.
            if( index < 0 || index >= m_basicShaders.Count)
                throw new GraphicsException( "WebGLShaderHandler::GetShader index out of bounds!" );
            return m_basicShaders[ index ];
        }



        #region Helper Functions that create common code for our shaders
        /// <summary>
        /// Builds a main entry tagged geometry_vs whose code array holds GLSL lines. The texture
        /// coordinate attribute, its varying and the copy inside GeometryTransform appear only when
        /// COS1526_NEED_TEXTURE is defined; without that define the function body is empty.
        /// </summary>
        void createVertexShaderSource_SingleImage( StringBuilder sb, Indent indent ) {
            sb.Append(indent.String).Append("main: {").Append(indent.OpenBlock(1, '{'))
                .Append(indent.String).Append("___tagname___ : \"geometry_vs\",")
                .Append(indent.String).Append("code : ")
                .Append(indent.More(1)).Append("[ \"#ifdef COS1526_NEED_TEXTURE\", \"attribute vec2 a_v2TexCoord;\", \"varying vec2 v_v2TexCoord;\", \"#endif // COS1526_NEED_TEXTURE\",")
                .Append(indent.Less(1, false)).Append("\"precision mediump float;\", \"\",")
                .Append(indent.More(1)).Append("\"void GeometryTransform( out vec4 position, out float pointsize ) { \",")
                .Append(indent.Less(1, true))
                .Append(indent.String).Append("\"#ifdef COS1526_NEED_TEXTURE\", \"    v_v2TexCoord = a_v2TexCoord;\", \"#endif // COS1526_NEED_TEXTURE\",")
                .Append(indent.String).Append("\"}\", \"\" ]")
                .Append(indent.CloseBlock(2, '}'));
        }
        /// <summary>
        /// Like the single-image variant, but it also passes a_srcClipRects and
        /// a_bitmapSizeAndIndex into varyings. The points fragment code reads those varyings to
        /// crop the image and choose a texture.
        /// </summary>
        void createVertexShaderSource_MultiImage( StringBuilder sb, Indent indent ) {
            sb.Append(indent.String).Append("main: {").Append(indent.OpenBlock(1, '{'))
                .Append(indent.String).Append("___tagname___ : \"geometry_vs\",")
                .Append(indent.More(1)).Append("\"#ifdef COS1526_NEED_TEXTURE\",")
                .Append(indent.Less(1, true))
                .Append(indent.String).Append("\"attribute vec2 a_v2TexCoord;\", \"attribute vec4 a_srcClipRects;\", \"attribute vec4 a_bitmapSizeAndIndex;\",")
                .Append(indent.String).Append("\"varying vec4 v_srcClipRects;\", \"varying vec4 v_bitmapSizeAndIndex;\", \"varying vec2 v_v2TexCoord;\",")
                .Append(indent.String).Append("\"#endif // COS1526_NEED_TEXTURE\",")
                .Append(indent.String).Append("code : ")
                .Append(indent.More(1)).Append("[ ")
                .Append(indent.Less(1, false)).Append("\"precision mediump float;\", \"\",")
                .Append(indent.More(1)).Append("\"void GeometryTransform( out vec4 position, out float pointsize ) { \",")
                .Append(indent.Less(1, true))
                .Append(indent.String).Append("\"#ifdef COS1526_NEED_TEXTURE\", \"    v_srcClipRects = a_srcClipRects;\", \"    v_bitmapSizeAndIndex = a_bitmapSizeAndIndex;\", \"    v_v2TexCoord = a_v2TexCoord;\", \"#endif // COS1526_NEED_TEXTURE\", \"}\", \"\" ]")
                .Append(indent.CloseBlock(2, '}'));
        }
        /// <summary>
        /// True selects the single-image vertex code and false the multi-image code.
        /// </summary>
        void createVertexShaderSource_Points( StringBuilder sb, Indent indent, bool singleImageMode ) {
            if( singleImageMode ) {
                createVertexShaderSource_SingleImage( sb, indent );
                return;
            }
            createVertexShaderSource_MultiImage( sb, indent );
        }
        void createVertexShaderSource_Glyphs( StringBuilder sb, Indent indent ) {
            // Declares the glyph vertex inputs and GlyphVertexFunc, which copies the xy of
            // a_lcs2TexCoordsAndIndex into the varying that the glyph fragment code samples with.
            sb.Append(indent.String).Append("glyphs: {").Append(indent.OpenBlock(1, '{'))
                .Append(indent.String).Append("\"uniform int u_rmRenderMode;\",")
                .Append(indent.String).Append("\"varying vec2 v_2TexCoordsAndFragColor;\",")
                .Append(indent.String).Append("\"attribute vec4 a_lcs2TexCoordsAndIndex;\",")
                .Append(indent.String).Append("\"attribute vec2 a_v2GlyphPos;\",")
                .Append(indent.String).Append("\"void GlyphVertexFunc(void)\",").Append(indent.OpenBlock(1, '{'))
                .Append(indent.String).Append("\"    v_2TexCoordsAndFragColor.xy = a_lcs2TexCoordsAndIndex.xy;\",")
                .Append(indent.String).Append("\"    vec2 v2GlyphPos = a_v2GlyphPos;\",")
                .Append(indent.String).Append("\"\",")
                .Append(indent.String).Append("\"\"")
                .Append(indent.CloseBlock(2, '}'))
                .Append(indent.String).Append("\"}\"")
                .Append(indent.CloseBlock(2, '}'));
        }
        void createFragmentShaderSource_Points( StringBuilder sb, Indent indent ) {
            sb.Append(indent.String).Append("main: {").Append(indent.OpenBlock(1, '{'));
            // FragmentTransform returns its result through the out parameter color.
            sb.Append(indent.String).Append("___tagname___ : \"image_fs\",").Append(indent.String).Append("code : [ ").Append(indent.String).Append("\"#ifdef COS1526_NEED_TEXTURE\", \"varying vec4 v_srcClipRects;\", \"varying vec4 v_bitmapSizeAndIndex;\", \"varying vec2 v_v2TexCoord;\", \"#endif // COS1526_NEED_TEXTURE\", \"\", \"void FragmentTransform( out vec4 color ) \"").Append(indent.CreateSimpleBlock("\"\"", 1, '{', '}'));
            // Maps the texture coordinate into the clip rectangle, with pixel values divided by
            // the bitmap size, and clamps the result to 0..1. Example: bitmap height 200, clip x
            // 50 and z 150, and texture y 0.5 give (0.5 - 0.25) / 0.5 = 0.5. The index is w plus
            // 0.5 truncated, so 0.7 becomes 1.
            sb.Append(indent.String).Append("\"     float sampledY = max( 0.0, min( 1.0, (v_v2TexCoord.y - (v_srcClipRects.x / v_bitmapSizeAndIndex.y)) / ((v_srcClipRects.z - v_srcClipRects.x) / v_bitmapSizeAndIndex.y) ) );\",").Append(indent.String).Append("\"     float sampledU = max( 0.0, min( 1.0, (v_v2TexCoord.x - (v_srcClipRects.y / v_bitmapSizeAndIndex.x)) / ((v_srcClipRects.w - v_srcClipRects.y) / v_bitmapSizeAndIndex.x) ) );\",").Append(indent.String).Append("\"     float floatIndex = v_bitmapSizeAndIndex.w;\",").Append(indent.String).Append("\"     int index = int(floatIndex + 0.5);\",");
            // Only index 0 samples COS1526_SAMPLER_0. Each of r, g and b is raised to the power
            // 1/2.2 while alpha passes unchanged, so a red of 0.25 becomes about 0.53.
            sb.Append(indent.String).Append("\"    if( index == 0 ) {\",").Append(indent.OpenBlock(1, '{')).Append(indent.String).Append("\"         vec4 cData = texture2D(COS1526_SAMPLER_0, vec2(sampledU, sampledY)); color = vec4( pow( cData.x, 1.0 / 2.2 ), pow( cData.y, 1.0 / 2.2 ), pow( cData.z, 1.0 / 2.2 ), cData.w );\",").Append(indent.String).Append("\"\",").Append(indent.String).Append("\"\"").Append(indent.CloseBlock(1, '}'));
            sb.Append(indent.String).Append("\"}\" ]");
            sb.Append(indent.CloseBlock(2,'}'));
        }
        void createFragmentShaderSource_Glyphs( StringBuilder sb, Indent indent ) {
            // The glyphs entry holds a code_params object of name mappings, followed by the
            // GlyphFragmentFunc code array.
            sb.Append(indent.String).Append("glyphs: {").Append(indent.OpenBlock(1, '{'));
            sb.Append(indent.String).Append("code_params : ").Append(indent.OpenBlock(1, '{'));
            // Sampler 0 and 1 are declared only under COS1526_USE_FP16_TEXTURES. The else branch
            // adds nothing.
            sb.Append(indent.String).Append("\"#ifdef COS1526_USE_FP16_TEXTURES\",");
            sb.Append(indent.String).Append("\"    uniform sampler2D COS1526_SAMPLER_0;\",").Append(indent.String).Append("\"    uniform sampler2D COS1526_SAMPLER_1;\",").Append(indent.String).Append("\"#else\",").Append(indent.String).Append("\"#endif\",");
            sb.Append(indent.String).Append("\"uniform int u_rmRenderMode;\",");
            // Adds one entry per MeshAttributes value, in the order Enum.GetValues returns (by
            // underlying value). Each entry maps the attribute name to itself and adds a location
            // key whose value is the name with _location appended.
            foreach( ShaderBase.MeshAttributes attribute in Enum.GetValues(typeof(ShaderBase.MeshAttributes)) ) {
                string attributeName = ShaderBase.GetAttributeName( attribute );
                sb.Append(indent.String).Append("\"attribute_").Append(EnumAnalyzer<ShaderBase.MeshAttributes>.WriteTypeAndValueString( attribute )).Append("\" : ").Append(indent.OpenBlock(1, '{'))
                    .Append(indent.String).Append("\"").Append(attributeName).Append("\" : \"").Append(attributeName).Append("\",")
                    .Append(indent.String).Append("\"location\" : \"").Append(attributeName).Append("_location\"")
                    .Append(indent.CloseBlock(2,'}'));
            }
            // Same pattern for MeshUniforms, but without a location key.
            foreach( ShaderBase.MeshUniforms uniform in Enum.GetValues(typeof(ShaderBase.MeshUniforms)) ) {
                string uniformName = ShaderBase.GetUniformName( uniform );
                sb.Append(indent.String).Append("\"uniform_").Append(EnumAnalyzer<ShaderBase.MeshUniforms>.WriteTypeAndValueString( uniform )).Append("\" : ").Append(indent.OpenBlock(1, '{'))
                    .Append(indent.String).Append("\"").Append(uniformName).Append("\" : \"").Append(uniformName).Append("\",")
                    .Append(indent.CloseBlock(2,'}'));
            }
            // Fixed entries follow. Glyph attribute and sampler names map to themselves.
            // RenderMode and ShaderFlags members use combined keys, so RenderModeClipper maps to
            // RenderMode.Clipper.
            sb.Append(indent.String).Append("\"").Append("lcs2TexCoordsAndIndex").Append("\" : \"").Append("lcs2TexCoordsAndIndex").Append("\",")
                .Append(indent.String).Append("\"").Append("v2GlyphPos").Append("\" : \"").Append("v2GlyphPos").Append("\",")
                .Append(indent.String).Append("\"").Append("COS1526_SAMPLER_0").Append("\" : \"").Append("COS1526_SAMPLER_0").Append("\",")
                .Append(indent.String).Append("\"").Append("COS1526_SAMPLER_1").Append("\" : \"").Append("COS1526_SAMPLER_1").Append("\",")
                .Append(indent.String).Append("\"").Append("COS1526_SAMPLER_2").Append("\" : \"").Append("COS1526_SAMPLER_2").Append("\"")
                .Append(indent.String).Append("\"").Append("RenderMode").Append("Clipper").Append("\" : \"").Append("RenderMode").Append('.').Append("Clipper").Append("\",")
                .Append(indent.String).Append("\"").Append("RenderMode").Append("Renderer").Append("\" : \"").Append("RenderMode").Append('.').Append("Renderer").Append("\",")
                .Append(indent.String).Append("\"").Append("RenderMode").Append("Glyph").Append("\" : \"").Append("RenderMode").Append('.').Append("Glyph").Append("\",")
                .Append(indent.String).Append("\"").Append("RenderMode").Append("Image").Append("\" : \"").Append("RenderMode").Append('.').Append("Image").Append("\",")
                .Append(indent.String).Append("\"").Append("RenderMode").Append("None").Append("\" : \"").Append("RenderMode").Append('.').Append("None").Append("\"")
                .Append(indent.String).Append("\"").Append("ShaderFlags").Append("None").Append("\" : \"").Append("ShaderFlags").Append('.').Append("None").Append("\",")
                .Append(indent.String).Append("\"").Append("ShaderFlags").Append("Texture").Append("\" : \"").Append("ShaderFlags").Append('.').Append("Texture").Append("\",")
                .Append(indent.String).Append("\"").Append("ShaderFlags").Append("Light").Append("\" : \"").Append("ShaderFlags").Append('.').Append("Light").Append("\",")
                .Append(indent.String).Append("\"").Append("ShaderFlags").Append("Color").Append("\" : \"").Append("ShaderFlags").Append('.').Append("Color").Append("\",");
            sb.Append(indent.CloseBlock(1, '}'));
            // GlyphFragmentFunc discards the fragment when the varying's z is 0.0. Otherwise the
            // color is white, with alpha taken from the first channel of COS1526_SAMPLER_1.
            sb.Append(indent.String).Append("code : [ \"void GlyphFragmentFunc(inout vec4 color)\", \"{\", \"    if(v_2TexCoordsAndFragColor.z == 0.0)\", \"        discard;\", \"    else\", \"        color = vec4( 1, 1, 1, texture2D(COS1526_SAMPLER_1, v_2TexCoordsAndFragColor.xy).x );\", \"}\" ]");
            sb.Append(indent.CloseBlock(2,'}'));
        }
        #endregion

        #region Private Shader Creation Helpers

        /// <summary>
        /// Scans the list in creation order and returns the first match, or -1 if there is none.
        /// GetCreateShaderForType keeps types unique, so the first match is the only one.
        /// </summary>
        private int getShaderIndexForType( ShaderBase.ShaderType shaderType ) {
            for( int i = 0; i < m_basicShaders.Count; ++i ) {
                ShaderBase shader = m_basicShaders[i];
                if( shader.Type == shaderType )
                    return i;
            }

            return -1;
        }
        #endregion

        #region Writing shader elements
        /// <summary>
        /// Writes the vertex source in a script element whose id is VertexShaderName and whose type
        /// is x-shader/x-vertex.
        /// </summary>
        void createVertexShaderElement( XmlWriter writer, ShaderBase shader ) {
            writer.WriteStartElement( "script" );
            writer.WriteAttributeString( "id", shader.VertexShaderName );
            writer.WriteAttributeString( "type", "x-shader/x-vertex" );
            // shader text line
            StringBuilder sb = new StringBuilder();
            // The leading newline puts the source on its own line after the opening tag.
            sb.Append( '\n' );
            // vertex shader
            var indent = new Indent( 4, "Indent::WebGLShaderHandler::writeShader" );
            // Starting two levels deeper indents the source inside the script element.
            indent.More( 2 );
            shader.GetVertexShader( sb, indent );
            // WriteRaw passes the GLSL through without XML escaping, so characters such as < and &
            // appear unchanged.
            writer.WriteRaw( sb.ToString() );
            writer.WriteFullEndElement();
        }

        /// <summary>
        /// Same layout as createVertexShaderElement, but for the fragment source, with
        /// FragmentShaderName as the id and type x-shader/x-fragment.
        /// </summary>
        void createFragmentShaderElement( XmlWriter writer, ShaderBase shader ) {
            writer.WriteStartElement( "script" );
            writer.WriteAttributeString( "id", shader.FragmentShaderName );
            writer.WriteAttributeString( "type", "x-shader/x-fragment" );
            // shader text line
            StringBuilder sb = new StringBuilder();
            sb.Append( '\n' );
            // fragment shader
            Indent indent = new Indent( 4, "Indent::WebGLShaderHandler::writeShader" );
            indent.More( 2 );
            shader.GetFragmentShader( sb, indent );
            writer.WriteRaw( sb.ToString() );
            writer.WriteFullEndElement();
        }
        #endregion
    }
}
