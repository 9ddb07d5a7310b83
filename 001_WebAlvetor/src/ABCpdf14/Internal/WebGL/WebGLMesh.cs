/*
 * Holds one node of a mesh tree: geometry, material and shader indices that are fixed at
 * construction, plus a list of child nodes that grows through AddChild.
 */
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Internal;
using static WebAlvetor.ABCpdf14.Internal.WebGL.ShaderBase;
using static WebAlvetor.ABCpdf14.Internal.WebGL.TriangleSetShader_Color_Light;
using static WebAlvetor.ABCpdf14.Internal.WebGL.TriangleSetShader_Texture_Light;

namespace WebAlvetor.ABCpdf14.Internal.WebGL {
	internal sealed class WebGLMesh {

		#region Internal Functions

		public WebGLMesh( int geoIdx, int matIdx, int shaderIdx ) {
			GeometryIndex = geoIdx;
			MaterialIndex = matIdx;
			ShaderIndex = shaderIdx;
			Children = new List<WebGLMesh>( );
		}

		/// <summary>
		/// A null child is silently ignored, so Children never gains a null entry through this
		/// method.
		/// </summary>
		public void AddChild( WebGLMesh childMesh ) {
			if ( childMesh != null ) {
				Children.Add( childMesh );
			}
		}

		#endregion

		#region Properties

		public readonly int GeometryIndex;

		public readonly int MaterialIndex;

		public readonly int ShaderIndex;

		public readonly List<WebGLMesh> Children;

		#endregion
	}
}
