/*
 * Base class for rewards that gives every optional query a neutral default, leaving only Redeem
 * and the compact and extended views to subclasses. Title and description look first for a
 * localization key built from the id. Only when that key is missing is the subclass's content text
 * tried, and if that text is empty too, the missing key is returned anyway. The income event
 * passed in is kept for subclasses to forward when they build or redeem inner rewards.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class Reward : IReward
{
  protected string _id;
  protected EventContextIncome _analyticsEvent;

  public Reward(string id, EventContextIncome e)
  {
    _id = id;
    _analyticsEvent = e;
  }

  public LocalizedText GetTitle()
  {
    // Example: id "coin" gives the key "txt_coinTitle".
    var key = "txt_" + _id + "Title";
    if (!LocalizationManager.HasKey(key))
    {
      var text = GetContentTitle();
      if (!text.IsEmpty())
      {
        // Content text is used only because the key is absent; a present key always wins over it.
        return text;
      }
    }

    return new LocalizedText(key);
  }

  public virtual LocalizedText GetSubTitle()
  {
    return new LocalizedText();
  }

  public virtual bool CanUse()
  {
    return true;
  }
    
  public virtual bool IsFull()
  {
    return false;
  }

  public virtual int GetLevelRequired()
  {
    return 0;
  }

  public virtual LocalizedText GetCaption()
  {
    return new LocalizedText();
  }

  public virtual LocalizedText GetWarningMessage()
  {
    return new LocalizedText();
  }

  public virtual bool IsUsableInWorld(string worldId)
  {
    return true;
  }

  /// <summary>
  /// The default only warns and returns empty text, so GetTitle ends up returning the missing key.
  /// </summary>
  protected virtual LocalizedText GetContentTitle()
  {
    Debug.LogWarning(string.Format("Unable to find Title for reward id : {0}", _id));
    return new LocalizedText();
  }

  public LocalizedText GetDescription()
  {
    var key = "txt_" + _id + "Descr";
    if (!LocalizationManager.HasKey(key))
    {
      var text = GetContentDescription();
      if (!text.IsEmpty())
      {
        return text;
      }
    }

    return new LocalizedText(key, null);
  }

  protected virtual LocalizedText GetContentDescription()
  {
    Debug.LogWarning(string.Format("Unable to find Description for reward id : {0}", _id));
    return LocalizedText.Empty;
  }

  /// <summary>
  /// The icon name is the id followed by "Icon", the same name RewardConfig uses for its sprite
  /// path.
  /// </summary>
  public virtual string GetIcon()
  {
    return _id + "Icon";
  }

  public virtual GameObject GetCompactDescription()
  {
    return null;
  }

  /// <summary>
  /// Falls back to the normal compact description unless a subclass overrides it.
  /// </summary>
  public virtual GameObject GetDarkCompactDescription()
  {
    return GetCompactDescription();
  }

  public virtual GameObject GetDarkCompactView()
  {
    return null;
  }

  public virtual GameObject GetPreviewView()
  {
    return null;
  }

  public virtual bool HasAction()
  {
    return false;
  }

  public virtual LocalizedText GetActionCaption()
  {
    return LocalizedText.Empty;
  }

  public virtual void DoAction()
  {
    // nop
  }

  public virtual Price GetPrice()
  {
    return null;
  }

  public abstract List<IReward> Redeem();

  public abstract GameObject GetCompactView();

  public abstract GameObject GetExtendedView();
}
