using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each part of the game is played through the host's scenes and frame loop, as the program runs it.
public class GameTests {
    /// <summary>
    /// With no active object named Field, Find gives null and this throws.
    /// </summary>
    private static Field Field { get { return GameObject.Find("Field").GetComponent<Field>(); } }

    private static string Run(params string[] lines) {
        foreach (string line in lines) {
            GameHost.RunLine(line);
        }
        return GameHost.Describe();
    }

    private static Farmer StartRound(int seed) {
        GameHost.Start(SceneNames.Gameplay, seed);
        return GetFarmer(0);
    }

    /// <summary>
    /// Index 0 gives the cow farmer and any other index the pig farmer, each named with
    /// Instantiate's (Clone) suffix.
    /// </summary>
    private static Farmer GetFarmer(int index) {
        return GameObject.Find(index == 0 ? "CowFarmer(Clone)" : "PigFarmer(Clone)").GetComponent<Farmer>();
    }

    /// <summary>
    /// First throws when no soil tile has a crop, so callers first wait past the spawn at about 1.1
    /// seconds.
    /// </summary>
    private static FieldTile FirstCropTile() {
        return Field.SoilTiles.First(tile => tile.HasCrop);
    }

    /// <summary>
    /// Tiles is two-dimensional, so Cast flattens it before counting the tiles with an animal.
    /// </summary>
    private static int AnimalCount() {
        return Field.Tiles.Cast<FieldTile>().Count(tile => tile.GetOccupantByType(EntityType.Animal) != null);
    }

    // Steps the farmer to the tile with its keys: rows first, columns first when heading for row 0.
    private static void Walk(Farmer farmer, int col, int row) {
        string[] keys = farmer.PlayerIndex == 0 ? new[] { "W", "S", "A", "D" } : new[] { "UpArrow", "DownArrow", "LeftArrow", "RightArrow" };
        // At most 12 presses. From (0,2) to (3,0) the target row is 0, so D goes three times, then
        // S twice.
        for (int i = 0; i < 12 && (farmer.Tile.Col != col || farmer.Tile.Row != row); i++) {
            bool vertical = farmer.Tile.Row != row && (row > 0 || farmer.Tile.Col == col);
            GameHost.RunLine(vertical ? keys[farmer.Tile.Row < row ? 0 : 1] : keys[farmer.Tile.Col < col ? 3 : 2]);
        }
        Assert.Equal((col, row), (farmer.Tile.Col, farmer.Tile.Row));
    }

    // Player 1 sends the Special across a row holding a crop, with player 2 at the row's far end.
    private static FieldTile SummonOverCrop(Farmer p1) {
        // By 1.2 seconds the first crop has spawned.
        Run("wait 1.2");
        FieldTile tile = FirstCropTile();
        Walk(p1, 0, tile.Row);
        Walk(GetFarmer(1), 6, tile.Row);
        // A third of the full bar is enough for R, player 1's summon key, to go off.
        p1.GainEnergy(Farmer.MAX_ENERGY / 3f);
        GameHost.RunLine("R");
        return tile;
    }

    [Fact]
    public void Title_ShowsAPagePerStartPressThenOpensCharacterSelect() {
        GameHost.Start(SceneNames.Title, null);
        Assert.Contains("sounds: Music/bgm_menu", GameHost.Describe());
        // An immediate press shows no page; one a second later shows Page1.
        Assert.Contains("page: -", Run("Return"));
        Assert.Contains("page: Page1", Run("wait 1", "Return"));
        // A second press within a second of the last page is ignored, as a held gamepad Start is.
        Assert.Contains("page: Page2", Run("wait 1", "Return", "Return"));
        Assert.Contains("page: Page3", Run("wait 1", "Return"));
        Assert.Contains("[CharacterSelectScene]", Run("wait 1", "Return"));
    }

