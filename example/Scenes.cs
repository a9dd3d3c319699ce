// The project's scenes, built in code as the editor's scene files would hold them: game objects,
// their scripts and the scripts' public fields (UI as plain Text/Image/GameObject objects, sprites as
// blank placeholders, list rows as prefabs). Build index = registration order.
using Game;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Each builder creates one scene's game objects and fills in the public fields their scripts
    /// read, using the helpers at the end of the class.
    /// </summary>
    public static class Scenes
    {
        /// <summary>Pages opened from the settings screen; they sit on the server stand-in.</summary>
        const string PageBase = "http://h5.gameserver.example/page/";

        /// <summary>
        /// Order fixes the build indices: Start 0, Game 1, Setting 2, AdDemo 3, HttpTest 4, Entry
        /// 5. Program loads index 0, so anything that loads a scene by index depends on this order.
        /// </summary>
        public static void Register()
        {
            EngineHost.RegisterScene("Start", BuildStart);
            EngineHost.RegisterScene("Game", BuildGame);
            EngineHost.RegisterScene("Setting", BuildSetting);
            EngineHost.RegisterScene("AdDemo", BuildAdDemo);
            EngineHost.RegisterScene("HttpTest", BuildHttpTest);
            EngineHost.RegisterScene("Entry", BuildEntry);
        }

        static void BuildStart()
        {
            // The Start scene holds this one object only.
            Obj("PremissTest").AddComponent<PremissTest>();
        }

        static void BuildGame()
        {
            // Game, AdDemo and HttpTest each build their own HttpTool with logging on.
            Obj("HttpTool").AddComponent<HttpTool>().IsShowLog = true;
            // When Game is loaded again, AudioUtils.Awake destroys this new copy, so the clip of
            // the first copy stays in use.
            Obj("AudioUtils").AddComponent<AudioUtils>().BtnClip = new AudioClip {name = "btn_click"};
            PlayerDataControl player = Obj("PlayerData").AddComponent<PlayerDataControl>();
            // The three page addresses all start with PageBase.
            player.MyQQ = "123456789";
            player.UserAgreementUrl = PageBase + "user_agreement.html";
            player.PrivacyPolicyUrl = PageBase + "privacy_policy.html";
            player.AboutUsUrl = PageBase + "about_us.html";
            Obj("UmengLifeCycle").AddComponent<UmengAndroidLifeCycleCallBack>();
            Obj("GameConfig").AddComponent<GameConfig>();

            // Root of every UI object below.
            GameObject canvas = Obj("Canvas");
            // One array instance is shared by all six cars and by the garage row prefab.
            Sprite[] carSprites = Sprites("car1", "car2", "car3", "car4", "car5", "car6");

            // Home: coins, accelerators, driver and shield countdowns.
            HomeInfoControl home = Obj("Home", canvas).AddComponent<HomeInfoControl>();
            // The texts are children of Home, so they are shown only while Home is active.
            home.CoinTv = Txt("CoinTv", home.gameObject);
            home.AcceleratorNumTv = Txt("AcceleratorNumTv", home.gameObject);
            home.DriverTimeTv = Txt("DriverTimeTv", home.gameObject);
            home.StickTimeTv = Txt("StickTimeTv", home.gameObject);

            Obj("Title", canvas).AddComponent<TitleControl>();

            // Clock-in tasks: three rows, and the red dot on the home button.
            ClockInControl clockIn = Obj("ClockIn", canvas).AddComponent<ClockInControl>();
            clockIn.TaskTitleTv = Txt("TaskTitleTv", clockIn.gameObject);
            clockIn.WithDrawTv = Txt("WithDrawTv", clockIn.gameObject);
            // The three arrays are filled together, and index i always refers to row Task(i+1).
            clockIn.TaskItems = new GameObject[3];
            clockIn.TaskTitleTvs = new Text[3];
            clockIn.TaskProgressTvs = new Text[3];
            for (int i = 0; i < 3; i++)
            {
                GameObject row = Obj("Task" + (i + 1), clockIn.gameObject);
                clockIn.TaskItems[i] = row;
                clockIn.TaskTitleTvs[i] = Txt("TitleTv", row);
                clockIn.TaskProgressTvs[i] = Txt("ProgressTv", row);
            }
            // The red dot starts inactive.
            clockIn.RedDot = Obj("RedDot", clockIn.gameObject, false);

            // Parking spaces 1..6, one CarControl each.
            GameObject parking = Obj("Parking", canvas);
            // The ids 1 to 6 match the object names Car1 to Car6.
            for (int id = 1; id <= 6; id++)
            {
                CarControl car = Obj("Car" + id, parking).AddComponent<CarControl>();
                car.id = id;
                car.CarImgs = carSprites;
                // Every state object starts inactive. CarImg and the car texts are children of
                // CarObj, so they count as shown only once CarObj is active.
                car.LockObj = Obj("LockObj", car.gameObject, false);
                car.NotUnLockObj = Obj("NotUnLockObj", car.gameObject, false);
                car.ParkObj = Obj("ParkObj", car.gameObject, false);
                car.CarNameTv = Txt("CarNameTv", car.gameObject);
                car.CarObj = Obj("CarObj", car.gameObject, false);
                car.CarImg = Img("CarImg", car.CarObj);
                car.CarLevelTv = Txt("CarLevelTv", car.CarObj);
                car.CarMoneyTv = Txt("CarMoneyTv", car.CarObj);
                car.ParkTimeTv = Txt("ParkTimeTv", car.CarObj);
                car.TicketObj = Obj("TicketObj", car.CarObj, false);
                // The fly clock's two texts sit under it and share its inactive start.
                car.FlyClockObj = Obj("FlyClockObj", car.gameObject, false);
                car.FlyTimeTv = Txt("FlyTimeTv", car.FlyClockObj);
                car.FlyCoinTv = Txt("FlyCoinTv", car.FlyClockObj);
            }

            // The backdrop behind the sliding panels, hidden until a panel opens.
            PanelControl panels = Obj("PanelControl", canvas).AddComponent<PanelControl>();
            // PanelBg is created inactive, like the objects named Obj(..., false) elsewhere.
            panels.PanelBg = Obj("PanelBg", panels.gameObject, false);

            // Garage panel with its row prefab.
            MyGarageControl garage = Obj("GaragePanel", canvas).AddComponent<MyGarageControl>();
            // Each panel gets its own BgImg with the 800 height from PanelBackground.
            garage.BgImg = PanelBackground(garage.gameObject);
            garage.Progress = Img("Progress", garage.gameObject);
            garage.ProgressTv = Txt("ProgressTv", garage.gameObject);
            garage.ListParent = Obj("List", garage.gameObject);
            // ListItem is not under the panel; it is a separate prefab built by GarageItemPrefab,
            // while List is where rows belong.
            garage.ListItem = GarageItemPrefab(carSprites);

            // Ticket money panel with its row prefab; it shows the shield countdown on the home too.
            StickMoneyPanel stick = Obj("StickMoneyPanel", canvas).AddComponent<StickMoneyPanel>();
            stick.BgImg = PanelBackground(stick.gameObject);
            // The same HomeInfoControl instance is handed to this panel and to the driver dialog.
            stick.homeInfo = home;
            // The shield countdown text and progress sit inside ShieldingTimer, which starts
            // inactive.
            stick.ShieldingTimer = Obj("ShieldingTimer", stick.gameObject, false);
            stick.StickTimeTv = Txt("StickTimeTv", stick.ShieldingTimer);
            stick.StickTimeProgress = Img("StickTimeProgress", stick.ShieldingTimer);
            stick.Shielding = Obj("Shielding", stick.gameObject, false);
            stick.ListParent = Obj("List", stick.gameObject);
            stick.ListItem = StickMoneyItemPrefab();

            // Welfare panel with its row prefab.
            WelfareControl welfare = Obj("WelfarePanel", canvas).AddComponent<WelfareControl>();
            welfare.BgImg = PanelBackground(welfare.gameObject);
            welfare.DiamonTaskTitle = Txt("DiamonTaskTitle", welfare.gameObject);
            welfare.DiamonWithDrawTv = Txt("DiamonWithDrawTv", welfare.gameObject);
            welfare.DiamonProgressTv = Txt("DiamonProgressTv", welfare.gameObject);
            welfare.DiamonTaskProgress = Img("DiamonTaskProgress", welfare.gameObject);
            welfare.WelfareTaskItemParent = Obj("List", welfare.gameObject);
            welfare.WelfareTaskItemObj = WelfareItemPrefab();

            // Driver dialog: closed until its open button gets the driver info.
            MyDriverControl driver = Obj("DriverDialog", canvas, false).AddComponent<MyDriverControl>();
            driver.homeInfo = home;
            // Index 0 is "driver_btn_get" and index 1 is "driver_btn_running".
            driver.driverBtnImg = Sprites("driver_btn_get", "driver_btn_running");
            driver.driverNumsTv = Txt("DriverNumsTv", driver.gameObject);
            driver.BtnGetDriver = Img("BtnGetDriver", driver.gameObject);
            driver.ProgressObj = Obj("ProgressObj", driver.gameObject, false);
            driver.driverTimeProgress = Img("DriverTimeProgress", driver.ProgressObj);
            driver.driverTimeTv = Txt("DriverTimeTv", driver.ProgressObj);

            // Cancel-ticket dialog: the script listens, its window is closed until a ticketed pick-up.
            StickDialog stickDialog = Obj("StickDialog", canvas).AddComponent<StickDialog>();
            // The StickDialog object itself is active; only its window child starts closed.
            stickDialog.StickDialogObj = Obj("StickDialogWindow", stickDialog.gameObject, false);

            // New-user guide: one object per step (Guide hides them on Awake).
            Guide guide = Obj("Guide", canvas).AddComponent<Guide>();
            // GuideStep1 to GuideStep7 go to indices 0 to 6, all created active.
            guide.Steps = new GameObject[7];
            for (int i = 0; i < 7; i++) guide.Steps[i] = Obj("GuideStep" + (i + 1), guide.gameObject);
        }

        /// <summary>
        /// The row is built as a root object, not under the canvas, then passed to
        /// EngineHost.MakePrefab.
        /// </summary>
        static GameObject GarageItemPrefab(Sprite[] carSprites)
        {
            MyGarageItem item = Obj("GarageItem").AddComponent<MyGarageItem>();
            GameObject go = item.gameObject;
            item.CarImgs = carSprites;
            item.CarImg = Img("CarImg", go);
            item.carNameTv = Txt("CarNameTv", go);
            item.carLevelTv = Txt("CarLevelTv", go);
            item.carMoneyTimeTv = Txt("CarMoneyTimeTv", go);
            item.UnLock = Obj("UnLock", go, false);
            item.LockBtn = Obj("LockBtn", go, false);
            item.UpdateBtn = Obj("UpdateBtn", go, false);
            // The upgrade text lives inside UpdateBtn, so it is hidden while that button is
            // inactive.
            item.carUpdateTv = Txt("CarUpdateTv", item.UpdateBtn);
            // The order is UnLock, LockBtn, UpdateBtn.
            item.btns = new[] {item.UnLock, item.LockBtn, item.UpdateBtn};
            return EngineHost.MakePrefab(go);
        }

        static GameObject StickMoneyItemPrefab()
        {
            StickMoneyItem item = Obj("StickMoneyItem").AddComponent<StickMoneyItem>();
            GameObject go = item.gameObject;
            // Show prints texture=none until a texture is set on it.
            item.headImg = Obj("HeadImg", go).AddComponent<RawImage>();
            item.nickName = Txt("NickName", go);
            item.BtnImg = Img("BtnImg", go);
            // Index 0 is "stick_btn_claim" and index 1 is "stick_btn_claimed".
            item.mSprite = Sprites("stick_btn_claim", "stick_btn_claimed");
            return EngineHost.MakePrefab(go);
        }

        static GameObject WelfareItemPrefab()
        {
            WelfareItem item = Obj("WelfareItem").AddComponent<WelfareItem>();
            GameObject go = item.gameObject;
            item.TitleTv = Txt("TitleTv", go);
            item.AwardTv = Txt("AwardTv", go);
            item.BtnTv = Txt("BtnTv", go);
            return EngineHost.MakePrefab(go);
        }

        static void BuildSetting()
        {
            SettingControl setting = Obj("Setting").AddComponent<SettingControl>();
            // Both notification toggles start inactive.
            setting.notifOpen = Obj("NotifOpen", setting.gameObject, false);
            setting.notifClose = Obj("NotifClose", setting.gameObject, false);
            setting.UserIdTv = Txt("UserIdTv", setting.gameObject);
            setting.QQTv = Txt("QQTv", setting.gameObject);
        }

        static void BuildAdDemo()
        {
            Obj("HttpTool").AddComponent<HttpTool>().IsShowLog = true;
            AdDemo demo = Obj("AdDemo").AddComponent<AdDemo>();
            // The ad result text is a child of the AdDemo object.
            demo.RewardAdResult = Txt("RewardAdResult", demo.gameObject);
        }

        static void BuildHttpTest()
        {
            Obj("HttpTool").AddComponent<HttpTool>().IsShowLog = true;
            HttpTest test = Obj("HttpTest").AddComponent<HttpTest>();
            // The HttpTest result text is a child of the HttpTest object.
            test.result = Txt("Result", test.gameObject);
        }

        static void BuildEntry()
        {
            Obj("Entry").AddComponent<Entry>();
        }

        // A game object under parent (null: the scene's root), active or not as the scene has it.
        static GameObject Obj(string name, GameObject parent = null, bool active = true)
        {
            // The new object sits at the scene root unless a parent is given.
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent.transform);
            // Deactivation comes after parenting. Children added later under an inactive object
            // still report activeInHierarchy false, so Show skips them.
            if (!active) go.SetActive(false);
            return go;
        }

        static Text Txt(string name, GameObject parent)
        {
            // Texts and images are always created active; only their parent decides whether they
            // show.
            return Obj(name, parent).AddComponent<Text>();
        }

        static Image Img(string name, GameObject parent)
        {
            return Obj(name, parent).AddComponent<Image>();
        }

        // A sliding panel's background; its laid-out height is how far the panel slides up.
        static Image PanelBackground(GameObject panel)
        {
            Image bg = Img("BgImg", panel);
            // All three panels use this same 800 height.
            bg.preferredHeight = 800;
            return bg;
        }

        static Sprite[] Sprites(params string[] names)
        {
            var sprites = new Sprite[names.Length];
            // Each sprite carries only its name, which is what Show prints as sprite=.
            for (int i = 0; i < names.Length; i++) sprites[i] = new Sprite {name = names[i]};
            return sprites;
        }
    }
}
