/*
 * Describes displayable tags: their type, cloning, bounds under a matrix, and point or rectangle
 * hit tests, each against an execution context.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
    interface ISwfDisplayTag
    {
        SwfTagType TagType { get; }
        ISwfDisplayTag Clone();
        RefRectD GetBounds(SwfContext context, MatrixD matrix);
        bool StaticallyModifiable { get; }
        bool HitTest(SwfContext context, double x, double y);
        bool HitTest(SwfContext context, RefRectD rect);
    }
}