    [Fact]
    public void RoundStart_PlacesDefaultFarmersWiresHudAndStartsTimer() {
        StartRound(1);
        string view = GameHost.Describe();
        // Each player starts with $0 of a $100 goal and three hearts, with the clock at 150.
        Assert.Contains("time 150 | P1 $0 / $100 hearts 3", view);
        Assert.Contains("icon CowIcon | P2 $0 / $100 hearts 3", view);
        Assert.Contains("1,, ,,, ... ... ... ,,, 2,,", view);
        Assert.Contains("sounds: Music/bgm_game", view);
        Assert.Contains("time 149", Run("wait 1"));
    }

    [Fact]
    public void Moving_StepsOnceAPressAndRepeatsWhileHeld() {
        Farmer p1 = StartRound(1);
        Assert.Contains("sfx_farmer_move", Run("D for 0.3"));
        Assert.True(Field.Tiles[1, 2].IsOccupied);
        Assert.False(Field.Tiles[0, 2].IsOccupied);
        // Holding D for 0.85 seconds from column 0 reaches column 4: one step on the press, then
        // three repeats.
        Run("A", "D for 0.85");
        Assert.Equal(4, p1.Tile.Col);
    }

    [Fact]
    public void Moving_IsRefusedAtEdgesOnRivalGrassOnOccupiedAndClosedTiles() {
        Farmer p1 = StartRound(1);
        Farmer p2 = GetFarmer(1);
        Assert.DoesNotContain("sfx_farmer_move", Run("A"));
        Assert.Equal(0, p1.Tile.Col);
        Walk(p1, 4, 1);
        Run("D", "S");
        Assert.Equal((4, 1), (p1.Tile.Col, p1.Tile.Row));
        Walk(p2, 5, 1);
        // Player 1 holds (4,1), so player 2's step left is refused.
        Run("LeftArrow");
        Assert.Equal(5, p2.Tile.Col);
    }

    [Fact]
    public void Crops_SpawnOnFreeSoilAndGrowThroughTheirPhases() {
        StartRound(1);
        Run("wait 0.9");
        Assert.DoesNotContain(Field.SoilTiles, tile => tile.HasCrop);
        Run("wait 0.2");
        Crop crop = FirstCropTile().Crop;
        Assert.Equal(CropPhase.Sprouting, crop.Phase);
        // The crop is Budding 6.3 seconds after the start, with its Fill scaled to about 0.28.
        Run("wait 5.2");
        Assert.Equal(CropPhase.Budding, crop.Phase);
        Assert.InRange(ObjectUtils.GetChildByName(crop.transform, "Fill").localScale.x, 0.27f, 0.29f);
        // Eleven more seconds bring Ripening and three more Wilting; after a further 60, eight
        // soil tiles hold crops.
        Run("wait 11");
        Assert.Equal(CropPhase.Ripening, crop.Phase);
        Run("wait 3");
        Assert.Equal(CropPhase.Wilting, crop.Phase);
        Run("wait 60");
        Assert.Equal(8, Field.SoilTiles.Count(tile => tile.HasCrop));
    }

    [Fact]
    public void Crops_WateringBringsPhasesForwardOnePhaseAFrameAndWiltedOnesAreRemoved() {
        Farmer p1 = StartRound(1);
        Run("wait 1.1");
        FieldTile tile = FirstCropTile();
        // With the watering gain it is Budding 2.1 seconds later, though not yet after 1.
        tile.Crop.Grow(Crop.GROWTH_GAIN_FROM_WATERING);
        Run("wait 1");
        Assert.Equal(CropPhase.Sprouting, tile.Crop.Phase);
        Run("wait 1.1");
        Assert.Equal(CropPhase.Budding, tile.Crop.Phase);
        // After a gain of 20, each 0.05-second wait shows just the next phase.
        tile.Crop.Grow(20f);
        Run("wait 0.05");
        Assert.Equal(CropPhase.Ripening, tile.Crop.Phase);
        Run("wait 0.05");
        Assert.Equal(CropPhase.Wilting, tile.Crop.Phase);
        Walk(p1, tile.Col - 1, tile.Row);
        Assert.Contains("SFX/sfx_crop_remove", Run("F", "wait 0.5"));
        Assert.False(tile.HasCrop);
    }

