/*
 * The four rendering intents, numbered 0 to 3; Perceptual is zero and so is the default value.
 */
namespace WebAlvetor.ABCpdf11.Objects
{
    public enum RenderingIntent
    {
        Perceptual = 0,
        RelativeColorimetric = 1,
        Saturation = 2,
        AbsoluteColorimetric = 3,
    }
}
