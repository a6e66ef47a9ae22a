using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stage settings edited in the inspector, read by the stage states.
/// </summary>
[Serializable]
public class StageData
{
    /// <summary>
    /// Seconds that one day lasts on the calendar.
    /// </summary>
    [SerializeField]
    internal float dayDuration = 0.5f;

    /// <summary>
    /// Where the next musician waits to be dragged onto the stage.
    /// </summary>
    [SerializeField]
    internal Vector2 musicianWaitingPosition;

    /// <summary>
    /// Seconds that a concert's result is shown.
    /// </summary>
    [SerializeField]
    internal float resultDuration = 5f;

    [Header("Rule set")]
    [SerializeField]
    internal Text title;
    [SerializeField]
    internal Text subtitle;
}
