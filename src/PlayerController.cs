/*
 * Moves and turns the player from the input axes each frame unless control is blocked, and tracks
 * the one Ingridient parented under the hands transform. Use offers the closest IUsable within
 * reach the held item, or null for empty hands, and puts any non-null result into the hands. A
 * null result leaves the field unchanged, so what becomes of the given item is up to the IUsable.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// The player: walks, turns, carries at most one Ingridient and uses what is near.
/// </summary>
public class PlayerController : MonoBehaviour
{
    private static PlayerController _instance;

    public static PlayerController Instance
    {
        get
        {
            if (_instance == null)
            {
                // Found once and cached; a destroyed object compares equal to null, so the next
                // call searches again.
                _instance = FindObjectOfType<PlayerController>();
            }
            return _instance;
        }
    }

    [SerializeField] private Transform hands;
    [SerializeField] private float speed = 3f;
    [SerializeField] private float reach = 2f;
    public float sensitivity = 1f;

    private Ingridient itemInHands;
    private bool isControlBlocked;

    public bool isSomethingInHands()
    {
        return itemInHands != null;
    }

    public void GiveItemToHands(Ingridient item)
    {
        itemInHands = item;
        if (item != null)
        {
            // With worldPositionStays false the item keeps its local values, so zeroing
            // localPosition puts it exactly at the hands.
            item.transform.SetParent(hands, false);
            item.transform.localPosition = Vector3.zero;
        }
    }

    public void ClearHands()
    {
        if (itemInHands != null)
        {
            Destroy(itemInHands.gameObject);
        }
        itemInHands = null;
    }

    public void BlockControl(bool block)
    {
        isControlBlocked = block;
    }

    private void Update()
    {
        if (isControlBlocked)
        {
            return;
        }
        // Movement is along world X and Z, not the facing direction, so turning does not change
        // where Vertical moves.
        transform.position += new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical")) * (speed * Time.deltaTime);
        transform.localEulerAngles += new Vector3(0, Input.GetAxis("Mouse X") * sensitivity, 0);
    }

    /// <summary>
    /// The use button: the nearest usable thing within reach gets what is in the hands, and what
    /// it gives back goes into them.
    /// </summary>
    public void Use()
    {
        // Scans every MonoBehaviour on each press and keeps the closest IUsable by transform
        // position; ties go to the first found.
        MonoBehaviour nearest = FindObjectsOfType<MonoBehaviour>()
            .Where(m => m is IUsable && Vector3.Distance(m.transform.position, transform.position) <= reach)
            .OrderBy(m => Vector3.Distance(m.transform.position, transform.position))
            .FirstOrDefault();
        IUsable usable = nearest as IUsable;
        if (usable == null || !usable.CanUse(itemInHands))
        {
            return;
        }
        Ingridient result = usable.Use(itemInHands);
        if (result != null)
        {
            GiveItemToHands(result);
        }
    }
}
