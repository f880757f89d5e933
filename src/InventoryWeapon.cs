using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Manages the item list in the player inventory
/// </summary>
public class InventoryWeapon : MonoBehaviour
{
    //Sets by weapon object that spawns
    public int weaponNumber;
    /// <summary>
    /// Refreshed every frame from the root Inventory, so the value set at spawn only serves until
    /// the first Update.
    /// </summary>
    public int weaponCount;
    public Sprite weaponImage;
    public string weaponName;

    //Children
    [SerializeField]
    private TextMeshProUGUI weaponNameObject;

    [SerializeField]
    private Image weaponImageObject;

    [SerializeField]
    private TextMeshProUGUI weaponCountObject;

    /// <summary>
    /// Open explanation panel when hovered over
    /// </summary>
    public void HoverOver()
    {
        //Finds parent inventory and sets weaponNumber in inventory to this instance's holdind weapon
        transform.root.GetComponent<Inventory>().hoverSelection = weaponNumber;
    }

    /// <summary>
    /// Only counted in "Press and Click" mode; Inventory ignores clickSelection otherwise.
    /// </summary>
    public void ClickOn()
    {
        //Finds parent inventory and sets weaponNumber in inventory to this instance's holding weapon
        transform.root.GetComponent<Inventory>().clickSelection = weaponNumber;
    }

    // Start is called before the first frame update
    void Start()
    {
        //set text and image
        weaponNameObject.text = weaponName;
        weaponImageObject.sprite = weaponImage;
    }

    // Update is called once per frame
    void Update()
    {
        // weaponNumber must stay inside WeaponCount's bounds, or this throws every frame.
        weaponCount = transform.root.GetComponent<Inventory>().WeaponCount[weaponNumber];
        
        // -1 marks unlimited ammo, so no count is shown.
        if(weaponCount != -1)
        {
            weaponCountObject.text = "x" + weaponCount.ToString();
        }
        else
        {
            weaponCountObject.text = "";
        }
    }
}
