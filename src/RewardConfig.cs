/*
 * A row of the reward table holding an id, a type and a raw data string, with setters private to
 * the struct. Most queries first try something derived from the id, a localization key or an icon
 * sprite. Otherwise they build the actual reward through RewardFactory and forward to it. Every
 * GetReward call runs the factory again, which looks the id up in the reward database anew. When
 * no reward can be built, each query returns a fixed fallback: false, zero, null, empty text or
 * the key itself.
 */
using System;
using UnityEngine;

public struct RewardConfig : IComparable
{
  /// <summary>
  /// Sentinel returned for unknown ids. IsValid compares ids only, so any config whose id is
  /// "invalid" counts as invalid.
  /// </summary>
  public static RewardConfig Invalid = new RewardConfig("invalid", RewardType.invalid, null);

  public RewardConfig(string id, RewardType type, string data)
  {
    Id = id;
    Type = type;
    Data = data;
  }

  public string Id
  {
    get;
    private set;
  }

  public RewardType Type
  {
    get;
    private set;
  }

  public string Data
  {
    get;
    private set;
  }

  private string GetIconSpritePath()
  {
    return Id + "Icon";
  }

  /// <summary>
  /// Tries three sources in order: the id-based icon sprite, then the built reward's compact view,
  /// then the default image.
  /// </summary>
  public GameObject GetVisual()
  {
    // FailMode.nothing lets a missing sprite come back as null, which the check below relies on to
    // fall through to the reward.
    var icon = ImageHelper.CreateImage(GetIconSpritePath(), ImageHelper.FailMode.nothing);
    if (icon == null)
    {
      var reward = GetReward();
      if (reward == null)
      {
        Debug.LogWarning("Could not load reward compact view: " + Id);
      }
      else
      {
        icon = reward.GetCompactView();
      }
    }

    if (icon == null)
    {
      // Reached both when the reward can't be built and when it has no compact view.
      Debug.LogWarning(string.Format("Could not find sprite {0} or visual for reward {1}", 
                          GetIconSpritePath(), Id));
      icon = ImageHelper.CreateDefaultImage();
    }

    return icon;
  }

  private string GetTitleStringId()
  {
    return "txt_" + Id + "Title";
  }

  /// <summary>
  /// Example: id "coin" looks for "txt_coinTitle". If that key is missing and a reward can be
  /// built, the reward's own title logic is used instead.
  /// </summary>
  public LocalizedText GetTitle()
  {
    var titleId = GetTitleStringId();

    if (!LocalizationManager.HasKey(titleId))
    {
      var reward = GetReward();
      if (reward != null)
      {
        return reward.GetTitle();
      }
    }
      
    // Also reached when the key is missing and no reward can be built, so callers get the bare
    // key.
    return new LocalizedText(titleId);
  }

  private string GetSubTitleStringId()
  {
    return "txt_" + Id + "SubTitle";
  }

  /// <summary>
  /// Works the same way as GetTitle but with the "SubTitle" suffix. The base Reward returns empty
  /// subtitle text unless a subclass overrides it.
  /// </summary>
  public LocalizedText GetSubTitle()
  {
    var subTitleId = GetSubTitleStringId();

    if (!LocalizationManager.HasKey(subTitleId))
    {
      var reward = GetReward();
      if (reward != null)
      {
        return reward.GetSubTitle();
      }
    }

    return new LocalizedText(subTitleId);
  }

  public Price GetPrice()
  {
    var reward = GetReward();
    if (reward != null)
    {
      return reward.GetPrice();
    }
    return null;
  }

  private string GetDescriptionStringId()
  {
    // Example: id "coin" gives "txt_coinDesc". When this key is missing, the reward's
    // GetDescription builds its own key.
    return "txt_" + Id + "Desc";
  }

  public LocalizedText GetDescription()
  {
    var descriptionId = GetDescriptionStringId();
    if (!LocalizationManager.HasKey(descriptionId))
    {
      var reward = GetReward();
      if (reward != null)
      {
        return reward.GetDescription();
      }
    }
    return new LocalizedText(descriptionId);
  }

  public GameObject GetCompactDescription()
  {
    var reward = GetReward();
    if (reward != null)
    {
      return reward.GetCompactDescription();
    }
    return null;
  }

  public GameObject GetDarkCompactDescription()
  {
    var reward = GetReward();
    if (reward != null)
    {
      return reward.GetDarkCompactDescription();
    }
    return null;
  }

  /// <summary>
  /// Only two fix-type configs are ordered, by comparing their rewards' prices. Every other pair
  /// reports 0, so mixed or non-fix entries keep no defined order relative to each other.
  /// </summary>
  public int CompareTo(object o)
  {
    // This is an unboxing cast, so an argument that is not a RewardConfig throws
    // InvalidCastException.
    var rc = (RewardConfig)o;

    //Magic attention ! For now we only support sort between reward types that have a direct cost.
    //Other rewards type are unknown 
    if (Type == RewardType.fix && rc.Type == RewardType.fix)
    {
      var reward = GetReward();
      var rcReward = rc.GetReward();

      // This side is checked first, so when neither reward can be built the result is -1. A config
      // without a reward sorts before one with a reward.
      if (reward == null)
      {
        return -1;
      }

      if (rcReward == null)
      {
        return 1;
      }

      return reward.GetPrice().CompareTo(rcReward.GetPrice());
    }
    
    return 0;
  }

  /// <summary>
  /// A config whose reward can't be built is treated as unusable here and in IsUsableInWorld.
  /// </summary>
  public bool CanUse()
  {
    var reward = GetReward();
    if (reward != null)
    {
      return reward.CanUse();
    }

    return false;
  }

  public bool IsFull()
  {
    var reward = GetReward();
    if (reward != null)
    {
      return reward.IsFull();
    }

    return false;
  }

  public bool IsUsableInWorld(string worldId)
  {
    var reward = GetReward();
    if (reward != null)
    {
      return reward.IsUsableInWorld(worldId);
    }

    return false;
  }

  public int GetLevelRequired()
  {
    var reward = GetReward();
    if (reward != null)
    {
      return reward.GetLevelRequired();
    }

    return 0;
  }

  public LocalizedText GetWarningMessage()
  {
    var reward = GetReward();
    if (reward != null)
    {
      return reward.GetWarningMessage();
    }

    return LocalizedText.Empty;
  }

  /// <summary>
  /// Passes no income event. Every query above calls this separately, so each one builds its own
  /// reward instance.
  /// </summary>
  private IReward GetReward()
  {
    return RewardFactory.Create(Id, null);
  }

  /// <summary>
  /// Compares only the id, not the type or data.
  /// </summary>
  public bool IsValid()
  {
    return Id != Invalid.Id;
  }
}
