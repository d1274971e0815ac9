/*
 * Lists tournament kinds, with none as member zero and so the default.
 */
using UnityEngine;

public enum TournamentType
{
    none,
    custom,
    ranked
}
