using UnityEngine;

namespace Drakkar
{
	// The level's pool; further pools are its D_SubSpawner components
	public class D_MainSpawner : D_SubSpawner
	{
		public static D_MainSpawner instance;
		public static D_SubSpawner[] SubSpawner;
		
		internal Transform tr;
		
		void Awake()
		{
			instance = this;
			SubSpawner = System.Array.FindAll(GetComponentsInChildren<D_SubSpawner>(), (s) => s != this);
			// A pool with no sub-pool still has a first slot, empty (NewLevel reads it)
			if(SubSpawner.Length == 0) SubSpawner = new D_SubSpawner[1];
		}
		
		public static GameObject spawn(GameObject p, Transform at = null)
		{
			GameObject go = instance.Take(p, at, false);
			if(go) instance.tr = go.transform;
			return go;
		}
		
		public static GameObject spawn(string name, Transform at)
		{
			instance.Fill();
			foreach(GameObject p in instance.pools.Keys)
				if(p.name == name) return spawn(p, at);
			return null;
		}
		
		public static void spawnAndParent(GameObject p, Transform at)
		{
			GameObject go = instance.Take(p, at, true);
			if(go) instance.tr = go.transform;
		}
		
		public static void clear()
		{
			instance.Clear();
			instance = null;
			SubSpawner = null;
		}
	}
}
