using System;

/// <summary>
/// One entry of v1/fetch/adAppIds: the app id an ad network is initialised with.
/// </summary>
[Serializable]
public class AdIdConfig
{
    public string adPlatform { get; set; }
    public string codeAppId { get; set; }
}
