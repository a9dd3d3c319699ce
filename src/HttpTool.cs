using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EncryptHelper;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;

public class HttpTool : MonoBehaviour
{
    private static String HttpLogTag = "UnityHttp";

    private static HttpTool _instacne = null;

    public bool IS_TEST = true;
    
    public bool IS_TGYZ;

    private String appLs = "YOUR_APP_LS_ID";

    private String TEST_BASE_GAEM_URL = "http://feedapitest3.gameserver.example/";
    private String TEST_BASE_AD_URL   = "https://bstest.gameserver.example/";
    private String TEST_BASE_EVENT_URL   = "http://reporttest.gameserver.example/";

    private String PRODUCT_BASE_GAEM_URL = "https://feedapi.gameserver.example/";
    private String PRODUCT_BASE_AD_URL   = "https://bs.gameserver.example/";
    private String PRODUCT_BASE_EVENT_URL   = "https://report.gameserver.example/";

    private String BaseGameUrl    = null;
    private String BaseAdUrl      = null;
    private String BaseEventUrl      = null;
    private int timeOut           = 10;

    private string imei0 = "";
    private string imei1 = "";
    private string meid = "";
    
    public bool IsShowLog;

    public static HttpTool Instance
    {
        get
        {
            if (_instacne == null) Debug.unityLogger.LogError(HttpLogTag, "HTTP Awake error");
            return _instacne;
        }
    }


    private void Awake()
    {
        Debug.unityLogger.logEnabled = IsShowLog;
        //设置当前是测试环境还是正式环境
        if (IS_TEST)
        {
            BaseGameUrl = TEST_BASE_GAEM_URL;
            BaseAdUrl   = TEST_BASE_AD_URL;
            BaseEventUrl   = TEST_BASE_EVENT_URL;
        }
        else
        {
            BaseGameUrl = PRODUCT_BASE_GAEM_URL;
            BaseAdUrl   = PRODUCT_BASE_AD_URL;
            BaseEventUrl   = PRODUCT_BASE_EVENT_URL;
        }
        
        _instacne = gameObject.GetComponent<HttpTool>();
        DontDestroyOnLoad(gameObject);
        //设置请求头
        requestHeader.Add("Content-Type", "application/json");
    }

    private Dictionary<string, object> requestHeader = new Dictionary<String, object>();

    public void _GetEvent(String url)
    {
        StartCoroutine(GetRequestReport( url));
    }
    
    IEnumerator GetRequestReport(string url)
    {
        using (UnityWebRequest webRequest = UnityWebRequest.Get(url))
        {
            //设置请求头
            foreach (var item in requestHeader)
            {
                webRequest.SetRequestHeader(item.Key, (String) item.Value);
            }
            webRequest.timeout = timeOut;
            yield return webRequest.SendWebRequest();
        }
    }
    
    public void _PostEvent( String reportJson)
    {
        String reportData;
        using (AndroidJavaClass aesUtils = new AndroidJavaClass("com.unity.adcommon.unity.AESUtils"))
            reportData = aesUtils.CallStatic<String>("encrypt", reportJson);
        StartCoroutine(PostRequestReport(reportData));
    }
    
    IEnumerator PostRequestReport(string jsonString)
    {
        String url = BaseEventUrl + "logCollection/log/v1/userLogCollection?module=behavior&" + addParams(null);
        using(UnityWebRequest webRequest = UnityWebRequest.Post(url, ""))
        {
            if (jsonString != null && jsonString.Length > 0)
            {
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(jsonString);
                webRequest.uploadHandler = new UploadHandlerRaw(bytes);
            }
            //设置请求头
            foreach (var item in requestHeader)
            {
                webRequest.SetRequestHeader(item.Key, (String) item.Value);
            }
            webRequest.timeout = timeOut;
            yield return webRequest.SendWebRequest();
        }
    }

    public void _GetWexin(string methodName, Dictionary<string, object> getParas , Action<String> success, Action<String, String> failed)
    {
        StartCoroutine(GetWxRequest( "https://api.weixin.qq.com/", methodName, getParas, success, failed));
    }

    IEnumerator GetWxRequest(string BaseURL, string methodName, Dictionary<string, object> getParas , Action<String> success, Action<String, String> failed)
    {
        string url = BaseURL +  methodName + "?" + addParams(getParas);
        using (UnityWebRequest webRequest = UnityWebRequest.Get(url))
        {
            //设置请求头
            foreach (var item in requestHeader)
            {
                webRequest.SetRequestHeader(item.Key, (String) item.Value);
            }
            webRequest.timeout = timeOut;
            yield return webRequest.SendWebRequest();

            if (webRequest.isHttpError || webRequest.isNetworkError)
            {
                if (failed != null)
                    failed(webRequest.error, webRequest.downloadHandler.text);
            }
            else
            {
                string result = webRequest.downloadHandler.text;
                success(result);
            }
        }
        
    }

    
    public void _GetAD<T>(string methodName, Dictionary<string, object> getParas, Action<T> success,Action<String, String> failed)
    {
        StartCoroutine(GetRequest<T>( BaseAdUrl , methodName, getParas, success, failed));
    }

