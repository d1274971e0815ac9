/*
 * Contract for a reward that can be redeemed into a list of further rewards and checked for
 * whether it is full, usable, usable in a given world, or needs a level. It supplies localized
 * texts, an icon id, several GameObject views, an optional action and a price.
 */
using System.Collections.Generic;
using UnityEngine;

public interface IReward
{
    List<IReward> Redeem();

    bool IsFull();
    bool CanUse();
    bool IsUsableInWorld(string worldId);
    int  GetLevelRequired();

    LocalizedText GetWarningMessage();
    LocalizedText GetTitle();
    LocalizedText GetSubTitle();
    LocalizedText GetDescription();
    LocalizedText GetCaption();
    LocalizedText GetActionCaption();
    string        GetIcon();

    GameObject GetCompactDescription();
    GameObject GetDarkCompactDescription();
    GameObject GetCompactView();
    GameObject GetDarkCompactView();
    GameObject GetExtendedView();
    GameObject GetPreviewView();

    bool  HasAction();
    void DoAction();

    Price GetPrice();
}
