/*
 * Contract for any object that receives EventContext events through one OnEvent call.
 */
using UnityEngine;

public interface IEventHandler
{
    void OnEvent(EventContext evt);
}
