/*
 * Shows the musician's angry sprite on entry, using the renderer fetched once at construction.
 */
using UnityEngine;
using YOLO;

public class MusicianAngryState : MusicianBaseState
{
    SpriteRenderer spriteRenderer;

    public MusicianAngryState(Musician musician) : base(musician)
    {
        spriteRenderer = musician.Components.Get<SpriteRenderer>();
    }
    public override void Enter()
    {
        spriteRenderer.sprite = musician.Data.angry;
    }
}
