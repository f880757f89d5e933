/*
 * Exercises the inventory panel through key frames, clicks and hovers: the i key opens it, the
 * entries shown choose the tank's weapon, and the tests read the visible list, the row transforms,
 * the cursor lock and the shooting state. Two input modes are covered: a press-and-click mode
 * picked by a PlayerPrefs value, and the default hold mode, where letting go of the key equips and
 * closes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class InventoryTests : Play
{
    void PressAndClick()
    {
        Build();
        // Without this preference the tests run in the default mode seen in the hold test below,
        // where releasing the key closes the list.
        PlayerPrefs.SetString("Inventory Preference", "Press and Click");
    }

    [Fact]
    public void PressAndClickOpensAndAClickEquips()
    {
        PressAndClick();
        Engine.Frame("i");
        Assert.True(scene.inventory.open);
        Assert.False(scene.barrel.scoped);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        // The key is up in this frame, yet the list must stay open, unlike in the hold mode.
        Engine.Frame();
        Assert.True(scene.inventory.open);
        scene.Entry(2).ClickOn();
        Engine.Frame();
        Assert.Equal(2, scene.shooting.weapon);
        Assert.False(scene.state.inventoryOpen);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        // Press, release and press again: the second press shuts the list instead of reopening it.
        Engine.Frame("i");
        Engine.Frame();
        Engine.Frame("i");
        Assert.False(scene.inventory.open);
    }

    [Fact]
    public void OpeningDropsTheChargeAndNoChargeBuildsWhileOpen()
    {
        PressAndClick();
        Frames(20, "mouse 0");
        // The list opens while the button is still held, so the 20 frames of charge are dropped,
        // the 10 held frames after it add none, and the release that follows fires nothing.
        Engine.Frame("mouse 0", "i");
        Frames(10, "mouse 0");
        Engine.Frame();
        Assert.Equal(0, scene.shooting.power);
        Assert.Empty(Projectiles());
    }

    [Fact]
    public void HoldOpensAndReleaseEquipsTheLastEntryHovered()
    {
        Build();
        Engine.Frame("i");
        Assert.True(scene.inventory.open);
        Engine.Frame("i");
        // Both hovers fall inside one held frame, and only the later one, entry 3, counts when the
        // key is let go.
        scene.Entry(1).HoverOver();
        scene.Entry(3).HoverOver();
        Engine.Frame();
        Assert.Equal(3, scene.shooting.weapon);
        Assert.False(scene.inventory.open);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void TheListShowsEachWeaponWithAmmoAndKeepsItsCountCurrent()
    {
        Build(mode: GameControl.GameMode.Versus);
        scene.inventory.WeaponCount = new[] { 3, 0, 2, -1 };
        Frames(2, "i");
        // Weapon 1, with a count of 0, is left out, and the -1 of the custom weapon shows no count
        // after its name.
        Assert.Equal(new[] { "Cannon x3", "Burst Rifle x2", "Custom Weapon " }, scene.Shown());
        Transform row = scene.itemList.transform.Find("Divider");
        Assert.Equal(-92.5f, row.localPosition.y);
        // Weapon 2 sits second in the row because the empty weapon 1 is skipped, which gives an x
        // one 75 step past -335.7.
        Assert.Equal(-335.7f + 75, scene.Entry(2).transform.localPosition.x, 3);
        scene.inventory.WeaponCount[0] = 1;
        Engine.Frame("i");
        Assert.Equal("Cannon x1", scene.Shown()[0]);
    }

    [Fact]
    public void ElevenWeaponsMakeTwoRowsAndReopeningRebuildsTheList()
    {
        Build();
        GameControl.WeaponList = Enumerable.Repeat(GameControl.WeaponList[0], 11).ToArray();
        scene.inventory.WeaponCount = Enumerable.Repeat(-1, 11).ToArray();
        Frames(2, "i");
        // Rows step down by 92.5 each, and the first row takes ten entries while the eleventh
        // starts the second.
        Assert.Equal(new[] { -92.5f, -185f }, scene.itemList.transform.Cast<Transform>().Select(row => row.localPosition.y));
        Assert.Equal(new[] { 10, 1 }, scene.itemList.transform.Cast<Transform>().Select(row => row.Cast<Transform>().Count()));

        Engine.Frame();
        // The release above closes the list in hold mode, and with ten zero counts the reopened
        // list holds only the third copy, still named Cannon because every entry repeats weapon 0.
        scene.inventory.WeaponCount = new[] { 0, 0, 4, 0, 0, 0, 0, 0, 0, 0, 0 };
        Frames(2, "i");
        Assert.Equal(new[] { "Cannon x4" }, scene.Shown());
    }

    [Fact]
    public void TheWheelScrollsTheOpenListOnlyWhileItTurns()
    {
        Build();
        Frames(2, "i");
        // A wheel turn of -1 lifts the list by 10, a still wheel must leave it there, and +1
        // brings it back to 0.
        Engine.Frame(-1, "i");
        Assert.Equal(10, scene.itemList.transform.localPosition.y, 3);
        Engine.Frame("i");
        Assert.Equal(10, scene.itemList.transform.localPosition.y, 3);
        Engine.Frame(1, "i");
        Assert.Equal(0, scene.itemList.transform.localPosition.y, 3);
    }
}
