/*
 * Drives single game components through the stubbed frame loop, each test in a fresh scene of its
 * own. A test resets the static engine state, builds its objects inside a callback that is
 * registered and loaded as the scene "Test", then advances simulated time with EngineHost.Run or
 * RunFrame. It then checks positions, scales, colours, captions, sounds and activation. Timing
 * checks count whole frames of EngineHost.FrameStep, which is 1/30 s by default, so Run(0.5f) is
 * 15 frames.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static SceneKit;

/// <summary>
/// The components no line of the game calls, each in a scene of its own on the frame loop.
/// </summary>
public class ComponentTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so resetting here clears the static engine state
    /// (objects, scenes, time, the PlayerPrefs cache) left by any earlier test.
    /// </summary>
    public ComponentTests()
    {
        EngineHost.Reset();
    }

    /// <summary>
    /// Resets again after the test, even when an assertion failed, so its objects and scene never
    /// reach the next test.
    /// </summary>
    public void Dispose()
    {
        EngineHost.Reset();
    }

    /// <summary>
    /// RegisterScene overwrites the "Test" entry, so every test can reuse the name; LoadScene
    /// builds at once, so the locals assigned in the callback are set before any frame runs.
    /// </summary>
    static void Scene(Action build)
    {
        EngineHost.RegisterScene("Test", build);
        EngineHost.LoadScene("Test");
    }

    /// <summary>
    /// Gives a parent count children named "0", "1" and so on, each with a tk2dSpriteAnimator; the
    /// tests read them back through the parent's Transform enumerator.
    /// </summary>
    static GameObject Lights(string name, int count)
    {
        GameObject parent = Obj(name);
        for (int i = 0; i < count; i++)
        {
            Obj(i.ToString(), parent).AddComponent<tk2dSpriteAnimator>();
        }
        return parent;
    }

    [Fact]
    public void ACircleRunsRoundItsStartAndAFigureEightSwitchesLoopsEachTurn()
    {
        CircleScript circle = null, eight = null;
        Scene(() =>
        {
            circle = Obj("Circle", null, new Vector3(10, 20, 0)).AddComponent<CircleScript>();
            eight = Obj("Eight", null, new Vector3(10, 20, 0)).AddComponent<CircleScript>();
            eight.figure8 = true;
            circle.m_Speed = eight.m_Speed = Mathf.PI;
        });
        // Run(0.5f) is ceil(0.5 × 30 − 0.0001) = 15 frames and Run(2.5f) adds 75, so the y checks
        // below are at 3 s; precision 1 compares the values rounded to one decimal place.
        EngineHost.Run(0.5f);
        Assert.Equal(11f, circle.transform.position.x, 1);
        Assert.Equal(20f, circle.transform.position.y, 1);

        EngineHost.Run(2.5f);
        Assert.Equal(19f, circle.transform.position.y, 1);
        Assert.Equal(23f, eight.transform.position.y, 1);
    }

    [Fact]
    public void TheColourChangerReplacesOnlyTheSearchedColourOnce()
    {
        TextMesh white = null, red = null;
        ColorChanger changer = null;
        Scene(() =>
        {
            white = Text(null, "White");
            red = Text(null, "Red");
            red.color = Color.red;
            changer = Obj("Changer").AddComponent<ColorChanger>();
            changer.search = Color.white;
            changer.replace = GPC.NightColor;
        });
        // The flag is raised only after the build, with one frame to follow, so the swap must come
        // from that frame; Color equality is exact, so the red text must stay exactly Color.red.
        changer.searchAndReplace = true;
        EngineHost.RunFrame();
        Assert.Equal(GPC.NightColor, white.color);
        Assert.Equal(Color.red, red.color);
        Assert.False(changer.searchAndReplace);
    }

    [Fact]
    public void LightsRunInSequenceBlinkTogetherOrPickAtRandomAndStop()
    {
        LightAnimScript[] scripts = new LightAnimScript[3];
        Scene(() =>
        {
            for (int i = 0; i < 3; i++)
            {
                scripts[i] = Obj("Lights" + i).AddComponent<LightAnimScript>();
                scripts[i].lightParent = Lights("Bulbs" + i, 4);
                scripts[i].scriptControlled = true;
                scripts[i].tweenScale = 2f;
            }
        });
        // The x scale of each bulb under a script's lightParent, in child order.
        Func<int, float[]> scales = i => scripts[i].lightParent.transform.Cast<Transform>().Select(t => t.localScale.x).ToArray();
        scripts[0].playAnimation(LightAnimScript.AnimationType.Sequential, 1f);
        scripts[1].playAnimation(LightAnimScript.AnimationType.Blink, 2f);
        scripts[2].playAnimation(LightAnimScript.AnimationType.Rand0m, 1f);
        Assert.Equal(0.05f, scripts[1].ANIM_TIME, 3);

        // 0.3 s is 9 frames, because the 0.0001 in Run stops a float quotient just above 9 from
        // adding a tenth frame; Run(1.85f) then adds 56 frames (55.5 rounded up).
        EngineHost.Run(0.3f);
        Assert.All(scales(0).Concat(scales(1)), s => Assert.Equal(1f, s));
        Assert.Contains(scales(2), s => s > 1f);

        EngineHost.Run(1.85f);
        Assert.True(scales(0)[0] > 1f && scales(0)[3] == 1f);
        Assert.All(scales(1), s => Assert.True(s > 1f));

        scripts[1].stopCurrentAnim();
        EngineHost.Run(1.1f);
        float[] stopped = scales(1);
        EngineHost.Run(1f);
        // Exact equality one second apart shows that the stopped blink keeps its scales.
        Assert.Equal(stopped, scales(1));
    }

    [Fact]
    public void TheIntroCountsDownWithBeepsAndHidesItself()
    {
        IntroAnimScript intro = null;
        AudioSource beep = null, end = null;
        Scene(() =>
        {
            GameObject sounds = Obj("Sounds");
            beep = Obj("countdownbeep", sounds).AddComponent<AudioSource>();
            end = Obj("countdownbeepend", sounds).AddComponent<AudioSource>();
            sounds.AddComponent<SoundManager>();
            intro = Obj("Intro").AddComponent<IntroAnimScript>();
            intro.introSprites = new[] { "3", "2", "1" }.Select(n => Obj(n, intro.gameObject, false)).ToArray();
        });
        EngineHost.Run(1.2f);
        Assert.True(intro.introSprites[0].activeSelf);
        Assert.True(beep.isPlaying);
        Assert.False(end.isPlaying);

        EngineHost.Run(2f);
        Assert.True(intro.introSprites[2].activeSelf && !intro.introSprites[0].activeSelf);
        Assert.True(end.isPlaying);
        Assert.False(intro.gameObject.activeSelf);
    }

    [Fact]
    public void AnOverChangeShowsItsBannerAndCrossFadesTheStands()
    {
        OverCompleteScript over = null;
        Scene(() =>
        {
            over = Obj("Stands").AddComponent<OverCompleteScript>();
            // StandsDay[0] ("Day1") gets alpha 1 and StandsDay[1] ("Day0") gets alpha 0, since 1f
            // and 0f print as "1" and "0"; the checks after the switch expect those alphas
            // swapped.
            over.StandsDay = new[] { 1f, 0f }.Select(a => Sprite(over.gameObject, "Day" + a)).Select(s => { s.color = new Color(1, 1, 1, s.name == "Day1" ? 1 : 0); return s.gameObject; }).ToArray();
            over.StandsNight = new[] { Sprite(over.gameObject, "Night").gameObject };
            over.blocker = Obj("Blocker", over.gameObject, false);
            over.changeText = Obj("Banner", over.gameObject, false);
        });
        over.setTime(OverCompleteScript.DayTime.Day);
        Assert.False(over.StandsNight[0].activeSelf);

        over.switchOver();
        // 33 frames here, plus 66 more, reach 3.3 s; the banner and blocker are expected up at 1.1
        // s and down again at 3.3 s.
        EngineHost.Run(1.1f);
        Assert.True(over.blocker.activeSelf && over.changeText.activeSelf);
        EngineHost.Run(2.2f);
        Assert.Equal(0f, over.StandsDay[0].GetComponent<tk2dSprite>().color.a);
        Assert.Equal(1f, over.StandsDay[1].GetComponent<tk2dSprite>().color.a);
        Assert.False(over.blocker.activeSelf || over.changeText.activeSelf);
    }

    [Fact]
    public void AScoreBoxShowsOnlyTheUsersIconWithRankAndPrize()
    {
        ScoreBoxScript box = null;
        Scene(() =>
        {
            box = Obj("ScoreBox").AddComponent<ScoreBoxScript>();
            box.userIconParent = Lights("Icons", 4);
            box.txtRank = Text(box.gameObject, "Rank");
            box.txtPrize = Text(box.gameObject, "Prize");
        });
        box.setScoreBox(2, "2ND", "50 COINS");
        Assert.Equal(new[] { false, false, true, false }, box.userIconParent.transform.Cast<Transform>().Select(t => t.gameObject.activeSelf).ToArray());
        Assert.Equal("2ND 50 COINS", box.txtRank.text + " " + box.txtPrize.text);
    }

    [Fact]
    public void APlayerCardShowsThePriceOrThatItIsOwned()
    {
        CricketSlotsPlayerHandler[] cards = new CricketSlotsPlayerHandler[2];
        Scene(() =>
        {
            for (int i = 0; i < 2; i++)
            {
                GameObject card = Obj("Card" + i);
                card.AddComponent<tk2dSprite>();
                cards[i] = card.AddComponent<CricketSlotsPlayerHandler>()
                    .Set("item", Sprite(card, "Item" + i)).Set("cost", Text(card, "Cost" + i))
                    .Set("pay3Val", Text(card, "Pay3" + i)).Set("pay4Val", Text(card, "Pay4" + i)).Set("pay5Val", Text(card, "Pay5" + i));
            }
        });
        // Filled after the build and before SetupItem; EngineHost.Reset leaves Constants alone, so
        // this list stays set for later tests.
        Constants.CachedServerData_Weapons = new System.Collections.Generic.List<WeaponInfo>
        {
            new WeaponInfo { name = "attack_5", buyingAmount = 200 },
            new WeaponInfo { name = "defense_1", buyingAmount = 100, count = 1 }
        };
        cards[0].SetupItem(ItemCatalog.Attack[4]);
        cards[1].SetupItem(ItemCatalog.Defense[0]);

        Assert.Equal(new[] { "200 Coins", "3", "Attack" }, new[] { Caption(cards[0], "Cost0"), Caption(cards[0], "Pay40"), Caption(cards[0], "Pay50") });
        Assert.Equal(Color.white, cards[0].GetComponent<tk2dSprite>().color);
        // The defense entry, with count 1, should read Purchased and tint the card off white; the
        // attack entry, with count left unset, shows its buyingAmount of 200.
        Assert.Equal(new[] { "Purchased", "Def" }, new[] { Caption(cards[1], "Cost1"), Caption(cards[1], "Pay51") });
        Assert.NotEqual(Color.white, cards[1].GetComponent<tk2dSprite>().color);
    }

    static string Caption(Component parent, string name)
    {
        // FindChild matches only a direct child's exact name; a missing caption gives null, and
        // the TextMesh lookup then throws.
        return parent.transform.FindChild(name).GetComponent<TextMesh>().text;
    }

    [Fact]
    public void AnUpDownAnimationPulsesItsObject()
    {
        GameObject glow = null;
        Scene(() =>
        {
            glow = Obj("Glow");
            glow.AddComponent<UpDownAnimScripts>();
        });
        // Each Run(1f) is 30 frames; with precision 1 the scale must round to 1.3 at 1 s and back
        // to 1.0 at 2 s.
        EngineHost.Run(1f);
        Assert.Equal(1.3f, glow.transform.localScale.x, 1);
        EngineHost.Run(1f);
        Assert.Equal(1f, glow.transform.localScale.x, 1);
    }
}
