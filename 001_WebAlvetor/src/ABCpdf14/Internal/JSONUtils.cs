/*
 * Builds JSON text for mesh geometry and textures by appending to a StringBuilder the caller
 * passes in. Each array writer emits the indent, a quoted key with its colon, then a bracketed,
 * comma-separated list, with no trailing comma or line break; separators between fields are left
 * to the caller. Vectors, colors and texture coordinates are flattened, so each element puts its
 * components straight into the one array: two positions give [x0,y0,z0,x1,y1,z1]. The texture
 * writers wrap each texture in a braced block of index, size and base64 data, and
 * AllTexturesToJSON gathers those blocks under a "Textures" array.
 */
namespace WebAlvetor.ABCpdf14.Internal {
    using System;
	using System.Text;
    using System.Collections.Generic;
    using static WebAlvetor.ABCpdf14.Internal.ProxyObjects;

    internal static class JSONUtils
    {

        //Do not change the order in which the enum values are defined, or JSON encoding will break down!
        public enum JSONDataField : byte
        {
            GeometryType        = 0x000,
            DisplayName         = 0x001,
            Shader              = 0x002,
            Material            = 0x003,
            MeshAttributes      = 0x004,
            MeshUniforms        = 0x005,
            Positions           = 0x006,
            Indices             = 0x007,
            Colors              = 0x008,
            ColorIndices        = 0x009,
            TextureCoords       = 0x00A,
            DiffuseTexture      = 0x00B,
            NormalMapCoords     = 0x00C,
            NormalMap           = 0x00D,
            Normals             = 0x00E,
            NormalAttributes    = 0x00F,
            NormalIndices       = 0x010,
            Tangents            = 0x011,
            Bitangents          = 0x012,
            Children            = 0x013
        };

		/// <summary>
		/// Returns the key already quoted and followed by its colon, so the value can be appended
		/// right after it. Some keys differ from the enum names: DisplayName gives "Name",
		/// MeshAttributes gives "Attributes", and TextureCoords gives "TexCoords". A byte value
		/// with no case gives "Unknown":.
		/// </summary>
		public static string GetJSONFieldName( JSONDataField fieldType )
		{
			string str = "\"Unknown\":";
			switch( fieldType )
			{
			case JSONDataField.GeometryType:
				str =  "\"GeometryType\":";
				break;
            case JSONDataField.DisplayName:
				str = "\"Name\":";
				break;
            case JSONDataField.Shader:
				str = "\"Shader\":";
                break;
			case JSONDataField.Material:
				str = "\"Material\":";
				break;
			case JSONDataField.MeshAttributes:
				str = "\"Attributes\":";
				break;
			case JSONDataField.MeshUniforms:
				str = "\"Uniforms\":";
				break;
			case JSONDataField.Positions:
				str = "\"Positions\":";
				break;
			case JSONDataField.Indices:
				str = "\"Indices\":";
				break;
			case JSONDataField.Colors:
				str = "\"Colors\":";
				break;
			case JSONDataField.ColorIndices:
				str = "\"ColorIndices\":";
				break;
			case JSONDataField.TextureCoords:
				str = "\"TexCoords\":";
				break;
			case JSONDataField.DiffuseTexture:
				str = "\"DiffuseTexture\":";
				break;
			case JSONDataField.NormalMapCoords:
				str = "\"NormalMapCoords\":";
				break;
			case JSONDataField.NormalMap:
				str = "\"NormalMap\":";
				break;
			case JSONDataField.Normals:
				str = "\"Normals\":";
				break;
			case JSONDataField.NormalAttributes:
				str = "\"NormalAttributes\":";
				break;
			case JSONDataField.NormalIndices:
				str = "\"NormalIndices\":";
				break;
			case JSONDataField.Tangents:
				str = "\"Tangents\":";
				break;
			case JSONDataField.Bitangents:
				str = "\"Bitangents\":";
				break;
			case JSONDataField.Children:
				str = "\"Children\":";
				break;
			}
			return str;
		}

