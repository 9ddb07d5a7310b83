/*
 * Holds one drawing's placement on a laid-out line: its transform, its rectangle and a serialized
 * string whose Info text serves as LayoutID.
 */
using System;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Exporters
{
	internal sealed class GraphicalLayoutInfo
	{
		private XTransform mTransform;
		private XRect mRect;
		private SerializableString mDrawingInfo;

		internal GraphicalLayoutInfo(SerializableString drawingInfo, XTransform transform, XRect rect)
		{
			setDrawingInfo(drawingInfo);
			setRect(rect);
			setTransform(transform);
		}

		public XTransform Transform
		{
			get
			{
				return mTransform;
			}
		}

		private void setTransform(XTransform value)
		{
			mTransform = value;
		}

		public XRect Rect
		{
			get
			{
				return mRect;
			}
		}

		private void setRect(XRect value)
		{
			mRect = value;
		}

		/// <summary>
		/// Read from the stored drawing info on each access, so a null drawingInfo passed to the
		/// constructor makes this getter throw.
		/// </summary>
		public String LayoutID
		{
			get
			{
				return getDrawingInfo().Info;
			}
		}

		private SerializableString getDrawingInfo()
		{
			return mDrawingInfo;
		}

		private void setDrawingInfo(SerializableString value)
		{
			mDrawingInfo = value;
		}
	}
}
