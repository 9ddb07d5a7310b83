/*
 * Base for one request in a CloudOp; AddContent does nothing here and runs once waiting is done.
 */
namespace WebAlvetor.ABCpdf13.Operations
{
    internal class CloudTask
    {
        public CloudOp Parent;
        public CloudVisionRequest Request;


        public CloudTask(CloudOp parent)
        {
            this.Parent = parent;
        }


        public virtual void AddContent()
        {
        }
    }
}
