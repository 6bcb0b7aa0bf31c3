/*
 * Pairs an artist name with a galaxy name. GenJson writes them flat, and PaserJson reads them from
 * a nested "galaxy_info" Hashtable.
 */
using System.Collections;

public class GalaxyInfo : IJsonClass
{
    public string AritistName;
    public string GalaxyName;

    public Hashtable GenJson()
    {
        Hashtable data = new Hashtable();
        data.Add("artist_name", AritistName);
        data.Add("galaxy_name", GalaxyName);
        return data;
    }

    public static GalaxyInfo PaserJson(IDictionary result)
    {
        // Throws if "galaxy_info" is missing or is not a Hashtable.
        return new GalaxyInfo
        {
            AritistName = (result["galaxy_info"] as Hashtable)["artist_name"] as string,
            GalaxyName = (result["galaxy_info"] as Hashtable)["galaxy_name"] as string
        };
    }
}
