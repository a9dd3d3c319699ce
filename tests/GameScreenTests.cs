/*
 * Drives the Game and Setting scenes' screens by calling their click methods and checks the
 * results. Checks cover shown texts, sprites and objects, the request lines the server printed,
 * and the EventCenter broadcasts. Each test starts from its own temporary copy of the default
 * answers. Patch or Answer rewrites an answer either before LoadGame, so the first load sees it,
 * or afterwards, so a later refresh picks it up. ClearLines before a click makes request counts
 * cover only what that click caused.
 */
using System.IO;
using System.Linq;
using Game;
using UnityEngine;
using Xunit;

/// <summary>Jobs 18-32: the Game scene's screens and the Setting scene, pressed as the example's `click` does.</summary>
public class GameScreenTests : GameTest
{
    /// <summary>
    /// Path prefix shared by the parking endpoints. Requests matches " /" + path + " ", so Park +
    /// "info" counts only that exact path.
    /// </summary>
    const string Park = "app/v1/game/fkqcw/parking/";

    /// <summary>Loads Game and lets the rewarded "video" slot fill, as a played video needs.</summary>
    void LoadGame(bool video = false)
    {
        Load("Game");
        if (video)
        {
            // Caches the rewarded ad under code "video". The Wait gives the load time to finish
            // before any test plays a video.
            AdManager.Instance.LoadCacheRewardVideoAd("video");
            Wait();
        }
    }

    /// <summary>Rewrites the default answer of a path, replacing one fragment.</summary>
    void Patch(string path, string from, string to)
    {
        string file = Path.Combine(Data, path + ".json");
        string body = File.ReadAllText(file);
        // Asserting the fragment first makes a stale fragment fail here rather than leave the
        // answer silently unchanged.
        Assert.Contains(from, body);
        // Only the test's own data copy is rewritten, so the change lasts until that test is
        // disposed.
        File.WriteAllText(file, body.Replace(from, to));
    }

    /// <summary>
    /// Space ids are 1-based, because Find&lt;T&gt;(n) indexes the active list at n - 1.
    /// </summary>
    static CarControl Car(int id) => Find<CarControl>(id);

    /// <summary>A script of the Game canvas, found also while its object is closed.</summary>
    static T OnCanvas<T>() where T : Component
    {
        // Find sees only active components. Walking the canvas children with GetComponent also
        // reaches a closed dialog such as the driver one.
        Transform canvas = Find<HomeInfoControl>().transform.parent;
        for (int i = 0; i < canvas.childCount; i++)
            if (canvas.GetChild(i).GetComponent<T>() is T c) return c;
        return null;
    }

    /// <summary>
    /// Rows are numbered from 1 and read by child position under ListParent, so Row(1) is the first
    /// child.
    /// </summary>
    static MyGarageItem Row(int n) => Find<MyGarageControl>().ListParent.transform.GetChild(n - 1).GetComponent<MyGarageItem>();

    // Job 18
    [Fact]
    public void HomeShowsParkInfoHandsEachSpaceToItsCarAndRefreshesOnCarListUpdate()
    {
        LoadGame();
        HomeInfoControl home = Find<HomeInfoControl>();
        Assert.Equal("12680", home.CoinTv.text);
        Assert.Equal("3", home.AcceleratorNumTv.text);
        Assert.Equal("司机 00:01:30", home.DriverTimeTv.text);
        Assert.Equal("防护 00:02:00", home.StickTimeTv.text);
        // Read from the info answer's lockNeedWatchVideoStartNum of 5, which the patch below
        // changes to 3.
        Assert.Equal(5, PlayerDataControl.Instance.VideoUnlockCarID);
        Assert.True(Find<Guide>().Steps[0].activeSelf);
        Assert.True(Car(1).CarObj.activeSelf);
        Assert.Equal("小黄车", Car(1).CarNameTv.text);
        Assert.Equal("car1", Car(1).CarImg.sprite.name);
        Assert.Equal("3级", Car(1).CarLevelTv.text);
        // The default answer puts one state on each space: 1 parked, 2 ticketed, 3 free, 4 locked,
        // 6 not yet unlockable.
        Assert.True(Car(2).TicketObj.activeSelf);
        Assert.False(Car(1).TicketObj.activeSelf);
        Assert.True(Car(3).ParkObj.activeSelf);
        Assert.False(Car(3).CarObj.activeSelf);
        Assert.True(Car(4).LockObj.activeSelf);
        Assert.True(Car(6).NotUnLockObj.activeSelf);
        Assert.False(Car(6).LockObj.activeSelf);

        Patch(Park + "info", "\"avaCoin\":12680", "\"avaCoin\":99");
        Patch(Park + "info", "\"lockNeedWatchVideoStartNum\":5", "\"lockNeedWatchVideoStartNum\":3");
        // The broadcast makes the home screen request info again, so the patched coin and unlock
        // id show without reloading the scene.
        EventCenter.Broadcast(MyEventType.UPDATE_CAR_LIST_DATA);
        Wait();
        Assert.Equal("99", home.CoinTv.text);
        Assert.Equal(3, PlayerDataControl.Instance.VideoUnlockCarID);
    }

