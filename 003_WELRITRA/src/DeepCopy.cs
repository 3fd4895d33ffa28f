using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

/// <summary>
/// deep copy library
/// Use it like this:
/// MyObject newObject = DeepCopy.Clone(source);
/// </summary>
public static class DeepCopy
{
	public static T Clone<T>(T source)
	{
		// A null source gives default(T), which is null for reference types.
		if (source is null) return default(T);

		// Per-call visited dictionary so shared references in the graph stay
		// shared in the copy (and cycles terminate).
		Dictionary<object, object> visited = new Dictionary<object, object>(new ReferenceEqualityComparer());
		return (T)CloneObject(source, visited);
	}

	private static object CloneObject(object source, Dictionary<object, object> visited)
	{
		if (source is null) return null;

		// Shared reference → return the existing clone.
		if (visited.TryGetValue(source, out object existing))
			return existing;

		Type t = source.GetType();

		// Unity objects are returned as the same reference, so a copy still points at the live
		// scene asset or component rather than a duplicate.
		if (typeof(UnityEngine.Object).IsAssignableFrom(t)) return source;
		// All value types and strings/decimals are immutable for our purposes.
		if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return source;
		// Structs are returned as they are, so reference fields inside a struct stay shared with
		// the source.
		if (t.IsValueType) return source; // e.g. DateTime, Guid, custom structs

		// Array: deep-copy spine + elements. Register before copying elements so
		// circular references resolve to the in-progress clone.
		if (t.IsArray)
		{
			Array        srcArr    = (Array)source;
			Type         elemType  = t.GetElementType();
			int          length    = srcArr.Length;

			// Primitive arrays: shallow copy is sufficient and much cheaper.
			if (elemType.IsPrimitive)
			{
				Array copy = (Array)srcArr.Clone();
				Array.Copy(srcArr, copy, length);
				// Registered too, so a second reference to this array in the graph gets this same
				// copy.
				visited[source] = copy;
				return copy;
			}

			Array dstArr = (Array)srcArr.Clone();
			// Registered before the elements are cloned, so an element that refers back to this
			// array resolves to the copy in progress instead of recursing forever.
			visited[source] = dstArr;
			for (int i = 0; i < length; i++)
			{
				int[] idx = GetIndices(srcArr, i);
				object elem = CloneObject(srcArr.GetValue(idx), visited);
				dstArr.SetValue(elem, idx);
			}
			return dstArr;
		}

		// List<T>: preserve capacity hint, real Count, equal-order iteration.
		if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
		{
			IList srcList = (IList)source;
			Type  T       = t.GetGenericArguments()[0];
			// Count is passed as the initial capacity, so the copy does not regrow while elements
			// are added.
			IList dstList = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(T), srcList.Count);
			visited[source] = dstList;
			int count = srcList.Count;
			for (int i = 0; i < count; i++)
			{
				object elem = CloneObject(srcList[i], visited);
				dstList.Add(elem);
			}
			return dstList;
		}

