using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.FlashEngine;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.ABCpdf14.Internal
{
    internal static partial class SwfUtils
    {
        private sealed partial class ImportContext
        {
            /// <summary>
            /// The movie is played to the frame that the duration asks for and that frame alone is
            /// rendered: the first frame event is moved on to it (frame 1 when the duration gives
            /// none).
            /// </summary>
            public void onProcess(object sender, ProcessingObjectEventArgs e)
            {
                ProcessingInfo info = e.Info;
                if (info == null || info.SourceType != ProcessingSourceType.MultiFrameImage || info.FrameNumber == null)
                {
                    return;
                }
                if (maxFrames > 1)
                {
                    info.FrameNumber = maxFrames;
                }
            }

            /// <summary>
            /// Keeps the object rendered for the frame.
            /// </summary>
            public void onProcess(object sender, ProcessedObjectEventArgs e)
            {
                if (e.Object != null)
                {
                    output = e.Object;
                }
            }
        }

        private sealed partial class FlashVarsContext
        {
            /// <summary>
            /// Sets each variable in the root sprite's scope; the first error stops the run.
            /// </summary>
            public SwfData onRun()
            {
                for (int i = 0; i < kvData.Count; i++)
                {
                    SwfData error = context.SetVariable(kvData.GetKey(i), kvData.GetValue(i));
                    if (error != null)
                    {
                        return error;
                    }
                }
                return null;
            }
        }
    }
}
