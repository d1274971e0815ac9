/*
 * Cheat screen whose button handlers pass straight to the cheats manager: loot grants, toggles,
 * resets and sub-menus. Close leaves by loading the world menu page. Update rewrites the four
 * toggle labels from each cheat's description every frame, so the labels follow toggles made here
 * or anywhere else.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MenuCheats : MonoBehaviour {
    // - Fields -
    [SerializeField] TextMeshProUGUI _alwaysBiteLabel;
    [SerializeField] TextMeshProUGUI _fastProgressLabel;
    [SerializeField] TextMeshProUGUI _unlockEverythingLabel;
    [SerializeField] TextMeshProUGUI _coinDoublerLabel;

    // - UI Callbacks -
    public void AddCoins() {
        // The amount granted is decided by the extra-loot cheat, not by this screen.
        CheatsManager.Instance.ExtraLoot.AddCoins();
    }

    public void AddCash() {
        CheatsManager.Instance.ExtraLoot.AddCash();
    }
    
    public void AddTrophies() {
        CheatsManager.Instance.ExtraLoot.AddTrophies();
    }

    public void AddXP() {
        CheatsManager.Instance.ExtraLoot.AddXP();
    }

    public void AlwaysBite() {
        CheatsManager.Instance.FishAlwaysBite.Toggle();
    }

    public void FastProgress() {
        CheatsManager.Instance.FastProgress.Toggle();
    }

    public void UnlockEverything() {
        CheatsManager.Instance.UnlockEverything.Toggle();
    }

    public void ResetBounties() {
        CheatsManager.Instance.Bounties.ResetBounties();
    }

    public void Missions() {
        CheatsManager.Instance.Missions.ShowMenu();
    }

    public void Customizations() {
        CheatsManager.Instance.Customizables.UnlockAll();
    }

    public void Fish() {
        CheatsManager.Instance.Fish.ShowMenu();
    }

    public void CoinDoubler() {
        CheatsManager.Instance.CoinDoubler.ToggleIt();
    }

    // Back to world
    public void Close() {
        // Goes back through the loading manager with the world page as the next menu page.
        LoadingManager.Instance.Load(new LoadConfigMenu(LoadConfigMenu.NextMenuPage.world));
    }
    
    // - MonoBehavior implementation -
    private void Update() {
        // All four label fields must be assigned in the prefab, because Update uses them without
        // null checks.
        _alwaysBiteLabel.text = CheatsManager.Instance.FishAlwaysBite.GetDescription();
        _fastProgressLabel.text = CheatsManager.Instance.FastProgress.GetDescription();
        _unlockEverythingLabel.text = CheatsManager.Instance.UnlockEverything.GetDescription();
        _coinDoublerLabel.text = CheatsManager.Instance.CoinDoubler.GetDescription();
    }
}
