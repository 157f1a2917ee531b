using System.Collections.Generic;

public class ManagedObjectPool<T> where T : class, new() 
{
	/// <summary>
	/// Holds only idle objects; ones handed out aren't tracked.
	/// </summary>
	List<T> objects;
	
	public ManagedObjectPool (int initialCapacity)
	{
		objects = new List<T> (initialCapacity);
		EnsureCapacity(initialCapacity);
	}
	
	/// <summary>
	/// Ensures there is capacity, making the underlying buffer bigger. It also
	/// instantiates new objects if there is space but no objects.
	/// </summary>
	public void EnsureCapacity(int capacity)
	{
		// Grows the buffer first, so the adds below don't reallocate.
		if (objects.Capacity < capacity){
			objects.Capacity = capacity;
		}
		// Counts idle objects only. Calling this while objects are out creates more of them.
		while (objects.Count < capacity){
			objects.Add( new T() );
		}
	}
	
	/// <summary>
	/// Gets an object, instantiating new ones if there are none available instead of resizing the buffer.
	/// </summary>
	public T GetObject()
	{
		// RemoveAt(0) shifts every remaining item, so each take costs the pool's size.
		if (objects.Count > 0) {
			T spr = objects[0];
			objects.RemoveAt(0);
			return spr;
		}
		// An empty pool makes a new object each time; the pool only grows when objects are put
		// back.
		UnityEngine.Debug.Log("Created new object in ManagedObjectPool "+typeof(T)+"");
		return new T();
	}

	/// <summary>
	/// Returns an object.
	/// </summary>
	public void PutObject(T obj)
	{
		// There is no duplicate check. Putting one object back twice hands it out twice.
		objects.Add(obj);
	}
}
