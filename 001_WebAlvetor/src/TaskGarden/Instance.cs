using System;
using System.Security;
using WebAlvetor.TaskGarden.Core;


namespace WebAlvetor.TaskGarden
{
    /// <summary>
    /// Wraps an interface-typed transparent proxy over an InstanceBase so calls on Target are
    /// routed through that base; disposing this disposes the base.
    /// </summary>
    internal sealed class Instance<TInterface> : IDisposable where TInterface : class
	{
		TInterface _target;
		InstanceBase _base;


		[SecuritySafeCritical]
		private Instance( InstanceBase b )
		{
			// Only interfaces can be proxied here; a class type argument fails before any proxy is
			// built.
			if( !typeof( TInterface ).IsInterface ) throw new ArgumentException( "TInterface" );

			_base = b;

			// make a transparent proxy for the type
			Proxy p = Proxy.Create<TInterface>( _base );

			_target = (TInterface)p.GetTransparentProxy();
			
			// The base and the proxy both hold the same transparent proxy, so ToRun can recognise
			// delegates bound to it by reference.
			_base.Target = p.Target = _target;

			// Runs after Target is set, so the check sees the finished proxy.
			_base.ValidateFactoryOnStart();
		}


		#region IDisposable Members
		public void Dispose()
		{
			if( _base != null ) _base.Dispose();
		}
		#endregion

		/// <summary>
		/// Return the object to operate on.
		/// </summary>
		public TInterface Target { get { return _target; } }


		public int? Timeout
		{
			get { return _base.Timeout; }
			set
			{
				// Null means no timeout; zero or negative values are rejected rather than passed
				// on.
				if( value != null && value <= 0 ) throw new ArgumentException( "Timeout" );
				_base.Timeout = value;
			}
		}

		#region Task Members
		/// <summary>
		/// the start info for the task
		/// </summary>
		public InstanceStartInfo StartInfo { get { return _base.StartInfo; } set { _base.StartInfo.Copy( value ); } }

		public bool Started { get { return _base.Started; } }

		/// <summary>
		/// Start this task
		/// </summary>
		public void Start() { _base.Start(); }
		#endregion

		/// <summary>
		/// From an property of the TaskInstance wrap delegate with a (possibly marshaled) proxy
		/// that will run on the other side.
		/// </summary>
		/// <param name="method">a delegate that needs ot be run out of process</param>
		/// <returns>a delegate that will marshal over some requests to remote object</returns>
		/// <remarks>this method constructs a new delegate with a transparent proxy as its target.  This prooxy
		/// will take the requests made by delegate.invoke and marshal them to the remote instance</remarks>
		[SecuritySafeCritical]
        public TDelegate ToRun<TDelegate>( TDelegate method ) where TDelegate : class
		{
			// TDelegate is only constrained to class, so a non-delegate argument is caught at run
			// time here.
			Delegate Delegate = method as Delegate;

			if( Delegate == null ) throw method == null ? new ArgumentNullException( "method" ) : new ArgumentException( "Method", "Method is not a Delegate" );
	
			// if this is my method syntax, return
			// this is the most common case, and it is fast
			if( Delegate.Target == _target )
				return method;

			// do the even slowre reflection to see if this IS our method.
			Proxy p;
			if( Delegate.Target != null )
			{
				// A delegate bound to another proxy of this same base is already routed and is
				// returned unchanged.
				p = Proxy.GetRealProxy( Delegate.Target ) as Proxy;
				
				if( p != null && p.Def == _base )
					return method;
			}

			// A delegate whose target is a DelegateProxy of this base is also returned unchanged.
			DelegateProxy dp = Delegate.Target as DelegateProxy;
			if( dp != null && dp.Def == _base )
				return method;

			// Anything else must come from a MarshalByRef type, or it cannot be proxied to the
			// other side.
			if( !Delegate.Method.ReflectedType.IsMarshalByRef )
                throw new ArgumentException( "method not known to be marshalable", "method" );

			// A DelegateProxy from another base is rewrapped around its inner target and method,
			// not around the DelegateProxy itself.
			if( dp != null )
			{
				// make a 'proxy' to the TYPE we want to load and store it to pass to the proxy
				p = Proxy.Create( dp.Method.ReflectedType, _base );
				p.Target = dp.Target;

				// make sure the method accepts the params needed
				p.ValidateMethod( dp.Method );

				return (TDelegate)(object)Delegate.CreateDelegate( typeof( TDelegate ), p.GetTransparentProxy(), dp.Method );
			}
			p = Proxy.Create( Delegate.Method.ReflectedType, _base );
			p.Target = Delegate.Target;

			// make sure the method accepts the params needed
			p.ValidateMethod( Delegate.Method );

			// return the target.method syntax that was requested
			return (TDelegate)(object)Delegate.CreateDelegate( typeof( TDelegate ), p.GetTransparentProxy(), Delegate.Method );
		}

		/// <summary>
		/// From an property of the TaskInstance wrap delegate with a (possibly marshaled) proxy
		/// that will run on the other side
		/// </summary>
		/// <param name="method">a delegate that needs ot be run out of process</param>
		/// <returns>a delegate that will marshal over some requests to remote object</returns>
		/// <remarks>this method constructs a new delegate with a transparent proxy as its target.  This prooxy
		/// will take the requests made by delegate.invoke and marshal them to the remote instance</remarks>
		[SecuritySafeCritical]
        public Func<T1, T2, T3, TResult> ToRunFunc<T1, T2, T3, TResult>( Func<T1, T2, T3, TResult> method )
		{
			// Same identity checks as ToRun, but foreign delegates are wrapped in a DelegateProxy
			// for this base instead of needing a MarshalByRef type.
			if( method == null ) throw new ArgumentNullException();

			Delegate Delegate = method;

			// if this is my method syntax, return
			// this is the most common case, and it is fast
			if( Delegate.Target == _target )
				return method;

			// do the even slower reflection to see if this IS our method.
			Proxy p;
			if( Delegate.Target != null )
			{
				p = Proxy.GetRealProxy( Delegate.Target ) as Proxy;
				
				if( p != null && p.Def == _base )
					return method;
			}

			DelegateProxy dp = Delegate.Target as DelegateProxy;
			if( dp != null )
			{
				if( dp.Def == _base ) return method;

				return new DelegateProxy( _base, dp.Target, dp.Method ).DoFunc<T1, T2, T3, TResult>;
			}
			return new DelegateProxy( _base, Delegate.Target, Delegate.Method ).DoFunc<T1, T2, T3, TResult>;
		}
	}
}
