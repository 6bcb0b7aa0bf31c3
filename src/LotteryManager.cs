/*
 * Models lottery state, a user's board counts and the prize-winner lists. LotteryUserList keeps
 * three prize tiers that GenJson and ParseJson both walk with the same key array. Index k in that
 * key array always pairs with the list at index k in the values array.
 */
using System.Collections;
using System.Collections.Generic;

public class LotteryStatus : IJsonClass
{
    public string Description;
    public int Status;
    public int BoardCount;
    public string LotteryId;

	public LotteryStatus ()
	{
	}

    /// <summary>
    /// Writes only description and status; BoardCount and LotteryId are read by ParseJson but not
    /// written back.
    /// </summary>
    public Hashtable GenJson()
    {
        Hashtable jo = new Hashtable();
        jo.Add("description",Description);
        jo.Add("status", Status);
        return jo;
    }

    public static LotteryStatus ParseJson(Hashtable result)
    {
        LotteryStatus ls = new LotteryStatus();
        ls.Description = result["description"] as string;
        // Status and BoardCount must be boxed ints, or the unboxing cast throws.
        ls.Status = (int)result["status"];
        ls.BoardCount = (int)result["board_count"];
        ls.LotteryId = result["lottery_id"] as string;
        return ls;
    }
}

public class LotteryUserBoard
{
    public int BoradCount;
    public int PushedBoardCount;

    public LotteryUserBoard()
    {
    }

    public static LotteryUserBoard ParseJson(Hashtable result)
    {
        LotteryUserBoard lub = new LotteryUserBoard();
        // BoradCount comes from board_count and PushedBoardCount from pushed_board_count.
        lub.BoradCount = (int)result["board_count"];
        lub.PushedBoardCount = (int)result["pushed_board_count"];
        return lub;
    }
}

public class LotteryUser
{
    public UserInfo UserInfo;
    public string Name;
    public string Mobile;

    public LotteryUser()
    {
        // Starts with an empty UserInfo so its fields can be set without a null check.
        // LotteryUserList.ParseJson replaces it with a parsed one.
        this.UserInfo = new UserInfo();
    }
}

public class LotteryUserList : IJsonClass
{
    public List<LotteryUser> FirstPriseUsers;
    public List<LotteryUser> SecondPriseUsers;
    public List<LotteryUser> ThirdPriseUsers;

    public LotteryUserList()
    {
        FirstPriseUsers = new List<LotteryUser>();
        SecondPriseUsers = new List<LotteryUser>();
        ThirdPriseUsers = new List<LotteryUser>();
    }

    public Hashtable GenJson()
    {
        Hashtable jo = new Hashtable();
        string[] keys = new string[] { "first_price", "second_price", "third_price" };
        List<LotteryUser>[] values = new List<LotteryUser>[] { FirstPriseUsers, SecondPriseUsers, ThirdPriseUsers };
        for (int k = 0; k < keys.Length; k++)
        {
            ArrayList users = new ArrayList();
            List<LotteryUser> value = values[k];
            foreach (LotteryUser lu in value)
            {
                // Each winner becomes {user_info, mobile, name}, with user_info built by
                // UserInfo.GenJson. This is the same shape ParseJson reads back.
                users.Add(new Hashtable() { { "user_info", lu.UserInfo.GenJson() }, { "mobile", lu.Mobile }, { "name", lu.Name } });
            }
            jo.Add(keys[k], users);
        }
        return jo;
    }

    public static LotteryUserList ParseJson(Hashtable result)
    {
        LotteryUserList lul = new LotteryUserList();
        string[] keys = new string[] { "first_price", "second_price", "third_price" };
        // These entries reference lul's own lists, so adding to values[k] fills the returned
        // object.
        List<LotteryUser>[] values = new List<LotteryUser>[] { lul.FirstPriseUsers, lul.SecondPriseUsers, lul.ThirdPriseUsers };
        for (int k = 0; k < keys.Length; k++)
        {
            ArrayList result_userlist = (result[keys[k]] as ArrayList);
            // Every element must be a Hashtable, or the foreach cast throws. A missing tier key
            // yields null, and the loop throws as well.
            foreach (Hashtable result_user in result_userlist)
            {
                LotteryUser lu = new LotteryUser();
                lu.UserInfo = UserInfo.PaserJson(result_user);
                lu.Mobile = result_user["mobile"] as string;
                lu.Name = result_user["name"] as string;
                values[k].Add(lu);
            }
        }
        return lul;
    }
}
