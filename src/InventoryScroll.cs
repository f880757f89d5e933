using UnityEngine;

/// <summary>
/// On the tank root; Inventory sets scrolling and the sign of scrollSpeed from the mouse wheel.
/// </summary>
public class InventoryScroll : MonoBehaviour
{
    public bool scrolling;
    public float scrollSpeed;

    // Update is called once per frame
    void Update()
    {
        if (scrolling)
        {
            //Moves the item list up, or down for a negative speed
            Transform itemList = gameObject.GetComponent<Inventory>().inventoryScreen.transform.Find("Background").Find("Item List");
            Vector3 position = itemList.localPosition;
            itemList.localPosition = new Vector3(position.x, position.y + scrollSpeed * Time.deltaTime, position.z);
        }
    }
}
