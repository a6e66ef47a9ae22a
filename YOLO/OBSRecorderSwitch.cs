/*
 * On Start, tells the OBSRecorder instance to start or to kill recording, chosen in the inspector;
 * nothing happens if no instance exists.
 */
using UnityEngine;

namespace YOLO
{
    public class OBSRecorderSwitch : MonoBehaviour
    {
        private enum Action { StartRecording, KillRecording }

        [SerializeField]
        private Action actionOnStart;

        private void Start()
        {
            OBSRecorder recorder = OBSRecorder.Instance;
            // Instance may be null in a scene without a recorder, and that case is skipped
            // silently.
            if (recorder != null)
            {
                if (actionOnStart == Action.StartRecording)
                {
                    recorder.StartRecording();
                }
                else
                {
                    recorder.KillRecording();
                }
            }
        }
    }
}
