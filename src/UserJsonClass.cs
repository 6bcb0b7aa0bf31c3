/*
 * Models the user data the server returns: the stored login meta, a profile made of info, detail,
 * follow counts and relation, and a list of user infos. Each parser reads its own top-level key
 * from the same response table, so User.ParseJson can hand the whole table to every part. The
 * GenJson methods build request tables, and User.GenJson nests the part objects themselves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UserMeta : IJsonClass
{
    public long ID;
	public string UserID;
    public string UserToken;

	public UserMeta ()
	{
        // UserDao treats this ID as not yet stored and assigns a real one on insert.
        this.ID = -10086;
	}

	public Hashtable GenJson ()
	{
		Hashtable jo = new Hashtable ();
		jo.Add ("user_id", UserID);
		jo.Add ("token", UserToken);
        return jo;
	}

	public static UserMeta ParseJson (IDictionary result)
	{
		// Reads user_id and token from the "user_meta" wrapper. A missing wrapper throws; missing
		// inner keys leave nulls.
		return new UserMeta () {
			UserID = (result ["user_meta"] as Hashtable) ["user_id"] as string,
            UserToken = (result["user_meta"] as Hashtable)["token"] as string
		};
	}

    public string GetInviteCode()
    {
        // The code is the first four characters of the string MD5Gener.Md5Sum returns for UserID.
        // A result shorter than four characters makes the indexing throw.
        string md5 = MD5Gener.Md5Sum(this.UserID);
        Debug.Log(UserID);
        Debug.Log(md5);
        char[] chs=md5.ToCharArray();
        return new string(new char[]{chs[0],chs[1],chs[2],chs[3]});
    }
}


public class User : IJsonClass
{
	public UserInfo UserInfo;
	public UserDetail UserDetail;
	public UserFollowCount UserFollowCount;
	public UserRelation UserRelation;
    public UserInfos UserInfos;
	
	public User ()
	{
		
	}
	
	public Hashtable GenJson ()
	{
		Hashtable jo = new Hashtable ();
		jo.Add ("user_info", this.UserInfo);
		jo.Add ("user_detail", this.UserDetail);
		jo.Add ("user_follow_count", this.UserFollowCount);
		jo.Add ("user_relation", this.UserRelation);
        jo.Add("users", this.UserInfos);
		return jo;		
	}
	
	public static User ParseJson (IDictionary result)
	{
		// Passes the same table to each part's parser. If any of user_info, user_detail,
		// user_follow_count, user_relation or users is missing, that parser throws and no User is
		// returned.
		return new User (){ 
			UserInfo = UserInfo.PaserJson (result), 
			UserDetail = UserDetail.PaserJson (result), 
			UserFollowCount = UserFollowCount.PaserJson (result), 
			UserRelation = UserRelation.PaserJson (result),
            UserInfos = UserInfos.PaserJson(result)
		};
	}
	
}

public class UserInfo:IJsonClass
{
	public string UserId;
	public string Nickname;
	public string AvatarUrl;

	public UserInfo ()
	{
	}

	public Hashtable GenJson ()
	{
		Hashtable jo = new Hashtable ();
		jo.Add ("user_id", UserId);
		jo.Add ("nickname", Nickname);
		jo.Add ("avatar_url", AvatarUrl);
		return jo;
	}

	public static UserInfo PaserJson (IDictionary result)
	{
		// Reads from result["user_info"], the same wrapper used inside lottery winners and message
		// entries.
		return new UserInfo (){
			UserId=(result["user_info"] as Hashtable)["user_id"] as string,
			Nickname=(result["user_info"] as Hashtable)["nickname"] as string,
			AvatarUrl=(result["user_info"] as Hashtable)["avatar_url"] as string
		};
	}
}

public class UserDetail:IJsonClass
{
	public string UserId;
	public string Attribute;
	public string Title;
	public string Horoscope;
	public string Location;
	public string Sign;
	public string Score;
	
	public UserDetail ()
	{
	}
	
	
	public Hashtable GenJson ()
	{
		Hashtable jo = new Hashtable ();
		jo.Add ("user_id", UserId);
		jo.Add ("attribute", Attribute);
		jo.Add ("title", Title);
		jo.Add ("horoscope", Horoscope);
		jo.Add ("location", Location);
		jo.Add ("sign", Sign);
		jo.Add ("score", Score);
		return jo;
	}
	
	public static UserDetail PaserJson (IDictionary result)
	{
		// Score is converted with ToString, so a numeric score arrives as its text form and a
		// missing score throws. The other fields become null when absent.
		return new UserDetail (){
			UserId=(result["user_detail"] as Hashtable)["user_id"] as string,
			Attribute=(result["user_detail"] as Hashtable)["attribute"] as string,
			Title=(result["user_detail"] as Hashtable)["title"] as string,
			Horoscope=(result["user_detail"] as Hashtable)["horoscope"] as string,
			Location=(result["user_detail"] as Hashtable)["location"] as string,
			Sign=(result["user_detail"] as Hashtable)["sign"] as string,
			Score=(result["user_detail"] as Hashtable)["score"].ToString()
			};
	}
}

public class UserFollowCount:IJsonClass
{
	public string Followers;
	public string Follow;
	
	public UserFollowCount ()
	{
	}
	
	public Hashtable GenJson ()
	{
		Hashtable jo = new Hashtable ();
		jo.Add ("followers", Followers);
		jo.Add ("follow", Follow);
		return jo;
	}
	
	public static UserFollowCount PaserJson (IDictionary result)
	{
		// Both counts go through ToString, so numbers become strings and an absent count throws.
		return new UserFollowCount (){
			Followers=(result["user_follow_count"] as Hashtable)["followers"].ToString (),
			Follow=(result["user_follow_count"] as Hashtable)["follow"].ToString ()
			};
	}
}

public class UserRelation:IJsonClass
{
	/// <summary>
	/// Self defaults to true until PaserJson sets it from is_self.
	/// </summary>
	public bool Self = true;
	public bool Followed;
	
	public UserRelation ()
	{
	}
	
	public Hashtable GenJson ()
	{
		Hashtable jo = new Hashtable ();
		jo.Add ("is_self", Self);
		jo.Add ("is_followed", Followed);
		return jo;
	}
	
	public static UserRelation PaserJson(IDictionary result)
	{
		// Both flags must be boxed bools, or the unboxing cast throws.
		return new UserRelation (){
				Self=(bool)(result["user_relation"] as Hashtable)["is_self"],
				Followed=(bool)(result["user_relation"] as Hashtable)["is_followed"]
			};
	}
	
}

public class UserInfos
{
	public List<UserInfo> Userinfos;

	public UserInfos()
	{
		Userinfos=new List<UserInfo>();
	}

	public static UserInfos PaserJson (IDictionary result)
	{
		UserInfos ufs=new UserInfos();
		// Each element of "users" wraps one user under "user_info". A missing array makes the
		// foreach throw; an empty one yields an empty list.
		foreach(object res in result["users"] as ArrayList)
		{
			UserInfo u=new UserInfo();
			u.UserId=((res as Hashtable)["user_info"] as Hashtable)["user_id"] as string;
			u.Nickname=((res as Hashtable)["user_info"] as Hashtable)["nickname"] as string;
			u.AvatarUrl=((res as Hashtable)["user_info"] as Hashtable)["avatar_url"] as string;
			ufs.Userinfos.Add(u);
		}

		return ufs;
	}
	
}
