using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

/// <summary>
/// The ad layer (jobs 10-17) driven through the AdDemo screen's buttons (job 33) and AdUtils, each
/// test writing the v4/ads answers that state its own chain.
/// </summary>
public class AdTests : GameTest
{
    private AdDemo demo;

    private void Demo()
    {
        Load("AdDemo");
        demo = Find<AdDemo>();
    }

    private void Press(string button)
    {
        Click(demo, "OnClick" + button);
    }

    private string Result => demo.RewardAdResult.text;

    private static string Ad(string platform, string id, int price = 0, string group = "A", string more = "")
    {
        return "{\"adPlatform\":\"" + platform + "\",\"codeId\":\"" + id + "\",\"codeGroup\":\"" + group +
               "\",\"codePrice\":" + price + ",\"imp_tracking\":[\"http://track.gameserver.example/track/imp?codeId=" +
               id + "\"]" + more + "}";
    }

    private static string Backups(params string[] ads)
    {
        return ",\"backups\":[" + string.Join(",", ads) + "]";
    }

    private static string BGroup(string ad)
    {
        return ",\"bgroup\":" + ad;
    }

    private void Slot(string slot, params string[] ads)
    {
        Answer("v4/ads/" + slot, "[" + string.Join(",", ads) + "]");
    }

    /// <summary>AdManager's log lines holding the fragment.</summary>
    private List<string> Manager(string fragment)
    {
        return Lines.Where(l => l.StartsWith("AdManager: ") && l.Contains(fragment)).ToList();
    }

    private int AdRequests(string slot)
    {
        return Requests("v4/ads").Count(l => l.Contains("slotName=" + slot + "&"));
    }

    /// <summary>The code ids whose show was reported (their imp tracking URL fetched), in order.</summary>
    private string Shows()
    {
        return string.Join(" ", Requests("track/imp").Select(l => Regex.Match(l, @"codeId=(\S+)").Groups[1].Value));
    }

    private bool Shown(string codeId)
    {
        return Shows().Split(' ').Contains(codeId);
    }

    private const string GDT = "guangdiantong", CSJ = "chuanshanjia", YLB = "youliangbao";

    // Job 10.
    [Fact]
    public void InitAdInitialisesEachListedNetworkSkipsEmptyGdtAndYlbIdsAndLogsUnknownOnes()
    {
        Answer("v1/fetch/adAppIds", "[" + string.Join(",", new[] {GDT, "", GDT, "g1", CSJ, "c1", YLB, "", YLB, "y1", "baidu", "b1"}
            .Chunk(2).Select(p => "{\"adPlatform\":\"" + p[0] + "\",\"codeAppId\":\"" + p[1] + "\"}")) + "]");
        Demo();
        Press("InitAd");

        Assert.Equal(new[] {"[GDT] GDTSDKManager.Init(g1)"}, Lines.Where(l => l.StartsWith("[GDT] GDTSDKManager.Init")));
        Assert.Equal(new[] {"[TTADManager] init c1", "[TTADManager] initYLB y1"}, Lines.Where(l => l.StartsWith("[TTADManager]")));
        Assert.True(Printed("[Pangle] SDK.RequestPermissionIfNecessary"));
        Assert.Single(Manager("不支持初始化baidu的广告"));
    }

    // Job 11: splash before InitAd, or after an InitAd whose request failed.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void SplashRefusesUntilInitAdHasSucceeded(bool initFailed)
    {
        AnswerRaw("v1/fetch/adAppIds", "{\"status\":500,\"msg\":\"down\",\"result\":{\"data\":[]}}");
        Demo();
        if (initFailed) Press("InitAd");
        Press("PlaySplshAd");

        Assert.Equal(initFailed ? 1 : 0, Requests("v1/fetch/adAppIds").Count);
        Assert.Equal("开屏错误没有初始化", Result);
        Assert.Equal(0, AdRequests("splash"));
    }

    /// <summary>A listener that keeps every event it hears.</summary>
    private sealed class Events : ZXADSplashListener, ZXADFullScreenVideoListener
    {
        private readonly List<string> heard = new List<string>();
        public void onAdShow() { heard.Add("show"); }
        public void onAdSkip() { heard.Add("skip"); }
        public void onError(string errorMsg) { heard.Add("error"); }
        public void onAdVideoBarClick() { heard.Add("click"); }
        public void onAdClose() { heard.Add("close"); }
        public void onSuccess() { heard.Add("success"); }
        public override string ToString() { return string.Join(",", heard); }
    }

