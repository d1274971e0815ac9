using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ValnevexSdk;

/// <summary>
/// The backend ("Valnevex") session: signs the device in, keeps the player's cloud profile (the whole
/// save, and a public part friends read), receives the messages other players send, and switches or
/// deletes cloud identities.
/// </summary>
public class BackendManager : AutoSingleton<BackendManager>
{
    private const string DEVICE_ID_KEY = "BackendDeviceId";
    // PlayerPrefs key of the save that Player.LoadCurrent reads.
    private const string PLAYER_KEY = "Player";
    // The parts of the save that friends see (their stats, gear, aquarium, stars).
    private static readonly string[] PUBLIC_KEYS = { "Loot", "Progress", "FishBook", "Gear", "Stats", "Achievements", "Aquarium" };

    private string _deviceId;

    public Credentials Credentials { get; private set; }

    protected override void OnAwake()
    {
        _deviceId = PlayerPrefs.GetString(DEVICE_ID_KEY, string.Empty);
        if (string.IsNullOrEmpty(_deviceId))
        {
            _deviceId = Guid.NewGuid().ToString("N");
            PlayerPrefs.SetString(DEVICE_ID_KEY, _deviceId);
            PlayerPrefs.Save();
        }

        SetAccount(ValnevexServer.Login(_deviceId, LocalizationManager.Language.ToString()));
    }

