using System;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.Render;
using WebAlvetor.FlashEngine;
using GraphicsState = WebAlvetor.ABCpdf14.Internal.Render.GraphicsState;

namespace WebAlvetor.FlashWrite
{
    internal sealed partial class SwfExporter
    {
        /// <summary>
        /// The sh operator: the named shading paints the whole visible page (the current clips
        /// cut it down). It is drawn as a fill of the page's crop box with a shading pattern in
        /// the current user space. An unknown shading paints nothing.
        /// </summary>
        private String Shade(ContentStream stream)
        {
            if (!stream.ReadOperandName(out string name))
            {
                return null;
            }
            Atom shading = Resources.ResolveAtom(ResourceType.Shading, name);
            if (shading == null)
            {
                return null;
            }

            GraphicsState graphicsState = GraphicsState;
            MatrixD matrix = graphicsState.Transform;
            DictAtom pattern = new DictAtom();
            pattern["PatternType"] = new NumAtom(2);
            pattern["Shading"] = shading;
            if (matrix != null)
            {
                ArrayAtom elements = new ArrayAtom();
                elements.Add(matrix.Matrix00);
                elements.Add(matrix.Matrix01);
                elements.Add(matrix.Matrix10);
                elements.Add(matrix.Matrix11);
                elements.Add(matrix.Matrix20);
                elements.Add(matrix.Matrix21);
                pattern["Matrix"] = elements;
            }

            // The crop box, taken from page space into user space.
            DirectRect box = page.CropBox.DirectRect;
            double x = box.Left, y = box.Bottom, width = box.Width, height = box.Height;
            if (matrix != null)
            {
                MatrixD inverse = matrix.Clone();
                inverse.Invert();
                inverse.GetRectBounds(box.Left, box.Bottom, box.Width, box.Height, out x, out y, out width, out height);
            }

            double[] fillColor = graphicsState.FillColor;
            AtomOrObject fillPattern = graphicsState.FillPattern;
            graphicsState.SetFillColor(fillColor, new AtomOrObject(pattern, 0, name));
            Path.Clear();
            Path.AddRectangle(x, y, width, height);
            String error = ApplyPath(PaintType.Fill);
            Path.Clear();
            graphicsState.SetFillColor(fillColor, fillPattern);
            return error;
        }
    }
}
