using System;
using System.Collections.Generic;
using System.Text;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf14.Internal
{
    /// <summary>
    /// Data container that describes a collection of interconnected
    /// figures. Each path can only have one fill rule, but can
    /// have multiple figures with different stroke rules.
    /// </summary>
    internal sealed class MediaPath
    {
        /// <summary>
        /// Figures may be null; IsEmpty, GetBounds, TryGetRect, Clone and AppendAbbreviated all
        /// treat null as no figures.
        /// </summary>
        public IList<MediaFigure> Figures;
        public MediaFillRule FillRule;

        // Cached bounds, recalculated after InvalidateBounds
        private RectD? _bounds;

        public MediaPath() { }

        public MediaPath(IList<MediaFigure> figures)
        {
            Figures = figures;
        }

        public MediaPath(IList<MediaFigure> figures, RectD bounds)
        {
            Figures = figures;
            _bounds = bounds;
        }

        /// <summary>
        /// Create a new empty media path with empty Rect bounds.
        /// </summary>
        /// <returns>A new media path with no fill rule and no figures ready to be used as a bounds placeholder.</returns>
        public static MediaPath NewEmpty()
        {
            // The bounds are preset, so GetBounds returns RectD.Empty even if figures are added
            // later without InvalidateBounds.
            return new MediaPath { _bounds = RectD.Empty };
        }

        public static MediaPath FromRect(in RectD rect)
        {
            // The figure starts at the location and visits the other three corners, then closes
            // back to the start. All edges are unstroked.
            var figure = new MediaFigure(rect.Location, new MediaSegment[]
            {
                new MediaLineSegment(rect.TopRight, false),
                new MediaLineSegment(rect.BottomRight, false),
                new MediaLineSegment(rect.BottomLeft, false)
            }, true);
            // The rect is passed in as the cached bounds, so GetBounds never walks the figure.
            return new MediaPath(new List<MediaFigure> { figure }, rect);
        }

        public bool IsEmpty
        {
            get { return Figures == null || Figures.Count <= 0; }
        }

        /// <summary>
        /// Gets the bounds of the media path, assuming they are defined properly.
        /// </summary>
        public RectD GetBounds()
        {
            // Bounds are computed once and then reused until InvalidateBounds clears them.
            if (!_bounds.HasValue)
            {
                if (Figures != null)
                {
                    var bounds = RectD.Empty;
                    for (var i = 0; i < Figures.Count; ++i)
                    {
                        // Each figure grows the shared rect in turn, starting from RectD.Empty.
                        Figures[i].UnionBounds(ref bounds);
                    }

                    _bounds = bounds;
                }
                else
                {
                    _bounds = RectD.Empty;
                }
            }

            return _bounds.Value;
        }

        public void InvalidateBounds()
        {
            _bounds = null;
        }

        /// <summary>
        /// Get area of a potential rectangle, returns 0 if it's not a rect
        /// </summary>
        public double GetArea()
        {
            var rect = new RectD();
            // Only a single closed figure counts here, so a path with two rectangles has area 0.
            if (TryGetRect(ref rect, false))
            {
                return rect.Width * rect.Height;
            }
            return 0;
        }

        /// <summary>
        /// Attempts to retrieve a rect from the path if it has 4 sides.
        /// </summary>
        /// <returns>True: successfully retrieved a rect; False: unable to get rect</returns>
        public bool TryGetRect(ref RectD rect, bool closedOnly)
        {
            if (Figures == null)
            {
                return false;
            }
            else if (!closedOnly)
            {
                // Without closedOnly, the path qualifies only as exactly one closed figure that
                // forms a rect. Open figures make it fail.
                return Figures.Count == 1 && Figures[0].IsClosed && Figures[0].TryGetRect(ref rect);
            }
            else
            {
                // With closedOnly, open figures are ignored and exactly one closed figure must
                // form a rect. A second closed figure returns false.
                for (var i = 0; i < Figures.Count; ++i)
                {
                    var figure = Figures[i];
                    if (figure.IsClosed)
                    {
                        if (!closedOnly || !figure.TryGetRect(ref rect))
                        {
                            return false;
                        }

                        // This reuses the flag as "a rect was already found", so the next closed
                        // figure fails the check above.
                        closedOnly = false;
                    }
                }
                // True only if some closed figure was found. A path with no closed figures returns
                // false.
                return !closedOnly;
            }
        }

        public MediaPath CloneWith(IList<MediaFigure> figures)
        {
            // The new path shares the given list. Bounds are not copied and will be computed from
            // the new figures.
            return new MediaPath(figures) { FillRule = FillRule };
        }

        public MediaPath Clone()
        {
            IList<MediaFigure> copy;
            if (Figures == null)
            {
                copy = null;
            }
            else if (Figures is MediaFigure[] array)
            {
                // This copies the list only. The MediaFigure objects are shared with the source,
                // and cached bounds are not carried over.
                copy = new MediaFigure[array.Length];
                Array.Copy(array, (Array)copy, array.Length);
            }
            else
            {
                copy = new List<MediaFigure>(Figures);
            }

            return new MediaPath(copy) { FillRule = FillRule };
        }

        /// <summary>
        /// Append an abbreviation string
        /// </summary>
        /// <param name="builder">The <see cref="StringBuilder"/> to build to. The newline is will be appended start</param>
        /// <param name="prefix">The text to prefix to the first line</param>
        public void AppendAbbreviated(StringBuilder builder, string prefix)
        {
            // The length is recorded so the first line written gets the prefix and every later
            // line starts with "\r\n".
            var initialLength = builder.Length;
            if (FillRule == MediaFillRule.Nonzero)
            {
                builder.Append(prefix);
                // "fz " is written only for the nonzero fill rule, so the default rule writes
                // nothing.
                builder.Append("fz ");
            }
            if (Figures != null)
            {
                for (var i = 0; i < Figures.Count; ++i)
                {
                    Figures[i].AppendAbbreviated(builder, builder.Length > initialLength ? "\r\n" : prefix);
                }
            }
        }
    }
}
