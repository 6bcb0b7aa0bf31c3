/*
 * Sends table or form data as HTTP POST requests and routes the reply to success or failure
 * callbacks. Post is the common path: it sends the table, then checks for no response, unparsable
 * JSON and a server "error" entry. Only then does it pass the "result" table through the caller's
 * converter to sa.
 */
using System.Collections;
using System;
using UnityEngine;

/**
 * Poster
 * */
public class HttpPoster : Manager<HttpPoster>
{
    private void PostAction(Hashtable data, String url, System.Action<HTTP.Request> cb)
    {
        HTTP.Request request = new HTTP.Request("post", url, data);
        request.Send(cb);
    }
    public void Post<T>(Hashtable json, String url, Action<T> sa, Action<String> fa, Func<Hashtable, T> f)
    {
        PostAction(json, url, (HTTP.Request request) =>
        {
            // A null response is reported as "nowifi". fa may be null, in which case every failure
            // is dropped without a callback.
            if (request.response == null)
            {
                if (fa != null)
                    fa("nowifi");
                return;
            }
            Hashtable result = request.response.Object;
            if (result == null)
            {
                if (fa != null)
                    fa("parse json error");
                return;
            }
            // An error reply must carry error.message; for example, {"error":{"message":"x"}}
            // calls fa("x"). The converter f runs only when there is no error and sa is set.
            if (result.ContainsKey("error"))
            {
                if (fa != null)
                    fa((result["error"] as Hashtable)["message"]as string);
            }
            else if (sa != null)
            {
                sa(f((result["result"] as Hashtable)));
            }

        });
    }


    /**
     * 修改头像
     */
    public void PostImage(string method,string url,WWWForm form,Action sa, Action<string> fa)
    {
        HTTP.Request resp = new HTTP.Request(method, url, form);
        resp.Send(delegate (HTTP.Request request)
        {
            if (request.response == null)
            {
                fa("nowifi");
                return;
            }
            bool hasError=false;
            Hashtable result=(Hashtable)JSON.JsonDecode(request.response.Text,ref hasError);
            if(!hasError)
            {
                fa("chang head fail");
                return;
            }
            sa();
        });
    }

    public static bool CheckSuccess(Hashtable result)
    {
        return (bool)result["success"] == true;
    }
}
