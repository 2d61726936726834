/*
 * Drives the game through Player.Run on the scenes that Scenes builds, and checks object names,
 * transforms, Image sprites, PlayerPrefs and the captured console text. Engine, Input, Scenes and
 * the game's statics are shared, so parallel runs are off and the constructor resets the static
 * settings that tests change. Each test starts with a load, which removes the objects that are not
 * kept. Positions are in world units, one canvas pixel being 1/72, so 20 is a 1440-pixel screen
 * width, and 60 frames make one second.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game, started through the player's scenes and commands.</summary>
public class GameTests
{
    /// <summary>
    /// The game's errors and log lines are asserted on as text.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        // A new writer per test, so log holds only this test's output.
        Console.SetOut(log);
        Scenes.Register();
        // Reset because the placement tests set this static.
        Scenes.debug = false;
        Application.platform = RuntimePlatform.LinuxPlayer;
        Engine.quit = false;
        // With first_start false the intro scroll is skipped, so autoscroll starts at 0 except
        // where a test turns it on.
        Intro(false);
    }

    /// <summary>The intro scroll's static, true as at a run's start.</summary>
    static void Intro(bool firstStart)
        => typeof(ChangeSlider).GetField("first_start", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, firstStart);

    /// <summary>
    /// Player.Run catches failures and prints them, so a bad command fails a test only through the
    /// assertions after it.
    /// </summary>
    static void Run(params string[] lines) => Array.ForEach(lines, Player.Run);

    static Transform Get(string name) => GameObject.Find(name)?.transform;

    static void At(float x, string name) => Assert.Equal(x, Get(name).position.x, 0.1f);

    static string Sprite(string name) => GameObject.Find(name).GetComponent<Image>().sprite.name;

    /// <summary>The items whose copies are in the scene.</summary>
    static string Worn() => string.Join(" ", Engine.objects.Select(o => o.name).Where(n => n.EndsWith("(Clone)")).Select(n => n.Replace("(Clone)", "")).Order());

    [Fact]
    public void Category_button_slides_the_pages_and_swaps_highlights()
    {
        Run("load \"Dress Up\"");
        Assert.Equal("btn-1-on", Sprite("menu-btn-1"));
        // 120 frames put List-2 at world 0 and List-1 at 20, and only button 2 shows its "-on"
        // sprite.
        Run("call \"Main Camera\" ChangeSl 1", "frames 120");
        At(0, "List-2");
        At(20, "List-1");
        Assert.Equal(["btn-1", "btn-2-on", "btn-3"], new[] { Sprite("menu-btn-1"), Sprite("menu-btn-2"), Sprite("menu-btn-3") });
    }

    [Fact]
    public void Page_switches_past_the_last_page_to_the_shown_page_or_during_the_incoming_half_are_ignored()
    {
        // Id 3 is past the three pages and logs an error; id 0 is the page already shown, and
        // List-1 stays exactly at 0.
        Run("load \"Dress Up\"", "call \"Main Camera\" ChangeSl 3", "call \"Main Camera\" ChangeSl 0", "frames 60");
        Assert.Contains("Слайдер с id = 3 не найден!", log.ToString());
        Assert.Equal(0f, Get("List-1").position.x);
        // The switch to page 3 comes 50 frames into the move to page 2 and is ignored: List-3
        // stays at 40 and button 3 keeps its plain sprite.
        Run("call \"Main Camera\" ChangeSl 1", "frames 50", "call \"Main Camera\" ChangeSl 2", "frames 100");
        At(0, "List-2");
        Assert.Equal(40f, Get("List-3").position.x);
        Assert.Equal("btn-3", Sprite("menu-btn-3"));
    }

    [Fact]
    public void An_empty_highlight_sprite_stops_Start()
    {
        var build = Engine.scenes["Dress Up"];
        // Frame runs the builder before the loading frame's StartScripts, so the sprite is already
        // missing when Start runs.
        Engine.scenes["Broken"] = () =>
        {
            build();
            GameObject.Find("Main Camera").GetComponent<ChangeSlider>().img[1] = null;
        };
        Run("load Broken");
        Assert.Contains("Слетели спрайты id = 1", log.ToString());
        Assert.Equal("btn-1", Sprite("menu-btn-1"));
    }

    [Fact]
    public void Intro_scroll_runs_on_the_first_load_only()
    {
        Intro(true);
        Run("load \"Dress Up\"");
        // The first load starts autoscroll 300 pixels down, and after 120 frames it is within 10
        // of 0; the second load finds it at 0.
        Assert.Equal(-300f, Get("autoscroll").localPosition.y);
        Run("frames 120");
        Assert.InRange(Get("autoscroll").localPosition.y, -10f, -5f);
        Run("load \"Dress Up\"");
        Assert.Equal(0f, Get("autoscroll").localPosition.y);
    }

    [Fact]
    public void Background_panel_opens_and_a_release_on_the_left_closes_it()
    {
        Run("load \"Dress Up\"", "call \"Main Camera\" ChangeBgShow", "frames 5");
        // After 5 frames the panel is still at 15; after 200 it is at 5, with Group and Buttom
        // moved on from 12 and 11.
        At(15, "ChangeBG");
        Run("frames 200");
        At(5, "ChangeBG");
        Assert.InRange(Get("Group").position.x, 15f, 17f);
        Assert.InRange(Get("Buttom").position.x, 14f, 15f);
        // A release at screen x 1400 leaves the panel open, and one at x 100 starts the close; 300
        // frames later all four are back at 15, 12, 13 and 11.
        Run("release 1400 360", "frames 5");
        At(5, "ChangeBG");
        Run("release 100 360", "frames 5");
        Assert.InRange(Get("Buttom").position.x, 14f, 15f);
        Run("frames 300");
        At(15, "ChangeBG");
        At(12, "Group");
        At(13, "System");
        At(11, "Buttom");
    }

    [Fact]
    public void Background_panel_stays_shut_while_a_page_switch_runs()
    {
        Run("load \"Dress Up\"", "call \"Main Camera\" ChangeSl 1", "call \"Main Camera\" ChangeBgShow", "frames 200");
        At(15, "ChangeBG");
        At(11, "Buttom");
    }

    [Fact]
    public void Back_buttons_and_the_Android_back_key_load_the_main_menu()
    {
        Run("load \"Dress Up\"", "call bg_script BackMainMenu", "frames 1");
        // Only Main Menu has an object named Menu, so finding it shows the load.
        Assert.NotNull(Get("Menu"));
        Run("load \"Dress Up\"", "call \"Main Camera\" BackMainMenu", "frames 1");
        Assert.NotNull(Get("Menu"));
        // A load asked for in Update is built at that frame's end, so one key frame is enough;
        // Escape does nothing on LinuxPlayer.
        Run("load \"Dress Up\"", "key Escape");
        Assert.Null(Get("Menu"));
        Run("platform Android", "key Escape");
        Assert.NotNull(Get("Menu"));
    }

    [Fact]
    public void Menu_loads_a_level_and_the_Android_back_key_quits()
    {
        // The quoted name does not parse as a number, so LoadLevel receives it as a string.
        Run("load \"Main Menu\"", "call Menu LoadLevel \"Dress Up\"", "frames 1");
        Assert.NotNull(Get("bg_script"));
        Run("load \"Main Menu\"", "key Escape");
        Assert.False(Engine.quit);
        Run("platform Android", "key Escape");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void One_music_object_lives_on_and_toggles_mute()
    {
        Run("load \"Main Menu\"", "load \"Dress Up\"");
        var music = Get("Music");
        Run("load \"Main Menu\"", "frames 1");
        // Loading the menu again builds a second Music, and one frame later only the first is
        // left.
        Assert.Same(music, Assert.Single(Engine.objects, o => o.name == "Music").transform);
        Run("call Music ToggleSound");
        Assert.Equal(1, PlayerPrefs.GetInt("Muted", 0));
        Run("call Music ToggleSound");
        Assert.Equal(0, PlayerPrefs.GetInt("Muted", 0));
    }

    [Fact]
    public void Click_puts_a_copy_on_and_takes_it_off()
    {
        Run("load \"Dress Up\"", "click hair-1", "frames 60");
        var copy = Get("hair-1(Clone)");
        Assert.Equal("hair", copy.parent.name);
        // The copy goes under an object named hair, at the spot with z 17, while the original's
        // world z is -10. Clicking the copy removes it and puts the original back at local z 0.
        Assert.Equal(new Vector3(300, 150, 17), copy.localPosition);
        Assert.Equal(-10f, Get("hair-1").position.z);

        Run("click \"hair-1(Clone)\"", "frames 60");
        Assert.Null(Get("hair-1(Clone)"));
        Assert.Equal(0f, Get("hair-1").localPosition.z);
    }

    [Fact]
    public void Drag_puts_a_copy_on_near_its_spot_and_sends_it_back_from_afar()
    {
        // Screen (1000, 500) is canvas (280, 140), near the spot (300, 150), so the copy is put
        // on. Screen (300, 500) is canvas (-420, 140), far off, so the second drag sends it back.
        Run("load \"Dress Up\"", "drag hair-1 220 360 1000 500", "frames 60");
        Assert.Equal(new Vector3(300, 150, 17), Get("hair-1(Clone)").localPosition);
        Run("drag \"hair-1(Clone)\" 1020 510 300 500", "frames 60");
        Assert.Null(Get("hair-1(Clone)"));
        Run("click hair-1", "drag hair-1 220 360 300 500", "frames 150");
        Assert.Equal("", Worn());
    }

    [Fact]
    public void One_copy_a_type_and_the_outfit_rules()
    {
        Run("load \"Dress Up\"");
        // Each pair gives the items clicked and the worn items expected. Top and jeans go
        // together, and a dress replaces both. Dress, skirt and jeans replace one another, a top
        // replaces a dress, and a second hair replaces the first while the top stays.
        foreach (var (items, worn) in new[] { ("top-1 jeans-1", "jeans-1 top-1"), ("dress-1", "dress-1"), ("skirt-1", "skirt-1"),
            ("dress-1", "dress-1"), ("jeans-1", "jeans-1"), ("skirt-1", "skirt-1"), ("jeans-1", "jeans-1"), ("dress-1 top-1", "top-1"),
            ("hair-1 hair-2", "hair-2 top-1") })
        {
            foreach (var item in items.Split(' '))
                Run("click " + item, "frames 150");
            Assert.Equal(worn, Worn());
        }
    }

    [Fact]
    public void Reset_sends_every_worn_copy_back()
    {
        Run("load \"Dress Up\"", "click hair-1", "click top-1", "frames 60");
        Assert.Equal("hair-1 top-1", Worn());
        Run("call bg_script ResetClothes", "frames 150");
        Assert.Equal("", Worn());
    }

    [Fact]
    public void Placement_mode_keeps_a_dropped_copy_to_nudge_and_log()
    {
        Scenes.debug = true;
        // Screen (1020, 510) is canvas (300, 150), exactly the hair spot.
        Run("load \"Dress Up\"", "drag hair-1 220 360 1020 510", "frames 30");
        var copy = Get("hair-1(Clone)");
        Assert.Equal(300f, copy.localPosition.x, 0.01f);
        // Five frames of RightArrow move the copy 0.5 right. LeftShift logs its name and
        // coordinates, then sends it back.
        Run("key RightArrow 5");
        Assert.Equal(300.5f, copy.localPosition.x, 0.01f);
        var logged = "hair-1(Clone) Координаты: " + copy.localPosition;
        Run("key LeftShift", "frames 30");
        Assert.Contains(logged, log.ToString());
        Assert.Null(Get("hair-1(Clone)"));
    }

    [Fact]
    public void Placement_mode_clicks_send_back_the_worn_copies_of_the_type_or_a_right_clicked_copy()
    {
        Scenes.debug = true;
        // Clicking hair-2 sends back the worn hair copy, logging its coordinates, and puts on
        // hair-2. A left click on the copy keeps it, and a right click removes it.
        Run("load \"Dress Up\"", "drag hair-1 220 360 1020 510", "click hair-2", "frames 30");
        Assert.Contains("hair-1(Clone) Координаты: (300.00, 150.00, 0.00)", log.ToString());
        Assert.Equal("hair-2", Worn());
        Run("click \"hair-2(Clone)\"", "frames 30");
        Assert.Equal("hair-2", Worn());
        Run("click \"hair-2(Clone)\" right", "frames 30");
        Assert.Equal("", Worn());
    }

    [Fact]
    public void Country_item_follows_the_pointer_and_pushes_its_neighbours()
    {
        Run("load \"Main Menu\"");
        var first = GameObject.Find("Country-1").GetComponent<Drag>();
        // Screen (1000, 100) is canvas x 280. Country-1 follows on x and keeps y -200, pushes
        // Country-2 from 720 to 1000, and leaves Country-3 at 1440.
        var at = new PointerEventData { position = new Vector2(1000, 100) };
        first.OnBeginDrag(at);
        first.OnDrag(at);
        Assert.Equal(280f, Get("Country-1").localPosition.x, 0.01f);
        Assert.Equal(-200f, Get("Country-1").localPosition.y, 0.01f);
        Assert.Equal(1000f, Get("Country-2").localPosition.x, 0.01f);
        Assert.Equal(1440f, Get("Country-3").localPosition.x);
        Assert.True(first.isDragging());
        Assert.EndsWith("Begin" + Environment.NewLine, log.ToString());
        first.OnEndDrag(at);
        Assert.False(first.isDragging());
        Assert.EndsWith("End" + Environment.NewLine, log.ToString());
        // Screen x 720 is canvas 0, so Country-2 dragged there puts its neighbours at -720 and
        // 720.
        Run("drag Country-2 720 100 720 100");
        Assert.Equal(-720f, Get("Country-1").localPosition.x, 0.01f);
        Assert.Equal(720f, Get("Country-3").localPosition.x, 0.01f);
    }

    [Fact]
    public void Carousel_eases_the_button_nearest_the_centre_to_it()
    {
        Run("load \"Main Menu\"", "frames 60");
        // Slide-1 is already at the centre, so Slide-2 stays at 2880.
        Assert.Equal(2 * 1440f, Get("Slide-2").localPosition.x, 1f);
        Get("Slide-1").localPosition = new Vector3(-2000, 0);
        Get("Slide-2").localPosition = new Vector3(300, 0);
        // Slide-2 is now nearest the centre, so it eases to 0 and the others follow 2880 to either
        // side.
        Run("frames 120");
        Assert.Equal(0f, Get("Slide-2").position.x, 0.01f);
        Assert.Equal(-2880f, Get("Slide-1").localPosition.x, 1f);
        Assert.Equal(2880f, Get("Slide-3").localPosition.x, 1f);
    }
}
