using UnityEngine;

/// <summary>
/// Sends the finished car of an order that waits to be sent.
/// </summary>
public class OrderTable : MonoBehaviour, IUsable
{
    /// <summary>
    /// Set while a finished order waits to be sent; instruments take nothing meanwhile.
    /// </summary>
    public static bool OrderNeedToBeSent;
    private static string readyOrder;

    [SerializeField] private GameObject highlight;

    private void Awake()
    {
        OrderNeedToBeSent = false;
        GameManager.Instance.AddOrderTable(this);
        Instrument.OrderIsReady += OnOrderReady;
    }

    private void OnDestroy()
    {
        Instrument.OrderIsReady -= OnOrderReady;
    }

    private void OnOrderReady(string ingridientName)
    {
        readyOrder = ingridientName;
        OrderNeedToBeSent = true;
    }

    public bool CanUse(Ingridient ingridient)
    {
        return ingridient == null && OrderNeedToBeSent;
    }

    public Ingridient Use(Ingridient ingridient)
    {
        if (CanUse(ingridient))
        {
            OrderManager.Instance.CheckInOrders(readyOrder);
            OrderNeedToBeSent = false;
            GameManager.Instance.HighLightOrderTables(false);
        }
        return null;
    }

    public void SetHighlight(bool on)
    {
        highlight.SetActive(on);
    }
}
