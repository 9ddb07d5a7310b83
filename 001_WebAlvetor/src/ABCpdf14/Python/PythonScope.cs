using System;
using System.Diagnostics;
using System.Security;
using System.Collections.Generic;

using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.PythonNet;
using WebAlvetor.PythonNet.Runtime;
using static WebAlvetor.ABCpdf14.Internal.PythonCore;

namespace WebAlvetor.ABCpdf14.Python
{
	/// <summary>
	/// Defines a scope for Python modules, objects, and variables.
	/// </summary>
	public sealed class PythonScope : IDisposable
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PythonRuntime _pythonRuntime;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal readonly PyModule Module;

		/// <summary>
		/// The scope keeps the module it is given; Dispose disposes that module.
		/// </summary>
		internal PythonScope(PythonRuntime runtime, PyModule module)
		{
			_pythonRuntime = runtime;
			Module = module;
		}

		/// <summary>
		/// Releases all unmanaged resources used by this object and, if specified,
		/// releases any owned managed objects, such as events handlers and other
		/// external resource references.
		/// </summary>
		public void Dispose()
		{
			// The runtime is not disposed here; it may outlive its scopes.
			Module?.Dispose();
		}
		/// <summary>
		/// Gets the PythonRuntime instance which was used to create this instance.
		/// </summary>
		public PythonRuntime Runtime => _pythonRuntime;

		/// <summary>
		/// Determines if a specified name is defined for this PythonScope.
		/// </summary>
		public bool Contains(string name)
		{
			// Validate
			//
			if (Module.Reference.IsNull)
				throw new ObjectDisposedException(Mi_0.Msg(1512673375));

			// A null name gets ArgumentNullException; any other invalid identifier gets
			// ArgumentException.
			if (!IdentifierIsOK(name, true))
				throw name == null ? new ArgumentNullException(Mi_0.Msg(1512674737)) : new ArgumentException(Mi_0.Msg(1512674734), Mi_0.Msg(1512994242));

			// Only the name is checked; the value bound to it is not read.
			var ret = PythonCore.Contains(Module, name);

			return ret;
		}

		/// <summary>
		/// Removes a specified name from this PythonScope.
		/// </summary>
		/// <remarks>
		/// <para>After this operation the value of <b>Contains(name)</b> will be false.</para>
		/// <para>Note that this operation does not remove or free associated Python objects.</para>
		/// </remarks>
		public void Remove(string name)
		{
			// Validate
			//
			if (Module.Reference.IsNull)
				throw new ObjectDisposedException(Mi_0.Msg(1512673375));

			if (!IdentifierIsOK(name, true))
				throw name == null ? new ArgumentNullException(Mi_0.Msg(1512674700)) : new ArgumentException(Mi_0.Msg(1512674734), Mi_0.Msg(1512994242));

			// Only the binding is dropped; the object itself stays alive as long as Python holds
			// other references.
			PythonCore.Remove(Module, name);
		}

		/// <summary>
		/// Value setter for a string name.
		/// </summary>
		/// <exception cref="ArgumentNullException"></exception>
		/// <exception cref="ArgumentException"></exception>
		/// <exception cref="ObjectDisposedException"></exception>
		public void SetValue(string name, string value)
		{
			// Validate
			//
			if (Module.Reference.IsNull)
				throw new ObjectDisposedException(Mi_0.Msg(1512673375));

			if (!IdentifierIsOK(name, true))
				throw name == null ? new ArgumentNullException(Mi_0.Msg(1512674715)) : new ArgumentException(Mi_0.Msg(1512674734), Mi_0.Msg(1512994242));

			// Each SetValue overload validates the scope and the name first, then binds the value,
			// replacing any existing binding with the same name.
			PythonCore.SetValue(Module, name, value);
		}

		/// <summary>
		/// Value setter for a boolean name.
		/// </summary>
		/// <exception cref="ArgumentNullException"></exception>
		/// <exception cref="ArgumentException"></exception>
		/// <exception cref="ObjectDisposedException"></exception>
		public void SetValue(string name, bool value)
		{
			// Validate
			//
			if (Module.Reference.IsNull)
				throw new ObjectDisposedException(Mi_0.Msg(1512673375));

			if (!IdentifierIsOK(name, true))
				throw name == null ? new ArgumentNullException(Mi_0.Msg(1512674710)) : new ArgumentException(Mi_0.Msg(1512674734), Mi_0.Msg(1512994242));

			PythonCore.SetValue(Module, name, value);
		}

