/*
 * Describes one line of credits: its section kind, plus the same text in English and in French.
 */
using UnityEngine;

public enum CreditsSectionType
{
    title,
    text,
    emptyLine,
    url,
    invalid
}

public struct CreditsConfig
{
    public CreditsSectionType SectionType;
    public string             EnglishString;
    public string             FrenchString;
};
