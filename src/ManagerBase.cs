/*
 * Shared base for managers; Deserialize does nothing unless a subclass overrides it.
 */
using UnityEngine;

public abstract class ManagerBase : MonoBehaviour {

	public virtual void Deserialize () {}

}