    // Job 18: the all speed-up check.
    [Theory]
    [InlineData(1, true)]
    [InlineData(0, false)]
    public void AllSpeedUpCheckOpensTheDialogOnStatus1ElseToastsTheMsg(int status, bool dialog)
    {
        LoadGame();
        int opened = 0;
        EventCenter.AddListener(MyEventType.ALL_SPEED_DIALOG, () => opened++);
        // Answer wraps the status and msg in the server envelope. Status 1 opens the dialog, and
        // any other value toasts the msg instead.
        Answer(Park + "can_use_all_speed_up", "{\"status\":" + status + ",\"msg\":\"冷却中\"}");
        Click(Find<HomeInfoControl>(), "OnClickAllSpeed");
        Assert.Single(Requests(Park + "can_use_all_speed_up"));
        Assert.Equal(dialog ? 1 : 0, opened);
        Assert.Equal(!dialog, Printed("[Toast] 冷却中"));
    }

    // Job 19 and CarPresenter's rule: below VideoUnlockCarID (5) direct, from it on only after the "unLock" video.
    [Theory]
    [InlineData(4, false, true)]
    [InlineData(5, true, true)]
    [InlineData(5, false, false)]
    public void UnlockIsDirectBelowVideoUnlockCarIdElseOnlyAfterTheUnlockVideo(int space, bool videoLoaded, bool unlocked)
    {
        LoadGame(videoLoaded);
        // Clears the load's own info and garage requests, so the counts of 1 below come only from
        // the unlock.
        ClearLines();
        Click(Car(space), "OnClickUnLockCar");
        // Space 4 is below VideoUnlockCarID 5 and skips the video status request. Space 5 always
        // asks, but without a loaded ad no show event or unlock follows.
        bool video = space >= 5;
        Assert.Equal(video ? 1 : 0, Requests("app/v1/game/reward_video/status").Count(l => l.Contains("slot=unLock&")));
        Assert.Equal(video && videoLoaded, Printed("[Umeng] Event unlock_video_show"));
        Assert.Equal(unlocked ? 1 : 0, Requests(Park + "unlock").Count(l => l.Contains("parkingSpaceId=" + space + "&")));
        Assert.Equal(unlocked ? 1 : 0, Requests(Park + "unlock").Count);
        Assert.Equal(unlocked, Printed("[Umeng] Event unlock" + space));
        // A successful unlock refreshes both the home info and the garage once.
        Assert.Equal(unlocked ? 1 : 0, Requests(Park + "info").Count);
        Assert.Equal(unlocked ? 1 : 0, Requests(Park + "garage").Count);
    }

    // Jobs 19 and 26, EventCenter with an argument: a garage row's unlock reaches the car of its id only.
    [Fact]
    public void GarageRowUnlockBroadcastsItsCarIdAndOnlyThatCarUnlocks()
    {
        LoadGame();
        int heard = -1;
        // The typed listener receives the int argument, so heard proves which id the row
        // broadcast.
        EventCenter.AddListener<int>(MyEventType.UN_LOCK_CAR, id => heard = id);
        ClearLines();
        Assert.True(Row(4).UnLock.activeSelf);
        Click(Row(4), "OnClickUnLockCar");
        Assert.Equal(4, heard);
        Assert.Single(Requests(Park + "unlock"));
        Assert.Contains("parkingSpaceId=4&", Requests(Park + "unlock")[0]);
    }

