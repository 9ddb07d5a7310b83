/*
 * Describes materials and keeps a deduplicated list of them. Each Material is immutable and
 * carries either a solid color or a diffuse texture index, plus alpha, shininess, specular color,
 * normal map index and a two-sided flag; its Name is built from those values and serves as its
 * identity. MaterialManager builds a Material, looks its Name up and either returns the existing
 * index or appends the new one, so indices stay stable and equal-named materials share one slot.
 */
#pragma warning disable CS1591

using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal {
internal sealed class Material
{
	public readonly string            Name;
	public readonly VertexColor       Color;
	public readonly int               DiffuseTextureIndex;
	public readonly int               NormalMapIndex;
	public readonly double            Alpha;
	public readonly double            Shininess;
	public readonly bool              Doublesided;
	public readonly VertexColor       SpecularColor;

	public Material( VertexColor matColor, int normalMapIdx, MaterialInfo matInfo, bool doublesided )
	{
		Color = matColor;
		DiffuseTextureIndex = -1;
		NormalMapIndex = normalMapIdx;
		Alpha = ClampAlpha( matInfo.Alpha );
		Shininess = matInfo.Shininess;
		Doublesided = doublesided;
		SpecularColor = new VertexColor( matInfo.SpecularColor );
		// BuildName reads the fields set above, so it must run last; a null matColor makes it
		// throw GraphicsException.
		Name = BuildName();
	}

	public Material( int diffuseTextIndex, int normalMapIdx, MaterialInfo matInfo, bool doublesided )
	{
		Color = null;
		DiffuseTextureIndex = diffuseTextIndex;
		NormalMapIndex = normalMapIdx;
		Alpha = ClampAlpha( matInfo.Alpha );
		Shininess = matInfo.Shininess;
		Doublesided = doublesided;
		SpecularColor = new VertexColor( matInfo.SpecularColor );
		Name = BuildName();
	}

	/// <summary>
	/// Values outside (0, 1] become 1 rather than the nearest bound: 0 and 1.5 both give 1, while
	/// 0.4 stays 0.4.
	/// </summary>
	double ClampAlpha( double alpha )
	{
		if ( alpha <= 0d || alpha > 1d ) {
			return 1d;
		}

		return alpha;
	}

	/// <summary>
	/// Example: color (1, 0.5, 0), alpha 1, no normal map, shininess 1000 and specular 0.8 grey
	/// give $material$c_ff7f00-aff-nm-1-sh1000-spcccccc. Channels are truncated to bytes, so colors
	/// that truncate alike share a name.
	/// </summary>
	string BuildName()
	{
		string name = "$material$";
		if ( Color != null ) {
			byte cr = (byte) ( Color.R * 255d );
			byte cg = (byte) ( Color.G * 255d );
			byte cb = (byte) ( Color.B * 255d );
			name += "c_" + cr.ToString( "x2" ) + cg.ToString( "x2" ) + cb.ToString( "x2" );
		}
		else if ( DiffuseTextureIndex >= 0 ) {
			name += "dt_" + DiffuseTextureIndex;
		}
		else {
			throw new GraphicsException( "Material must have either a color or a texture" );
		}

		byte alpha = (byte) ( Alpha * 255d );
		name += "-a" + alpha.ToString( "x2" );
		// Every negative normal map index is written as -1, so all of them name alike.
		name += "-nm" + ( ( NormalMapIndex < 0 ) ? "-1" : NormalMapIndex.ToString() );
		name += "-sh" + Shininess.ToString( "g6" );

		byte specR = (byte) ( SpecularColor.R * 255d );
		byte specG = (byte) ( SpecularColor.G * 255d );
		byte specB = (byte) ( SpecularColor.B * 255d );
		name += "-sp" + specR.ToString( "x2" ) + specG.ToString( "x2" ) + specB.ToString( "x2" );
		if ( Doublesided ) {
			name += "-ds";
		}

		return name;
	}
}

internal struct MaterialInfo
{
	public double Alpha;
	public double Shininess;
	public VertexColor SpecularColor;

	public MaterialInfo( double alpha, double shininess, VertexColor specular )
	{
		Alpha = alpha;
		Shininess = shininess;
		SpecularColor = specular;
	}

	public MaterialInfo( MaterialInfo other )
	{
		Alpha = other.Alpha;
		Shininess = other.Shininess;
		SpecularColor = other.SpecularColor;
	}
}

internal sealed class MaterialManager
{
	List<Material>                     m_Materials;
	MaterialInfo                       m_CurrMaterialInfo;

	public MaterialManager()
	{
		m_Materials = new List<Material>();

		// the default material
		m_CurrMaterialInfo = new MaterialInfo( 1.0, 1000d, new VertexColor( 0.8, 0.8, 0.8, 1d ) );
	}

	/// <summary>
	/// In this class the current settings are only the constructor defaults.
	/// </summary>
	public MaterialInfo GetMaterialInfo()
	{
		return new MaterialInfo( m_CurrMaterialInfo );
	}

	public int AddColorMaterial( VertexColor color, int normalMapIdx, MaterialInfo matInfo, bool doublesided )
	{
		Material material = new Material( color, normalMapIdx, matInfo, doublesided );
		// On a name match the existing index is returned and the new instance is dropped.
		int materialIdx = GetMaterialIndex( material.Name );
		if (materialIdx == -1)
		{
			materialIdx = m_Materials.Count;
			m_Materials.Add( material );
		}
		return materialIdx;
	}

	public int AddTextureMaterial( int textureIndex, int normalMapIdx, MaterialInfo matInfo, bool doublesided )
	{
		Material material = new Material( textureIndex, normalMapIdx, matInfo, doublesided );
		int materialIdx = GetMaterialIndex( material.Name );
		if ( materialIdx == -1 )
		{
			materialIdx = m_Materials.Count;
			m_Materials.Add( material );
		}
		return materialIdx;
	}

	/// <summary>
	/// Out-of-range indices, including -1 from GetMaterialIndex, give null rather than an
	/// exception.
	/// </summary>
	public Material GetMaterialByIndex( int index )
	{
		if ( index >= 0 && index < m_Materials.Count ) {
			return m_Materials[ index ];
		}
		return null;
	}

	public int GetMaterialIndex( string name )
	{
		for ( int i=0; i<m_Materials.Count; ++i )
		{
			if ( m_Materials[i].Name == name ) return i;
		}
		return -1;
	}

	public bool HasMaterial( string name )
	{
		foreach ( Material material in m_Materials )
		{
			if ( material.Name == name ) return true;
		}
		return false;
	}

	public int NumMaterials
	{
		get { return m_Materials.Count; }
	}
}
}
