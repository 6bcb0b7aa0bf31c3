/*
 * Builds the sendMessage and getMessages JSON-RPC tables. Both carry the current auto user's
 * metadata plus target_id and target_type, and sending also adds the content text. The auto user
 * must be non-null.
 */
using UnityEngine;
using System.Collections;

public class MessageJsonGenerator : Manager<MessageJsonGenerator>
{
    public Hashtable GenSendMessage(string targetId, string targetType, string content)
    {
        return Manager<JsonGenerator>.Instance.GenJsonRPC(
                    "sendMessage",
                    new Hashtable(){
                        {"user_meta",Manager<UserDao>.Instance.GetAutoUser().GenJson()},
                        {"target_id",targetId},
                        {"target_type",targetType},
                        {"content",content}},
                    null, null
                );
    }

    /// <summary>
    /// Same params as GenSendMessage minus content, so a fetch is keyed only by the user and the
    /// target.
    /// </summary>
    public Hashtable GenGetMessages(string targetId, string targetType)
    {
        return Manager<JsonGenerator>.Instance.GenJsonRPC(
                    "getMessages",
                    new Hashtable(){
                        {"user_meta",Manager<UserDao>.Instance.GetAutoUser().GenJson()},
                        {"target_id",targetId},
                        {"target_type",targetType}},
                    null, null
                );
    }
}
