/*
 * Shows the musician's dragged sprite on entry, using the renderer fetched once at construction.
 */
using UnityEngine;
using YOLO;

public class MusicianDraggedState : MusicianBaseState
{
    SpriteRenderer spriteRenderer;

    public MusicianDraggedState(Musician musician) : base(musician)
    {
        spriteRenderer = musician.Components.Get<SpriteRenderer>();
    }
    public override void Enter()
    {
        spriteRenderer.sprite = musician.Data.dragged;
    }
}
