/*
 * Drives a menu screen with three animations run from Update: sliding between numbered slide
 * panels, an intro scroll of a content list, and a background panel that slides in and out.
 * ChangeSl picks a target slide and swaps the button sprites. AnimationChange then moves the
 * current slide out to a parked x before moving the target in to the resting x. ChangeBgShow
 * starts the background reveal, and BgShowAnimation plays it and, once it is closed, plays it back
 * in reverse. Start must run first, since it records every resting position these animations
 * return to.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChangeSlider : MonoBehaviour
{
    /// <summary>
    /// Highlight sprites shown on the button of the selected slide, indexed by slide number from 0.
    /// Start stops with an error if any needed entry is empty.
    /// </summary>
    public Sprite[] img = new Sprite[5];
    /// <summary>
    /// Original button sprites captured in Start and restored on every button that is not selected.
    /// </summary>
    private Sprite[] bimg = new Sprite[5];
    private GameObject[] go;
    private GameObject[] buttons;
    /// <summary>
    /// Resting position of a shown slide, taken from List-1; an incoming slide glides to its x.
    /// </summary>
    private Vector3 start;
    /// <summary>
    /// Position of List-2 at start, used as the x a leaving slide is parked at. It stays zero when
    /// fewer than two slides exist.
    /// </summary>
    private Vector3 outs;
    /// <summary>
    /// id is the slide on display; ids is the one being moved in.
    /// </summary>
    private int id;
    private int ids;
    /// <summary>
    /// active marks a slide change in progress, and trigger switches it from the leaving phase to
    /// the entering phase.
    /// </summary>
    private bool active;
    private bool trigger;
    public float smoothTime = 7f;
    private string btn = "menu-btn-";
    /// <summary>
    /// Static, so the intro scroll plays once per run and not again when the scene is reloaded.
    /// </summary>
    private static bool first_start = true;
    /// <summary>
    /// Original y of the scroll content, the point the intro scroll returns to.
    /// </summary>
    private float first;
    private GameObject[] list;

    //фон
    private Vector2 changebg;
    private Vector2 left1pos;
    private Vector2 right2pos;
    private Vector2 right1pos;
    private bool showbg;
    private GameObject left1;
    private GameObject right1;
    private GameObject right2;
    private GameObject bg;

    //Скроллинг

    /// <summary>
    /// Прокрутка вниз
    /// </summary>
    void AutoScrollUp()
    {
        if (first_start)
        {
            // The content first jumps to the y of the last object tagged hair, and Update then
            // eases it back to its saved y.
            RectTransform content = GameObject.Find("autoscroll").GetComponent<RectTransform>();
            first = content.anchoredPosition.y;
            GameObject[] arr = GameObject.FindGameObjectsWithTag("hair");
            RectTransform hair = arr[arr.Length - 1].GetComponent<RectTransform>();
            content.anchoredPosition = new Vector2(content.anchoredPosition.x, hair.anchoredPosition.y);
        }

    }
    // Use this for initialization
    void Start()
    {
        left1 = GameObject.Find("Group");
        right1 = GameObject.Find("System");
        right2 = GameObject.Find("Buttom");
        bg = GameObject.Find("ChangeBG");

        // Saved start positions, which the background animation brings the panels back to.
        changebg = bg.transform.position;
        left1pos = left1.transform.position;
        right1pos = right1.transform.position;
        right2pos = right2.transform.position;

        AutoScrollUp();

        go = GameObject.FindGameObjectsWithTag("Slider");
        // list is the same array as go, so the loop replaces each tagged object with the object
        // named List-1, List-2 and so on, putting the slides in name order.
        list = go;


        if (go.Length >= 1)
        {
            for (int i = 0; i < go.Length; i++)
            {
                list[i] = GameObject.Find("List-" + (i + 1));
            }
            id = 0;
            start = list[id].transform.position;
            if (list.Length >= 2)
            {
                outs = list[id + 1].transform.position;
            }

        }
        else
        {
            start = new Vector3(0f, 0f, 0f);
        }



        //Кнопки
        buttons = GameObject.FindGameObjectsWithTag("Button");

        // Buttons are taken to be named menu-btn-1 upward, one per entry of img and bimg.
        for (int i = 0; i < buttons.Length; i++)
        {
            if (img[i] == null)
            {
                Debug.unityLogger.LogError("ERROR", "Слетели спрайты id = " + i + " не найден!, смотри Main Camera");
                // Returning here also skips highlighting the first button below.
                return;
            }


            bimg[i] = GameObject.Find(btn + (i + 1)).GetComponent<Button>().image.sprite;
        }

        GameObject.Find(btn + 1).GetComponent<Button>().image.sprite = img[id];
    }

    public void ChangeSl(int ids)
    {
        // Rejects a slide number at or past the slide count, for example ids 3 with three slides.
        if (go.Length < ids + 1)
        {
            Debug.unityLogger.LogError("ERROR", "Слайдер с id = " + ids + " не найден!");
            return;
        }
        // A new choice made while the current slide is still leaving is accepted and just
        // retargets the change. Once the entering phase has started, new choices are ignored.
        if (id != ids && !trigger)
        {
            active = true;
            this.ids = ids;

            foreach (GameObject button in buttons)
            {
                // The button number is read from its name, so menu-btn-3 gives index 2.
                int num = int.Parse(button.name.Replace(btn, "")) - 1;
                if (num == ids)
                {
                    button.GetComponent<Button>().image.sprite = img[ids];
                }
                else
                {
                    button.GetComponent<Button>().image.sprite = bimg[num];
                }
            }





        }
    }
    /// <summary>
    /// Lerp with factor deltaTime × smoothTime closes a share of the remaining gap each frame. At
    /// 60 frames per second and smoothTime 7 that is about 12 percent, so a 10 unit gap shrinks to
    /// about 8.8 after one frame. The 0.1 threshold ends each phase, since the eased value only
    /// approaches its target.
    /// </summary>
    private void AnimationChange()
    {
        if (active)
        {
            Vector3 act = list[id].transform.position;
            Vector3 noact = list[ids].transform.position;


            if (!trigger)
            {
                float newx = Mathf.Lerp(act.x, outs.x, Time.deltaTime * smoothTime);
                list[id].transform.position = new Vector3(newx, act.y, act.z);
                if (Math.Abs(act.x - outs.x) <= 0.1f)
                {
                    // Only the leaving slide moves in this phase, and it is left near the parked x
                    // afterwards.
                    trigger = true;
                }
            }

            if (trigger)
            {
                float newx = Mathf.Lerp(noact.x, start.x, Time.deltaTime * smoothTime);
                list[ids].transform.position = new Vector3(newx, noact.y, noact.z);
                if (Math.Abs(noact.x - start.x) <= 0.1f)
                {
                    trigger = false;
                    // The entered slide becomes current, so the next ChangeSl compares against it.
                    id = ids;
                    active = false;
                }
            }


        }

    }
    // Update is called once per frame
    void Update()
    {
        AnimationChange();

        BgShowAnimation();



        // Eases the content back to its saved y at factor deltaTime × 3 and ends the intro within
        // 10 units, since easing never lands exactly.
        if (first_start)
        {
            RectTransform content = GameObject.Find("autoscroll").GetComponent<RectTransform>();

            float y = Mathf.Lerp(content.anchoredPosition.y, first, Time.deltaTime * 3);
            content.anchoredPosition = new Vector2(content.anchoredPosition.x, y);

            if (Math.Abs(content.anchoredPosition.y - first) <= 10f)
            {
                first_start = false;
            }
        }
    }

    public void BackMainMenu()
    {
        // Forwards to the EventButton component on the object named bg_script.
        GameObject.Find("bg_script").GetComponent<EventButton>().BackMainMenu();
    }

    public void ChangeBgShow()
    {
        // The reveal cannot start while a slide change is running.
        if (!active)
        {
            showbg = true;
        }

    }
    private void BgShowAnimation()
    {
        if (showbg)
        {
            // While the background is shown, releasing the left mouse button at a world x below 9
            // closes it.
            if (Input.GetMouseButtonUp(0))
            {
                if (Camera.main.ScreenToWorldPoint(Input.mousePosition).x < 9f)
                {
                    showbg = !showbg;
                }
            }
        }

        if (showbg)
        {
            float x;
            // Opening runs in two stages. First the three panels move: left1 toward 3 units left
            // of the parked slide x, and the other two toward the background's saved x. Once
            // right2 is within 1 unit, the background itself slides 10 units left.
            if (Math.Abs(right2.transform.position.x - changebg.x) >= 1f)
            {
                x = Mathf.Lerp(left1.transform.position.x, outs.x - 3, Time.deltaTime * 5f);
                // Assigning a Vector2 to a position sets z to 0.
                left1.transform.position = new Vector2(x, left1.transform.position.y);
                x = Mathf.Lerp(right1.transform.position.x, changebg.x, Time.deltaTime * 5f);
                right1.transform.position = new Vector2(x, right1.transform.position.y);
                x = Mathf.Lerp(right2.transform.position.x, changebg.x, Time.deltaTime * 5f);
                right2.transform.position = new Vector2(x, right2.transform.position.y);
            }
            else
            {
                x = Mathf.Lerp(bg.transform.position.x, changebg.x - 10f, Time.deltaTime * 5f);
                bg.transform.position = new Vector2(x, bg.transform.position.y);

                Debug.Log(bg.transform.position.x);
            }

            // Returning here keeps the closing branch below from running in the same frame.
            return;
        }


        // Closing reverses the order: the background returns to its saved x first, and once it is
        // within 0.1 units the panels ease back to their saved positions.
        if (right2.transform.position.x != right2pos.x)
        {
            float x;
            if (Math.Abs(bg.transform.position.x - changebg.x) >= 0.1f)
            {

                x = Mathf.Lerp(bg.transform.position.x, changebg.x, Time.deltaTime * 5f);
                bg.transform.position = new Vector2(x, bg.transform.position.y);
            }
            else
            {
                x = Mathf.Lerp(left1.transform.position.x, left1pos.x, Time.deltaTime * 5f);
                left1.transform.position = new Vector2(x, left1.transform.position.y);
                x = Mathf.Lerp(right1.transform.position.x, right1pos.x, Time.deltaTime * 5f);
                right1.transform.position = new Vector2(x, right1.transform.position.y);
                x = Mathf.Lerp(right2.transform.position.x, right2pos.x, Time.deltaTime * 5f);
                right2.transform.position = new Vector2(x, right2.transform.position.y);
            }
        }
    }
}
