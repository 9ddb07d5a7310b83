/*
 * Holds the mesh data of one geometry object as parallel lists of vertices, indices, normals,
 * tangents, colours and texture coordinates. A reader fills them through the Add methods, and
 * subclasses may override the virtual generators to compute normals and tangents. GeometryManager
 * collects these objects and identifies each one by its insertion position.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Exporters;

namespace WebAlvetor.ABCpdf12.Internal
{
    internal abstract class GeometryBase
    {
        /// <summary>
        /// Every list starts empty and both attribute flags start as PerMesh, so each Has property
        /// reports false until data is added.
        /// </summary>
        protected GeometryBase()
        {
            this.Vertices = new List<Vector3D>();
            this.Indices = new List<int>();
            this.Normals = new List<Vector3D>();
            this.NormalAttr = NormalAttributes.PerMesh;
            this.Tangents = new List<Vector3D>();
            this.Bitangents = new List<Vector3D>();
            this.TangentAttr = NormalAttributes.PerMesh;
            this.TangentIndices = new List<int>();
            this.BitangentIndices = new List<int>();
            this.Colors = new List<VertexColor>();
            this.ColorIndices = new List<int>();
            this.TextureCoords = new List<TextureCoord>();
            this.NormalMapCoords = new List<TextureCoord>();
        }

        // Return a string for the given geometry type
        public static string GetGeometryTypeString(PathObject.GeometryType t)
        {
            // Any enum value other than the three handled cases falls through to "Unknown".
            string typeString = "Unknown";
            switch (t)
            {
            case PathObject.GeometryType.Points:
                typeString = "Points";
                break;
            case PathObject.GeometryType.Lines:
                typeString = "Lines";
                break;
            case PathObject.GeometryType.Triangles:
                typeString = "Triangles";
                break;
            }
            return typeString;
        }

        // Name of geometry object
        public void SetName(string name)
        {
            Name = name;
        }

        #region API for the default reader to add model data
        /// <summary>
        /// Indices are appended unchanged and are not offset by the vertices already present, so
        /// callers adding a second batch must pass indices that are already relative to the whole
        /// Vertices list.
        /// </summary>
        public void AddVerticesAndIndices(IList<Vector3D> vertices, IEnumerable<int> indices)
        {
            Vertices.AddRange(vertices);
            Indices.AddRange(indices);
        }
        /// <summary>
        /// Forces PerMesh, so a single appended normal stands for the whole mesh even if an earlier
        /// AddNormals set PerVertex.
        /// </summary>
        public void AddUniformNormal(Vector3D n)
        {
            Normals.Add(n);
            NormalAttr = NormalAttributes.PerMesh;
        }
        /// <summary>
        /// The attribute passed here replaces any earlier setting for all normals in the list,
        /// including ones added before.
        /// </summary>
        public void AddNormals(IList<Vector3D> normals, NormalAttributes attr)
        {
            Normals.AddRange(normals);
            NormalAttr = attr;
        }

        /// <summary>
        /// Appends one tangent and one bitangent. TangentAttr is left as the constructor set it,
        /// and TangentIndices is not touched.
        /// </summary>
        public void AddUniformTangents(Vector3D t, Vector3D b)
        {
            Tangents.Add(t);
            Bitangents.Add(b);
        }

        public void AddTangents(IList<Vector3D> tangents, IList<Vector3D> bitangents)
        {
            Tangents.AddRange(tangents);
            Bitangents.AddRange(bitangents);
        }

        /// <summary>
        /// The new colour's index is Colors.Count - 1, and one reference to it is added for each
        /// entry currently in Indices, so indices must be added first. For example, with 6 indices
        /// and 1 existing colour, six entries of value 1 are appended.
        /// </summary>
        public void AddUniformColor(VertexColor color, bool setIndices = true)
        {
            Colors.Add(color);
            if (setIndices)
            {
                int index = Colors.Count - 1;
                for (int i = 0; i < Indices.Count; i++)
                {
                    ColorIndices.Add(index);
                }
            }
        }

        /// <summary>
        /// Colour indices are appended as given, without being offset by the colours already
        /// stored.
        /// </summary>
        public void AddVertexColors(IList<VertexColor> colors, IList<int> indices)
        {
            Colors.AddRange(colors);
            ColorIndices.AddRange(indices);
        }

        public void AddTextureCoords(IList<TextureCoord> coords)
        {
            TextureCoords.AddRange(coords);
        }

        public void AddNormalMapCoords(IList<TextureCoord> coords)
        {
            NormalMapCoords.AddRange(coords);
        }
        #endregion // API for the default reader to add model data

        /// <summary>
        /// The base version does nothing, so normals stay as the reader supplied them unless a
        /// subclass overrides this.
        /// </summary>
        public virtual void GenerateNormals(NormalAttributes attr)
        {
        }

        /// <summary>
        /// Also a no-op in the base class; any generation of normals and tangents comes from
        /// subclasses.
        /// </summary>
        public virtual void GenerateNormalsAndTangents(NormalAttributes attr, bool normalsRequireIndependentVertices)
        {
        }

        #region Data Members
        public enum NormalAttributes
        {
            PerVertex = 0,
            PerMesh = 1,
        }

        // The type of geometry.
        public PathObject.GeometryType GeometryType { get; protected set; }

        // Name of the geometry, if set.
        public string Name { get; private set; }

        #region Commonly Used Members
        public List<Vector3D> Vertices { get; private set; }
        public List<int> Indices { get; private set; }
        public List<Vector3D> Normals { get; private set; }
        public NormalAttributes NormalAttr { get; private set; }
        public List<Vector3D> Tangents { get; private set; }
        public List<Vector3D> Bitangents { get; private set; }
        public NormalAttributes TangentAttr { get; private set; }
        public List<int> TangentIndices { get; private set; }
        public List<int> BitangentIndices { get; private set; }
        public List<VertexColor> Colors { get; private set; }
        public List<int> ColorIndices { get; private set; }
        public List<TextureCoord> TextureCoords { get; private set; }
        public List<TextureCoord> NormalMapCoords { get; private set; }
        #endregion // Commonly Used Members
        #endregion // Data Members

        #region Convenience Members
        public bool HasNormals { get { return Normals.Count > 0; } }
        public bool HasTangents { get { return Tangents.Count > 0; } }
        public bool HasBitangents { get { return Bitangents.Count > 0; } }
        public bool HasColors { get { return Colors.Count > 0; } }
        /// <summary>
        /// These two also guard against null, although the constructor always creates both lists.
        /// </summary>
        public bool HasTextureCoords { get { return this.TextureCoords != null && TextureCoords.Count > 0; } }
        public bool HasNormalMapCoords { get { return this.NormalMapCoords != null && NormalMapCoords.Count > 0; } }
        #endregion // Convenience Members
    }

    internal class GeometryManager
    {
        private List<GeometryBase> mGeometryObjects;

        public GeometryManager()
        {
            mGeometryObjects = new List<GeometryBase>();
        }

        /// <summary>
        /// The id is the count before adding, so objects get ids 0, 1, 2 and so on, matching their
        /// list position. A null object throws instead of taking an id.
        /// </summary>
        public int AddObject(GeometryBase g)
        {
            if (g == null)
                throw new GraphicsException("Must supply a valid object to add");

            int id = mGeometryObjects.Count;
            mGeometryObjects.Add(g);

            return id;
        }

        public int NumObjects
        {
            get { return mGeometryObjects.Count; }
        }

        public GeometryBase GetObject(int objIndex)
        {
            // Valid ids run from 0 to NumObjects - 1; anything else, including a negative value,
            // throws.
            if (objIndex < 0 || objIndex >= mGeometryObjects.Count)
                throw new GraphicsException("Indexing outside of object range");

            return mGeometryObjects[objIndex];
        }
    }
}
