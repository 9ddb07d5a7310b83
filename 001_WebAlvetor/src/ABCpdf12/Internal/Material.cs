/*
 * Describes one surface material: either a flat diffuse color or a diffuse texture index, plus a
 * normal map, alpha, shininess, specular color and sidedness. Both constructors fill every field
 * through private setters and then derive Name from those fields. MaterialManager uses that Name
 * as its key for spotting duplicates, so two materials whose properties produce the same text
 * share one entry.
 */
namespace WebAlvetor.ABCpdf12.Internal;

internal class Material
{
    private string name;

    private VertexColor color;

    private int diffuseTextureIndex;

    private int normalMapIndex;

    private double alpha;

    private double shininess;

    private bool doublesided;

    private VertexColor specularColor;

    public string Name => name;

    private void SetName(string value)
    {
        name = value;
    }

    public VertexColor Color => color;

    private void SetColor(VertexColor value)
    {
        color = value;
    }

    public int DiffuseTextureIndex => diffuseTextureIndex;

    private void SetDiffuseTextureIndex(int value)
    {
        diffuseTextureIndex = value;
    }

    public int NormalMapIndex => normalMapIndex;

    private void SetNormalMapIndex(int value)
    {
        normalMapIndex = value;
    }

    public double Alpha => alpha;

    private void SetAlpha(double value)
    {
        alpha = value;
    }

    public double Shininess => shininess;

    private void SetShininess(double value)
    {
        shininess = value;
    }

    public bool Doublesided => doublesided;

    private void SetDoublesided(bool value)
    {
        doublesided = value;
    }

    public VertexColor SpecularColor => specularColor;

    private void SetSpecularColor(VertexColor value)
    {
        specularColor = value;
    }

    /// <summary>
    /// Builds a color-based material. The texture index is forced to -1 so that BuildName takes the
    /// color branch. A null diffuseColor would fall through to the texture branch with -1 and
    /// throw.
    /// </summary>
    public Material(VertexColor diffuseColor, int normalMapIndex, MaterialInfo material, bool doublesided)
    {
        SetColor(diffuseColor);
        SetDiffuseTextureIndex(-1);
        SetNormalMapIndex(normalMapIndex);
        SetAlpha(ClampAlpha(material.Alpha));
        SetShininess(material.Shininess);
        SetDoublesided(doublesided);
        SetSpecularColor(new VertexColor(material.SpecularColor));
        // Name has to be set last, because BuildName reads every other property.
        SetName(BuildName());
    }

    /// <summary>
    /// Builds a texture-based material. Color is null, so BuildName needs diffuseTextureIndex to be
    /// 0 or more and throws GraphicsException otherwise.
    /// </summary>
    public Material(int diffuseTextureIndex, int normalMapIndex, MaterialInfo material, bool doublesided)
    {
        SetColor(null);
        SetDiffuseTextureIndex(diffuseTextureIndex);
        SetNormalMapIndex(normalMapIndex);
        SetAlpha(ClampAlpha(material.Alpha));
        SetShininess(material.Shininess);
        SetDoublesided(doublesided);
        SetSpecularColor(new VertexColor(material.SpecularColor));
        SetName(BuildName());
    }

    /// <summary>
    /// Keeps alpha only when it is in the range (0, 1]. Anything else, such as 0, a negative value
    /// or 1.5, becomes fully opaque 1.0.
    /// </summary>
    private double ClampAlpha(double a)
    {
        if (a > 0.0 && a <= 1.0)
        {
            return a;
        }
        return 1.0;
    }

    /// <summary>
    /// Joins labelled pieces for the diffuse color or texture index, alpha, normal map, shininess,
    /// specular color and a double-sided suffix. Color channels are scaled by 255 and truncated to
    /// bytes, so 0.5 becomes 127. Colors that differ by less than one step can therefore give the
    /// same name.
    /// </summary>
    private string BuildName()
    {
        string text = ae.amy(-1438947789);
        if (Color != null)
        {
            byte red = (byte)(Color.R * 255.0);
            byte green = (byte)(Color.G * 255.0);
            byte blue = (byte)(Color.B * 255.0);
            text = text + ae.amy(-1438972624) + red.ToString(ae.amy(-1439085611)) + green.ToString(ae.amy(-1439085611)) + blue.ToString(ae.amy(-1439085611));
        }
        else
        {
            if (DiffuseTextureIndex < 0)
            {
                throw new GraphicsException(ae.amy(-1438751269));
            }
            text = text + ae.amy(-1438972381) + DiffuseTextureIndex;
        }
        byte alphaByte = (byte)(Alpha * 255.0);
        text = text + ae.amy(-1438959682) + alphaByte.ToString(ae.amy(-1439085611));
        // A negative normal-map index is written as fixed text instead of its number.
        text = text + ae.amy(-1438971957) + ((NormalMapIndex >= 0) ? NormalMapIndex.ToString() : ae.amy(-1438934449));
        text = text + ae.amy(-1438947708) + Shininess.ToString(ae.amy(-1438751482));
        byte specularRed = (byte)(SpecularColor.R * 255.0);
        byte specularGreen = (byte)(SpecularColor.G * 255.0);
        byte specularBlue = (byte)(SpecularColor.B * 255.0);
        text = text + ae.amy(-1438751476) + specularRed.ToString(ae.amy(-1439085611)) + specularGreen.ToString(ae.amy(-1439085611)) + specularBlue.ToString(ae.amy(-1439085611));
        if (Doublesided)
        {
            text += "_DoubleSided";
        }
        return text;
    }
}
