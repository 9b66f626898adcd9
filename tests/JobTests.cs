/*
 * Plays the survival game end to end, one test per job. Program.Start loads the scenes, and
 * Program.Run takes one text command such as "walk food", "click bag", "frames 60" or "touch 640
 * 100" and returns a status line. The tests then read the outcome straight off the singletons
 * PlayerController.Instance, Game.Instance and MusicPlayer.Instance. Play and Do wrap those two
 * calls, while Count and Green turn bag counts and colors into plain values. Every test starts
 * over through Program.Start, but the singletons and Engine.scene are shared by all tests, so
 * parallel runs are turned off for the whole assembly.
 */
using System.Linq;
using Example;
using Survival;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of ../shared/JOBS.md, played through the example's scenes and commands.
/// </summary>
public class JobTests
{
    internal static PlayerController Player
    {
        get { return PlayerController.Instance; }
    }

    /// <summary>
    /// Loads the game, presses start and runs the commands.
    /// </summary>
    internal static string Play(params string[] commands)
    {
        // Start comes first so each test begins from a freshly loaded game. The start press then
        // moves the state from None to Game, as StartAndLoading checks.
        Program.Start();
        // Only the last command's status line is returned, and the sound and highlight checks look
        // into that line.
        return Do(new[] { "click start" }.Concat(commands).ToArray());
    }

    /// <summary>
    /// A command whose status line lacks " time=" fails the test at once, so a misspelled or
    /// refused command can't pass unnoticed. With no commands the result is "".
    /// </summary>
    internal static string Do(params string[] commands)
    {
        string line = "";
        foreach (string command in commands)
        {
            line = Program.Run(command);
            Assert.Contains(" time=", line);
        }
        return line;
    }

    /// <summary>
    /// Counts what is in the player's bag, not what the bag panel on screen shows.
    /// </summary>
    internal static int Count(Items.ItemTipe type)
    {
        return Player.bag.GetItemCount(type);
    }

    /// <summary>
    /// A highlighted background is told apart by hue alone. The result is true when the green
    /// channel beats red, so a green tint passes, while red or white (equal channels) does not.
    /// </summary>
    internal static bool Green(Color color)
    {
        return color.g > color.r;
    }

