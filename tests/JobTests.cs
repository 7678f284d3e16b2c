/*
 * Drives the game through the host's own entry points, Program.LoadScene and Program.Execute, and
 * checks both what is printed and the board the commands leave. Load points the console at one
 * StringWriter before the scene is built, so whatever the scripts, the ad SDK classes and
 * Debug.Log print lands in it; Run empties it first and returns only what its commands printed,
 * board printouts included. Paint gives the board colours that cannot match, so a test decides
 * which runs exist by setting colours outside 0 to 4.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The scripts keep static instances, so the tests run one at a time, each on a fresh scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads the scene as the example does and types the example's commands.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Load's own printing stays here until the first Run, which is why some tests read it straight
    /// after Load.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    void Load(params string[] settings)
    {
        Console.SetOut(output);
        Program.LoadScene(settings);
    }

    // What the commands printed.
    string Run(params string[] commands)
    {
        // Cleared first, so text from Load or an earlier Run can't satisfy an assertion meant for
        // these commands.
        output.GetStringBuilder().Clear();
        foreach (string command in commands)
            Program.Execute(command);
        return output.ToString();
    }

    static LevelManager Level => LevelManager.THIS;

    static Item At(int col, int row) => Level.GetSquare(col, row).item;

    // Colours with no run of three, so that only what a test sets up matches.
    static void Paint()
    {
        // Neighbours in a row differ by 1 and in a column by 2, modulo 5, so no two adjacent
        // pieces share a colour: row 0 reads 0,1,2,3,4,0,1,2 and row 1 reads 2,3,4,0,1,2,3,4.
        // Every colour stays below the default colorLimit of 5.
        for (int col = 0; col < Level.maxCols; col++)
            for (int row = 0; row < Level.maxRows; row++)
                At(col, row).color = (col + 2 * row) % 5;
    }

    /// <summary>
    /// n occurrences split the text into n + 1 pieces: "a-b-c" split on "-" gives 3 pieces, so 2.
    /// </summary>
    static int Count(string text, string part) => text.Split(part).Length - 1;

    [Fact]
    public void AdMobBanner_LoadsHiddenAtStart_ThenShowsHidesAndIsDestroyed()
    {
        Load();
        Assert.Contains("Admob - HandleAdLoaded", output.ToString());
        Assert.DoesNotContain("AdMob banner shown", output.ToString());
        Assert.Contains("AdMob banner shown", Run("banner show"));
        Assert.Contains("AdMob banner hidden", Run("banner hide"));
        string printed = Run("banner destroy", "banner show");
        Assert.Contains("AdMob banner destroyed", printed);
        Assert.DoesNotContain("AdMob banner shown", printed);
    }

    [Fact]
    public void SecondAdController_DestroysItself()
    {
        Load();
        AdController first = AdController.controller;
        AdController second = new GameObject("AdController").AddComponent<AdController>();
        // Compared with ==, whose UnityEngine.Object overload counts a destroyed object as null;
        // the reference itself is not null.
        Assert.True(second == null);
        Assert.Same(first, AdController.controller);
    }

    [Fact]
    public void AdMobInterstitial_LoadsAgainAfterItsClose()
    {
        Load();
        // The AdMob interstitial prints nothing when it is not loaded, so a second print shows
        // that closing the first loaded another.
        Assert.Equal(2, Count(Run("interstitial", "interstitial"), "AdMob interstitial shown"));
    }

    [Theory]
    [InlineData("facebookOn=true", "FB interstitial shown")]
    [InlineData("facebookOn=false", "AdMob interstitial shown")]
    [InlineData("FBInterstitial=", "AdMob interstitial shown")]
    public void BoosterAd_PaysCoinRewardOnce_OnEachPath(string setting, string shown)
    {
        // Each setting names a public AdController field; an empty FBInterstitial id makes the
        // Facebook interstitial fail to load, which gives the third path.
        Load(setting, "coinReward=3");
        Assert.Contains(shown, Run("booster"));
        Assert.Equal(3, InitScript.Instance.coins);
        Assert.Contains("AdMob interstitial shown", Run("interstitial"));
        // An ordinary interstitial after the booster's must leave the coins at 3.
        Assert.Equal(3, InitScript.Instance.coins);
    }

    // No ad was ready for the booster: the interstitial that loads later pays nothing on its close.
    [Theory]
    [InlineData("facebookOn=false")]
    [InlineData("FBInterstitial=")]
    public void BoosterAd_WithNoAdLoaded_LaterInterstitialClosePaysNothing(string setting)
    {
        // With an empty AdMob id, neither path has an ad ready when the booster is asked.
        Load(setting, "androidInterstitial=");
        // The text matches both the AdMob and the Facebook interstitial prints.
        Assert.DoesNotContain("interstitial shown", Run("booster"));
        AdController.controller.androidInterstitial = "ca-app-pub-0000000000000000/INTERSTITIAL_AD_UNIT_ID";
        // A non-empty id and a fresh load make the next interstitial show.
        AdController.controller.loadAdmobInterstitial();
        Assert.Contains("AdMob interstitial shown", Run("interstitial"));
        Assert.Equal(0, InitScript.Instance.coins);
    }

    [Fact]
    public void FacebookBanner_IsShownOnLoad_AndHidesTheAdMobBanner()
    {
        Load();
        Run("banner show");
        string printed = Run("fb banner");
        Assert.Contains("FB banner shown", printed);
        Assert.Contains("AdMob banner hidden", printed);
        Assert.Contains("FB banner removed", Run("fb hide"));
    }

    [Fact]
    public void FailedFacebookBanner_ShowsTheAdMobBanner()
    {
        Load("FBBanner=");
        Assert.Contains("AdMob banner shown", output.ToString());
        Assert.DoesNotContain("FB banner shown", output.ToString());
    }

    [Fact]
    public void FacebookInterstitial_IsShownAndReloaded()
    {
        Load();
        string printed = Run("fb interstitial", "fb interstitial", "fb only");
        Assert.Equal(3, Count(printed, "FB interstitial shown"));
        Assert.DoesNotContain("AdMob interstitial shown", printed);
    }

    [Fact]
    public void FacebookInterstitialNotLoaded_OnlyShowFBInterstitialFallsBackToAdMob()
    {
        Load("FBInterstitial=");
        Assert.Contains("AdMob interstitial shown", Run("fb interstitial"));
        // Unlike "fb interstitial" above, "fb only" with no Facebook ad loaded shows no
        // interstitial at all.
        Assert.DoesNotContain("interstitial shown", Run("fb only"));
    }

    [Theory]
    [InlineData("bomb")]
    [InlineData("oldbomb")]
    public void Bomb_DestroysThePiece_ThenChecksMatchesAndSounds(string command)
    {
        Load();
        Paint();
        // 9 is outside Paint's colours, so this run of three is the only match for the check after
        // the bomb; (1,0) being gone proves that check ran.
        At(0, 0).color = At(1, 0).color = At(2, 0).color = 9;
        string printed = Run(command + " 5 5");
        Assert.Null(At(5, 5));
        Assert.Null(At(1, 0));
        // The square next to the target keeps its piece.
        Assert.NotNull(At(4, 5));
        Assert.Contains("Sound: explosion", printed);
        Assert.True(Program.animation == null);
    }

    [Theory]
    [InlineData("color")]
    [InlineData("oldcolor")]
    public void RandomColor_RecoloursTheRegularPiecesAround(string command)
    {
        Load();
        Paint();
        List<Item> around = Level.GetItemsAround(Level.GetSquare(5, 5));
        // Colours that no new colour can be.
        for (int i = 0; i < around.Count; i++)
            around[i].color = 10 + i;
        // around[0] is the piece at (4,4), the first that GetItemsAround's column-then-row loops
        // reach; it alone is made special and must keep colour 10.
        around[0].currentType = ItemType.HORIZONTAL_STRIPED;
        Assert.Contains("Sound: explosion", Run(command + " 5 5"));
        Assert.Equal(10, around[0].color);
        Assert.All(around.Skip(1), item => Assert.InRange(item.color, 0, Level.colorLimit - 1));
        Assert.True(Program.animation == null);
    }

    [Fact]
    public void GenColor_NotCurrentColor_AlwaysGivesAnotherColour()
    {
        Load();
        // With two colours, excluding the current one leaves a single choice; Load may have given
        // a colour up to 4, which the first call replaces.
        Level.colorLimit = 2;
        Item item = At(0, 0);
        for (int i = 0; i < 10; i++)
        {
            int before = item.color;
            item.GenColor(-1, true);
            Assert.NotEqual(before, item.color);
        }
    }

    [Fact]
    public void Flower_MakesOneRandomRegularPieceSpecial()
    {
        Load();
        Paint();
        Run("flower 3 3");
        List<Item> items = Enumerable.Range(0, Level.maxCols)
            .SelectMany(col => Enumerable.Range(0, Level.maxRows).Select(row => At(col, row))).ToList();
        Item special = Assert.Single(items, item => item.currentType != ItemType.REGULAR);
        Assert.Equal(ItemsTypes.NONE, special.nextType);
        Assert.False(Level.DragBlocked);
    }

    [Fact]
    public void Flower_WhoseTargetAwakensWithNoOtherPieceFree_StopsHidden()
    {
        Load();
        // Every piece but the target is striped, so the target is the only one GetRandomItems can
        // offer.
        for (int col = 0; col < Level.maxCols; col++)
            for (int row = 0; row < Level.maxRows; row++)
                At(col, row).currentType = ItemType.VERTICAL_STRIPED;
        Item target = At(0, 0);
        target.currentType = ItemType.REGULAR;
        Program.Command("flower 3 3");
        // After one frame the flower is expected to have picked its target and marked it through
        // nextType.
        Engine.RunFrame();
        Assert.NotEqual(ItemsTypes.NONE, target.nextType);
        // Awakened, the target drops out of GetRandomItems, so no free piece is left.
        target.awaken = true;
        for (int i = 0; i < 10; i++)
            Engine.RunFrame();
        bool shown = Program.animation.GetComponent<SpriteRenderer>().enabled;
        // Ends a flight that would go on, so that it reaches no later test.
        UnityEngine.Object.Destroy(Program.animation);
        Assert.False(shown);
        Assert.Equal(ItemsTypes.NONE, target.nextType);
    }

    [Fact]
    public void Rocket_ClearsColumnZeroFromTheBottom_AndStartsAgainWhenEnabled()
    {
        Load();
        Paint();
        Program.Command("rocket");
        // After one frame only the bottom piece of column 0 is expected gone, as the rocket starts
        // below the last row.
        Engine.RunFrame();
        Assert.Null(At(0, Level.maxRows - 1));
        Assert.NotNull(At(0, Level.maxRows - 2));
        Engine.RunUntilIdle();
        for (int row = 0; row < Level.maxRows; row++)
        {
            Assert.Null(At(0, row));
            Assert.NotNull(At(1, row));
        }
        // Only the second flight's match check takes this run.
        At(1, 0).color = At(2, 0).color = At(3, 0).color = 9;
        Run("rocket");
        // (2,0) is the middle of the new run.
        Assert.Null(At(2, 0));
    }

    [Fact]
    public void FindMatches_TakesRunsOfThree_LeavesRunsOfTwo()
    {
        Load();
        Paint();
        At(0, 0).color = At(1, 0).color = At(2, 0).color = 7;
        At(5, 2).color = At(5, 3).color = At(5, 4).color = 8;
        // A run of two, which must survive.
        At(0, 6).color = At(1, 6).color = 9;
        Level.FindMatches();
        Assert.Null(At(2, 0));
        Assert.Null(At(5, 4));
        Assert.NotNull(At(3, 0));
        Assert.NotNull(At(0, 6));
        Assert.NotNull(At(1, 6));
    }

    [Fact]
    public void GetItemsAround_StaysInsideTheBoardAtACorner()
    {
        Load();
        // The neighbours of (0,0) come in the order of GetItemsAround's loops, column then row:
        // (0,1), (1,0), then the emptied (1,1) as null.
        At(1, 1).DestroyItem();
        Assert.Equal(new[] { At(0, 1), At(1, 0), null }, Level.GetItemsAround(Level.GetSquare(0, 0)));
    }
}