		// Dictionary<K,V>: deep-copy both keys and values.
		if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
		{
			IDictionary srcDict = (IDictionary)source;
			Type[]      kvType  = t.GetGenericArguments();
			IDictionary dstDict = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(kvType), srcDict.Count, t.GetProperty("Comparer").GetValue(source, null));
			visited[source] = dstDict;
			// Keys are cloned as well; a key type with value-based equality still works, but
			// reference-keyed entries get the cloned key, not the original.
			foreach (DictionaryEntry entry in srcDict)
			{
				object key   = CloneObject(entry.Key,   visited);
				object value = CloneObject(entry.Value, visited);
				dstDict.Add(key, value);
			}
			return dstDict;
		}

		// HashSet<T>: the cloned elements are added anew, so the copy holds their own hash codes.
		if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(HashSet<>))
		{
			object     dstSet = Activator.CreateInstance(t, t.GetProperty("Comparer").GetValue(source, null));
			MethodInfo add    = t.GetMethod("Add");
			visited[source] = dstSet;
			foreach (object elem in (IEnumerable)source)
				add.Invoke(dstSet, new object[] { CloneObject(elem, visited) });
			return dstSet;
		}

		// Any other IList.
		if (typeof(IList).IsAssignableFrom(t))
		{
			IList srcList = (IList)source;
			// Needs a parameterless constructor or an uninitialized object that Add can run on; a
			// fixed-size or read-only IList throws from Add.
			IList dstList = (IList)CreateInstance(t);
			visited[source] = dstList;
			int count = srcList.Count;
			for (int i = 0; i < count; i++)
			{
				object elem = CloneObject(srcList[i], visited);
				dstList.Add(elem);
			}
			return dstList;
		}

		// Any other IDictionary.
		if (typeof(IDictionary).IsAssignableFrom(t))
		{
			IDictionary srcDict = (IDictionary)source;
			IDictionary dstDict = (IDictionary)CreateInstance(t);
			visited[source] = dstDict;
			foreach (DictionaryEntry entry in srcDict)
			{
				object key   = CloneObject(entry.Key,   visited);
				object value = CloneObject(entry.Value, visited);
				dstDict.Add(key, value);
			}
			return dstDict;
		}

		// Regular object: deep-copy each non-static field.
		object target = CreateInstance(t);
		visited[source] = target;
		// Fields marked NonSerialized are left out, so in the copy they keep whatever the
		// constructor set, or their default when no constructor ran.
		foreach (FieldInfo f in GetCachedFields(t))
		{
			object value = CloneObject(f.GetValue(source), visited);
			f.SetValue(target, value);
		}
		return target;
	}

	private static int[] GetIndices(Array arr, int flat)
	{
		int[] idx = new int[arr.Rank];
		for (int d = arr.Rank - 1; d >= 0; d--)
		{
			int len = arr.GetLength(d);
			idx[d] = arr.GetLowerBound(d) + flat % len;
			flat /= len;
		}
		return idx;
	}

	/// <summary>
	/// Construct an instance of type <paramref name="t"/>. Prefers a
	/// parameterless ctor (public or not), so field initializers run; falls
	/// back to FormatterServices which bypasses ctors but allocates a real object.
	/// </summary>
	private static object CreateInstance(Type t)
	{
		ConstructorInfo pubCtor = t.GetConstructor(
			BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
			null, Type.EmptyTypes, null);
		if (pubCtor != null)
			return pubCtor.Invoke(null);
		// No constructor runs here, so field initializers are skipped and every field starts at
		// its default until copied over.
		return FormatterServices.GetUninitializedObject(t);
	}

	/// <summary>
	/// Cached lookup of instance fields (public and non-public, excluding
	/// [NonSerialized] ones) per Type. Saves the BindingFlags scan on every clone.
	/// </summary>
	private static readonly ConcurrentDictionary<Type, FieldInfo[]> FieldCache = new ConcurrentDictionary<Type, FieldInfo[]>();

	private static FieldInfo[] GetCachedFields(Type t)
	{
		// The filter runs once per type; later clones of that type reuse the cached array.
		return FieldCache.GetOrAdd(t, key =>
		{
			FieldInfo[] all = key.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			var list = new List<FieldInfo>(all.Length);
			for (int k = 0; k < all.Length; k++)
			{
				FieldInfo f = all[k];
				if (f.IsStatic) continue;
				if (Attribute.IsDefined(f, typeof(NonSerializedAttribute))) continue;
				list.Add(f);
			}
			return list.ToArray();
		});
	}

	/// <summary>Reference-equality comparer used to dedupe shared graph nodes during clone.</summary>
	private sealed class ReferenceEqualityComparer : IEqualityComparer<object>
	{
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public new bool Equals(object x, object y) => x == y;

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public int GetHashCode(object obj) => RuntimeHelpers.GetHashCode(obj);
	}
}
