/*
 * Drives a list of menu options from an input source on the same GameObject. Input events move
 * focus to the next or previous option, or submit the focused one. Options are all IMenuOption
 * components found on this object and its children, in hierarchy order. Exactly one option holds
 * focus, tracked by currentOption, and every move sends OnFocusOut to the old option before
 * OnFocusIn to the new one.
 */
using UnityEngine;

namespace YOLO
{
    public class Menu : MonoBehaviour
    {
        [SerializeField]
        private bool isCircular;

        private IMenuInput input;
        private IMenuOption[] options;
        /// <summary>
        /// Index into options of the focused option, kept between 0 and options.Length - 1 by the
        /// navigation handlers.
        /// </summary>
        private int currentOption;

        private void Awake()
        {
            // Awake runs before OnEnable, so input is set before the subscriptions below use it.
            input = GetComponent<IMenuInput>();
            options = GetComponentsInChildren<IMenuOption>();
        }

        private void OnEnable()
        {
            input.WhenPrevOption    += WhenPrevOption;
            input.WhenNextOption    += WhenNextOption;
            input.WhenSubmitOption  += WhenSubmitOption;
        }

        private void OnDisable()
        {
            input.WhenPrevOption    -= WhenPrevOption;
            input.WhenNextOption    -= WhenNextOption;
            input.WhenSubmitOption  -= WhenSubmitOption;
        }

        /// <summary>
        /// Puts every option into a known state at start: the first one focused and all others
        /// unfocused.
        /// </summary>
        private void Start()
        {
            currentOption = 0;
            for (int i = 0; i < options.Length; i++)
            {
                if (i == currentOption)
                {
                    options[i].OnFocusIn();
                }
                else
                {
                    options[i].OnFocusOut();
                }
            }
        }

        private void WhenNextOption()
        {
            options[currentOption].OnFocusOut();
            // With 3 options and the focus on index 2, next makes this 3. That exceeds 2, so the
            // focus wraps to 0 when circular and otherwise stays at 2.
            currentOption++;
            if (currentOption > options.Length - 1)
            {
                // Go to the first option if menu is circular. The last one otherwise.
                currentOption = (isCircular) ? 0 : options.Length - 1;
            }
            options[currentOption].OnFocusIn();
        }

        private void WhenPrevOption()
        {
            options[currentOption].OnFocusOut();
            // With the focus on index 0, previous makes this -1. The focus then wraps to the last
            // index when circular and otherwise stays at 0.
            currentOption--;
            if (currentOption < 0)
            {
                // Go to the last option if menu is circular. The first one otherwise.
                currentOption = (isCircular) ? options.Length - 1 : 0;
            }
            options[currentOption].OnFocusIn();
        }

        private void WhenSubmitOption()
        {
            options[currentOption].Submit();
        }
    }
}