    // Job 20
    [Fact]
    public void ParkPostsTheSpaceAndShowsTheParkedCar()
    {
        LoadGame();
        // Space 3 is free in the default answer, so the click parks into it.
        Click(Car(3), "OnClickPickInCar");
        Assert.Contains("parkingSpaceId=3&", Requests(Park + "park").Single());
        Assert.True(Car(3).CarObj.activeSelf);
        Assert.False(Car(3).ParkObj.activeSelf);
        // After parking, the space shows its car with a 30-minute park time.
        Assert.Equal("00:30:00", Car(3).ParkTimeTv.text);
        Assert.Equal("car3", Car(3).CarImg.sprite.name);
    }

    // Job 21
    [Fact]
    public void PickUpPostsForAFreeCarButATicketedCarOpensTheCancelTicketDialog()
    {
        LoadGame();
        GameObject dialog = Find<StickDialog>().StickDialogObj;
        Click(Car(2), "OnClickPickUpCar");
        // Space 2 holds a ticket, so no pickup request is sent and the cancel-ticket dialog opens
        // instead.
        Assert.Empty(Requests(Park + "pickup"));
        Assert.True(dialog.activeSelf);

        Click(Car(1), "OnClickPickUpCar");
        Assert.Contains("parkingSpaceId=1&", Requests(Park + "pickup").Single());
        // After pickup the free-space state returns.
        Assert.True(Car(1).ParkObj.activeSelf);
        Assert.False(Car(1).CarObj.activeSelf);
    }

    // Job 22: status 1; the flying clock only when the server sent incrCoin.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void SpeedUpRefreshesClockInShowsTheCarAndFliesTheClockOnlyWithIncrCoin(bool incrCoin)
    {
        // The trailing comma is removed with the field, so the answer stays valid JSON.
        if (!incrCoin) Patch(Park + "use_accelerator", "\"incrCoin\":60,", "");
        LoadGame();
        Click(Car(1), "OnClickSpeedUp");
        Assert.Contains("fromVideo=False&parkingSpaceId=1&", Requests(Park + "use_accelerator").Single());
        // One clock-in request comes from the load and one from the successful speed-up. The
        // refused case below shows only the first.
        Assert.Equal(2, Requests("app/v1/game/fkqcw/task/clock_in_info").Count);
        Assert.Equal("00:20:00", Car(1).ParkTimeTv.text);
        Assert.Equal(incrCoin, Car(1).FlyClockObj.activeSelf);
        if (incrCoin)
        {
            Assert.Equal("-5分钟", Car(1).FlyTimeTv.text);
            Assert.Equal("+60", Car(1).FlyCoinTv.text);
            // A 2.5-second wait is enough for the flying clock to hide itself again.
            Wait(2.5f);
            Assert.False(Car(1).FlyClockObj.activeSelf);
        }
    }

    // Job 22: any other status hands the bean, with the space tried, to the "not enough" dialog.
    [Fact]
    public void SpeedUpRefusedBroadcastsWaitDialogWithTheBeanAndTheSpace()
    {
        // Only the status and msg pair is swapped, so the rest of the answer keeps its shape.
        Patch(Park + "use_accelerator", "\"status\":1,\"msg\":\"加速成功\"", "\"status\":0,\"msg\":\"加速剂不足\"");
        LoadGame();
        VideoStatusBean got = null;
        // The event name is spelled as MyEventType declares it.
        EventCenter.AddListener<VideoStatusBean>(MyEventType.WATET_DIALOG, b => got = b);
        Click(Car(2), "OnClickSpeedUp");
        Assert.Equal("加速剂不足", got.msg);
        Assert.Equal(2, got.parkingSpaceId);
        Assert.Single(Requests("app/v1/game/fkqcw/task/clock_in_info"));
        Assert.False(Car(2).FlyClockObj.activeSelf);
    }

