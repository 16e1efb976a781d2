/*
 * Keeps a last-in, first-out pool of clones of original, built once in Awake. Spawn pops a clone
 * and calls Init on it, and Retire puts it back in the list. When the pool is empty, Spawn logs a
 * warning and instantiates a fresh copy.
 */
using System.Collections.Generic;
using UnityEngine;

public class Spawner : BaseClass {

	public Spawnable original;
	public int amount = 50;
	public List<Spawnable> list = new List<Spawnable>();
	public bool initialized;
	
	void Awake () {
		Setup();
	}
	
	public void Setup () {
		if (original == null || initialized) {
			return;
		}
	
		// Set before cloning so every clone copies the back-reference it needs in Retire. The
		// original stays inactive as the template.
		original.spawner = this;
		original.gc.SetActive(false);
		original.tc.parent = tc;
		
		for (int i = 0; i < amount; i++) {
			Spawnable clone = Instantiate(original) as Spawnable;
			
			clone.SetupInstance();
			
			clone.Retire();
			
			list.Add(clone);
		}
		
		initialized = true;
	}
	
	public Spawnable Spawn() {
		return Spawn<Spawnable>();
	}

	public T Spawn<T>() where T : Spawnable {
		T spawned;
		
		int count = list.Count;
		
		if (count > 0) {
			// This cast throws if the pooled object isn't a T.
			spawned = (T)list[count-1];
			list.RemoveAt(count-1);
		} else {
			Debug.LogWarning("INSTANTIATING " + original.name);
			spawned = (T)Instantiate(original);
			
		}
		
		spawned.Init();
		
		return spawned;
	}
	
	public void Retire(Spawnable o) {
		o.Retire();
		
		list.Add(o);
	}
}
