/*
 * Drives the world-space panel of one instrument or storage: the main icon, the ingredient slots,
 * the cook button and the progress bar. It registers itself with its owner in Awake, and the owner
 * pushes state into it through Initialize, UpdateCanvas, ChangeProgressBar and BlinkBar. Slot
 * clicks come back through TakeIngridient, and cook clicks through CookButton. Each frame it can
 * turn the panel toward the player and flash the bar while a burn countdown runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class IngridientCanvas : MonoBehaviour
{
    [SerializeField]
    private Instrument myInstrument;
    [SerializeField]
    private Storage myStorage;

    [SerializeField]
    private GameObject[] slots;
    [SerializeField]
    private Image mainSlot;

    [SerializeField]
    private Image[] slotImages;
    [SerializeField]
    private GridLayoutGroup grid;

    [SerializeField]
    private bool autoScaleSlots;

    private int slotsCount;

    [SerializeField]
    private GameObject cookButton;
    [SerializeField]
    private Image progressBarImage;
    [SerializeField]
    private GameObject progressBar;
    private bool isBlink;

    private bool autocook;

    [SerializeField]
    private Sprite emptySlotSprite;

    [SerializeField]
    private bool lookToPlayer;
    [SerializeField]
    private Transform RotationAxis;
    private Transform playerTransform;
    [SerializeField]
    private Text useTimerText;

    private const float DISTANCE_TO_PLAYER = 2;

    private bool isInstrumentCanvas = true;

    /// <summary>
    /// Runs in Awake so the owner already holds this canvas when its own Start calls Initialize.
    /// With no instrument assigned, a storage must be assigned, or the else branch throws.
    /// </summary>
    private void Awake()
    {
        if (myInstrument != null)
        {
            myInstrument.SetCanvas(this);
        }
        else
        {
            isInstrumentCanvas = false;
            myStorage.SetCanvas(this);
        }

        progressBar.SetActive(false);
    }

    /// <summary>
    /// Every method that reads playerTransform needs this to have run first.
    /// </summary>
    private void Start()
    {
        playerTransform = PlayerController.Instance.transform;
    }

    /// <summary>
    /// Shows only the first slotCount slot objects. With the default of 0, every slot is hidden.
    /// </summary>
    public void Initialize(Sprite mainIcon, int slotCount = 0, bool _autocook = true)
    {
        slotsCount = slotCount;
        autocook = _autocook;
        if (mainSlot != null)
        {
            mainSlot.sprite = mainIcon;
            mainSlot.preserveAspect = true;
        }
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i].SetActive(i < slotsCount);
        }
        //работа со сцейлом ячеек крафта
        if (autoScaleSlots)
        {
            //сколько процентов от ячейки должно быть отступа (.25 = 25% от ячейки будет отступом)
            float spacingMultiplier = 0.5f;
            //часть высоты Panel под ячейки (.8 = 80% от высоты Panel будут ячейками, включая отступы)
            float heightAmount = 0.85f;

            //нормализация множителя отступов
            spacingMultiplier *= (1 - heightAmount);

            //размеры GridLayoutGroup
            float gridHeight = grid.GetComponent<RectTransform>().rect.height;
            // Takes the shorter side as the height budget and the longer side as the width budget,
            // whatever the panel's orientation.
            float gridWidth = grid.GetComponent<RectTransform>().rect.width;
            float maxHeight = Mathf.Min(gridHeight, gridWidth);
            float maxWidth = Mathf.Max(gridHeight, gridWidth);

            float cellSize = 0f;
            float heightMultiplier = 0f;
            float spacing = 0f;

            // Wide panels lay out three columns and tall or square ones two; the constraint itself
            // is always a fixed column count.
            if (gridWidth > gridHeight)
            {
                grid.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
                grid.constraintCount = 3;
            }
            else
            {
                grid.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
                grid.constraintCount = 2;
            }

            // For one or two slots the cell is sized from the long side. For example, a 300x100
            // grid with 2 slots gives 0.85/3 ≈ 0.283, so 300·0.283 = 85, clamped to 100·0.85 = 85.
            // Spacing is then 85·(0.5·0.15) ≈ 6.4.
            if (slotsCount < 3)
            {
                heightMultiplier = heightAmount / (slotCount == 0 ? 1 : (slotsCount + 1));
                cellSize = Mathf.Clamp(maxWidth * heightMultiplier, 0, maxHeight * heightAmount);
                spacing = cellSize * spacingMultiplier;
            }
            else
            {
                // From three slots up, the cell is half the short side times 0.85, capped by a
                // half-height or third-width cell. For example, on a 300x200 grid: 200·0.425 = 85,
                // under the cap of 100.
                heightMultiplier = heightAmount / 2;
                float hCell = maxHeight / 2;
                float yCell = maxWidth / 3;
                float maxSize = Mathf.Min(hCell, yCell);

                cellSize = Mathf.Clamp(maxHeight * heightMultiplier, 0, maxSize);
                spacing = cellSize * spacingMultiplier;
            }

            grid.cellSize = new Vector2(cellSize, cellSize);
            grid.spacing = new Vector2(spacing, spacing);
        }

        if (autocook)
        {
            cookButton.SetActive(false);
        }
    }

    /// <summary>
    /// Взять ингредиент из слота (для подвалов и подобной срани)
    /// </summary>
    public void TakeIngridient(int slot)
    {
        // The click counts if the player is within 2 units of the panel, or if the instrument's
        // visualization reports the player near.
        var playerPosition = playerTransform.position;
        if (Vector3.Distance(transform.position, playerPosition) < DISTANCE_TO_PLAYER ||
            (isInstrumentCanvas && myInstrument.IsPlayerNear()))
        {
            if (isInstrumentCanvas)
            {
                if (!myInstrument.isInWorkNow)
                {
                    // Ignored while the instrument is cooking. The instrument also checks the slot
                    // index and whether the player's hands are full.
                    myInstrument.TakeIngridientFromSlot(slot);
                }
            }
            else
            {
                // A storage hands out one item from Use(null), and only into empty hands.
                if (!PlayerController.Instance.isSomethingInHands())
                {
                    PlayerController.Instance.GiveItemToHands(myStorage.Use(null));
                }
            }
        }
        else
        {
            Debug.Log("Слишком далеко");
        }
    }

    public void UpdateCanvas(Sprite[] sprites = null, bool isCookButtonActive = false)
    {
        if (sprites != null)
        {
            // Fills only slotsCount images, so slotImages must hold at least that many entries.
            // Slots past the end of sprites show emptySlotSprite.
            for (int i = 0; i < slotsCount; i++)
            {
                slotImages[i].sprite = sprites.Length > i ? sprites[i] : emptySlotSprite;
                slotImages[i].preserveAspect = true;
            }
        }

        // The cook button can only appear on an instrument panel that waits for a manual cook.
        if (isInstrumentCanvas && !autocook)
        {
            cookButton.SetActive(isCookButtonActive);
        }
        else
        {
            cookButton.SetActive(false);
        }
    }

    /// <summary>
    /// The instrument passes its remaining time, so the fill runs from 1 down to 0 as work
    /// proceeds. For example, 2.5 of 5 seconds gives 0.5.
    /// </summary>
    public void ChangeProgressBar(float curTime, float maxTime)
    {
        progressBar.SetActive(true);
        progressBarImage.fillAmount = curTime / maxTime;
        if (useTimerText != null)
        {
            useTimerText.text = curTime.ToString("0.0") + " seconds";
        }
    }

    public void TurnOffProgressBar()
    {
        progressBar.SetActive(false);
    }

    public void TurnOffCookButton()
    {
        cookButton.SetActive(false);
    }

    public void CookButton()
    {
        myInstrument.TryCook();
    }

    private void Update()
    {
        if (lookToPlayer)
        {
            Transform rotationAxis;
            if (RotationAxis != null)
                rotationAxis = RotationAxis;
            else
                rotationAxis = transform;
            // The forward vector points from the player toward the panel.
            Quaternion rotation = Quaternion.LookRotation(rotationAxis.position - playerTransform.position);
            // Zeroing x and z leaves only the y and w parts, so the panel turns about the vertical
            // axis and does not tilt.
            rotation.x = 0;
            rotation.z = 0;
            rotationAxis.rotation = rotation;
        }

        if (isBlink)
        {
            // PingPong takes the colour from white to red and back over each two-second cycle.
            progressBarImage.color = Color.Lerp(Color.white, Color.red, Mathf.PingPong(Time.time, 1));
        }
    }

    /// <summary>
    /// Shows the bar while blinking. Turning blink off hides the bar and resets its colour to
    /// white.
    /// </summary>
    public void BlinkBar(bool _isBlink)
    {
        isBlink = _isBlink;
        progressBar.SetActive(isBlink);
        if (!isBlink)
        {
            progressBarImage.color = Color.white;
        }
    }
}
