/*
 * Resolves script variable names through a linked chain of scope nodes, each holding one variable
 * object and a link to its parent. The only parentless node comes from NewGlobalScopeChain, and
 * each New...ScopeChain instance method links a new node to the current one, so the chain grows
 * inward. Get, set, delete and define walk from the innermost node outward. A function activation
 * whose this object is a movie clip sends the next sprite node's work to that clip. With nodes can
 * be read and assigned through, but variables are not defined in them.
 */
using System;
namespace WebAlvetor.FlashEngine.Execution
{
	/// <summary>
	/// Holds the sprite that code runs against; RootSprite is read from that sprite on each access,
	/// not stored.
	/// </summary>
	internal sealed class SwfEnvironment
	{
		private SwfSprite _sprite;
		public SwfEnvironment(SwfSprite sprite)
		{
			_sprite = sprite;
		}
		public SwfSprite RootSprite
		{
			get { return _sprite.RootSprite; }
		}
		public SwfSprite Sprite
		{
			get { return _sprite; }
		}
	}
}
namespace WebAlvetor.FlashEngine.Execution
{
	/// <summary>
	/// The constructor is private, so only the nested node kinds below can derive from this class.
	/// </summary>
	internal abstract class SwfScopeChain
	{
		/// <summary>
		/// Sprite scope node: once a walk has passed a function whose this object is, or natively
		/// wraps, a movie clip, this node uses that clip instead of its own variables.
		/// </summary>
		private sealed class HandleMovieClipFunction : LocalScopeChain
		{
			public HandleMovieClipFunction(SwfScopeChain parent, SwfData.Object va)
				: base(parent, va)
			{
				System.Diagnostics.Debug.Assert(parent != null);
			}
		}
		private sealed class HandleWithScopeChain : SwfScopeChain
		{
			public HandleWithScopeChain(SwfScopeChain parent, SwfData.Object va)
				: base(parent, va)
			{
				System.Diagnostics.Debug.Assert(parent != null);
			}
			/// <summary>
			/// With nodes never take a definition. If a with object already has the name and Put
			/// returns non-null, the value goes there. Otherwise the definition lands at the first
			/// local or global node, or on the recorded clip at a sprite node. Example: in with(o)
			/// { var x = 1 }, if o has x, the 1 goes into o.
			/// </summary>
			public override SwfData DefineLocalVariable(SwfContext context, string variableName, SwfData v)
			{
				SwfScopeChain current = this;
				SwfData.Object spriteVariables = null;
				while (true)
				{
					if (spriteVariables != null && current is HandleMovieClipFunction)
					{
						return spriteVariables.DefineLocalVariable(context, variableName, v);
					}
					else
					{
						if (current._parentChain == null || current is LocalScopeChain)
						{ // bottom of variable scope...
							return current._variables.DefineLocalVariable(context, variableName, v);
						}
						else
						{ // ...we can set a with variable, but not define one.
							if (v != null && current._variables.HasProperty(variableName))
							{
								SwfData set = current._variables.Put(context, variableName, v);
								if (set != null)
								{
									return set;
								}
								// if we can't set it in the with scope, we declare it in the current place
								v = null; // tells us not to attempt to set value
							}
						}
					}
					// Only the first movie-clip activation is recorded. The check runs after this
					// node was tried, so the activation itself is searched before the clip.
					if (spriteVariables == null)
					{
						if (current is LocalScopeChain &&
							current._variables is SwfData.Activation)
						{
							SwfData.Object va = ((SwfData.Activation)current._variables).ThisObject;
							if (va is SwfData.MovieClip)
							{
								spriteVariables = va;
							}
							else if (va.NativeSuperObject is SwfData.MovieClip)
							{
								spriteVariables = va;
							}
						}
					}
					current = current._parentChain;
				}
			}
		}
		internal sealed class FunctionScopeChain : LocalScopeChain
		{
			private SwfData[] _registers;
			public SwfData[] Registers
			{
				get { return _registers; }
			}
			public FunctionScopeChain(SwfScopeChain parentChain, SwfData.Object scope, SwfData[] registerList)
				: base(parentChain, scope)
			{
				// The array is stored as given, not copied, so the caller sees every register
				// write.
				_registers = registerList;
			}
			public FunctionScopeChain(SwfScopeChain parentChain, SwfData.Object scope, int registerCount)
				: base(parentChain, scope)
			{
				// Registers start as Undefined rather than null.
				_registers = new SwfData[registerCount];
				for (int i = 0; i < registerCount; ++i)
				{
					_registers[i] = SwfData.Undefined.Instance;
				}
			}
		}
		/// <summary>
		/// Node kind that receives definitions: global, function activation and sprite nodes. Its
		/// ScopeFunction registry is created by the first AddFunction.
		/// </summary>
		internal class LocalScopeChain : SwfScopeChain
		{
			private KeyValueList<SwfAction, SwfData.Function.ScopeFunction> _scopedFunctionRegistry;
			public LocalScopeChain(SwfScopeChain parentChain, SwfData.Object scope)
				: base(parentChain, scope)
			{
			}
			public override SwfData DefineLocalVariable(SwfContext context, string variableName, SwfData v)
			{
				return _variables.DefineLocalVariable(context, variableName, v);
			}
			internal override LocalScopeChain GetScopeChainForFunctionDefinition()
			{
				return this;
			}
			public SwfData.Function.ScopeFunction FindFunction(SwfAction action)
			{
				if (_scopedFunctionRegistry == null)
				{
					return null;
				}
				int index = _scopedFunctionRegistry.IndexOfKey(action);
				// Null means either nothing was added or this action has no entry.
				return index < 0 ? null : _scopedFunctionRegistry.GetValue(index);
			}
			public void AddFunction(SwfAction action, SwfData.Function.ScopeFunction func)
			{
				if (_scopedFunctionRegistry == null)
				{
					_scopedFunctionRegistry = new KeyValueList<SwfAction, SwfData.Function.ScopeFunction>();
				}
				_scopedFunctionRegistry.Add(action, func);
			}
		}
		private SwfScopeChain _parentChain;
		private SwfData.Object _variables;
		public SwfScopeChain ParentChain
		{
			get { return _parentChain; }
		}
		public abstract SwfData DefineLocalVariable(SwfContext context, string variableName, SwfData v);
		private SwfScopeChain(SwfScopeChain parent, SwfData.Object va)
		{
			_parentChain = parent;
			_variables = va;
		}
		public static SwfScopeChain NewGlobalScopeChain(SwfData.GlobalObject scope)
		{
			return new LocalScopeChain(null, scope);
		}
		public SwfScopeChain NewWithScopeChain(SwfData.Object scope)
		{
			return new HandleWithScopeChain(this, scope);
		}
		internal FunctionScopeChain NewFunctionScopeChain(SwfData.Activation scope, int registerCount)
		{
			return new FunctionScopeChain(this, scope, registerCount);
		}
		internal LocalScopeChain NewLocalScopeChain(SwfData.Object scope)
		{
			return new LocalScopeChain(this, scope);
		}
		internal FunctionScopeChain NewFunctionScopeChain(SwfData.Activation scope, SwfData[] registerList)
		{
			FunctionScopeChain result =
				new FunctionScopeChain(this, scope, registerList);
			return result;
		}
		public SwfScopeChain NewSpriteScopeChain(SwfData.Object scope)
		{
			return new HandleMovieClipFunction(this, scope);
		}
		/// <summary>
		/// A node counts as a match when TryGet returns non-null or sets found, so a property
		/// holding null still stops the walk. outWithScope is the with object when the match came
		/// from a with node; all outputs are null when no node matches.
		/// </summary>
		public SwfData GetVariable(SwfContext context, string variableName, out SwfData outV, out SwfData.Object outWithScope)
		{
			// Decided at the first with node: -1 means unknown, 1 for _parent and _root, 0
			// otherwise. With 1, every with object is skipped, so with(mc) { _root } reads _root
			// from an outer scope, not mc._root.
			int functionOrWith = -1;
			SwfData.Object spriteVariables = null;
			SwfScopeChain current = this;
			do
			{
				if (spriteVariables != null && current is HandleMovieClipFunction)
				{
					bool found2;
					SwfData value2 = spriteVariables.TryGet(context, spriteVariables, variableName, out found2, out outV);
					// On a miss, the sprite node's own variables are not searched and the walk
					// moves outward.
					if (value2 != null || found2)
					{
						outWithScope = null;
						return value2;
					}
				}
				else
				{
					// Special handling of 'with' variable properties: there's some properties
					// we are not allowed to touch.
					bool currentWith = current is HandleWithScopeChain;
					if (!currentWith || functionOrWith != 1)	// if with (and we don't know), we check that
					{
						if (currentWith && functionOrWith == -1)
						{
							functionOrWith = (variableName == "_parent" || variableName == "_root") ? 1 : 0;
						}
						if (!currentWith || functionOrWith == 0)
						{
							bool found;
							SwfData value = current._variables.TryGet(context, current._variables, variableName, out found, out outV);
							if (value != null || found)
							{
								outWithScope = currentWith ? current._variables : null;
								return value;
							}
						}
					}
				}
				if (spriteVariables == null)
				{
					if (current is LocalScopeChain &&
						current._variables is SwfData.Activation)
					{
						SwfData.Object va = ((SwfData.Activation)current._variables).ThisObject;
						if (va is SwfData.MovieClip)
						{
							spriteVariables = va;
						}
						else if (va.NativeSuperObject is SwfData.MovieClip)
						{
							spriteVariables = va;
						}
					}
				}
				current = current._parentChain;
			} while (current != null);
			outV = null;
			outWithScope = null;
			return null;
		}
		/// <summary>
		/// Assigns at the first node that has the name, or else at the global node. A sprite node
		/// always ends the walk: it writes to the recorded clip if one was passed, otherwise to its
		/// own variables, even when the name is absent.
		/// </summary>
		public SwfData SetVariable(SwfContext context, string variableName, SwfData v)
		{
			SwfData.Object va = null;
			SwfScopeChain current = this;
			while (true)
			{
				if (current is HandleMovieClipFunction)
				{
					if (va != null)
					{
						return va.Put(context, variableName, v);
					}
					return current._variables.Put(context, variableName, v);
				}
				else
				{
					if (current._parentChain == null || current._variables.HasProperty(variableName))
					{
						return current._variables.Put(context, variableName, v);
					}
				}
				if (va == null)
				{
					if (current is LocalScopeChain && current._variables is SwfData.Activation)
					{
						SwfData.Object functionVariables = ((SwfData.Activation)current._variables).ThisObject;
						if (functionVariables is SwfData.MovieClip)
						{
							va = functionVariables;
						}
						else if (functionVariables.NativeSuperObject is SwfData.MovieClip)
						{
							va = functionVariables;
						}
					}
				}
				current = current._parentChain;
			}
		}
		/// <summary>
		/// Deletes at the first node that has the name, falling back to the global node. A sprite
		/// node reached after a clip was recorded checks only that clip, and the walk moves outward
		/// if the clip lacks the name.
		/// </summary>
		public bool DeleteVariable(string variableName)
		{
			SwfData.Object va = null;
			SwfScopeChain current = this;
			while (true)
			{
				if (va != null && current is HandleMovieClipFunction)
				{
					if (va != null)
					{
						if (current._parentChain == null || va.HasProperty(variableName))
						{
							return va.Delete(variableName);
						}
					}
					if (current._parentChain == null)
					{ // global, no sprite scope: should we be deleting _root properties!?
						return current._variables.Delete(variableName);
					}
				}
				else
				{
					if (current._parentChain == null || current._variables.HasProperty(variableName))
					{
						return current._variables.Delete(variableName);
					}
				}
				if (va == null)
				{
					if (current is LocalScopeChain && current._variables is SwfData.Activation)
					{
						SwfData.Object functionVariables = ((SwfData.Activation)current._variables).ThisObject;
						if (functionVariables is SwfData.MovieClip)
						{
							va = functionVariables;
						}
						else if (functionVariables.NativeSuperObject is SwfData.MovieClip)
						{
							va = functionVariables;
						}
					}
				}
				current = current._parentChain;
			}
		}
		/// <summary>
		/// With nodes are the only kind that is not a LocalScopeChain, so this skips them and
		/// returns the nearest local node.
		/// </summary>
		internal virtual LocalScopeChain GetScopeChainForFunctionDefinition()
		{
			// 'this' is the calling scope chain
			SwfScopeChain current = this;
			do
			{
				LocalScopeChain q = current as LocalScopeChain;
				if (q != null)
				{
					return q;
				}
				current = current._parentChain;
			} while (current != null);
			return null;
		}
	}
}
