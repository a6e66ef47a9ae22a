/*
 * Winning state: shows the playing sprite and bobs it about half a unit indefinitely, until Exit
 * kills the tween and recentres it.
 */
using DG.Tweening;
using UnityEngine;
using YOLO;

public class MusicianWinningState : MusicianBaseState
{
    SpriteRenderer spriteRenderer;
    Tweener tween;

    public MusicianWinningState(Musician musician) : base(musician)
    {
        spriteRenderer = musician.Components.Get<SpriteRenderer>();
    }

    public override void Enter()
    {
        spriteRenderer.sprite = musician.Data.playing;
        // Rise 0.5 to 0.52 units each 0.2 to 0.2025 s, looping forever in yoyo.
        tween = spriteRenderer.transform.DOLocalMoveY(spriteRenderer.transform.localPosition.y + Random.Range(0.5f,0.52f),Random.Range(0.2f,0.2025f))
            .SetLoops(-1, LoopType.Yoyo);
    }

    public override void Exit()
    {
        tween?.Kill();
        spriteRenderer.transform.localPosition = Vector3.zero;
    }
}
