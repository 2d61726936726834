/*
 * Lets items be dragged onto a target spot. Pressing or starting a drag on an original clones it,
 * and the clone is what moves, while the original stays put with z set to -10. Each clone carries
 * a move state that other code can read, and ending a drag sets it from how close the clone lies
 * to the stored spot, within a distance read from the DragDrop component. In debug mode no state
 * is set on release, and Update lets arrow keys nudge a dragged clone and Shift log its
 * coordinates. Originals and clones are told apart by a "(" in the name, which Unity's Instantiate
 * adds as "(Clone)".
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;

public class Draggable : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{

    /// <summary>
    /// The latest clone made from this original. It is null on clones, so a clone drags itself.
    /// </summary>
    private GameObject copy;
    private GameObject parent;
    /// <summary>
    /// Target spot for this item, set in the Inspector; Instantiate copies it to each clone.
    /// </summary>
    public Vector2 position;

    private Vector2 coord;

    /// <summary>
    /// Scale forced onto a clone on creation and during a drag.
    /// </summary>
    private Vector3 scale = new Vector3(1, 1);

    /// <summary>
    /// Largest distance from the target spot at which a released clone counts as placed.
    /// </summary>
    private double distance;
    private Vector3 pos;

    private bool isCopy;
    private int type_move;
    /// <summary>
    /// For a clone, the original it was made from.
    /// </summary>
    private GameObject origin;
    private bool debug;




    /// <summary>
    /// Pressing an original makes a clone at once and sets it gliding in; pressing a clone outside
    /// debug mode sends it back.
    /// </summary>
    public void OnMouseDown()
    {

        //для всех
        if (this.name.IndexOf("(") == -1)
        {
            // In debug mode every clone with this tag is logged with its local coordinates and
            // sent back before a new one is made.
            if (debug)
            {
                GameObject[] listobj = GameObject.FindGameObjectsWithTag(this.tag);
                for (int i = 0; i < listobj.Length; i++)
                {
                    bool cop = listobj[i].GetComponent<Draggable>().IsCopyObj();
                    if (cop)
                    {
                        Debug.Log(listobj[i].name + " Координаты: " + listobj[i].transform.localPosition);
                        listobj[i].GetComponent<Draggable>().SetTypeMove(0);
                    }
                }
            }

            // The clone is created under the parent of girl and then moved under the object named
            // like its tag. With worldPositionStays false it keeps its local values, not its world
            // position.
            copy = Instantiate(gameObject, transform.position, transform.rotation, parent.transform.parent);
            copy.GetComponent<Draggable>().SetCopyObj(true);
            copy.GetComponent<Draggable>().SetOriginObj(this.gameObject);
            transform.position = new Vector3(transform.position.x, transform.position.y, -10);

            copy.transform.localScale = scale;
            copy.transform.SetParent(GameObject.Find(copy.tag).transform, false);
            // Type move values: 0 sent back, 1 gliding into place, 2 being dragged, 3 settled.
            copy.GetComponent<Draggable>().SetTypeMove(1);

        }
        else
        {
            if (!debug)
            {
                // A press on a clone sends it back in normal mode.
                this.GetComponent<Draggable>().SetTypeMove(0);
            }

            // The right mouse button pressed this frame also sends it back, in debug mode too.
            if (Input.GetKeyDown(KeyCode.Mouse1))
            {
                this.GetComponent<Draggable>().SetTypeMove(0);
            }
        }




    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        // The press has already made a copy in OnMouseDown; that copy is dragged, not a second one.
        if (this.name.IndexOf("(") == -1 && (!copy || copy.GetComponent<Draggable>().GetTypeMove() != 1))
        {

            if (debug)
            {
                GameObject[] listobj = GameObject.FindGameObjectsWithTag(this.tag);
                for (int i = 0; i < listobj.Length; i++)
                {
                    bool cop = listobj[i].GetComponent<Draggable>().IsCopyObj();
                    if (cop)
                    {
                        Debug.Log(listobj[i].name + " Координаты: " + listobj[i].transform.localPosition);
                        listobj[i].GetComponent<Draggable>().SetTypeMove(0);
                    }
                }
            }

            // A fresh clone is made only when the last one is gone or no longer gliding, for
            // example after it was sent back or settled. Unlike OnMouseDown, this sets no scale or
            // state; OnDrag sets both.
            copy = Instantiate(gameObject, transform.position, transform.rotation, parent.transform.parent);
            copy.GetComponent<Draggable>().SetCopyObj(true);
            copy.GetComponent<Draggable>().SetOriginObj(this.gameObject);
            copy.transform.SetParent(GameObject.Find(copy.tag).transform, false);

            transform.position = new Vector3(transform.position.x, transform.position.y, -10);
        }
    }
    public void OnDrag(PointerEventData eventData)
    {
        GameObject target;
        // Unity's overloaded bool makes a destroyed clone count as missing, so the original then
        // drags itself.
        if (!copy)
        {
            target = this.gameObject;
        }
        else
        {
            target = copy;
        }

        // Only x and y follow the pointer; z is kept from the target, so its depth is unchanged.
        pos = new Vector3(Camera.main.ScreenToWorldPoint(eventData.position).x,
                                            Camera.main.ScreenToWorldPoint(eventData.position).y,
                                            target.transform.position.z);
        target.transform.position = pos;
        target.transform.localScale = scale;
        // State 2 marks a drag in progress, which Update's debug keys look for.
        target.GetComponent<Draggable>().SetTypeMove(2);
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        GameObject target;
        if (!copy)
        {
            target = this.gameObject;
        }
        else
        {
            target = copy;
        }
        // In debug mode the state stays 2 after release, so the arrow keys keep working on that
        // clone.
        if (!debug)
        {
            // Distance is measured in local coordinates against this object's coord. With distance
            // 1, a clone released at (3, 4) against a target of (3, 4.5) is 0.5 away and is set
            // gliding in.
            if (Get2dDistance(target.transform.localPosition, coord) <= distance)
            {
                target.GetComponent<Draggable>().SetTypeMove(1);
            }
            else
            {
                target.GetComponent<Draggable>().SetTypeMove(0);
            }
        }

    }

    int isReallyWord(string name, string word)
    {
        // word is used as a regular expression pattern, not as literal text.
        Regex regex = new Regex(word);
        return regex.Matches(name).Count;
    }



    double Get2dDistance(Vector2 pos1, Vector2 pos2)
    {
        // Euclidean distance: (0, 0) and (3, 4) give 5.
        return Math.Sqrt(Math.Pow(pos2.x - pos1.x, 2) + Math.Pow(pos2.y - pos1.y, 2));
    }

    /// <summary>
    /// Private, yet OnMouseDown calls it on the clone, since C# access is per class and not per
    /// instance.
    /// </summary>
    void SetCopyObj(bool b)
    {
        isCopy = b;
    }
    public bool IsCopyObj()
    {
        return isCopy;
    }

    public void SetTypeMove(int type)
    {
        type_move = type;
    }

    public int GetTypeMove()
    {
        return type_move;
    }

    void SetOriginObj(GameObject origin)
    {
        this.origin = origin;
    }

    public GameObject GetOriginObj()
    {
        return origin;
    }

    public Vector2 GetPosition()
    {
        return position;
    }

    // Use this for initialization
    void Start()
    {
        parent = GameObject.Find("girl");
        // coord is a copy of position at Start, so later changes to position do not affect
        // placement checks.
        coord = position;
        // Both values come from the DragDrop component on bg_script, so that object must exist
        // when this Start runs.
        distance = GameObject.Find("bg_script").GetComponent<DragDrop>().getDistance();
        debug = GameObject.Find("bg_script").GetComponent<DragDrop>().isDebug();
    }

    // Update is called once per frame
    void Update()
    {
        if (debug)
        {
            // The loop acts only on the entry that is this object itself, and only when it is a
            // clone in state 2.
            GameObject[] listobj = GameObject.FindGameObjectsWithTag(this.tag);
            for (int i = 0; i < listobj.Length; i++)
            {
                bool cop = listobj[i].GetComponent<Draggable>().IsCopyObj();


                if (cop && listobj[i] == this.gameObject && listobj[i].GetComponent<Draggable>().GetTypeMove() == 2)
                {
                    // Each held arrow key moves the clone 0.1 local units per frame, so holding Up
                    // for 30 frames raises it by 3. Assigning a Vector2 sets local z to 0.
                    float modif = 0.1f;
                    // Shift logs the coordinates and sends the clone back; arrow keys held in the
                    // same frame still apply.
                    if (Input.GetKeyDown(KeyCode.LeftShift))
                    {
                        Debug.Log(listobj[i].name + " Координаты: " + listobj[i].transform.localPosition);
                        listobj[i].GetComponent<Draggable>().SetTypeMove(0);
                    }

                    if (Input.GetKey(KeyCode.UpArrow))
                    {
                        listobj[i].transform.localPosition = new Vector2(listobj[i].transform.localPosition.x, listobj[i].transform.localPosition.y + modif);
                    }
                    if (Input.GetKey(KeyCode.LeftArrow))
                    {
                        listobj[i].transform.localPosition = new Vector2(listobj[i].transform.localPosition.x - modif, listobj[i].transform.localPosition.y);
                    }
                    if (Input.GetKey(KeyCode.RightArrow))
                    {
                        listobj[i].transform.localPosition = new Vector2(listobj[i].transform.localPosition.x + modif, listobj[i].transform.localPosition.y);
                    }
                    if (Input.GetKey(KeyCode.DownArrow))
                    {
                        listobj[i].transform.localPosition = new Vector2(listobj[i].transform.localPosition.x, listobj[i].transform.localPosition.y - modif);
                    }
                }
            }
        }


    }
}
