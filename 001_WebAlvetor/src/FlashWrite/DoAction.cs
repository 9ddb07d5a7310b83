/*
 * Builds a list of SWF actions and writes it as a DoAction tag. The Push helpers merge consecutive
 * pushes into one Push action, and the name-based helpers push a name and then append a shared
 * action from ActionCache. WriteTo emits each action, patches length fields after their payload,
 * and resolves DefineFunction2 body sizes once the writer reaches the action after the body.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.FlashWrite
{
	internal sealed partial class DoAction:ControlTag
	{
		private List<SwfAction> m_Actions;
		public DoAction()
		{
			m_Actions = new List<SwfAction>();
		}
		public int Count
		{ get { return m_Actions.Count; } }
		public void Clear()
		{
			m_Actions.Clear();
		}
		public void Add(SwfAction v)
		{
			m_Actions.Add(v);
		}
		public void Insert(int i, SwfAction v)
		{
			m_Actions.Insert(i, v);
		}
		public void AddRange(DoAction v)
		{
			m_Actions.AddRange(v.m_Actions);
		}
		public void Pop(ref SwfExporter.ActionCache actions)
		{
			m_Actions.Add(actions.PopAction);
		}
		public void Push(string v)
		{ PushData(new SwfData.String(v)); }
		public void Push(int v)
		{ PushData(new SwfData.Int32(v)); }
		/// <summary>
		/// Whole numbers are pushed as Int32, so 3.0 goes out as 3, while 2.5 stays a Double.
		/// </summary>
		public void Push(double v)
		{
			int intValue = (int)v;
			if(intValue == v) {
				Push(intValue);
			} else {
				PushData(new SwfData.Double(v));
			}
		}
		public void PushRegister(byte index)
		{
			SwfFreeData.Register register = new SwfFreeData.Register();
			register.RegisterIndex = index;
			PushData(register);
		}
		/// <summary>
		/// Appends to a trailing push when there is one: a single-value push becomes a Many holding
		/// both values, and a Many simply grows. Otherwise a new One is added, so Push(1) then
		/// Push("a") yields one Push action with two values.
		/// </summary>
		private void PushData(SwfFreeData data)
		{
			if(m_Actions.Count <= 0) {
				SwfPushAction.One one = new SwfPushAction.One();
				one.Value = data;
				m_Actions.Add(one);
				return;
			}
			SwfAction swfAction = m_Actions[m_Actions.Count - 1];
			SwfPushAction.One lastOne = swfAction as SwfPushAction.One;
			if(lastOne != null) {
				SwfPushAction.Many many = new SwfPushAction.Many();
				many.ValueList = new List<SwfFreeData>();
				many.ValueList.Add(lastOne.Value);
				many.ValueList.Add(data);
				m_Actions[m_Actions.Count - 1] = many;
				return;
			}
			SwfPushAction.Many lastMany = swfAction as SwfPushAction.Many;
			if(lastMany == null) {
				SwfPushAction.One newOne = new SwfPushAction.One();
				newOne.Value = data;
				m_Actions.Add(newOne);
				return;
			}
			lastMany.ValueList.Add(data);
		}
		/// <summary>
		/// Emits _root[mask], the argument count 1, _root[obj] and the name "setMask", then
		/// CallMethod, and Pop to drop the result.
		/// </summary>
		public void SetMask(ref SwfExporter.ActionCache actions, string obj, string mask)
		{
			GetVariable(ref actions, "_root");
			GetMember(ref actions, mask);
			Push(1);
			GetVariable(ref actions, "_root");
			GetMember(ref actions, obj);
			CallMethod(ref actions, "setMask");
			Pop(ref actions);
		}
		public void GetVariable(ref SwfExporter.ActionCache actions, string name)
		{
			PushNameAndAdd(name, actions.GetVarAction);
		}
		public void GetMember(ref SwfExporter.ActionCache actions, string name)
		{
			PushNameAndAdd(name, actions.GetMemberAction);
		}
		/// <summary>
		/// The target object must already be on the stack; the name and value are pushed above it
		/// before SetMember.
		/// </summary>
		public void SetMember(ref SwfExporter.ActionCache actions, string name, double v)
		{
			Push(name);
			Push(v);
			m_Actions.Add(actions.SetMemberAction);
		}
		public void SetMemberToRegister(ref SwfExporter.ActionCache actions, string name, byte index)
		{
			Push(name);
			PushRegister(index);
			m_Actions.Add(actions.SetMemberAction);
		}
		public void CallFunction(ref SwfExporter.ActionCache actions, string name)
		{
			PushNameAndAdd(name, actions.CallFuncAction);
		}
		public void CallMethod(ref SwfExporter.ActionCache actions, string name)
		{
			PushNameAndAdd(name, actions.CallMethodAction);
		}
		public void StoreRegister(byte index)
		{
			SwfStoreRegisterAction swfStoreRegisterAction = new SwfStoreRegisterAction();
			swfStoreRegisterAction.RegisterIndex = index;
			m_Actions.Add(swfStoreRegisterAction);
		}
		private void PushNameAndAdd(string name, SwfAction action)
		{
			Push(name);
			m_Actions.Add(action);
		}
		/// <summary>
		/// Writes nothing and returns 0 when the list is empty; otherwise it returns the tag size
		/// including the 6-byte long header. length starts at 1 for the end-of-actions byte.
		/// </summary>
		public override uint WriteTo(SwfWriter writer, DisplayInfo info)
		{
			if(m_Actions.Count <= 0) return 0;
			writer.WriteTagHeader(63, SwfTagType.DoAction);
			uint length = 1;
			WriteState state = default(WriteState);
			state._Backpatches = new KeyValueList<int, BackpatchRec>();
			IList<int> keys = state._Backpatches.Keys;
			IList<BackpatchRec> values = state._Backpatches.Values;
			long position = writer.Position;
			writer.WriteUInt32(0);
			while(state.Index < m_Actions.Count) {
				// Before the action at Index is written, the leading backpatches whose key has
				// been reached are resolved: each 16-bit size becomes the bytes written since its
				// body start, clamped to 65535.
				if(state._Backpatches.Count > 0 && keys[0] <= state.Index) {
					int due = 1;
					int count = state._Backpatches.Count;
					while(due < count && keys[due] <= state.Index) {
						due++;
					}
					for(int i = 0; i < due; i++) {
						BackpatchRec backpatch = values[i];
						writer.WriteUInt16At(backpatch.Backpatch, StaticMath.ClampToUInt16(writer.Position - backpatch.StartPosition));
					}
					state._Backpatches.RemoveRange(0, due);
				}
				SwfAction act = m_Actions[state.Index];
				// Codes below 0x80 carry no payload and take one byte; only the three longer kinds
				// handled below are accepted.
				if((byte)act.ActionType < 0x80) {
					writer.WriteByte((byte)act.ActionType);
					length += 1;
				} else {
					switch(act.ActionType) {
						case SwfActionType.StoreRegister:
							length += WriteStoreRegister(writer, act, ref state);
							break;
						case SwfActionType.DefineFunction2:
							length += WriteDefineFunction2(writer, act, ref state);
							break;
						case SwfActionType.Push:
							length += WritePush(writer, act, ref state);
							break;
						default:
							throw new InvalidOperationException("Unknown ActionType written.");
					}
				}
				state.Index++;
			}
			// Backpatches whose body runs to the end of the list are resolved at the final
			// position.
			for(int j = 0; j < state._Backpatches.Count; j++) {
				BackpatchRec backpatch = values[j];
				writer.WriteUInt16At(backpatch.Backpatch, StaticMath.ClampToUInt16(writer.Position - backpatch.StartPosition));
			}
			writer.WriteByte(0);
			writer.WriteUInt32At(position, length);
			return 6 + length;
		}
		/// <summary>
		/// Writes the code byte, length 1 and the register index, 4 bytes in all.
		/// </summary>
		private static uint WriteStoreRegister(SwfWriter writer, SwfAction act, ref WriteState state)
		{
			SwfStoreRegisterAction swfStoreRegisterAction = (SwfStoreRegisterAction)act;
			writer.WriteByte((byte)act.ActionType);
			writer.WriteUInt16(1);
			writer.WriteByte(swfStoreRegisterAction.RegisterIndex);
			return 4;
		}
		/// <summary>
		/// The record length covers the name, parameter count, register count, flags, parameters
		/// and code size, but not the body. The 7 is the 2-byte count, the register-count byte, 2
		/// flag bytes and the 2-byte code size. Parameters without a matching register index get 0.
		/// </summary>
		private static uint WriteDefineFunction2(SwfWriter writer, SwfAction act, ref WriteState state)
		{
			SwfDefineFunction2Action swfDefineFunction2Action = (SwfDefineFunction2Action)act;
			writer.WriteByte((byte)act.ActionType);
			long position = writer.Position;
			writer.WriteUInt16(0);
			uint length = 7 + writer.WriteString(swfDefineFunction2Action.FunctionName ?? string.Empty);
			string[] parameters = swfDefineFunction2Action.Parameters;
			writer.WriteUInt16((parameters == null) ? (ushort)0 : ((ushort)parameters.Length));
			writer.WriteByte(swfDefineFunction2Action.RegisterCount);
			writer.WriteUInt16(swfDefineFunction2Action.ActionFlags.RawUInt16);
			if(parameters != null) {
				byte[] registerIndices = swfDefineFunction2Action.RegisterIndices;
				for(int i = 0; i < swfDefineFunction2Action.Parameters.Length; i++) {
					writer.WriteByte((registerIndices == null || i >= registerIndices.Length) ? (byte)0 : registerIndices[i]);
					length += 1 + writer.WriteString(parameters[i] ?? string.Empty);
				}
			}
			writer.WriteUInt16(0);
			// The body size is patched when WriteTo reaches the action at Index + 1 + ActionCount;
			// codeStart - 2 is the size field just written. With no body, the size stays 0.
			if(swfDefineFunction2Action.ActionCount > 0) {
				long codeStart = writer.Position;
				state.AddBackpatch(state.Index + 1 + swfDefineFunction2Action.ActionCount, codeStart, codeStart - 2);
			}
			writer.WriteUInt16At(position, (ushort)length);
			return 3 + length;
		}
		/// <summary>
		/// The length field is patched after the values; the 3 adds the code byte and the length
		/// field.
		/// </summary>
		private static uint WritePush(SwfWriter writer, SwfAction act, ref WriteState state)
		{
			writer.WriteByte((byte)act.ActionType);
			long position = writer.Position;
			writer.WriteUInt16(0);
			uint length = 0;
			SwfPushAction.One one = act as SwfPushAction.One;
			if(one != null) {
				length += writer.WriteData(one.Value);
			} else {
				SwfPushAction.Many many = act as SwfPushAction.Many;
				if(!(act is SwfPushAction.Many)) throw new ArgumentException("Unknown PushAction instance.", "act");
				List<SwfFreeData> valueList = many.ValueList;
				for(int i = 0; i < valueList.Count; i++) {
					length += writer.WriteData(valueList[i]);
				}
			}
			writer.WriteUInt16At(position, (ushort)length);
			return 3 + length;
		}

		/// <summary>
		/// StartPosition is where a function body begins, and Backpatch is where its 16-bit size is
		/// written.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		private struct BackpatchRec
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public long StartPosition;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public long Backpatch;

			public BackpatchRec(long startPosition, long backpatch)
			{
				StartPosition = startPosition;
				Backpatch = backpatch;
			}
		}

		[StructLayout(LayoutKind.Auto)]
		private partial struct WriteState
		{
			/// <summary>
			/// Index is the action being written; _Backpatches maps the action index at which a
			/// size is due to its record.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public int Index;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public KeyValueList<int, BackpatchRec> _Backpatches;
		}
	}
}
