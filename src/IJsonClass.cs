/*
 * Implementers build their contents as a Hashtable through GenJson.
 */
using System.Collections;

public interface IJsonClass
{
    Hashtable GenJson();
}
