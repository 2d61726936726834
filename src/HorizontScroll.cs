/*
 * Each frame finds the button whose x is closest to a center marker and eases it onto that marker.
 * Its immediate neighbours are eased to two screen widths either side, at the marker's local y.
 * Selection is recomputed every frame, so whichever button ends up closest takes over.
 */
using UnityEngine;
using UnityEngine.UI;

public class HorizontScroll : MonoBehaviour
{

    public Button[] bttn;
    public RectTransform center;

    /// <summary>
    /// Count cached in Start, so later changes to the bttn array are not seen.
    /// </summary>
    int bttnLength;

    private void Start()
    {
        bttnLength = bttn.Length;
    }

    // Update is called once per frame
    void Update()
    {
        Debug.Log(this.name +" | "+this.transform.position);
        int ImageSelected = -1;
        float ImageCenterDis = -1f;

        for (int i = 0; i < bttnLength; ++i)
        {
            float distance = Mathf.Abs(center.transform.position.x - bttn[i].transform.position.x);

            // The first button seeds the search, and strict less-than keeps the lower index on a
            // tie.
            if (ImageSelected == -1)
            {
                ImageCenterDis = distance;
                ImageSelected = i;
            }
            else
            if (distance < ImageCenterDis)
            {
                ImageCenterDis = distance;
                ImageSelected = i;
            }
        }


        // With an empty array nothing is selected and nothing moves.
        if (ImageSelected != -1)
        {
            bttn[ImageSelected].transform.position = Vector2.Lerp(bttn[ImageSelected].transform.position, center.transform.position, Time.deltaTime * 5f);
            if (ImageSelected == 0)
            {
                if (ImageSelected + 1 < bttnLength)
                {
                    // The neighbour is held two screen widths right of the selected button, as below.
                    bttn[ImageSelected + 1].transform.localPosition = Vector2.Lerp(bttn[ImageSelected + 1].transform.localPosition, new Vector2(bttn[ImageSelected].transform.localPosition.x + (Screen.width*2), center.transform.localPosition.y), Time.deltaTime * 5f);
                }
            }
            else
            {
                if (ImageSelected + 1 < bttnLength)
                {
                    Vector2 nextPosition = new Vector2(bttn[ImageSelected].transform.localPosition.x + (Screen.width*2), center.transform.localPosition.y);
                    bttn[ImageSelected + 1].transform.localPosition = Vector2.Lerp(bttn[ImageSelected + 1].transform.localPosition, nextPosition, Time.deltaTime * 5f);
                }

                Vector2 prevPosition = new Vector2(bttn[ImageSelected].transform.localPosition.x - (Screen.width*2), center.transform.localPosition.y);
                // Buttons more than one place from the selection are left where they are.
                bttn[ImageSelected - 1].transform.localPosition = Vector2.Lerp(bttn[ImageSelected - 1].transform.localPosition, prevPosition, Time.deltaTime * 5f);


            }
        }







    }



}
