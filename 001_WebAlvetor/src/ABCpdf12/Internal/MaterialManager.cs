/*
 * Keeps an ordered list of materials and hands out list indices for them. Each Add method builds a
 * Material, searches for an existing one with the same Name, and appends only when none is found.
 * Identical properties therefore map to the first index assigned. Every lookup scans the list
 * linearly.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf12.Internal;

internal sealed class MaterialManager
{
    private List<Material> materials = null;

    /// <summary>
    /// Defaults are opaque alpha, shininess 1000 and a light grey specular color.
    /// </summary>
    private MaterialInfo defaultMaterialInfo = new MaterialInfo(1.0, 1000.0, new VertexColor(0.8, 0.8, 0.8, 1.0));

    public int NumMaterials => materials.Count;

    public MaterialManager()
    {
        materials = new List<Material>();
    }

    /// <summary>
    /// Returns a copy, so setting properties on the result leaves the defaults unchanged. The
    /// specular VertexColor instance is still shared.
    /// </summary>
    public MaterialInfo GetMaterialInfo()
    {
        return new MaterialInfo(defaultMaterialInfo);
    }

    public int AddColorMaterial(VertexColor diffuseColor, int normalMapIndex, MaterialInfo material, bool doublesided)
    {
        Material material2 = new Material(diffuseColor, normalMapIndex, material, doublesided);
        int num = GetMaterialIndex(material2.Name);
        if (num == -1)
        {
            // The new index is the count before adding, for example 3 when three materials already
            // exist.
            num = materials.Count;
            materials.Add(material2);
        }
        return num;
    }

    public int AddTextureMaterial(int diffuseTextureIndex, int normalMapIndex, MaterialInfo material, bool doublesided)
    {
        Material material2 = new Material(diffuseTextureIndex, normalMapIndex, material, doublesided);
        int num = GetMaterialIndex(material2.Name);
        if (num == -1)
        {
            num = materials.Count;
            materials.Add(material2);
        }
        return num;
    }

    /// <summary>
    /// Out-of-range indices, including -1 from a failed lookup, return null instead of throwing.
    /// </summary>
    public Material GetMaterialByIndex(int index)
    {
        if (index >= 0 && index < materials.Count)
        {
            return materials[index];
        }
        return null;
    }

    public int GetMaterialIndex(string identifier)
    {
        for (int i = 0; i < materials.Count; i++)
        {
            if (materials[i].Name == identifier)
            {
                return i;
            }
        }
        return -1;
    }

    public bool HasMaterial(string identifier)
    {
        foreach (Material material in materials)
        {
            if (material.Name == identifier)
            {
                return true;
            }
        }
        return false;
    }
}
