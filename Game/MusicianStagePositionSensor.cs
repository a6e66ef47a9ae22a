/*
 * Remembers the last trigger collider the musician entered and forgets it on exit, exposing it as
 * the stage position under the musician for drop handling.
 */
using YOLO;
using UnityEngine;

public class MusicianStagePositionSensor : MonoBehaviour, ICacheableComponent
{
    private Transform otherTransform;

    public bool IsOnStagePosition
    {
        get { return otherTransform != null; }
    }

    public StagePosition CurrentStagePosition
    {
        // Throws NullReferenceException when no collider is held, so callers check
        // IsOnStagePosition first as StopDragging does; returns null if the collider has no
        // StagePosition.
        get { return otherTransform.GetComponent<StagePosition>(); }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        otherTransform = other.transform;
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        // In case that we are moving from one stage position to another
        if (other.transform == otherTransform)
        {
            otherTransform = null;
        }
    }
}
