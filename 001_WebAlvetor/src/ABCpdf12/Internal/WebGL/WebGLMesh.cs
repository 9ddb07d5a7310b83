/*
 * Holds one mesh node: three integer indices for geometry, material and shader, plus a list of
 * child nodes that starts empty.
 */
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf12.Internal.WebGL {
    internal sealed class WebGLMesh {

        public WebGLMesh( int geometryIndex, int materialIndex, int shaderIndex ) {
            GeometryIndex = geometryIndex;
            MaterialIndex = materialIndex;
            ShaderIndex = shaderIndex;
            Children = new List<WebGLMesh>();
        }

        /// <summary>
        /// A null child is ignored rather than added.
        /// </summary>
        public void AddChild( WebGLMesh child ) {
            if( child != null )
                Children.Add( child );
        }

        public int GeometryIndex { get; private set; }

        public int MaterialIndex { get; private set; }

        public int ShaderIndex { get; private set; }

        public List<WebGLMesh> Children { get; private set; }
    }
}
