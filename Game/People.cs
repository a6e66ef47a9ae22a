/*
 * Crowd that starts hidden far below, rises from a fixed low point into view when ShowWinning or
 * ShowLosing is called, then keeps bobbing. Winning rises fast with short bobs; losing rises
 * slower with a slow sway, and Hide sinks it again.
 */
using DG.Tweening;
using UnityEngine;

public class People : MonoBehaviour
{
	private float OUT_Y = -15f;
	private float initialY;
	private Tweener tweener;
	
	void Awake()
	{
		initialY = transform.position.y;
	}
	
	void Start()
	{
		// A zero-duration tween, so the crowd is off screen from the first frames.
		transform.DOMoveY(-1000f, 0f);
	}
	
	public void ShowWinning()
	{
		tweener?.Kill();
		transform.DOMoveY(OUT_Y,0f);
		// The looping bob is stored in tweener when the rise completes, so a later Kill stops the
		// bob rather than the finished rise.
		tweener = transform.DOMoveY(initialY, 0.5f).OnComplete(()=>{
			tweener = transform.DOMoveY(initialY + Random.Range(0.5f,0.1f),Random.Range(0.2f,0.3f))
				.SetLoops(-1, LoopType.Yoyo);
		});
	}
	
	public void ShowLosing()
	{
		tweener?.Kill();
		transform.DOMoveY(OUT_Y,0f);
		tweener = transform.DOMoveY(initialY, 1f)
			.OnComplete(()=>{
				tweener = transform.DOMoveY(initialY + 0.5f,2f)
					.SetLoops(-1, LoopType.Yoyo);
			});
	}
	
	
	public void Hide()
	{
		tweener?.Kill();
		transform.DOMoveY(OUT_Y,2f);
	}
}