    /// <summary>
    /// The device's save stays the player's: it is uploaded over the account's cloud profile.
    /// </summary>
    protected override void OnStart()
    {
        SaveCloudProfile();
        ReceiveMessages();
    }

    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            SaveCloudProfile();
        }
        else
        {
            ReceiveMessages();
        }
    }

    void OnApplicationQuit()
    {
        SaveCloudProfile();
    }

    /// <summary>
    /// Makes the identity's account the device's and its cloud save the current player (an identity
    /// without a save takes the current player). Raises CloudProfileLoaded.
    /// </summary>
    public void SwitchIdentity(ProfileIdentity profile)
    {
        ServerAccount account = ValnevexServer.BindDevice(_deviceId, profile.Identity.ValnevexCredentials.Rid);
        if (account == null)
        {
            Debug.LogWarning("Unknown cloud identity: " + profile.Identity.ValnevexCredentials.PublicId);
            return;
        }
        SetAccount(account);

        bool isNew = profile.ProfileData == null;
        if (!isNew)
        {
            PlayerPrefs.SetString(PLAYER_KEY, profile.ProfileData.PrivateData.toJson());
            PlayerPrefs.Save();
            Player.LoadCurrent();
        }
        SaveCloudProfile();
        ReceiveMessages();
        BackendEvents.OnCloudProfileLoaded(isNew);
    }

    /// <summary>
    /// Deletes another identity's account and cloud save; the current one cannot be deleted.
    /// </summary>
    public void Delete(ProfileIdentity profile)
    {
        string rid = profile.Identity.ValnevexCredentials.Rid;
        if (rid == Credentials.Rid || !ValnevexServer.DeleteAccount(rid))
        {
            Debug.LogWarning("Unable to delete cloud identity: " + profile.Identity.ValnevexCredentials.PublicId);
        }
    }

    /// <summary>
    /// Links a signed-in social network user to the account. A user already linked to another account
    /// with a save is not: both identities are offered to choose from.
    /// </summary>
    public void LinkIdentity(SocialIdentity identity)
    {
        ServerAccount linked = identity != null ? ValnevexServer.FindLinked(identity.Platform.ToString(), identity.Id) : null;
        if (linked != null && linked.Rid != Credentials.Rid && linked.PrivateData != null)
        {
            AutoSingleton<PopupManager>.Instance.Push(PopupCloudIdentities.Create(new List<ProfileIdentity> { GetProfileIdentity(ValnevexServer.FindAccount(Credentials.Rid)), GetProfileIdentity(linked) }, true));
            return;
        }
        if (identity == null || !ValnevexServer.LinkIdentity(Credentials.Rid, identity.Platform.ToString(), identity.Id, identity.Name, identity.PictureUrl))
        {
            Debug.LogWarning("Unable to link social identity");
            return;
        }
        SetAccount(ValnevexServer.FindAccount(Credentials.Rid));
    }

    /// <summary>
    /// The accounts of the signed-in social network users, each once, then the player's own.
    /// </summary>
    public List<ProfileIdentity> GetSignedInIdentities()
    {
        List<ProfileIdentity> profiles = new List<ProfileIdentity>();
        foreach (SocialPlatformType type in new SocialPlatformType[] { SocialPlatformType.facebook, SocialPlatformType.gameCenter, SocialPlatformType.googlePlay })
        {
            SocialIdentity user = AutoSingleton<SocialManager>.Instance.GetLoginService(type).GetSocialIdentity();
            ServerAccount account = user != null ? ValnevexServer.FindLinked(type.ToString(), user.Id) : null;
            if (account != null && account.Rid != Credentials.Rid && !profiles.Exists(p => p.Identity.ValnevexCredentials.Rid == account.Rid))
            {
                profiles.Add(GetProfileIdentity(account));
            }
        }
        profiles.Add(GetProfileIdentity(ValnevexServer.FindAccount(Credentials.Rid)));
        return profiles;
    }

    private void SetAccount(ServerAccount account)
    {
        Credentials = GetCredentials(account);
    }

    private static Credentials GetCredentials(ServerAccount account)
    {
        return new Credentials(account.Rid, account.PublicId, account.Username, account.FacebookId, account.GameCenterId, account.GoogleId);
    }

    private static ProfileIdentity GetProfileIdentity(ServerAccount account)
    {
        return new ProfileIdentity(new CloudIdentity(GetCredentials(account)),
            account.PrivateData != null ? new CloudProfileData(account.PrivateData.hashtableFromJson()) : null);
    }

    /// <summary>
    /// Uploads the current player's save and public part, and posts its stars on the progression board,
    /// its fisher score on the rating board and its medal score on the medals board.
    /// </summary>
    private void SaveCloudProfile()
    {
        if (Player.Current == null)
        {
            return;
        }

        Hashtable data = Player.Current.ToJsonData();
        Hashtable publicData = new Hashtable();
        foreach (string key in PUBLIC_KEYS)
        {
            if (data.ContainsKey(key))
            {
                publicData[key] = data[key];
            }
        }

        if (!ValnevexServer.SaveProfile(Credentials.Rid, data.toJson(), publicData.toJson()))
        {
            Debug.LogWarning("Unable to save the cloud profile");
            return;
        }
        ValnevexServer.PostScore(Credentials.Rid, LeaderboardType.progression.ToString(), Player.Current.Progress.GetGlobalProgressionCount(), true);
        ValnevexServer.PostScore(Credentials.Rid, LeaderboardType.leaderbardRating.ToString(), Player.Current.FishBook.GetTotalFisherScore(), true);
        ValnevexServer.PostScore(Credentials.Rid, LeaderboardType.leaderbardTournamentMedals.ToString(), AutoSingleton<TournamentManager>.Instance.GetProfile().Rating, true);
    }

    /// <summary>
    /// Takes the messages other players sent: a friend's custom tournament, or a beaten first place.
    /// </summary>
    private void ReceiveMessages()
    {
        if (Player.Current == null)
        {
            return;
        }

        foreach (ServerMessage message in ValnevexServer.TakeMessages(Credentials.Rid))
        {
            Hashtable data = message.Data.hashtableFromJson();
            BackendMessageType type = EnumUtil.Parse<BackendMessageType>(message.Type, BackendMessageType.invalid);
            if (data == null)
            {
                type = BackendMessageType.invalid;
            }

            switch (type)
            {
                case BackendMessageType.friendTournament:
                    FriendTournamentContextData tournament = FriendTournamentContextData.FromJsonData(data);
                    GameEvents.OnTournamentFriendCreated(message.Time, tournament);
                    Player.Current.NewsFeed.AddNews(new FriendTournamentNews(message.Time, tournament.ValnevexId, tournament.DisplayName,
                        Databases.TournamentDB.GetTournamentConfig(tournament.TournamentId), tournament.Entry));
                    break;

                case BackendMessageType.tournamentScore:
                    GameEvents.OnTournamentScoreBeaten(message.Time, TournamentScoreContextData.FromJsonData(data));
                    break;

                default:
                    Debug.LogWarning("Unhandled backend message: " + message.Type);
                    break;
            }
        }
    }
}
