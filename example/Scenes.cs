// Builds the game's scenes in code, where Unity would load them from scene files: the objects the
// scripts find by name, parent or count are built on purpose, with placeholder inspector values;
// Fill gives every other unset reference a blank object of its type.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// Register hands each builder below to Host under a scene name. Every object a builder makes goes
/// through Obj and is recorded in made. Each builder ends with Fill, which walks made, fills the
/// references still left null and then empties the list for the next scene. Managers runs at the
/// start of every builder but builds its objects only once, so in the first scene those objects
/// also go through Fill.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The order matters: row i of WorldLimits and manager.worlds[i] describe Worlds[i], and each
    /// name becomes an object name, so the tap command can reach a world by that name.
    /// </summary>
    public static readonly string[] Worlds = { "Vega", "Tarazed", "Antares", "Polaris" };
    /// <summary>
    /// The first two entries are not chips: chipsSprites gets Length - 2 = 9 slots, one for each
    /// chip value from 10 to 100000, and lowestChipSibilingIndex is read from the second entry.
    /// </summary>
    public static readonly string[] ChipButtons = { "EarnChips", "BuyChips", "10", "50", "100", "500", "1000", "5000", "10000", "50000", "100000" };

    // Placeholder limits per world, in scroll order: minimum balance, maximum bet, maxChipIndex.
    public static readonly int[,] WorldLimits = { { 0, 1000, 7 }, { 0, 5000, 8 }, { 10000, 50000, 10 }, { 50000, 100000, 11 } };

    // Achievement ids in the order the scripts report them by index.
    static readonly string[] achievementIds =
    {
        "CgkIqLChpPQDEAIQAg", "CgkIqLChpPQDEAIQAw", "CgkIqLChpPQDEAIQBA", "CgkIqLChpPQDEAIQBQ", "CgkIqLChpPQDEAIQBg",
        "CgkIqLChpPQDEAIQJw", "CgkIqLChpPQDEAIQBw", "CgkIqLChpPQDEAIQCA", "CgkIqLChpPQDEAIQCQ", "CgkIqLChpPQDEAIQCg",
        "CgkIqLChpPQDEAIQCw", "CgkIqLChpPQDEAIQDA", "CgkIqLChpPQDEAIQDQ", "CgkIqLChpPQDEAIQDg", "CgkIqLChpPQDEAIQDw",
        "CgkIqLChpPQDEAIQEA", "CgkIqLChpPQDEAIQEQ", "CgkIqLChpPQDEAIQEg", "CgkIqLChpPQDEAIQEw", "CgkIqLChpPQDEAIQFA",
        "CgkIqLChpPQDEAIQFQ", "CgkIqLChpPQDEAIQFg", "CgkIqLChpPQDEAIQFw", "CgkIqLChpPQDEAIQGA", "CgkIqLChpPQDEAIQGQ",
        "CgkIqLChpPQDEAIQGg", "CgkIqLChpPQDEAIQGw", "CgkIqLChpPQDEAIQHA", "CgkIqLChpPQDEAIQHQ", GPGSIds.achievement_traveler,
        GPGSIds.achievement_nomad, "CgkIqLChpPQDEAIQIA", "CgkIqLChpPQDEAIQIQ", "CgkIqLChpPQDEAIQIg", "CgkIqLChpPQDEAIQIw",
        "CgkIqLChpPQDEAIQJA", "CgkIqLChpPQDEAIQJQ", "CgkIqLChpPQDEAIQJg"
    };

    // Indices whose progress counts chips won rather than hands.
    static readonly int[] moneyAchievements = { 18, 19, 20, 21, 32, 33 };

    // Fields that start empty on purpose; Fill leaves them unset.
    static readonly string[] leftUnset = { "spawnedChip" };

    /// <summary>
    /// Fill reads this with a fresh Count on each pass, so objects that Blank makes during Fill are
    /// also visited, and their own scripts get filled in the same pass.
    /// </summary>
    static readonly List<GameObject> made = new List<GameObject>();

    /// <summary>
    /// The achievement ids are handed over before any scene is registered or loaded. The names
    /// given here are the ones LoadFirstScene takes and that the splash script's sceneName refers
    /// to.
    /// </summary>
    public static void Register()
    {
        GooglePlayGames.PlayGamesPlatform.achievementIds = achievementIds;
        Host.AddScene("Splash", Splash);
        Host.AddScene("Menu", Menu);
        Host.AddScene("WorldSelect", WorldSelect);
        Host.AddScene("Game", Game);
    }

    #region Helpers

    /// <summary>
    /// With worldPositionStays false, the child keeps its default local position under the parent.
    /// The active flag is applied after parenting. Inactive objects are still recorded, so Fill
    /// reaches them too.
    /// </summary>
    static GameObject Obj(string name, Transform parent, bool active = true, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        if (parent != null)
            go.transform.SetParent(parent, false);
        go.SetActive(active);
        made.Add(go);
        return go;
    }

    /// <summary>
    /// Makes a one-component object and returns that component, which is how most script objects
    /// here are made.
    /// </summary>
    static T Add<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return Obj(name, parent, active, typeof(T)).GetComponent<T>();
    }

    /// <summary>
    /// Show lists this text only while its object is active and the text is not empty, so labels
    /// that start with "" stay out of the screen dump until a script writes to them.
    /// </summary>
    static Text Label(string name, Transform parent, string text, bool active = true)
    {
        Text label = Add<Text>(name, parent, active);
        label.text = text;
        return label;
    }

    /// <summary>
    /// A button object with a Button and the label the player reads on it.
    /// </summary>
    static GameObject ButtonObj(string name, Transform parent, string text, bool active = true)
    {
        // The child is always named "Label" and always active, so Show prints the text as
        // ".../ButtonName/Label: text" whenever the button itself is active.
        GameObject button = Obj(name, parent, active, typeof(Button), typeof(Image));
        Label("Label", button.transform, text);
        return button;
    }

    /// <summary>
    /// Reaches public and non-public fields declared on the object's own type, but not private
    /// fields declared on a base class. If the name is not found, GetField returns null and the
    /// SetValue call throws a NullReferenceException.
    /// </summary>
    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    static Image FadeImage(string name, Transform parent)
    {
        // The circle-fade component sits on the same object as the image, so the scripts that get
        // this image can reach the effect through it.
        Image image = Add<Image>(name, parent);
        image.gameObject.AddComponent<_2dxFX_CircleFade>();
        return image;
    }

    /// <summary>
    /// Gives every reference a script leaves unset a blank object of its type, under the script's
    /// object and named after the field.
    /// </summary>
    static void Fill()
    {
        // Loops by index rather than foreach, because Blank adds to made while the loop runs.
        for (int i = 0; i < made.Count; i++)
        {
            // Only scripts from the game's own assembly are examined. Unity components such as
            // Button or Image keep their defaults.
            foreach (Component c in made[i].GetComponents(typeof(MonoBehaviour)).Where(c => c.GetType().Assembly == typeof(GameManager).Assembly))
            {
                // Each class up to MonoBehaviour is read with DeclaredOnly. That way private
                // fields of a base class are seen, and each field is seen only once.
                for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // A field qualifies when Unity would serialize it (public, or marked
                        // SerializeField), when it holds a UnityEngine.Object type, when it is
                        // still null after the builder ran, and when its name is not in leftUnset.
                        if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType)
                            && field.GetValue(c) == null && !leftUnset.Contains(field.Name))
                            field.SetValue(c, Blank(field.FieldType, field.Name, c.transform));
                    }
                }
            }
        }
        // Clearing the list means the next scene's Fill never touches objects from an earlier
        // scene, including the managers kept across scenes.
        made.Clear();
    }

    /// <summary>
    /// A GameObject or Transform field gets a new child named after the field. A component field
    /// gets a child carrying that component. Other types, such as assets, are made with their
    /// parameterless constructor and get no object in the scene.
    /// </summary>
    static object Blank(Type type, string name, Transform parent)
    {
        if (type == typeof(GameObject))
            return Obj(name, parent);
        if (type == typeof(Transform))
            return Obj(name, parent).transform;
        if (typeof(Component).IsAssignableFrom(type))
            return Obj(name, parent, true, type).GetComponent(type);
        return Activator.CreateInstance(type);
    }

    #endregion

    #region Managers

    /// <summary>
    /// Built with whichever scene comes first; they keep themselves across scenes.
    /// </summary>
    static void Managers()
    {
        // The managers are built only while UnityAds.instance is unset. Loading a second scene
        // therefore reuses the first scene's managers instead of making duplicates.
        if (UnityAds.instance != null)
            return;

        // The other managers are children of the UnityAds object, so they go wherever it goes.
        Transform root = Add<UnityAds>("UnityAds", null).transform;
        Add<AppodealAdsController>("AppodealAdsController", root);
        Add<GoogleManager>("GoogleManager", root);
        Add<PlayfabLoginManager>("PlayfabLoginManager", root);
        Add<PlayfabApiCalls>("PlayfabApiCalls", root);

        Purchaser purchaser = Add<Purchaser>("Purchaser", root);
        string[] packs = { PlayerPrefKeys.iap_10k_credits, PlayerPrefKeys.iap_125k_credits, PlayerPrefKeys.iap_300k_credits, PlayerPrefKeys.iap_750k_credits, PlayerPrefKeys.iap_2m_credits, PlayerPrefKeys.iap_6m_credits };
        int[] values = { 10000, 125000, 300000, 750000, 2000000, 6000000 };
        // Pack i costs 0.99 + i and is worth values[i]. For example, i = 2 gives the 300k pack at
        // 2.99 for 300000, and i = 5 gives 5.99 for 6000000.
        for (int i = 0; i < packs.Length; i++)
            purchaser.products.Add(new IAPProduct { productID = packs[i], productType = PType.Consumable, price = 0.99f + i, value = values[i] });
        // The remove-ads product sets no value, so it stays at the field's default.
        purchaser.products.Add(new IAPProduct { productID = PlayerPrefKeys.iap_remove_ads, productType = PType.NonConsumable, price = 2.99f });

        Add<AudioManager>("AudioManager", root);
        Add<NumberStringFormatter>("NumberStringFormatter", root);
        Add<PhoneVibrationManager>("PhoneVibrationManager", root);

        // This controller is a separate root, not a child of UnityAds. Its three panels start
        // inactive, and its fields are set by name through Set.
        PlayBucksUIController playBucks = Add<PlayBucksUIController>("PlayBucksUIController", null);
        Transform rewardPanel = Obj("MembershipRewardPanel", playBucks.transform, false).transform;
        Set(playBucks, "membershipRewardPanel", rewardPanel.gameObject);
        Set(playBucks, "currencyAmountText", Label("CurrencyAmount", rewardPanel, ""));
        Transform versionCanvas = Obj("VersionCanvas", playBucks.transform, false).transform;
        Set(playBucks, "versionCanvas", versionCanvas.gameObject);
        Set(playBucks, "versionBodyText", Label("VersionBody", versionCanvas, ""));
        Set(playBucks, "playBucksPanel", Obj("PlayBucksPanel", playBucks.transform, false));

        BlackjackAchievementManager achievements = Add<BlackjackAchievementManager>("BlackjackAchievementManager", null);
        // Whatever Host.Prefab returns becomes achievementObject. Its BlackjackAchievement shows
        // gray once claimed.
        GameObject row = Host.Prefab(Obj("AchievementRow", null, true, typeof(BlackjackAchievement)));
        row.GetComponent<BlackjackAchievement>().claimedColor = Color.gray;
        achievements.achievementObject = row;
        // Entry i lines up with achievementIds[i]. The goal is 1 for i = 0, 100000 for money
        // indices such as 19, and 10 otherwise, such as for i = 5. The titles count from 1.
        for (int i = 0; i < achievementIds.Length; i++)
        {
            achievements.achievementData.Add(new BlackjackAchievementData
            {
                title = "Achievement " + (i + 1),
                achievementID = achievementIds[i],
                description = "Placeholder achievement " + (i + 1),
                rewardAmount = 1000,
                progressCompletionAmount = i == 0 ? 1 : (moneyAchievements.Contains(i) ? 100000 : 10)
            });
        }
    }

    #endregion

    #region Scenes

    static void Splash()
    {
        Managers();
        // The clip reports a length of 3, and the splash script's sceneName is set to WorldSelect.
        // So the scene after the splash is WorldSelect, not Menu.
        GameObject splash = Obj("Splash", null, true, typeof(VideoPlayer));
        splash.GetComponent<VideoPlayer>().clip = new VideoClip { length = 3 };
        Set(splash.AddComponent<LORVOZASplashScreenScript>(), "sceneName", "WorldSelect");
        Fill();
    }

    static void Menu()
    {
        Managers();
        // The qualifier is needed because this method is itself named Menu, which hides the class
        // of the same name.
        global::Menu menu = Add<global::Menu>("Menu", null);
        menu.balanceText = Label("BalanceText", menu.transform, "");
        GameObject main = Obj("MainScreen", menu.transform);
        Label("Title", main.transform, "Main menu");
        GameObject shop = Obj("ShopScreen", menu.transform);
        Label("Title", shop.transform, "Shop");
        // Index 0 is the main screen and index 1 the shop, in the order they were made.
        menu.screens = new[] { main, shop };
        Fill();
    }

    static void WorldSelect()
    {
        Managers();
        WorldSelectManager manager = Add<WorldSelectManager>("WorldSelectManager", null);
        Transform ui = manager.transform;

        // This single scrollbar is shared by the manager, the snap script, the parallax script and
        // every world item. The parallax also drives its own second scrollbar.
        Scrollbar scrollbar = Add<Scrollbar>("WorldScrollbar", ui);
        manager.worldSelectHorizontalScrollbar = scrollbar;
        ScrollViewSnap snap = Add<ScrollViewSnap>("ScrollViewSnap", ui);
        snap.scrollBar = scrollbar;
        ParallaxScrollView parallax = Add<ParallaxScrollView>("ParallaxScrollView", ui);
        parallax.mainScrollBar = scrollbar;
        parallax.ownScrollBar = Add<Scrollbar>("ParallaxScrollbar", parallax.transform);

        Transform list = Obj("Worlds", ui).transform;
        manager.worlds = new GameObject[Worlds.Length];
        for (int i = 0; i < Worlds.Length; i++)
        {
            // Each world is a child of "Worlds", in Worlds order, and carries a Button and an
            // Animator for its item script.
            GameObject world = Obj(Worlds[i], list, true, typeof(Button), typeof(Animator));
            WorldSelectItem item = world.AddComponent<WorldSelectItem>();
            item.worldName = Worlds[i];
            item.minimumBalanceRequired = WorldLimits[i, 0];
            item.maximumBet = WorldLimits[i, 1];
            item.maxChipIndex = WorldLimits[i, 2];
            item.alphaOffsetValue = 0.11f;
            item.scrollBar = scrollbar;
            item.titleText = Label("Title", world.transform, Worlds[i]);
            // For Antares (row 2), the detail reads "min. balance 10,000, max. bet 50,000". The
            // separators come from the current culture's "n0" format.
            item.detailText = Label("Detail", world.transform, "min. balance " + WorldLimits[i, 0].ToString("n0") + ", max. bet " + WorldLimits[i, 1].ToString("n0"));
            manager.worlds[i] = world;
        }

        // The same text object is passed to BonusManager below, so the world-select script and the
        // bonus script both write the balance into one text.
        manager.balanceText = Label("BalanceText", ui, "");
        manager.blackoutImage = FadeImage("Blackout", ui);

        Transform stats = Obj("Stats", ui).transform;
        manager.gamesPlayedAmountText = Label("GamesPlayed", stats, "");
        manager.numberWinsText = Label("WinsLabel", stats, "wins:");
        manager.numberWinsAmountText = Label("Wins", stats, "");
        manager.numberBlackjacksAmountText = Label("Blackjacks", stats, "");

        Transform settings = Obj("SettingsPanel", ui, true, typeof(Animator)).transform;
        manager.settingsAnimatorController = settings.GetComponent<Animator>();
        // The three toggles sit inside the settings panel, whose Animator is the one the manager
        // drives.
        manager.backgroundAudioToggleButton = Add<Toggle>("MusicToggle", settings);
        manager.SFXAudioToggleButton = Add<Toggle>("EffectsToggle", settings);
        manager.phoneVibrateToggleButton = Add<Toggle>("VibrationToggle", settings);

        // These panels start inactive, so their fixed texts appear in Show only after a script
        // opens them.
        manager.infoPanel = Obj("InfoPanel", ui, false);
        Label("Text", manager.infoPanel.transform, "Get as close to 21 as you can without going over.");
        manager.moreBalanceRequiredPanel = Obj("MoreBalanceRequiredPanel", ui, false);
        Label("Text", manager.moreBalanceRequiredPanel.transform, "You need a higher balance to play in this world.");
        GameObject achievementsPanel = Obj("AchievementsPanel", ui, false);
        manager.achievementsContentContainer = Obj("AchievementsContent", achievementsPanel.transform);
        manager.achievementRewardDoubleAdPanel = Obj("AchievementRewardPanel", ui, false);
        Label("Text", manager.achievementRewardDoubleAdPanel.transform, "Collect your reward, or watch an ad to double it.");
        // The connection warning starts inactive inside a panel that is itself inactive, so it
        // needs both of them turned on to show.
        manager.achievementRewardDoubleAdPanelCheckConnectionTextObject = Label("CheckConnection", manager.achievementRewardDoubleAdPanel.transform, "Check your internet connection.", false).gameObject;
        manager.purchaseConfirmPanel = Obj("PurchaseConfirmPanel", ui, false, typeof(Image));
        manager.purchaseConfirmPanelBackgroundImage = manager.purchaseConfirmPanel.GetComponent<Image>();
        manager.purchaseConfirmPanelText = Label("Text", manager.purchaseConfirmPanel.transform, "");

        ButtonObj("PlayBucksButton", ui, "PlayBucks").AddComponent<OpenPlaybucksPanel>();
        BonusManager(ui, manager.balanceText);
        Fill();
    }

    /// <summary>
    /// Shared by WorldSelect and Game. The bonus object goes under the given parent and writes to
    /// the balance text it is handed: the daily bonus is 2000, and the mini bonus is 100 every 30
    /// minutes.
    /// </summary>
    static void BonusManager(Transform ui, Text balanceText)
    {
        DailyHourlyBonusManager bonus = Add<DailyHourlyBonusManager>("DailyHourlyBonusManager", ui);
        bonus.dailyAmount = 2000;
        bonus.miniAmount = 100;
        bonus.miniBonusMinuteInterval = 30;
        bonus.balanceText = balanceText;
        bonus.dailyBonusButton = Add<Button>("DailyBonusButton", bonus.transform);
        bonus.dailyBonusText = Label("Text", bonus.dailyBonusButton.transform, "");
        bonus.miniBonusButton = Add<Button>("MiniBonusButton", bonus.transform);
        bonus.miniBonusText = Label("Text", bonus.miniBonusButton.transform, "");
        // The ad panel and its connection warning start hidden, as in the other scenes' panels.
        bonus.bonusAdPanel = Obj("BonusAdPanel", bonus.transform, false);
        Label("Text", bonus.bonusAdPanel.transform, "Collect your bonus, or watch an ad to double it.");
        bonus.checkConnectivityText = Label("CheckConnection", bonus.bonusAdPanel.transform, "Check your internet connection.", false).gameObject;
    }

    static void Game()
    {
        Managers();
        GameManager game = Add<GameManager>("GameManager", null);
        UIManager ui = Add<UIManager>("UIManager", null);
        GameReskinner reskinner = Add<GameReskinner>("GameReskinner", null);
        Image blackout = FadeImage("ConstellationBlackout", null);
        VegaConstellationScript vega = Add<VegaConstellationScript>("VegaConstellation", null);
        TarazedConstellationScript tarazed = Add<TarazedConstellationScript>("TarazedConstellation", null);
        AntaresConstellationScript antares = Add<AntaresConstellationScript>("AntaresConstellation", null);
        PolarisConstellationScript polaris = Add<PolarisConstellationScript>("PolarisConstellation", null);
        // All four constellation scripts share one blackout image and start with the same white
        // color. The reskinner keeps its own color for each world.
        vega.blackoutImage = tarazed.blackoutImage = antares.blackoutImage = polaris.blackoutImage = blackout;
        vega.constellationColor = tarazed.constellationColor = antares.constellationColor = polaris.constellationColor = Color.white;
        reskinner.vegaColor = new Color(.4f, .6f, 1f);
        reskinner.tarazedColor = new Color(1f, .6f, .2f);
        reskinner.antaresColor = new Color(1f, .2f, .2f);
        reskinner.polarisColor = new Color(.6f, .9f, 1f);

        // Table positions; the dealer's second card lands at (0, 3.25), the hole card's slot.
        game.dealerDeckPosition = Obj("DealerDeck", null);
        // The deck stands to the right of the table at (3.8, 1.6). The player's hand is at y -1.5,
        // and the dealer's hand is at y 3.25.
        game.dealerDeckPosition.transform.position = new Vector3(3.8f, 1.6f, 0);
        game.playerNonSplitHandPosition = Obj("PlayerHand", null);
        game.playerNonSplitHandPosition.transform.position = new Vector3(-0.45f, -1.5f, 0);
        game.computerHandPosition = Obj("DealerHand", null);
        game.computerHandPosition.transform.position = new Vector3(-0.45f, 3.25f, 0);
        // Hand 1's eight slots run from x -2.2 to -2.2 + 0.45 * 7 = 0.95. Hand 2's run from 1.0 to
        // 4.15. Both rows are at y -1.5, and the two split hands never overlap.
        game.hand1CardsPositions = Enumerable.Range(0, 8).Select(i => new Vector3(-2.2f + .45f * i, -1.5f, 0)).ToArray();
        game.hand2CardsPositions = Enumerable.Range(0, 8).Select(i => new Vector3(1f + .45f * i, -1.5f, 0)).ToArray();
        game.chipMovePosition = Obj("ChipMovePosition", null).transform;
        // Chips travel to (0, 0.5) and appear at (0, -3), below the table.
        game.chipMovePosition.position = new Vector3(0, .5f, 0);
        game.chipSpawnLocation = Obj("ChipSpawnLocation", null).transform;
        game.chipSpawnLocation.position = new Vector3(0, -3f, 0);

        // Prefabs.
        GameObject card = Host.Prefab(Obj("Card", null, true, typeof(SpriteRenderer), typeof(Card), typeof(_2dxFX_PixelDie)));
        // The card's effect script is the pixel-die component on the same prefab object.
        card.GetComponent<Card>().effectScript = card.GetComponent<_2dxFX_PixelDie>();
        game.cardPrefab = card;
        game.chipPrefab = Host.Prefab(Obj("Chip", null, true, typeof(SpriteRenderer)));
        game.chipPrefabsContainer = Host.Prefab(Obj("ChipsContainer", null));

        // Test deals: a pair, two aces, an ace for insurance, and two blackjacks.
        game.card1SplitTest = Resources.Load<Sprite>("Cards/bs-8");
        game.card2SplitTest = Resources.Load<Sprite>("Cards/rh-8");
        game.card1AceTest = Resources.Load<Sprite>("Cards/bs-1");
        game.card2AceTest = Resources.Load<Sprite>("Cards/rd-1");
        game.insuranceCardTest = Resources.Load<Sprite>("Cards/bc-1");
        game.blackjackPushPlayerCard1 = Resources.Load<Sprite>("Cards/rh-1");
        game.blackjackPushPlayerCard2 = Resources.Load<Sprite>("Cards/bs-K");
        game.blackjackPushComputerCard1 = Resources.Load<Sprite>("Cards/rd-1");
        game.blackjackPushComputerCard2 = Resources.Load<Sprite>("Cards/bc-Q");

        // Texts: the balance under "Balance", each score under its own parent.
        Transform balance = Obj("Balance", null).transform;
        // The balance text sits under "Balance", as the section comment says. Bet, insurance and
        // start texts have no parent.
        game.myMoneyText = Label("BalanceText", balance, "");
        game.betText = Label("BetText", null, "");
        game.insuranceBetText = Label("InsuranceBetText", null, "");
        game.startInfoText = Label("StartInfoText", null, "Place your bet");
        // Each score object starts inactive and holds a child named "Text", so Show prints it as
        // "PlayerScore/Text: ..." once a script shows it.
        ui.Hand1Score = Obj("PlayerScore", null, false);
        game.myScoreText = Label("Text", ui.Hand1Score.transform, "");
        ui.Hand2Score = Obj("SplitScore", null, false);
        game.myScoreTextSplit = Label("Text", ui.Hand2Score.transform, "");
        game.computerScoreText = Label("Text", Obj("DealerScore", null, false).transform, "");
        // Win and Blackjack start inactive with a WinAnimationScript. Lose and Push instead start
        // active, with their Image disabled.
        game.checkScoreWin = Obj("Win", null, false, typeof(WinAnimationScript));
        game.winAmountText = Label("Text", game.checkScoreWin.transform, "");
        Label("Title", game.checkScoreWin.transform, "You win");
        game.checkScoreBlackjack = Obj("Blackjack", null, false, typeof(WinAnimationScript));
        game.blackjackWinAmountText = Label("Text", game.checkScoreBlackjack.transform, "");
        Label("Title", game.checkScoreBlackjack.transform, "Blackjack");
        game.checkScoreLose = Obj("Lose", null, true, typeof(Image));
        game.checkScoreLose.GetComponent<Image>().enabled = false;
        game.checkScorePush = Obj("Push", null, true, typeof(Image));
        game.checkScorePush.GetComponent<Image>().enabled = false;

        // Chip buttons, siblings in order: EarnChips, BuyChips, then chips by value.
        Transform chipTray = Obj("Chips", null).transform;
        // ui.chips keeps ChipButtons order, and each entry gets a Button, an Image and an
        // AudioSource.
        ui.chips = ChipButtons.Select(name => Obj(name, chipTray, true, typeof(Button), typeof(Image), typeof(AudioSource))).ToArray();
        // The tray is new and these are its first children, so this reads sibling index 1, the
        // BuyChips button.
        game.lowestChipSibilingIndex = ui.chips[1].transform.GetSiblingIndex();
        game.chipsSprites = new Sprite[ChipButtons.Length - 2];
        // The reskinner gets all eleven images, including the two that are not chips.
        reskinner.chipImages = ui.chips.Select(c => c.GetComponent<Image>()).ToArray();
        // Five landing positions and five bezels are added after the chips, so they do not change
        // the chips' sibling indices.
        ui.chipPositions = Enumerable.Range(0, 5).Select(i => Obj("ChipPosition" + i, chipTray).transform).ToArray();
        ui.chipsPositionBezels = Enumerable.Range(0, 5).Select(i => Obj("ChipPositionBezel" + i, chipTray)).ToArray();
        ui.chipHolderParticleSystem = new[] { Add<ParticleSystem>("ChipParticles", chipTray, false) };

        // Bet and game panel buttons, opened by the scripts.
        Transform panels = Obj("Buttons", null, true, typeof(HorizontalLayoutGroup)).transform;
        ui.horizontalLayoutGroup = panels.GetComponent<HorizontalLayoutGroup>();
        // All eight buttons start inactive and are shown by the scripts when the game reaches that
        // step.
        ui.allInButton = ButtonObj("AllInButton", panels, "All in", false);
        ui.clearButton = ButtonObj("ClearButton", panels, "Clear", false);
        ui.dealButton = ButtonObj("DealButton", panels, "Deal", false);
        ui.insuranceButton = ButtonObj("InsuranceButton", panels, "Insurance", false);
        ui.doubleButton = ButtonObj("DoubleButton", panels, "Double", false);
        ui.stayButton = ButtonObj("StandButton", panels, "Stand", false);
        ui.hitButton = ButtonObj("HitButton", panels, "Hit", false);
        ui.splitButton = ButtonObj("SplitButton", panels, "Split", false);
        // The layout group's slots, in placeholder places; each game button follows its own.
        GameObject[] buttons = { ui.insuranceButton, ui.doubleButton, ui.stayButton, ui.hitButton, ui.splitButton };
        // Each slot gets a RectTransform, so the cast in the loop below holds.
        GameObject[] slots = Enumerable.Range(0, 5).Select(i => Obj("Slot" + (i + 1), panels, false, typeof(RectTransform))).ToArray();
        for (int i = 0; i < slots.Length; i++)
        {
            // The slots are at x -200, -100, 0, 100 and 200. So Insurance follows the leftmost
            // slot and Split the rightmost.
            slots[i].transform.localPosition = new Vector3(100 * i - 200, 0, 0);
            buttons[i].AddComponent<FollowObject>().objectToFollowRectTransform = (RectTransform)slots[i].transform;
        }
        // rectTrans1 to rectTrans5 are slots 0 to 4 in the same order, the same slots the buttons
        // follow.
        ui.rectTrans1 = slots[0];
        ui.rectTrans2 = slots[1];
        ui.rectTrans3 = slots[2];
        ui.rectTrans4 = slots[3];
        ui.rectTrans5 = slots[4];

        ui.blackFadeInFadeOutImage = FadeImage("Blackout", null);
        ui.blackFadeInFadeOutImage.gameObject.SetActive(false);
        // The Animator and the clamp audio linker sit on the same object, which also serves as
        // chipsContainer.
        ui.chipsContainerAnimatorController = Add<Animator>("ChipTrayContainer", null);
        ui.chipsContainerAnimatorController.gameObject.AddComponent<ClampAnimationAudioLinkerScript>();
        ui.chipsContainer = ui.chipsContainerAnimatorController.gameObject;
        ui.messagePanel = Obj("MessagePanel", null, false);
        ui.messageText = Label("Text", ui.messagePanel.transform, "");
        ui.messagePanelAdButton = ButtonObj("AdButton", ui.messagePanel.transform, "Watch ad");
        // The field name is used as the script declares it.
        ui.messagePabelEarnChipsButton = ButtonObj("EarnChipsButton", ui.messagePanel.transform, "Watch ad for chips");
        ui.checkConnectivityText = Label("CheckConnection", ui.messagePanel.transform, "Check your internet connection.", false).gameObject;
        ui.shufflePanel = Obj("ShufflePanel", null, false);
        Label("Text", ui.shufflePanel.transform, "Shuffling");
        ui.purchaseConfirmPanel = Obj("PurchaseConfirmPanel", null, false, typeof(Image));
        ui.purchaseConfirmPanelBackgroundImage = ui.purchaseConfirmPanel.GetComponent<Image>();
        ui.purchaseConfirmPanelText = Label("Text", ui.purchaseConfirmPanel.transform, "");

        // The bonus gets its own root and writes to the same balance text as GameManager.
        BonusManager(Obj("Bonus", null).transform, game.myMoneyText);
        // Runs last, so the references set above are already non-null and are left alone.
        Fill();
    }

    #endregion
}
