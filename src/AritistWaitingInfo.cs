/*
 * Maps artist waiting data between fields and Hashtables. GenJson writes flat keys, while
 * PaserJson reads the same keys nested under "artist_waiting_info". All three values are kept as
 * strings.
 */
using System.Collections;

public class AritistWaitingInfo : IJsonClass
{
    public string AritistName;
    public string UserThreshold;
    public string WaitingUsers;

    public Hashtable GenJson()
    {
        Hashtable data = new Hashtable();
        data.Add("artist_name", AritistName);
        data.Add("user_threshold", UserThreshold);
        data.Add("waiting_users", WaitingUsers);
        return data;
    }

    public static AritistWaitingInfo PaserJson(IDictionary result)
    {
        // A missing or non-Hashtable "artist_waiting_info" entry throws NullReferenceException,
        // and values that are not strings become null.
        return new AritistWaitingInfo
        {
            AritistName = (result["artist_waiting_info"] as Hashtable)["artist_name"] as string,
            UserThreshold = (result["artist_waiting_info"] as Hashtable)["user_threshold"] as string,
            WaitingUsers = (result["artist_waiting_info"] as Hashtable)["waiting_users"] as string
        };
    }
}