    // Job 23
    [Fact]
    public void CancelTicketPlaysTheVideoPostsTheSpaceUpdatesTheCarAndClosesDialogAndFeed()
    {
        LoadGame(true);
        // With a feed ad cached, opening the dialog also shows it, and the closing click must
        // close it.
        AdManager.Instance.LoadCacheFeedAd("bigimage");
        Wait();
        Click(Car(2), "OnClickPickUpCar");
        StickDialog dialog = Find<StickDialog>();
        Assert.True(dialog.StickDialogObj.activeSelf);
        Assert.True(Printed("ShowView(NativeExpressAd(gdt_feed_1) view, True)"));

        Click(dialog, "OnClickCancelStick");
        // The video request carries the slot name spelled as the code sends it.
        Assert.Contains("slot=cancleStick&", Requests("app/v1/game/reward_video/status").Single());
        Assert.Contains("parkingSpaceId=2&", Requests(Park + "clean_issues_ticket").Single());
        Assert.False(Car(2).TicketObj.activeSelf);
        Assert.False(dialog.StickDialogObj.activeSelf);
        Assert.True(Printed("NativeExpressAd(gdt_feed_1).CloseAd"));
    }

    // Job 24
    [Fact]
    public void ClockInShowsTheTasksAndRedDotAndRefreshesOnUpdate()
    {
        LoadGame();
        ClockInControl clock = Find<ClockInControl>();
        Assert.Equal("打卡领奖", clock.TaskTitleTv.text);
        // Text built from the clock-in answer's day counts.
        Assert.Equal("已打卡2天，再打卡1天可提现0.3元", clock.WithDrawTv.text);
        Assert.Equal("今日打卡", clock.TaskTitleTvs[0].text);
        Assert.Equal("2/5", clock.TaskProgressTvs[1].text);
        // The third task row is hidden, so the answer supplies fewer tasks than there are rows.
        Assert.False(clock.TaskItems[2].activeSelf);
        // The dot stays lit while todayIsClockIn is false, and the patched true clears it after
        // the broadcast refresh.
        Assert.True(clock.RedDot.activeSelf);

        Patch("app/v1/game/fkqcw/task/clock_in_info", "\"todayIsClockIn\":false", "\"todayIsClockIn\":true");
        EventCenter.Broadcast(MyEventType.UPDATE_CLOCKIN_TASK_DATA);
        Wait();
        Assert.False(clock.RedDot.activeSelf);
    }

    // Jobs 25, 28, 29 open/close and 32: each panel refreshes, shows the backdrop and slides up by BgImg.preferredHeight.
    [Theory]
    [InlineData("MyGarageControl", "OnClickOpenGaragePanel", "OnClickCloseGaragePanel", "parking/garage")]
    [InlineData("StickMoneyPanel", "OnClickOpenStickMoneyPanel", "OnClickCloseStickMoneyPanel", "ticket_reward/info")]
    [InlineData("WelfareControl", "OnClickOpenWelfarePanel", "OnClickCloseWelfarePanel", "task/welfare_task_info")]
    public void PanelOpensWithSoundRefreshBackdropAndSlideThenClosesBack(string type, string open, string close, string path)
    {
        LoadGame();
        Component panel = EngineHost.FindActive(type).Single();
        GameObject backdrop = Find<PanelControl>().PanelBg;
        Assert.False(backdrop.activeSelf);
        // Clears the load's requests, so Single counts only the refresh that opening triggers.
        ClearLines();
        Click(panel, open);
        Assert.True(Printed("[Audio] AudioUtils PlayOneShot btn_click"));
        Assert.Single(Requests("app/v1/game/fkqcw/" + path));
        Assert.True(backdrop.activeSelf);
        // A single Click with its 0.2-second run already leaves the panel at 800, and closing
        // returns it to 0.
        Assert.Equal(800f, panel.transform.localPosition.y);

        Click(panel, close);
        Assert.False(backdrop.activeSelf);
        Assert.Equal(0f, panel.transform.localPosition.y);
    }

