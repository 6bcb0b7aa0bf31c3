/*
 * Pairs a message list with a target id and type, for both requests and responses.
 */
using System.Collections;
using System.Collections.Generic;

public class GetMessage:IJsonClass
{
	public string TargetId;
	
	public string TargetType;
	
	public Messages Messages;

    public GetMessage()
    { }

	/**
	 * Serialisze JSON For Request
	 */
	public Hashtable GenJson ()
	{
		Hashtable jo=new Hashtable();
		jo.Add("target_id",TargetId);
		jo.Add("target_type",TargetType);
		jo.Add("messages",Messages);
		return jo;
	}
	
	/**
	 * Paser JSON for Result
	 */
	public static GetMessage ParseJson(IDictionary result)
	{
		// target_id and target_type must be present, since ToString on a missing value throws. The
		// same table goes to Messages.PaserJson, which reads its "messages" array.
		return new GetMessage (){TargetId=result["target_id"].ToString(),
								TargetType=result["target_type"].ToString(),
				Messages=Messages.PaserJson(result)};
	}
}
