/*
 * Checks recipe lookup by a list of parts and an instrument while mission 0 is playing, and checks
 * reading typed rows from a named sheet, which gives null when the sheet is absent.
 */
using System.Collections.Generic;
using Xunit;

/// <summary>
/// ItemsDB's recipe matching and the book's sheets, which every order and instrument rests on.
/// </summary>
public class RecipeTests : Scene
{
    [Fact]
    public void A_recipe_matches_its_parts_in_any_order_at_its_own_instrument_only()
    {
        Play(0);
        ItemsDB db = ItemsDB.Instance;

        // The part list does not have to follow the recipe's order: the tuned engine and a wheel
        // still match car_rally.
        Assert.Equal("car_rally", db.GetIngridientNameByReceipt(new List<string> { "tuned_engine", "wheel" }, "lift"));
        Assert.True(db.CheckIngridientByReceipt(new List<string> { "engine", "wheel" }, "lift"));
        Assert.False(db.CheckIngridientByReceipt(new List<string> { "engine", "wheel" }, "workbench"));
        Assert.False(db.CheckIngridientByReceipt(new List<string> { "wheel" }, "lift"));
        // One extra engine makes the lookup return null, so the number of each part has to match,
        // not only the set of names.
        Assert.Null(db.GetIngridientNameByReceipt(new List<string> { "wheel", "engine", "engine" }, "lift"));
        // Assert.Equal on arrays also compares order, so the parts have to come back in exactly
        // this sequence.
        Assert.Equal(new[] { "wheel", "engine", "tuned_engine", "painted_wheel" }, db.GetInteractableIngridients("lift"));
        Assert.Equal(new[] { "engine" }, db.GetInteractableIngridients("workbench"));
    }

    [Fact]
    public void A_sheet_gives_its_rows_and_a_missing_sheet_gives_null()
    {
        Part[] parts = LANRIDORCloud.ReadSheet<Part>("Sheets", "Parts");

        Assert.Equal(2, parts.Length);
        // Rows come back in sheet order: row 0 has count 12, and row 1 is the nut weighing 1.25.
        Assert.Equal("nut", parts[1].name);
        Assert.Equal(12, parts[0].count);
        Assert.Equal(1.25f, parts[1].weight);
        Assert.Null(LANRIDORCloud.ReadSheet<Part>("Sheets", "Missing"));
    }

    public class Part
    {
        public string name;
        public int count;
        public float weight;
    }
}
