/*
 * Builds a browser-side WebGL viewer as JavaScript text and writes it through an XmlWriter as one
 * script element, after any shader markup from the shader manager. The nested Settings supplies
 * element ids, variable names, embedding switches and numeric limits, and Verify must accept them
 * before anything is written. WriteAllContents calls the private Write methods in a fixed order,
 * and each appends one generated function to a shared StringBuilder using a single Indent whose
 * depth they all change. At run time the entry function initializes the context, loads the scene
 * into GPU buffers and starts a requestAnimationFrame loop.
 */
namespace WebAlvetor.ABCpdf12.Internal.WebGL {
	using System.Text;
	using System.Xml;
	using System;

	/// <summary>
	/// Holds the output writer, the shader manager, the settings and one Indent instance for a
	/// generation run. WriteAllContents is the only public entry and drives every other method in a
	/// fixed order. Every Write method appends to the StringBuilder that WriteAllContents passes
	/// in, except WriteScript, which hands the finished text to the writer.
	/// </summary>
	internal sealed class WebGLMainScript {
		/// <summary>
		/// Plain option holder read by the generator. Its strings name DOM element ids or
		/// JavaScript expressions that are pasted into the generated code as written, and its
		/// booleans pick which generated functions and data sources are emitted.
		/// </summary>
		public sealed class Settings {
			/// <summary>
			/// Defaults are depth testing off, unit scale on both axes, a clip range of 1 to 10 and
			/// the camera at z 3, which together pass the numeric checks in Verify. Every string
			/// starts as null and the viewport as the XRect default, so CanvasName,
			/// MainFunctionName, GeometryID and Viewport have to be assigned before Verify, which
			/// reads the three strings' Length directly.
			/// </summary>
			public Settings() {
				EnableDepthTest = false;
				ScaleX = ScaleY = 1.0;
				NearClip = 1.0;
				FarClip = 10.0;
				CameraPositionZ = 3.0;
			}
			/// <summary>
			/// Returns false when any of the three required names is empty, either scale is zero or
			/// negative, the viewport lacks a positive width or height, the near plane is not above
			/// zero, or the far plane is not beyond the near one. For example, near 1 with far 10
			/// passes, while near 2 with far 2 fails because FarClip must be strictly greater. The
			/// remaining strings are not checked here.
			/// </summary>
			public bool Verify() {
				bool retval = true;

				if (CanvasName.Length == 0 ||
						MainFunctionName.Length == 0 ||
						GeometryID.Length == 0 ||
						ScaleX <= 0 || ScaleY <= 0 ||
						Viewport.Height <= 0 || Viewport.Width <= 0 ||
						NearClip <= 0 || FarClip <= NearClip) {
					retval = false;
				}
				return retval;
			}
			/// <summary>
			/// Passed together with AssetFolderRelative to the shader manager only when shaders are
			/// written as external files; the embedded path does not use either.
			/// </summary>
			public string AssetFolder {
				get { return this.assetFolder; }
				set { this.assetFolder = value; }
			}
			public string AssetFolderRelative {
				get { return this.assetFolderRelative; }
				set { this.assetFolderRelative = value; }
			}
			/// <summary>
			/// Read twice: it decides the literal baked into the generated Initialize, which
			/// enables or disables DEPTH_TEST, and whether drawScene also clears the depth buffer
			/// each frame.
			/// </summary>
			public bool EnableDepthTest {
				get { return this.enableDepthTest; }
				set { this.enableDepthTest = value; }
			}
			/// <summary>
			/// Id of the canvas element that the generated Initialize looks up with getElementById
			/// before creating the WebGL context.
			/// </summary>
			public string CanvasName {
				get { return this.canvasName; }
				set { this.canvasName = value; }
			}
			/// <summary>
			/// Name given to the generated top-level function declaration; Verify requires it
			/// because an empty name would produce a function statement with no identifier.
			/// </summary>
			public string MainFunctionName {
				get { return this.mainFunctionName; }
				set { this.mainFunctionName = value; }
			}
			/// <summary>
			/// Id of the element whose innerHTML is parsed as the scene JSON when EmbeddedGeometry
			/// is set; Verify requires it to be non-empty even when GeometryVariable is used
			/// instead.
			/// </summary>
			public string GeometryID {
				get { return this.geometryID; }
				set { this.geometryID = value; }
			}
			/// <summary>
			/// JavaScript expression used as the scene data when EmbeddedGeometry is false. It is
			/// pasted verbatim, so it must evaluate to the parsed scene object at the moment the
			/// generated loader runs.
			/// </summary>
			public string GeometryVariable {
				get { return this.geometryVar; }
				set { this.geometryVar = value; }
			}
			/// <summary>
			/// Id and variable name handed to the shader manager for external shaders; neither is
			/// used when EmbeddedShaders is true.
			/// </summary>
			public string ShadersID {
				get { return this.shadersID; }
				set { this.shadersID = value; }
			}

			public string ShadersVariable {
				get { return this.shadersVar; }
				set { this.shadersVar = value; }
			}
			/// <summary>
			/// Chooses, in the generated convertFileContentsArray, between parsing JSON out of the
			/// GeometryID element and reading the GeometryVariable expression.
			/// </summary>
			public bool EmbeddedGeometry {
				get { return this.embedGeometry; }
				set { this.embedGeometry = value; }
			}
			/// <summary>
			/// When set, only the two hidden-image texture loaders are generated, InitMeshBuffers
			/// copies textures under their JSON field names instead of diffuse_texture and
			/// normalmap_texture, and convertFileContentsArray omits its texture_count variable.
			/// </summary>
			public bool TexturesAsHiddenImages {
				get { return this.texturesAsHiddenImages; }
				set { this.texturesAsHiddenImages = value; }
			}
			/// <summary>
			/// Used only by the external-texture loader: true parses the texture table from the
			/// TextureID element's innerHTML, false reads it from the TextureVariable expression.
			/// </summary>
			public bool EmbeddedJSONTextures {
				get { return this.embedJSONTextures; }
				set { this.embedJSONTextures = value; }
			}
			/// <summary>
			/// True makes the shader manager write shaders inline. The same flag is passed to the
			/// shader helper-function writer, so both outputs follow the same mode.
			/// </summary>
			public bool EmbeddedShaders {
				get { return this.embeddedShaders; }
				set { this.embeddedShaders = value; }
			}
			/// <summary>
			/// Element id of the embedded JSON texture table, pasted between double quotes into the
			/// generated getElementById call.
			/// </summary>
			public string TextureID {
				get { return this.textureID; }
				set { this.textureID = value; }
			}
			/// <summary>
			/// JavaScript expression that yields the texture table object when textures are not
			/// embedded.
			/// </summary>
			public string TextureVariable {
				get { return this.textureVar; }
				set { this.textureVar = value; }
			}
			/// <summary>
			/// Verify checks it for a positive width and height; the generated code sizes the
			/// canvas from the canvas's client size.
			/// </summary>
			public XRect Viewport {
				get { return this.viewport; }
				set { this.viewport = value; }
			}

			/// <summary>
			/// Horizontal and vertical scale factors, which Verify requires to be above zero.
			/// </summary>
			public double ScaleX {
				get { return this.scaleX; }
				set { this.scaleX = value; }
			}
			public double ScaleY {
				get { return this.scaleY; }
				set { this.scaleY = value; }
			}
			/// <summary>
			/// Near clip distance; Verify passes only when it is above zero and below FarClip.
			/// </summary>
			public double NearClip {
				get { return this.nearClip; }
				set { this.nearClip = value; }
			}
			public double FarClip {
				get { return this.farClip; }
				set { this.farClip = value; }
			}

