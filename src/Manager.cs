/*
 * Gives each subclass T one static Instance, which stays null until Deserialize runs on it and
 * reports the object's name to Universe.
 */
using UnityEngine;

public abstract class Manager<T> : ManagerBase where T : Manager<T> {

	private static T instance;

	public static T Instance {
		get {
			return instance;
		}
	}

	public override void Deserialize () {
		instance = (T)this;
		Universe.SetCreateComplete (this.name);
	}
}
