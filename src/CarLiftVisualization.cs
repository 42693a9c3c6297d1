/*
 * Shows a car lift with a row of item slots that follow a list of names, plus one car model at a
 * separate placement. Each sync compares slot i with name i. It destroys and re-spawns a prefab
 * from ItemsDB only when the name changed, and it clears slots past the end of the list. Adding a
 * mission-receipt item replaces the car model, and the car is removed when OrderManager reports a
 * failed order or this object is destroyed. Proximity checks measure the player's distance to this
 * object's collider and to each slot placement.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarLiftVisualization : InstrumentVisualization
{
    /// <summary>
    /// Cached result of a scene search; Instance searches again only while this is null, for
    /// example after the object was destroyed.
    /// </summary>
    private static CarLiftVisualization _instance;
    public static CarLiftVisualization Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<CarLiftVisualization>();
            }
            return _instance;
        }
    }
    /// <summary>
    /// One table slot: the name of the item it shows, the transform it spawns under, and the
    /// spawned object.
    /// </summary>
    [System.Serializable]
    public class IngridientsOnTable
    {
        [HideInInspector]
        public string _name;
        public Transform placement;
        [HideInInspector]
        public GameObject obj;
    }

    [SerializeField]
    private IngridientsOnTable[] slots;

    [SerializeField]
    private Transform carPlacement;

    public Transform CarPlacement
    {
        get { return carPlacement; }
    }

    /// <summary>
    /// Current car model instance, owned here and destroyed before a new one is placed.
    /// </summary>
    private GameObject car;


    /// <summary>
    /// Distance in world units below which the player counts as near a slot or the collider.
    /// </summary>
    private const float DISTANCE_TO_PLAYER = 1f;
    public override void SyncSlots(List<string> namesOfitemsOnTheTable)
    {
        for (int i = 0; i < slots.Length; i++)
        {
            // Names map to slots by index; with 2 names and 4 slots, slots 0 and 1 are synced and
            // slots 2 and 3 are cleared.
            if (namesOfitemsOnTheTable.Count > i)
            {
                if (slots[i] != null)
                    if (slots[i]._name != namesOfitemsOnTheTable[i])
                    {
                        // If the lookup below returns null, the old object is already gone but the
                        // old name stays, so the next sync tries the new name again.
                        Destroy(slots[i].obj);
                        GameObject item = ItemsDB.Instance.GetIngridientItem(namesOfitemsOnTheTable[i]);
                        if (item != null)
                        {
                            slots[i]._name = namesOfitemsOnTheTable[i];
                            // Spawned as a child of the placement with local space kept, then
                            // snapped to its origin.
                            slots[i].obj = Instantiate(item, slots[i].placement, false);
                            slots[i].obj.transform.localPosition = Vector3.zero;
                        }
                    }
            }
            else
            {
                Destroy(slots[i].obj);
                slots[i]._name = string.Empty;
            }

        }
    }
    public void SyncSlots(List<string> namesOfitemsOnTheTable,int m)
    {
        ClosestSpot();
        // Same per-index rules as the override, but the slots are walked from last to first.
        for (int i = slots.Length - 1; i >= 0; i--)
        {
            if (namesOfitemsOnTheTable.Count > i)
            {
                if (slots[i]._name != namesOfitemsOnTheTable[i])
                {
                    Destroy(slots[i].obj);
                    GameObject item = ItemsDB.Instance.GetIngridientItem(namesOfitemsOnTheTable[i]);
                    if (item == null)
                        continue;
                    slots[i]._name = namesOfitemsOnTheTable[i];
                    slots[i].obj = Instantiate(item, slots[i].placement, false);
                    slots[i].obj.transform.localPosition = Vector3.zero;
                }
            }
            else
            {
                Destroy(slots[i].obj);
                slots[i]._name = string.Empty;
            }

        }
    }

    public override void AddIngridient(string _name)
    {

        // Only names that OrderManager treats as mission receipts change the car; other items are
        // ignored here.
        if (OrderManager.IsMissionReceipt(_name))
        {
            PasteCarModelOnSpwan(ItemsDB.Instance.GetIngridientItem(_name));
        }
    }

    /// <summary>
    /// Returns the index of the first slot, in array order, that lies within DISTANCE_TO_PLAYER of
    /// the player.
    /// </summary>
    public override int ClosestSpot()
    {
        for (int i = 0; i != slots.Length; i++)
        {
            float distance = Vector3.Distance(slots[i].placement.position, PlayerController.Instance.transform.position);
            if (distance < DISTANCE_TO_PLAYER)
            {
                Debug.Log("Игрок недалеко от " + slots[i].placement.gameObject.name);
                return i;
            }
        }

        // 0 is returned both when slot 0 is near and when no slot is.
        return 0;
    }

    public override bool IsPlayerNear()
    {
        Vector3 playerPos = PlayerController.Instance.transform.position;
        Collider col = GetComponent<Collider>();
        float distance;
        if (col != null)
        {
            // ClosestPointOnBounds uses the collider's axis-aligned bounds, so a player inside
            // them gets distance 0.
            distance = Vector3.Distance(playerPos,col.ClosestPointOnBounds(playerPos));
            if (distance < DISTANCE_TO_PLAYER)
            {
                return true;
            }
        }
        for (int i = 0; i != slots.Length; i++)
        {
            distance = Vector3.Distance(slots[i].placement.position, PlayerController.Instance.transform.position);
            if (distance < DISTANCE_TO_PLAYER)
            {
                Debug.Log("Игрок недалеко от " + slots[i].placement.gameObject.name);
                return true;
            }
        }

        // Falls back to the base class check when neither the collider nor a slot is close enough.
        return base.IsPlayerNear();
    }
    public void PasteCarModelOnSpwan(GameObject go)
    {
        if (car != null)
        {
            Destroy(car);
        }
        // Spawned under carPlacement and snapped to its local origin.
        car = Instantiate(go, carPlacement, false);
        car.transform.localPosition = Vector3.zero;
    }
    public void CleanSpawn()
    {
        if (car != null)
        {
            Destroy(car);
        }
    }

    void Start()
    {
        // Failed orders clear the car model; OnDestroy removes this handler again.
        OrderManager.Instance.OnOrderFail += CleanSpawn;
    }
    void OnDestroy()
    {
        // The null check skips unsubscribing when OrderManager no longer exists.
        if (OrderManager.Instance != null)
            OrderManager.Instance.OnOrderFail -= CleanSpawn;
        CleanSpawn();
    }
}
