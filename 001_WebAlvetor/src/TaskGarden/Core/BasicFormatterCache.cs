/*
 * Holds per-type serialization and deserialization descriptors for BasicFormatter, creating each
 * one on first lookup and reusing it for later lookups of the same Type. PrepareForSerialization
 * or PrepareForDeserialization must run first. The GetOrNew methods read the matching dictionary
 * directly, so a null map makes them throw NullReferenceException. Enum types get a generic
 * descriptor built by reflection, and other types get a plain one. NewFormatter hands this cache
 * to a formatter that uses the CrossProcess streaming context.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Threading;

namespace WebAlvetor.TaskGarden.Core
{
	internal sealed class BasicFormatterCache
	{
		private Dictionary<Type, BasicFormatter.SerTypeData> _serTypeMap;
		private Dictionary<Type, BasicFormatter.DeserTypeData> _deserTypeMap;
		private Type[] _ctorParms;

		public BasicFormatterCache()
		{
		}

		/// <summary>
		/// Stores a new cache into outV only while it is still null; a caller that loses the
		/// CompareExchange keeps the instance already stored.
		/// </summary>
		public static void SetNewCache(ref BasicFormatterCache outV)
		{
			var newCache = new BasicFormatterCache();
			Thread.MemoryBarrier();
			Interlocked.CompareExchange(ref outV, newCache, null);
		}

		/// <summary>
		/// Returns the map itself typed as object, so it is null until PrepareForSerialization has
		/// run.
		/// </summary>
		public object SerTypeDataSync { get { return _serTypeMap; } }

		public object DeserTypeDataSync { get { return _deserTypeMap; } }

		public Type[] ConstructorParms
		{
			get
			{
				if (_ctorParms == null)
				{
					var ctorParms = new Type[] { typeof(SerializationInfo), typeof(StreamingContext) };
					Thread.MemoryBarrier();
					_ctorParms = ctorParms;
				}
				return _ctorParms;
			}
		}

		public void PrepareForSerialization()
		{
			if (_serTypeMap == null)
			{
				Dictionary<Type, BasicFormatter.SerTypeData> map = new Dictionary<Type, BasicFormatter.SerTypeData>();
				Thread.MemoryBarrier();
				Interlocked.CompareExchange(ref _serTypeMap, map, null);
			}
		}

		public void PrepareForDeserialization()
		{
			if (_deserTypeMap == null)
			{
				Dictionary<Type, BasicFormatter.DeserTypeData> map = new Dictionary<Type, BasicFormatter.DeserTypeData>();
				Thread.MemoryBarrier();
				Interlocked.CompareExchange(ref _deserTypeMap, map, null);
			}
		}

		public BasicFormatter.SerTypeData GetOrNewSerTypeData(Type type)
		{
			BasicFormatter.SerTypeData std;
			if (!_serTypeMap.TryGetValue(type, out std))
			{
				if (type.IsEnum)
				{
					// For an enum type E, this builds SerEnumTypeData<E> and passes E to its
					// constructor.
					Type stdType = typeof(BasicFormatter.SerEnumTypeData<>).MakeGenericType(type);
					std = (BasicFormatter.SerEnumTypeDataBase)Activator.CreateInstance(stdType, type);
				}
				else
				{
					std = new BasicFormatter.SerTypeData(type);
				}
				_serTypeMap.Add(type, std);
			}
			return std;
		}

		public BasicFormatter.DeserTypeData GetOrNewDeserTypeData(Type type)
		{
			BasicFormatter.DeserTypeData std;
			if (!_deserTypeMap.TryGetValue(type, out std))
			{
				if (type.IsEnum)
				{
					// Deserialization descriptors also take the underlying type, for example
					// DeserEnumTypeData<E, int> for an int-backed enum E.
					Type stdType = typeof(BasicFormatter.DeserEnumTypeData<,>).MakeGenericType(type, type.GetEnumUnderlyingType());
					std = (BasicFormatter.DeserEnumTypeDataBase)Activator.CreateInstance(stdType, type);
				}
				else
				{
					std = new BasicFormatter.DeserTypeData(type);
				}
				_deserTypeMap.Add(type, std);
			}
			return std;
		}

		internal BasicFormatter NewFormatter()
		{
			return new BasicFormatter(this, StreamingContextStates.CrossProcess);
		}
	}
}
