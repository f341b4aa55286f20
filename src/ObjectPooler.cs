using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inactive copies of each pool's prefab, handed out again oldest first.
/// </summary>
public class ObjectPooler : MonoBehaviour {
	public class Pool {
		public string tag;
		public GameObject prefab;
		public int size;
	}

	public Pool[] pools;
	Dictionary<string, Queue<GameObject>> poolDictionary;

	public static ObjectPooler instance;

	void Awake(){
		instance=this;
	}

	void Start () {
		poolDictionary=new Dictionary<string, Queue<GameObject>>();
		foreach(Pool pool in pools){
			Queue<GameObject> objectPool=new Queue<GameObject>();
			for(int i=0;i<pool.size;i++){
				GameObject obj=Instantiate(pool.prefab,Vector3.zero,Quaternion.identity);
				obj.SetActive(false);
				objectPool.Enqueue(obj);
			}
			poolDictionary.Add(pool.tag,objectPool);
		}
	}

	// The oldest copy, activated at position and queued again.
	public GameObject SpawnFromPool(string tag, Vector3 position, Quaternion rotation){
		GameObject obj=poolDictionary[tag].Dequeue();
		obj.SetActive(true);
		obj.transform.position=position;
		poolDictionary[tag].Enqueue(obj);
		return obj;
	}
}
