/*
 * Covers the menu-side scripts in the World base class's simulated time: scene fading and timed
 * loads, and the Escape confirm panel. It also covers ad loading and display, the Android reward
 * receiver, camera following, objects kept across scene loads, the building and coin spawner, and
 * the ad event executor. Scene loads, URLs, quitting and ad calls are read back through the active
 * scene name, Application fields and the shared log text. Components are mostly made inactive,
 * configured, then activated, so their fields are set before they start.
 */
using System.Collections.Generic;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : World
{
    /// <summary>
    /// The active scene's name, which stays empty until a test loads a scene.
    /// </summary>
    static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void SceneStartsCoveredFadesClearAndChangesSceneOnceFadedToBlack()
    {
        // The fader starts nearly opaque and is clear and deactivated within 0.32 seconds.
        // ChangeScene turns it back on, and the load waits for the fade to black, landing between
        // 0.1 and 0.3 seconds later. The load destroys the changer.
        var changer = Make<SceneChanger>("Changer", active: false);
        changer.fader = Make<CanvasGroup>("Fader");
        changer.gameObject.SetActive(true);
        Run(0.02f);
        Assert.True(changer.fader.alpha > 0.9f);
        Run(0.3f);
        Assert.Equal(0, changer.fader.alpha);
        Assert.False(changer.fader.gameObject.activeSelf);

        changer.ChangeScene("Menu");
        Run(0.1f);
        Assert.True(changer.fader.gameObject.activeSelf);
        Assert.Equal("", Scene);
        Run(0.2f);
        Assert.Equal("Menu", Scene);
        Assert.True(changer == null);
    }

    [Fact]
    public void TimedChangeWithoutFaderLoadsAtItsTimeAndExitQuits()
    {
        var changer = Make<SceneChanger>("Changer", active: false);
        // Without a fader, a timed change of 1 loads its target between 0.9 and 1.1 seconds after
        // activation.
        changer.timedChange = true;
        changer.timeChange = 1;
        changer.timedTarget = "Credits";
        changer.gameObject.SetActive(true);
        Run(0.9f);
        Assert.Equal("", Scene);
        Run(0.2f);
        Assert.Equal("Credits", Scene);
        changer.Exit();
        Assert.True(Application.quitCalled);
    }

    [Fact]
    public void EscapeShowsTheConfirmPanelOncePerPressAndPauses()
    {
        var back = Make<BackManager>("Back", active: false);
        back.confirmPanel = new GameObject("Confirm");
        back.gameObject.SetActive(true);
        Run(0.02f);
        Assert.False(back.confirmPanel.activeSelf);
        // Escape held for 0.1 seconds opens the panel once and sets timeScale to 0, instead of
        // toggling every frame. After release and a 0.6-second wait, a new press closes it and
        // restores 1.
        Input.keys.Add(KeyCode.Escape);
        Run(0.1f);
        Assert.True(back.confirmPanel.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Input.keys.Clear();
        Run(0.6f);
        Input.keys.Add(KeyCode.Escape);
        Run(0.1f);
        Assert.False(back.confirmPanel.activeSelf);
        Assert.Equal(1, Time.timeScale);
        back.Show();
        back.Hide();
        Assert.False(back.confirmPanel.activeSelf);
        Assert.Equal(1, Time.timeScale);

        // OpenUrl with no argument opens the developer's store page.
        back.OpenUrl("https://example.org/game");
        Assert.Equal("https://example.org/game", Application.openedURL);
        back.OpenUrl();
        Assert.StartsWith("https://play.google.com/store/apps/developer", Application.openedURL);
    }

    [Fact]
    public void AdsManagerLoadsAllThreeAdsAndShowsThemOnRequest()
    {
        var ads = Make<AdsManager>("Ads", active: false);
        ads.bannerAdUnitId = "banner-id";
        ads.interstitialAdUnitId = "interstitial-id";
        ads.rewarededAdUnitId = "video-id";
        // With showInitial set, the banner is shown within the first steps and all three ad units
        // load with their ids. Showing the rewarded video uses it up, so it is no longer loaded.
        ads.showInitial = true;
        ads.gameObject.SetActive(true);
        Run(0.04f);
        Assert.Contains("Banner shown", log.ToString());
        Assert.Contains("Banner loaded: banner-id", log.ToString());
        Assert.Contains("Interstitial loaded: interstitial-id", log.ToString());
        Assert.True(RewardBasedVideoAd.Instance.isLoaded);
        Assert.Equal("video-id", RewardBasedVideoAd.Instance.adUnitId);

        ads.HideBanner();
        ads.ShowInterstitial();
        ads.ShowVideo();
        Assert.Contains("Banner hidden", log.ToString());
        Assert.Contains("Interstitial shown", log.ToString());
        Assert.Contains("Rewarded video shown", log.ToString());
        Assert.False(RewardBasedVideoAd.Instance.isLoaded);
    }

    [Fact]
    public void AndroidReceiverTakesItsNameSurvivesSceneLoadsAndLogsRewardCalls()
    {
        var receiver = Make<AndroidCustomAPI>("Receiver");
        // The receiver renames its object and survives a scene load.
        Assert.Equal("AndroidCustomAPI", receiver.gameObject.name);
        SceneManager.LoadScene("Next");
        Run(0.02f);
        Assert.False(receiver == null);
        receiver.OnRewardCall("skin");
        Assert.Contains("adtype is skin", log.ToString());
    }

    [Fact]
    public void CameraFollowsItsTargetsXAndTheChangerCyclesTargets()
    {
        Transform a = new GameObject("A").transform, b = new GameObject("B").transform;
        a.position = new Vector3(5, 2);
        b.position = new Vector3(-3, 0);
        var follow = Make<CameraFollow>("Camera", active: false);
        follow.gameObject.AddComponent<Camera>();
        follow.transform.position = new Vector3(0, 1, -10);
        // With distance 2, the camera keeps its own y of 1 and sits 2 right of its target. Target
        // x 5 gives 7. After the one-second interval moves the target to b, x -3 gives -1. One
        // more second cycles back to a.
        follow.distance = 2;
        follow.target = a;
        var changer = Make<CameraTargetChanger>("Changer", active: false);
        changer.camFol = follow;
        changer.targets.AddRange(new[] { a, b });
        changer.interval = 1;
        follow.gameObject.SetActive(true);
        changer.gameObject.SetActive(true);
        Run(0.02f);
        Assert.Equal(7, follow.transform.position.x);
        Assert.Equal(1, follow.transform.position.y);
        Run(1.1f);
        Assert.Equal(-1, follow.transform.position.x);
        Run(1);
        Assert.Same(a, follow.target);
    }

    static Persistant Keep(int type, bool alwaysNew = false)
    {
        // Fields are set while inactive so they are in place before the keeper starts, and one
        // step lets it take effect.
        var keeper = Make<Persistant>("Keeper", active: false);
        keeper.type = type;
        keeper.alwaysNew = alwaysNew;
        keeper.gameObject.SetActive(true);
        Run(0.02f);
        return keeper;
    }

    [Fact]
    public void PersistantSurvivesLoadsAndKeepsOneByTypeOrTheNewest()
    {
        Persistant first = Keep(1);
        SceneManager.LoadScene("Next");
        Run(0.02f);
        Assert.False(first == null);
        // A second keeper of the same type is destroyed and the first kept. One of another type
        // replaces the first. alwaysNew lets the newest replace the older keeper of its type.
        // UnKeep removes the object within one step.
        Persistant sameType = Keep(1);
        Assert.True(sameType == null);
        Assert.False(first == null);
        Persistant otherType = Keep(2);
        Assert.True(first == null);
        Persistant newest = Keep(2, alwaysNew: true);
        Assert.True(otherType == null);
        newest.UnKeep();
        Run(0.02f);
        Assert.True(newest == null);
    }

    [Fact]
    public void SpawnerPlacesFiveBuildingsAndCoinsAcrossEachGap()
    {
        var building = new GameObject("Building");
        var saver = building.AddComponent<PointSaver>();
        saver.point1 = new GameObject("Left").transform;
        saver.point2 = new GameObject("Right").transform;
        saver.point1.parent = saver.point2.parent = building.transform;
        saver.point1.localPosition = new Vector3(-2, 1);
        saver.point2.localPosition = new Vector3(2, 1);
        var coin = new GameObject("Coin");
        coin.AddComponent<SpriteRenderer>();
        var spawner = Make<Spawner>("Spawner", active: false);
        // Five buildings land 10 apart, from -20 to 20. Each of the four gaps between them gets
        // six coins, so 24 SpriteRenderers are found.
        spawner.modelBuilding = Engine.Prefab(building);
        spawner.modelCoin = Engine.Prefab(coin);
        spawner.gameObject.SetActive(true);
        Run(0.02f);
        var xs = new List<float>();
        foreach (Object found in Object.FindObjectsOfType(typeof(PointSaver)))
        {
            xs.Add(((PointSaver)found).transform.position.x);
        }
        Assert.Equal(new float[] { -20, -10, 0, 10, 20 }, xs);
        Assert.Equal(4 * 6, Object.FindObjectsOfType(typeof(SpriteRenderer)).Length);
    }

    [Fact]
    public void AdsExecutorIsOneHiddenKeptObjectRunningQueuedActionsOnceInOrder()
    {
        // Calling Initialize twice still yields one hidden, unsaved executor. Actions queued
        // before a scene load run once each, in queue order, and the executor stays active
        // afterwards.
        MobileAdsEventExecutor.Initialize();
        MobileAdsEventExecutor.Initialize();
        Assert.Single(Object.FindObjectsOfType(typeof(MobileAdsEventExecutor)));
        Assert.Equal(HideFlags.HideAndDontSave, MobileAdsEventExecutor.instance.gameObject.hideFlags);
        var order = new List<int>();
        MobileAdsEventExecutor.ExecuteInUpdate(() => order.Add(1));
        MobileAdsEventExecutor.ExecuteInUpdate(() => order.Add(2));
        SceneManager.LoadScene("Next");
        Run(0.04f);
        Assert.Equal(new[] { 1, 2 }, order);
        Assert.True(MobileAdsEventExecutor.IsActive());
    }
}