    // Job 25: rows are built once, then each row updates itself; progress follows.
    [Fact]
    public void GarageBuildsRowsOnceThenUpdatesThemInPlace()
    {
        LoadGame();
        MyGarageControl garage = Find<MyGarageControl>();
        // Six cars give six rows. The 6/60 level total gives a fill of 6 / 60 = 0.1.
        Assert.Equal(6, garage.ListParent.transform.childCount);
        Assert.Equal("6/60", garage.ProgressTv.text);
        Assert.Equal(0.1f, garage.Progress.fillAmount, 3);
        MyGarageItem first = Row(1);
        Assert.Equal("3级", first.carLevelTv.text);
        Assert.Equal("小黄车", first.carNameTv.text);
        Assert.Equal("800", first.carUpdateTv.text);
        Assert.Equal("car1", first.CarImg.sprite.name);
        Assert.True(first.UpdateBtn.activeSelf);
        Assert.True(Row(6).LockBtn.activeSelf);

        Patch(Park + "garage", "\"carId\":1,\"level\":3", "\"carId\":1,\"level\":4");
        Patch(Park + "garage", "\"totalLevelCurrent\":6", "\"totalLevelCurrent\":30");
        Click(garage, "OnClickOpenGaragePanel");
        // Reopening refetches the garage. The same count and the same Row(1) object show the rows
        // were updated, not rebuilt.
        Assert.Equal(6, garage.ListParent.transform.childCount);
        Assert.Same(first, Row(1));
        Assert.Equal("4级", first.carLevelTv.text);
        Assert.Equal("2级", Row(2).carLevelTv.text);
        Assert.Equal("30/60", garage.ProgressTv.text);
        // With the total patched to 30, the fill becomes 30 / 60 = 0.5.
        Assert.Equal(0.5f, garage.Progress.fillAmount, 3);
    }

    // Job 25: the title's click.
    [Fact]
    public void GarageTitleClickToastsConditionNotMet()
    {
        LoadGame();
        Click(Find<MyGarageControl>(), "OnClickUpdateCarTitle");
        Assert.True(Printed("[Toast] 条件未满足"));
    }

    // Job 26
    [Fact]
    public void GarageRowUpgradePostsTheCarAndRefreshesGarageAndCarList()
    {
        LoadGame();
        // Patched before the click, so the info refresh the upgrade triggers shows 11880 on the
        // home screen.
        Patch(Park + "info", "\"avaCoin\":12680", "\"avaCoin\":11880");
        ClearLines();
        Click(Row(2), "OnClickUpdateCar");
        Assert.Contains("carId=2&", Requests(Park + "upgrade").Single());
        Assert.Single(Requests(Park + "garage"));
        Assert.Single(Requests(Park + "info"));
        Assert.Equal("11880", Find<HomeInfoControl>().CoinTv.text);
    }

    // The new-user guide across jobs 19-26: park 1, speed up 2, pick up 3, unlock 4, open garage 5, close 6, then 7.
    [Fact]
    public void NewUserGuideAdvancesThroughParkSpeedUpPickUpUnlockAndGarage()
    {
        LoadGame();
        GameObject[] steps = Find<Guide>().Steps;
        // Returns the 1-based number of the only active step, or -1 when none or several are
        // active, so a leftover step also fails.
        int Shown() => steps.Count(s => s.activeSelf) == 1 ? System.Array.FindIndex(steps, s => s.activeSelf) + 1 : -1;
        Assert.Equal(1, Shown());
        Click(Car(3), "OnClickPickInCar");
        Assert.Equal(2, Shown());
        Click(Car(1), "OnClickSpeedUp");
        Assert.Equal(3, Shown());
        Click(Car(1), "OnClickPickUpCar");
        Assert.Equal(4, Shown());
        // Space 4 lies below the video threshold of 5, so this unlock needs no loaded ad.
        Click(Car(4), "OnClickUnLockCar");
        Assert.Equal(5, Shown());
        Click(Find<MyGarageControl>(), "OnClickOpenGaragePanel");
        Assert.Equal(6, Shown());
        Click(Find<MyGarageControl>(), "OnClickCloseGaragePanel");
        Assert.Equal(7, Shown());
    }

