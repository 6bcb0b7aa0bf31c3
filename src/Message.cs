/*
 * Models chat messages and lists of them. Each message in a response sits under a "message" key,
 * with a nested "user_info" table. Message.PaserJson reads one such wrapper, and
 * Messages.PaserJson applies the same layout to every element of a "messages" array.
 */
using System.Collections;
using System.Collections.Generic;

public class Message : IJsonClass
{
	public UserInfo UserInfo;
	public string MessageContent;
	public string MessageId;

    public Message()
    {
        this.UserInfo = new UserInfo();
    }
	
	public Hashtable GenJson ()
	{
		Hashtable jo = new Hashtable ();
		// Stores the UserInfo object itself rather than its GenJson table.
		jo.Add ("user_info", this.UserInfo);
		jo.Add ("message_content", MessageContent);
		jo.Add ("message_id", MessageId);
		return jo;
	}
	
	public static Message PaserJson (IDictionary result)
	{

		// The nested UserInfo = { ... } initializer sets fields on the UserInfo the constructor
		// created rather than replacing it. A missing "message" or "user_info" table throws.
		return new Message () {
			
			UserInfo = {
				UserId = ((result ["message"] as Hashtable) ["user_info"] as Hashtable) ["user_id"] as string,
				Nickname = ((result ["message"] as Hashtable) ["user_info"] as Hashtable) ["nickname"] as string,
				AvatarUrl = ((result ["message"] as Hashtable) ["user_info"] as Hashtable) ["avatar_url"] as string
			},
			
			MessageContent = (result ["message"] as Hashtable) ["message_content"] as string,
			
			MessageId = (result ["message"] as Hashtable) ["message_id"] as string
		};
		
	}

}

public class Messages
{
	public List<Message> MessageS;
	
	public Messages ()
	{
		MessageS=new List<Message>();
	}
	
	public static Messages PaserJson(IDictionary result)
	{
		Messages ms= new Messages();
		
		// A missing "messages" array makes the foreach throw; an empty one yields an empty list.
		foreach(object res in result["messages"] as ArrayList)
		{
			Message m=new Message();
			m.UserInfo.UserId=(((res as Hashtable)["message"] as Hashtable)["user_info"] as Hashtable)["user_id"] as string;
			m.UserInfo.Nickname=(((res as Hashtable)["message"] as Hashtable)["user_info"] as Hashtable)["nickname"] as string;
			m.UserInfo.AvatarUrl=(((res as Hashtable)["message"] as Hashtable)["user_info"] as Hashtable)["avatar_url"] as string;
			m.MessageId=((res as Hashtable)["message"] as Hashtable)["message_id"] as string;
			m.MessageContent=((res as Hashtable)["message"] as Hashtable)["message_content"] as string;
			ms.MessageS.Add(m);
		}
		
		return ms;
	}
	
}
