using UnityEngine;

/// <summary>
/// Hands out a new copy of its one item to empty hands, and takes nothing.
/// </summary>
public class Storage : MonoBehaviour, IUsable
{
    [SerializeField] private string itemName;

    private IngridientCanvas canvas;

    private void Start()
    {
        if (canvas != null)
        {
            canvas.Initialize(ItemsDB.Instance.GetIngridientSprite(itemName));
        }
    }

    public void SetCanvas(IngridientCanvas canv)
    {
        canvas = canv;
    }

    public bool CanUse(Ingridient ingridient)
    {
        return ingridient == null;
    }

    public Ingridient Use(Ingridient ingridient)
    {
        if (!CanUse(ingridient))
        {
            return null;
        }
        return Instantiate(ItemsDB.Instance.GetIngridientItem(itemName)).GetComponent<Ingridient>();
    }
}
