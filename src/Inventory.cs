/*
 * Keeps a per-weapon ammo count, indexed the same way as GameControl.WeaponList, where -1 means
 * unlimited and 0 means none. It also builds and shows the weapon picker. Opening the inventory
 * shows the screen, unlocks the cursor, discards the current shot charge and rebuilds the item
 * list. Each InventoryWeapon child writes its index into hoverSelection or clickSelection, and
 * Update reads these to set Shooting.weapon. Update follows the "Inventory Preference" setting:
 * either toggle the inventory with the key and click an item, or hold the key and release it over
 * an item. The tank reference is cached in Awake, before OpenInventory or CloseInventory can use
 * it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Inventory : MonoBehaviour
{
    /// <summary>
    /// Shooting lowers counts that are above -1 by one per shot, so an unlimited weapon never runs
    /// out.
    /// </summary>
    public int[] WeaponCount;

    public bool open;

    /// <summary>
    /// A value of -1 means nothing is selected; Update resets it to -1 after applying it.
    /// </summary>
    public int hoverSelection = -1;
    public int clickSelection = -1;

    public GameObject inventoryScreen;

    public int rows;

    [SerializeField]
    private GameObject inventoryWeaponPrefab;

    [SerializeField]
    private GameObject inventoryDividerPrefab;

    private Initialization tank;

    public void OpenInventory()
    {
        open = true;
        tank.inventoryOpen = true;
        inventoryScreen.SetActive(true);

        Cursor.lockState = CursorLockMode.None;

        // Zeroing power throws away any shot that was being charged when the inventory opened.
        gameObject.GetComponent<Shooting>().power = 0;

        UpdateInventory();
    }

    public void CloseInventory()
    {
        open = false;
        tank.inventoryOpen = false;
        inventoryScreen.SetActive(false);
    }

    public void UpdateInventory()
    {
        //Wipe item list
        GameObject itemList = inventoryScreen.transform.Find("Background").Find("Item List").gameObject;
        foreach(Transform child in itemList.transform)
        {
            Destroy(child.gameObject);
        }

        List<GameObject> weaponDivision = new List<GameObject>();
        //For each weapon, add an inventory weapon instance if there is at least 1 amount
        for(int i = 0; i < GameControl.WeaponList.GetLength(0); i++)
        {
            // Both unlimited (-1) and positive counts pass this check, so only weapons at 0 are
            // left out.
            if(WeaponCount[i] != 0)
            {
                GameObject inventoryWeapon = Instantiate(inventoryWeaponPrefab, itemList.transform);
                InventoryWeapon inventoryWeaponParameters = inventoryWeapon.GetComponent<InventoryWeapon>();
                inventoryWeaponParameters.weaponNumber = i;
                inventoryWeaponParameters.weaponCount = WeaponCount[i];
                inventoryWeaponParameters.weaponImage = GameControl.WeaponList[i].GetComponent<WeaponBasic>().image;
                inventoryWeaponParameters.weaponName = GameControl.WeaponList[i].GetComponent<WeaponBasic>().weaponName;
                weaponDivision.Add(inventoryWeapon);
            }
        }

        //Divide into rows of 10
        for(int x = 0; x < weaponDivision.Count; x += 10)
        {
            // One divider is made per row of up to ten items; for example, 23 items give rows at x
            // = 0, 10 and 20, and the last row holds 3.
            GameObject dividerObject = Instantiate(inventoryDividerPrefab, itemList.transform);
            for(int y = 0; y < 10; y++)
            {
                if(x + y < weaponDivision.Count)
                {
                    // The item is placed while it is still a child of the item list, and SetParent
                    // keeps its world position. Moving the divider afterwards carries its items
                    // along.
                    weaponDivision[x + y].transform.localPosition = new Vector3(-335.7f + 75 * y, 46, 0);
                    weaponDivision[x + y].transform.SetParent(dividerObject.transform);
                }
            }
            // Row n = x/10 sits at y = -92.5*(n+1); for example, x = 20 gives -277.5.
            dividerObject.transform.localPosition = new Vector3(0, -92.5f * (x/10 + 1), 0);
        }
    }

    void Awake()
    {
        tank = gameObject.GetComponent<Initialization>();
    }

    // Called when inventory is first loaded
    void Start()
    {
        //Makes an array of the ammount of weapons the player has
        WeaponCount = new int[GameControl.WeaponList.Length];

        // In other modes every count stays at the array default of 0.
        if(GameControl.gameMode == GameControl.GameMode.Solo)
        {
            for (int y = 0; y < WeaponCount.GetLength(0); y++)
            {
                WeaponCount[y] = -1; //-1 = infinite ammo
            }
        }

    }

    // Update is called once per frame
    void Update()
    {
        //Check what inventory management mode the user is using
        if(PlayerPrefs.GetString("Inventory Preference") == "Press and Click" && tank.isPlayer)
        {
            //Checks key input to open inventory
            if (Input.GetKeyDown("i"))
            {
                //Check if inventory is already open, if so close it
                if (open)
                {
                    CloseInventory();
                    // CloseInventory does not relock the cursor, so each caller that closes the
                    // inventory relocks it.
                    Cursor.lockState = CursorLockMode.Locked;
                }
                else if (!tank.paused && !tank.isCurrentlyShooting)
                {
                    //Put barrel out of scope if in scope
                    tank.barrelObject.GetComponent<BarrelRotation>().ScopeOut();
                    OpenInventory();
                }
            }

            // In this mode a click both picks the weapon and closes the inventory.
            if(clickSelection != -1 && open)
            {
                gameObject.GetComponent<Shooting>().weapon = clickSelection;
                clickSelection = -1;
                CloseInventory();
                Cursor.lockState = CursorLockMode.Locked;
            }
        }
        else
        {
            if(!tank.paused && tank.isPlayer)
            {
                // The inventory stays open only while the key is held and closes on release.
                if (Input.GetKeyDown("i") && !tank.isCurrentlyShooting)
                {
                    tank.barrelObject.GetComponent<BarrelRotation>().ScopeOut();
                    OpenInventory();
                }

                if(Input.GetKeyUp("i") && !tank.isCurrentlyShooting)
                {
                    // If nothing is hovered at release, the current weapon is kept.
                    if(hoverSelection != -1)
                    {
                        gameObject.GetComponent<Shooting>().weapon = hoverSelection;
                        hoverSelection = -1;
                    }
                    CloseInventory();
                    Cursor.lockState = CursorLockMode.Locked;
                }
            }
        }

        //Check if inventory is open
        if (open)
        {
            // Scrolling down gives a positive scrollSpeed and scrolling up a negative one. Abs
            // keeps the size that is already set, and with no scroll input the scrolling stops.
            if (Input.mouseScrollDelta.y < 0)
            {
                gameObject.GetComponent<InventoryScroll>().scrolling = true;
                gameObject.GetComponent<InventoryScroll>().scrollSpeed = Mathf.Abs(gameObject.GetComponent<InventoryScroll>().scrollSpeed);
            }
            else if (Input.mouseScrollDelta.y > 0)
            {
                gameObject.GetComponent<InventoryScroll>().scrolling = true;
                gameObject.GetComponent<InventoryScroll>().scrollSpeed = -Mathf.Abs(gameObject.GetComponent<InventoryScroll>().scrollSpeed);
            }
            else
            {
                gameObject.GetComponent<InventoryScroll>().scrolling = false;
            }
        }
    }
}
