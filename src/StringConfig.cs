/*
 * Holds one localized string: a key together with its English and French texts.
 */
using UnityEngine;

public struct StringConfig 
{
    public string Key;
    public string EnglishString;
    public string FrenchString;

}
