/*
 * Recycles instances of one prefab through a queue, and every instance is parented under the pool.
 * Awake prefills the queue, and GetObject takes from it or instantiates a new child when it is
 * empty. PutObject optionally sends PoolReset, optionally deactivates the object and queues it
 * again. currentPoolSize follows the queue's count.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour {
	Queue<GameObject> pooledObjects;
	int objectIndex;
	
	public Queue<GameObject> PooledObjects { get { return pooledObjects; } }
	
	public GameObject prefab;
	public int initialPoolSize;
	public int currentPoolSize;
    public bool deactivePooledObjects = true;

	public bool warnOnCreate;
	
	public bool sendResetMessage;
	
	public void Awake() {
		pooledObjects = new Queue<GameObject>(initialPoolSize);
		
		currentPoolSize = 0;
		GameObject tmp;
		for (int i=0; i<initialPoolSize;i++) {
			tmp = CreateNewObject();
			PutObject(tmp);
		}
	}
	
	// return an object to the pool
	public void PutObject(GameObject gameObject) {
		
		if (sendResetMessage)
			gameObject.SendMessage("PoolReset", SendMessageOptions.DontRequireReceiver);
		
		if(deactivePooledObjects)
			gameObject.SetActive(false);
		
		// There is no duplicate check, so an object put back twice sits in the queue twice.
		pooledObjects.Enqueue(gameObject);
		currentPoolSize+=1;
	}
	
	public void PutObject(Component component) {
		PutObject(component.gameObject);
	}
	
	public GameObject GetObject() {
		
		GameObject instance;
		
		// An object created here is handed out directly and is never counted in currentPoolSize.
		if (pooledObjects.Count == 0) {
			if (warnOnCreate)
				Debug.LogWarning(name+" Created new object.");
			
			instance = CreateNewObject();
		} else {
			instance = pooledObjects.Dequeue();
			
            if(deactivePooledObjects)
			    instance.SetActive(true);
			currentPoolSize-=1;
		}
		
		return instance;
	}
	
	public T GetObject<T>() where T : Component {
		return GetObject().GetComponent<T>();
	}
	
	/// <summary>
	/// Returns every active child to the pool. Children already pooled are skipped.
	/// </summary>
	public void Cleanup() {
		Transform child;
		for (int i=0; i<transform.childCount; i++) {
			child = transform.GetChild(i);
			if (child.gameObject.activeSelf && !pooledObjects.Contains(child.gameObject)) {
				PutObject(child.gameObject);
			}
		}
	}
	
	GameObject CreateNewObject() {
		var obj = (GameObject)Instantiate(prefab);
		obj.transform.parent = transform;
		// objectIndex increments on each creation, so instance names stay distinct.
		obj.name = obj.name+" "+(++objectIndex);
		
		return obj;
	}
}
