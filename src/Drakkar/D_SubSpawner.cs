using System.Collections.Generic;
using UnityEngine;

namespace Drakkar
{
	// A pool: inactive copies of each prefab, made at level start and when all are in use
	public class D_SubSpawner : MonoBehaviour
	{
		public GameObject[] Prefabs = new GameObject[0];
		public int PoolSize = 1;
		
		internal Dictionary<GameObject, List<GameObject>> pools;
		
		void Start()
		{
			Fill();
		}
		
		internal void Fill()
		{
			if(pools != null) return;
			pools = new Dictionary<GameObject, List<GameObject>>();
			foreach(GameObject p in Prefabs)
				for(int i = 0; i < PoolSize; i++) Make(p);
		}
		
		// A copy is enabled once and put away, so a spawn is its next OnEnable
		GameObject Make(GameObject p)
		{
			List<GameObject> l;
			if(!pools.TryGetValue(p, out l)) pools[p] = l = new List<GameObject>();
			GameObject go = (GameObject)Instantiate(p);
			go.SetActive(true);
			go.SetActive(false);
			l.Add(go);
			return go;
		}
		
		internal GameObject Take(GameObject p, Transform at, bool parent)
		{
			if(!p) return null;
			Fill();
			GameObject go = null;
			List<GameObject> l;
			if(pools.TryGetValue(p, out l)) go = l.Find((c) => c && !c.activeSelf);
			if(!go) go = Make(p);
			
			Transform t = go.transform;
			if(parent)
			{
				t.parent = at;
				t.localPosition = Vector3.zero;
				t.localRotation = Quaternion.identity;
			}
			else if(at)
			{
				t.position = at.position;
				t.rotation = at.rotation;
			}
			go.SetActive(true);
			return go;
		}
		
		public void Spawn(GameObject p, Transform at)
		{
			Take(p, at, false);
		}
		
		public void Clear()
		{
			pools = null;
		}
	}
}
