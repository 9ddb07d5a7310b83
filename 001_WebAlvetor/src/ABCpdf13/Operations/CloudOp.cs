/*
 * Holds the requests of one cloud vision run together with a font cache for its document, reports
 * progress from them and waits for them with retries. Progress counts the tasks whose request JSON
 * task has completed. Retry waits on each request in turn and reloads those that throw.
 */
namespace WebAlvetor.ABCpdf13.Operations
{
    using System.Collections.Generic;

    internal class CloudOp
    {
        public readonly CloudVisionOperation Parent;
        public FontCache Fonts;
        public List<CloudTask> _tasks = new List<CloudTask>();


        public CloudOp(CloudVisionOperation parent)
        {
            this.Parent = parent;
            this.Fonts = new FontCache(this.Parent._doc);
        }


        public int GetTaskCount()
        {
            return _tasks.Count;
        }


        public int GetTaskCompletions()
        {
            var count = 0;
            for (int i = 0; i < _tasks.Count; i++)
            {
                if (_tasks[i].Request._json.IsCompleted)
                    count++;
            }
            return count;
        }


        /// <summary>
        /// Runs up to count rounds and stops after the first round without errors; e.g. with count
        /// 3 and one failure in every round, three rounds run. The final wait then lets any
        /// exception reach the caller. With count 0 only the final wait runs.
        /// </summary>
        public void Retry(int count)
        {
            // retry until complete or allowed failures
            for (int j = 0; j < count; j++)
            {
                int errCount = 0;
                for (int i = 0; i < _tasks.Count; i++)
                {
                    try
                    {
                        _tasks[i].Request.Wait();
                    }
                    catch
                    {
                        _tasks[i].Request.Load();
                        errCount++;
                    }
                }
                if (errCount == 0)
                    return;
            }
            // wait for any remaining tasks to complete
            for (int k = 0; k < _tasks.Count; k++)
            {
                _tasks[k].Request.Wait();
            }
        }
    }
}