		/// <summary>
		/// Value setter for an Int32 name.
		/// </summary>
		/// <exception cref="ArgumentNullException"></exception>
		/// <exception cref="ArgumentException"></exception>
		/// <exception cref="ObjectDisposedException"></exception>
		public void SetValue(string name, int value)
		{
			// Validate
			//
			if (Module.Reference.IsNull)
				throw new ObjectDisposedException(Mi_0.Msg(1512673375));

			if (!IdentifierIsOK(name, true))
				throw name == null ? new ArgumentNullException(Mi_0.Msg(1512674669)) : new ArgumentException(Mi_0.Msg(1512674734), Mi_0.Msg(1512994242));

			PythonCore.SetValue(Module, name, value);
		}

		/// <summary>
		/// Value setter for an Int64 name.
		/// </summary>
		/// <exception cref="ArgumentNullException"></exception>
		/// <exception cref="ArgumentException"></exception>
		/// <exception cref="ObjectDisposedException"></exception>
		public void SetValue(string name, long value)
		{
			// Validate
			//
			if (Module.Reference.IsNull)
				throw new ObjectDisposedException(Mi_0.Msg(1512673375));

			if (!IdentifierIsOK(name, true))
				throw name == null ? new ArgumentNullException(Mi_0.Msg(1512674680)) : new ArgumentException(Mi_0.Msg(1512674734), Mi_0.Msg(1512994242));

			PythonCore.SetValue(Module, name, value);
		}

		/// <summary>
		/// Value setter for a UInt64 name.
		/// </summary>
		/// <exception cref="ArgumentNullException"></exception>
		/// <exception cref="ArgumentException"></exception>
		/// <exception cref="ObjectDisposedException"></exception>
		[CLSCompliant(false)]
		public void SetValue(string name, ulong value)
		{
			// Validate
			//
			if (Module.Reference.IsNull)
				throw new ObjectDisposedException(Mi_0.Msg(1512673375));

			if (!IdentifierIsOK(name, true))
				throw name == null ? new ArgumentNullException(Mi_0.Msg(1512674679)) : new ArgumentException(Mi_0.Msg(1512674734), Mi_0.Msg(1512994242));

			PythonCore.SetValue(Module, name, value);
		}

		/// <summary>
		/// Value setter for a double name.
		/// </summary>
		/// <exception cref="ArgumentNullException"></exception>
		/// <exception cref="ArgumentException"></exception>
		/// <exception cref="ObjectDisposedException"></exception>
		public void SetValue(string name, double value)
		{
			// Validate
			//
			if (Module.Reference.IsNull)
				throw new ObjectDisposedException(Mi_0.Msg(1512673375));

			if (!IdentifierIsOK(name, true))
				throw name == null ? new ArgumentNullException(Mi_0.Msg(1512674626)) : new ArgumentException(Mi_0.Msg(1512674734), Mi_0.Msg(1512994242));

			PythonCore.SetValue(Module, name, value);
		}

		/// <summary>
		/// Gets the string value of the specified name.
		/// </summary>
		/// <exception cref="ObjectDisposedException"></exception>
		/// <exception cref="ArgumentNullException"></exception>
		/// <exception cref="ArgumentException"></exception>
		public string GetStringValue(string name)
		{
			// Validate
			//
			if (Module.Reference.IsNull)
				throw new ObjectDisposedException(Mi_0.Msg(1512673375));

			if (!IdentifierIsOK(name, true))
				throw name == null ? new ArgumentNullException(Mi_0.Msg(1512674649)) : new ArgumentException(Mi_0.Msg(1512674734), Mi_0.Msg(1512994242));

			// Conversion failures come back as an out exception and are thrown only after the call
			// returns; each typed getter follows this pattern.
			var val = PythonCore.GetStringValue(Module, name, out Exception ex);

			if (ex != null)
				throw ex;

			return val;
		}

		/// <summary>
		/// Gets the boolean value of the specified name.
		/// </summary>
		/// <exception cref="ObjectDisposedException"></exception>
		/// <exception cref="ArgumentNullException"></exception>
		/// <exception cref="ArgumentException"></exception>
		public bool GetBooleanValue(string name)
		{
			// Validate
			//
			if (Module.Reference.IsNull)
				throw new ObjectDisposedException(Mi_0.Msg(1512673375));

			if (!IdentifierIsOK(name, true))
				throw name == null ? new ArgumentNullException(Mi_0.Msg(1512674644)) : new ArgumentException(Mi_0.Msg(1512674734), Mi_0.Msg(1512994242));

			var val = PythonCore.GetBoolValue(Module, name, out Exception ex);

			if (ex != null)
				throw ex;

			return val;
		}

