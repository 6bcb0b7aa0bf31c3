/*
 * Spawns random cloud prefabs at x = 15 and a height between 2 and 4. Six are created at start,
 * and each cloud leaving the screen calls CreateClouds for a replacement.
 */
using UnityEngine;

public class EnvironmentScript : MonoBehaviour {

    public GameObject[] clouds;

	void Start () {

        for (int i = 0; i < 6; i++)
        {
            CreateClouds();
        }
	}

    public void CreateClouds()
    {
        // The integer upper bound is exclusive, so the index is 0 to 5 and clouds needs at least
        // six prefabs.
        int cloudIndex = Random.Range(0, 6);
        GameObject cloud = Instantiate(clouds[cloudIndex],
                                       new Vector3(15,
                                                   Random.Range(2f, 4f), 0),
                                       Quaternion.identity) as GameObject;
    }
	

}