    public void _Get<T>(string methodName, Dictionary<string, object> getParas, Action<T> success,Action<String, String> failed)
    {
        StartCoroutine(GetRequest<T>(BaseGameUrl, methodName, getParas, success, failed));
    }

    IEnumerator GetRequest<T>(string BaseURL, string methodName, Dictionary<string, object> getParas , Action<T> success, Action<String, String> failed)
    {
        string url = BaseURL + methodName + "?" + addParams(getParas);
        
        using (UnityWebRequest webRequest = UnityWebRequest.Get(url))
        {
            //设置请求头
            foreach (var item in requestHeader)
            {
                webRequest.SetRequestHeader(item.Key, (String) item.Value);
            }
            webRequest.timeout = timeOut;
            yield return webRequest.SendWebRequest();

            if (webRequest.isHttpError || webRequest.isNetworkError)
            {
                if (failed != null)
                    failed(webRequest.error, webRequest.downloadHandler.text);
            }
            else
            {
                string result = webRequest.downloadHandler.text;
                RequestResult<T>("GET RequestUrl=> " + url, result, success, failed);
            }
        }
        
    }
    
    public void _Post<T>(string methodName, Dictionary<string, object> postParas, Action<T> success,
        Action<String, String> failed)
    {
        StartCoroutine(PostRequest<T>(BaseGameUrl, methodName, "", postParas, success, failed));
    }

    IEnumerator PostRequest<T>(string BaseURL, string methodName, string jsonString, Dictionary<string, object> postParas,
        Action<T> success, Action<String, String> failed)
    {
        
        string url = BaseURL + methodName + "?" + addParams(postParas);

        using (UnityWebRequest webRequest = new UnityWebRequest(url, "POST"))
        {
            if (jsonString != null && jsonString.Length > 0)
            {
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(jsonString);
                webRequest.uploadHandler = new UploadHandlerRaw(bytes);
            }

            webRequest.downloadHandler = new DownloadHandlerBuffer();

            //设置请求头
            foreach (var item in requestHeader)
            {
                webRequest.SetRequestHeader(item.Key, (String) item.Value);
            }
            webRequest.timeout = timeOut;
            yield return webRequest.SendWebRequest();

            if (webRequest.isHttpError || webRequest.isNetworkError)
            {
                Debug.LogError(webRequest.error + "\n" + webRequest.downloadHandler.text);
                if (failed != null)
                    failed(webRequest.error, webRequest.downloadHandler.text);

            }
            else
            {
                string result = webRequest.downloadHandler.text;
                RequestResult<T>("POST RequestUrl=> " + url, result, success, failed);
            }
        }
    }


    void RequestResult<T>(String debugUrl, String json, Action<T> success, Action<String, String> failed)
    {
        Debug.unityLogger.Log(HttpLogTag, debugUrl.Split('?')[0]);
        Debug.unityLogger.Log(HttpLogTag, "Json=> " + json);
        if (success != null)
        {
            try
            {
                Response<T> result = JsonMapper.ToObject<Response<T>>(json);
                if (result.status == 200)
                {
                    //是否包含加密
                    if (result.security != null && result.security.Equals("SECURITY"))
                    {
                        String decoded = EncryptHelper.EncryptHelper.DeCode(result.enc, "DEC_KEY_16_CHARS",
                            "DEC_IV_16_CHARS!");
                        Response<T> newResult = JsonMapper.ToObject<Response<T>>(decoded);
                        success(newResult.result.data);
                    }
                    else
                    {
                        success(result.result.data);
                    }
                }
                else  if (result.status == 105)
                {
                    ToastPlugin.ToastHelper.ShowToast(result.msg, false);
                }else if (result.status == 101)
                {
#if UNITY_EDITOR
                    print("调起微信登陆");
#endif
                    WxLoginUtil.WxLogin.ShowWxLoginPage();
                }
                else
                {
                    if (failed != null)
                        failed(result.status.ToString(), result.msg);
                }
            }
            catch (Exception e)
            {
                if (failed != null)
                    failed("-2", e.Message);
            }
        }
    }


