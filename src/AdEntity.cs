using System;
using System.Collections.Generic;

/// <summary>
/// One entry of the ad server's v4/ads answer: the network and code id to load, its backups and
/// its B group, and the tracking URLs reported on each ad event.
/// </summary>
[Serializable]
public class AdEntity
{
    /// <summary>
    /// chuanshanjia, guangdiantong or youliangbao
    /// </summary>
    public string adPlatform { get; set; }
    public string codeId { get; set; }
    /// <summary>
    /// A or B; part of the ad networks' cache keys.
    /// </summary>
    public string codeGroup { get; set; }
    /// <summary>
    /// Decides between the A and B entries when both are cached.
    /// </summary>
    public double codePrice { get; set; }
    public string slotName { get; set; }
    public string reqId { get; set; }
    /// <summary>
    /// Set by the game before a show; the event reports fill it in when it is still null.
    /// </summary>
    public string actionName { get; set; }
    public List<AdEntity> backups { get; set; }
    public AdEntity bgroup { get; set; }
    public List<string> pullfail_tracking { get; set; }
    public List<string> pullsucc_tracking { get; set; }
    public List<string> imp_tracking { get; set; }
    public List<string> showfail_tracking { get; set; }
    public List<string> playcomplete_trackings { get; set; }
    public List<string> clk_tracking { get; set; }
}
