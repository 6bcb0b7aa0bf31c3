/*
 * Sends and fetches messages for a target given by id and type, posting tables from
 * MessageJsonGenerator to ServerURL.Message through HttpPoster.
 */
using UnityEngine;

public class MessageHttpComp : Manager<MessageHttpComp>
{
    public void SendMessages(string targetId, string targetType, string content, System.Action<bool> sa, System.Action<string> fa)
    {
        Manager<HttpPoster>.Instance.Post<bool>(
            Manager<MessageJsonGenerator>.Instance.GenSendMessage(targetId, targetType, content),
            ServerURL.Message,
            sa,
            fa,
            HttpPoster.CheckSuccess);
        // Runs on every send attempt, outside both callbacks, so it does not wait for the server's
        // answer.
        Manager<UmengStat>.Instance.ConfessionBtnClick();
    }

    public void FetchMessage(string targetId, string targetType, System.Action<GetMessage> sa, System.Action<string> fa)
    {
        Manager<HttpPoster>.Instance.Post<GetMessage>(
            Manager<MessageJsonGenerator>.Instance.GenGetMessages(targetId, targetType),
            ServerURL.Message,
            sa,
            fa,
            GetMessage.ParseJson);
    }
}
