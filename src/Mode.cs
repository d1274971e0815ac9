using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A tournament game mode: its config, seed and score. Subclasses (named "Mode" + ModeType) supply
/// the scoring rules and call OnModeScoreChanged when the score moves.
/// </summary>
public abstract class Mode
{
    protected ModeConfig _config = ModeConfig.Invalid;

    private int _seed;
    private int _score;
    private int _previousScore;

    protected Mode()
    {
    }

    protected Mode(ModeConfig config)
    {
        _config = config;
        InitIfValid();
    }

    /// <summary>
    /// Setting the seed re-runs Init, so whatever Init draws from it follows the new seed.
    /// </summary>
    public int Seed
    {
        get { return _seed; }
        set
        {
            _seed = value;
            InitIfValid();
        }
    }

    public abstract string LocationId { get; }

    /// <summary>
    /// Modes rank the highest score first.
    /// </summary>
    public virtual bool BiggerIsBetter
    {
        get { return true; }
    }

    public virtual void Init()
    {
    }

    private void InitIfValid()
    {
        if (_config.IsValid())
        {
            Init();
        }
    }

    /// <summary>
    /// Subclasses restore their own state first, then call this, which reads the config, seed and
    /// scores and runs Init.
    /// </summary>
    protected virtual void FromData(Hashtable data)
    {
        _config = Databases.ModeDB.GetModeConfig(JsonUtil.ExtractString(data, "Id"));
        _seed = JsonUtil.ExtractInt(data, "Seed", 0);
        _score = JsonUtil.ExtractInt(data, "Score", 0);
        _previousScore = JsonUtil.ExtractInt(data, "PreviousScore", 0);
        InitIfValid();
    }

    public virtual Hashtable ToJsonData()
    {
        Hashtable data = new Hashtable();
        data["Id"] = _config.Id;
        data["Seed"] = _seed;
        data["Score"] = _score;
        data["PreviousScore"] = _previousScore;
        return data;
    }

    public abstract LocalizedText GetTitle();

    public abstract LocalizedText GetDescription();

    public abstract GameObject GetIcon();

    public abstract void Register();

    public abstract void Unregister();

    public abstract GameObject GetInfoWidget();

    public abstract string GetFormattedScore();

    public virtual float GetAdjustedScore(float score)
    {
        return score;
    }

    public virtual string FormatScore(float score)
    {
        return score.ToString();
    }

    public int GetScore()
    {
        return _score;
    }

    /// <summary>
    /// The score before the latest change.
    /// </summary>
    public int GetPreviousScore()
    {
        return _previousScore;
    }

    /// <summary>
    /// Takes a better score known by the server. It is no new local score, so no event is raised
    /// and the previous score follows.
    /// </summary>
    public void OverwriteScore(float score)
    {
        _score = Mathf.RoundToInt(score);
        _previousScore = _score;
    }

    protected void OnModeScoreChanged(int score)
    {
        _previousScore = _score;
        _score = score;
        GameEvents.OnModeScoreChanged(this, score);
    }
}
