/*
 * Sets the application's target frame rate to 45 when the object awakes.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour {


    void Awake()
    {
        Application.targetFrameRate = 45;
    }
}
