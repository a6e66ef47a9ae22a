/*
 * Turns key presses into the menu navigation events of IMenuInput, with the three keys set in the
 * inspector. Each frame, Update polls the keys and raises the matching event for every one that
 * went down.
 */
using System;
using UnityEngine;

namespace YOLO
{
    public class MenuKeyboardInput : MonoBehaviour, IMenuInput
    {
        [SerializeField]
        private KeyCode nextOptionKey;

        [SerializeField]
        private KeyCode prevOptionKey;

        [SerializeField]
        private KeyCode submitOptionKey;

        public event Action WhenNextOption;
        public event Action WhenPrevOption;
        public event Action WhenSubmitOption;

        /// <summary>
        /// The three checks are independent, so if several keys go down in the same frame, previous
        /// fires first, then next, then submit.
        /// </summary>
        private void Update()
        {
            if(IsPrevOptionPressed())
            {
                WhenPrevOption?.Invoke();
            }
            if(IsNextOptionPressed())
            {
                WhenNextOption?.Invoke();
            }
            if(IsSubmitOptionPressed())
            {
                WhenSubmitOption?.Invoke();
            }
        }

        private bool IsPrevOptionPressed()
        {
            // GetKeyDown is true only in the frame the key is pressed, so holding a key moves the
            // focus just once.
            return Input.GetKeyDown(prevOptionKey);
        }

        private bool IsNextOptionPressed()
        {
            return Input.GetKeyDown(nextOptionKey);
        }

        private bool IsSubmitOptionPressed()
        {
            return Input.GetKeyDown(submitOptionKey);
        }
    }
}