    // Job 27
    [Fact]
    public void DriverDialogShowsDriverInfoAndGetDriverAddsTheSeconds()
    {
        // 600 seconds reads as 00:10:00 and fills 600 / 3600 ≈ 0.167 of the hour bar.
        Patch("app/v1/game/fkqcw/driver/info", "\"driverCountdownSecond\":90", "\"driverCountdownSecond\":600");
        LoadGame(true);
        MyDriverControl driver = OnCanvas<MyDriverControl>();
        Click(driver, "OnClickOpenMyDriverDialog");
        Assert.True(driver.gameObject.activeSelf);
        Assert.Equal("今天剩余5次", driver.driverNumsTv.text);
        Assert.Equal("司机剩余时间： 00:10:00", driver.driverTimeTv.text);
        Assert.Equal(600f / 3600, driver.driverTimeProgress.fillAmount, 3);
        Assert.Equal("driver_btn_running", driver.BtnGetDriver.sprite.name);
        Assert.Equal("司机 00:10:00", Find<HomeInfoControl>().DriverTimeTv.text);

        // The server's home info after the hire: 600 + 1800 seconds.
        Patch(Park + "info", "\"driverCountdownSecond\":90", "\"driverCountdownSecond\":2400");
        ClearLines();
        Click(driver, "OnCkickGetDriver");
        // Hiring plays the video on slot fkqcw_driver, then posts the time increase and refreshes
        // home info once.
        Assert.Contains("slot=fkqcw_driver&", Requests("app/v1/game/reward_video/status").Single());
        Assert.Single(Requests("app/v1/game/fkqcw/driver/incr_time_by_video"));
        Assert.Single(Requests(Park + "info"));
        Assert.Equal("今天剩余4次", driver.driverNumsTv.text);
        Wait(1);
        // 2400 seconds is 40:00. After one more second of ticking, only the 00:39: prefix is
        // stable.
        Assert.StartsWith("司机剩余时间： 00:39:", driver.driverTimeTv.text);
        Assert.StartsWith("司机 00:39:", Find<HomeInfoControl>().DriverTimeTv.text);
    }

    // Countdowns reaching zero: the driver and shield timers restore their idle buttons, the home its idle texts.
    [Fact]
    public void CountdownsReachingZeroRestoreTheIdleButtons()
    {
        // Home info, driver info and ticket-reward info each carry their own countdown, so all
        // four are set to 2 seconds for both screens to run out.
        Patch(Park + "info", "\"driverCountdownSecond\":90", "\"driverCountdownSecond\":2");
        Patch(Park + "info", "\"protectionCountdownSecond\":120", "\"protectionCountdownSecond\":2");
        Patch("app/v1/game/fkqcw/driver/info", "\"driverCountdownSecond\":90", "\"driverCountdownSecond\":2");
        Patch("app/v1/game/fkqcw/ticket_reward/info", "\"protectionCountdownSecond\":120", "\"protectionCountdownSecond\":2");
        LoadGame(true);
        MyDriverControl driver = OnCanvas<MyDriverControl>();
        Click(driver, "OnClickOpenMyDriverDialog");
        StickMoneyPanel stick = Find<StickMoneyPanel>();
        HomeInfoControl home = Find<HomeInfoControl>();
        Assert.Equal("driver_btn_running", driver.BtnGetDriver.sprite.name);
        Assert.True(stick.ShieldingTimer.activeSelf);
        Assert.False(stick.Shielding.activeSelf);

        // 3.5 seconds passes the 2-second countdowns with margin.
        Wait(3.5f);
        Assert.Equal("driver_btn_get", driver.BtnGetDriver.sprite.name);
        Assert.Equal("司机剩余时间： 00:00:00", driver.driverTimeTv.text);
        Assert.False(stick.ShieldingTimer.activeSelf);
        Assert.True(stick.Shielding.activeSelf);
        Assert.Equal("雇佣司机", home.DriverTimeTv.text);
        Assert.Equal("无防护", home.StickTimeTv.text);

        // From idle, a new driver or shield starts a fresh countdown.
        Patch(Park + "info", "\"driverCountdownSecond\":2", "\"driverCountdownSecond\":1800");
        // The info answer now holds a 30-minute driver, so the hire click restarts the dialog's
        // countdown from 00:30:00.
        Patch(Park + "info", "\"protectionCountdownSecond\":2", "\"protectionCountdownSecond\":0");
        Click(driver, "OnCkickGetDriver");
        Assert.Equal("driver_btn_running", driver.BtnGetDriver.sprite.name);
        Assert.Equal("司机剩余时间： 00:30:00", driver.driverTimeTv.text);
        Click(stick, "OnClickShielding");
        Assert.True(stick.ShieldingTimer.activeSelf);
        Assert.False(stick.Shielding.activeSelf);
        Assert.Equal("防护罩剩余时间：00:30:00", stick.StickTimeTv.text);
        Assert.Equal("防护 00:30:00", home.StickTimeTv.text);
    }

