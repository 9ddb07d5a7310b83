/*
 * Variable-assignment action: pops a name and a value, converts the name to a string and stores
 * the value through the static Execute, which takes the name as a plain string.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
	sealed class SwfSetVariableAction : SwfAction
	{
		public SwfSetVariableAction()
		{
		}

		public override string ToString()
		{
			return "SetVariable";
		}

		public override SwfActionType ActionType
		{
			get
			{
				return SwfActionType.SetVariable;
			}
		}

		public override SwfData Execute(SwfContext context)
		{
			SwfData v, variableNameObj;
			SwfData error = context.PopTwo(out variableNameObj, out v);
			if (error != null)
			{
				return error;
			}

			string variableName;
			error = variableNameObj._ToString(context, out variableName);
			if (error != null)
			{
				return error;
			}

			return Execute(context, variableName, v);
		}

		/// <summary>
		/// A name containing ':' is split at its last ':'. GetData resolves the part before it, and
		/// the part after it is the member name, so for "a.b:c" the member is "c". Without ':',
		/// GetDataParent finds the owner and its delimiter. If there is no owner, the value goes
		/// into a plain context variable; if the owner is not an object, the assignment is dropped.
		/// </summary>
		public static SwfData Execute(SwfContext context, string variableName, SwfData v)
		{
			SwfData parent;
			SwfData.Object o;

			int index = variableName.LastIndexOf(':');
			if (index < 0)
			{
				char delimiter;
				SwfData error = context.GetDataParent(variableName, out parent, out delimiter);
				if (error != null)
				{
					return error;
				}
				if (parent == null)
				{
					return context.SetVariable(variableName, v);
				}
				o = parent as SwfData.Object;
				if (o == null)
				{
					return null;
				}
				// LastIndexOf returns -1 when the delimiter is absent, so the +1 makes Substring
				// keep the whole name.
				return o.Put(context, variableName.Substring(variableName.LastIndexOf(delimiter) + 1), v);
			}

			{
				SwfData error = context.GetData(variableName, index, out parent);
				if (error != null)
				{
					return error;
				}
				o = parent as SwfData.Object;
				if (o == null)
				{
					return null;
				}
				return o.Put(context, variableName.Substring(index + 1), v);
			}
		}
	}
}
