/*
 * Checks the rules beneath the jobs, using the JobTests helpers imported through using static. The
 * rules cover refused or lost crafts, the bag grid layout, pulses, double triggers, attack delay,
 * weapon exclusion, building placement and the red flash. Each test starts from Play or
 * StartBuilding, so none relies on another's state.
 */
using System.Linq;
using Survival;
using UnityEngine;
using Xunit;
using static JobTests;

/// <summary>
/// The rules and branches that the jobs rest on.
/// </summary>
public class RuleTests
{
    [Fact]
    public void CraftingIsRefusedWhenShortOrBusyAndLostWhenTheBagCloses()
    {
        Play("walk wood1", "walk wood2", "click bag");
        // Two wood is short of the three a bonfire needs, so the field isn't green and the click
        // starts nothing.
        Assert.False(Green(Game.Instance.bag.bonfireFieldBackground.color));
        Do("click craftBonfire");
        Assert.False(Game.Instance.bag.craftBar.activeSelf);
        Assert.Equal(2, Count(Items.ItemTipe.Wood));
        // A torch takes one wood at once. The second click, made while that craft runs, is
        // refused, so one wood stays.
        Do("click craftTorch", "click craftTorch");
        Assert.Equal(1, Count(Items.ItemTipe.Wood));
        // Closing the bag 60 frames in drops the craft. 120 more frames give no torch, and the
        // wood isn't returned.
        Do("frames 60", "click closeBag", "click bag", "frames 120");
        Assert.Equal(0, Count(Items.ItemTipe.Torch));
        Assert.Equal(1, Count(Items.ItemTipe.Wood));
    }

    [Fact]
    public void BagGridHasFourColumnsAndHidesEmptyTypesAndSingleCounts()
    {
        Play("walk food", "walk torch", "walk pickaxe", "walk axe", "walk bow", "walk wood1", "walk wood2", "click bag");
        // Six types are in the bag, every single count is blank, and the two woods show "2".
        Assert.Equal(new[] { "", "", "", "", "", "2" }, Game.Instance.bag.BagItems.gameObject.GetComponentsInChildren<BagUIItem>().Select(item => item.countLabel.text));
        Do("select Meat", "click use", "click bag");
        // After the meat is eaten, five slots remain. Slots sit 90 apart across and 100 down, four
        // to a row: slot 1 is at x 40 + 90 = 130, and slot 4 starts the second row back at x 40, y
        // -80 - 100 = -180.
        var slots = Game.Instance.bag.BagItems.gameObject.GetComponentsInChildren<BagUIItem>().Select(item => ((RectTransform)item.transform).anchoredPosition).ToList();
        Assert.Equal(5, slots.Count);
        Assert.Equal(new Vector2(130f, -80f), slots[1]);
        Assert.Equal(new Vector2(40f, -180f), slots[4]);
    }

    [Fact]
    public void OnlyTheFirstPickupOfATypeMakesTheBagPulse()
    {
        // The second wood comes after the bag was opened, so it causes no pulse. The food is a new
        // type and does pulse.
        Play("walk wood1", "click bag", "click closeBag", "walk wood2");
        Assert.False(Game.Instance.bagButton.GetComponent<UITween>().Enabled);
        Do("walk food");
        Assert.True(Game.Instance.bagButton.GetComponent<UITween>().Enabled);
    }

    [Fact]
    public void FoodReachedByTwoTriggersCountsOnce()
    {
        Play();
        // A second collider on the player could reach the food twice, yet the food still adds one
        // meat.
        Player.gameObject.AddComponent<SphereCollider>();
        Do("walk food");
        Assert.Equal(1, Count(Items.ItemTipe.Meat));
    }

    [Fact]
    public void AttackWaitsForItsDelayAndLockedWeaponsStayAway()
    {
        // The second attack, 20 frames after the first, falls inside the delay, so the oak still
        // shows a single hit.
        Play("walk axe", "click bag", "select Axe", "click use", "go oak", "click attack", "frames 20", "click attack", "frames 30");
        Assert.InRange(GameObject.Find("oak").GetComponent<Survival.Tree>().HP, 50f - 24f, 50f - 16f);
        // A bow set straight into the bag without being picked up can't be equipped, so the axe
        // stays in hand.
        Player.bag.SetItemCount(Items.ItemTipe.Bow, 1);
        Do("click bag", "select Bow", "click use");
        Assert.True(Player.axe.model.activeSelf);
        Assert.False(Player.bow.model.activeSelf);
    }

    [Fact]
    public void TorchAndBowExcludeEachOther()
    {
        // Lighting the torch hides the bow, and using the bow puts the torch out.
        Play("walk torch", "walk bow", "click bag", "select Bow", "click use", "click bag", "select Torch", "click use", "click torch");
        Assert.True(Player.torch.activeSelf);
        Assert.False(Player.bow.model.activeSelf);
        Do("click bag", "select Bow", "click use");
        Assert.False(Player.torch.activeSelf);
        Assert.True(Player.bow.model.activeSelf);
    }

    [Fact]
    public void BuildingNeedsAGentleSlopeNearbyAndIgnoresTheCorners()
    {
        StartBuilding();
        // Touches at 640,340, 1250,700 and 1250,20 place no highlight. A touch at 640,100 gives
        // green, while on the cliff the highlight is red and the OK button is hidden.
        Do("touch 640 340");
        Assert.Null(GameObject.Find("___BonfireHighlighted"));
        Do("touch 1250 700", "touch 1250 20");
        Assert.Null(GameObject.Find("___BonfireHighlighted"));
        Assert.Contains("___BonfireHighlighted green", Do("touch 640 100"));
        Assert.Contains("___BonfireHighlighted red", Do("release", "go cliff", "touch 640 360"));
        Assert.False(Game.Instance.buildingOKButton.gameObject.activeSelf);
        // Cancel and escape both leave Building for Game and remove the highlight.
        Do("click cancel");
        Assert.Null(GameObject.Find("___BonfireHighlighted"));
        Assert.Equal(Game.GameState.Game, Game.Instance.state);
        Do("click bag", "select Bonfire", "click use", "key escape");
        Assert.Equal(Game.GameState.Game, Game.Instance.state);
    }

    [Fact]
    public void RedFlashFadesDownToAFloorThatRisesAsHealthFalls()
    {
        Play();
        // A 10 point hit flashes at alpha 0.5, which fades to 0 within 70 frames at 90 health.
        Player.GetHit(10f);
        Assert.Equal(0.5f, Game.Instance.redRect.color.a, 3);
        Do("frames 70");
        Assert.Equal(0f, Game.Instance.redRect.color.a);
        // After 200 frames the alpha rests at 0.5 - health/maxHealth, for example 0.3 at 20 of
        // 100. Health is read after the frames because it changes meanwhile.
        Player.GetHit(70f);
        Do("frames 200");
        Assert.Equal(0.5f - Player.Health / Player.maxHealth, Game.Instance.redRect.color.a, 3);
    }
}
