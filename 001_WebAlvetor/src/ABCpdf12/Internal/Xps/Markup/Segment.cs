/*
 * Common base for path segments; every segment starts out stroked.
 */
namespace WebAlvetor.ABCpdf12.Internal.Xps.Markup
{
	internal abstract class Segment : Element
	{
		protected Segment()
		{ }

		public bool IsStroked
		{
			get { return mIsStroked; }
			set { mIsStroked = value; }
		}

		bool mIsStroked = true;
	}
}
