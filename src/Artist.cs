/*
 * A serializable artist type whose JSON form is an empty Hashtable.
 */
using System.Collections;

[System.Serializable]
public class Artist : IJsonClass
{
    public Hashtable GenJson()
    {
        return new Hashtable();
    }
}