    [Fact]
    public void Tending_WatersFertilizesAndHarvestsARipeCropForMoney() {
        Farmer p1 = StartRound(1);
        Run("wait 1.2");
        FieldTile tile = FirstCropTile();
        Walk(p1, tile.Col - 1, tile.Row);
        Assert.Contains("sfx_farmer_water", Run("F", "wait 0.6"));
        Assert.True(p1.Energy > Farmer.ENERGY_GAIN_FROM_WATERING);
        // Half-second waits, at most ten, until the crop leaves Sprouting; fertilizing follows.
        for (int i = 0; i < 10 && tile.Crop.Phase == CropPhase.Sprouting; i++) {
            Run("wait 0.5");
        }
        float energy = p1.Energy;
        Assert.Contains("sfx_farmer_fertilize", Run("F", "wait 0.6"));
        Assert.True(p1.Energy > energy + Farmer.ENERGY_GAIN_FROM_FERTILIZING);
        for (int i = 0; i < 30 && tile.Crop.Phase == CropPhase.Budding; i++) {
            Run("wait 0.5");
        }
        // On harvest, money rises at once, while the crop stays for a second and then goes.
        string view = Run("F", "wait 0.6");
        Assert.True(p1.Money > 0);
        Assert.Contains($"P1 ${p1.Money} / $100", view);
        Assert.True(tile.HasCrop);
        Run("wait 1");
        Assert.False(tile.HasCrop);
    }

    [Fact]
    public void LostAndFound_SearchFindsAnItemThatIsCarriedAndDeliveredForMoney() {
        Farmer p1 = StartRound(1);
        Run("D");
        // Searches from column 1 a second apart until an Item sits under player 1; the item is
        // inactive while carried.
        for (int i = 0; i < 10 && p1.GetComponentInChildren<Item>() == null; i++) {
            Run("F", "wait 1");
        }
        Item item = p1.GetComponentInChildren<Item>();
        Assert.False(item.gameObject.activeSelf);
        Walk(p1, 3, 0);
        Assert.Contains("sfx_farmer_found_lost_item", GameHost.Describe());
        Assert.True(p1.Money > 0);
        Assert.True(item.gameObject.activeSelf);
        Run("wait 1");
        // A destroyed object equals null under Object's operator, so this checks that the
        // delivered item was destroyed.
        Assert.True(item == null);
    }

    [Fact]
    public void LostAndFound_OnlyTheTrailingFarmerFindsWhenFarApart() {
        Farmer p1 = StartRound(2);
        Farmer p2 = GetFarmer(1);
        for (int i = 0; i < 3; i++) {
            p1.Collect(ItemType.GoldBar);
        }
        Run("D", "LeftArrow", "wait 1");
        // Player 1 leads after three gold bars; both then search eight times with F and K, and
        // only player 2 finds an item.
        for (int i = 0; i < 8; i++) {
            Run("F K", "wait 1");
        }
        Assert.Null(p1.GetComponentInChildren<Item>());
        Assert.NotNull(p2.GetComponentInChildren<Item>());
    }

    [Fact]
    public void Fighting_HitsCostHeartsAndAFallenFarmerReturnsAfterEightSeconds() {
        Farmer p1 = StartRound(1);
        Farmer p2 = GetFarmer(1);
        Walk(p1, 4, 2);
        // Player 2 steps from column 6 to stand beside player 1, and each F then costs it a heart.
        Run("LeftArrow");
        Assert.Contains("P2 $0 / $100 hearts 2", Run("F", "wait 1"));
        Run("F", "wait 1", "F", "wait 1");
        Assert.False(p2.IsAlive);
        // Player 2 is still down after 7 seconds and back with full hearts 1.2 seconds later.
        Run("wait 7");
        Assert.False(p2.IsAlive);
        Assert.Contains("P2 $0 / $100 hearts 3", Run("wait 1.2"));
        Assert.Equal(Farmer.MAX_HEALTH, p2.Health);
    }

