/*
 * Shows the musician's idle sprite on entry, using the renderer fetched once at construction.
 */
using UnityEngine;
using YOLO;

public class MusicianIdleState : MusicianBaseState
{
    SpriteRenderer spriteRenderer;

    public MusicianIdleState(Musician musician) : base(musician)
    {
        spriteRenderer = musician.Components.Get<SpriteRenderer>();
    }
    public override void Enter()
    {
        spriteRenderer.sprite = musician.Data.idle;
    }
}
