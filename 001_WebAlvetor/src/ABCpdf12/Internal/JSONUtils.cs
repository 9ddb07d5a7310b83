/*
 * Turns mesh geometry and textures into JSON text, appending fragments to a caller-supplied
 * StringBuilder rather than building a document tree. Field names come from the JSONDataField enum
 * through GetJSONFieldName. Each array writer emits one "name":[...] pair whose items are
 * flattened scalars with commas only between them; the caller supplies the separators and braces
 * around those pairs. The per-element writers emit bare comma-separated components for the array
 * writers to wrap. AllTexturesToJSON is self-contained: it opens an object holding a "textures"
 * array, writes one object per texture with its base64 image data, and closes both blocks.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

using System.Text.Json;
using System.Text.Encodings.Web;
using System.Text.Unicode;

namespace WebAlvetor.ABCpdf12.Internal
{
    /// <summary>
    /// Common functions to convert Vector, Color, etc types to JSON
    /// </summary>
    internal static class JSONUtils
    {
        #region Type enum
        /// <summary>
        /// Refers to the data types in JSON output of Mesh, etc
        /// </summary>
        public enum JSONDataField : byte
        {
            /// <summary>
            /// The enum is byte-backed, and each member is mapped to its lowercase JSON key by
            /// GetJSONFieldName rather than by its own name.
            /// </summary>
            GeometryType, DisplayName, Shader, Material, MeshAttributes, MeshUniforms,
            Positions, Indices, Colors, ColorIndices, TextureCoords, DiffuseTexture, NormalMapCoords, NormalMap, Normals, NormalAttributes, NormalIndices, Tangents, Bitangents, Children
        };
        #endregion

        #region JSON Helpers
        public static string GetJSONFieldName(JSONDataField field)
        {
            // Starts with a placeholder, so a value outside the declared members (for example a
            // byte cast to the enum) yields "bad_field" instead of throwing.
            string name = "bad_field";
            switch (field)
            {
                case JSONDataField.GeometryType:
                    name = "geomtype";
                    break;
                case JSONDataField.DisplayName:
                    name = "displayname";
                    break;
                case JSONDataField.Shader:
                    name = "shader";
                    break;
                case JSONDataField.Material:
                    name = "material";
                    break;
                case JSONDataField.MeshAttributes:
                    name = "meshattributes";
                    break;
                case JSONDataField.MeshUniforms:
                    name = "meshuniforms";
                    break;
                case JSONDataField.Positions:
                    name = "positions";
                    break;
                case JSONDataField.Indices:
                    name = "indices";
                    break;
                case JSONDataField.Colors:
                    name = "colors";
                    break;
                case JSONDataField.ColorIndices:
                    name = "colorindices";
                    break;
                case JSONDataField.TextureCoords:
                    name = "texcoords";
                    break;
                case JSONDataField.DiffuseTexture:
                    name = "diffusetexture";
                    break;
                case JSONDataField.NormalMapCoords:
                    name = "normalmapcoords";
                    break;
                case JSONDataField.NormalMap:
                    name = "normalmap";
                    break;
                case JSONDataField.Normals:
                    name = "normals";
                    break;
                case JSONDataField.NormalAttributes:
                    name = "normalattributes";
                    break;
                case JSONDataField.NormalIndices:
                    name = "normalindices";
                    break;
                case JSONDataField.Tangents:
                    name = "tangents";
                    break;
                case JSONDataField.Bitangents:
                    name = "bitangents";
                    break;
                case JSONDataField.Children:
                    name = "children";
                    break;
            }
            return name;
        }
        #endregion

        #region Main ToJSON functions and array handling
        /// <summary>
        /// Output a Vector that makes up a member of an array, such as Positions
        /// Assumes that caller outputs the enclosing [ and ], and the comma between items
        /// </summary>
        public static void VectorToJSON(Vector3D v, StringBuilder sb)
        {
            // The "0.####" format keeps at most four decimals and drops trailing zeros, so 1.23456
            // is written as 1.2346 and 2.0 as 2. It uses the invariant culture, so the decimal
            // separator is always a point and cannot mix with the commas between components.
            sb.Append(v.X.ToString("0.####", CultureInfo.InvariantCulture))
                .Append(',')
                .Append(v.Y.ToString("0.####", CultureInfo.InvariantCulture))
                .Append(',')
                .Append(v.Z.ToString("0.####", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Writes bare components with no brackets, like VectorToJSON. A colour becomes R,G,B,A, or
        /// just R,G,B when noAlpha is set, so readers must know which stride was used.
        /// </summary>
        public static void VertexColorToJSON(VertexColor v, StringBuilder sb, bool noAlpha = false)
        {
            sb.Append(v.R)
                .Append(',')
                .Append(v.G)
                .Append(',')
                .Append(v.B);
            if (!noAlpha)
                sb.Append(',')
                  .Append(v.A);
        }

        /// <summary>
        /// Writes the two components U,V with no brackets, so each coordinate adds two scalars to
        /// the enclosing flat array.
        /// </summary>
        public static void TextureCoordToJSON(TextureCoord t, StringBuilder sb)
        {
            sb.Append(t.U)
                .Append(',')
                .Append(t.V);
        }

        /// <summary>
        /// Writes the named vector array. Vectors are not nested, so (1,2,3) and (4,5,6) become
        /// "positions":[1,2,3,4,5,6] and consumers read the values in groups of three. The list is
        /// iterated directly, so it must not be null.
        /// </summary>
        public static void GetVectorArrayAsJSON(GeometryBase mb, StringBuilder sb, Indent indent, List<Vector3D> list, JSONDataField nameIndex)
        {
            // The verbatim literal @""":[" is the text ":[ which closes the quoted field name and
            // opens the array.
            sb.Append(indent.String).Append('"').Append(GetJSONFieldName(nameIndex)).Append(@""":[");
            for (int i = 0; i < list.Count; i++)
            {
                VectorToJSON(list[i], sb);
                // Adds a separator only when another item follows, so the array never ends with a
                // trailing comma.
                if (i + 1 < list.Count)
                    sb.Append(',');
            }
            sb.Append(']');
        }

        /// <summary>
        /// Output the mesh positions as an array into a string builder
        /// </summary>
        public static void GetPositionsAsJSON(GeometryBase mb, StringBuilder sb, Indent indent)
        {
            // Positions come from mb.Vertices and are stored under the "positions" key.
            GetVectorArrayAsJSON(mb, sb, indent, mb.Vertices, JSONDataField.Positions);
        }

        /// <summary>
        /// Output the mesh indices as an array into a string builder
        /// </summary>
        public static void GetIndicesAsJSON(GeometryBase mb, StringBuilder sb, Indent indent)
        {
            // Indices are appended as raw values, one scalar per index, with the same
            // between-items comma rule.
            sb.Append(indent.String).Append('"').Append(GetJSONFieldName(JSONDataField.Indices)).Append(@""":[");
            for (int i = 0; i < mb.Indices.Count; i++)
            {
                sb.Append(mb.Indices[i]);
                if (i + 1 < mb.Indices.Count)
                    sb.Append(',');
            }
            sb.Append(']');
        }

        /// <summary>
        /// Normals, tangents and bitangents share the flat three-values-per-vector layout of
        /// GetVectorArrayAsJSON.
        /// </summary>
        public static void GetNormalsAsJSON(GeometryBase mb, StringBuilder sb, Indent indent)
        {
            GetVectorArrayAsJSON(mb, sb, indent, mb.Normals, JSONDataField.Normals);
        }

        public static void GetTangentsAsJSON(GeometryBase mb, StringBuilder sb, Indent indent)
        {
            GetVectorArrayAsJSON(mb, sb, indent, mb.Tangents, JSONDataField.Tangents);
        }
        
        public static void GetBitangentsAsJSON(GeometryBase mb, StringBuilder sb, Indent indent)
        {
            GetVectorArrayAsJSON(mb, sb, indent, mb.Bitangents, JSONDataField.Bitangents);
        }
        
        /// <summary>
        /// Output the mesh colours as an array into a string builder
        /// </summary>
        public static void GetColorsAsJSON(GeometryBase mb, StringBuilder sb, Indent indent)
        {
            sb.Append(indent.String).Append('"').Append(GetJSONFieldName(JSONDataField.Colors)).Append(@""":[");
            // A null Colors list still writes the key, as "colors":[], so the field is present
            // even with no colour data.
            if (mb.Colors is not null)
            {
                for (int i = 0; i < mb.Colors.Count; i++)
                {
                    // Alpha is always kept here, so the colors array holds four values per colour.
                    VertexColorToJSON(mb.Colors[i], sb, false);
                    if (i + 1 < mb.Colors.Count)
                        sb.Append(',');
                }
            }
            sb.Append(']');
        }

        public static void GetColorIndicesAsJSON(GeometryBase mb, StringBuilder sb, Indent indent)
        {
            sb.Append(indent.String).Append('"').Append(GetJSONFieldName(JSONDataField.ColorIndices)).Append(@""":[");
            // As with colours, a null ColorIndices list produces an empty array rather than
            // omitting the key.
            if (mb.ColorIndices is not null)
            {
                for (int i = 0; i < mb.ColorIndices.Count; i++)
                {
                    sb.Append(mb.ColorIndices[i]);
                    if (i + 1 < mb.ColorIndices.Count)
                        sb.Append(',');
                }
            }
            sb.Append(']');
        }

        public static void GetTextureCoordArrayAsJSON(GeometryBase mb, StringBuilder sb, Indent indent, List<TextureCoord> list, JSONDataField nameIndex)
        {
            sb.Append(indent.String).Append('"').Append(GetJSONFieldName(nameIndex)).Append(@""":[");
            // A null coordinate list gives an empty array, for example "texcoords":[].
            if (list is not null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    TextureCoordToJSON(list[i], sb);
                    if (i + 1 < list.Count)
                        sb.Append(',');
                }
            }
            sb.Append(']');
        }

        public static void GetTexCoordsAsJSON(GeometryBase mb, StringBuilder sb, Indent indent)
        {
            // Diffuse texture coordinates and normal-map coordinates differ only in the source
            // list and the key written.
            GetTextureCoordArrayAsJSON(mb, sb, indent, mb.TextureCoords, JSONDataField.TextureCoords);
        }

        public static void GetNormalMapCoordsAsJSON(GeometryBase mb, StringBuilder sb, Indent indent)
        {
            GetTextureCoordArrayAsJSON(mb, sb, indent, mb.NormalMapCoords, JSONDataField.NormalMapCoords);
        }

        /// <summary>
        /// Output the texture image as encoded base64 to a string builder
        /// </summary>
        public static void TextureToJSON<ProxyFactoryT, PathT>(Texture<ProxyFactoryT, PathT> tex, in RenderImage.EncodeParam encodeParam, TextureImageType texFormat, StringBuilder sb, Indent indent, int index, string newLine)
            where ProxyFactoryT : ProxyObjects.IProxyFactory<ProxyFactoryT, PathT>, new()

        {
            // A negative index is rejected before anything is appended, so the builder is not left
            // holding a half-written texture object.
            if (index < 0) throw new GraphicsException("Too many textures");
            // A null texture is also rejected before any output for the same reason.
            if (tex == null) throw new GraphicsException("Bad texture");
            sb.Append(indent.OpenBlock(1, '{'));
            // Writes four fields in a fixed order. Only "data" has no trailing comma because it is
            // last. The base64 text is placed inside quotes without further escaping.
            sb
                .Append(indent.String).Append(@"""index"":").Append(index).Append(',').Append(newLine)
                .Append(indent.String).Append(@"""width"":").Append(tex.Width).Append(',').Append(newLine)
                .Append(indent.String).Append(@"""height"":").Append(tex.Height).Append(',').Append(newLine)
                .Append(indent.String).Append(@"""data"":""").Append(tex.GetAsBase64String(true, encodeParam, texFormat)).Append('"').Append(newLine);
            // The close uses level 0 while the open used level 1.
            sb.Append(indent.CloseBlock(0, '}'));
        }

        /// <summary>
        /// Output all manager textures to Json format
        /// </summary>
        public static void AllTexturesToJSON<ProxyFactoryT, PathT>(TextureManager<ProxyFactoryT,PathT> textures, in RenderImage.EncodeParam encodeParam, TextureImageType texFormat, StringBuilder sb, string newLine, int indentLevel)
            where ProxyFactoryT : ProxyObjects.IProxyFactory<ProxyFactoryT,PathT>, new()
        {
            // Starts from a fresh Indent, so the texture block's layout does not depend on any
            // indent the caller is using for mesh output.
            Indent indent = new Indent(4, newLine);
            // Extra indentation is applied only for levels 1 to 15. Zero, negative, or 16 and
            // above leave the base indent unchanged.
            if (indentLevel > 0 && indentLevel < 16)
                indent.More(indentLevel);
            sb.Append(newLine).Append(indent.OpenBlock(1, '{'));
            // The texture list is wrapped as {"textures":[ ... ]}, which is a complete JSON
            // object, unlike the mesh array writers.
            sb.Append(indent.String).Append(@"""textures"":").Append(newLine).Append(indent.OpenBlock(1, '['));
            if (textures.NumTextures > 0)
            {
                // texIndex counts the textures written and supplies each one's "index" field. It
                // advances in step with i, so the indices run 0, 1, 2, and so on.
                int texIndex = 0;
                for (int i = 0; i < textures.NumTextures; i++)
                {
                    // The comma and line break go before every texture but the first, which avoids
                    // a trailing comma after the last object.
                    if (texIndex > 0)
                        sb.Append(",").Append(newLine);
                    Texture<ProxyFactoryT,PathT> tex = textures.GetTexture(i);
                    // An exception from TextureToJSON stops the loop and leaves the array and
                    // object unclosed in sb.
                    TextureToJSON(tex, encodeParam, texFormat, sb, indent, texIndex, newLine);
                    texIndex++;
                }
            }
            // The line break before the closing bracket is written even when there are no
            // textures, so an empty manager still yields a valid empty "textures" array.
            sb.Append(newLine);
            sb.Append(indent.CloseBlock(1, ']'));
            // Closes the outer object opened at the start, which completes the block.
            sb.Append(indent.CloseBlock(1, '}'));
        }
        #endregion
    }
}