    [Fact]
    public void StartAndLoading()
    {
        // Before the start press, loadingBar=0.50 shows the loading scene was passed through, the
        // game sits in state None with time stopped, and the last line names no GUI.
        var lines = Program.Start();
        Assert.Contains(lines, line => line.Contains("loadingBar=0.50"));
        Assert.Equal(Game.GameState.None, Game.Instance.state);
        Assert.Equal(0f, Time.timeScale);
        Assert.DoesNotContain("GUI", lines.Last());
        Do("click start");
        Assert.Equal(Game.GameState.Game, Game.Instance.state);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Game.Instance.gameGUI.activeSelf);
    }

    [Fact]
    public void PauseAndResume()
    {
        // Escape pauses the game, and a second escape resumes it. The pause and resume buttons
        // make the same round trip.
        Play("key escape");
        Assert.Equal(Game.GameState.Pause, Game.Instance.state);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Game.Instance.pauseGUI.activeSelf);
        Do("key escape");
        Assert.Equal(Game.GameState.Game, Game.Instance.state);
        Do("click pause", "click resume");
        Assert.Equal(Game.GameState.Game, Game.Instance.state);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Map()
    {
        Play();
        // Before the map is picked up, its button doesn't exist. The raw Program.Run reply is
        // checked here instead of going through Do's " time=" check.
        Assert.StartsWith("no button", Program.Run("click map"));
        // Picking up the map makes its button pulse. Opening the map stops the pulse and freezes
        // time, the same way pause does.
        Do("walk map");
        UITween pulse = Game.Instance.mapButton.GetComponent<UITween>();
        Assert.True(pulse.Enabled);
        Do("click map");
        Assert.Equal(Game.GameState.Map, Game.Instance.state);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(pulse.Enabled);
        Do("key escape");
        Assert.Equal(Game.GameState.Game, Game.Instance.state);
        Do("click map", "click closeMap");
        Assert.Equal(Game.GameState.Game, Game.Instance.state);
    }

    [Fact]
    public void BagAndUsingItems()
    {
        Play("walk food", "walk wood1", "walk wood2", "walk axe", "click bag");
        Assert.Equal(Game.GameState.Bag, Game.Instance.state);
        BagUIItem[] slots = Game.Instance.bag.BagItems.gameObject.GetComponentsInChildren<BagUIItem>();
        // Slots come back as Meat, Axe, Wood, which is not pickup order, since the wood was picked
        // up before the axe. A single item shows no count, and the two woods show "2".
        Assert.Equal(new[] { Items.ItemTipe.Meat, Items.ItemTipe.Axe, Items.ItemTipe.Wood }, slots.Select(slot => slot.type));
        Assert.Equal(new[] { "", "", "2" }, slots.Select(slot => slot.countLabel.text));
        // Starting from full health of 100, this leaves health at 50 and satiety at 0.3. Eating
        // the meat gives 0.3 + 0.6 = 0.9 satiety and 50 + 20 = 70 health, empties the meat and
        // closes the bag.
        Player.GetHit(50f);
        Player.Satiety = 0.3f;
        Do("select Meat");
        Assert.True(Green(slots[0].background.color));
        Assert.True(Game.Instance.bag.usingButton.activeSelf);
        Do("click use");
        Assert.Equal(0.9f, Player.Satiety, 3);
        Assert.Equal(70f, Player.Health, 3);
        Assert.Equal(0, Count(Items.ItemTipe.Meat));
        Assert.Equal(Game.GameState.Game, Game.Instance.state);
        Do("click bag", "select Axe", "click use");
        // Using the axe swaps the attack button's sprite to "axe" and shows the axe model.
        Assert.Equal("axe", Game.Instance.attackButtonSprite.sprite.name);
        Assert.True(Player.axe.model.activeSelf);
    }

    /// <summary>
    /// Three wood, the pickaxe out, and two stones mined from the rock.
    /// </summary>
    internal static void GatherForBonfire()
    {
        // Mining needs the pickaxe in hand. Each try attacks and then waits 60 frames, and the
        // loop stops at two stones or after 20 tries, so a missed hit can't hang the test.
        Play("walk wood1", "walk wood2", "walk wood3", "walk pickaxe", "click bag", "select Pickaxe", "click use", "go rock");
        for (int i = 0; i < 20 && Count(Items.ItemTipe.Stone) < 2; i++)
        {
            Do("click attack", "frames 60");
        }
        Assert.Equal(2, Count(Items.ItemTipe.Stone));
    }

    [Fact]
    public void Crafting()
    {
        GatherForBonfire();
        Do("click bag");
        Assert.True(Green(Game.Instance.bag.bonfireFieldBackground.color));
        // The bonfire recipe field turns green when the bag holds its 3 wood and 2 stone, listed
        // as "3" and "2". The materials are taken when crafting starts, not when it ends.
        Assert.Equal(new[] { "3", "2" }, Game.Instance.bag.bonfireField.gameObject.GetComponentsInChildren<BagUIItem>().Select(item => item.countLabel.text));
        Do("click craftBonfire");
        Assert.Equal(0, Count(Items.ItemTipe.Wood));
        Assert.Equal(0, Count(Items.ItemTipe.Stone));
        // After 118 frames the bar is about half full and no bonfire exists yet. 130 more frames
        // finish the craft, add one bonfire and hide the bar.
        Do("frames 118");
        Assert.Equal(0.5f, Game.Instance.bag.craftProgressBar.fillAmount, 1);
        Assert.Equal(0, Count(Items.ItemTipe.Bonfire));
        Do("frames 130");
        Assert.Equal(1, Count(Items.ItemTipe.Bonfire));
        Assert.False(Game.Instance.bag.craftBar.activeSelf);
    }

    /// <summary>
    /// A bonfire in the bag, used: the game is in Building.
    /// </summary>
    internal static void StartBuilding()
    {
        Play();
        // Puts the bonfire straight into the bag, skipping gathering and crafting.
        Player.bag.SetItemCount(Items.ItemTipe.Bonfire, 1);
        Do("click bag", "select Bonfire", "click use");
        Assert.Equal(Game.GameState.Building, Game.Instance.state);
    }

    [Fact]
    public void BuildingABonfire()
    {
        StartBuilding();
        // Touching screen point 640,100 shows a green highlighted bonfire and the OK button.
        // Pressing OK turns it into a real "___Bonfire" and uses up the bag's bonfire.
        Assert.Contains("___BonfireHighlighted green", Do("touch 640 100"));
        Assert.True(Game.Instance.buildingOKButton.gameObject.activeSelf);
        Do("release", "click ok");
        Assert.NotNull(GameObject.Find("___Bonfire"));
        Assert.Null(GameObject.Find("___BonfireHighlighted"));
        Assert.Equal(0, Count(Items.ItemTipe.Bonfire));
        Assert.Equal(Game.GameState.Game, Game.Instance.state);
    }

    [Fact]
    public void HealthHungerAndDeath()
    {
        Play();
        // Health drops from 100 to 50. Over the next 70 frames it regains 100/225 while satiety
        // loses 1/300, and the red flash is still visible.
        Player.GetHit(50f);
        Do("frames 70");
        Assert.Equal(50f + 100f / 225f, Player.Health, 3);
        Assert.Equal(1f - 1f / 300f, Player.Satiety, 4);
        Assert.True(Game.Instance.redRect.color.a > 0f);
        // With satiety nearly empty, 124 frames later the satiety bar pulses and health stands at
        // 50 + 200/225 - 5. That is another 100/225 regained and 5 lost to hunger.
        Player.Satiety = 0.001f;
        Do("frames 124");
        Assert.True(Game.Instance.satietyBarTweener.Enabled);
        Assert.Equal(50f + 200f / 225f - 5f, Player.Health, 3);
        // Once health falls below 30, the health bar is highlighted and pulses. Later the state
        // passes through Action, and 190 frames after that it reaches Lose.
        Do("frames 300");
        Assert.True(Player.Health < 30f);
        Assert.True(Game.Instance.healthBarHighlight.activeSelf);
        Assert.True(Game.Instance.healthBarTweener.Enabled);
        Do("frames 400");
        Assert.Equal(Game.GameState.Action, Game.Instance.state);
        Do("frames 190");
        Assert.Equal(Game.GameState.Lose, Game.Instance.state);
    }

    [Fact]
    public void LoseScreen()
    {
        Play();
        Player.GetHit(100f);
        Do("frames 190");
        Assert.Equal(Game.GameState.Lose, Game.Instance.state);
        Assert.True(Game.Instance.loseGUI.activeSelf);
        // Losing plays the music at full volume. Escape on the lose screen goes to MainMenu, while
        // restart goes through the Loading scene and, 5 frames later, reaches Game in state None,
        // waiting for a new start press.
        Assert.Equal(1f, MusicPlayer.Instance.source.volume);
        Assert.True(MusicPlayer.Instance.source.isPlaying);
        Do("key escape");
        Assert.Equal("MainMenu", Engine.scene);
        Play();
        Player.GetHit(100f);
        Do("frames 190", "click restart");
        Assert.Equal("Loading", Engine.scene);
        Do("frames 5");
        Assert.Equal("Game", Engine.scene);
        Assert.Equal(Game.GameState.None, Game.Instance.state);
    }

    [Fact]
    public void Melee()
    {
        Play("walk axe", "walk pickaxe", "click bag", "select Axe", "click use", "go oak", "click attack");
        Assert.Equal("axeAttack", Player.anim.state);
        Survival.Tree oak = GameObject.Find("oak").GetComponent<Survival.Tree>();
        Do("frames 20");
        // The oak starts at 50 HP, and one axe hit lands within 20 frames, taking 16 to 24. The
        // tree sound comes in the following 30 frames.
        Assert.InRange(oak.HP, 50f - 24f, 50f - 16f);
        Assert.Contains("sound=tree", Do("frames 30"));
        // Attacks every 50 frames until the oak is gone, at most 10 times. The dropped
        // "wood(Clone)" is then picked up as one wood.
        for (int i = 0; i < 10 && GameObject.Find("oak") != null; i++)
        {
            Do("click attack", "frames 50");
        }
        Do("walk wood(Clone)");
        Assert.Equal(1, Count(Items.ItemTipe.Wood));
        // Swinging at the food plays the attack sound. A hit on the wolf takes the same 16 to 24
        // from its 50 health, and one pickaxe hit leaves the rock's progress between 8 and 12.
        Assert.Contains("sound=attack", Do("go food", "click attack", "frames 20"));
        Animal wolf = GameObject.Find("wolf").GetComponent<Animal>();
        Assert.Contains("sound=bag", Do("go wolf", "frames 30", "click attack", "frames 20"));
        Assert.InRange(wolf.Health, 50f - 24f, 50f - 16f);
        Do("click bag", "select Pickaxe", "click use", "go rock", "frames 30", "click attack", "frames 20");
        Assert.InRange(GameObject.Find("rock").GetComponent<Stone>().progress, 8f, 12f);
    }

    [Fact]
    public void Bow()
    {
        Play("walk bow", "click bag", "select Bow", "click use", "go wolf", "frames 30", "click attack");
        // A bow shot puts one Arrow under arrowPos. 30 frames later the arrow is gone and the wolf
        // is left at 20 health.
        Assert.Single(Player.arrowPos.gameObject.GetComponentsInChildren<Arrow>());
        Do("frames 30");
        Assert.Equal(20f, GameObject.Find("wolf").GetComponent<Animal>().Health);
        Assert.Empty(Player.arrowPos.gameObject.GetComponentsInChildren<Arrow>());
        // Once the wolf has been shot, its enemy bar stays up with its name even while looking at
        // the food.
        Do("go food", "frames 30");
        Assert.True(Game.Instance.enemyBar.activeSelf);
        Assert.Equal("wolf", Game.Instance.enemyBarLabel.text);
    }

    [Fact]
    public void LookBars()
    {
        // Looking at a target shows that target's bar. The oak shows a full tree bar with its
        // name, the wolf shows its enemy bar, and the rock shows its stone bar. With no target
        // hurt, turning to the food leaves neither the stone nor the enemy bar up.
        Play("go oak");
        Assert.True(Game.Instance.treeBar.activeSelf);
        Assert.Equal("oak", Game.Instance.treeBarLabel.text);
        Assert.Equal(1f, Game.Instance.treeBarProgress.fillAmount);
        Do("go wolf");
        Assert.False(Game.Instance.treeBar.activeSelf);
        Assert.Equal("wolf", Game.Instance.enemyBarLabel.text);
        Do("go rock");
        Assert.True(Game.Instance.stoneBar.activeSelf);
        Do("go food");
        Assert.False(Game.Instance.stoneBar.activeSelf || Game.Instance.enemyBar.activeSelf);
    }

    [Fact]
    public void Torch()
    {
        Play("walk torch");
        // torchTime is cut to 1 so the burn fits in a few frames. Using the torch takes it out of
        // the bag and makes the torch button pulse.
        Player.torchTime = 1f;
        Do("click bag", "select Torch", "click use");
        Assert.True(Game.Instance.torchButton.GetComponent<UITween>().Enabled);
        Assert.Equal(0, Count(Items.ItemTipe.Torch));
        // 28 frames after lighting, the torch is on, its button fill is about half, and the flame
        // emits at 30.
        Do("click torch", "frames 28");
        Assert.True(Player.torch.activeSelf);
        Assert.Equal(0.5f, Game.Instance.torchButtonFilling.fillAmount, 1);
        Assert.Equal(30f, Player.torchScript.flame.emissionRate);
        Do("frames 32");
        // After burning out, the flame fades. The loop counts frames until emission reaches 0 and
        // expects 5 to 150 of them. It is capped at 200, so a flame that never fades fails the
        // test instead of hanging it, and emission stays 0 afterwards.
        int fading = 0;
        for (int i = 0; i < 200 && Player.torchScript.flame.emissionRate > 0f; i++)
        {
            fading++;
            Do("frames 1");
        }
        Assert.InRange(fading, 5, 150);
        Do("frames 60");
        Assert.Equal(0f, Player.torchScript.flame.emissionRate);
    }

    [Fact]
    public void Pickups()
    {
        Play("walk food");
        Assert.Equal(1, Count(Items.ItemTipe.Meat));
        // The first pickup makes the bag button pulse. The pickaxe pickup both enables the pickaxe
        // and counts it, one of two crystals shows "1/2", and the map pickup shows the map button.
        Assert.True(Game.Instance.bagButton.GetComponent<UITween>().Enabled);
        Do("walk wood1", "walk pickaxe", "walk torch", "walk crystal1", "walk map");
        Assert.Equal(1, Count(Items.ItemTipe.Wood));
        Assert.True(Player.pickaxe.isEnabled);
        Assert.Equal(1, Count(Items.ItemTipe.Pickaxe));
        Assert.Equal(1, Count(Items.ItemTipe.Torch));
        Assert.Equal("1/2", Game.Instance.crystalCount.text);
        Assert.True(Game.Instance.mapButton.gameObject.activeSelf);
    }

    [Fact]
    public void AdRewards()
    {
        Play();
        Player.GetHit(50f);
        Player.Satiety = 0.5f;
        // The health and satiety buttons refill to 100 and 1 without leaving Game or stopping the
        // music. At zero health, pressing the health button does not keep the game out of Lose.
        Do("click health");
        Assert.Equal(100f, Player.Health);
        Do("click satiety");
        Assert.Equal(1f, Player.Satiety);
        Assert.Equal(Game.GameState.Game, Game.Instance.state);
        Assert.True(MusicPlayer.Instance.source.isPlaying);
        Player.GetHit(100f);
        Do("click health", "frames 190");
        Assert.Equal(Game.GameState.Lose, Game.Instance.state);
    }

    [Fact]
    public void MusicAndSounds()
    {
        // Start reports music at 0.30 and the click sound. Each later check reads the sound of the
        // last command only.
        Assert.Contains("music=0.30 sound=click", Play());
        Assert.Contains("sound=food", Do("walk wood1"));
        Assert.Contains("sound=inventory", Do("click bag"));
        Assert.Contains("sound=paper", Do("click closeBag", "walk map", "click map"));
    }
}
