/*
 * Exercises the HTTP helper, the saved token store, the AES helpers and event reporting. Each test
 * sets up a server answer and loads the HttpTest scene. It then drives a request through HttpTool,
 * a button on that scene or an EventUtils call, waits, and checks the logged server request lines
 * and the printed output. Send's success and failure callbacks write request results into the
 * shared outcome field. Query and Report parse a logged line: the text between " query=" and "
 * body=", and the AES-decrypted body after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using UnityEngine;
using Xunit;

public class HttpToolTests : GameTest
{
    const string Path = "app/v1/test/echo";
    /// <summary>
    /// Send's callbacks set this to "ok landId status" or "failed code msg". It stays null when
    /// neither callback runs, which the status 105 and 101 cases assert.
    /// </summary>
    string outcome;

    public HttpToolTests()
    {
        // Every test starts with the HttpTest scene loaded, so Find<HttpTest>() in the button
        // tests has an instance to click.
        Load("HttpTest");
    }

    /// <summary>
    /// Picks the HttpTool entry point by kind: "post" goes to _Post, "ad" to _GetAD, and anything
    /// else to _Get. It waits afterwards so the callbacks have run before the caller reads outcome.
    /// </summary>
    void Send(string kind, string path = Path, Dictionary<string, object> args = null)
    {
        Action<TestBean> ok = b => outcome = "ok " + b.landId + " " + b.status;
        Action<string, string> failed = (code, msg) => outcome = "failed " + code + " " + msg;
        if (kind == "post") HttpTool.Instance._Post(path, args, ok, failed);
        else if (kind == "ad") HttpTool.Instance._GetAD(path, args, ok, failed);
        else HttpTool.Instance._Get(path, args, ok, failed);
        Wait();
    }

    /// <summary>The query of a server request line, values unescaped.</summary>
    static Dictionary<string, string> Query(string line)
    {
        // Offset 7 is the length of " query=", so from points at the first query character, and
        // the query ends where " body=" begins; for example "... query=a=1&b=2 body=" yields
        // "a=1&b=2".
        int from = line.IndexOf(" query=") + 7;
        string query = line.Substring(from, line.IndexOf(" body=") - from);
        // Splitting with a limit of 2 keeps any further "=" inside the value. A pair without "="
        // would throw at p[1], and a repeated key makes ToDictionary throw.
        return query.Split('&').Select(p => p.Split('=', 2))
            .ToDictionary(p => p[0], p => Uri.UnescapeDataString(p[1]));
    }

    static string Md5(string s)
    {
        // Lowercase hex of the MD5 of the UTF-8 bytes, the same form the sign check below expects.
        return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant();
    }

    /// <summary>
    /// AES-CBC with a UTF-8 key and IV, where 16-character strings give a 16-byte key. Encrypting
    /// returns Base64; decrypting takes Base64, returns UTF-8 text, and throws
    /// CryptographicException when the padding does not check.
    /// </summary>
    static string Crypt(string text, string key, string iv, bool encrypt)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = Encoding.UTF8.GetBytes(key);
            if (encrypt) return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), Encoding.UTF8.GetBytes(iv)));
            return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(text), Encoding.UTF8.GetBytes(iv)));
        }
    }

    /// <summary>The report body the server got, decrypted with the Java AESUtils stand-in's key.</summary>
    static JsonData Report(string line)
    {
        // Offset 6 skips " body=", so the rest of the line is the Base64 ciphertext.
        string body = line.Substring(line.IndexOf(" body=") + 6);
        return JsonMapper.ToObject(Crypt(body, "STANDIN_AES_KEY_", "STANDIN_AES_IV__", false));
    }

    [Theory]
    [InlineData("get", "GET feedapitest3.gameserver.example")]
    [InlineData("post", "POST feedapitest3.gameserver.example")]
    [InlineData("ad", "GET bstest.gameserver.example")]
    public void RequestCarriesSignedCommonParamsAndHandsDataToSuccess(string kind, string methodAndHost)
    {
        Answer(Path, "{\"landId\":7,\"status\":3}");
        // Taken before sending so the ts parameter can be checked to within five seconds either
        // way.
        long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        // The value holds "&", "=" and a space, so the match below proves the request escaped it
        // and Query unescaped it back.
        Send(kind, Path, new Dictionary<string, object> {{"q", "x & y=z"}});

        Assert.Equal("ok 7 3", outcome);
        string line = Assert.Single(Requests(Path));
        Assert.StartsWith("[Server] " + methodAndHost + " /" + Path, line);
        Dictionary<string, string> q = Query(line);
        var expected = new Dictionary<string, string>
        {
            {"q", "x & y=z"}, {"appLs", "YOUR_APP_LS_ID"}, {"platform", "android"}, {"dip", "2.0"}, {"h", "1920"}, {"w", "1080"},
            {"pkg", "com.Company.ProductName"}, {"device", Environment.MachineName}, {"vc", "1"}, {"vn", "1.0"}, {"source", "standin"},
        };
        foreach (var e in expected) Assert.Equal(e.Value, q[e.Key]);
        // Any string that parses as a GUID is accepted here.
        Assert.True(Guid.TryParse(q["device_uuid"], out _));
        Assert.InRange(long.Parse(q["ts"]), now - 5000, now + 5000);
        // The sign: the other values in key order, salted MD5 of salted MD5, first 16 hex digits.
        string values = string.Concat(q.Where(p => p.Key != "sign").OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Value));
        Assert.Equal(Md5(Md5(values + "SIGN_SALT_PART_1") + "SIGN_SALT_PART_2").Substring(0, 16), q["sign"]);
    }

    [Theory]
    [InlineData(105, "[Toast] out of boxes", null)]
    [InlineData(101, "[WxLogin] ShowWxLoginPage", null)]
    [InlineData(300, null, "failed 300 out of boxes")]
    public void StatusOtherThan200ToastsOpensWeChatLoginOrFails(int status, string printed, string expected)
    {
        // Status 105 prints the msg as a toast and 101 opens the login page, and in both cases
        // neither callback runs, so outcome stays null. Status 300 reaches the failure callback
        // with its code and msg.
        Answer(Path, "null", status, "out of boxes");
        Send("get");
        Assert.Equal(expected, outcome);
        if (printed != null) Assert.True(Printed(printed));
    }

    [Theory]
    [InlineData("get", false, "failed HTTP/1.1 404 Not Found not found: /" + Path)]
    [InlineData("post", true, "failed Cannot connect to destination host ")]
    public void HttpOrNetworkErrorGoesToFailed(string kind, bool serverDown, string expected)
    {
        // Pointing the server at port 1 on loopback turns the request into a connection error
        // rather than an HTTP one. The 404 case keeps the server and requests a path with no
        // answer.
        if (serverDown) Environment.SetEnvironmentVariable("STANDIN_SERVER", "http://127.0.0.1:1");
        Send(kind);
        Assert.Equal(expected, outcome);
    }

    [Fact]
    public void SecurityAnswerIsDecodedAndItsDataHandedToSuccess()
    {
        // The outer answer has a null result and a "SECURITY" marker, so "ok 9 2" can only come
        // from decrypting enc with this key and IV and unpacking its result.data.
        string inner = "{\"status\":200,\"msg\":\"ok\",\"result\":{\"data\":{\"landId\":9,\"status\":2}}}";
        string enc = Crypt(inner, "DEC_KEY_16_CHARS", "DEC_IV_16_CHARS!", true);
        AnswerRaw(Path, "{\"status\":200,\"msg\":\"ok\",\"result\":null,\"security\":\"SECURITY\",\"enc\":\"" + enc + "\"}");
        Send("get");
        Assert.Equal("ok 9 2", outcome);
    }

    [Fact]
    public void GetWexinHandsBackTheRawText()
    {
        const string raw = "{\"access_token\":\"AT\",\"openid\":\"OID\"}";
        AnswerRaw("sns/oauth2/access_token", raw);
        string got = null;
        // This call hands back the response text unparsed. A failure would write "failed code" and
        // so break the equality check.
        HttpTool.Instance._GetWexin("sns/oauth2/access_token", new Dictionary<string, object> {{"appid", "wx1"}},
            text => got = text, (code, msg) => got = "failed " + code);
        Wait();
        Assert.Equal(raw, got);
        string line = Assert.Single(Requests("sns/oauth2/access_token"));
        Assert.StartsWith("[Server] GET api.weixin.qq.com ", line);
        Assert.Equal("wx1", Query(line)["appid"]);
    }

    [Fact]
    public void TokenAndUidSavedAreReadBackAndSentWithRequests()
    {
        // Values are read back straight after saving, and the later request must carry them as the
        // token and uid query values.
        PrefenceUtils.GetInstance().setTokenAndUid("tok-1", "42");
        Assert.Equal("tok-1", PrefenceUtils.GetInstance().getToken());
        Assert.Equal("42", PrefenceUtils.GetInstance().getUid());
        Answer(Path, "{}");
        Send("get");
        Dictionary<string, string> q = Query(Requests(Path).Single());
        Assert.Equal("tok-1", q["token"]);
        Assert.Equal("42", q["uid"]);
    }

    [Theory]
    [InlineData("OnClikGet", "GET", "app/v1/tianzi/question", "", "Get 请求成功111")]
    [InlineData("OnClickPost", "POST", "app/v1/game/xynt/box_reward", "type=1", "Post 请求成功")]
    [InlineData("initConfig", "GET", "app/v1/novel/info", "md5=standin", null)]
    [InlineData("deviceLogin", "POST", "app/v1/auth/tourist-login", "", null)]
    public void HttpTestButtonSendsItsRequest(string button, string method, string path, string param, string printed)
    {
        // Each row names a handler on the HttpTest component, the method and path it must request,
        // an optional expected query "key=value" and text it must print.
        Click(Find<HttpTest>(), button);
        string line = Assert.Single(Requests(path));
        Assert.StartsWith("[Server] " + method + " feedapitest3.gameserver.example /", line);
        Dictionary<string, string> q = Query(line);
        // A param such as "type=1" is split on "=" into key type and expected value 1; an empty
        // param skips the check.
        if (param != "") Assert.Equal(param.Split('=')[1], q[param.Split('=')[0]]);
        // The type sent by initConfig must equal the process architecture name, for example X64 or
        // Arm64.
        if (button == "initConfig") Assert.Equal(RuntimeInformation.ProcessArchitecture.ToString(), q["type"]);
        if (printed != null) Assert.True(Printed(printed));
    }

    [Fact]
    public void GetPermissionAsksOnlyForThoseNotGranted()
    {
        // READ_PHONE_STATE is granted up front, so only the two storage permissions may be
        // requested.
        EngineHost.GrantedPermissions.Add("android.permission.READ_PHONE_STATE");
        Click(Find<HttpTest>(), "getPermission");
        Assert.True(Printed("RequestUserPermission android.permission.WRITE_EXTERNAL_STORAGE"));
        Assert.True(Printed("RequestUserPermission android.permission.READ_EXTERNAL_STORAGE"));
        Assert.False(Printed("RequestUserPermission android.permission.READ_PHONE_STATE"));
    }

    [Fact]
    public void TestSignSampleThatDoesNotDecryptIsLoggedNotThrown()
    {
        Click(Find<HttpTest>(), "OnClickTestSign");
        // The sample does not decrypt. The test passes when the exception type is printed after
        // the "DecryptInterceptor: error" prefix, which also shows the exception did not escape
        // the click.
        Assert.True(Printed("DecryptInterceptor: errorSystem.Security.Cryptography.CryptographicException"));
    }

    [Fact]
    public void AesEncryptThenDecipherGivesTheTextBack()
    {
        const string text = "{\"msg\":\"停车场 parking\"}";
        string enc = AESEncryption.AESEncrypt(text);
        // AESEncrypt must equal CBC under this fixed key and IV. The text mixes non-ASCII and
        // ASCII characters, so UTF-8 handling is checked both ways.
        Assert.Equal(Crypt(text, "AES_KEY_16_CHARS", "AES_IV_16_CHARS!", true), enc);
        Assert.Equal(text, AESEncryption.AESDecipher(enc));
    }

    [Theory]
    [InlineData("open_box", null, "[Umeng] Event open_box")]
    [InlineData("open_box", "3", "[Umeng] Event open_box 3")]
    public void OnEventReportsToServerAndUmeng(string action, string value, string umeng)
    {
        // Both overloads are covered. Without a value, the report must have no "value" key and the
        // printed event has no trailing value.
        if (value == null) EventUtils.OnEvent(action);
        else EventUtils.OnEvent(action, value);
        Wait();
        string line = Assert.Single(Requests("logCollection/log/v1/userLogCollection"));
        Assert.StartsWith("[Server] POST reporttest.gameserver.example /", line);
        // The module query value and the decrypted body fields show that the event reached the
        // report endpoint.
        Assert.Equal("behavior", Query(line)["module"]);
        JsonData report = Report(line);
        Assert.Equal("GAME", (string) report["event"]);
        Assert.Equal(action, (string) report["action"]);
        Assert.Equal(value, report.ContainsKey("value") ? (string) report["value"] : null);
        Assert.True(Printed(umeng));
    }

    [Theory]
    [InlineData("onEventPullFail", "pull_ad_error", "pullfail", "errorCode=40020,errorMsg=no fill")]
    [InlineData("onEventPullSuccess", "pull_success", "pullsucc", "")]
    [InlineData("onEventShowSuccess", "show", "imp", "")]
    [InlineData("onEventShowFail", "showfail", "showfail", "")]
    [InlineData("onEventAdComplete", "complete", "complete", "")]
    [InlineData("onEventAdClick", "click", "click", "")]
    public void AdEventReportsFetchesItsTrackingUrlAndLogsUmeng(string method, string action, string track, string fields)
    {
        // Each tracking list holds one URL ending in the name passed in, so the logged /track/
        // line shows which list the method used.
        Func<string, List<string>> url = t => new List<string> {"http://track.gameserver.example/track/" + t + "?codeId=c1"};
        var entity = new AdEntity
        {
            adPlatform = "chuanshanjia", codeId = "c1", slotName = "video", reqId = "r1", actionName = "unLock",
            pullfail_tracking = url("pullfail"), pullsucc_tracking = url("pullsucc"), imp_tracking = url("imp"),
            showfail_tracking = url("showfail"), playcomplete_trackings = url("complete"), clk_tracking = url("click"),
        };
        // The method is found by name through reflection. The three-parameter method gets the
        // entity, an error code and a message; the others get the entity alone.
        var m = typeof(EventUtils).GetMethod(method);
        m.Invoke(null, m.GetParameters().Length == 3 ? new object[] {entity, "40020", "no fill"} : new object[] {entity});
        Wait();

        JsonData report = Report(Assert.Single(Requests("logCollection/log/v1/userLogCollection")));
        var expected = new Dictionary<string, string>
            {{"event", "GAME"}, {"action", action}, {"ad_model", "video"}, {"ad_plantform", "chuanshanjia"}, {"code_id", "c1"}, {"slot", "unLock"}};
        // Extra fields such as errorCode=40020 and errorMsg=no fill apply to the pull-failure row.
        // Each comma part is split on "=" and added to, or overrides, expected.
        foreach (string f in fields.Split(',', StringSplitOptions.RemoveEmptyEntries)) expected[f.Split('=')[0]] = f.Split('=')[1];
        foreach (var e in expected) Assert.Equal(e.Value, (string) report[e.Key]);
        // Exactly one logged line may hit /track/, and it must carry the query codeId=c1 with an
        // empty body.
        Assert.Equal("[Server] GET track.gameserver.example /track/" + track + " query=codeId=c1 body=", Lines.Single(l => l.Contains(" /track/")));
        // The printed event uses the entity's actionName, not the report's action.
        Assert.True(Printed("[Umeng] Event unLock"));
    }
}
