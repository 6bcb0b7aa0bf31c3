/*
 * Carries one artist mood string, written and read under the top-level "artist_mood" key.
 */
using System.Collections;

public class ArtistMood : IJsonClass
{
    public string Artistmood;

    public Hashtable GenJson()
    {
        Hashtable data = new Hashtable();
        data.Add("artist_mood", Artistmood);
        return data;
    }

    public static ArtistMood PaserJson(IDictionary result)
    {
        // A missing or non-string value yields null.
        return new ArtistMood
        {

            Artistmood = result["artist_mood"] as string
        };
    }
}
