/*
 * Animates the clothing copies of a dress-up scene every frame: for each tag in NameType it finds
 * the tagged objects whose Draggable marks them as copies. Move types 0 and 4 glide a copy back to
 * its origin object and destroy it. Move type 1 glides a copy to its target position, sets its
 * layer and evicts clashing garments by switching them to type 0. Start first clones GroupClothes
 * once per tag and reparents the clones under it.
 */
using UnityEngine;


public class DragDrop : MonoBehaviour
{
    public bool debug;
    /// <summary>
    /// Only returned by getDistance; nothing in this class uses the value itself.
    /// </summary>
    public float distance=150;
    /// <summary>
    /// Scales the per-frame lerp factor; at 60 fps, 0.0167 × 10 ≈ 0.17, so a copy covers about 17%
    /// of the remaining gap each frame.
    /// </summary>
    public float smoothTime = 10f;
    /// <summary>
    /// Tag names in layer order: a settled garment's index here becomes the z of its anchored
    /// position. Every object carrying one of these tags must have a Draggable, or the GetComponent
    /// calls throw.
    /// </summary>
    private string[] NameType = {"tights", "shoes-under-jeans", "jeans", "skirt", "shoes", "leg-warmers", "top", "belt", "dress", "bracelet","jacket","jacket-big", "nec", "zont", "scarf", "bag", "hat-behind-hair", "hair", "bracelet-up", "glass", "ear","hat"};

    public float getDistance()
    {
        return distance;
    }
    public bool isDebug()
    {
        return debug;
    }
    void Start()
    {
        CreateObjectClothes();
    }

    void Update()
    {
        AnimationClothesChange();
    }

    void AnimationClothesChange()
    {
        for (int indexType = 0; indexType < NameType.Length; indexType++)
        {
            GameObject[] listobj = GameObject.FindGameObjectsWithTag(NameType[indexType]);
            for (int indexClonObj = 0; indexClonObj < listobj.Length; indexClonObj++)
            {
                bool isCopyImg = listobj[indexClonObj].GetComponent<Draggable>().IsCopyObj();
                if (isCopyImg)
                {
                    int typeMove = listobj[indexClonObj].GetComponent<Draggable>().GetTypeMove();

                    //Destroy objejct
                    if (typeMove == 0 || typeMove == 4)
                    {
                        Vector2 newPosition = listobj[indexClonObj].transform.position;
                        GameObject obj_origin = listobj[indexClonObj].GetComponent<Draggable>().GetOriginObj();
                        if (obj_origin)
                        {
                            Vector2 originPosition = obj_origin.transform.position;
                            // Moves in world space toward the origin; newPosition and
                            // originPosition were captured before this step, so the checks below
                            // test the position from the start of the frame.
                            listobj[indexClonObj].transform.position = Vector2.Lerp(listobj[indexClonObj].transform.position, obj_origin.transform.position, Time.deltaTime * smoothTime);

                            // Finishes once the copy is within 30 local units of its origin; the
                            // origin's z is reset to 0 before the copy is destroyed.
                            if (newPosition == originPosition || Get2dDistance(listobj[indexClonObj].transform.localPosition, obj_origin.transform.localPosition) <= 30)
                            {
                                obj_origin.transform.localPosition = new Vector3(obj_origin.transform.localPosition.x, obj_origin.transform.localPosition.y, 0);

                                //End ainimation Destroy image
                                Object.Destroy(listobj[indexClonObj]);
                            }
                            //Ainimation change scale
                            else if (Get2dDistance(newPosition, originPosition) <= 10)
                            {
                                // Eases toward the origin's scale only while the world gap is at
                                // most 10 but the local gap still exceeds 30.
                                listobj[indexClonObj].transform.localScale = Vector2.Lerp(listobj[indexClonObj].transform.localScale, obj_origin.transform.localScale, Time.deltaTime * smoothTime);
                            }
                        }
                    }
                    // Change position and SortingOrder
                    else if (typeMove == 1 && !isDebug())
                    {
                        //Ainimation posititon
                        Vector2 newPosition = listobj[indexClonObj].transform.localPosition;
                        Vector2 originPosition = listobj[indexClonObj].GetComponent<Draggable>().GetPosition();

                        // The eviction calls after this step run on every frame of the move, not
                        // only when it ends.
                        listobj[indexClonObj].transform.localPosition = Vector2.Lerp(newPosition, originPosition, Time.deltaTime * smoothTime);

                        //End ainimation
                        if (newPosition == originPosition || Get2dDistance(newPosition, originPosition) <= 1)
                        {
                            // Type 3 takes the object out of this branch, so it stops moving; it
                            // is snapped to the target and its anchored z set to its tag index,
                            // e.g. a settled jacket gets z = 10.
                            listobj[indexClonObj].GetComponent<Draggable>().SetTypeMove(3);
                            listobj[indexClonObj].transform.localPosition = originPosition;
                            listobj[indexClonObj].GetComponent<RectTransform>().anchoredPosition3D = new Vector3(listobj[indexClonObj].GetComponent<RectTransform>().anchoredPosition3D.x, listobj[indexClonObj].GetComponent<RectTransform>().anchoredPosition3D.y, indexType);
                        }
                        //Removing Clothes not needed
                        RemoveClothes(listobj[indexClonObj].tag, listobj[indexClonObj]);
                        //Removing jeans, top and skirt if tag Dress
                        if (listobj[indexClonObj].tag.Equals("dress"))
                        {
                            //jeans
                            RemoveClothes("jeans", null);
                            //top
                            RemoveClothes("top", null);
                            //skirt
                            RemoveClothes("skirt", null);
                        }
                        //Removing skirt if tag Jeans
                        if (listobj[indexClonObj].tag.Equals("jeans"))
                            RemoveClothes("skirt", null);
                        //Removing Jeans if tag skirt
                        if (listobj[indexClonObj].tag.Equals("skirt"))
                            RemoveClothes("jeans", null);
                        //Removing dress if tag jeans, top or skirt
                        if (listobj[indexClonObj].tag.Equals("jeans") || listobj[indexClonObj].tag.Equals("top") || listobj[indexClonObj].tag.Equals("skirt"))
                            RemoveClothes("dress", null);
                    }

                }

            }
        }
    }

