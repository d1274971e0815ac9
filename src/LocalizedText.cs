using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// A text id with its arguments, resolved in a language only when shown. An id that is not a
/// string key is used as the format itself. Added parts follow the main text, joined by Separator.
/// </summary>
public class LocalizedText
{
    private string _id;
    private object[] _args;
    private List<LocalizedText> _parts = new List<LocalizedText>();

    public LocalizedText()
    {
        Separator = string.Empty;
    }

    public LocalizedText(string id, params object[] args) : this()
    {
        _id = id;
        _args = args;
    }

    // A new instance each time, so adding to it never changes another text.
    public static LocalizedText Empty
    {
        get { return new LocalizedText(); }
    }

    public string Separator { get; set; }

    public bool IsEmpty()
    {
        return string.IsNullOrEmpty(_id) && _parts.TrueForAll(p => p.IsEmpty());
    }

    public void Add(string text)
    {
        Add(new LocalizedText(text));
    }

    public void Add(LocalizedText text)
    {
        if (text != null)
        {
            _parts.Add(text);
        }
    }

    public override string ToString()
    {
        return ToString(LocalizationManager.Language);
    }

    public string ToString(Language language)
    {
        List<string> texts = new List<string>();
        if (!string.IsNullOrEmpty(_id))
        {
            texts.Add(Format(language));
        }
        foreach (LocalizedText part in _parts)
        {
            string text = part.ToString(language);
            if (text.Length > 0)
            {
                texts.Add(text);
            }
        }
        return string.Join(Separator ?? string.Empty, texts.ToArray());
    }

    private string Format(Language language)
    {
        string format = LocalizationManager.GetString(_id, language);
        if (_args == null || _args.Length == 0)
        {
            return format;
        }

        object[] args = new object[_args.Length];
        for (int i = 0; i < args.Length; i++)
        {
            LocalizedText text = _args[i] as LocalizedText;
            args[i] = text != null ? text.ToString(language) : _args[i];
        }

        try
        {
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }
        catch (FormatException)
        {
            Debug.LogWarning("Bad format for text " + _id + ": " + format);
            return format;
        }
    }
}
