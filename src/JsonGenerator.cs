/*
 * Assembles JSON-RPC 2.0 request envelopes as Hashtables with the keys jsonrpc, method, params and
 * id. Every other builder routes through GenJsonRPC. The id combines a user string, the current
 * Unix time in whole seconds and an extra string.
 */
using UnityEngine;
using System.Collections;
using System;

public class JsonGenerator : Manager<JsonGenerator>
{
    /// <summary>
    /// Formats the id as uid-seconds-iid. For example, uid "NA", 1000 seconds after the Unix epoch
    /// and a null iid give "NA-1000-", because string.Format writes null as empty. The int cast
    /// truncates fractional seconds.
    /// </summary>
    private string GenJsonRpcId(string uid, string iid)
    {
        //*** uid is string now! ***
        return string.Format("{0}-{1}-{2}",
            uid,
            (int)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds,
            iid);
    }

    public Hashtable GenJsonRPC(string method, Hashtable ps, string uid, string iid)
    {
        Hashtable result = new Hashtable();
        result.Add("jsonrpc", "2.0");
        result.Add("method", method);
        result.Add("params", ps);
        // A null uid becomes "NA"; every call in these files passes null for both uid and iid.
        result.Add("id", GenJsonRpcId(uid ?? "NA", iid));
        return result;
    }

    public Hashtable GenJsonRPC(string method, Hashtable ps)
    {
        return GenJsonRPC(method, ps, null, null);
    }

    public Hashtable GenOnlyUserMetaParamsJson(string method)
    {
        return Manager<JsonGenerator>.Instance.GenJsonRPC(
                            method,
                            new Hashtable
                            {
                                {"user_meta", Manager<UserDao>.Instance.GetAutoUser().GenJson()}
                            },
                            null,
                            null
                        );
    }

    /// <summary>
    /// The params entry is stored as null rather than left out of the envelope.
    /// </summary>
    public Hashtable GenNoneParamsRequest(string method)
    {
        return Manager<JsonGenerator>.Instance.GenJsonRPC(method, null, null, null);
    }

    public Hashtable GenParamsSaveQQRequest(string qq)
    {
        return Manager<JsonGenerator>.Instance.GenJsonRPC(
                            "saveQQ",
                            new Hashtable
                            {
                                {"qq", qq}
                            },
                            null, null);
    }
}