    /// <summary>
    /// Sets move type 0 on copies with the given tag so Update animates them back and destroys
    /// them; when clothes is given that copy is spared, when null every copy of the tag goes.
    /// </summary>
    private void RemoveClothes(string tag, GameObject clothes = null)
    {
        GameObject[] listobj = GameObject.FindGameObjectsWithTag(tag);
        for (int indexClonObj = 0; indexClonObj < listobj.Length; indexClonObj++)
        {
            bool isCopyImg = listobj[indexClonObj].GetComponent<Draggable>().IsCopyObj();
            if (isCopyImg)
            {
                if (clothes != null && clothes != listobj[indexClonObj])
                {
                    listobj[indexClonObj].GetComponent<Draggable>().SetTypeMove(0);
                }

                if (clothes == null)
                    listobj[indexClonObj].GetComponent<Draggable>().SetTypeMove(0);


            }
        }

    }
    /// <summary>
    /// Euclidean distance in the plane, computed in double; e.g. (0,0) to (3,4) gives 5.
    /// </summary>
    private double Get2dDistance(Vector2 pos1, Vector2 pos2)
    {
        return System.Math.Sqrt(System.Math.Pow(pos2.x - pos1.x, 2) + System.Math.Pow(pos2.y - pos1.y, 2));
    }

    /// <summary>
    /// Sends every copy of every listed tag back to its origin through move type 0; copies at type
    /// 4 also become 0, which Update handles the same way.
    /// </summary>
    public void ResetClothes()
    {

        for (int indexType = 0; indexType < NameType.Length; indexType++)
        {
            GameObject[] listobj = GameObject.FindGameObjectsWithTag(NameType[indexType]);
            for (int indexClonObj = 0; indexClonObj < listobj.Length; indexClonObj++)
            {
                bool isCopyImg = listobj[indexClonObj].GetComponent<Draggable>().IsCopyObj();
                if (isCopyImg)
                {
                    if (listobj[indexClonObj].GetComponent<Draggable>().GetTypeMove() != 0)
                    {
                        listobj[indexClonObj].GetComponent<Draggable>().SetTypeMove(0);
                    }
                }
            }
        }
    }

    //Instantiate prefix imgaes
    void CreateObjectClothes()
    {
        //Parent
        GameObject objParent = GameObject.Find("GroupClothes");
        GameObject obj;
        //Copy images
        for (int k = 0; k < NameType.Length; k++)
        {
            //Copy gameobj
            obj = Instantiate(objParent);
            // Each clone copies the whole GroupClothes object, children included, and takes a
            // tag's name so the second loop can find it.
            obj.name = NameType[k];
        }
        //Set parent(objParent) gameobj with childs (obj)
        for (int k = 0; k < NameType.Length; k++)
        {
            obj = GameObject.Find(NameType[k]);
            // Passing false keeps each clone's local position, rotation and scale relative to
            // GroupClothes rather than its world placement.
            obj.transform.SetParent(objParent.transform, false);
        }
    }

}
