/*
 * Runs a cooking station that is itself an ingredient prefab and a usable object. Use fills a list
 * of ingredient names. ItemsDB matches that list against recipes for this instrument's name, and a
 * match either cooks at once or enables the cook button. TryCook starts a timer that Update counts
 * down. EndWork then gives the result to the player or puts it back in the slots, and it can start
 * a burn countdown that turns the contents into "burned". Each change is pushed to the registered
 * canvases and the optional visualization.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class Instrument : Ingridient, IUsable
{
    [SerializeField]
    private int slotsCount;
    [SerializeField]
    private InstrumentVisualization visualization;
    [SerializeField]
    private bool isAcceptNullIngridient;

    /// <summary>
    /// Loaded in Start only when the instrument takes held items restricted to a list. CanUse and
    /// Use read it only in that same case.
    /// </summary>
    private List<string> allowedIngridients;

    [SerializeField]
    private bool autoCook;
    private bool isSlotsCanBeCooked;
    [SerializeField]
    private bool isWorkingBlockControl;

    public bool isInWorkNow;

    [SerializeField]
    private bool canBurn;
    [SerializeField]
    private bool cleanOnOrderEnd;

    private bool burn;
    private float burnTimer;

    [SerializeField]
    private string putSound;
    [SerializeField]
    private string workSound;
    [SerializeField]
    private string endWorkSound;
    [SerializeField]
    private bool isSoundLooped;

    public static event System.Action<string> OrderIsReady;

    private List<IngridientCanvas> instrumentCanvases = new List<IngridientCanvas>();


    /// <summary>
    /// The slots of ingredients
    /// </summary>
    private List<string> slots = new List<string>();

    [SerializeField]
    private bool isAcceptOnlySpecialItems = true;
    [SerializeField]
    private bool resultWillReturnToHands = true;
    private float workTime = 5f;
    [SerializeField]
    private bool canPlayerTakeItemsFromSlot = true;

    [SerializeField]
    private float burnTime = 5f;

    /// <summary>
    /// Set to the work time when work starts and reset to -1 when work ends or an order fails.
    /// </summary>
    private float timer = -1f;

    private const float DISTANCE_TO_PLAYER = 3f;

    private void Start()
    {
        if (!isAcceptNullIngridient && isAcceptOnlySpecialItems)
        {
            allowedIngridients = ItemsDB.Instance.GetInteractableIngridients(_name);
        }

        // Canvases register in their Awake, so they are present before this Start runs.
        if (instrumentCanvases.Count > 0)
        {
            foreach (var instrumentCanvas in instrumentCanvases)
            {
                instrumentCanvas.Initialize(ItemsDB.Instance.GetIngridientSprite(_name), slotsCount, autoCook);
            }            
            UpdateCanvas();
        }

        if (cleanOnOrderEnd)
        {
            OrderManager.Instance.OnOrderFail += OnOrderFail;
        }
    }

    /// <summary>
    /// Instruments that accept empty hands never report being full. Otherwise, for example, 2
    /// stored items with 3 slots still leaves room.
    /// </summary>
    private bool HaveEmptySlots()
    {
        if (isAcceptNullIngridient)
        {
            return true;
        }

        return slots.Count < slotsCount;
    }

    public void SetCanvas(IngridientCanvas canv)
    {
        instrumentCanvases.Add(canv);
    }

    /// <summary>
    /// Nothing is usable while cooking or while the order table waits to send an order. Empty hands
    /// work on a null-accepting instrument, or on any other that holds something to take back.
    /// </summary>
    public bool CanUse(Ingridient ingridient)
    {
        if (isInWorkNow || OrderTable.OrderNeedToBeSent)
        {
            return false;
        }

        if (ingridient != null)
        {
            if (isAcceptNullIngridient) return false;
            if (!HaveEmptySlots()) return false;

            if (isAcceptOnlySpecialItems)
            {
                foreach (var ing in allowedIngridients)
                {
                    if (ing == ingridient._name)
                    {
                        return true;
                    }
                }

                return false;
            }
            return true;
        }
        else
        {
            if (isAcceptNullIngridient) return true;
            if (slots.Any()) return true;
            return false;
        }
    }

    /// <summary>
    /// Subscribed only when cleanOnOrderEnd is set. It discards the contents and unblocks the
    /// player. Setting the bar to 1/1 before hiding it leaves it full for the next time it appears.
    /// </summary>
    private void OnOrderFail()
    {
        if (!canBurn && visualization != null)
        {
            visualization.EndWork();
        }
        isSlotsCanBeCooked = false;
        isInWorkNow = false;
        ClearIngridients();
        if (burn)
        {
            StopBurn();
        }

        if (isWorkingBlockControl)
        {
            PlayerController.Instance.BlockControl(false);
        }
        timer = -1;

        foreach (var instrumentCanvas in instrumentCanvases)
        {
            instrumentCanvas.ChangeProgressBar(1, 1);
            instrumentCanvas.TurnOffProgressBar();
        }

        UpdateCanvas();
    }

    /// <summary>
    /// Names that OrderManager marks as mission recipes are not stored; they raise OrderIsReady
    /// instead. The visualization is still told of the addition, then resynced with the stored
    /// list.
    /// </summary>
    private void AddIngridient(string ingridientName)
    {
        if (!OrderManager.IsMissionReceipt(ingridientName))
        {
            slots.Add(ingridientName);
        }
        else if (OrderIsReady != null)
            OrderIsReady(ingridientName);

        if (visualization != null)
        {
            visualization.AddIngridient(ingridientName);
            visualization.SyncSlots(slots);
        }

        UpdateCanvas();
    }

    private void ClearIngridients()
    {
        slots.Clear();

        if (visualization != null)
        {
            visualization.SyncSlots(slots);
        }
    }

    public Ingridient Use(Ingridient ingridient)
    {
        // Empty hands cook a completed recipe. Otherwise they take back the last slot, and an
        // empty list gives -1, which TakeIngridientFromSlot rejects. Null-accepting instruments
        // only cook.
        if (ingridient == null)
        {
            if (!isAcceptNullIngridient)
            {
                if (isSlotsCanBeCooked)
                {
                    TryCook();
                }
                else
                {
                    TakeIngridientFromSlot(slots.Count - 1);
                }
            }
            else
            {
                TryCook();
            }
            return null;
        }

        if (isAcceptNullIngridient) return null;
        if (!HaveEmptySlots()) return null;

        if (!isAcceptOnlySpecialItems)
        {
            AddIngridient(ingridient._name);
            PlayerController.Instance.ClearHands();
            // The recipe check runs after each addition. With autoCook a match starts work at
            // once; otherwise the flag lights the cook button.
            if (ItemsDB.Instance.CheckIngridientByReceipt(slots, _name))
            {
                if (autoCook)
                {
                    TryCook();
                }
                isSlotsCanBeCooked = true;
            }
            else
            {
                isSlotsCanBeCooked = false;
            }
        }
        else
        {
            // On a restricted instrument the held item is stored and the hands are cleared only if
            // its name is in the allowed list.
            for (int i = 0; i < allowedIngridients.Count; i++)
            {
                if (allowedIngridients[i] == ingridient._name)
                {
                    AddIngridient(ingridient._name);

                    PlayerController.Instance.ClearHands();

                    if (ItemsDB.Instance.CheckIngridientByReceipt(slots, _name))
                    {
                        if (autoCook) { TryCook(); }
                        isSlotsCanBeCooked = true;
                    }
                    else
                    {
                        isSlotsCanBeCooked = false;
                    }
                    break;
                }
            }
        }

        if (putSound != string.Empty)
        {
            AudioManager.PlaySound(putSound, 1.0f);
        }

        UpdateCanvas();

        return null;
    }

    public void TryCook()
    {
        if (isInWorkNow) return;

        Debug.Log("Try Cook");

        if (ItemsDB.Instance.CheckIngridientByReceipt(slots, _name))
        {
            // The 0.1 s added here keeps even a zero cook time long enough to pass the checks. For
            // example, a cook time of 5 gives 5.1 s of work.
            workTime = ItemsDB.Instance.GetIngridientCookTime(ItemsDB.Instance.GetIngridientNameByReceipt(slots, _name)) + 0.1f;

            foreach (var instrumentCanvas in instrumentCanvases)
            {
                instrumentCanvas.TurnOffCookButton();
            }

            StartWork();
        }
    }

    private void StartWork()
    {
        if (workSound != string.Empty)
        {
            if (isSoundLooped)
            {
                // A looped sound is attached to this transform and lasts exactly the work time.
                AudioManager.PlaySound(workSound, this.transform, workTime, 1.0f, 5.0f, 50.0f);
            }
            else
            {
                AudioManager.PlaySound(workSound, 1.0f);
            }
        }

        if (visualization != null)
        {
            visualization.StartWork();
        }

        // With a cook time of 0, workTime is 0.1 and the player is not blocked.
        if (workTime > 0.1f && isWorkingBlockControl)
        {
            PlayerController.Instance.BlockControl(true);
        }

        isInWorkNow = true;
        timer = workTime;
    }

    public void TakeIngridientFromSlot(int slot)
    {
        // Out-of-range indices and instruments that forbid taking are ignored, as are requests
        // made while cooking or with full hands.
        if (slots.Count <= slot || slot < 0 || !canPlayerTakeItemsFromSlot)
        {
            return; 
        }

        if (!isInWorkNow)
        {
            if (PlayerController.Instance.isSomethingInHands()) return;

            // A new item is spawned from the stored name, and the slot is removed before the
            // visualization is told which index went.
            GameObject t = Instantiate(ItemsDB.Instance.GetIngridientItem(slots[slot]));
            slots.RemoveAt(slot);
            PlayerController.Instance.GiveItemToHands(t.GetComponent<Ingridient>());

            if (visualization != null)
            {
                visualization.RemoveIngridient(slot);
                visualization.SyncSlots(slots);
            }

            if (ItemsDB.Instance.CheckIngridientByReceipt(slots, _name))
            {
                if (autoCook) { TryCook(); }
                isSlotsCanBeCooked = true;
            }
            else
            {
                isSlotsCanBeCooked = false;
            }

            // Taking anything out ends a running burn countdown, including taking the finished
            // result.
            if (burn)
            {
                StopBurn();
            }

            UpdateCanvas();
        }
    }

    /// <summary>
    /// Сокращение -- обновить канвас
    /// </summary>
    private void UpdateCanvas()
    {
        // Sprites are rebuilt from the stored names in slot order. isSlotsCanBeCooked decides
        // whether a canvas shows its cook button.
        Sprite[] s = new Sprite[slots.Count];

        for (int i = 0; i < slots.Count; i++)
        {
            s[i] = ItemsDB.Instance.GetIngridientSprite(slots[i]);
        }

        foreach (var instrumentCanvas in instrumentCanvases)
        {
            instrumentCanvas.UpdateCanvas(s, isSlotsCanBeCooked);
        }
    }

    private void Update()
    {
        if (isInWorkNow)
        {
            // The bar receives the remaining time, so it empties as work proceeds.
            timer -= Time.deltaTime;

            foreach (var instrumentCanvas in instrumentCanvases)
            {
                instrumentCanvas.ChangeProgressBar(timer, workTime);
            }
            if (timer <= 0)
            {
                EndWork();
            }
        }

        if (canBurn && burn)
        {
            // The countdown runs only while it is positive. After the contents become "burned" it
            // stays at or below zero, so this fires only once per countdown.
            if (burnTimer > 0f)
            {
                burnTimer -= Time.deltaTime;
                if (burnTimer <= 0)
                {
                    if (visualization != null)
                    {
                        visualization.EndWork();
                        visualization.StartBurn();
                    }

                    ClearIngridients();

                    AddIngridient("burned");
                }
            }
        }
    }

    private void StopBurn()
    {
        if (visualization != null)
        {
            visualization.EndBurn();
            visualization.EndWork();
        }
        burn = false;

        foreach (var instrumentCanvas in instrumentCanvases)
        {
            instrumentCanvas.BlinkBar(false);
            instrumentCanvas.TurnOffProgressBar();
        }
    }

    private void EndWork()
    {
        if (endWorkSound != string.Empty)
        {
            AudioManager.PlaySound(endWorkSound, 1.0f);
        }

        if (!canBurn && visualization != null)
        {
            visualization.EndWork();
        }

        isSlotsCanBeCooked = false;
        isInWorkNow = false;

        // The result name is looked up while the slots still hold the recipe, before they are
        // cleared.
        var ingridientName = ItemsDB.Instance.GetIngridientNameByReceipt(slots, _name);
        if (resultWillReturnToHands)
        {
            // The result goes to the player only if their hands are empty and they stand within 3
            // units. Otherwise it waits in the slots.
            if (!PlayerController.Instance.isSomethingInHands() && Vector3.Distance(this.transform.position, PlayerController.Instance.transform.position) < DISTANCE_TO_PLAYER)
            {
                GameObject t = Instantiate(ItemsDB.Instance.GetIngridientItem(ingridientName));
                PlayerController.Instance.GiveItemToHands(t.GetComponent<Ingridient>());

                ClearIngridients();
            }
            else
            {
                ClearIngridients();
                AddIngridient(ingridientName);
            }
        }
        else
        {
            ClearIngridients();
            AddIngridient(ingridientName);
            // A result left on the instrument starts the burn countdown if the instrument can
            // burn, and the canvases blink for that long.
            burn = canBurn;
            burnTimer = burnTime;

            foreach (var instrumentCanvas in instrumentCanvases)
            {
                instrumentCanvas.BlinkBar(burn);
            }
        }

        if (isWorkingBlockControl)
        {
            PlayerController.Instance.BlockControl(false);
        }
        timer = -1f;

        foreach (var instrumentCanvas in instrumentCanvases)
        {
            instrumentCanvas.ChangeProgressBar(1f, 1f);
        }

        // Burning instruments keep the bar shown at full; BlinkBar decides whether it stays
        // visible.
        if (!canBurn)
        {
            foreach (var instrumentCanvas in instrumentCanvases)
            {
                instrumentCanvas.TurnOffProgressBar();
            }
        }

        UpdateCanvas();
    }

    /// <summary>
    /// Without a visualization the player never counts as near.
    /// </summary>
    public bool IsPlayerNear()
    {
        return visualization != null && visualization.IsPlayerNear();
    }
}
