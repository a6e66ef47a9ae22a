/*
 * Serialized per-musician settings: identity, its current stage position, one sprite per state
 * plus a photo, and the fade duration used by Mute and Unmute.
 */
using System;
using UnityEngine;
using YOLO;

[Serializable]
public class MusicianData
{
    [SerializeField, DisableInPlayMode]
    internal string nickname;

    [SerializeField, DisableInPlayMode]
    internal Musician.Instrument instrument;

    /// <summary>
    /// Null while off stage; IsOnStage and rule checks read this.
    /// </summary>
    [SerializeField, DisableInPlayMode]
    internal StagePosition currentStagePosition;

    [Header("Sprites")]
    [SerializeField]
    internal Sprite idle;
    [SerializeField]
    internal Sprite playing;
    [SerializeField]
    internal Sprite angry;
    [SerializeField]
    internal Sprite dragged;
    [SerializeField]
    internal Sprite photo;


    [SerializeField, DisableInPlayMode]
    internal float fadeDuration = 0.5f;
    
}
