/*
 * Routes numbered commands from native callers to managed services, and keeps the managed objects
 * they create keyed by resource type and native handle. Invoke turns the caller's type-code arrays
 * into MarshalType arrays, and Dispatch picks a handler by ResourceType. Each handler checks
 * argTypes and resultTypes, then reads arguments from one packed args block at offsets built from
 * the sizes of int and IntPtr, in listed order with no alignment padding. Created objects live in
 * a thread-static sorted dictionary, so an entry is visible only to calls on the thread that added
 * it. Results come back as HRESULT codes, with output values written into the results block.
 */
using System;
using System.IO;
using System.Drawing;
using System.Security;
using System.Diagnostics;
using System.CodeDom.Compiler;
using WebAlvetor.FlashEngine;
using Path = System.IO.Path;
using Points= System.Drawing.Point;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Net.Http;
using Uri = System.Uri;


namespace WebAlvetor.ABCpdf12.Internal.ManagedResource
{
	/// <summary>
	/// Holds no instance state of its own: every instance shares the same per-thread dictionary,
	/// and the per-type resource classes receive this manager as an argument.
	/// </summary>
	internal sealed class ManagedResourceManager
	{

		#region Static Fields
		/// <summary>
		/// Created lazily by AddResource or SetResource on the first write from each thread; while
		/// it is null, lookups return null and removals fail with E_FAIL.
		/// </summary>
		[ThreadStatic]
		private static SortedDictionary<ResourceKey, object> resources;
		#endregion

		public ManagedResourceManager()
		{

		}

		/// <summary>
		/// The Instance
		/// </summary>
		public static readonly ManagedResourceManager Instance = new ManagedResourceManager();

		/// <summary>
		/// Returns null both when no entry exists and when the thread has no dictionary yet, so a
		/// stored null value can't be told apart from a missing one.
		/// </summary>
		public object GetResource(ResourceType type, IntPtr handle)
		{
			object obj;
			ResourceKey key = new ResourceKey(type, handle);
			if (ManagedResourceManager.resources == null)
			{
				obj = null;
			}
			else
			{
				ManagedResourceManager.resources.TryGetValue(key, out obj);
			}
			return obj;
		}
		public void AddResource(ResourceType type, IntPtr handle, object resource)
		{
			ResourceKey key = new ResourceKey(type, handle);

			if (ManagedResourceManager.resources == null)
			{
				ManagedResourceManager.resources = new SortedDictionary<ResourceKey, object>();
			}
			// SortedDictionary.Add throws ArgumentException when the same type and handle pair is
			// already present; SetResource is the replacing form.
			ManagedResourceManager.resources.Add(key, resource);
		}
		/// <summary>
		/// Inserts or replaces the entry and returns the object it replaced, or null if there was
		/// none.
		/// </summary>
		public object SetResource(ResourceType type, IntPtr handle, object resource)
		{
			object obj;
			ResourceKey key = new ResourceKey(type, handle);

			if (ManagedResourceManager.resources == null)
			{
				obj = null;
				ManagedResourceManager.resources = new SortedDictionary<ResourceKey, object>();
			}
			else
			{
				ManagedResourceManager.resources.TryGetValue(key, out obj);
			}
			ManagedResourceManager.resources[key] = resource;
			return obj;
		}


		/// <summary>
		/// Handles a Delete command: args must hold exactly one IntPtr, the handle, and no result
		/// types may be given. An absent key returns E_FAIL, so deleting the same handle twice
		/// fails the second time.
		/// </summary>
		private int RemoveResource(ResourceType type, IntPtr args, MarshalType[] argTypes, IntPtr results, MarshalType[] resultTypes)
		{
			ResourceKey key;
			if (args == IntPtr.Zero || argTypes == null || argTypes.Length != 1 || argTypes[0] != MarshalType.IntPtr ||
				(resultTypes != null && resultTypes.Length != 0))
			{
				return HRFILE.E_INVALIDARG;
			}
			key = new ResourceKey(type, SafeUtils.Marshal_ReadIntPtr(args));
			if (ManagedResourceManager.resources == null || !ManagedResourceManager.resources.Remove(key))
				return HRFILE.E_FAIL;
			return HRFILE.S_OK;
		}
		/// <summary>
		/// Same checks as the plain overload, but it looks the entry up before removing it so the
		/// removed object can be handed back; resource is null on every failure path.
		/// </summary>
		private int RemoveResource(ResourceType type, IntPtr args, MarshalType[] argTypes, IntPtr results, MarshalType[] resultTypes, out object resource)
		{
			ResourceKey key;
			if (args == IntPtr.Zero || argTypes == null || argTypes.Length != 1 || argTypes[0] != MarshalType.IntPtr ||
				(resultTypes != null && resultTypes.Length != 0))
			{
				resource = null;
				return HRFILE.E_INVALIDARG;
			}
			key = new ResourceKey(type, SafeUtils.Marshal_ReadIntPtr(args));
			if (ManagedResourceManager.resources == null || !ManagedResourceManager.resources.TryGetValue(key, out resource))
			{
				resource = null;
				return HRFILE.E_FAIL;
			}
			ManagedResourceManager.resources.Remove(key);
			return HRFILE.S_OK;
		}
		/// <summary>
		/// Narrows the removed object to IDisposable, giving null for objects that don't implement
		/// it while still passing on the HRESULT.
		/// </summary>
		private int RemoveResource(ResourceType type, IntPtr args, MarshalType[] argTypes, IntPtr results, MarshalType[] resultTypes, out IDisposable resource)
		{
			object obj;
			int hR;

			hR = RemoveResource(type, args, argTypes, results, resultTypes, out obj);
			resource = obj as IDisposable;
			return hR;
		}