    // Job 28: rows, shield countdown, and getting more shield time.
    [Fact]
    public void TicketMoneyPanelShowsRowsAndShieldAndTheVideoExtendsTheShield()
    {
        LoadGame(true);
        StickMoneyPanel stick = Find<StickMoneyPanel>();
        StickMoneyItem[] rows = Enumerable.Range(0, stick.ListParent.transform.childCount)
            .Select(i => stick.ListParent.transform.GetChild(i).GetComponent<StickMoneyItem>()).ToArray();
        Assert.Equal(2, rows.Length);
        Assert.Equal("路过的小王", rows[0].nickName.text);
        Assert.NotNull(rows[0].headImg.texture);
        // The avatar image is requested once and its texture is set on the first row.
        Assert.Single(Requests("avatar/12.png"));
        Assert.Equal("stick_btn_claim", rows[0].BtnImg.sprite.name);
        Assert.True(rows[0].BtnImg.raycastTarget);
        Assert.Equal("stick_btn_claimed", rows[1].BtnImg.sprite.name);
        // The claimed row also turns off raycastTarget, so its image no longer receives clicks.
        Assert.False(rows[1].BtnImg.raycastTarget);
        Assert.Equal("防护罩剩余时间：00:02:00", stick.StickTimeTv.text);
        // 120 seconds shows as 00:02:00 and fills 120 / 3600 ≈ 0.033.
        Assert.Equal(120f / 3600, stick.StickTimeProgress.fillAmount, 3);

        Click(stick, "OnClickShieldingTime");
        Assert.Contains("slot=fkqcw_protection&", Requests("app/v1/game/reward_video/status").Single());
        Assert.Single(Requests("app/v1/game/fkqcw/protection/incr_time_by_video"));
        // Only the minute prefix is compared, because the shield clock keeps ticking.
        Assert.StartsWith("防护 00:32:", Find<HomeInfoControl>().StickTimeTv.text);
    }

    // Job 28: a row's claim.
    [Fact]
    public void TicketRowClaimReceivesRewardRefreshesAndBroadcastsRewardDialogType1()
    {
        LoadGame(true);
        RewardBean reward = null;
        EventCenter.AddListener<RewardBean>(MyEventType.REWARD_DIALOG, b => reward = b);
        ClearLines();
        // Find returns the first active row, the claimable one with reward id 11.
        Click(Find<StickMoneyItem>(), "OnClickStickMoneyItem");
        Assert.Contains("slot=stick&", Requests("app/v1/game/reward_video/status").Single());
        Assert.Contains("TicketRewardId=11&", Requests("app/v1/game/fkqcw/ticket_reward/receive").Single());
        Assert.Equal(200, reward.coin);
        Assert.Equal(1, reward.type);
        // After the claim the clock-in info and ticket-reward info are each requested once more.
        Assert.Single(Requests("app/v1/game/fkqcw/task/clock_in_info"));
        Assert.Single(Requests("app/v1/game/fkqcw/ticket_reward/info"));
    }

    // Job 29 and the mended slip: the list comes from app/v1/game/fkqcw/task/welfare_task_info.
    [Fact]
    public void WelfarePanelShowsTasksTitleWithdrawTextAndProgressFromWelfareTaskInfo()
    {
        LoadGame();
        WelfareControl welfare = Find<WelfareControl>();
        Assert.Single(Requests("app/v1/game/fkqcw/task/welfare_task_info"));
        Assert.Equal(2, welfare.WelfareTaskItemParent.transform.childCount);
        WelfareItem row = welfare.WelfareTaskItemParent.transform.GetChild(1).GetComponent<WelfareItem>();
        Assert.Equal("升级车辆", row.TitleTv.text);
        Assert.Equal("100", row.AwardTv.text);
        Assert.Equal("领取", row.BtnTv.text);
        Assert.Equal("钻石任务", welfare.DiamonTaskTitle.text);
        Assert.Equal("集满5颗钻石可提现0.5元", welfare.DiamonWithDrawTv.text);
        Assert.Equal("2/5", welfare.DiamonProgressTv.text);
        // 2 of 5 diamonds gives a fill of 2 / 5 = 0.4.
        Assert.Equal(0.4f, welfare.DiamonTaskProgress.fillAmount, 3);

        Click(welfare, "OnClickOpenWelfarePanel");
        Wait();
        // Reopening leaves two rows, so the refresh does not append a second copy of the list.
        Assert.Equal(2, welfare.WelfareTaskItemParent.transform.childCount);
    }

