using System;

namespace WebAlvetor.ABCpdf12.Internal.SVG
{
    /// <summary>
	/// BBoxConstructor class. Used to merge the bounding boxes of the current
	/// element with the previous ones in the rendering process
	/// </summary>
    internal class BBoxConstructor
    {
        #region Fields

        // the variables are used for the bounding box
        protected double x1 = Double.MaxValue;
        /// <summary>
        /// Each extreme starts at the opposite limit, so the first added point sets both minimum
        /// and maximum.
        /// </summary>
        protected double x2 = -Double.MaxValue;
        protected double y1 = Double.MaxValue;
        protected double y2 = -Double.MaxValue;
        // is it empty
        protected bool mbEmpty = true;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
		public BBoxConstructor()
		{
		}
        #endregion

        #region Properties

        /// <summary>
        /// Is the bounding box empty?
        /// </summary>
        public bool Empty
        {
            get { return mbEmpty; }
        }

        /// <summary>
		/// Get the bounding box
		/// </summary>
		public XRect BBox
		{
            get
            {
                // Only meaningful once Empty is false. With no points the extremes are still
                // ±MaxValue and the width overflows to infinity. Points (1,5) and (3,2) give Left
                // 1, Bottom 2, Width 2, Height 3.
                return new XRect()
                {
                    Left = Math.Min(x1, x2),
                    Bottom = Math.Min(y1, y2),
                    Width = Math.Abs(x1 - x2),
                    Height = Math.Abs(y1 - y2)
                };
            }
        }              
        #endregion

        #region Methods

        /// <summary>
        /// Adds a specific point to the bounding rectangle
        /// </summary>
        /// <param name="x">x coordinate</param>
        /// <param name="y">y coordinate</param>
        public void AddPoint(double x, double y)
        {
            mbEmpty = false;
            if (x < x1)
                x1 = x;
            if (y < y1)
                y1 = y;
            if (x > x2)
                x2 = x;
            if (y > y2)
                y2 = y;
        }

        /// <summary>
        /// Adds a rectangle to the bounding rectangle
        /// </summary>
        /// <param name="r">Rectangle structure</param>
        public void AddRect(XRect r)
        {
            // A null rectangle adds nothing and leaves Empty unchanged.
            if (r != null)
            {
                AddPoint(r.Left, r.Bottom);
                AddPoint(r.Right, r.Bottom);
                AddPoint(r.Left, r.Top);
                AddPoint(r.Right, r.Top);
            }
        }

        #endregion
    }
}