			public double CameraPositionZ {
				get { return this.cameraPosZ; }
				set { this.cameraPosZ = value; }
			}
			public bool OrthoProjection {
				get { return orthoProjection; }
				set { orthoProjection = value; }
			}
			public bool DynamicView {
				get { return dynamicView; }
				set { dynamicView = value; }
			}
			/// <summary>
			/// Backing fields for the properties above; the strings stay null until assigned.
			/// </summary>
			string assetFolder, assetFolderRelative, canvasName;
			string mainFunctionName, geometryID, geometryVar;
			string shadersID, shadersVar, textureID, textureVar;
			bool enableDepthTest, embedGeometry;
			bool texturesAsHiddenImages, embedJSONTextures, embeddedShaders;
			XRect viewport;
			double scaleX, scaleY, nearClip, farClip, cameraPosZ;
			bool orthoProjection, dynamicView;
		}
		/// <summary>
		/// Stores references to the writer, shader manager and settings, so changes made to the
		/// Settings object before WriteAllContents still take effect. The Indent created here is
		/// the one every Write method shares.
		/// </summary>
		public WebGLMainScript(XmlWriter writer, WebGLShaderManager shaderManager, Settings settings) {
			this.writer = writer;
			this.shaderManager = shaderManager;
			this.settings = settings;
			indent = new Indent(4, " ");
		}
		/// <summary>
		/// Produces the whole output in one pass and returns false, having written nothing, when
		/// Verify rejects the settings. Shaders go straight to the writer first, so their markup
		/// comes before the script element. The JavaScript is collected in a StringBuilder and
		/// written only at the end by WriteScript. The append order fixes the order of definitions
		/// in the script: shader helper functions come after Initialize and before the material
		/// loaders, and the entry function comes last.
		/// </summary>
		public bool WriteAllContents() {
			if (!settings.Verify()) {
				return false;
			}

			// write shaders first so they show at the top of the file
			if (settings.EmbeddedShaders) {
				shaderManager.WriteEmbeddedShaders(writer);
			} else {
				shaderManager.WriteExternalShaders(writer, settings.ShadersID, settings.ShadersVariable, settings.AssetFolder, settings.AssetFolderRelative);
			}
			StringBuilder sb = new StringBuilder();
			// Raises the shared indent depth by two before any fragment is appended, and every
			// later fragment builds on this starting depth.
			indent.More(2);
			sb.Append('\n');
			// Most generated functions are var-assigned function expressions, so they exist only
			// once the script has run past their assignments. The entry function, a declaration
			// written last, finds them all only when it is called after the whole script has run.
			WriteEnums(sb);
			WriteSupportFunctions(sb);
			WriteInitialize(sb);
			shaderManager.AddAllShaderHelperFunctions(sb, indent, settings.EmbeddedShaders);
			WriteMaterialFunctions(sb);
			WriteVoidMaterial(sb);
			WriteMeshBounds(sb);
			WriteMeshBuffers(sb);
			WriteMergeObjectArray(sb);
			WriteConvertFileContents(sb);
			WriteCheckStats(sb);
			WriteAdjustViewPort(sb);
			WriteUpdateCamera(sb);
			WriteLoadSceneData(sb);
			WriteClearScene(sb);
			WriteRenderMesh(sb);
			WriteDrawScene(sb);
			WriteRenderLoop(sb);
			WriteMainFunction(sb);
			WriteScript(sb);
			return true;
		}
		/// <summary>
		/// The generated entry function wraps its work in WebGLHelpers.BeginObjectWait and
		/// EndObjectWait, creates a GeomRenderer, and calls Initialize, StartRendering and
		/// RenderAsync in that order. Initialize must come first because it obtains the context and
		/// creates RenderFlags, which StartRendering then sets Running on. RenderAsync loads the
		/// scene and schedules the first frame, and the render loop draws only while Running is
		/// true.
		/// </summary>
		void WriteMainFunction(StringBuilder sb) {
			sb.Append(indent.String).Append("function ").Append(settings.MainFunctionName).Append("() {").Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("WebGLHelpers.BeginObjectWait();");
			sb.Append(indent.String).Append("var demo = new GeomRenderer();");
			sb.Append(indent.String).Append("demo.Initialize();");
			sb.Append(indent.String).Append("StartRendering();");
			sb.Append(indent.String).Append("demo.RenderAsync();");
			sb.Append(indent.String).Append("WebGLHelpers.EndObjectWait();");
			sb.Append(indent.CloseBlock(1, '}'));
		}
		/// <summary>
		/// Emits a MeshAttributes object holding only INVALID as -1, and an EnumNames helper that
		/// returns the first key of object e whose value is strictly equal to v, or null when none
		/// matches. For example, EnumNames({A: 1, B: 2}, 2) yields "B". The four EnumAnalyzer calls
		/// then append their own JavaScript for the shader and geometry enums, and later fragments
		/// compare against those values through WriteTypeAndValueString on the same types.
		/// </summary>
		void WriteEnums(StringBuilder sb) {
			sb.Append(indent.String).Append("/// ENUMS ///");
			sb.Append(indent.String).Append("var MeshAttributes = {");
			sb.Append(indent.String).Append("INVALID: -1");
			sb.Append(indent.String).Append("};");
			sb.Append(indent.String).Append("var EnumNames = function (e, v) {");
			sb.Append(indent.String).Append("for (var k in e) {");
			sb.Append(indent.String).Append("if (e[k] === v) return k;");
			sb.Append(indent.String).Append("}");
			sb.Append(indent.String).Append("return null;");
			sb.Append(indent.String).Append("};");
			sb.Append('\n');
			EnumAnalyzer<ShaderBase.MeshAttributes>.WriteAsJavascipt(sb, indent);
			EnumAnalyzer<ShaderBase.MeshUniforms>.WriteAsJavascipt(sb, indent);
			EnumAnalyzer<GeometryBase.NormalAttributes>.WriteAsJavascipt(sb, indent);
			EnumAnalyzer<ShaderBase.LightTypes>.WriteAsJavascipt(sb, indent);
		}
		/// <summary>
		/// Emits the shared renderer state and InitShaders. This is captured as an alias of the
		/// renderer object because callbacks such as the resize listener and requestAnimationFrame
		/// run with a different this. InitShaders activates the program, then for each attribMap
		/// entry enables its location, binds its buffer and describes the layout. Normalized
		/// entries are read as normalized floats and integer entries as INT. All other entries are
		/// read as plain floats, and these also get an instancing divisor when desc.divisor is
		/// non-zero.
		/// </summary>
		void WriteSupportFunctions(StringBuilder sb) {
			sb.Append(indent.String).Append("/// SUPPORT FUNCTIONS ///");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("var This = this;");
			sb.Append(indent.String).Append("this.gl = null;");
			sb.Append(indent.String).Append("this.shader_info = null;");
			sb.Append(indent.String).Append("this.InitShaders = function (gl_context, program_info) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("gl_context.useProgram(program_info.shaderProgram);");
			sb.Append(indent.String).Append("for (const [attrib, desc] of Object.entries(program_info[\"attribMap\"])) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("gl_context.enableVertexAttribArray(desc.location);");
			sb.Append(indent.String).Append("gl_context.bindBuffer(gl_context.ARRAY_BUFFER, desc.buffer);");
			// More and Less surround each unbraced if or else body so that it sits one level
			// deeper than its condition. Each More is followed by a matching Less, so the shared
			// depth returns to where it was.
			sb.Append(indent.More(1)).Append("/// tell the shader how to get data from it");
			sb.Append(indent.Less(1, false)).Append("if (desc.normalized)");
			sb.Append(indent.More(1)).Append("gl_context.vertexAttribPointer(desc.location, desc.span, gl_context.FLOAT, true, 0, 0);");
			sb.Append(indent.Less(1, false)).Append("else if (desc.integer)");
			sb.Append(indent.More(1)).Append("gl_context.vertexAttribPointer(desc.location, desc.span, gl_context.INT, false, 0, 0);");
			sb.Append(indent.Less(1, false)).Append("else");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("gl_context.vertexAttribPointer(desc.location, desc.span, gl_context.FLOAT, false, 0, 0);");
			sb.Append(indent.String).Append("if (desc.divisor)");
			sb.Append(indent.More(1)).Append("gl_context.vertexAttribDivisor(desc.location, desc.divisor);");
			sb.Append(indent.Less(1, true));
			sb.Append(indent.CloseBlock(1, '}'));
			sb.Append(indent.CloseBlock(1, '}'));
			sb.Append(indent.CloseBlock(1, '}'));
			sb.Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>
		/// Emits the renderer's Initialize, Resize and RenderAsync. Initialize finds the canvas by
		/// CanvasName and creates the context through getWebGLContext, giving up with a console
		/// message when none is returned. It then creates an empty global RenderFlags object if
		/// none exists, fetches the program through ShaderController.GetInfo, binds its attributes
		/// with InitShaders and applies the depth-test choice. A window resize listener calls
		/// Resize through the This alias, which re-fits the viewport and marks the frame dirty.
		/// </summary>
		void WriteInitialize(StringBuilder sb) {
			sb.Append(indent.String).Append("this.Initialize = function() {");
			sb.Append(indent.OpenBlock(1, '{'));
			// CanvasName is inserted verbatim between double quotes, so it must not contain a
			// double quote, backslash or line break, or the generated string literal breaks.
			sb.Append(indent.String).Append("var canvas = document.getElementById(\"").Append(settings.CanvasName).Append("\");");
			sb.Append(indent.String).Append("this.gl = getWebGLContext(canvas);");
			sb.Append(indent.String).Append("this.canvas = canvas;");
			sb.Append(indent.String).Append("if (!this.gl) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("console.log(\"Failed to get the rendering context for WebGL\");").Append(indent.CreateSimpleBlock("return;", 1, '{', '}'));
			sb.Append(indent.String).Append("if (this.shader_info) console.log(\"All attributes: \" + this.gl.getProgramParameter(this.shader_info.shaderProgram, this.gl.ACTIVE_ATTRIBUTES));").Append(indent.CreateSimpleBlock("", 1, '{', '}'));
			sb.Append(indent.String).Append("if (typeof RenderFlags === 'undefined')");
			sb.Append(indent.More(1)).Append("RenderFlags = new Object();");
			sb.Append(indent.Less(1, true));
			sb.Append(indent.CloseBlock(2, '}'));
			// shaders
			sb.Append(indent.String).Append("this.shader_info = ShaderController.GetInfo();");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("this.gl.useProgram(this.shader_info.shaderProgram);");
			sb.Append(indent.String).Append("this.InitShaders(this.gl, this.shader_info);");
			sb.Append(indent.CloseBlock(2, '}'));
			sb.Append(indent.String).Append("var depth_enabled =");
			// The depth choice is fixed at generation time as a true or false literal. The next
			// statement indexes gl with "enable" or "disable" to call the matching method on
			// DEPTH_TEST.
			sb.Append(indent.More(1)).Append(settings.EnableDepthTest ? "true" : "false").Append(";");
			sb.Append(indent.Less(1, true));
			sb.Append(indent.String).Append("this.gl[depth_enabled ? \"enable\" : \"disable\"](this.gl.DEPTH_TEST);");
			sb.Append(indent.String).Append("this.Resize = function() {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("AdjustViewPort(This.canvas.clientWidth, This.canvas.clientHeight);");
			sb.Append(indent.String).Append("RenderFlags.Dirty = true;");
			sb.Append(indent.CloseBlock(2, '}'));
			sb.Append(indent.String).Append("this.RenderAsync = function() {");
			sb.Append(indent.OpenBlock(1, '{'));
			// The fresh array passed in receives the scene through convertFileContentsArray. The
			// returned scene, or null when nothing loaded, is stored as settings_json, which the
			// render loop later hands to drawScene.
			sb.Append(indent.String).Append("This.settings_json = LoadSceneData(new Array());");
			sb.Append(indent.String).Append("This.requestID = window.requestAnimationFrame(This.Render);");
			sb.Append(indent.CloseBlock(2, '}'));
			sb.Append(indent.String).Append("window.addEventListener(\"resize\", function () { This.Resize(); });");
			sb.Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>
		/// Generated loader for hidden-image mode. It finds an img element by id and returns null
		/// when there is none. Otherwise it uploads that element into a new RGBA texture with
		/// mirrored repeat on both axes and builds mipmaps. The statement from
		/// ShaderBase.GetTextureUnit for the diffuse uniform is placed before the texture is
		/// created.
		/// </summary>
		void WriteTextureAsHiddenImage(StringBuilder sb) {
			sb.Append(indent.String).Append("var InitMeshMaterial_TextureAsHiddenImage = function (gl, image_shadername, mat_contender) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("var imageelement = document.getElementById(image_shadername); /// Image");
			sb.Append(indent.String).Append("if (imageelement == null) return null;");
			sb.Append(indent.String).Append("var ").Append(ShaderBase.GetTextureUnit(ShaderBase.MeshUniforms.DiffuseTexture)).Append(";");
			sb.Append(indent.String).Append("var texture = gl.createTexture();");
			sb.Append(indent.String).Append("gl.bindTexture(gl.TEXTURE_2D, texture);");
			sb.Append(indent.String).Append("gl.texImage2D(gl.TEXTURE_2D, 0, gl.RGBA, gl.RGBA, gl.UNSIGNED_BYTE, imageelement);");
			sb.Append(indent.String).Append("gl.texParameteri(gl.TEXTURE_2D, gl.TEXTURE_WRAP_S, gl.MIRRORED_REPEAT);");
			sb.Append(indent.String).Append("gl.texParameteri(gl.TEXTURE_2D, gl.TEXTURE_WRAP_T, gl.MIRRORED_REPEAT);");
			sb.Append(indent.String).Append("gl.generateMipmap(gl.TEXTURE_2D);");
			sb.Append(indent.String).Append("return texture;");
			sb.Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>
		/// Same steps as the hidden-image diffuse loader, but it uses the normal-map texture unit
		/// statement and clamps both axes to the edge instead of mirroring, so coordinates outside
		/// 0 to 1 reuse the border texels rather than a mirrored copy.
		/// </summary>
		void WriteNormalMapAsHiddenImage(StringBuilder sb) {
			sb.Append(indent.String).Append("var InitMeshMaterial_NormalMapAsHiddenImage = function (gl, image_shadername, mat_contender) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("var imageelement = document.getElementById(image_shadername); /// Image");
			sb.Append(indent.String).Append("if (imageelement == null) return null;");
			sb.Append(indent.String).Append("var ").Append(ShaderBase.GetTextureUnit(ShaderBase.MeshUniforms.NormalMap)).Append(";");
			sb.Append(indent.String).Append("var texture = gl.createTexture();");
			sb.Append(indent.String).Append("gl.bindTexture(gl.TEXTURE_2D, texture);");
			sb.Append(indent.String).Append("gl.texImage2D(gl.TEXTURE_2D, 0, gl.RGBA, gl.RGBA, gl.UNSIGNED_BYTE, imageelement);");
			sb.Append(indent.String).Append("gl.texParameteri(gl.TEXTURE_2D, gl.TEXTURE_WRAP_S, gl.CLAMP_TO_EDGE);");
			sb.Append(indent.String).Append("gl.texParameteri(gl.TEXTURE_2D, gl.TEXTURE_WRAP_T, gl.CLAMP_TO_EDGE);");
			sb.Append(indent.String).Append("gl.generateMipmap(gl.TEXTURE_2D);");
			sb.Append(indent.String).Append("return texture;");
			sb.Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>
		/// Shared helper for the non-hidden modes. Given a material, it passes the material's
		/// Image.Data string to UtilBase.CreateShaderImageTexture and returns that texture; given a
		/// null material, it returns null.
		/// </summary>
		void WriteSingleMeshMaterial(StringBuilder sb) {
			sb.Append(indent.String).Append("var InitSingleMeshMaterial = function(gl, material_shadername, mat_contender) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("if(material_shadername != null) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("var image_data_str = material_shadername.Image.Data;");
			sb.Append(indent.More(1)).Append("return UtilBase.CreateShaderImageTexture(gl, image_data_str);");
			sb.Append(indent.Less(1, true));
			sb.Append(indent.CloseBlock(1, '}'));
			sb.Append(indent.String).Append("return null;");
			sb.Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>
		/// Generated diffuse loader; a null material yields the shared SingleWhiteRGBTexture.
		/// Otherwise it builds the texture through InitSingleMeshMaterial, then sets mirrored
		/// repeat, a NEAREST_MIPMAP_LINEAR minification filter and mipmaps. It unbinds TEXTURE_2D
		/// afterwards so later texture calls cannot alter this texture. The texture is stored on
		/// mat_contender under the DiffuseTexture JSON field name and also returned.
		/// </summary>
		void WriteSingleMeshDiffuseMaterial(StringBuilder sb) {
			sb.Append(indent.String).Append("var InitSingleMeshDiffuseMaterial = function(gl, material_shadername, mat_contender) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("if(material_shadername == null) return SingleWhiteRGBTexture;");
			sb.Append(indent.String).Append("var ").Append(ShaderBase.GetTextureUnit(ShaderBase.MeshUniforms.DiffuseTexture)).Append(";");
			sb.Append(indent.String).Append("var texture = InitSingleMeshMaterial(gl, material_shadername, mat_contender);");
			sb.Append(indent.String).Append("gl.bindTexture(gl.TEXTURE_2D, texture);");
			sb.Append(indent.String).Append("gl.pixelStorei(gl.UNPACK_FLIP_Y_WEBGL, true);");
			sb.Append(indent.String).Append("gl.texParameteri(gl.TEXTURE_2D, gl.TEXTURE_WRAP_S, gl.MIRRORED_REPEAT);");
			sb.Append(indent.String).Append("gl.texParameteri(gl.TEXTURE_2D, gl.TEXTURE_WRAP_T, gl.MIRRORED_REPEAT);");
			sb.Append(indent.String).Append("gl.texParameteri(gl.TEXTURE_2D, gl.TEXTURE_MIN_FILTER, gl.NEAREST_MIPMAP_LINEAR);");
			sb.Append(indent.String).Append("gl.generateMipmap(gl.TEXTURE_2D);");
			sb.Append(indent.String).Append("gl.bindTexture(gl.TEXTURE_2D, null);");
			sb.Append(indent.String).Append("mat_contender.").Append(JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.DiffuseTexture)).Append(" = texture;");
			sb.Append(indent.String).Append("return texture");
			sb.Append(indent.More(1)).Append(";");
			sb.Append(indent.Less(1, true));
			sb.Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>
		/// Generated normal-map loader that follows the diffuse one, but with clamp-to-edge
		/// wrapping and no explicit minification filter. A null material returns
		/// SingleWhiteRGBTexture, and the result is stored on mat_contender under the fixed
		/// property NormalMapTexture rather than a JSON field name.
		/// </summary>
		void WriteSingleMeshNormalMap(StringBuilder sb) {
			sb.Append(indent.String).Append("var InitSingleMeshNormalMap = function(gl, material_shadername, mat_contender) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("if(material_shadername == null) return SingleWhiteRGBTexture;");
			sb.Append(indent.String).Append("var ").Append(ShaderBase.GetTextureUnit(ShaderBase.MeshUniforms.NormalMap)).Append(";");
			sb.Append(indent.String).Append("var texture = InitSingleMeshMaterial(gl, material_shadername, mat_contender);");
			sb.Append(indent.String).Append("gl.bindTexture(gl.TEXTURE_2D, texture);");
			sb.Append(indent.String).Append("gl.pixelStorei(gl.UNPACK_FLIP_Y_WEBGL, true);");
			sb.Append(indent.String).Append("gl.texParameteri(gl.TEXTURE_2D, gl.TEXTURE_WRAP_S, gl.CLAMP_TO_EDGE);");
			sb.Append(indent.String).Append("gl.texParameteri(gl.TEXTURE_2D, gl.TEXTURE_WRAP_T, gl.CLAMP_TO_EDGE);");
			sb.Append(indent.String).Append("gl.generateMipmap(gl.TEXTURE_2D);");
			sb.Append(indent.String).Append("gl.bindTexture(gl.TEXTURE_2D, null);");
			sb.Append(indent.String).Append("mat_contender.NormalMapTexture = texture;");
			sb.Append(indent.String).Append("return texture");
			sb.Append(indent.More(1)).Append(";");
			sb.Append(indent.Less(1, true));
			sb.Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>
		/// Generated loader for materials that carry separate Diffuse and NormalMap entries. The
		/// diffuse texture goes onto mat_contender, and a random id is put on both texture and
		/// material only when Diffuse has an Image. Math.random() lies in [0, 1), so the floor of
		/// random times 90000001 plus 10000000 runs from 10000000 to 100000000; for example, 0.5
		/// gives 55000000. The function returns the normal-map texture, which defaults to
		/// ZeroRGBTexture, so callers reach the diffuse texture through mat_contender.
		/// </summary>
		void WriteTextureAsJSON(StringBuilder sb) {
			sb.Append(indent.String).Append("var InitSingleMeshMaterial_TextureAsJSON = function(gl, material_shadername, mat_contender) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("mat_contender.").Append(JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.DiffuseTexture)).Append(" = InitSingleMeshDiffuseMaterial(gl, material_shadername.Diffuse, mat_contender);");
			sb.Append(indent.String).Append("var uid = Math.floor(Math.random() * 90000001 + 10000000); /// unique identifier of the current static object");
			sb.Append(indent.String).Append("if(material_shadername.Diffuse != null");
			sb.Append(indent.More(1)).Append("&& material_shadername.Diffuse.Image != null");
			sb.Append(indent.Less(1, false)).Append(") {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("mat_contender.").Append(JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.DiffuseTexture)).Append(".uid = uid;");
			sb.Append(indent.String).Append("mat_contender.uid = uid;");
			sb.Append(indent.CloseBlock(2, '}'));
			sb.Append(indent.String).Append("var normalmap_texture = ZeroRGBTexture;");
			sb.Append(indent.String).Append("if(material_shadername.NormalMap) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("normalmap_texture = InitSingleMeshNormalMap(gl, material_shadername.NormalMap, mat_contender);");
			sb.Append(indent.CloseBlock(1, '}'));
			sb.Append(indent.String).Append("return normalmap_texture;");
			sb.Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>
		/// Variant for materials that are themselves the diffuse image: the whole material goes to
		/// the diffuse loader, and the id is attached only when the material and its Image are
		/// non-null. Like the JSON variant, it returns the normal-map texture or ZeroRGBTexture and
		/// leaves the diffuse texture reachable through mat_contender.
		/// </summary>
		void WriteSimpleImage(StringBuilder sb) {
			sb.Append(indent.String).Append("var InitSingleMeshMaterial_SimpleImage = function(gl, material_shadername, mat_contender) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("var diffuse_texture = InitSingleMeshDiffuseMaterial(gl, material_shadername, mat_contender);");
			sb.Append(indent.String).Append("var uid = Math.floor(Math.random() * 90000001 + 10000000); /// unique identifier of the current static object");
			sb.Append(indent.String).Append("if(material_shadername != null");
			sb.Append(indent.More(1)).Append("&& material_shadername.Image != null");
			sb.Append(indent.Less(1, false)).Append(") {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("diffuse_texture.uid = uid;");
			sb.Append(indent.String).Append("mat_contender.uid = uid;");
			sb.Append(indent.CloseBlock(2, '}'));
			sb.Append(indent.String).Append("var normalmap_texture = ZeroRGBTexture;");
			sb.Append(indent.String).Append("if(material_shadername.NormalMap) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("normalmap_texture = InitSingleMeshNormalMap(gl, material_shadername.NormalMap, mat_contender);");
			sb.Append(indent.CloseBlock(1, '}'));
			sb.Append(indent.String).Append("return normalmap_texture;");
			sb.Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>
		/// Generated loader for textures held in a separate table keyed by image name. The texture
		/// starts as a 1x1 opaque white pixel, so it can be bound at once. An Image load listener
		/// later replaces it with the decoded picture, sets wrapping and filtering and builds
		/// mipmaps. The listener is attached before src is assigned, so it is in place before
		/// loading begins, and the texture is returned before the image finishes loading. Width and
		/// Height come from mat_contender.Diffuse.Image, parsed in base 10, and default to 1 when
		/// absent.
		/// </summary>
		void WriteTextureAsExternal(StringBuilder sb) {
			sb.Append(indent.String).Append("var InitSingleMeshMaterial_TextureAsExternal = function (gl, image_shadername, mat_contender)");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("var temporary_class = null;");
			sb.Append(indent.String).Append("var image_key = image_shadername;");
			if (settings.EmbeddedJSONTextures) {
				sb.Append(indent.String).Append("temporary_class = JSON.parse(document.getElementById(\"").Append(settings.TextureID).Append("\").innerHTML);");
			} else {
				// TextureVariable is pasted as a raw expression, and whatever it evaluates to when
				// the loader runs is indexed by the image key.
				sb.Append(indent.String).Append("temporary_class = " + settings.TextureVariable + ";");
			}
			sb.Append(indent.String).Append("var image_data_str = temporary_class[image_key].Data;");
			sb.Append(indent.String).Append("const width_value = (mat_contender.Diffuse.Image.hasOwnProperty('Width')) ? ");
			sb.Append(indent.String).Append("parseInt(mat_contender.Diffuse.Image.Width.Value, 10) : 1;");
			sb.Append(indent.String).Append("const height_value = (mat_contender.Diffuse.Image.hasOwnProperty('Height')) ? ");
			sb.Append(indent.String).Append("parseInt(mat_contender.Diffuse.Image.Height.Value, 10) : 1;");
			sb.Append(indent.String).Append("var ").Append(ShaderBase.GetTextureUnit(ShaderBase.MeshUniforms.DiffuseTexture)).Append(";");
			sb.Append(indent.String).Append("var texture = gl.createTexture();");
			sb.Append(indent.String).Append("gl.bindTexture(gl.TEXTURE_2D, texture);");
			sb.Append(indent.String).Append("gl.texImage2D(gl.TEXTURE_2D, 0, gl.RGBA, 1, 1, 0, gl.RGBA, gl.UNSIGNED_BYTE, new Uint8Array([255, 255, 255, 255]));");
			sb.Append(indent.String).Append("const texImage = new Image();");
			sb.Append(indent.String).Append("texImage.width = width_value;");
			sb.Append(indent.String).Append("texImage.height = height_value;");
			sb.Append(indent.String).Append("/// waits until the image is fully loaded");
			sb.Append(indent.String).Append("texImage.addEventListener('load', function () {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("/// execute any action");
			sb.Append(indent.String).Append("gl.bindTexture(gl.TEXTURE_2D, texture);");
			sb.Append(indent.String).Append("gl.texImage2D(gl.TEXTURE_2D, 0, gl.RGBA, gl.RGBA, gl.UNSIGNED_BYTE, texImage);");
			sb.Append(indent.String).Append("gl.texParameteri(gl.TEXTURE_2D, gl.TEXTURE_WRAP_S, gl.MIRRORED_REPEAT);");
			sb.Append(indent.String).Append("gl.texParameteri(gl.TEXTURE_2D, gl.TEXTURE_WRAP_T, gl.MIRRORED_REPEAT);");
			sb.Append(indent.String).Append("gl.texParameteri(gl.TEXTURE_2D, gl.TEXTURE_MIN_FILTER, gl.NEAREST_MIPMAP_LINEAR);");
			sb.Append(indent.String).Append("gl.generateMipmap(gl.TEXTURE_2D);");
			sb.Append(indent.String).Append("});");
			sb.Append(indent.String).Append("texImage.src = image_data_str; return texture;");
			sb.Append(indent.CloseBlock(1, '}'));
			sb.Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>
		/// Hidden-image mode emits only the two element-based loaders and returns early. Every
		/// other mode emits the six data-based loaders, starting with InitSingleMeshMaterial, which
		/// the diffuse and normal-map loaders call.
		/// </summary>
		void WriteMaterialFunctions(StringBuilder sb) {
			if (settings.TexturesAsHiddenImages) {
				WriteTextureAsHiddenImage(sb);
				WriteNormalMapAsHiddenImage(sb);
				return;
			}
			WriteSingleMeshMaterial(sb);
			WriteSingleMeshDiffuseMaterial(sb);
			WriteSingleMeshNormalMap(sb);
			WriteTextureAsJSON(sb);
			WriteSimpleImage(sb);
			WriteTextureAsExternal(sb);
		}
		void WriteVoidMaterial(StringBuilder sb) {
			sb.Append(indent.String).Append("var InitMeshVoidMaterial = function(gl, geometry_class, input_meshclass){");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("var mat_contender = new Object();");
			sb.Append(indent.String).Append("mat_contender.uid = geometry_class.uid;");
			sb.Append(indent.String).Append("if (input_meshclass != null) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("mat_contender.Diffuse = new Object();");
			sb.Append(indent.String).Append("mat_contender.Diffuse.Image = new Object();");
			sb.Append(indent.String).Append("mat_contender.Diffuse.Image.Data = null;");
			sb.Append(indent.String).Append("mat_contender.NormalMap = new Object();");
			sb.Append(indent.String).Append("mat_contender.NormalMap.Image = new Object();");
			sb.Append(indent.String).Append("mat_contender.NormalMap.Image.Data = null;");
			sb.Append(indent.String).Append("input_meshclass.mat_object = mat_contender;");
			sb.Append(indent.String).Append("return true;");
			sb.Append(indent.CloseBlock(1, '}'));
			sb.Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>
		/// Looks up each JSON field name once in C# and splices it into the generated
		/// getMeshMinMaxBounds, so the generated property names follow JSONUtils. The generated
		/// function returns null when the mesh has no normals field. Otherwise it returns a fresh
		/// result object with empty arrays and nulls for the named fields. When the mesh also has
		/// indices, it walks the positions three floats at a time, widening min_bounds and
		/// max_bounds from infinity and negative infinity, and records the vertex and index counts.
		/// </summary>
		void WriteMeshBounds(StringBuilder sb) {
			string normals, positions, normalmap, mesh_attributes, shader_name, indices, geom_type;
			geom_type = JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.GeometryType);
			mesh_attributes = JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.MeshAttributes);
			shader_name = JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.Shader);
			indices = JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.Indices);
			positions = JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.Positions);
			normals = JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.Normals);
			normalmap = JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.NormalAttributes);
			JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.NormalIndices);
			string color = JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.Colors);
			string color_map = JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.ColorIndices);
			sb.Append(indent.String).Append("var getMeshMinMaxBounds = function(mesh_object) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("if(mesh_object.").Append(normals).Append(") {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("var min_bounds =");
			sb.Append(indent.More(1)).Append("SimpleMath.Vector3.Conv(SimpleMath.Vector3.INFINITY);");
			sb.Append(indent.Less(1, false)).Append("var max_bounds =");
			sb.Append(indent.More(1)).Append("SimpleMath.Vector3.Conv(SimpleMath.Vector3.NEGINFINITY);");
			sb.Append(indent.Less(1, true));
			sb.Append(indent.String).Append("var result = new Object();");
			sb.Append(indent.String).Append("result.").Append(geom_type).Append(" = null;");
			sb.Append(indent.String).Append("result.").Append(shader_name).Append(" = null;");
			sb.Append(indent.String).Append("result.").Append(mesh_attributes).Append(" = new Object();");
			sb.Append(indent.String).Append("result.").Append(color).Append(" = null;");
			sb.Append(indent.String).Append("result.").Append(color_map).Append(" = new Array();");
			sb.Append(indent.String).Append("result.").Append(positions).Append(" = new Array();");
			sb.Append(indent.String).Append("result.").Append(indices).Append(" = new Array();");
			sb.Append(indent.String).Append("var v = 0;");
			sb.Append(indent.String).Append("if(mesh_object.").Append(indices).Append(" != null) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("var vertex_count = 0;");
			sb.Append(indent.String).Append("for (v = 0; v < mesh_object.").Append(positions).Append(".length; v += 3) {");
			// Each step of 3 reads one x, y, z point: a positions array of 9 floats gives v = 0, 3
			// and 6 and a vertex_count of 3.
			sb.Append(indent.More(8)).Append("var point = SimpleMath.Vector3.FromArray(mesh_object.").Append(positions).Append(", v);");
			sb.Append(indent.String).Append("SimpleMath.Vector3.Extend(min_bounds, max_bounds, point, mesh_object.").Append(positions).Append(".length); ++vertex_count; }");
			sb.Append(indent.Less(8, true));
			sb.Append(indent.String).Append("/// normals");
			// With per-mesh normals, the single normal stored first in the array is used;
			// otherwise the three values starting at the current v are taken.
			sb.Append(indent.String).Append("if(mesh_object.").Append(normalmap).Append(" == ").Append(EnumAnalyzer<GeometryBase.NormalAttributes>.WriteTypeAndValueString(GeometryBase.NormalAttributes.PerMesh)).Append(") {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("result.normal = [mesh_object.").Append(normals).Append("[0], mesh_object.").Append(normals).Append("[1], mesh_object.").Append(normals).Append("[2]];");
			sb.Append(indent.CloseBlock(1, '}'));
			sb.Append(indent.String).Append("else");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("result.normal = [mesh_object.").Append(normals).Append("[v], mesh_object.").Append(normals).Append("[v + 1], mesh_object.").Append(normals).Append("[v + 2]];");
			sb.Append(indent.CloseBlock(1, '}'));
			sb.Append(indent.String).Append("result.min_bounds = min_bounds;");
			sb.Append(indent.String).Append("result.max_bounds = max_bounds;");
			sb.Append(indent.String).Append("result.").Append(positions).Append("_count = vertex_count;");
			sb.Append(indent.String).Append("result.").Append(indices).Append("_count = mesh_object.").Append(indices).Append(".length;");
			sb.Append(indent.CloseBlock(2, '}'));
			sb.Append(indent.String).Append("return result;");
			sb.Append(indent.CloseBlock(2, '}'));
			sb.Append(indent.String).Append("return null;");
			sb.Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>
		/// Emits InitMeshBuffers, which turns one scene mesh into WebGL buffers and returns true,
		/// or false when the normal buffer could not be created. Positions are always uploaded;
		/// normals, tangents, bitangents, colours, texture coordinates and normal-map coordinates
		/// only when their arrays are non-empty. Each attribute's properties are named from
		/// ShaderBase.GetAttributeName, and RenderMesh binds buffers under the same names. After
		/// the vertex data, it copies texture references from the material, uploads the indices and
		/// recurses into children.
		/// </summary>
		void WriteMeshBuffers(StringBuilder sb) {
			string geom_type = JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.GeometryType);
			string display_name = JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.DisplayName);
			string attributes = JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.MeshAttributes);
			string uniforms = JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.MeshUniforms);
			string shader_name = JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.Shader);
			string diffuse = JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.DiffuseTexture);
			string material = JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.Material);
			sb.Append(indent.String).Append("var InitMeshBuffers = function(gl, mesh_object) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("var This = this;");
			sb.Append(indent.String).Append("var geom_type = String(mesh_object.").Append(geom_type).Append(");");
			sb.Append(indent.String).Append("var display_name = String(mesh_object.").Append(display_name).Append(");");
			sb.Append(indent.String).Append("var attributes = Object(mesh_object.").Append(attributes).Append(");");
			sb.Append(indent.String).Append("var uniforms = Object(mesh_object.").Append(uniforms).Append(");");
			sb.Append(indent.String).Append("var keys = ").Append(shader_name).Append(" + \",\" + ").Append(attributes).Append(" + \",\" + ").Append(uniforms).Append(";");
			sb.Append(indent.String).Append("var material = Object(mesh_object.").Append(material).Append(");");

			// positions
			string indices = JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.Indices);
			string positions = JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.Positions);
			// For an attribute name A, the generated properties are mesh_object.A_buffer,
			// A_buffer_data and A_buffer_count. RenderMesh binds mesh_object.A_buffer, so the
			// suffix here and there must stay the same.
			string positionBuffer = "mesh_object." + ShaderBase.GetAttributeName(ShaderBase.MeshAttributes.Position) + "_buffer";
			string positionData = positionBuffer + "_data";
			string positionCount = positionBuffer + "_count";
			sb.Append(indent.String).Append(positionBuffer).Append(" = gl.createBuffer();");
			sb.Append(indent.String).Append("var current_buffer = ").Append(positionBuffer).Append(";");
			sb.Append(indent.String).Append("var source_array = mesh_object.").Append(positions).Append(";");
			sb.Append(indent.String).Append(positionData).Append(" = new Float32Array(source_array);");
			// The value BindArray returns is kept as the position count and becomes the loop bound
			// for expanding normals, tangents, bitangents and colours below, so positions must be
			// handled first.
			sb.Append(indent.String).Append(positionCount).Append(" = This.BindArray(gl, mesh_object.").Append(positions).Append(", ").Append(positionData).Append(");");
			// Three floats per vertex: 12 position values give a vertex_count of 4, which
			// CheckStats sums and RenderMesh uses when drawing points.
			sb.Append(indent.String).Append("mesh_object.vertex_count = mesh_object.").Append(positions).Append(".length / 3;");

			// normals
			string normalBuffer = "mesh_object." + ShaderBase.GetAttributeName(ShaderBase.MeshAttributes.Normal) + "_buffer";
			string normalData = normalBuffer + "_data";
			string normalCount = normalBuffer + "_count";
			string normals = JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.Normals);
			string normalmap = JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.NormalAttributes);
			JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.NormalIndices);
			// Normals are expanded to one triple per vertex. With per-mesh normals, the first
			// triple is copied to every vertex, so [0, 0, 1] over 4 vertices becomes twelve floats
			// repeating 0, 0, 1. Otherwise each vertex copies its own triple from offset v times
			// 3.
			sb.Append(indent.String).Append("if(mesh_object.").Append(normals).Append(" && mesh_object.").Append(normals).Append(".length > 0) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append(normalBuffer).Append(" = gl.createBuffer();");
			sb.Append(indent.String).Append("var current_buffer = ").Append(normalBuffer).Append(";");
			sb.Append(indent.String).Append("var vertex_count = mesh_object.").Append(positions).Append(".length / 3;");
			sb.Append(indent.String).Append("var source_array = new Float32Array(vertex_count * 3);");
			sb.Append(indent.String).Append("var v = 0;");
			sb.Append(indent.String).Append("for (v = 0; v < ").Append(positionCount).Append("; ++v) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("if(mesh_object.").Append(normalmap).Append(" == ").Append(EnumAnalyzer<GeometryBase.NormalAttributes>.WriteTypeAndValueString(GeometryBase.NormalAttributes.PerMesh)).Append(") {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("source_array[v * 3] = mesh_object.").Append(normals).Append("[0];");
			sb.Append(indent.String).Append("source_array[v * 3 + 1] = mesh_object.").Append(normals).Append("[1];");
			sb.Append(indent.String).Append("source_array[v * 3 + 2] = mesh_object.").Append(normals).Append("[2];");
			sb.Append(indent.CloseBlock(1, '}'));
			sb.Append(indent.String).Append("else");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("source_array[v * 3] = mesh_object.").Append(normals).Append("[v * 3];");
			sb.Append(indent.String).Append("source_array[v * 3 + 1] = mesh_object.").Append(normals).Append("[v * 3 + 1];");
			sb.Append(indent.String).Append("source_array[v * 3 + 2] = mesh_object.").Append(normals).Append("[v * 3 + 2];");
			sb.Append(indent.CloseBlock(1, '}'));
			sb.Append(indent.CloseBlock(1, '}'));
			sb.Append(indent.String).Append("/// normals");
			sb.Append(indent.String).Append(normalData).Append(" = new Float32Array(source_array);");
			// Unlike positions, the expanded array is passed with null as the source argument, so
			// BindArray receives only the typed array.
			sb.Append(indent.String).Append(normalCount).Append(" = This.BindArray(gl, null, ").Append(normalData).Append(");");
			// Returning false here makes mergeObjectGeomArray log the mesh as invalid and leave it
			// out of the scene.
			sb.Append(indent.String).Append("if (current_buffer == null) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("console.log(\"Failed to create the normal buffer\");");
			sb.Append(indent.String).Append("return false;");
			sb.Append(indent.CloseBlock(1, '}'));
			sb.Append(indent.CloseBlock(2, '}'));

			// tangents
			string tangentBuffer = "mesh_object." + ShaderBase.GetAttributeName(ShaderBase.MeshAttributes.Tangent) + "_buffer";
			string tangentData = tangentBuffer + "_data";
			string tangentCount = tangentBuffer + "_count";
			string tangents = JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.Tangents);
			// Tangents follow the normal expansion exactly, including the per-mesh test on the
			// normal-attribute field, so a mesh with per-mesh normals also gets its first tangent
			// copied to every vertex.
			sb.Append(indent.String).Append("if(mesh_object.").Append(tangents).Append(" && mesh_object.").Append(tangents).Append(".length > 0) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append(tangentBuffer).Append(" = gl.createBuffer();");
			sb.Append(indent.String).Append("var current_buffer = ").Append(tangentBuffer).Append(";");
			sb.Append(indent.String).Append("var vertex_count = mesh_object.").Append(positions).Append(".length / 3;");
			sb.Append(indent.String).Append("var source_array = new Float32Array(vertex_count * 3);");
			sb.Append(indent.String).Append("var v = 0;");
			sb.Append(indent.String).Append("for (v = 0; v < ").Append(positionCount).Append("; ++v) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("if(mesh_object.").Append(normalmap).Append(" == ").Append(EnumAnalyzer<GeometryBase.NormalAttributes>.WriteTypeAndValueString(GeometryBase.NormalAttributes.PerMesh)).Append(") {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("source_array[v * 3] = mesh_object.").Append(tangents).Append("[0];");
			sb.Append(indent.String).Append("source_array[v * 3 + 1] = mesh_object.").Append(tangents).Append("[1];");
			sb.Append(indent.String).Append("source_array[v * 3 + 2] = mesh_object.").Append(tangents).Append("[2];");
			sb.Append(indent.CloseBlock(1, '}'));
			sb.Append(indent.String).Append("else");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("source_array[v * 3] = mesh_object.").Append(tangents).Append("[v * 3];");
			sb.Append(indent.String).Append("source_array[v * 3 + 1] = mesh_object.").Append(tangents).Append("[v * 3 + 1];");
			sb.Append(indent.String).Append("source_array[v * 3 + 2] = mesh_object.").Append(tangents).Append("[v * 3 + 2];");
			sb.Append(indent.CloseBlock(1, '}'));
			sb.Append(indent.CloseBlock(1, '}'));
			sb.Append(indent.String).Append("/// tangents");
			sb.Append(indent.String).Append(tangentData).Append(" = new Float32Array(source_array);");
			sb.Append(indent.String).Append(tangentCount).Append(" = This.BindArray(gl, null, ").Append(tangentData).Append(");");
			sb.Append(indent.CloseBlock(2, '}'));

			// bitangents
			string bitangentBuffer = "mesh_object." + ShaderBase.GetAttributeName(ShaderBase.MeshAttributes.Bitangent) + "_buffer";
			string bitangentData = bitangentBuffer + "_data";
			string bitangentCount = bitangentBuffer + "_count";
			string bitangents = JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.Bitangents);
			// Bitangents repeat the tangent expansion, keyed on the same per-mesh normal test.
			sb.Append(indent.String).Append("if(mesh_object.").Append(bitangents).Append(" && mesh_object.").Append(bitangents).Append(".length > 0) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append(bitangentBuffer).Append(" = gl.createBuffer();");
			sb.Append(indent.String).Append("var current_buffer = ").Append(bitangentBuffer).Append(";");
			sb.Append(indent.String).Append("var vertex_count = mesh_object.").Append(positions).Append(".length / 3;");
			sb.Append(indent.String).Append("var source_array = new Float32Array(vertex_count * 3);");
			sb.Append(indent.String).Append("var v = 0;");
			sb.Append(indent.String).Append("for (v = 0; v < ").Append(positionCount).Append("; ++v) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("if(mesh_object.").Append(normalmap).Append(" == ").Append(EnumAnalyzer<GeometryBase.NormalAttributes>.WriteTypeAndValueString(GeometryBase.NormalAttributes.PerMesh)).Append(") {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("source_array[v * 3] = mesh_object.").Append(bitangents).Append("[0];");
			sb.Append(indent.String).Append("source_array[v * 3 + 1] = mesh_object.").Append(bitangents).Append("[1];");
			sb.Append(indent.String).Append("source_array[v * 3 + 2] = mesh_object.").Append(bitangents).Append("[2];");
			sb.Append(indent.CloseBlock(1, '}'));
			sb.Append(indent.String).Append("else");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("source_array[v * 3] = mesh_object.").Append(bitangents).Append("[v * 3];");
			sb.Append(indent.String).Append("source_array[v * 3 + 1] = mesh_object.").Append(bitangents).Append("[v * 3 + 1];");
			sb.Append(indent.String).Append("source_array[v * 3 + 2] = mesh_object.").Append(bitangents).Append("[v * 3 + 2];");
			sb.Append(indent.CloseBlock(1, '}'));
			sb.Append(indent.CloseBlock(1, '}'));
			sb.Append(indent.String).Append("/// bitangents");
			sb.Append(indent.String).Append(bitangentData).Append(" = new Float32Array(source_array);");
			sb.Append(indent.String).Append(bitangentCount).Append(" = This.BindArray(gl, null, ").Append(bitangentData).Append(");");
			sb.Append(indent.CloseBlock(2, '}'));

			// colors
			string colorBuffer = "mesh_object." + ShaderBase.GetAttributeName(ShaderBase.MeshAttributes.Color) + "_buffer";
			string colorData = colorBuffer + "_data";
			string colorCount = colorBuffer + "_count";
			string colors = JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.Colors);
			string color_indices = JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.ColorIndices);
			// Colours use four floats per vertex. When there are no colour indices, or exactly
			// four values form one RGBA colour, that colour is copied to every vertex. Otherwise
			// vertex v takes the four values starting at color_indices[v] times 4. For example,
			// indices [0, 1, 1] over eight colour values give vertex 0 the first colour and
			// vertices 1 and 2 the values at offsets 4 to 7.
			sb.Append(indent.String).Append("if(mesh_object.").Append(colors).Append(" && mesh_object.").Append(colors).Append(".length > 0) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append(colorBuffer).Append(" = gl.createBuffer();");
			sb.Append(indent.String).Append("var current_buffer = ").Append(colorBuffer).Append(";");
			sb.Append(indent.String).Append("var vertex_count = ").Append(positionCount).Append(";");
			sb.Append(indent.String).Append("var source_array = new Float32Array(vertex_count * 4);");
			sb.Append(indent.String).Append("if(mesh_object.").Append(color_indices).Append(" == null || mesh_object.").Append(colors).Append(".length == 4) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("for (v = 0; v < ").Append(positionCount).Append("; ++v) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("source_array[v * 4] = mesh_object.").Append(colors).Append("[0];");
			sb.Append(indent.String).Append("source_array[v * 4 + 1] = mesh_object.").Append(colors).Append("[1];");
			sb.Append(indent.String).Append("source_array[v * 4 + 2] = mesh_object.").Append(colors).Append("[2];");
			sb.Append(indent.String).Append("source_array[v * 4 + 3] = mesh_object.").Append(colors).Append("[3];");
			sb.Append(indent.CloseBlock(1, '}'));
			sb.Append(indent.CloseBlock(1, '}'));
			sb.Append(indent.String).Append("else");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("if(mesh_object.").Append(color_indices).Append(" != null) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("var color_indices = mesh_object.").Append(color_indices).Append(";");
			sb.Append(indent.String).Append("for (v = 0; v < ").Append(positionCount).Append("; ++v) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("source_array[v * 4] = mesh_object.").Append(colors).Append("[color_indices[v] * 4];");
			sb.Append(indent.String).Append("source_array[v * 4 + 1] = mesh_object.").Append(colors).Append("[color_indices[v] * 4 + 1];");
			sb.Append(indent.String).Append("source_array[v * 4 + 2] = mesh_object.").Append(colors).Append("[color_indices[v] * 4 + 2];");
			sb.Append(indent.String).Append("source_array[v * 4 + 3] = mesh_object.").Append(colors).Append("[color_indices[v] * 4 + 3];");
			sb.Append(indent.CloseBlock(1, '}'));
			sb.Append(indent.CloseBlock(1, '}'));
			sb.Append(indent.CloseBlock(1, '}'));
			sb.Append(indent.String).Append("/// colors");
			sb.Append(indent.String).Append(colorData).Append(" = new Float32Array(source_array);");
			sb.Append(indent.String).Append(colorCount).Append(" = This.BindArray(gl, null, ").Append(colorData).Append(");");
			sb.Append(indent.CloseBlock(2, '}'));

			// texture coordinates
			string texCoordBuffer = "mesh_object." + ShaderBase.GetAttributeName(ShaderBase.MeshAttributes.TexCoord) + "_buffer";
			string texCoordData = texCoordBuffer + "_data";
			string texCoordCount = texCoordBuffer + "_count";
			string texCoords = JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.TextureCoords);
			sb.Append(indent.String).Append("if(mesh_object.").Append(texCoords).Append(" && mesh_object.").Append(texCoords).Append(".length > 0) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append(texCoordBuffer).Append(" = gl.createBuffer();");
			sb.Append(indent.String).Append("var current_buffer = ").Append(texCoordBuffer).Append(";");
			sb.Append(indent.String).Append("var source_array = mesh_object.").Append(texCoords).Append(";");
			sb.Append(indent.String).Append(texCoordData).Append(" = new Float32Array(source_array);");
			sb.Append(indent.String).Append(texCoordCount).Append(" = This.BindArray(gl, mesh_object.").Append(texCoords).Append(", ").Append(texCoordData).Append(");");
			sb.Append(indent.CloseBlock(2, '}'));

			// normal map coordinates
			string normalMapBuffer = "mesh_object." + ShaderBase.GetAttributeName(ShaderBase.MeshAttributes.NormalMapCoord) + "_buffer";
			string normalMapData = normalMapBuffer + "_data";
			string normalMapCount = normalMapBuffer + "_count";
			string normalMapCoords = JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.NormalMapCoords);
			// Normal-map coordinates come from their own array when present. Failing that, a mesh
			// whose uniform flags include NormalMap reuses its texture coordinates, so the normal
			// map is sampled with the diffuse layout.
			sb.Append(indent.String).Append("if(mesh_object.").Append(normalMapCoords).Append(" && mesh_object.").Append(normalMapCoords).Append(".length > 0) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append(normalMapBuffer).Append(" = gl.createBuffer();");
			sb.Append(indent.String).Append("var current_buffer = ").Append(normalMapBuffer).Append(";");
			sb.Append(indent.String).Append("var source_array = mesh_object.").Append(normalMapCoords).Append(";");
			sb.Append(indent.String).Append(normalMapData).Append(" = new Float32Array(source_array);");
			sb.Append(indent.String).Append(normalMapCount).Append(" = This.BindArray(gl, mesh_object.").Append(normalMapCoords).Append(", ").Append(normalMapData).Append(");");
			sb.Append(indent.CloseBlock(1, '}'));
			sb.Append(indent.String).Append("else if((mesh_object.uniform_flags & ").Append(EnumAnalyzer<ShaderBase.MeshUniforms>.WriteTypeAndValueString(ShaderBase.MeshUniforms.NormalMap)).Append(") && mesh_object.").Append(texCoords).Append(" && mesh_object.").Append(texCoords).Append(".length > 0) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append(normalMapBuffer).Append(" = gl.createBuffer();");
			sb.Append(indent.String).Append("var current_buffer = ").Append(normalMapBuffer).Append(";");
			sb.Append(indent.String).Append("var source_array = mesh_object.").Append(texCoords).Append(";");
			sb.Append(indent.String).Append(normalMapData).Append(" = new Float32Array(source_array);");
			sb.Append(indent.String).Append(normalMapCount).Append(" = This.BindArray(gl, mesh_object.").Append(texCoords).Append(", ").Append(normalMapData).Append(");");
			sb.Append(indent.CloseBlock(2, '}'));

			// textures
			string normalMap = JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.NormalMap);
			// Texture references are copied from the material only when the matching uniform flag
			// is set. Hidden-image mode keeps the JSON field name, while the other modes store
			// into diffuse_texture and normalmap_texture; diffuse_texture is the property
			// CheckStats counts.
			sb.Append(indent.String).Append("if(mesh_object.uniform_flags & ").Append(EnumAnalyzer<ShaderBase.MeshUniforms>.WriteTypeAndValueString(ShaderBase.MeshUniforms.DiffuseTexture)).Append(") {");
			sb.Append(indent.OpenBlock(1, '{'));
			if (settings.TexturesAsHiddenImages) {
				sb.Append(indent.String).Append("mesh_object.").Append(diffuse).Append(" = material.").Append(diffuse).Append(";");
			} else {
				sb.Append(indent.String).Append("mesh_object.diffuse_texture = material.").Append(diffuse).Append(";");
			}
			sb.Append(indent.CloseBlock(2, '}'));
			sb.Append(indent.String).Append("if(mesh_object.uniform_flags & ").Append(EnumAnalyzer<ShaderBase.MeshUniforms>.WriteTypeAndValueString(ShaderBase.MeshUniforms.NormalMap)).Append(") {");
			sb.Append(indent.OpenBlock(1, '{'));
			if (settings.TexturesAsHiddenImages) {
				sb.Append(indent.String).Append("mesh_object.").Append(normalMap).Append(" = material.").Append(normalMap).Append(";");
			} else {
				sb.Append(indent.String).Append("mesh_object.normalmap_texture = material.").Append(normalMap).Append(";");
			}
			sb.Append(indent.CloseBlock(2, '}'));

			// indices
			sb.Append(indent.String).Append("/// indices");
			// Indices are uploaded as 32-bit unsigned values to match the UNSIGNED_INT type
			// RenderMesh passes to drawElements. WebGL 1 accepts that type only with the
			// OES_element_index_uint extension, while WebGL 2 supports it directly. index_count
			// keeps the length for drawing and statistics.
			sb.Append(indent.String).Append("mesh_object.index_buffer = gl.createBuffer();");
			sb.Append(indent.String).Append("var index_array = mesh_object.").Append(indices).Append(";");
			sb.Append(indent.String).Append("gl.bindBuffer(gl.ELEMENT_ARRAY_BUFFER, mesh_object.index_buffer);");
			sb.Append(indent.String).Append("gl.bufferData(gl.ELEMENT_ARRAY_BUFFER, new Uint32Array(index_array), gl.STATIC_DRAW);");
			sb.Append(indent.String).Append("mesh_object.index_count = mesh_object.").Append(indices).Append(".length;");

			// children
			string children = JSONUtils.GetJSONFieldName(JSONUtils.JSONDataField.Children);
			sb.Append(indent.String).Append("/// children");
			// Each child goes through a recursive InitMeshBuffers call with the same context, so
			// nested meshes get their own buffers; the children's return values are not checked.
			sb.Append(indent.String).Append("if(mesh_object.").Append(children).Append(" && mesh_object.").Append(children).Append(".length > 0) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("for (var c = 0; c < mesh_object.").Append(children).Append(".length; ++c) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("InitMeshBuffers(gl, mesh_object.").Append(children).Append("[c]);");
			sb.Append(indent.String).Append("++mesh_object.child_count;");
			sb.Append(indent.CloseBlock(1, '}'));
			sb.Append(indent.CloseBlock(2, '}'));
			sb.Append(indent.String).Append("return true;");
			sb.Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>
		/// Generated mergeObjectGeomArray prepares each object with InitMeshBuffers on the shared
		/// context. It keeps only non-null objects for which that call returns true, and logs the
		/// position of each rejected one. An empty result is logged with the scene name but still
		/// returned as an empty array rather than null.
		/// </summary>
		void WriteMergeObjectArray(StringBuilder sb) {
			sb.Append(indent.String).Append("var mergeObjectGeomArray = function(object_array, scene_name, indexed_faceset_count) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("var merged_objects = new Array();");
			sb.Append(indent.String).Append("for (var i = 0; i < object_array.length; ++i) {");
			sb.Append(indent.String).Append("if (object_array[i] == null) continue;");
			sb.Append(indent.String).Append("if (!InitMeshBuffers(This.gl, object_array[i])) {");
			sb.Append(indent.String).Append("console.log(\"Object invalid with id \" + i);");
			sb.Append(indent.String).Append("continue;");
			sb.Append(indent.String).Append("}");
			sb.Append(indent.String).Append("merged_objects.push(object_array[i]);");
			sb.Append(indent.String).Append("}");
			sb.Append(indent.String).Append("if (merged_objects.length == 0) {");
			sb.Append(indent.String).Append("console.log(\"No objects in scene \" + scene_name);");
			sb.Append(indent.String).Append("}");
			sb.Append(indent.String).Append("indexed_faceset_count = merged_objects.length;");
			sb.Append(indent.String).Append("return merged_objects;");
			sb.Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>
		/// Emits convertFileContentsArray. It fetches the scene JSON from the GeometryID element or
		/// the GeometryVariable expression, collects the value of every enumerable key into an
		/// array and passes that array through mergeObjectGeomArray. A null scene clears
		/// source_arrays and yields null. Surviving objects whose uid is null or undefined get
		/// their 1-based position, so with three objects where only the second has uid 42, the ids
		/// become 1, 42 and 3. The resulting array is pushed into source_arrays and also returned.
		/// </summary>
		void WriteConvertFileContents(StringBuilder sb) {
			sb.Append(indent.String).Append("var convertFileContentsArray = function(source_arrays) {");
			sb.Append(indent.OpenBlock(1, '{'));
			if (settings.EmbeddedGeometry) {
				// GeometryID is inserted between double quotes, and the element's innerHTML is
				// parsed with JSON.parse, which throws on malformed content rather than returning
				// null.
				sb.Append(indent.String).Append("temporary_class = JSON.parse(document.getElementById(\"").Append(settings.GeometryID).Append("\").innerHTML);");
			} else {
				sb.Append(indent.String).Append("temporary_class = " + settings.GeometryVariable + ";");
			}
			sb.Append(indent.String).Append("var scene_json = temporary_class;");
			if (!settings.TexturesAsHiddenImages) {
				sb.Append(indent.String).Append("var texture_count = 0;");
			}
			sb.Append(indent.String).Append("var scene_object = null;");
			sb.Append(indent.String).Append("var compileCount = 0;");
			sb.Append(indent.String).Append("if (scene_json == null) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("console.log(\"Invalid geometry data\");");
			sb.Append(indent.String).Append("source_arrays.length = 0;");
			sb.Append(indent.String).Append("return null;");
			sb.Append(indent.CloseBlock(2, '}'));
			sb.Append(indent.String).Append("var object_array = new Array();");
			sb.Append(indent.String).Append("for (var key in scene_json) {");
			sb.Append(indent.String).Append("object_array.push(scene_json[key]);");
			sb.Append(indent.String).Append("}");
			sb.Append(indent.String).Append("scene_object = mergeObjectGeomArray(object_array, scene_json.name, compileCount);");
			sb.Append(indent.String).Append("if (scene_object == null) {");
			sb.Append(indent.String).Append("return null;");
			sb.Append(indent.String).Append("}");
			sb.Append(indent.String).Append("for (var i = 0; i < scene_object.length; ++i) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("++compileCount;");
			sb.Append(indent.String).Append("if (scene_object[i].uid == null)");
			sb.Append(indent.More(1)).Append("scene_object[i].uid = compileCount;");
			sb.Append(indent.Less(1, true));
			sb.Append(indent.CloseBlock(2, '}'));
			sb.Append(indent.String).Append("source_arrays.push(scene_object);");
			sb.Append(indent.String).Append("return scene_object;");
			sb.Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>
		/// Generated CheckStats visits top-level objects only. It skips nulls, sums vertex_count
		/// and index_count where they are set, and counts objects that have a diffuse_texture;
		/// children are not visited. A null scene returns all four counters at zero.
		/// </summary>
		void WriteCheckStats(StringBuilder sb) {
			sb.Append(indent.String).Append("var CheckStats = function(scene_object) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("var stats = new Object();");
			sb.Append(indent.String).Append("stats.objects = 0;");
			sb.Append(indent.String).Append("stats.vertices = 0;");
			sb.Append(indent.String).Append("stats.indices = 0;");
			sb.Append(indent.String).Append("stats.textures = 0;");
			sb.Append(indent.String).Append("if (scene_object == null) {");
			sb.Append(indent.String).Append("return stats;");
			sb.Append(indent.String).Append("}");
			sb.Append(indent.String).Append("for (var i = 0; i < scene_object.length; ++i) {");
			sb.Append(indent.String).Append("var current = scene_object[i];");
			sb.Append(indent.String).Append("if (current == null) {");
			sb.Append(indent.String).Append("continue;");
			sb.Append(indent.String).Append("}");
			sb.Append(indent.String).Append("++stats.objects;");
			sb.Append(indent.String).Append("if (current.vertex_count) {");
			sb.Append(indent.String).Append("stats.vertices += current.vertex_count;");
			sb.Append(indent.String).Append("}");
			sb.Append(indent.String).Append("if (current.index_count) {");
			sb.Append(indent.String).Append("stats.indices += current.index_count;");
			sb.Append(indent.String).Append("}");
			sb.Append(indent.String).Append("if (current.diffuse_texture) ++stats.textures;");
			sb.Append(indent.String).Append("}");
			sb.Append(indent.String).Append("return stats;");
			sb.Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>
		/// Generated AdjustViewPort resizes the canvas drawing buffer and GL viewport only when the
		/// requested size differs, because assigning canvas width or height clears the canvas. It
		/// then records the size in RenderFlags.Viewport, which must already exist as an object.
		/// The aspect ratio is width over height with the height floored at 1, so 800 by 600 gives
		/// about 1.333 and 800 by 0 gives 800 instead of dividing by zero. The ratio is returned
		/// and the frame is marked dirty.
		/// </summary>
		void WriteAdjustViewPort(StringBuilder sb) {
			sb.Append(indent.String).Append("var AdjustViewPort = function(width, height) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("var canvas = This.gl.canvas;");
			sb.Append(indent.String).Append("if (canvas.width != width || canvas.height != height) {");
			sb.Append(indent.String).Append("canvas.width = width;");
			sb.Append(indent.String).Append("canvas.height = height;");
			sb.Append(indent.String).Append("var gl = This.gl;");
			sb.Append(indent.String).Append("gl.viewport(0, 0, gl.drawingBufferWidth, gl.drawingBufferHeight);");
			sb.Append(indent.String).Append("}");
			sb.Append(indent.String).Append("RenderFlags.Viewport.Width = width;");
			sb.Append(indent.String).Append("RenderFlags.Viewport.Height = height;");
			sb.Append(indent.String).Append("RenderFlags.AspectRatio = width / Math.max(height, 1);");
			sb.Append(indent.String).Append("RenderFlags.Dirty = true;");
			sb.Append(indent.String).Append("return RenderFlags.AspectRatio;");
			sb.Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>
		/// Generated LoadSceneData converts the scene and logs the object and vertex counts. When
		/// no object survived, it clears Dirty and returns null; otherwise it returns the scene
		/// array, which has also been pushed into source_arrays.
		/// </summary>
		void WriteLoadSceneData(StringBuilder sb) {
			sb.Append(indent.String).Append("var LoadSceneData = function(source_arrays) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("var scene_object = convertFileContentsArray(source_arrays);");
			sb.Append(indent.String).Append("var stats = CheckStats(scene_object);");
			sb.Append(indent.String).Append("console.log(\"Objects: \" + stats.objects + \", vertices: \" + stats.vertices);");
			sb.Append(indent.String).Append("if (stats.objects == 0) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("console.log(\"Nothing to render\");");
			sb.Append(indent.String).Append("RenderFlags.Dirty = false;");
			sb.Append(indent.String).Append("return null;");
			sb.Append(indent.CloseBlock(1, '}'));
			sb.Append(indent.String).Append("return scene_object;");
			sb.Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>
		/// Generated ClearScene deletes the index buffer of each object that has one, then empties
		/// the array in place by setting length to 0, so every other reference to the same array
		/// sees it empty. A null scene returns false.
		/// </summary>
		void WriteClearScene(StringBuilder sb) {
			sb.Append(indent.String).Append("var ClearScene = function(scene_object) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("if (scene_object == null) return false;");
			sb.Append(indent.String).Append("for (var i = 0; i < scene_object.length; ++i) {");
			sb.Append(indent.String).Append("if (scene_object[i] && scene_object[i].index_buffer) This.gl.deleteBuffer(scene_object[i].index_buffer);");
			sb.Append(indent.String).Append("}");
			sb.Append(indent.String).Append("scene_object.length = 0;");
			sb.Append(indent.String).Append("return true;");
			sb.Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>
		/// Generated UpdateCamera keeps the start time in the global time_start. When time_start is
		/// undefined or 0, the current time becomes the start and ElapsedTime is left unchanged;
		/// otherwise ElapsedTime becomes the difference. The y rotation grows by 0.0001 per unit of
		/// elapsed time, and requestAnimationFrame times are in milliseconds, so 10000 ms gives an
		/// angle of 1. RenderFlags.Rotation must already exist. StartRendering and StopRendering
		/// reset time_start to 0, which restarts the timing on the next call.
		/// </summary>
		void WriteUpdateCamera(StringBuilder sb) {
			sb.Append(indent.String).Append("var UpdateCamera = function(time) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("if (typeof time_start === 'undefined' || time_start == 0)");
			sb.Append(indent.More(1)).Append("time_start = time;");
			sb.Append(indent.Less(1, false)).Append("else");
			sb.Append(indent.More(1)).Append("RenderFlags.ElapsedTime = time - time_start;");
			sb.Append(indent.Less(1, true));
			sb.Append(indent.String).Append("var angle = RenderFlags.ElapsedTime * 0.0001;");
			sb.Append(indent.String).Append("RenderFlags.Rotation.y = angle;");
			sb.Append(indent.String).Append("RenderFlags.Dirty = true;");
			sb.Append(indent.String).Append("return angle;");
			sb.Append(indent.CloseBlock(2, '}'));
		}

		/// <summary>
		/// Emits RenderMesh, which draws one mesh and then its children, with alpha blending,
		/// counter-clockwise front faces and the back face chosen for culling. It copies the model,
		/// view, projection, normal and transform matrices from RenderFlags onto the mesh, plus the
		/// light's transform, colour, direction and type when RenderFlags.Light is set. The
		/// attribute and uniform sections loop over every value of the C# enums, so a new enum
		/// member adds its own guarded block here.
		/// </summary>
		void WriteRenderMesh(StringBuilder sb) {
			sb.Append(indent.String).Append("var RenderMesh = function(gl, program_info, mesh_object) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("if (mesh_object == null) return;");
			sb.Append(indent.String).Append("gl.").Append("enable").Append("(gl.BLEND);");
			sb.Append(indent.String).Append("gl.").Append("blendFunc").Append("(gl.SRC_ALPHA, gl.ONE_MINUS_SRC_ALPHA);");
			sb.Append(indent.String).Append("gl.").Append("frontFace").Append("(gl.CCW);");
			sb.Append(indent.String).Append("gl.").Append("cullFace").Append("(gl.BACK);");
			sb.Append(indent.String).Append("gl.useProgram(").Append("program_info").Append(".shaderProgram);");
			sb.Append(indent.String).Append("mesh_object.").Append("matrix_").Append("model").Append(" = RenderFlags.ModelMatrix;");
			sb.Append(indent.String).Append("mesh_object.").Append("matrix_").Append("view").Append(" = RenderFlags.ViewMatrix;");
			sb.Append(indent.String).Append("mesh_object.").Append("matrix_").Append("projection").Append(" = RenderFlags.ProjectionMatrix;");
			sb.Append(indent.String).Append("mesh_object.").Append("matrix_").Append("normal").Append(" = RenderFlags.NormalMatrix;");
			sb.Append(indent.String).Append("mesh_object.").Append("matrix_").Append("transform").Append(" = RenderFlags.TransformMatrix;");
			sb.Append(indent.String).Append("if (RenderFlags.Light) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("mesh_object.").Append("light_").Append("transform").Append(" = RenderFlags.Light.transform;");
			sb.Append(indent.String).Append("mesh_object.").Append("light_").Append("color").Append(" = RenderFlags.Light.color;");
			sb.Append(indent.String).Append("mesh_object.").Append("light_").Append("direction").Append(" = RenderFlags.Light.direction;");
			sb.Append(indent.String).Append("mesh_object.").Append("light_").Append("type").Append(" = RenderFlags.Light.type;");
			sb.Append(indent.CloseBlock(2, '}'));
			foreach (ShaderBase.MeshAttributes attribute in Enum.GetValues(typeof(ShaderBase.MeshAttributes))) {
				string attributeName = ShaderBase.GetAttributeName(attribute);
				// Each block runs only when the mesh's attribute_flags share bits with that
				// attribute's value. It binds the buffer with the attribute name InitMeshBuffers
				// used, and takes the location and span from the program's attribMap.
				sb.Append(indent.String).Append("if(mesh_object.attribute_flags & ").Append(EnumAnalyzer<ShaderBase.MeshAttributes>.WriteTypeAndValueString(attribute)).Append(") {");
				sb.Append(indent.OpenBlock(1, '{'));
				sb.Append(indent.String).Append("gl.bindBuffer(gl.ARRAY_BUFFER, mesh_object.").Append(attributeName).Append("_buffer);");
				sb.Append(indent.String).Append("gl.vertexAttribPointer(program_info.attribMap.").Append(attributeName).Append(".location, program_info.attribMap.").Append(attributeName).Append(".span, gl.FLOAT, false, 0, 0);");
				sb.Append(indent.CloseBlock(2, '}'));
			}
			foreach (ShaderBase.MeshUniforms uniform in Enum.GetValues(typeof(ShaderBase.MeshUniforms))) {
				string unitField = ShaderBase.GetUniformName(uniform) + "_unit";
				// For each uniform flag set on the mesh, the block emits the GetTextureUnit
				// statement, reads the mesh texture field named by GetMeshTextureField, and stores
				// the GetTextureUnitIndex value on the mesh under the uniform name plus _unit.
				sb.Append(indent.String).Append("if(mesh_object.uniform_flags & ").Append(EnumAnalyzer<ShaderBase.MeshUniforms>.WriteTypeAndValueString(uniform)).Append(") {");
				sb.Append(indent.OpenBlock(1, '{'));
				sb.Append(indent.String).Append("var ").Append(ShaderBase.GetTextureUnit(uniform)).Append(";");
				sb.Append(indent.String).Append("var bound_texture = mesh_object.").Append(ShaderBase.GetMeshTextureField(uniform)).Append(";");
				sb.Append(indent.String).Append("mesh_object.").Append(unitField).Append(" = ").Append(ShaderBase.GetTextureUnitIndex(uniform)).Append(";");
				sb.Append(indent.CloseBlock(2, '}'));
			}
			sb.Append(indent.String).Append("/// draw");
			// The geometry type strings from GetGeometryTypeString are inserted unquoted, so they
			// must already be valid JavaScript values for the comparison. Triangles switch to
			// LINE_STRIP when RenderFlags.Wireframe is set, and any other type draws vertex_count
			// points without the index buffer.
			sb.Append(indent.String).Append("if(mesh_object.geom_type == ").Append(GeometryBase.GetGeometryTypeString(WebAlvetor.ABCpdf12.Exporters.PathObject.GeometryType.Lines)).Append(")");
			sb.Append(indent.More(1)).Append("gl.drawElements(gl.LINES, mesh_object.index_count, gl.UNSIGNED_INT, 0);");
			sb.Append(indent.Less(1, false)).Append("else if(mesh_object.geom_type == ").Append(GeometryBase.GetGeometryTypeString(WebAlvetor.ABCpdf12.Exporters.PathObject.GeometryType.Triangles)).Append(")");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("if (RenderFlags.Wireframe)");
			sb.Append(indent.More(1)).Append("gl.drawElements(gl.LINE_STRIP, mesh_object.index_count, gl.UNSIGNED_INT, 0);");
			sb.Append(indent.Less(1, false)).Append("else");
			sb.Append(indent.More(1)).Append("gl.drawElements(gl.TRIANGLES, mesh_object.index_count, gl.UNSIGNED_INT, 0);");
			sb.Append(indent.Less(1, true));
			sb.Append(indent.CloseBlock(1, '}'));
			sb.Append(indent.String).Append("else");
			sb.Append(indent.More(1)).Append("gl.drawArrays(gl.POINTS, 0, mesh_object.vertex_count);");
			sb.Append(indent.Less(1, true));
			sb.Append(indent.String).Append("if (mesh_object.children)");
			sb.Append(indent.More(1)).Append("mesh_object.children.forEach(function (child) { RenderMesh(gl, program_info, child); });");
			sb.Append(indent.Less(1, true));
			// With RenderFlags.Debug set, one gl.getError check runs after each mesh; that call
			// returns a single recorded error and clears it.
			sb.Append(indent.String).Append("if (RenderFlags.Debug) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("if (gl.getError() != gl.NO_ERROR) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("console.log(\"WebGL error while rendering\");");
			sb.Append(indent.CloseBlock(1, '}'));
			sb.Append(indent.CloseBlock(1, '}'));
			sb.Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>
		/// Emits drawScene, which re-fits the viewport to the canvas's client size every frame. It
		/// clears the colour buffer, and the depth buffer too when depth testing was enabled at
		/// generation time, then calls RenderMesh when scene data is present. For example,
		/// EnableDepthTest true yields gl.COLOR_BUFFER_BIT | gl.DEPTH_BUFFER_BIT. The same method
		/// emits StartRendering, which sets a white clear colour, resets the timer and sets
		/// Running. It also emits StopRendering, which waits on gl.finish before clearing Running.
		/// </summary>
		void WriteDrawScene(StringBuilder sb) {
			sb.Append(indent.String).Append("var drawScene = function(gl, program_info, info, time) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("AdjustViewPort(gl.canvas.clientWidth, gl.canvas.clientHeight);");
			sb.Append(indent.String).Append("var clear_bits = gl.COLOR_BUFFER_BIT").Append(settings.EnableDepthTest ? " | gl.DEPTH_BUFFER_BIT" : string.Empty).Append(";");
			sb.Append(indent.String).Append("gl.clear(clear_bits);");
			sb.Append(indent.String).Append("if (info != null) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("RenderMesh(gl, program_info, info);");
			sb.Append(indent.CloseBlock(2, '}'));
			sb.Append(indent.String).Append("var StartRendering = function() {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("var gl = This.gl;");
			sb.Append(indent.String).Append("gl.clearColor(1.0, 1.0, 1.0, 1.0);");
			sb.Append(indent.String).Append("time_start = 0;");
			sb.Append(indent.String).Append("RenderFlags.Running = true;");
			sb.Append(indent.CloseBlock(2, '}'));
			sb.Append(indent.String).Append("var StopRendering = function() {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("var gl = This.gl;");
			sb.Append(indent.String).Append("gl.finish();");
			sb.Append(indent.String).Append("time_start = 0;");
			sb.Append(indent.String).Append("RenderFlags.Running = false;");
			sb.Append(indent.CloseBlock(1, '}'));
			sb.Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>
		/// Emits the frame callback. While RenderFlags.Running is set, it advances the camera and
		/// draws the stored scene, and on every call it schedules itself again through the This
		/// alias, so StopRendering pauses drawing without ending the loop. requestID keeps the
		/// latest handle returned by requestAnimationFrame.
		/// </summary>
		void WriteRenderLoop(StringBuilder sb) {
			sb.Append(indent.String).Append("this.Render = function(time) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("if (RenderFlags.Running) {");
			sb.Append(indent.OpenBlock(1, '{'));
			sb.Append(indent.String).Append("UpdateCamera(time);");
			sb.Append(indent.String).Append("drawScene(This.gl, This.shader_info, This.settings_json, time);");
			sb.Append(indent.CloseBlock(1, '}'));
			sb.Append(indent.String).Append("This.requestID = window.requestAnimationFrame(This.Render);");
			sb.Append(indent.CloseBlock(2, '}'));
		}
		/// <summary>
		/// Wraps the assembled text in a script element. WriteRaw passes the JavaScript through
		/// unescaped, which keeps operators such as &amp;&amp; and &lt; from turning into entities.
		/// WriteFullEndElement forces an explicit closing tag, since browsers do not treat a
		/// self-closing tag as closing an HTML script element.
		/// </summary>
		void WriteScript(StringBuilder sb) {
			writer.WriteStartElement("script");
			writer.WriteAttributeString("type", "text/javascript");
			writer.WriteRaw(sb.ToString());
			writer.WriteFullEndElement();
		}
		/// <summary>
		/// Receives the shader markup first and the script element last; it is neither flushed nor
		/// closed here.
		/// </summary>
		XmlWriter writer;
		WebGLShaderManager shaderManager;
		/// <summary>
		/// Indent state shared by every Write method; its depth at any point depends on all earlier
		/// calls.
		/// </summary>
		Indent indent;
		Settings settings;
	}
}