    [Fact]
    public void Fighting_NoDamageWhileHurtAndNoMovesWhileDown() {
        StartRound(1);
        Farmer p2 = GetFarmer(1);
        p2.TakeDamage(1);
        // A second hit at once is ignored, while hits 0.7 seconds apart land.
        p2.TakeDamage(1);
        Assert.Equal(2, p2.Health);
        Run("wait 0.7");
        p2.TakeDamage(1);
        Run("wait 0.7");
        p2.TakeDamage(1);
        // At 0 health the step left is refused, and more damage keeps health at 0.
        Run("LeftArrow");
        Assert.Equal(6, p2.Tile.Col);
        p2.TakeDamage(1);
        Assert.Equal(0, p2.Health);
    }

    [Fact]
    public void Summons_SpecialAnimalEatsACropLeavesItsProductHurtsTheRivalAndLeaves() {
        Farmer p1 = StartRound(1);
        FieldTile tile = SummonOverCrop(p1);
        Assert.Contains("sfx_farmer_summon", GameHost.Describe());
        Assert.True(p1.Energy < Farmer.MAX_ENERGY / 3f);
        Assert.NotNull(Field.Tiles[1, tile.Row].GetOccupantByType(EntityType.Animal));
        // Eight seconds on, the crop is eaten, a milk bottle is left, player 2 is one heart down
        // and no animals remain.
        Run("wait 8");
        Assert.False(tile.HasCrop);
        Assert.Equal(ItemType.MilkBottle, tile.Item.Type);
        Assert.Equal(2, GetFarmer(1).Health);
        Assert.Equal(0, AnimalCount());
    }

    [Fact]
    public void Summons_SuperSpendsTheFullBarOnAnAnimalPerRow() {
        Farmer p1 = StartRound(1);
        p1.GainEnergy(Farmer.MAX_ENERGY - 1f);
        // One short of full, G summons nothing; after a second, every row but one gets an animal.
        Run("G");
        Assert.Equal(0, AnimalCount());
        Run("wait 1", "G");
        Assert.Equal(Field.NUM_ROWS - 1, AnimalCount());
        Assert.True(p1.Energy < 1f);
    }

    [Fact]
    public void PickUpItems_AFarmerSteppingOntoAProductCollectsItForMoney() {
        Farmer p1 = StartRound(1);
        FieldTile tile = SummonOverCrop(p1);
        Run("wait 8");
        Farmer p2 = GetFarmer(1);
        Walk(p2, tile.Col, tile.Row);
        // Money counts at once, and the HUD shows it after a second.
        Assert.True(p2.Money > 0);
        Assert.False(tile.HasPickUpItem);
        Assert.Contains($"P2 ${p2.Money} / $100", Run("wait 1"));
    }

    [Fact]
    public void RoundEnd_TimerEndsTheRoundWithTheWinnerPopupThenStartOpensCredits() {
        StartRound(1);
        // With both players at $0 when time runs out, the popup reads a tie.
        string view = Run("wait 151");
        Assert.Contains("time 0", view);
        Assert.Contains("winner: Tied game!", view);
        Assert.Contains("Music/fanfare_victory", view);
        Assert.Contains("[CreditsScene]", Run("Return"));
    }

    [Fact]
    public void RoundEnd_MoneyGoalEndsTheRoundAndTheLeaderWins() {
        Farmer p1 = StartRound(1);
        // Four gold bars reach the goal; in the restarted round a single wallet leaves player 2
        // ahead at time-out.
        for (int i = 0; i < 4; i++) {
            p1.Collect(ItemType.GoldBar);
        }
        Assert.Contains("winner: Player 1 wins!", Run("wait 1.1"));
        StartRound(1);
        GetFarmer(1).Collect(ItemType.Wallet);
        Assert.Contains("winner: Player 2 wins!", Run("wait 151"));
    }

    [Fact]
    public void Hud_ShowsEnergyWithItsColourMoneyAndHearts() {
        Farmer p1 = StartRound(1);
        // A cell phone gives $20 and a hit costs a heart; at 130 on the clock both players show
        // energy 0.50.
        p1.Collect(ItemType.CellPhone);
        p1.TakeDamage(1);
        string view = Run("wait 19.95");
        Assert.Contains("time 130 | P1 $20 / $100 hearts 2 energy 0.50 RGB(0.75, 1.00, 0.00) icon CowIcon", view);
        Assert.Contains("P2 $0 / $100 hearts 3 energy 0.50", view);
    }
}
