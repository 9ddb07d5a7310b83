/*
 * Carries the adjustable parts of a material (alpha, shininess and specular color) as a mutable
 * value type. Callers fill it in and pass it to the Material constructors, which clamp the alpha.
 */
using System.Diagnostics;

namespace WebAlvetor.ABCpdf12.Internal;

internal struct MaterialInfo
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double alpha;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double shininess;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private VertexColor specularColor;

    public double Alpha
    {
        // The getter is readonly, so reading it through a readonly struct instance needs no
        // defensive copy.
        readonly get
        {
            return alpha;
        }
        set
        {
            alpha = value;
        }
    }

    public double Shininess
    {
        readonly get
        {
            return shininess;
        }
        set
        {
            shininess = value;
        }
    }

    public VertexColor SpecularColor
    {
        readonly get
        {
            return specularColor;
        }
        set
        {
            specularColor = value;
        }
    }

    public MaterialInfo(double alpha, double shininess, VertexColor specularColor)
    {
        Alpha = alpha;
        Shininess = shininess;
        SpecularColor = specularColor;
    }

    /// <summary>
    /// Copies field by field. VertexColor is a reference type, so the copy shares the same specular
    /// color instance.
    /// </summary>
    public MaterialInfo(MaterialInfo material)
    {
        Alpha = material.Alpha;
        Shininess = material.Shininess;
        SpecularColor = material.SpecularColor;
    }
}
