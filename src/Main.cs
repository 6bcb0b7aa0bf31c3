/*
 * Registers a "Loading" handler with Universe that opens the HutDynamicBase scene through
 * SceneManager, ignoring the type string it receives.
 */
using UnityEngine;

public class Main : MonoBehaviour
{
    private static Universe.OnTypeDelegate gk;
    void Start()
    {
        Universe.SetTypeDelegate("Loading", delegate(string type)
        {
            SceneManager.LoadScene(SceneManager.SceneType.HutDynamicBase);
        });
    }

    void Update()
    {
    }
}
