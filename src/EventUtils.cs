/*
 * Reports game and ad events three ways. It posts a JSON map, whose event field is always GAME,
 * through HttpTool's encrypted event upload. For ad events it also sends a GET to the first URL of
 * the entity's matching tracking list, if there is one. It then records a Umeng Analytics event
 * named by the action. HttpTool.Instance is set in HttpTool's Awake, so without an awakened
 * HttpTool it is null and these methods throw. Each ad method returns at once on a null entity.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Umeng;


public class EventUtils
{
    /// <summary>
    /// Value of the event field in every report this class sends.
    /// </summary>
    private const string Event = "GAME";

    /// <summary>
    /// Sends a plain action with no value, and Umeng receives the same action string as its event
    /// id.
    /// </summary>
    public static void OnEvent(string action)
    {
        var reportBean = new Dictionary<String, String>();
        reportBean.Add("event", Event);
        reportBean.Add("action", action);
        // LitJson serializes the map, and HttpTool encrypts and posts it in a coroutine, so this
        // call returns before the upload finishes.
        HttpTool.Instance._PostEvent(JsonMapper.ToJson(reportBean));
        Debug.unityLogger.Log("UmLog", "OnEvent action" + action);
        Analytics.Event(action);
    }

    /// <summary>
    /// Adds a value field to the report and passes the value to Umeng as the event's second
    /// argument.
    /// </summary>
    public static void OnEvent(string action, string value)
    {
        var reportBean = new Dictionary<String, String>();
        reportBean.Add("event", Event);
        reportBean.Add("action", action);
        reportBean.Add("value", value);
        HttpTool.Instance._PostEvent(JsonMapper.ToJson(reportBean));
        Debug.unityLogger.Log("UmLog", "OnEvent action" + action + " value " + value);
        Analytics.Event(action, value);

    }

    /// <summary>
    /// Only this report carries reqId and the error fields; code and msg come from the caller
    /// unchanged.
    /// </summary>
    public static void onEventPullFail(AdEntity entity, String code,String msg)
    {
        if (entity == null) return;

        // actionName is filled only when it is null, so whichever handler runs first on an entity
        // fixes the name. For example, slotName "banner" gets "bannerPullFail" here, and a later
        // show on the same entity still reports slot and Umeng event "bannerPullFail".
        if (entity.actionName == null)
            entity.actionName = entity.slotName + "PullFail";
        var reportBean = new Dictionary<String, String>();
        reportBean.Add("event", Event);
        reportBean.Add("action", "pull_ad_error");
        reportBean.Add("ad_model", entity.slotName);
        reportBean.Add("ad_plantform", entity.adPlatform);
        reportBean.Add("code_id", entity.codeId);
        reportBean.Add("reqId", entity.reqId);
        reportBean.Add("slot", entity.actionName);
        reportBean.Add("errorMsg", msg);
        reportBean.Add("errorCode", code);
        
        HttpTool.Instance._PostEvent(JsonMapper.ToJson(reportBean));
        // Only the first tracking URL is requested, and the rest of the list is not read.
        if (entity.pullfail_tracking != null && entity.pullfail_tracking.Count > 0)
        {
            HttpTool.Instance._GetEvent(entity.pullfail_tracking[0]);
        }

        Debug.unityLogger.Log("UmLog", "onEventPullFail entity.actionName " + entity.actionName);
        Analytics.Event(entity.actionName);
    }

    /// <summary>
    /// Builds the same report shape as the failure path but without reqId or the error fields; the
    /// default suffix is PullSuc.
    /// </summary>
    public static void onEventPullSuccess(AdEntity entity)
    {
        if (entity == null) return;

        if (entity.actionName == null)
            entity.actionName = entity.slotName + "PullSuc";
        var reportBean = new Dictionary<String, String>();
        reportBean.Add("event", Event);
        reportBean.Add("action", "pull_success");
        reportBean.Add("ad_model", entity.slotName);
        reportBean.Add("ad_plantform", entity.adPlatform);
        reportBean.Add("code_id", entity.codeId);
        reportBean.Add("slot", entity.actionName);
        HttpTool.Instance._PostEvent(JsonMapper.ToJson(reportBean));
        
        if (entity.pullsucc_tracking != null && entity.pullsucc_tracking.Count > 0)
        {
            HttpTool.Instance._GetEvent(entity.pullsucc_tracking[0]);
        }


        Debug.unityLogger.Log("UmLog", "onEventPullSuccess entity.actionName " + entity.actionName);
        Analytics.Event(entity.actionName);
    }

    /// <summary>
    /// Unlike the other ad handlers, this one writes no log line before the Umeng event.
    /// </summary>
    public static void onEventShowSuccess(AdEntity entity)
    {
        if (entity == null) return;
        if (entity.actionName == null)
            entity.actionName = entity.slotName + "ShowSuc";
        var reportBean = new Dictionary<String, String>();
        reportBean.Add("event", Event);
        reportBean.Add("action", "show");
        reportBean.Add("ad_model", entity.slotName);
        reportBean.Add("ad_plantform", entity.adPlatform);
        reportBean.Add("code_id", entity.codeId);
        reportBean.Add("slot", entity.actionName);
        HttpTool.Instance._PostEvent(JsonMapper.ToJson(reportBean));

        if (entity.imp_tracking != null && entity.imp_tracking.Count > 0)
        {
            HttpTool.Instance._GetEvent(entity.imp_tracking[0]);

        }

        Analytics.Event(entity.actionName);
    }

    /// <summary>
    /// The default suffix is ShowFail, and the tracking URL comes from showfail_tracking.
    /// </summary>
    public static void onEventShowFail(AdEntity entity)
    {
        if (entity == null) return;
        if (entity.actionName == null)
            entity.actionName = entity.slotName + "ShowFail";

        var reportBean = new Dictionary<String, String>();
        reportBean.Add("event", Event);
        reportBean.Add("action", "showfail");
        reportBean.Add("ad_model", entity.slotName);
        reportBean.Add("ad_plantform", entity.adPlatform);
        reportBean.Add("code_id", entity.codeId);
        reportBean.Add("slot", entity.actionName);

        HttpTool.Instance._PostEvent(JsonMapper.ToJson(reportBean));

        if (entity.showfail_tracking != null && entity.showfail_tracking.Count > 0)
        {
            HttpTool.Instance._GetEvent(entity.showfail_tracking[0]);
        }


        Debug.unityLogger.Log("UmLog", "onEventShowFail entity.actionName " + entity.actionName);
        Analytics.Event(entity.actionName);
    }


    /// <summary>
    /// Reports a finished ad with action "complete", using the plural playcomplete_trackings list
    /// for tracking.
    /// </summary>
    public static void onEventAdComplete(AdEntity entity)
    {
        if (entity == null) return;

        if (entity.actionName == null)
            entity.actionName = entity.slotName + "Complete";

        var reportBean = new Dictionary<String, String>();
        reportBean.Add("event", Event);
        reportBean.Add("action", "complete");
        reportBean.Add("ad_model", entity.slotName);
        reportBean.Add("ad_plantform", entity.adPlatform);
        reportBean.Add("code_id", entity.codeId);
        reportBean.Add("slot", entity.actionName);


        HttpTool.Instance._PostEvent(JsonMapper.ToJson(reportBean));

        if (entity.playcomplete_trackings != null && entity.playcomplete_trackings.Count > 0)
        {
            HttpTool.Instance._GetEvent(entity.playcomplete_trackings[0]);
        }

        Debug.unityLogger.Log("UmLog", "onEventAdComplete entity.actionName " + entity.actionName);
        Analytics.Event(entity.actionName);
    }

    /// <summary>
    /// Click report; the tracking URL comes from clk_tracking, and the default suffix is Click.
    /// </summary>
    public static void onEventAdClick(AdEntity entity)
    {
        if (entity == null) return;

        if (entity.actionName == null)
            entity.actionName = entity.slotName + "Click";

        var reportBean = new Dictionary<String, String>();
        reportBean.Add("event", Event);
        reportBean.Add("action", "click");
        reportBean.Add("ad_model", entity.slotName);
        reportBean.Add("ad_plantform", entity.adPlatform);
        reportBean.Add("code_id", entity.codeId);
        reportBean.Add("slot", entity.actionName);


        HttpTool.Instance._PostEvent(JsonMapper.ToJson(reportBean));

        if (entity.clk_tracking != null && entity.clk_tracking.Count > 0)
        {
            HttpTool.Instance._GetEvent(entity.clk_tracking[0]);

        }


        Debug.unityLogger.Log("UmLog", "onEventAdClick entity.actionName " + entity.actionName);
        Analytics.Event(entity.actionName);
    }
}