		/// <summary>
		/// Builds a Delete call from a bare handle: pinning a one-element IntPtr array gives an
		/// address whose first pointer-sized slot is the handle, matching the args layout
		/// RemoveResource reads. Types whose handler has no Delete case, such as AppConfig or Uri,
		/// get E_INVALIDARG.
		/// </summary>
		public int InvokeDelete(ResourceType type, IntPtr handle)
		{
			GCHandle gCHandle = default;
			try
			{
				gCHandle = SafeUtils.GCHandle_Alloc(new IntPtr[] { handle }, GCHandleType.Pinned);
				IntPtr intPtr = SafeUtils.GCHandle_AddrOfPinnedObject(ref gCHandle);
				return Dispatch(type, ResourceCommand.Delete, intPtr, new MarshalType[]
				{
				MarshalType.IntPtr
				}, IntPtr.Zero, null);
			}
			finally
			{
				// Frees only an allocated handle, so an exception from GCHandle_Alloc doesn't lead
				// to freeing an unallocated one.
				if (gCHandle.IsAllocated)
				{
					SafeUtils.GCHandle_Free(ref gCHandle);
				}
			}
		}

		#region Static Methods
		/// <summary>
		/// Reads count consecutive 32-bit codes from native memory; for count 3 the reads are at
		/// offsets 0, 4 and 8. A zero pointer gives null, which the handlers treat as no types, and
		/// a negative count makes the array allocation throw.
		/// </summary>
		public static MarshalType[] ToMarshalType(IntPtr types, int count)
		{
			if (types == IntPtr.Zero)
			{
				return null;
			}
			int size = Marshal.SizeOf(typeof(int));
			MarshalType[] array = new MarshalType[count];
			for (int i = 0; i < count; i++)
			{
				array[i] = (MarshalType)SafeUtils.Marshal_ReadInt32(types, size * i);
			}
			return array;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Invoke
		/// </summary>
		/// <param name="type">type <see cref="ResourceType"/></param>
		/// <param name="command">command <see cref="ResourceCommand"/></param>
		/// <param name="args">args <see cref="IntPtr"/></param>
		/// <param name="argTypes">argTypes <see cref="IntPtr"/></param>
		/// <param name="argCount">argCount <see cref="Int32"/></param>
		/// <param name="results">results <see cref="IntPtr"/></param>
		/// <param name="resultTypes">resultTypes <see cref="IntPtr"/></param>
		/// <param name="resultCount">resultCount <see cref="Int32"/></param>
		/// <returns><see cref="Int32"/></returns>
		public int Invoke(ResourceType type, ResourceCommand command, IntPtr args, IntPtr argTypes, int argCount, IntPtr results,
			IntPtr resultTypes, int resultCount)
		{
			// Both type arrays are converted before Dispatch, so the handlers only see managed
			// arrays.
			return Dispatch(type, command, args, ToMarshalType(argTypes, argCount), results, ToMarshalType(resultTypes, resultCount));
		}

		/// <summary>
		/// Unknown resource types return E_NOINTERFACE, whereas an unsupported command within a
		/// known type returns E_INVALIDARG from its handler.
		/// </summary>
		private int Dispatch(ResourceType type, ResourceCommand command, IntPtr args, MarshalType[] argTypes, IntPtr results, MarshalType[] resultTypes)
		{
			switch (type)
			{
				case ResourceType.Random:
					return this.InvokeRandom(command, args, argTypes, results, resultTypes);
				case ResourceType.FormatProvider:
					return this.InvokeFormatProvider(command, args, argTypes, results, resultTypes);
				case ResourceType.AppConfig:
					return this.InvokeAppConfig(command, args, argTypes, results, resultTypes);
				case ResourceType.GC:
					return this.InvokeGC(command, args, argTypes, results, resultTypes);
				case ResourceType.Permission:
					return this.InvokePermission(command, args, argTypes, results, resultTypes);
				case ResourceType.PdfValidator:
					return this.InvokePdfValidator(command, args, argTypes, results, resultTypes);
				case ResourceType.PdfConformer:
					return this.InvokePdfConformer(command, args, argTypes, results, resultTypes);
				case ResourceType.Stream:
					return this.InvokeStream(command, args, argTypes, results, resultTypes);
				case ResourceType.Handle:
					return this.InvokeHandle(command, args, argTypes, results, resultTypes);
				case ResourceType.Uri:
					return this.InvokeUri(command, args, argTypes, results, resultTypes);
				case ResourceType.Internet:
					return this.InvokeInternet(command, args, argTypes, results, resultTypes);
				default:
					return HRFILE.E_NOINTERFACE;
			}
		}

		/// <summary>
		/// New stores a System.Random under the handle in the first arg, Invoke fills a caller
		/// buffer from that stored generator, and Delete removes it.
		/// </summary>
		private int InvokeRandom(ResourceCommand command, IntPtr args, MarshalType[] argTypes, IntPtr results, MarshalType[] resultTypes)
		{
			switch (command)
			{
				case ResourceCommand.Delete:
					return this.RemoveResource(ResourceType.Random, args, argTypes, results, resultTypes);
				case ResourceCommand.New:
					{
						// New takes no result types; with one arg the generator uses the default
						// seed, and with two the Int32 seed follows the handle at offset sizePtr,
						// 8 on 64-bit.
						if (resultTypes != null && resultTypes.Length != 0 || (args == IntPtr.Zero || argTypes == null || argTypes.Length == 0 || argTypes[0] != MarshalType.IntPtr))
						{
							return HRFILE.E_INVALIDARG;
						}
						try
						{
							Random random;
							switch (argTypes.Length)
							{
								case 1:
									random = new Random();
									break;
								case 2:
									if (argTypes[1] != MarshalType.Int32)
									{
										return HRFILE.E_INVALIDARG;
									}
									random = new Random(SafeUtils.Marshal_ReadInt32(args, Marshal.SizeOf(typeof(IntPtr))));
									break;
								default:
									return HRFILE.E_INVALIDARG;
							}
							// Add throws if this handle already holds a Random on this thread, and
							// the catch turns that into E_FAIL.
							this.AddResource(ResourceType.Random, SafeUtils.Marshal_ReadIntPtr(args), random);
						}
						catch
						{
							return HRFILE.E_FAIL;
						}
						return HRFILE.S_OK;
					}
				case ResourceCommand.Invoke:
					{
						// Invoke layout: handle, Int32 operation, buffer pointer, Int32 count,
						// then up to two Int32 bounds; on 64-bit the buffer pointer is at 12,
						// count at 20 and the bounds at 24 and 28. argTypes[2] must share a bit
						// with MarshalType.IntPtr.
						if (resultTypes != null && resultTypes.Length != 0 || (args == IntPtr.Zero || argTypes == null || argTypes.Length < 4 || argTypes[0] != MarshalType.IntPtr || argTypes[1] != MarshalType.Int32 || (argTypes[2] & MarshalType.IntPtr) == 0 || argTypes[3] != MarshalType.Int32))
						{
							return HRFILE.E_INVALIDARG;
						}
						// A handle never created by New, or created on another thread, yields null
						// and E_FAIL.
						object resource = this.GetResource(ResourceType.Random, SafeUtils.Marshal_ReadIntPtr(args));
						if (resource == null)
						{
							return HRFILE.E_FAIL;
						}
						try
						{
							int sizeInt = Marshal.SizeOf(typeof(int));
							int sizePtr = Marshal.SizeOf(typeof(IntPtr));
							IntPtr buffer = SafeUtils.Marshal_ReadIntPtr(args, sizePtr + sizeInt);
							if (buffer == IntPtr.Zero)
							{
								return HRFILE.E_INVALIDARG;
							}
							int count = SafeUtils.Marshal_ReadInt32(args, sizePtr * 2 + sizeInt);
							// The caller must supply room for count elements of the chosen width;
							// for example, 10 Int64 values need 80 bytes.
							if (count <= 0)
							{
								return HRFILE.E_INVALIDARG;
							}
							Random random = (Random)resource;
							// Operation 0 draws integers with Random.Next, 1 fills bytes in
							// 0..255, and 2 fills doubles from NextDouble in [0, 1).
							switch (SafeUtils.Marshal_ReadInt32(args, sizePtr))
							{
								case 0:
									{
										int first = 0;
										int second = 0;
										// The number of argTypes selects the overload: 4 calls
										// Next(), 5 calls Next(first) with first as exclusive
										// maximum, 6 calls Next(first, second). Bounds that Random
										// rejects, such as a negative maximum or first greater
										// than second, throw and end as E_FAIL, possibly after
										// earlier elements were written.
										if (argTypes.Length > 4)
										{
											if (argTypes[4] != MarshalType.Int32)
											{
												return HRFILE.E_INVALIDARG;
											}
											first = SafeUtils.Marshal_ReadInt32(args, sizePtr * 2 + sizeInt * 2);
											if (argTypes.Length > 5)
											{
												if (argTypes.Length > 6)
												{
													return HRFILE.E_INVALIDARG;
												}
												second = SafeUtils.Marshal_ReadInt32(args, sizePtr * 2 + sizeInt * 3);
											}
										}
										// Masking off the Reference flag makes a by-reference
										// buffer type select the same element width as its plain
										// type.
										switch (argTypes[2] & ~MarshalType.Reference)
										{
											case MarshalType.WChar:
												switch (argTypes.Length)
												{
													case 4:
														// Each value is truncated to 16 bits; a draw of
														// 70000 is stored as 70000 - 65536 = 4464.
														for (int i = 0; i < count; i++)
														{
															SafeUtils.Marshal_WriteInt16(buffer, 2 * i, (char)random.Next());
														}
														break;
													case 5:
														for (int i = 0; i < count; i++)
														{
															SafeUtils.Marshal_WriteInt16(buffer, 2 * i, (char)random.Next(first));
														}
														break;
													case 6:
														for (int i = 0; i < count; i++)
														{
															SafeUtils.Marshal_WriteInt16(buffer, 2 * i, (char)random.Next(first, second));
														}
														break;
													default:
														return HRFILE.E_INVALIDARG;
												}
												break;
											case MarshalType.SByte:
											case MarshalType.Byte:
												switch (argTypes.Length)
												{
													// Byte casts keep only the low 8 bits, so a draw of
													// 299 is stored as 43; signed and unsigned bytes
													// share this path.
													case 4:
														for (int i = 0; i < count; i++)
														{
															SafeUtils.Marshal_WriteByte(buffer, i, (byte)random.Next());
														}
														break;
													case 5:
														for (int i = 0; i < count; i++)
														{
															SafeUtils.Marshal_WriteByte(buffer, i, (byte)random.Next(first));
														}
														break;
													case 6:
														for (int i = 0; i < count; i++)
														{
															SafeUtils.Marshal_WriteByte(buffer, i, (byte)random.Next(first, second));
														}
														break;
													default:
														return HRFILE.E_INVALIDARG;
												}
												break;
											case MarshalType.Int16:
											case MarshalType.UInt16:
												switch (argTypes.Length)
												{
													case 4:
														for (int i = 0; i < count; i++)
														{
															SafeUtils.Marshal_WriteInt16(buffer, 2 * i, (short)random.Next());
														}
														break;
													case 5:
														for (int i = 0; i < count; i++)
														{
															SafeUtils.Marshal_WriteInt16(buffer, 2 * i, (short)random.Next(first));
														}
														break;
													case 6:
														for (int i = 0; i < count; i++)
														{
															SafeUtils.Marshal_WriteInt16(buffer, 2 * i, (short)random.Next(first, second));
														}
														break;
													default:
														return HRFILE.E_INVALIDARG;
												}
												break;
											case MarshalType.Int32:
											case MarshalType.UInt32:
												switch (argTypes.Length)
												{
													// Int32 draws fit the 4-byte slots unchanged, and
													// the signed and unsigned types receive the same
													// bits.
													case 4:
														for (int i = 0; i < count; i++)
														{
															SafeUtils.Marshal_WriteInt32(buffer, 4 * i, random.Next());
														}
														break;
													case 5:
														for (int i = 0; i < count; i++)
														{
															SafeUtils.Marshal_WriteInt32(buffer, 4 * i, random.Next(first));
														}
														break;
													case 6:
														for (int i = 0; i < count; i++)
														{
															SafeUtils.Marshal_WriteInt32(buffer, 4 * i, random.Next(first, second));
														}
														break;
													default:
														return HRFILE.E_INVALIDARG;
												}
												break;
											case MarshalType.Int64:
											case MarshalType.UInt64:
												switch (argTypes.Length)
												{
													// Int64 slots are 8 bytes apart and receive
													// sign-extended Int32 draws, so they never leave the
													// Int32 range.
													case 4:
														for (int i = 0; i < count; i++)
														{
															SafeUtils.Marshal_WriteInt64(buffer, 8 * i, (long)random.Next());
														}
														break;
													case 5:
														for (int i = 0; i < count; i++)
														{
															SafeUtils.Marshal_WriteInt64(buffer, 8 * i, (long)random.Next(first));
														}
														break;
													case 6:
														for (int i = 0; i < count; i++)
														{
															SafeUtils.Marshal_WriteInt64(buffer, 8 * i, (long)random.Next(first, second));
														}
														break;
													default:
														return HRFILE.E_INVALIDARG;
												}
												break;
											case MarshalType.Double:
												switch (argTypes.Length)
												{
													// The drawn integer is converted to double and its
													// IEEE 754 bits are written through an Int64 slot; a
													// draw of 5 is stored as 5.0.
													case 4:
														for (int i = 0; i < count; i++)
														{
															SafeUtils.Marshal_WriteInt64(buffer, 8 * i, BitConverter.DoubleToInt64Bits((double)random.Next()));
														}
														break;
													case 5:
														for (int i = 0; i < count; i++)
														{
															SafeUtils.Marshal_WriteInt64(buffer, 8 * i, BitConverter.DoubleToInt64Bits((double)random.Next(first)));
														}
														break;
													case 6:
														for (int i = 0; i < count; i++)
														{
															SafeUtils.Marshal_WriteInt64(buffer, 8 * i, BitConverter.DoubleToInt64Bits((double)random.Next(first, second)));
														}
														break;
													default:
														return HRFILE.E_INVALIDARG;
												}
												break;
											default:
												return HRFILE.E_INVALIDARG;
										}
										break;
									}
								case 1:
									// Operation 1 takes no bounds, so exactly four argTypes are
									// required, and argTypes[2] must equal one of the two listed
									// type codes.
									if (argTypes.Length != 4 || (argTypes[2] != (MarshalType.IntPtr | MarshalType.Boolean | MarshalType.WChar) && argTypes[2] != MarshalType.BytePtr))
									{
										return HRFILE.E_INVALIDARG;
									}
									for (int i = 0; i < count; i++)
									{
										SafeUtils.Marshal_WriteByte(buffer, i, (byte)random.Next(256));
									}
									break;
								case 2:
									if (argTypes.Length != 4 || argTypes[2] != (MarshalType.IntPtr | MarshalType.Byte | MarshalType.UInt32))
									{
										return HRFILE.E_INVALIDARG;
									}
									// NextDouble values are written as their 64-bit patterns, 8
									// bytes per element.
									for (int i = 0; i < count; i++)
									{
										SafeUtils.Marshal_WriteInt64(buffer, 8 * i, BitConverter.DoubleToInt64Bits(random.NextDouble()));
									}
									break;
								default:
									return HRFILE.E_INVALIDARG;
							}
						}
						catch
						{
							// Any exception, including an invalid cast when the stored object is
							// not a Random, becomes E_FAIL.
							return HRFILE.E_FAIL;
						}
						return HRFILE.S_OK;
					}
				default:
					return HRFILE.E_INVALIDARG;
			}
		}
		/// <summary>
		/// Invoke is forwarded with this manager to FormatProviderResource; Delete removes the
		/// entry here without disposing it.
		/// </summary>
		private int InvokeFormatProvider(ResourceCommand command, IntPtr args, MarshalType[] argTypes, IntPtr results, MarshalType[] resultTypes)
		{
			switch (command)
			{
				case ResourceCommand.Delete:
					return this.RemoveResource(ResourceType.FormatProvider, args, argTypes, results, resultTypes);
				case ResourceCommand.Invoke:
					return FormatProviderResource.Invoke(this, args, argTypes, results, resultTypes);
				default:
					return HRFILE.E_INVALIDARG;
			}
		}
		/// <summary>
		/// Stores nothing: operation 0 reads a setting and operation 1 writes one through
		/// ConfigSettings.Instance, with the key as a UTF-16 string at offset 4, after the Int32
		/// operation.
		/// </summary>
		private int InvokeAppConfig(ResourceCommand command, IntPtr args, MarshalType[] argTypes, IntPtr results, MarshalType[] resultTypes)
		{
			if (command != ResourceCommand.Invoke)
			{
				return HRFILE.E_INVALIDARG;
			}
			if (args == IntPtr.Zero || argTypes == null || argTypes.Length < 2 || argTypes[0] != MarshalType.Int32 || argTypes[1] != MarshalType.LPWStr || results == IntPtr.Zero || resultTypes == null || resultTypes.Length == 0 || resultTypes[0] != MarshalType.Int32)
			{
				return HRFILE.E_INVALIDARG;
			}
			int result;
			try
			{
				int sizeInt = Marshal.SizeOf(typeof(int));
				switch (SafeUtils.Marshal_ReadInt32(args))
				{
					case 0:
						{
							// Read needs exactly two args and two results: results holds an Int32
							// found flag followed, at offset 4, by the value whose type
							// resultTypes[1] selects.
							if (argTypes.Length != 2 || resultTypes.Length != 2)
							{
								result = HRFILE.E_INVALIDARG;
							}
							else
							{
								string key;
								if ((key = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(args, sizeInt))) == null)
								{
									result = HRFILE.E_INVALIDARG;
								}
								else
								{
									switch (resultTypes[1])
									{
										case MarshalType.Int32:
											{
												int intValue;
												bool found = ConfigSettings.Instance.Read(key, out intValue);
												SafeUtils.Marshal_WriteInt32(results, found ? 1 : 0);
												// The value is written even when found is 0, so the
												// flag decides whether it means anything.
												SafeUtils.Marshal_WriteInt32(results, sizeInt, intValue);
												break;
											}
										case MarshalType.MarshalStr:
											{
												string stringValue;
												bool found = ConfigSettings.Instance.Read(key, out stringValue);
												SafeUtils.Marshal_WriteInt32(results, found ? 1 : 0);
												SafeUtils.Marshal_WriteIntPtr(results, sizeInt, SafeUtils.Marshal_StringToMarshalStr(stringValue));
												break;
											}
										default:
											result = HRFILE.E_INVALIDARG;
											return result;
									}
									result = HRFILE.S_OK;
								}
							}
							return result;
						}
					case 1:
						{
							// Write needs three args and one result; the value follows the key
							// pointer at sizeInt + sizePtr, 12 on 64-bit, and argTypes[2] picks
							// the Write overload. results receives 1 if Write reported success,
							// otherwise 0.
							if (argTypes.Length != 3 || resultTypes.Length != 1)
							{
								result = HRFILE.E_INVALIDARG;
							}
							else
							{
								string key;
								if ((key = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(args, sizeInt))) == null)
								{
									result = HRFILE.E_INVALIDARG;
								}
								else
								{
									int valueOffset = sizeInt + Marshal.SizeOf(typeof(IntPtr));
									switch (argTypes[2])
									{
										case MarshalType.Int32:
											{
												int intValue = SafeUtils.Marshal_ReadInt32(args, valueOffset);
												bool written = ConfigSettings.Instance.Write(key, intValue);
												SafeUtils.Marshal_WriteInt32(results, written ? 1 : 0);
												break;
											}
										case MarshalType.LPWStr:
											{
												string stringValue = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(args, valueOffset));
												bool written = ConfigSettings.Instance.Write(key, stringValue);
												SafeUtils.Marshal_WriteInt32(results, written ? 1 : 0);
												break;
											}
										default:
											result = HRFILE.E_INVALIDARG;
											return result;
									}
									result = HRFILE.S_OK;
								}
							}
							return result;
						}
					default:
						result = HRFILE.E_INVALIDARG;
						break;
				}
			}
			catch
			{
				result = HRFILE.E_FAIL;
			}
			return result;
		}
		/// <summary>
		/// Operations 2 and 3 add and remove memory pressure by the Int64 amount that follows the
		/// Int32 operation at offset 4; other operation codes and other commands return
		/// E_INVALIDARG.
		/// </summary>
		private int InvokeGC(ResourceCommand command, IntPtr args, MarshalType[] argTypes, IntPtr results, MarshalType[] resultTypes)
		{
			if (command == ResourceCommand.Invoke)
			{
				if (args == IntPtr.Zero || argTypes == null || argTypes.Length == 0 || argTypes[0] != MarshalType.Int32)
				{
					return HRFILE.E_INVALIDARG;
				}
				switch (SafeUtils.Marshal_ReadInt32(args))
				{
					case 2:
						{
							if (argTypes.Length != 2 || argTypes[1] != MarshalType.Int64)
							{
								return HRFILE.E_INVALIDARG;
							}
							SafeUtils.GC_AddMemoryPressure(SafeUtils.Marshal_ReadInt64(args, Marshal.SizeOf(typeof(int))));
							break;
						}
					case 3:
						{
							if (argTypes.Length != 2 || argTypes[1] != MarshalType.Int64)
							{
								return HRFILE.E_INVALIDARG;
							}
							SafeUtils.GC_RemoveMemoryPressure(SafeUtils.Marshal_ReadInt64(args, Marshal.SizeOf(typeof(int))));
							break;
						}
					default:
						{
							return HRFILE.E_INVALIDARG;
						}
				}
				return HRFILE.S_OK;
			}
			return HRFILE.E_INVALIDARG;
		}
		/// <summary>
		/// Only operation 0 does work: it passes the string arg to XPath.IsSpecial, writes the
		/// boolean outcome as one byte to results, and sends the text through the caller's GStrFunc
		/// callback if IsSpecial changed it. Any other operation code returns S_OK with nothing
		/// written.
		/// </summary>
		private int InvokePermission(ResourceCommand command, IntPtr args, MarshalType[] argTypes, IntPtr results, MarshalType[] resultTypes)
		{
			int sizeInt = Marshal.SizeOf(typeof(int));
			int offset = sizeInt;
			int sizePtr;
			if (command == ResourceCommand.Invoke)
			{
				if (args == IntPtr.Zero || argTypes == null || argTypes.Length == 0 || argTypes[0] != MarshalType.Int32)
				{
					return HRFILE.E_INVALIDARG;
				}
				bool special = true;
				if (SafeUtils.Marshal_ReadInt32(args) == 0)
				{
					if (results == IntPtr.Zero || resultTypes == null || resultTypes[0] != MarshalType.Boolean || argTypes.Length != 5 || argTypes[1] != MarshalType.LPWStr || argTypes[2] != MarshalType.Int32 || argTypes[3] != MarshalType.GStrFunc || argTypes[4] != MarshalType.IntPtr)
					{
						return HRFILE.E_INVALIDARG;
					}
					string text;
					// original keeps the string as read, so the comparison after IsSpecial shows
					// whether the ref argument was changed; string != compares contents.
					string original = text = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(args, offset));
					sizePtr = Marshal.SizeOf(typeof(IntPtr));
					try
					{
						// offset moves from the string pointer at 4 to the Int32 arg at 4 +
						// sizePtr, 12 on 64-bit; the callback read then steps to 16 and the data
						// pointer read to 24.
						offset += sizePtr;
						special = XPath.IsSpecial(ref text);
					}
					catch (SecurityException)
					{
						// Only SecurityException is caught; other exceptions from IsSpecial
						// propagate to the caller.
						return HRFILE.E_FAIL;
					}
					SafeUtils.Marshal_WriteByte(results, special ? (byte)1 : (byte)0);
					if (text != original)
					{
						GStrFunc gStrFunc = new GStrFunc(SafeUtils.Marshal_ReadIntPtr(args, offset += sizeInt));
						NDoc.GenericStrCallback(gStrFunc, SafeUtils.Marshal_ReadIntPtr(args, offset += sizePtr), text);
					}
				}
				return HRFILE.S_OK;
			}
			return HRFILE.E_INVALIDARG;
		}
		/// <summary>
		/// Invoke goes to PdfValidatorResource with this manager; Delete removes the entry without
		/// disposing it.
		/// </summary>
		private int InvokePdfValidator(ResourceCommand command, IntPtr args, MarshalType[] argTypes, IntPtr results, MarshalType[] resultTypes)
		{
			switch (command)
			{
				case ResourceCommand.Delete:
					return this.RemoveResource(ResourceType.PdfValidator, args, argTypes, results, resultTypes);
				case ResourceCommand.Invoke:
					return PdfValidatorResource.Invoke(this, args, argTypes, results, resultTypes);
				default:
					return HRFILE.E_INVALIDARG;
			}
		}
		/// <summary>
		/// Invoke goes to PdfConformerResource with this manager; Delete removes the entry without
		/// disposing it.
		/// </summary>
		private int InvokePdfConformer(ResourceCommand command, IntPtr args, MarshalType[] argTypes, IntPtr results, MarshalType[] resultTypes)
		{
			switch (command)
			{
				case ResourceCommand.Delete:
					return this.RemoveResource(ResourceType.PdfConformer, args, argTypes, results, resultTypes);
				case ResourceCommand.Invoke:
					return PdfConformerResource.Invoke(this, args, argTypes, results, resultTypes);
				default:
					return HRFILE.E_INVALIDARG;
			}
		}
		/// <summary>
		/// Invoke goes to StreamResource with this manager; Delete removes the entry without
		/// disposing it.
		/// </summary>
		private int InvokeStream(ResourceCommand command, IntPtr args, MarshalType[] argTypes, IntPtr results, MarshalType[] resultTypes)
		{
			switch (command)
			{
				case ResourceCommand.Delete:
					return this.RemoveResource(ResourceType.Stream, args, argTypes, results, resultTypes);
				case ResourceCommand.Invoke:
					return StreamResource.Invoke(this, args, argTypes, results, resultTypes);
				default:
					return HRFILE.E_INVALIDARG;
			}
		}
		/// <summary>
		/// New opens a file and stores the FileStream, or the Exception when opening fails. Get
		/// reports a stored exception's message through a callback, and Delete removes the entry
		/// and disposes it when it is disposable.
		/// </summary>
		private int InvokeHandle(ResourceCommand command, IntPtr args, MarshalType[] argTypes, IntPtr results, MarshalType[] resultTypes)
		{
			switch (command)
			{
				case ResourceCommand.Delete:
					{
						IDisposable disposable;
						// The entry is removed before Dispose runs, so it is gone even if Dispose
						// throws.
						int hr = this.RemoveResource(ResourceType.Handle, args, argTypes, results, resultTypes, out disposable);
						if (disposable != null)
						{
							disposable.Dispose();
						}
						return hr;
					}
				case ResourceCommand.New:
					{
						// New requires results of an IntPtr then an Int32, and args starting with
						// the handle and an Int32 kind; kind 1, opening a file, is the only one
						// accepted.
						if (results == IntPtr.Zero || resultTypes == null || resultTypes.Length != 2 || resultTypes[0] != MarshalType.IntPtr || resultTypes[1] != MarshalType.Int32 || args == IntPtr.Zero || argTypes == null || argTypes.Length <= 1 || argTypes[0] != MarshalType.IntPtr || argTypes[1] != MarshalType.Int32)
						{
							return HRFILE.E_INVALIDARG;
						}
						IDisposable disposable = null;
						object obj = null;
						int sizeInt = Marshal.SizeOf(typeof(int));
						int sizePtr = Marshal.SizeOf(typeof(IntPtr));
						try
						{
							IntPtr fileHandle;
							if (SafeUtils.Marshal_ReadInt32(args, sizePtr) == 1)
							{
								// Kind 1 layout after the handle and kind: path pointer at 12,
								// then FileMode, FileAccess, FileShare, buffer size and
								// FileOptions as Int32 values at 20, 24, 28, 32 and 36 on 64-bit.
								if (argTypes.Length != 8 || argTypes[2] != MarshalType.LPWStr || argTypes[3] != MarshalType.Int32 || argTypes[4] != MarshalType.Int32 || argTypes[5] != MarshalType.Int32 || argTypes[6] != MarshalType.Int32 || argTypes[7] != MarshalType.Int32)
								{
									return HRFILE.E_INVALIDARG;
								}
								string path;
								if (string.IsNullOrEmpty(path = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(args, sizePtr + sizeInt))))
								{
									return HRFILE.E_INVALIDARG;
								}
								// The enum values are cast without range checks, so invalid codes
								// surface as exceptions from the FileStream constructor and take
								// the catch path.
								FileMode fileMode = (FileMode)SafeUtils.Marshal_ReadInt32(args, sizePtr * 2 + sizeInt);
								FileAccess fileAccess = (FileAccess)SafeUtils.Marshal_ReadInt32(args, sizePtr * 2 + sizeInt * 2);
								FileShare fileShare = (FileShare)SafeUtils.Marshal_ReadInt32(args, sizePtr * 2 + sizeInt * 3);
								int bufferSize = SafeUtils.Marshal_ReadInt32(args, sizePtr * 2 + sizeInt * 4);
								FileOptions fileOptions = (FileOptions)SafeUtils.Marshal_ReadInt32(args, sizePtr * 2 + sizeInt * 5);
								FileStream fileStream = new FileStream(path, fileMode, fileAccess, fileShare, bufferSize, fileOptions);
								obj = fileStream;
								fileHandle = FileUtils.GetFileHandle(fileStream);
							}
							else
							{
								return HRFILE.E_INVALIDARG;
							}
							// On success disposable stays null, so the finally leaves the stream
							// open and owned by the dictionary entry until Delete.
							this.AddResource(ResourceType.Handle, SafeUtils.Marshal_ReadIntPtr(args), obj);
							// A zero native handle is reported as Utilities.MinusOnePtr, the same
							// value written on failure.
							SafeUtils.Marshal_WriteIntPtr(results, (fileHandle == IntPtr.Zero) ? Utilities.MinusOnePtr : fileHandle);
						}
						catch (Exception ex)
						{
							// A stream created before the failure is disposed in the finally, and
							// the exception replaces any entry under the handle so Get can report
							// it. If AddResource threw because the handle was already in use, this
							// also replaces that earlier entry.
							disposable = (obj as IDisposable);
							this.SetResource(ResourceType.Handle, SafeUtils.Marshal_ReadIntPtr(args), ex);
							SafeUtils.Marshal_WriteIntPtr(results, Utilities.MinusOnePtr);
							// A non-failing code from GetHRForException is replaced with E_FAIL,
							// so this path always returns a failure.
							int hr = PDFException.GetHRForException(ex);
							if (!HResult.Failed(hr))
							{
								hr = HRFILE.E_FAIL;
							}
							// The second result slot, at offset sizePtr, receives the message
							// length in UTF-16 chars; the text itself is fetched with Get.
							SafeUtils.Marshal_WriteInt32(results, sizePtr, ex.Message.Length);
							return hr;
						}
						finally
						{
							if (disposable != null)
							{
								disposable.Dispose();
							}
						}
						return HRFILE.S_OK;
					}
				case ResourceCommand.Get:
					{
						// Get takes the handle, a GStrFunc and its data pointer, at offsets 0,
						// sizePtr and 2 * sizePtr, and no results.
						if (resultTypes != null && resultTypes.Length != 0 || (args == IntPtr.Zero || argTypes == null || argTypes.Length != 3 || argTypes[0] != MarshalType.IntPtr || argTypes[1] != MarshalType.GStrFunc || argTypes[2] != MarshalType.IntPtr))
						{
							return HRFILE.E_INVALIDARG;
						}
						object resource = this.GetResource(ResourceType.Handle, SafeUtils.Marshal_ReadIntPtr(args));
						// The entry may be the Exception stored by a failed New or a
						// HandleResource carrying one in Exc; an open FileStream or a missing
						// entry gives E_FAIL.
						Exception exception = resource as Exception;
						if (exception == null)
						{
							HandleResource handleResource = resource as HandleResource;
							if (handleResource != null)
							{
								exception = handleResource.Exc;
							}
						}
						if (exception == null)
						{
							return HRFILE.E_FAIL;
						}
						int sizePtr = Marshal.SizeOf(typeof(IntPtr));
						NDoc.GenericStrCallback(new GStrFunc(SafeUtils.Marshal_ReadIntPtr(args, sizePtr)), SafeUtils.Marshal_ReadIntPtr(args, sizePtr * 2), exception.Message);
						return HRFILE.S_OK;
					}
				default:
					return HRFILE.E_INVALIDARG;
			}
		}
		/// <summary>
		/// Operation 0 resolves the second string against the first as a base URI and returns
		/// AbsoluteUri. For example, a base ending in /docs/index.html with relative img/a.png
		/// keeps the scheme and host and ends in /docs/img/a.png.
		/// </summary>
		private int InvokeUri(ResourceCommand command, IntPtr args, MarshalType[] argTypes, IntPtr results, MarshalType[] resultTypes)
		{
			if (command != ResourceCommand.Invoke)
			{
				return HRFILE.E_INVALIDARG;
			}

			if (args == IntPtr.Zero || argTypes == null || argTypes.Length == 0 || argTypes[0] != MarshalType.Int32)
			{
				return HRFILE.E_INVALIDARG;
			}
			string baseUri;
			string relativeUri;
			int sizeInt = Marshal.SizeOf(typeof(int));

			if (SafeUtils.Marshal_ReadInt32(args) == 0)
			{
				// Args are the Int32 operation, the base pointer at 4 and the relative pointer at
				// 4 + sizePtr; the single result is a string pointer.
				if (results == IntPtr.Zero || resultTypes == null || resultTypes.Length != 1 || resultTypes[0] != MarshalType.MarshalStr || argTypes.Length != 3 || argTypes[1] != MarshalType.LPWStr || argTypes[2] != MarshalType.LPWStr)
				{
					return HRFILE.E_INVALIDARG;
				}
				try
				{
					baseUri = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(args, sizeInt));
					if (baseUri == null)
					{
						return HRFILE.E_INVALIDARG;
					}
					relativeUri = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(args, sizeInt + Marshal.SizeOf(typeof(IntPtr))));
					// An empty relative part is rejected here, while an unparsable base or
					// relative string throws in the Uri constructors and returns E_FAIL.
					if (string.IsNullOrEmpty(relativeUri))
					{
						return HRFILE.E_INVALIDARG;
					}
					SafeUtils.Marshal_WriteIntPtr(results, SafeUtils.Marshal_StringToMarshalStr(new Uri(new Uri(baseUri), relativeUri).AbsoluteUri));
				}
				catch
				{
					return HRFILE.E_FAIL;
				}
				return HRFILE.S_OK;
			}
			else
			{
				return HRFILE.E_INVALIDARG;
			}
		}
		/// <summary>
		/// Operation 0 performs a synchronous HTTP GET and streams the body to the caller's
		/// GDataFunc callback in chunks; results receives the HTTP status code.
		/// </summary>
		private int InvokeInternet(ResourceCommand command, IntPtr args, MarshalType[] argTypes, IntPtr results, MarshalType[] resultTypes)
		{
			if (command != ResourceCommand.Invoke)
			{
				return HRFILE.E_INVALIDARG;
			}
			if (args == IntPtr.Zero || argTypes == null || argTypes.Length == 0 || argTypes[0] != MarshalType.Int32)
			{
				return HRFILE.E_INVALIDARG;
			}
			int sizeInt = Marshal.SizeOf(typeof(int));
			int result;
			if (SafeUtils.Marshal_ReadInt32(args) == 0)
			{
				// Args: Int32 operation, URL pointer at 4, UInt32 timeout in milliseconds at 4 +
				// sizePtr, callback at 8 + sizePtr and its data pointer at 8 + 2 * sizePtr; on
				// 64-bit that is 4, 12, 16 and 24.
				if (results == IntPtr.Zero || resultTypes == null || resultTypes.Length != 1 || resultTypes[0] != MarshalType.Int32 || argTypes.Length != 5 || argTypes[1] != MarshalType.LPWStr || argTypes[2] != MarshalType.UInt32 || argTypes[3] != MarshalType.GDataFunc || argTypes[4] != MarshalType.IntPtr)
				{
					return HRFILE.E_INVALIDARG;
				}

				try
				{
					int sizePtr = Marshal.SizeOf(typeof(IntPtr));
					GDataFunc gDataFunc = new GDataFunc(SafeUtils.Marshal_ReadIntPtr(args, sizeInt + sizePtr + sizeInt));
					if (gDataFunc.IsNull)
					{
						result = HRFILE.E_INVALIDARG;
						return result;
					}
					string url;
					if (string.IsNullOrEmpty(url = SafeUtils.Marshal_PtrToStringUni(SafeUtils.Marshal_ReadIntPtr(args, sizeInt))))
					{
						result = HRFILE.E_INVALIDARG;
						return result;
					}
					uint timeout = (uint)SafeUtils.Marshal_ReadInt32(args, sizeInt + sizePtr);
					HttpClient httpClient = new HttpClient();
					try
					{
						// uint.MaxValue means no timeout; other values are milliseconds turned
						// into 100 ns ticks, so 30000 becomes 300,000,000 ticks, 30 seconds.
						httpClient.Timeout = (timeout >= 4294967295U) ? System.Threading.Timeout.InfiniteTimeSpan : new TimeSpan((long)((ulong)timeout * 10000UL));
						using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, url))
						{
							using (HttpResponseMessage httpResponseMessage = httpClient.Send(request))
							{
								// The status code is written before the success check, so a 404
								// response still reports 404 while returning E_FAIL.
								SafeUtils.Marshal_WriteInt32(results, (int)httpResponseMessage.StatusCode);
								if (!httpResponseMessage.IsSuccessStatusCode)
								{
									result = HRFILE.E_FAIL;
									return result;
								}
								using (Stream stream = httpResponseMessage.Content.ReadAsStream())
								{
									IntPtr callbackData = SafeUtils.Marshal_ReadIntPtr(args, sizeInt + sizePtr + sizeInt + sizePtr);
									byte[] array = new byte[8192];
									int bytesRead;
									// Each chunk of up to 8192 bytes is passed on as soon as it is
									// read; a callback returning IntPtr.Zero stops the download
									// with E_ABORT after the chunks already delivered.
									while ((bytesRead = stream.Read(array, 0, array.Length)) > 0)
									{
										if (NDoc.GenericDataCallback(gDataFunc, callbackData, array, 0, bytesRead) == IntPtr.Zero)
										{
											result = HRFILE.E_ABORT;
											return result;
										}
									}
								}
							}
						}
					}
					finally
					{
						// Runs on every path, including the early returns inside the using blocks.
						httpClient.Dispose();
					}
				}
				catch
				{
					// Network errors, timeouts and any exception thrown while reading collapse to
					// E_FAIL; the status slot may already hold a code by then.
					result = HRFILE.E_FAIL;
					return result;
				}
				return HRFILE.S_OK;
			}
			return HRFILE.E_INVALIDARG;
		}
		#endregion

		#region Nested Types
		/// <summary>
		/// Standard COM HRESULT values; S_OK is the only success code these handlers return.
		/// </summary>
		private static class HRFILE
		{
			public const int S_OK = 0;
			public const int E_INVALIDARG = unchecked((int)0x80070057);
			public const int E_FAIL = unchecked((int)0x80004005);
			public const int E_ABORT = unchecked((int)0x80004004);
			public const int E_NOINTERFACE = unchecked((int)0x80004002);
		}

		/// <summary>
		/// Has the same parameter list as Invoke, so Invoke can be wrapped in this delegate type.
		/// </summary>
		public delegate int InvokeDelegate(ResourceType p0, ResourceCommand p1, IntPtr p2, IntPtr p3, int p4, IntPtr p5, IntPtr p6, int p7);

		#endregion

		#region Nested Types
		/// <summary>
		/// Key for the per-thread dictionary; CompareTo orders by handle first and type second, so
		/// one native handle can hold an entry of each resource type at once.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		private struct ResourceKey : IComparable<ResourceKey>
		{
			#region Fields
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public ResourceType Type;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public IntPtr Handle;
			#endregion

			#region Constructors
			/// <summary>
			/// ResourceKey
			/// </summary>
			public ResourceKey(ResourceType type, IntPtr handle)
			{
				this.Type = type;
				this.Handle = handle;
			}
			/// <summary>
			/// CompareTo
			/// </summary>
			public int CompareTo(ResourceKey other)
			{
				int num = StaticComparer.CompareIntPtr(this.Handle, other.Handle);
				if (num != 0)
				{
					return num;
				}
				// The type comparison is reached only for equal handles; equal type and handle
				// give 0, which SortedDictionary treats as the same key.
				if (this.Type >= other.Type)
				{
					if (this.Type <= other.Type)
					{
						return 0;
					}
					return 1;
				}
				return -1;
			}
			#endregion
		}

		#endregion
	}
}
