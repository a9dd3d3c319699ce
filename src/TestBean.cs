/*
 * Serializable response shapes; TestBean is the payload type used by the HttpTest requests.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
[Serializable]
public class TestBean
{
    public int landId { get; set; }
    public int status { get; set; }
}

[Serializable]
public class UserInfoBean
{
    public string token { get; set; }
    public string source { get; set;}
    public int uid { get; set; }
}
