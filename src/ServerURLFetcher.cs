/*
 * Declares a constant request address and public string fields named after the ServerURL entries;
 * Start is empty, so nothing here fills them.
 */
using UnityEngine;

public class ServerURLFetcher : Manager<ServerURLFetcher>
{
    const string ReqURL = "Http://203.0.113.10:3000/fake";
    public string LoginURL;
    public string UserURL;
    public string ArtistURL;
    public string HutURL;
    public string PostImage;
    public string Message;
    public string LiveURL;

    private void Start() { }
}
