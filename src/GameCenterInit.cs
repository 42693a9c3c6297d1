/*
 * Component whose Awake is empty, so it does nothing when loaded.
 */
using UnityEngine;

public class GameCenterInit : MonoBehaviour
{
    private void Awake()
    {
    }
}
