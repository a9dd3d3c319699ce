/*
 * Class holding only a private log tag and an empty constructor.
 */
using UnityEngine;
using UnityEngine.Networking;
using LitJson;


public class HCHTTP
{
    private static string LogTag = "ZXHCHttp";
    public HCHTTP()
    {
    }
}
