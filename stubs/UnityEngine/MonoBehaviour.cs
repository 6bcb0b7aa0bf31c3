// Stand-in for Unity's MonoBehaviour: coroutines; messages come from PlayerLoop.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.StartCoroutine(this, routine); }

        public void StopCoroutine(Coroutine routine) { PlayerLoop.StopCoroutine(routine); }

        public static void print(object message) { Debug.Log(message); }
    }
}
