/*
 * Posts a JSON body to serverUrl followed by the api path through WebClient, waiting for the
 * reply, then passes the reply text with the caller's id to OnDaeriResponse subscribers. Scene
 * sets serverUrl from GAME_SERVER_URL. A failed request throws out of UploadString, so no event is
 * raised then.
 */
using UnityEngine;
using System.Net;
using System.Text;

public class MadDaeriRest : MonoBehaviour
{
    public static MadDaeriRest Instance;

    public delegate void DaeriResponse(int id, string json);
    public event DaeriResponse OnDaeriResponse;

    public string serverUrl;

    void Awake()
    {
        Instance = this;
    }

    public void post(int id, string api, string body)
    {
        string json;
        using (WebClient client = new WebClient())
        {
            client.Encoding = Encoding.UTF8;
            client.Headers[HttpRequestHeader.ContentType] = "application/json; charset=utf-8";
            json = client.UploadString(serverUrl + api, body);
        }

        if (OnDaeriResponse != null)
        {
            OnDaeriResponse(id, json);
        }
    }
}
