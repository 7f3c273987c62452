/*
 * Holds the outcome of a player action: either legal, or refused with a type and the localized
 * message to show.
 */
using UnityEngine;

[System.Serializable]
public class ErrorBuildTrack
{
    public enum ErrorBuildTrackType
    {
        Else
    }

    public bool isLegal;
    public ErrorBuildTrackType type;
    public string message;

    public ErrorBuildTrack(bool isLegal, ErrorBuildTrackType type, string message)
    {
        this.isLegal = isLegal;
        this.type = type;
        this.message = message;
    }
}
