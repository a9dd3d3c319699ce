/*
 * Unity test component whose public handlers exercise the shared HttpTool client and the Android
 * helpers. OnClikGet, OnClickPost, initConfig and deviceLogin each send one request typed to
 * TestBean, and they only log or ignore the outcome. getPermission requests each listed Android
 * permission that has not yet been granted. OnClickTestSign decrypts the enc field of a stored
 * sample response and logs the result.
 */
using LitJson;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HttpTest : MonoBehaviour
{
    public string A;

    public string B;

    public UnityEngine.UI.Text result;

    /// <summary>
    /// These are Android manifest permission names, which getPermission checks and requests one by
    /// one.
    /// </summary>
    private string[] strs = new string[] { "android.permission.WRITE_EXTERNAL_STORAGE", "android.permission.READ_EXTERNAL_STORAGE", "android.permission.READ_PHONE_STATE" };


    private void Awake()
    {
    }
    public void OnClikGet()
    {
        Debug.Log("测试GET");
        // Success and failure arrive through the two lambdas, and this handler only logs them.
        HttpTool.Instance._Get<TestBean>("app/v1/tianzi/question", null, bean =>
        {
            Debug.Log("Get 请求成功111");
        }, (code, errMsg) =>
        {
            Debug.Log("Get 请求失败"+code+errMsg);
        });
    }

    public void OnClickPost()
    {
        Dictionary<string, object> body = new Dictionary<string, object>();
        
        // The value goes into the body as the string "1", not the integer 1.
        body.Add("type", "1");
        HttpTool.Instance._Post<TestBean>("app/v1/game/xynt/box_reward", body, bean =>
        {
            Debug.Log("Post 请求成功");
        }, (code, errMsg) =>
        {
            Debug.Log("Post 请求失败" + errMsg);
        });
    }

    public void getPermission()
    {
        // ToList copies the array only so that ForEach can be used. Permissions that are already
        // granted are skipped, so a repeat call requests only the missing ones.
        strs.ToList().ForEach(s =>
        {
            if (!Permission.HasUserAuthorizedPermission(s))
            {
                Permission.RequestUserPermission(s);
            }
        });
    }

    public void initConfig()
    {
        // AndroidJavaClass only works in an Android player where this Java class is present.
        AndroidJavaClass jc3 = new AndroidJavaClass("com.unity.adcommon.unity.CpuUtils");
        Dictionary<string, object> body = new Dictionary<string, object>();
        // The body pairs the device md5 from PrefenceUtils with the CPU architecture string
        // returned by the Java helper.
        body.Add("md5", PrefenceUtils.GetInstance().getMd5());
        body.Add("type", jc3.CallStatic<string>("getArchType"));

        // Both callbacks are empty, so the response is discarded whether the request succeeds or
        // fails.
        HttpTool.Instance._Get<TestBean>("app/v1/novel/info", body, bean =>
        {
        }, (code, errMsg) =>
        {
        });
    }

    public void deviceLogin()
    {
        // Posts with no body, and the outcome is ignored; nothing here stores a token through
        // setTokenAndUid.
        HttpTool.Instance._Post<TestBean>("app/v1/auth/tourist-login", null, bean =>
        {
        }, (code, errMsg) =>
        {
        });
    }

    /// <summary>
    /// Sample response whose enc field OnClickTestSign decrypts; its status, msg and result fields
    /// are not read here.
    /// </summary>
    private string json = "{\"status\":200,\"msg\":\"请求成功\",\"sign\":\"39f6aa71fedc6ae9\",\"result\":null,\"enc\":\"cYMqfCFXX1qTbOitQJVqOtUsXx/8ZeTXIjnsq9MpqMWS/Dyo9c1/c/KndeCJOKWk5MeP6xnE7t5PuRNtTj24nDYE+qmTxyS1e4JgtDEn8F/PIbraKoAaEZHk4pUc80LlSNt5b5Uguih31+qaldnLX9LIR8RjfO7kDoKCbK1JVpTt2+yNZTnT+klFA43qjd3+v9JuMEKb6W2aFz16hFk2FOOetf/FOgE0SCGRhuT69OrcHaIshq1zEtxCuo7B7yI8nPIX8XHttPBEHE5ffFbo14msd0NhSBTSnxn4MNqMdQ7So94oZQ2DwTmEQbwcU2aGbiG70zjawj7GHPHK0sJmgg/qlMfcSwcLsYg7jGiJieWkKDHDQIUYovjyVKuu1uWKvQb68OTWLFwmCa4Fo1ianbnB+ZYz6ns+UykouCXVszpdm/E4GRato/U+ZPFOjP91RF0Sy2hlqYlZvw7D93PX+pXkkx9d6884o+Tz5w5pZf+5GdMVsj/4sEoFjVMBcP8i/gmI1gHHZI2QoV8CDYPVwf0eZYeM1fqk5Wf8OYFqc+l9c92Duxfh2vML7xDEXjjUHj8+1lztUIEfR9bVkvNCWUk+4PoltzrU9lQ/CWb7nzGpKExG3UdHaP0Xzu11sssdolPZ3jPAKaElW+CWN2ZDr57BIKEPNrhcTL3vCqTYDhtgCPyvg7DPKvxaSAEJL/aEkOrsTcSi/mTS5lw+OwHm/WYuvbrPD8Zq7ybyytR9j78z34joZftiXV2adk899iF3IAEPO1m9EdqsExCrgW57qB88vPs46C9yLC7L6YBSa6uwHN+jTvArFrR3f45c9/R3rrSVsxVdacAUEyqeccu4P3kyZXYNQUAJydH7FLrhQLHM98GSGJ0eqcES7znG7AtdsQj5H4O+B5B0l44zcvwPrsh0WSzzvsIi5r+IkgdKzZZ//hvCgqcLmn78Mkpm60kuf8KyOUbhVjvUKh1cdmzFetN87wnSIKHsgaLDeSgbwlW9m/yht0W6LjRyXX5IU8fR\",\"security\":\"SECURITY\"}";
    public void OnClickTestSign()
    {
        try
        {
            // Parses the sample into Response<TestBean> only to take enc, then decrypts it with
            // the given key and IV strings.
            String data = EncryptHelper.EncryptHelper.DeCode(LitJson.JsonMapper.ToObject<Response<TestBean>>(json).enc,
                "KEY_PLACEHOLDER_", "IV_PLACEHOLDER__");
            Debug.unityLogger.Log("DecryptInterceptor", "signResult: " + data);
            // Only the exact string OK counts as success; any other result, null included, logs an
            // error.
            if (!"OK".Equals(data))
            {
                Debug.unityLogger.Log("DecryptInterceptor", "decryptResult: error");
            }
        }
        catch(Exception e)
        {
            // Parse and decrypt exceptions are caught and logged, so a bad sample never escapes
            // the handler.
            Debug.unityLogger.Log("DecryptInterceptor", "error" + e.ToString());
        }
    }
}
