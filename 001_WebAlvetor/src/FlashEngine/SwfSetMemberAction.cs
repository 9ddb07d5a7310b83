/*
 * Member-assignment action: pops three values, converts v to an object and stores objectValue in
 * it under index. A non-negative Int32 index uses the numeric Put overload; any other index is
 * converted to a string key.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
	sealed class SwfSetMemberAction : SwfAction
	{
		public SwfSetMemberAction()
		{
		}

		public override string ToString()
		{
			return "SetMember";
		}

		public override SwfActionType ActionType
		{
			get
			{
				return SwfActionType.SetMember;
			}
		}

		public override SwfData Execute(SwfContext context)
		{
			SwfData v, index, objectValue;
			SwfData error = context.PopThree(out v, out index, out objectValue);
			if (error != null)
			{
				return error;
			}

			SwfData.Object obj;
			error = v.ToObject(context.GlobalObject, out obj);
			if (error != null)
			{
				// Assigning into undefined or null is silently ignored. Any other conversion
				// failure is returned.
				return (v == SwfData.Undefined.Instance || v == SwfData.Null.Instance) ? null : error;
			}

			SwfData.Int32 indexInt = index as SwfData.Int32;
			if (indexInt != null && indexInt.Value >= 0)
			{
				return obj.Put(context, (uint)indexInt.Value, objectValue);
			}

			string s;
			error = index._ToString(context, out s);
			if (error != null)
			{
				return error;
			}

			error = obj.Put(context, s, objectValue);
			if (error == null)
			{
				return null;
			}
			else if (error is SwfData.SwfTypeError)
			{
				return null;
			}
			else
			{
				return error;
			}
		}
	}
}
