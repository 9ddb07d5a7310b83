/*
 * Serializes a delegate that wraps a Python callable as the pair of its DelegateObject and
 * PyObject. It rebuilds the delegate by asking the DelegateManager for a delegate of the same type
 * around that callable.
 */
using System.IO;
using System.Runtime.Serialization;
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Internal.Python
{
	internal sealed class DelegateFormatter : SerObjFormatter
	{
		public DelegateObject DelgObj;

		public PyObject Callable;

		public DelegateFormatter(DelegateObject delgObj, PyObject callable)
		{
			DelgObj = delgObj;
			Callable = callable;
		}

		public override void SerializeSerObj(BinaryWriter writer)
		{
			// The literal is an int, so four bytes are written ahead of the two objects.
			writer.Write(46);
			SerObj.SerializeObj(writer, (ManagedType)DelgObj);
			SerObj.SerializeObj(writer, (ISer)Callable);
		}

		public static SerObj DeserializeNoType(BinaryReader reader)
		{
			DelegateObject delegateObject = null;
			PyObject callable = null;
			SerObj.DeserializeManagedType(reader, out delegateObject);
			// The callable is read only when a delegate object was read. Otherwise callable stays
			// null and the check below throws, which covers a null delegate object as well.
			if (delegateObject != null)
			{
				SerObj.DeserializePyObject(reader, out callable);
			}
			if (callable is null)
			{
				throw new SerializationException(am.bkj(1512572430));
			}
			return new SerObj(PythonEngine.DelegateManager.GetDelegate(delegateObject.type.Value, callable), new DelegateFormatter(delegateObject, callable));
		}
	}
}
