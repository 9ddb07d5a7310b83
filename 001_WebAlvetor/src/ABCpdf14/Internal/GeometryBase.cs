/*
 * Stores mesh data for export as parallel lists in a geometry object, with a manager that indexes
 * such objects. Callers fill a GeometryBase through the Add methods, which only append and never
 * validate or clear, so the order of calls decides how lists line up. AddUniformColor depends on
 * Indices already being filled, because it emits one color index per existing index.
 * GeometryManager hands out each object's position in its list as its id and throws
 * GraphicsException for a null object or an out-of-range id.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Converters;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace WebAlvetor.ABCpdf14.Internal
{
    #region Geometry
    /// <summary>
    /// Base class for all geometry objects following the Flyweight Pattern to handle multiple instances
    /// </summary>
    internal abstract class GeometryBase
    {
        /// <summary>
        /// Every list starts empty, so the Has properties report false until data is added; normals
        /// default to per-mesh.
        /// </summary>
        protected GeometryBase()
        {
            Vertices    = new List<Vector3D>();
            Indices     = new List<int>();
            Normals     = new List<Vector3D>();
            NormalAttr  = NormalAttributes.PerMesh; // by default, visb uses per mesh normals
            Tangents    = new List<Vector3D>();
            Bitangents  = new List<Vector3D>();
            Colors      = new List<VertexColor>();
            ColorIndices= new List<int>();
            TextureCoords       = new List<TextureCoord>();
            NormalMapCoords     = new List<TextureCoord>();
        }

        #region Properties
        /// <summary>
        /// Type of geometry
        /// </summary>
        public Exporters.PathObject.GeometryType GeometryType { get; protected set; }

        /// <summary>
        /// Name associated with this geometry
        /// </summary>
        public string Name { get; private set; }
        #endregion

        #region API
        /// <summary>
        /// Map the enum to the corresponding string
        /// </summary>
        public static string GetGeometryTypeString(Exporters.PathObject.GeometryType geoType)
        {
            // Any geometry type other than Points, Lines or Triangles keeps this default string.
            string typeString = am.bkj(1512776412);
            switch (geoType)
            {
            case Exporters.PathObject.GeometryType.Points:    typeString = am.bkj(1512776366); break;
            case Exporters.PathObject.GeometryType.Lines:     typeString = am.bkj(1512776377); break;
            case Exporters.PathObject.GeometryType.Triangles: typeString = am.bkj(1512776331); break;
            default: break;
            }
            return typeString;
        }
        public void SetName(string name)
        {
            Name = name;
        }
        public void AddVerticesAndIndices(IList<Vector3D> vertices, IEnumerable<int> indices)
        {
            // Appends without offsetting the new indices, so indices added in a later call must
            // already account for vertices added earlier.
            Vertices.AddRange(vertices);
            Indices.AddRange(indices);
        }
        public void AddUniformNormal(Vector3D n)
        {
            // Appends one normal and marks the mesh per-mesh, but earlier normals stay in the
            // list.
            Normals.Add(n);
            NormalAttr = NormalAttributes.PerMesh;
        }
        public void AddNormals(IList<Vector3D> normals, NormalAttributes normAttr)
        {
            // A per-mesh set should hold exactly one normal; any other count trips Debug.Assert in
            // debug builds, yet the normals are still appended and the attribute is still set.
            if (normAttr == NormalAttributes.PerMesh && normals.Count != 1)
                Debug.Assert(false);
            else if (normAttr == NormalAttributes.PerVertex)
            {
                int numNormals = normals.Count;
                int numVertices = Vertices.Count;
            }

            // Normals
            Normals.AddRange(normals);
            // The attribute applies to the whole Normals list, including normals added by earlier
            // calls.
            NormalAttr = normAttr;
        }
        public void AddUniformTangents(Vector3D tangent, Vector3D bitangent)
        {
            Tangents.Add(tangent);
            Bitangents.Add(bitangent);
        }
        public void AddTangents(IList<Vector3D> tangents, IList<Vector3D> bitangents)
        {
            Tangents.AddRange(tangents);
            Bitangents.AddRange(bitangents);
        }
        public void AddUniformColor(VertexColor c, bool generateIndices = true)
        {
            // With generateIndices the new color's index is appended once per current entry in
            // Indices; for example, with two colors already stored and six indices, the color
            // lands at index 2 and six 2s are appended to ColorIndices.
            Colors.Add(c);
            if (generateIndices)
            {
                int inColorIndex = Colors.Count - 1;
                for (int i = 0; i < Indices.Count; ++i)
                    ColorIndices.Add(inColorIndex);
            }
        }
        public void AddVertexColors(IList<VertexColor> colors, IList<int> colorIndices)
        {
            int inNumIndices = Indices.Count;
            int inNumColorIndices = ColorIndices.Count;
            int inNumToBeAddedColorIndices = colorIndices.Count;

            // Colors and their indices are appended as given; indices are not offset by colors
            // already stored.
            Colors.AddRange(colors);
            ColorIndices.AddRange(colorIndices);
        }
        public void AddTextureCoords(IList<TextureCoord> coords)
        {
            int inNumVertices = Vertices.Count;
            int inNumTexCoords = TextureCoords.Count;
            int inNumToBeAddedTexCoords = coords.Count;

            TextureCoords.AddRange(coords);
        }

        public void AddNormalMapCoords(IList<TextureCoord> coords)
        {
            int inNumVertices = Vertices.Count;
            int inNumTexCoords = NormalMapCoords.Count;
            int inNumToBeAddedTexCoords = coords.Count;

            NormalMapCoords.AddRange(coords);
        }
        /// <summary>
        /// Does nothing here, so normals exist only if supplied through the Add methods or an
        /// override.
        /// </summary>
        public virtual void GenerateNormals(NormalAttributes normAttr)
        {
        }

        public virtual void GenerateNormalsAndTangents(NormalAttributes normAttr, bool simpleTangents)
        {
        }
        #endregion // API

        #region Members
        /// <summary>
        /// Only the list references are readonly; their contents change through the Add methods and
        /// direct access.
        /// </summary>
        public readonly List<Vector3D> Vertices;
        public readonly List<int> Indices;

        #region Normals
        public readonly List<Vector3D> Normals;

        /// <summary>
        /// Specify is there are per vertex (non-shared vertices means 1 normal per vertex) or per mesh normals
        /// </summary>
        public enum NormalAttributes { PerVertex, PerMesh };
        public NormalAttributes NormalAttr { get; private set; }
        #endregion

        #region Tangents
        public readonly List<Vector3D> Tangents;
        public readonly List<Vector3D> Bitangents;
        #endregion

        #region Vertex 'fixed-function' color
        public readonly List<VertexColor> Colors;
        public readonly List<int> ColorIndices;
        #endregion // Vertex 'fixed-function' color

        #region Texture coordinates
        /// <summary>
        /// Texture (U,V) for all vertices
        /// </summary>
        public readonly List<TextureCoord> TextureCoords;
        #endregion

        #region Normal map coordinates
        /// <summary>
        /// Normal map (U,V) for all vertices
        /// </summary>
        public readonly List<TextureCoord> NormalMapCoords;
        #endregion

        #endregion // Members

        #region Helper properties
        public bool HasNormals
        {
             get { return Normals.Count > 0; }
        }
        public bool HasTangents
        {
             get { return Tangents.Count > 0; }
        }
        public bool HasBitangents
        {
             get { return Bitangents.Count > 0; }
        }
        public bool HasColors
        {
            get { return Colors.Count > 0; }
        }
        public bool HasTextureCoords
        {
            get { return (TextureCoords != null) && (TextureCoords.Count > 0); }
        }

        public bool HasNormalMapCoords
        {
            get { return (NormalMapCoords != null) && (NormalMapCoords.Count > 0); }
        }
        #endregion
    }



    /// <summary>
    /// Manages the geometry created by exporters that must be serialized to XML using the supplied parameters
    /// </summary>
    internal class GeometryManager
    {
        public GeometryManager()
        {
            _geometries = new List<GeometryBase>();
        }

        /// <summary>
        /// The returned id is the list count before adding: the first object gets 0, the second 1.
        /// </summary>
        public int AddObject(GeometryBase geoObject)
        {
            if (geoObject == null)
                throw new GraphicsException(am.bkj(1512776345));

            var ret = _geometries.Count;
            _geometries.Add(geoObject);
            return ret;
        }

        public int NumObjects
        {
            get { return _geometries.Count; }
        }

        public GeometryBase GetObject(int idx)
        {
            // Accepts ids from 0 to NumObjects - 1 only; anything else throws instead of returning
            // null.
            if (idx < 0 || idx >= _geometries.Count)
                throw new GraphicsException(am.bkj(1512776281));
            return _geometries[idx];
        }

        List<GeometryBase> _geometries;
    }
    #endregion Geometry
}
