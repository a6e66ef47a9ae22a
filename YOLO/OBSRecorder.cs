using System.Diagnostics;
using UnityEngine;

namespace YOLO
{
    /// <summary>
    /// YOLO's handle on OBS Studio, the separate program that records the screen. It lives across scene loads;
    /// OBSRecorderSwitch starts and kills the recording through Instance.
    /// </summary>
    public class OBSRecorder : MonoBehaviour
    {
        public static OBSRecorder Instance { get; private set; }

        [SerializeField]
        private string obsPath;

        /// <summary>
        /// OBS's own flags: start recording at launch, minimized to the tray.
        /// </summary>
        [SerializeField]
        private string arguments = "--startrecording --minimize-to-tray";

        private Process process;

        private void Awake()
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        private void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        public void StartRecording()
        {
            process = Process.Start(obsPath, arguments);
        }

        public void KillRecording()
        {
            process?.Kill();
        }
    }
}
