// The player's stand-in for the game's scene files: builds "Main Menu" and "Dress Up" in code, with only the
// objects that the scripts look up or sit on, and blank placeholder sprites.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>DragDrop.debug, the placement mode, as ticked in the editor.</summary>
    public static bool debug;

    public static void Register()
    {
        // A 720-pixel-high screen and the camera's default orthographicSize of 5 give 2 * 5 / 720
        // = 1/72 world units a pixel, the canvas scale. So canvas coordinates are screen pixels
        // from the screen centre, and screen (1000, 500) is canvas (280, 140).
        Screen.width = 1440;
        Screen.height = 720;
        Engine.scenes["Main Menu"] = MainMenu;
        Engine.scenes["Dress Up"] = DressUp;
    }

    static GameObject Make(string name, Transform parent, float x, float y, string tag, params Type[] components)
    {
        // The constructor attaches the components and so runs their Awake methods before the tag,
        // parent and position below are set.
        var made = new GameObject(name, components) { tag = tag };
        // With worldPositionStays false, x and y are in the parent's units, such as canvas pixels
        // under the canvas.
        made.transform.SetParent(parent, false);
        made.transform.localPosition = new Vector3(x, y);
        return made;
    }

    /// <summary>
    /// RectTransform leads the list, so the transform is created as a RectTransform.
    /// </summary>
    static GameObject Ui(string name, Transform parent, float x, float y, string tag = "Untagged", params Type[] components)
        => Make(name, parent, x, y, tag, [typeof(RectTransform), .. components]);

    /// <summary>One canvas unit is one screen pixel.</summary>
    static Transform Canvas()
    {
        var canvas = new GameObject("Canvas").transform;
        // A child at canvas x 1440 is at world x 20, the unit the tests check in.
        canvas.localScale = new Vector3(1 / 72f, 1 / 72f, 1 / 72f);
        return canvas;
    }

    static GameObject MainCamera()
    {
        var camera = Make("Main Camera", null, 0, 0, "MainCamera", typeof(Camera));
        // Placed at z -10; its MainCamera tag is what Camera.main looks for.
        camera.transform.localPosition = new Vector3(0, 0, -10);
        return camera;
    }

    static void MainMenu()
    {
        MainCamera();
        Make("Music", null, 0, 0, "Untagged", typeof(Music));
        Make("Menu", null, 0, 0, "Untagged", typeof(LoadScene));
        var canvas = Canvas();
        var carousel = Ui("Carousel", canvas, 0, 0, "Untagged", typeof(HorizontScroll)).GetComponent<HorizontScroll>();
        carousel.bttn = new Button[3];
        for (int i = 0; i < 3; i++)
            carousel.bttn[i] = Ui("Slide-" + (i + 1), carousel.transform, i * 2 * Screen.width, 0, "Untagged", typeof(Button)).GetComponent<Button>();
        carousel.center = (RectTransform)Ui("Center", canvas, 0, 0).transform;
        for (int i = 0; i < 3; i++)
            Ui("Country-" + (i + 1), canvas, i * Screen.width / 2, -200, "MenuCountry", typeof(Drag));
    }

    static void DressUp()
    {
        var camera = MainCamera();
        var slider = camera.AddComponent<ChangeSlider>();
        var bg = Make("bg_script", null, 0, 0, "Untagged", typeof(DragDrop), typeof(EventButton));
        // DragDrop's Awake has already run, but its Start runs only at the end of the loading
        // frame, after this value is set.
        bg.GetComponent<DragDrop>().debug = debug;
        bg.GetComponent<EventButton>().MainCamera = camera.GetComponent<Camera>();
        var canvas = Canvas();
        Ui("girl", canvas, 300, 0);
        Ui("GroupClothes", canvas, 0, 0);
        var pages = new Transform[3];
        for (int i = 0; i < 3; i++)
            pages[i] = Ui("List-" + (i + 1), canvas, i * Screen.width, 0, "Slider").transform;
        // The hair items hang under autoscroll, not the page, so moving it moves all three.
        var scroll = Ui("autoscroll", pages[0], 0, 0).transform;
        for (int i = 0; i < 3; i++)
            Item("hair-" + (i + 1), scroll, -150 * i, "hair", new Vector2(300, 150));
        Item("top-1", pages[1], 200, "top", new Vector2(300, 50));
        Item("dress-1", pages[1], 0, "dress", new Vector2(300, -50));
        Item("skirt-1", pages[2], 200, "skirt", new Vector2(300, -100));
        Item("jeans-1", pages[2], 0, "jeans", new Vector2(300, -150));
        for (int i = 0; i < 3; i++)
        {
            var button = Ui("menu-btn-" + (i + 1), canvas, -600, 300 - 100 * i, "Button", typeof(Image), typeof(Button));
            // Buttons start with their plain sprites, and the "-on" sprites go into the camera's
            // ChangeSlider by index.
            button.GetComponent<Image>().sprite = new Sprite { name = "btn-" + (i + 1) };
            slider.img[i] = new Sprite { name = "btn-" + (i + 1) + "-on" };
        }
        // These four sit at canvas x 792, 864, 936 and 1080, which is world x 11, 12, 13 and 15.
        Ui("Buttom", canvas, 792, -300);
        Ui("Group", canvas, 864, 0);
        Ui("System", canvas, 936, 0);
        Ui("ChangeBG", canvas, 1080, 0);
    }

    /// <summary>A catalogue item at the page's left; spot is its place on the girl.</summary>
    static void Item(string name, Transform page, float y, string tag, Vector2 spot)
        => Ui(name, page, -500, y, tag, typeof(Draggable)).GetComponent<Draggable>().position = spot;
}