    /**
     * 创建公共的请求参数（序列化到URL地址之后）。
     * <param name='request'>请求参数</param>
     */
    private string addParams(Dictionary<string, object> request)
    {
        if (request == null)
        {
            request = new Dictionary<string, object>();
        }

        string str = string.Empty;
        //uid 用户唯一标识
        //token 用户授权
        //appLs 应用标识
        //city 定位城市    选传
        //lon  经度    选传
        //lat  纬度    选传
        //dip  像素密度比  必传
        //imsi uuid+伪序列号
        //pkg  应用包名
        //mac  设备mac地址
        //vendor   设备供应商
        //model    设备型号
        //ip   ip地址
        //h    设备高
        //svn  serial+手机号
        //ntt  serial+手机号
        //carrier  运营商
        //w    设备宽
        //vc   应用版本号
        //vn   应用版本名称
        //imei imei
        //aid  安卓id
        //device   设备名称
        //ts   时间戳
        //platform 渠道
        //source   下载来源
        //ua   useragent
        Dictionary<string, object> mPostParams = request;
        if (IS_TGYZ)
        {
            mPostParams["zygt"] = "hzwz";
            mPostParams["tgtk"] = "1";
            mPostParams["uid"] = "1";
        }
        else
        {
            mPostParams["uid"] = PrefenceUtils.GetInstance().getUid();
        }

        mPostParams["token"] = PrefenceUtils.GetInstance().getToken();
        mPostParams["appLs"] = appLs;
        mPostParams["city"] = "";
        mPostParams["lon"] = "";
        mPostParams["lat"] = "";
        mPostParams["dip"] = "2.0";
        mPostParams["imsi"] = PrefenceUtils.GetInstance().getImsi();
        mPostParams["pkg"] = Application.identifier; //判断应用升级
        mPostParams["mac"] = PrefenceUtils.GetInstance().getMac();
        mPostParams["device_uuid"] = PrefenceUtils.GetInstance().getUUid();
        
        mPostParams["vendor"] = SystemInfo.deviceModel;
        mPostParams["model"] = SystemInfo.deviceName;
        mPostParams["oaid"] = PrefenceUtils.GetInstance().getOaid();
        mPostParams["ip"] = PrefenceUtils.GetInstance().getIp();
        mPostParams["h"] = Screen.height;
        mPostParams["svn"] = PrefenceUtils.GetInstance().getSVN();
        mPostParams["ntt"] = PrefenceUtils.GetInstance().getNTT();
        mPostParams["carrier"] = PrefenceUtils.GetInstance().getCarrier();
        mPostParams["w"] = Screen.width;
        mPostParams["vc"] = PrefenceUtils.GetInstance().getVC();
        mPostParams["vn"] = PrefenceUtils.GetInstance().getVN();
        mPostParams["imei"] = PrefenceUtils.GetInstance().getImei();
        mPostParams["aid"] = PrefenceUtils.GetInstance().getAid();
        mPostParams["device"] = PrefenceUtils.GetInstance().getDevice();
        mPostParams["ts"] = (DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000 + "";
        mPostParams["platform"] = "android";
        mPostParams["source"] = PrefenceUtils.GetInstance().getSource();
        mPostParams["ua"] = PrefenceUtils.GetInstance().getUA();
        string sign = signParamsWithDict(mPostParams);
        mPostParams["sign"] = sign;

        foreach (var item in mPostParams)
        {
            if (!string.IsNullOrEmpty(item.Key) && !String.IsNullOrEmpty(Convert.ToString(item.Value)))
            {
                str += item.Key + "=" + Uri.EscapeDataString(Convert.ToString(item.Value)) + "&";
            }
        }

        str = str.TrimEnd('&');
        return str;
    }

    /// <summary>
    /// 签名数据
    /// </summary>
    /// <param name="dict"></param>
    /// <returns></returns>
    public String signParamsWithDict(Dictionary<String, object> dict)
    {
        Dictionary<String, object> sortedParams =
            dict.OrderBy(p => p.Key)
                .ToDictionary(p => p.Key, o => o.Value);

        string str = "";
        foreach (var entry in sortedParams)
        {
            str = str + entry.Value;
        }
        
        string md5 =  EncryptHelper.EncryptHelper.MD5Encrypt(EncryptHelper.EncryptHelper.MD5Encrypt(str + "SIGN_SALT_PART_1") + "SIGN_SALT_PART_2").Substring(0, 16);
        return md5;
    }
    
    /// <summary>
    /// 获取设备编码IMEI
    /// </summary>
    /// <returns>成功时返回设备编码，失败时返回空字符串</returns>
    private string GetDeviceIMEI()
    {
        try
        {
            var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            var obj_Activity = jc.GetStatic<AndroidJavaObject>("currentActivity");

            //通话管理
            var obj_TelephonyManager =
                obj_Activity.Call<AndroidJavaObject>("getSystemService", "phone");

            imei0 = obj_TelephonyManager.Call<string>("getImei",0);

            return imei0;
        }
        catch (Exception e)
        {
            return "";
        }
    }
}