    /// <summary>
    /// Job 11: the first entry, then its backups (an unknown network among them), until one loads
    /// and shows; the reply's second entry is never tried. Pressed on AdDemo (its text holds the
    /// last event), then once more with a listener that keeps every event.
    /// </summary>
    [Theory]
    [InlineData("", "s1+", "开屏跳过", "show,skip")]
    [InlineData("s1", "s1- s2- s3+", "开屏跳过", "error,show,skip")]
    [InlineData("s1,s3", "s1- s2- s3-", "开屏错误CSJ Splsh Error Code20001 Msg no fill", "error,error")]
    public void SplashTriesTheFirstEntryThenItsBackupsUntilOneLoadsAndShows(string noFill, string tried, string text, string events)
    {
        Slot("splash", Ad(GDT, "s1", more: Backups(Ad("baidu", "s2"), Ad(CSJ, "s3"))), Ad(GDT, "s9"));
        NoFill(noFill.Split(','));
        Demo();
        Press("InitAd");
        Press("PlaySplshAd");

        Assert.Equal(text, Result);
        Assert.Equal(tried, string.Join(" ", Manager("Splash").Select(l => Regex.Match(l, @"Splash(成功|失败) \S+ CodeID (\S+)"))
            .Where(m => m.Success).Select(m => m.Groups[2].Value + (m.Groups[1].Value == "成功" ? "+" : "-"))));
        string last = tried.Split(' ').Last();
        Assert.Equal(last.EndsWith("+"), Shown(last.Substring(0, 2)));
        Assert.False(Printed("(s9)"));

        var listener = new Events();
        AdManager.Instance.LoadSplashAd(listener);
        Wait();
        Assert.Equal(events, listener.ToString());
    }

    // Job 12, with a fallback to the backup and a cached banner shown only once.
    [Fact]
    public void BannerCachesTheFirstEntryThatLoadsShowsItOnceAndCloses()
    {
        Slot("banner", Ad(GDT, "b1", more: Backups(Ad(CSJ, "b2"))));
        NoFill("b1");
        Demo();
        Press("LoadBannerAd");
        Assert.Equal(new[] {"AdManager: Banner缓存失败 guangdiantong CodeID b1", "AdManager: Banner缓存成功 chuanshanjia CodeID b2"},
            Manager("Banner缓存"));

        Press("ShowBannerAd");
        Assert.Single(Manager("展示Banner成功 chuanshanjia CodeIdb2"));
        Assert.True(Shown("b2"));

        Press("CloseBanner");
        Assert.True(Printed("[Pangle] ExpressAd(b2).Dispose"));

        Press("ShowBannerAd");
        Assert.Single(Manager("展示Banner失败 缓存的信息为null"));
        Assert.Equal(2, AdRequests("banner"));
    }

    // Job 13: AdUtils shows the cached feed ad once under the caller's action; closing reloads.
    [Fact]
    public void FeedAdIsShownOnceUnderTheActionAndAdUtilsCloseReloadsIt()
    {
        Slot("bigimage", Ad(GDT, "f1"));
        Demo();
        Press("LoadFeed");
        Assert.Single(Manager("大图缓存成功 guangdiantong CodeID f1"));

        AdUtils.ShowFeedAd("stick");
        Wait();
        Assert.Single(Manager("展示大图成功 guangdiantong CodeIdf1"));
        Assert.True(Shown("f1"));
        Assert.True(Printed("[Umeng] Event stick"));

        AdUtils.ShowFeedAd("stick");
        Wait();
        Assert.Single(Manager("展示大图失败 缓存的信息为null"));
        Assert.Equal(2, AdRequests("bigimage"));

        AdUtils.CloseFeedAd();
        Wait();
        Assert.True(Printed("[GDT] NativeExpressAd(f1).CloseAd"));
        Assert.Equal(3, AdRequests("bigimage"));
        Assert.Equal(3, Manager("大图缓存成功").Count);
    }

    // Job 14.
    [Fact]
    public void InterstitialIsPlayedOnceFromTheCacheThenReloaded()
    {
        Slot("Interstitial", Ad(GDT, "i1"));
        Demo();
        Press("LoadInterAd");
        Assert.Single(Manager("插屏缓存成功 guangdiantong CodeID i1"));

        Press("PlayInterAd");
        Assert.Single(Manager("播放插屏视频成功 guangdiantong CodeIdi1"));
        Assert.True(Shown("i1"));

        Press("PlayInterAd");
        Assert.Single(Manager("播放插屏视频失败 缓存的信息为null"));
        Assert.Equal(2, AdRequests("Interstitial"));
    }

