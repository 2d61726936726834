using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Horizontal drag for a "MenuCountry" item, pushing its neighbours by half a screen width.
/// </summary>
public class Drag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private bool dragging;
    private int id;
    private GameObject[] country;
    public void OnBeginDrag(PointerEventData eventData)
    {
        dragging = true;
        Debug.Log("Begin");

    }



    public void OnEndDrag(PointerEventData eventData)
    {
        dragging = false;
        Debug.Log("End");

    }

    public void OnDrag(PointerEventData eventData)
    {
        // Follows the pointer on x only; y stays fixed.
        transform.position = new Vector2(Camera.main.ScreenToWorldPoint(eventData.position).x, transform.position.y);

        if (id == 0)
        {
            if (id + 1 < country.Length)
            {
                // Neighbours are held half a screen width either side of the dragged item.
                country[id + 1].transform.localPosition = new Vector2(transform.localPosition.x + (Screen.width / 2), country[id + 1].transform.localPosition.y);
            }
        }
        else
        {
            country[id - 1].transform.localPosition = new Vector2(transform.localPosition.x - (Screen.width / 2), country[id - 1].transform.localPosition.y);
            if (id + 1 < country.Length)
            {
                country[id + 1].transform.localPosition = new Vector2(transform.localPosition.x + (Screen.width / 2), country[id + 1].transform.localPosition.y);
            }
        }



    }

    public bool isDragging()
    {
        return dragging;
    }

    // Use this for initialization
    void Start()
    {
        country = GameObject.FindGameObjectsWithTag("MenuCountry");
        // The tag search has no set order, so the items are put in layout order, left to right.
        System.Array.Sort(country, (a, b) => a.transform.localPosition.x.CompareTo(b.transform.localPosition.x));
        for (int i = 0; i < country.Length; i++)
        {
            if (country[i] == this.gameObject)
            {
                id = i;
                Debug.Log(id + " " + this.name);
                break;
            }

        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
