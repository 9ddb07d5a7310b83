namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// A colour transform that acts on alpha too, so its alpha can be set (the _alpha property).
	/// </summary>
	internal abstract class AlphaColorTransformD : ColorTransformD
	{
		public abstract void SetAlpha(double v);
	}
}