    // Job 29: withdraw.
    [Fact]
    public void WelfareWithdrawPostsWdDoAndBroadcastsTheAnswer()
    {
        LoadGame();
        WithDrawDialogBean got = null;
        EventCenter.AddListener<WithDrawDialogBean>(MyEventType.WITHDRAW_DIALOG, b => got = b);
        Click(Find<WelfareControl>(), "OnClickWelfareWithDraw");
        Assert.Contains("wdId=1&", Requests("app/v1/game/fkqcw/wd/do").Single());
        Assert.Equal("提现中", got.buttonText);
        Assert.Equal("0.5元", got.cashText);
    }

    // Job 30
    [Fact]
    public void SettingsKeepsTheNotificationChoiceAndShowsUserIdQQAndWithdrawRecord()
    {
        LoadGame();
        // The uid is stored before the Setting scene loads, so its screen shows ID 10086.
        PrefenceUtils.GetInstance().setTokenAndUid("tk", "10086");
        Load("Setting");
        SettingControl setting = Find<SettingControl>();
        Assert.Equal("ID：10086", setting.UserIdTv.text);
        Assert.Equal("官方QQ群：123456789", setting.QQTv.text);
        Assert.True(setting.notifOpen.activeSelf);
        Assert.False(setting.notifClose.activeSelf);

        Click(setting, "OnClickOpenNotif");
        // The fallback of 0 means this passes only if 1 was actually written. The later check's
        // fallback of 1 likewise needs a written 0.
        Assert.Equal(1, PlayerPrefs.GetInt("NOTIF_IS_OPEN", 0));
        // Reloading the scene shows the choice is read back from PlayerPrefs and not kept on the
        // old screen.
        Load("Setting");
        setting = Find<SettingControl>();
        Assert.False(setting.notifOpen.activeSelf);
        Assert.True(setting.notifClose.activeSelf);
        Click(setting, "OnClickCloseNotif");
        Assert.Equal(0, PlayerPrefs.GetInt("NOTIF_IS_OPEN", 1));
        Assert.True(setting.notifOpen.activeSelf);

        Click(setting, "OnClickWithDrawRecord");
        Assert.True(Printed("提现记录"));
    }

    // Job 30: the pages.
    [Theory]
    [InlineData("OnClickUserAgreement", "用户协议", "user_agreement.html")]
    [InlineData("OnClickPrivacyPolicy", "隐私协议", "privacy_policy.html")]
    [InlineData("OnClicAboutUs", "关于我们", "about_us.html")]
    public void SettingsPageOpensThroughCallLocalFun(string method, string title, string page)
    {
        LoadGame();
        Load("Setting");
        Click(Find<SettingControl>(), method);
        Assert.True(Printed("[CallLocalFun] openWebPage " + title + " http://h5.gameserver.example/page/" + page));
    }

    // Job 31
    [Fact]
    public void TitleWithdrawOpensTheSettingScene()
    {
        LoadGame();
        Click(Find<TitleControl>(), "OnClickWithDraw");
        // The Setting screen is active and the home screen is gone, so the click replaced the Game
        // scene.
        Assert.Single(EngineHost.FindActive("SettingControl"));
        Assert.Empty(EngineHost.FindActive("HomeInfoControl"));
    }

    // EventCenter with and without an argument: after a reload only the new scene's screens hear the program's broadcasts.
    [Fact]
    public void ScreensOfAnUnloadedSceneNoLongerHearBroadcastsWithOrWithoutArgument()
    {
        LoadGame();
        // Loading Game a second time destroys the first copy's screens. If they still listened,
        // the clicks below would send extra requests or print errors.
        LoadGame();
        ClearLines();
        Click(Row(1), "OnClickUpdateCar");
        Assert.Single(Requests(Park + "garage"));
        Assert.Single(Requests(Park + "info"));
        Click(Row(4), "OnClickUnLockCar");
        Assert.Single(Requests(Park + "unlock"));
        Assert.DoesNotContain(Lines, l => l.StartsWith("ERROR"));
    }
}
