/*
 * Creates fish from profiles under this object, keeps the live ones in a list, and destroys a fish
 * when a catch message names it as its target; the subscription to GameEvents.MessageEvent lasts
 * only while the component is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns the fish of the running location and keeps the living ones; a caught fish leaves.
/// </summary>
public class SpawnController : MonoBehaviour
{
    private List<FishEntity> _fish = new List<FishEntity>();

    private void OnEnable()
    {
        GameEvents.MessageEvent += OnMessage;
    }

    private void OnDisable()
    {
        GameEvents.MessageEvent -= OnMessage;
    }

    public void SpawnFromProfile(FishProfile profile)
    {
        FishEntity fish = FishFactory.CreateFish(profile);
        fish.transform.SetParent(transform, false);
        _fish.Add(fish);
        Message.Send(new MessageFishSpawned(null, fish));
    }

    public List<FishProfile> GetFishPopulation()
    {
        // Entries whose objects were destroyed elsewhere compare equal to null in Unity and are
        // dropped before the profiles are read.
        _fish.RemoveAll(f => f == null);
        return _fish.ConvertAll(f => f.Profile);
    }

    private void OnMessage(Message msg)
    {
        FishEntity fish = msg.To as FishEntity;
        // Remove succeeds only for a fish this controller holds, so a catch message about any
        // other entity destroys nothing.
        if (msg is MessageCatchedEntity && fish != null && _fish.Remove(fish))
        {
            Destroy(fish.gameObject);
        }
    }
}
