/*
 * Losing state that shows the playing sprite and, only for a musician on a stage position, bobs it
 * briefly; Exit stops the bob.
 */
using DG.Tweening;
using UnityEngine;
using YOLO;

public class MusicianLosingState : MusicianBaseState
{
    SpriteRenderer spriteRenderer;
    Tweener tween;

    public MusicianLosingState(Musician musician) : base(musician)
    {
        spriteRenderer = musician.Components.Get<SpriteRenderer>();
    }

    public override void Enter()
    {
        spriteRenderer.sprite = musician.Data.playing;
        
        if(musician.Data.currentStagePosition != null)
        {
            // Ten yoyo loops make five up-and-down cycles, after which the tween stops by itself.
            tween = spriteRenderer.transform.DOLocalMoveY(spriteRenderer.transform.localPosition.y + Random.Range(0.5f,0.1f),Random.Range(0.2f,0.3f))
                .SetLoops(10, LoopType.Yoyo);
        }        
    }

    public override void Exit()
    {
        tween?.Kill();
        // Reset so a tween killed mid-move leaves no leftover offset on the sprite.
        spriteRenderer.transform.localPosition = Vector3.zero;
    }
}
