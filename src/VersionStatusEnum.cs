/*
 * Reports whether the app version is OK or an update is required.
 */
using UnityEngine;

public enum VersionStatusEnum
{
    OK,
    UPDATE_REQUIRED
}