		/// <summary>
		/// Gets the Int32 value of the specified name.
		/// </summary>
		/// <exception cref="ObjectDisposedException"></exception>
		/// <exception cref="ArgumentNullException"></exception>
		/// <exception cref="ArgumentException"></exception>
		public int GetInt32Value(string name)
		{
			// Validate
			//
			if (Module.Reference.IsNull)
				throw new ObjectDisposedException(Mi_0.Msg(1512673375));

			if (!IdentifierIsOK(name, true))
				throw name == null ? new ArgumentNullException(Mi_0.Msg(1512674595)) : new ArgumentException(Mi_0.Msg(1512674734), Mi_0.Msg(1512994242));

			var val = PythonCore.GetInt32Value(Module, name, out Exception ex);

			if (ex != null)
				throw ex;

			return val;
		}

		/// <summary>
		/// Gets the Int64 value of the specified name.
		/// </summary>
		/// <exception cref="ObjectDisposedException"></exception>
		/// <exception cref="ArgumentNullException"></exception>
		/// <exception cref="ArgumentException"></exception>
		public long GetInt64Value(string name)
		{
			// Validate
			//
			if (Module.Reference.IsNull)
				throw new ObjectDisposedException(Mi_0.Msg(1512673375));

			if (!IdentifierIsOK(name, true))
				throw name == null ? new ArgumentNullException(Mi_0.Msg(1512674622)) : new ArgumentException(Mi_0.Msg(1512674734), Mi_0.Msg(1512994242));

			var val = PythonCore.GetInt64Value(Module, name, out Exception ex);

			if (ex != null)
				throw ex;

			return val;
		}

		/// <summary>
		/// Gets the UInt64 value of the specified name.
		/// </summary>
		/// <exception cref="ObjectDisposedException"></exception>
		/// <exception cref="ArgumentNullException"></exception>
		/// <exception cref="ArgumentException"></exception>
		[CLSCompliant(false)]
		public ulong GetUInt64Value(string name)
		{
			// Validate
			//
			if (Module.Reference.IsNull)
				throw new ObjectDisposedException(Mi_0.Msg(1512673375));

			if (!IdentifierIsOK(name, true))
				throw name == null ? new ArgumentNullException(Mi_0.Msg(1512674613)) : new ArgumentException(Mi_0.Msg(1512674734), Mi_0.Msg(1512994242));

			var val = PythonCore.GetUInt64Value(Module, name, out Exception ex);

			if (ex != null)
				throw ex;

			return val;
		}

		/// <summary>
		/// Gets the double value of the specified name.
		/// </summary>
		/// <exception cref="ObjectDisposedException"></exception>
		/// <exception cref="ArgumentNullException"></exception>
		/// <exception cref="ArgumentException"></exception>
		public double GetDoubleValue(string name)
		{
			// Validate
			//
			if (Module.Reference.IsNull)
				throw new ObjectDisposedException(Mi_0.Msg(1512673375));

			if (!IdentifierIsOK(name, true))
				throw name == null ? new ArgumentNullException(Mi_0.Msg(1512674560)) : new ArgumentException(Mi_0.Msg(1512674734), Mi_0.Msg(1512994242));

			var val = PythonCore.GetDoubleValue(Module, name, out Exception ex);

			if (ex != null)
				throw ex;

			return val;
		}

		/// <summary>
		/// Sets the value of name to its evaluation.
		/// </summary>
		/// <param name="name">Name of variable.</param>
		/// <param name="expr">Python expression.</param>
		public void SetAfterEval(string name, string expr, PythonScope evalScope = null, in PythonRunOptions options = default)
		{
			// Validate
			//
			if (Module.Reference.IsNull)
				throw new ObjectDisposedException(Mi_0.Msg(1512673375));

			if (!IdentifierIsOK(name, true))
				throw name == null ? new ArgumentNullException(Mi_0.Msg(1512674591)) : new ArgumentException(Mi_0.Msg(1512674734), Mi_0.Msg(1512994242));

			// The expression may be evaluated in another scope while the result is bound in this
			// one; without evalScope both are this scope.
			using (var ret = options.V.Eval(Mi_0.Msg(1512673375), (evalScope ?? this).Module, expr, out var ex))
			{
				if (ex != null)
					throw ex;

				// The result is borrowed, not owned, so the using block still disposes the
				// evaluated object once it is bound.
				PythonCore.SetPyValue(Module, name, PythonCore.BorrowNullable(in ret));
			}
		}

		/// <summary>
		/// Evaluates the specified expression to a string.
		/// </summary>
		/// <param name="expr">Python expression.</param>
		public string EvalString(string expr, in PythonRunOptions options = default)
		{
			// Validate
			//
			if (Module.Reference.IsNull)
				throw new ObjectDisposedException(Mi_0.Msg(1512673375));

			// Evaluation errors and conversion errors both reach the one throw below; the value is
			// returned only when both steps succeed.
			using (var ret = options.V.Eval(Mi_0.Msg(1512673375), Module, expr, out var ex))
			{
				if (ex == null)
				{
					// Converts the result to a string and fails if it is not one; EvalToString
					// instead applies str() to any value.
					var value = PythonCore.AsString(PythonCore.BorrowNullable(in ret), out ex);

					if (ex == null)
						return value;
				}

				throw ex;
			}
		}

