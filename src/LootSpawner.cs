using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Limited spawner, must be used inside a scene
public class LootSpawner : MonoBehaviour {
    // - Fields -
    [SerializeField] string _lootId = "lootCoin";

    // - Methods -
    // Create without visual
    public static LootSpawner Create(string lootId) {
        GameObject go = new GameObject("LootSpawner");
        return go.AddComponent<LootSpawner>().Setup(lootId);
    }

    // Setup
    private LootSpawner Setup(string lootId) {
        _lootId = lootId;
        return this;
    }

    // Set loot id to spawn
    public void SetLootId(string lootId) {
        _lootId = lootId;
    }

    // Trigger loot spawn and let the vacuum point do their job
    public void Trigger(int amount) {
        // Only supported for coins and cash at the moment
        if (_lootId == LootDatabase.LOOT_CASH_ID || _lootId == LootDatabase.LOOT_COIN_ID) {
            // Visual count grows with the square root of the amount: 100 coins give 10 pickups, 2
            // gives 1, 0 gives none.
            int spawnCount = Mathf.RoundToInt(Mathf.Sqrt(amount));

            MenuCanvas canvas = null;

            // Reference configuration
            LootConfig lc = Databases.LootDB.GetLootConfig(_lootId);

            if(lc.IsValid()) {
                for(int i = 0; i < spawnCount; ++i) {
                    // Create simple canvas for MovingBodies
                    if (canvas == null) canvas = MenuCanvas.Create(PopupManager.Instance.GetDepth() + 1);
                    LootItemVisual itemVisual = LootItemVisual.Create(_lootId);
                    // Parenting to the canvas is deferred a frame, so the item stays hidden until
                    // then.
                    itemVisual.gameObject.SetActive(false);    // Hide until parent canvas ready
                    canvas.SetAsParent(itemVisual.transform);

                    // The spawner's position is captured when the coroutine first runs, one frame
                    // later.
                    ProxyCoroutine.Go(() => { return ShowLootCR(canvas, itemVisual, transform.position); });
                }
            } else {
                Debug.LogWarning("Unable to spawn loot : " + _lootId);
            }
        }
    }

    // Show LootItem after canvas refresh and ready
    IEnumerator ShowLootCR(MenuCanvas canvas, LootItemVisual liv, Vector3 position) {
        // Wait for next frame for canvas system to refresh
        yield return null;

        // Now show 
        liv.gameObject.SetActive(true);

        // Set initial position and scale
        liv.transform.localScale = Vector3.one * 0.25f;
        // Placed after activation, at a quarter scale.
        liv.transform.position = position;

        MovingBody mb = liv.gameObject.AddComponent<MovingBody>();
        // Each pickup checks on destroy whether it was the canvas's last child.
        mb.OnDestroyEvent.AddListener(() => {
            // Check if canvas is empty and destroy it
            CheckCanvasState(canvas);
        });

        // Move randomly
        mb.Velocity = new Vector2(Random.Range(-10f, 10), Random.Range(-10f, 10));

        // Notify
        GameEvents.OnLootSpawned(_lootId, mb);
    }


    void CheckCanvasState(MenuCanvas canvas) {
        // Destroy the canvas if empty
        if (canvas != null && canvas.transform.childCount == 1) {
            Destroy(canvas.gameObject);
        }
    }
}