    // Job 15: A reversed on the first load after InitAd (B never), the higher price plays.
    [Fact]
    public void FullScreenVideoFillsGroupsAAndBAndPlaysTheHigherPrice()
    {
        Slot("fullvideo", Ad(GDT, "a1", 5, more: Backups(Ad(CSJ, "a2", 5)) +
                                           BGroup(Ad(CSJ, "b1", 9, "B", Backups(Ad(GDT, "b2", 9, "B"))))));
        Demo();
        Press("InitAd");
        Press("LoadFullScreeVideoAd");
        Assert.Single(Manager("全屏视频A组缓存成功 chuanshanjia CodeID a2"));
        Assert.Single(Manager("全屏视频B组缓存成功 chuanshanjia CodeID b1"));

        Press("PlayFullScreeVideoAd");
        Assert.Equal("b1", Shows());
        Assert.Equal("FullScreenVideoAD onAdClose", Result);
        Assert.Equal(2, AdRequests("fullvideo"));
    }

    // Job 16, on each of the three networks (AdDemo's play button and its reload are in the rule tests below).
    [Theory]
    [InlineData(GDT)]
    [InlineData(CSJ)]
    [InlineData(YLB)]
    public void RewardVideoLoadsAndPlaysOnEachNetwork(string platform)
    {
        Slot("video", Ad(platform, "v1"));
        Demo();
        Press("LoadRewardAd");
        Assert.Single(Manager("激励视频A组缓存成功 " + platform + " CodeID v1"));

        var listener = new Events();
        AdManager.Instance.PlayCacheRewardVideoAd("video", "test", listener);
        Wait();
        Assert.Equal("show,success,close", listener.ToString());
        Assert.Single(Manager("A播放激励视频成功 " + platform + " CodeIdv1"));
        Assert.True(Shown("v1"));
    }

    // Job 17.
    [Fact]
    public void PlayRewardAdPlaysSlotVideoForTheActionThenPreloadsCallsBackAndReports()
    {
        Slot("video", Ad(CSJ, "v1"));
        Demo();
        Press("LoadRewardAd");
        var calls = new List<bool>();
        AdUtils.PlayRewardAd("unLock", calls.Add);
        Wait();

        Assert.Contains("slot=unLock", Assert.Single(Requests("app/v1/game/reward_video/status")));
        Assert.Single(Manager("A播放激励视频成功 chuanshanjia CodeIdv1"));
        Assert.True(Printed("UmLog: OnEvent actionunlock_video_show"));
        Assert.True(Printed("UmLog: onEventAdComplete entity.actionName unLock"));
        Assert.Equal(new[] {true}, calls);
        Assert.Contains("slot=unLock", Assert.Single(Requests("app/v3/game/report")));
        Assert.Equal(2, AdRequests("video"));
    }

    // Job 17 and the CD check: nothing cached calls back false; a status other than 1 toasts, no ad.
    [Theory]
    [InlineData(1, "False")]
    [InlineData(0, "")]
    public void PlayRewardAdWithoutAPlayableAd(int status, string calls)
    {
        Answer("app/v1/game/reward_video/status", "{\"status\":" + status + ",\"msg\":\"冷却中\"}");
        Slot("video", Ad(CSJ, "v1"));
        Demo();
        var got = new List<bool>();
        AdUtils.PlayRewardAd("unLock", got.Add);
        Wait();

        Assert.Equal(calls, string.Join(",", got));
        Assert.Equal(status != 1, Printed("[Toast] 冷却中"));
        Assert.Equal(status, AdRequests("video"));
        Assert.False(Shown("v1"));
    }

    /// <summary>
    /// Only the first A load after InitAd tries the list backwards; the reload after a play uses
    /// the server order, and a new InitAd re-arms the reversal.
    /// </summary>
    [Theory]
    [InlineData("fullvideo", "FullScreeVideoAd")]
    [InlineData("video", "RewardAd")]
    public void OnlyTheFirstGroupALoadAfterInitAdIsReversed(string slot, string button)
    {
        Slot(slot, Ad(CSJ, "a1", more: Backups(Ad(GDT, "a2"), Ad(CSJ, "a3"))));
        Demo();
        Press("InitAd");
        Press("Load" + button);
        Press("Play" + button);
        Press("InitAd");
        Press("Play" + button);

        Assert.Equal("a3 a1 a3", string.Join(" ", Manager("A组缓存成功").Select(l => l.Split(' ').Last())));
        Assert.Equal("a3 a1", Shows());
    }

    /// <summary>
    /// Both groups cached: the higher codePrice plays, a tie plays A; only the played group is
    /// emptied, so the reload after the play refills that group alone.
    /// </summary>
    [Theory]
    [InlineData("fullvideo", "FullScreeVideoAd", 7, "A", "a1")]
    [InlineData("video", "RewardAd", 7, "A", "a1")]
    [InlineData("video", "RewardAd", 9, "B", "b1")]
    public void BothGroupsCachedPlaysTheHigherPriceTieGoesToA(string slot, string button, int priceB, string group, string played)
    {
        Slot(slot, Ad(CSJ, "a1", 7, more: BGroup(Ad(GDT, "b1", priceB, "B"))));
        Demo();
        Press("Load" + button);
        Press("Play" + button);

        Assert.Equal(played, Shows());
        List<string> cached = Manager("组缓存成功");
        Assert.Equal(3, cached.Count);
        Assert.Contains(group + "组缓存成功", cached.Last());
        Assert.EndsWith(played, cached.Last());
    }

