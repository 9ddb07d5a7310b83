/*
 * ContentState holds one snapshot of graphics state. Its constructor sets the defaults: an
 * initialized matrix, fill and stroke built from ColorV(1, 0), and full alpha.
 */
namespace WebAlvetor.ABCpdf14.Internal.Drawing
{
	internal sealed class ContentState
	{
		public MatrixV Matrix;
		public RegionObj Clip;
		public string Fill;
		public string Stroke;
		public double FillAlpha;
		public double StrokeAlpha;
		public StrokeStyleV StrokeStyle;
		public TextStateV TextState;

		public ContentState()
		{
			Matrix.Init();
			Fill = Content.GetStrokeOrFillColor(new ColorV(1, 0), false);
			Stroke = Content.GetStrokeOrFillColor(new ColorV(1, 0), true);
			FillAlpha = 1;
			StrokeAlpha = 1;
			StrokeStyle.Init();
			TextState.Init();
		}

		public ref RegionV ClipV
			=> ref Clip.Ref.V;

		/// <summary>
		/// This is a shallow copy, so the clone shares Clip with the original; IncMemberRef and
		/// DecMemberRef adjust that region's reference count.
		/// </summary>
		public ContentState Clone()
			=> (ContentState)MemberwiseClone();

		public void IncMemberRef()
		{
			if (Clip != null)
				Clip.IncRef();
		}

		public void DecMemberRef()
		{
			if (Clip != null)
				Clip.DecRef();
		}
	}
}
