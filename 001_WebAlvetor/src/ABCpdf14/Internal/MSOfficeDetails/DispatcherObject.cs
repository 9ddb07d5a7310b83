using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Internal.MSOfficeDetails
{
	/// <summary>
	/// A late-bound Office automation object: properties and methods are reached by name through the object's
	/// IDispatch. The Office application itself is the host program; where it is not installed (or COM is not
	/// there, as off Windows) creating one throws.
	/// </summary>
	internal sealed class DispatcherObject : IDisposable
	{
		private object mObject;

		/// <summary>
		/// Starts the automation server registered under progId.
		/// </summary>
		public DispatcherObject(string progId)
		{
			Type type = OperatingSystem.IsWindows() ? Type.GetTypeFromProgID(progId) : null;
			if (type == null)
				throw new COMException(progId);
			mObject = Activator.CreateInstance(type);
		}

		private DispatcherObject(object value)
		{
			mObject = value;
		}

		/// <summary>
		/// Wraps an automation object, or gives null for null.
		/// </summary>
		public static DispatcherObject FromValue(object value)
		{
			return value == null ? null : new DispatcherObject(value);
		}

		public int Count { get { return Convert.ToInt32(GetPropValue("Count")); } }

		public DispatcherObject GetProp(string name, params object[] args)
		{
			return FromValue(GetPropValue(name, args));
		}

		/// <summary>
		/// The item of an automation collection at a one-based index.
		/// </summary>
		public DispatcherObject GetItemProp(int index)
		{
			return GetProp("Item", index);
		}

		public object GetPropValue(string name, params object[] args)
		{
			return Invoke(name, BindingFlags.GetProperty, args);
		}

		public void SetProp(string name, object value)
		{
			Invoke(name, BindingFlags.SetProperty, new object[] { value });
		}

		public object Call(string name, params object[] args)
		{
			return Invoke(name, BindingFlags.InvokeMethod, args);
		}

		/// <summary>
		/// Calls a method that gives an automation object back (a document opened, for example).
		/// </summary>
		public DispatcherObject GetObjectCall(string name, params object[] args)
		{
			return FromValue(Call(name, args));
		}

		/// <summary>
		/// The items of an automation collection.
		/// </summary>
		public IEnumerable<DispatcherObject> GetEnumerableCall()
		{
			foreach (object item in (IEnumerable)mObject)
				yield return FromValue(item);
		}

		public void Dispose()
		{
			if (mObject != null && OperatingSystem.IsWindows() && Marshal.IsComObject(mObject))
				Marshal.ReleaseComObject(mObject);
			mObject = null;
		}

		private object Invoke(string name, BindingFlags flags, object[] args)
		{
			// Enum arguments go over as the numbers the type library expects.
			if (args != null)
				for (int i = 0; i < args.Length; i++)
					if (args[i] is Enum)
						args[i] = Convert.ToInt32(args[i]);
			return mObject.GetType().InvokeMember(name, flags, null, mObject, args);
		}
	}
}
