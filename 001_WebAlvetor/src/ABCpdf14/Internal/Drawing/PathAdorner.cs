/*
 * Forwards path-building calls (move, line, Bézier, rectangle, close) to a Content object and does
 * nothing when Content is null. Subclasses can override any step to change or capture the path
 * before it reaches Content. Flush and Adorn are empty here.
 */
namespace WebAlvetor.ABCpdf14.Internal.Drawing {
	//lets you intercept a path before its drawn
    internal class PathAdorner {
		public Content Content;

        /// <summary>
        /// Private, so both callers and subclasses have to pass a Content, though null is still
        /// accepted and silences every call.
        /// </summary>
        PathAdorner() {
        }

        public PathAdorner(Content content) {
            this.Content = content;
        }

        public virtual void MoveTo(double x, double y) {
            if(this.Content!=null)
				this.Content.MoveTo(x, y);
        }

        public virtual void LineTo(double x, double y) {
            if(this.Content!=null)
				this.Content.LineTo(x, y);
        }

        public virtual void BezierTo(double ctrl0x, double ctrl0y, double ctrl1x, double ctrl1y, double x, double y) {
            if(this.Content!=null)
				this.Content.BezierTo(ctrl0x, ctrl0y, ctrl1x, ctrl1y, x, y);
        }

        public virtual void BezierToUsingCurrent(double ctrl1x, double ctrl1y, double x, double y) {
            if(this.Content!=null)
				this.Content.BezierToUsingCurrent(ctrl1x, ctrl1y, x, y);
        }

        public virtual void Rect(double x, double y, double w, double h) {
            if(this.Content!=null)
				this.Content.Rect(x, y, w, h);
        }

        public virtual void ClosePath() {
            if(this.Content!=null)
				this.Content.ClosePath();
        }

        public virtual void Flush() {
        }

        public virtual void Adorn() {
        }
    }
}
