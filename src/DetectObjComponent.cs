/*
 * Passes a stored size to a registered callback once the object is enabled: whichever of OnEnable
 * and SetEstablished comes second calls it, and each later enable calls it again.
 */
using UnityEngine;

public class DetectObjComponent : MonoBehaviour 
{
    private bool end;
    private EstablishedBack estB;
    private int count;

    void Start()
    {
    }

    void Update()
    {
    }

    void OnEnable()
    {
        UnityEngine.Debug.Log(gameObject.name + "~~~OnEnable");
        end = true;
        if (estB != null)
        {
            estB(count);
        }
    }

    public delegate void EstablishedBack(int size);

    public void SetEstablished(EstablishedBack eb, int size)
    {
        if (end && eb != null)
        {
            eb(size);
        }
        estB = eb;
        count = size;
    }
}