    /// <summary>A cached video is taken once: with the reload failing, the next play reports onError and reloads.</summary>
    [Theory]
    [InlineData("fullvideo", "FullScreeVideoAd", "FullScreenVideoAD onError")]
    [InlineData("video", "RewardAd", "Reward onError播放激励视频失败 缓存的信息为null")]
    public void PlayWithNothingCachedReportsOnErrorAndReloads(string slot, string button, string error)
    {
        Slot(slot, Ad(CSJ, "a1"));
        Demo();
        Press("Load" + button);
        NoFill("a1");
        Press("Play" + button);
        Assert.True(Shown("a1"));

        Press("Play" + button);
        Assert.Equal(error, Result);
        Assert.Equal(3, AdRequests(slot));
    }

    /// <summary>
    /// Jobs 12-16: two slots loaded together, their answers in before the same frame; the first
    /// slot's first candidate fails, and its backup is cached under it while the second slot keeps its own.
    /// </summary>
    [Theory]
    [InlineData("banner", null)]
    [InlineData("feed", null)]
    [InlineData("interstitial", null)]
    [InlineData("fullvideo", "A")]
    [InlineData("video", "A")]
    public void OverlappingLoadsOfTwoSlotsKeepTheirOwnChains(string kind, string group)
    {
        Slot("s1", Ad(GDT, "x1", more: Backups(Ad(CSJ, "x2"))));
        Slot("s2", Ad(GDT, "y1"));
        NoFill("x1");
        Demo();
        AdManager ads = AdManager.Instance;
        Action<string> load = kind switch
        {
            "banner" => ads.LoadCacheBannerAd, "feed" => ads.LoadCacheFeedAd, "interstitial" => ads.LoadCacheInterstitialAd,
            "fullvideo" => ads.LoadCacheFSVideoAd, _ => ads.LoadCacheRewardVideoAd,
        };
        load("s1");
        load("s2");
        // Both answers in before the next frame, so the two chains run side by side.
        SpinWait.SpinUntil(() => Requests("v4/ads").Count == 2, 10000);
        Thread.Sleep(1000);
        Wait();

        Assert.Equal("x2", ZXADConfig.Instance.GetAdCache("s1", group)?.codeId);
        Assert.Equal("y1", ZXADConfig.Instance.GetAdCache("s2", group)?.codeId);
    }

    /// <summary>Job 15 on each network: a full-screen video plays when asked for on its load's success; with none cached the play calls back false.</summary>
    [Theory]
    [InlineData(GDT)]
    [InlineData(CSJ)]
    public void FullScreenVideoPlaysRightAfterItsLoadAndNoneCachedCallsBackFalse(string platform)
    {
        Demo();
        var entity = new AdEntity {adPlatform = platform, codeId = "f1", codeGroup = "A", slotName = "fullvideo"};
        var listener = new Events();
        var played = new List<bool>();
        Action<AdEntity, Action<bool>> load = platform == GDT ? GDTFullScreenAdUtil.Instance.LoadCacheFullScreeVideoAd : CSJFullScreenUtil.Instance.LoadCacheFullScreeVideoAd;
        Action<AdEntity, ZXADFullScreenVideoListener, Action<bool>> play =
            platform == GDT ? GDTFullScreenAdUtil.Instance.PlayCacheFullScreeVideoAd : CSJFullScreenUtil.Instance.PlayCacheFullScreeVideoAd;
        load(entity, loaded => play(entity, listener, played.Add));
        Wait();
        Assert.Equal("show,success,close", listener.ToString());

        play(entity, listener, played.Add);
        Assert.Equal(new[] {false}, played);
    }

    [Fact]
    public void AdCacheKeepsASlotsGroupsAndItsUngroupedEntryApart()
    {
        ZXADConfig cache = ZXADConfig.Instance;
        AdEntity a = new AdEntity(), b = new AdEntity(), plain = new AdEntity(), other = new AdEntity();
        cache.SetAdCache("video", a, "A");
        cache.SetAdCache("video", b, "B");
        cache.SetAdCache("video", plain);
        cache.SetAdCache("videoA", other);
        cache.RemoveAdCache("video", "B");

        Assert.Same(a, cache.GetAdCache("video", "A"));
        Assert.Null(cache.GetAdCache("video", "B"));
        Assert.Same(plain, cache.GetAdCache("video"));
        Assert.Same(other, cache.GetAdCache("videoA"));
    }
}