		/// <summary>
		/// Writes the three components with no surrounding brackets, so several vectors can run
		/// together in one flat array.
		/// </summary>
		public static void VectorToJSON( Vector3D v, StringBuilder outstr )
		{
			// The "R" format keeps enough digits for the double to parse back to the same value;
			// the invariant culture keeps the decimal point apart from the separating commas.
			outstr.Append(v.X.ToString("R", System.Globalization.CultureInfo.InvariantCulture)).Append(',')
                  .Append(v.Y.ToString("R", System.Globalization.CultureInfo.InvariantCulture)).Append(',')
                  .Append(v.Z.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Writes three numbers, or four unless skipAlpha is set. Invariant culture keeps each
		/// decimal point from being mistaken for the separating comma.
		/// </summary>
		public static void VertexColorToJSON( VertexColor vc, StringBuilder outstr, bool skipAlpha = false )
		{
			outstr.Append( vc.R.ToString( System.Globalization.CultureInfo.InvariantCulture ) ).Append( ',' )
                  .Append( vc.G.ToString( System.Globalization.CultureInfo.InvariantCulture ) ).Append( ',' )
                  .Append( vc.B.ToString( System.Globalization.CultureInfo.InvariantCulture ) );

			if( !skipAlpha )
				outstr.Append( ',' ).Append( vc.A.ToString( System.Globalization.CultureInfo.InvariantCulture ) );
		}

		/// <summary>
		/// Writes U then V, separated by a comma, with no brackets.
		/// </summary>
		public static void TextureCoordToJSON( TextureCoord tc, StringBuilder outstr )
		{
			outstr.Append( tc.U.ToString( System.Globalization.CultureInfo.InvariantCulture ) ).Append( ',' ).Append( tc.V.ToString( System.Globalization.CultureInfo.InvariantCulture ) );
		}

		/// <summary>
		/// Uses the loop guard i+1 &lt; Count, so a comma is placed only between elements. An empty
		/// list yields the key followed by [].
		/// </summary>
		public static void GetVectorArrayAsJSON( GeometryBase geo, StringBuilder outstr, in Indent indent, List<Vector3D> vectors, JSONDataField field )
		{
			outstr.Append( indent.String ).Append( JSONUtils.GetJSONFieldName( field ) ).Append( "[" );
			for( int i = 0; i < vectors.Count; ++i )
			{
				VectorToJSON( vectors[i], outstr );
				if( i+1 < vectors.Count )
					outstr.Append( "," );
			}
			outstr.Append( "]" );
		}

		public static void GetPositionsAsJSON( GeometryBase geo, StringBuilder outstr, in Indent indent )
		{
			GetVectorArrayAsJSON( geo, outstr, indent, geo.Vertices, JSONDataField.Positions );
		}

		public static void GetIndicesAsJSON( GeometryBase geo, StringBuilder outstr, in Indent indent )
		{
			// Each index is written as a bare number, so three indices give [0,1,2].
			outstr.Append( indent.String ).Append( JSONUtils.GetJSONFieldName( JSONDataField.Indices ) ).Append( "[" );
			for( int i = 0; i < geo.Indices.Count; ++i )
			{
				outstr.Append( geo.Indices[i] );
				if( i+1 < geo.Indices.Count )
					outstr.Append( "," );
			}
			outstr.Append( "]" );
		}

		public static void GetNormalsAsJSON( GeometryBase geo, StringBuilder outstr, in Indent indent )
		{
			GetVectorArrayAsJSON( geo, outstr, indent, geo.Normals, JSONDataField.Normals );
		}

		public static void GetTangentsAsJSON( GeometryBase geo, StringBuilder outstr, in Indent indent )
		{
			GetVectorArrayAsJSON( geo, outstr, indent, geo.Tangents, JSONDataField.Tangents );
		}

		public static void GetBitangentsAsJSON( GeometryBase geo, StringBuilder outstr, in Indent indent )
		{
			GetVectorArrayAsJSON( geo, outstr, indent, geo.Bitangents, JSONDataField.Bitangents );
		}

		public static void GetColorsAsJSON( GeometryBase geo, StringBuilder outstr, in Indent indent )
		{
			outstr.Append( indent.String ).Append( JSONUtils.GetJSONFieldName( JSONDataField.Colors ) ).Append( "[" );
			// A null color list still writes the key with an empty array, so the field is present
			// in either case.
			if( geo.Colors != null )
			{
				for( int i = 0; i < geo.Colors.Count; ++i )
				{
					VertexColorToJSON( geo.Colors[i], outstr, false );
					if( i+1 < geo.Colors.Count )
						outstr.Append( "," );
				}
			}
			outstr.Append( "]" );
		}

		public static void GetColorIndicesAsJSON( GeometryBase geo, StringBuilder outstr, in Indent indent )
		{
			outstr.Append( indent.String ).Append( JSONUtils.GetJSONFieldName( JSONDataField.ColorIndices ) ).Append( "[" );
			// As with colors, null gives an empty array rather than leaving the key out.
			if( geo.ColorIndices != null )
			{
				for( int i = 0; i < geo.ColorIndices.Count; ++i )
				{
					outstr.Append( geo.ColorIndices[i] );
					if( i+1 < geo.ColorIndices.Count )
						outstr.Append( "," );
				}
			}
			outstr.Append( "]" );
		}

		/// <summary>
		/// Shared by both texture-coordinate fields. A null list gives []; two coordinates give
		/// [u0,v0,u1,v1].
		/// </summary>
		public static void GetTextureCoordArrayAsJSON( GeometryBase geo, StringBuilder outstr, in Indent indent, List<TextureCoord> texCoords, JSONDataField field )
		{
			outstr.Append( indent.String ).Append( JSONUtils.GetJSONFieldName( field ) ).Append( "[" );
			if( texCoords != null )
			{
				for( int i = 0; i < texCoords.Count; ++i )
				{
					TextureCoordToJSON( texCoords[i], outstr );
					if( i+1 < texCoords.Count )
						outstr.Append( "," );
				}
			}
			outstr.Append( "]" );
		}

		public static void GetTexCoordsAsJSON( GeometryBase geo, StringBuilder outstr, in Indent indent )
		{
			GetTextureCoordArrayAsJSON( geo, outstr, indent, geo.TextureCoords, JSONDataField.TextureCoords );
		}

		public static void GetNormalMapCoordsAsJSON( GeometryBase geo, StringBuilder outstr, in Indent indent )
		{
			GetTextureCoordArrayAsJSON( geo, outstr, indent, geo.NormalMapCoords, JSONDataField.NormalMapCoords );
		}

		public static void TextureToJSON<ProxyFactoryT,PathT>( 
			Texture<ProxyFactoryT,PathT> texture, in RenderImage.EncodeParam param, TextureImageType imgType, StringBuilder outstr, in Indent indent, int texIdx, string lineDelimiter )
            where ProxyFactoryT : IProxyFactory<ProxyFactoryT,PathT>, new()
        {
			// Both checks run before anything is appended, so these errors leave the builder
			// unchanged.
			if( texIdx < 0 )
				throw new GraphicsException( "Negative indices not allowed." );
			if( texture is null )
				throw new GraphicsException( "Null texture not allowed." );

			outstr.Append( indent.OpenBlock( 1, '{' ) );
			// Index, Width and Height each end with a comma. Data comes last without one, so the
			// block has no trailing comma.
			outstr.Append( indent.String ).Append( "\"Index\":" ).Append( texIdx ).Append( "," ).Append( lineDelimiter );
			outstr.Append( indent.String ).Append( "\"Width\":" ).Append( texture.Width ).Append( ',' ).Append( lineDelimiter );
			outstr.Append( indent.String ).Append( "\"Height\":" ).Append( texture.Height ).Append( ',' ).Append( lineDelimiter );
			// The base64 text is placed inside the quotes without escaping. This works because the
			// base64 alphabet contains no quote or backslash characters.
			outstr.Append( indent.String ).Append( "\"Data\":" ).Append( '\"' ).Append( texture.GetAsBase64String( true, param, imgType ) ).Append( '\"' ).Append( lineDelimiter );
			outstr.Append( indent.CloseBlock( 0, '}' ) );
        }

        public static void AllTexturesToJSON<ProxyFactoryT,PathT>(
			TextureManager<ProxyFactoryT,PathT> texMan, in RenderImage.EncodeParam param, TextureImageType imgType, StringBuilder outstr, string lineDelimiter, int initialIndent )
            where ProxyFactoryT : IProxyFactory<ProxyFactoryT,PathT>, new()
        {
			// The initial indent is applied only when it lies from 1 to 15. Zero, negative and
			// larger values all leave the starting indentation unchanged.
			var ind = new Indent( lineDelimiter, 4 );
			if( initialIndent > 0 && initialIndent < 16 )
				ind.More( initialIndent );

			// Opens the outer object, writes the "Textures" key on its own line, then opens the
			// array.
			outstr.Append( lineDelimiter ).Append( ind.OpenBlock( 1, '{' ) ).Append( ind.String ).Append( "\"Textures\":" ).Append( lineDelimiter ).Append( ind.OpenBlock( 1, '[' ) );
            if(texMan.NumTextures > 0)
            {
                // numWrote serves both as the emitted Index and as the guard for the separator.
                // Because every texture is written, it matches tidx: the third texture is preceded
                // by ", " and a line break, and gets "Index":2.
                int numWrote = 0;
				for( int tidx = 0; tidx < texMan.NumTextures; ++tidx )
                {
                    if(numWrote > 0)
                        outstr.Append( ", " ).Append(lineDelimiter);
					// A null texture from the manager throws inside TextureToJSON. Any blocks
					// appended before it stay in the builder.
					TextureToJSON( texMan.GetTexture(tidx), param, imgType, outstr, ind, numWrote, lineDelimiter );
					numWrote++;
                }

            }

            // The closing bracket always follows a line break, so with no textures the array is
            // just an opening and closing bracket on separate lines.
            outstr.Append( lineDelimiter );
			outstr.Append( ind.CloseBlock( 1, ']' ) );

			outstr.Append( ind.CloseBlock( 1, '}' ) );
        }

    }
}
