using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Simple script used when a point in the world can take coins
public class LootVacuumPoint : MonoBehaviour {
    // - Fields -

    [SerializeField] ParticleSystem _particles;
    [SerializeField] string _lootId = "lootCoin";  // The loot type to "claim"

    [SerializeField] float _pullForce = 150f;

    // - Methods - 
    private void OnEnable() {
        GameEvents.GamePausedEvent += OnGamePaused;
        GameEvents.LootSpawnedEvent += OnLootSpawned;
    }

    private void OnDisable() {
        GameEvents.GamePausedEvent -= OnGamePaused;
        GameEvents.LootSpawnedEvent -= OnLootSpawned;
    }

    void OnLootSpawned(string lootId, MovingBody mb) {
        if (_lootId == lootId) {
            // Only pickups of this point's loot id are pulled; several matching points each start
            // a pull on the same body.
            StartCoroutine(ProcessLootCR(mb));
        }            
    }

    IEnumerator ProcessLootCR(MovingBody mb) {
        // Wait random before going to vacuum
        RealtimeDuration duration = new RealtimeDuration(Random.Range(0.1f, 0.4f));
        while(!duration.IsDone()) {
            yield return null;
        }

        mb.SetTarget(transform, _pullForce, OnLootCollected);
    }

    // Events
    void OnGamePaused(bool pause) {
        if (_particles != null) {
            // Any pause event, pausing or resuming, replays the particles.
            _particles.Play(true);
        }
    }

    // Callbacks
    void OnLootCollected() {
        // Show particles burst
        if (_particles != null) {
            _particles.Emit(5);
        }

        // Notify loot collection
        GameEvents.OnLootCollected(_lootId);
    }
}
