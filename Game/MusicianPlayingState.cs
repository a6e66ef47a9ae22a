/*
 * Playing state: shows the playing sprite and bobs it up and down indefinitely until Exit kills
 * the tween and recentres the sprite.
 */
using DG.Tweening;
using UnityEngine;
using YOLO;

public class MusicianPlayingState : MusicianBaseState
{
    SpriteRenderer spriteRenderer;
    Tweener tween;

    public MusicianPlayingState(Musician musician) : base(musician)
    {
        spriteRenderer = musician.Components.Get<SpriteRenderer>();
    }

    public override void Enter()
    {
        spriteRenderer.sprite = musician.Data.playing;
        // Loops of -1 repeat forever; the rise is 0.15 to 0.2 units, each half-cycle 0.15 to 0.2
        // s.
        tween = spriteRenderer.transform.DOLocalMoveY(spriteRenderer.transform.localPosition.y + Random.Range(0.15f,0.2f),Random.Range(0.15f,0.2f))
            .SetLoops(-1, LoopType.Yoyo);
    }

    public override void Exit()
    {
        tween?.Kill();
        spriteRenderer.transform.localPosition = Vector3.zero;
    }
}