		/// <summary>
		/// Evaluates the specified expression to a bool.
		/// </summary>
		/// <param name="expr">Python expression.</param>
		public bool EvalBoolean(string expr, in PythonRunOptions options = default)
		{
			// Validate
			//
			if (Module.Reference.IsNull)
				throw new ObjectDisposedException(Mi_0.Msg(1512673375));

			using (var ret = options.V.Eval(Mi_0.Msg(1512673375), Module, expr, out var ex))
			{
				if (ex == null)
				{
					var value = PythonCore.AsBool(PythonCore.BorrowNullable(in ret), out ex);

					if (ex == null)
						return value;
				}

				throw ex;
			}
		}

		/// <summary>
		/// Evaluates the specified expression to an Int32.
		/// </summary>
		public int EvalInt32(string expr, in PythonRunOptions options = default)
		{
			// Validate
			//
			if (Module.Reference.IsNull)
				throw new ObjectDisposedException(Mi_0.Msg(1512673375));

			using (var ret = options.V.Eval(Mi_0.Msg(1512673375), Module, expr, out var ex))
			{
				if (ex == null)
				{
					// Converts the result to Int32 and fails, rather than truncating, when it
					// cannot.
					var value = PythonCore.AsInt32(PythonCore.BorrowNullable(in ret), out ex);

					if (ex == null)
						return value;
				}

				throw ex;
			}
		}

		/// <summary>
		/// Evaluates the specified expression to an Int64.
		/// </summary>
		public long EvalInt64(string expr, in PythonRunOptions options = default)
		{
			// Validate
			//
			if (Module.Reference.IsNull)
				throw new ObjectDisposedException(Mi_0.Msg(1512673375));

			using (var ret = options.V.Eval(Mi_0.Msg(1512673375), Module, expr, out var ex))
			{
				if (ex == null)
				{
					var value = PythonCore.AsInt64(PythonCore.BorrowNullable(in ret), out ex);

					if (ex == null)
						return value;
				}

				throw ex;
			}
		}

		/// <summary>
		/// Evaluates the specified expression to a UInt64.
		/// </summary>
		[CLSCompliant(false)]
		public ulong EvalUInt64(string expr, in PythonRunOptions options = default)
		{
			// Validate
			//
			if (Module.Reference.IsNull)
				throw new ObjectDisposedException(Mi_0.Msg(1512673375));

			using (var ret = options.V.Eval(Mi_0.Msg(1512673375), Module, expr, out var ex))
			{
				if (ex == null)
				{
					var value = PythonCore.AsUInt64(PythonCore.BorrowNullable(in ret), out ex);

					if (ex == null)
						return value;
				}

				throw ex;
			}
		}

		/// <summary>
		/// Evaluates the specified expression to a double.
		/// </summary>
		public double EvalDouble(string expr, in PythonRunOptions options = default)
		{
			// Validate
			//
			if (Module.Reference.IsNull)
				throw new ObjectDisposedException(Mi_0.Msg(1512673375));

			using (var ret = options.V.Eval(Mi_0.Msg(1512673375), Module, expr, out var ex))
			{
				if (ex == null)
				{
					var value = PythonCore.AsDouble(PythonCore.BorrowNullable(in ret), out ex);

					if (ex == null)
						return value;
				}

				throw ex;
			}
		}

		/// <summary>
		/// Evaluates the specified expression and returns the string value generated by executing the Python str() method.
		/// </summary>
		/// <param name="expr">Python expression.</param>
		public string EvalToString(string expr, in PythonRunOptions options = default)
		{
			// Validate
			//
			if (Module.Reference.IsNull)
				throw new ObjectDisposedException(Mi_0.Msg(1512673375));

			using (var ret = options.V.Eval(Mi_0.Msg(1512673375), Module, expr, out var ex))
			{
				if (ex == null)
				{
					// Applies Python str() to the result, so any object yields text.
					var value = PythonCore.ToString(PythonCore.BorrowNullable(in ret), out ex);

					if (ex == null)
						return value;
				}

				throw ex;
			}
		}

		/// <summary>
		/// Executes the specified Python script in this PythonScope.
		/// Variables defined in the script will be created in this scope,
		/// overwriting any existing variables with the same names.
		/// </summary>
		/// <param name="code">Python code.</param>
		public void Exec(string code, in PythonRunOptions options = default)
		{
			// Unlike the other members, Exec does not check for a disposed module before running.
			options.V.Exec(Mi_0.Msg(1512673375), Module, code, out var ex);

			if (ex != null)
				throw ex;
		}
	}
}
