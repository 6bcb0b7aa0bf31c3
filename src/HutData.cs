/*
 * Data holders for the hut screens: house identity, check-in counts, per-object lock status and
 * per-object like counts. Each class has GenJson to build a table and a static parser that reads
 * the server's keys. The two list parsers unwrap an array of single-key wrapper tables.
 */
using System.Collections;

public class HutInfo: IJsonClass
{
	public string HouseId;
	public string HouseName;
	public string ArtistId;
	
	public HutInfo ()
	{
	}
	
	public Hashtable GenJson ()
	{
		Hashtable jo = new Hashtable ();
		jo.Add ("house_id", HouseId);
		jo.Add ("house_name", HouseName);
		jo.Add ("artist_id", ArtistId);
		return jo;
	}
	
	/// <summary>
	/// Each read uses "as string", so a missing key leaves the matching field null rather than
	/// throwing.
	/// </summary>
	public static HutInfo ParseJson (Hashtable result)
	{
		HutInfo hut = new HutInfo ();
		hut.HouseName = result ["house_name"] as string;
		hut.HouseId = result ["house_id"] as string;
		hut.ArtistId = result ["artist_id"] as string;
		return hut;
	}
}

public class HutSignData: IJsonClass
{
	public int Day;
	public bool TodaySign;
	public int TotalDay;

	public HutSignData ()
	{

	}

	public Hashtable GenJson ()
	{
		Hashtable jo = new Hashtable ();
		// Key names differ from field names: TotalDay maps to total_checkin_count and Day maps to
		// checkin_count.
		jo.Add ("total_checkin_count", TotalDay);
		jo.Add ("checkin_count", Day);
		jo.Add ("today_sign", TodaySign);
		return jo;
	}

	public static HutSignData ParseJson (Hashtable result)
	{
		HutSignData hut = new HutSignData ();
		// Each value must be boxed as exactly int or bool. A missing key, or a boxed long or
		// double, makes the unboxing cast throw.
		hut.Day = (int)result ["checkin_count"];
		hut.TodaySign = (bool)result ["today_sign"];
		hut.TotalDay = (int)result ["total_checkin_count"];
		return hut;
	}
}

/// <summary>
/// Two int constants; nothing in HutObjInfo checks Status against them.
/// </summary>
public static class HutObjInfoStatus
{
    public static readonly int LOCKED = 0;
    public static readonly int UNLOCKED = 1;
}
public class HutObjInfo : IJsonClass
{
	public string ObjectCode;
    public int Status;
	
	public HutObjInfo ()
	{
	}
	
	public Hashtable GenJson ()
	{
		Hashtable jo = new Hashtable ();
		jo.Add ("object_code", ObjectCode);
		jo.Add ("status", Status);
		return jo;
	}
	
	public static System.Collections.Generic.List<HutObjInfo> ParseJsonObjs (Hashtable result)
	{
        System.Collections.Generic.List<HutObjInfo> infos = new System.Collections.Generic.List<HutObjInfo>();
		// Expects result["house_object_infos"] to be an array of tables, each wrapping its fields
		// under "house_object_info". An empty array gives an empty list; a missing one makes the
		// foreach throw.
		ArrayList oos = (result ["house_object_infos"] as ArrayList);
		foreach (object obj in oos) {
			HutObjInfo oo = new HutObjInfo();
			Hashtable htobj = (obj as Hashtable)["house_object_info"] as Hashtable;
			oo.ObjectCode = htobj["object_code"] as string;
			oo.Status = (int)htobj["status"];
            infos.Add(oo);
		}
        return infos;
	}
}

public class HutObjLikeCount : IJsonClass
{
    public string ObjectCode;
    public int LikeCount;
    public int ShowLikeCount;

    public HutObjLikeCount()
    {
    }

    public Hashtable GenJson()
    {
        Hashtable jo = new Hashtable();
        jo.Add("object_code", ObjectCode);
        jo.Add("like_count", LikeCount);
        jo.Add("show_like_count", ShowLikeCount);
        return jo;
    }

    public static System.Collections.Generic.List<HutObjLikeCount> ParseJsonRanks(Hashtable result)
    {
        System.Collections.Generic.List<HutObjLikeCount> counts = new System.Collections.Generic.List<HutObjLikeCount>();
        // Same wrapper layout as ParseJsonObjs, with each "ranks" element holding a
        // "house_object_like_count" table. List order follows the array order.
        ArrayList ranks = (result["ranks"] as ArrayList);
        foreach (object obj in ranks)
        {
            HutObjLikeCount count = new HutObjLikeCount();
            Hashtable htcount = (obj as Hashtable)["house_object_like_count"] as Hashtable;
            count.LikeCount = (int)htcount["like_count"];
            count.ShowLikeCount = (int)htcount["show_like_count"];
            count.ObjectCode = htcount["object_code"] as string;
            counts.Add(count);
        }
        return counts;
    }
}
