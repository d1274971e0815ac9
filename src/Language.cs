/*
 * Lists the supported languages; english is member zero and so the default.
 */
using UnityEngine;

public enum Language
{
    english,
    french
}
