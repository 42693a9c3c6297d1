/*
 * Base class for an instrument's visual feedback. Instrument calls these hooks as work starts,
 * ends or burns and as slots change. By default they do nothing, report the player as not near and
 * return spot 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class InstrumentVisualization : MonoBehaviour
{
    public virtual void StartWork()
    {
        
    }

    public virtual void AddIngridient(string _name)
    {
        
    }

    public virtual void RemoveIngridient(int slot)
    {

    }

    public virtual void SyncSlots(List<string> slots)
    {

    }

    public virtual void EndWork()
    {

    }

    public virtual void StartBurn()
    {

    }

    public virtual void EndBurn()
    {

    }

    public virtual bool IsPlayerNear()
    {
        return false;
    }

    public virtual int ClosestSpot()
    {
        return 0;
    }
}
