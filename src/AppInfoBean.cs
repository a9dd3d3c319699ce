/*
 * Serializable container for the server's page links and a qq switch value.
 */
using System;

/// <summary>
/// @Des    :H5链接
/// </summary>
[Serializable]
public class AppInfoBean
{
    public H5_url h5_url { get; set; }
    /// <summary>
    /// The @ prefix lets the reserved word switch name both the type and the property.
    /// </summary>
    public @switch @switch { get; set; }
}

public class H5_url
{

    public string aboutUs { get; set; }
    public string privacy { get; set; }
    public string user { get; set; }
}
public class @switch
{
    public int qq { get; set; }
}
