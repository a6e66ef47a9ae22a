/*
 * Menu option that shows focus by recoloring a Text label and rescaling its transform. When
 * submitted, it runs the IMenuAction on the same GameObject. Focus in and focus out each set both
 * color and scale, white at scale 1 and black at scale 0.75 by default.
 */
using UnityEngine;
using UnityEngine.UI;

namespace YOLO
{
    [RequireComponent(typeof(Text))]
    [RequireComponent(typeof(IMenuAction))]
    public class MenuTextOption : MonoBehaviour, IMenuOption
    {
        [SerializeField]
        private Color focusInColor = Color.white;

        [SerializeField]
        private float focusInScale = 1.0f;

        [SerializeField]
        private Color focusOutColor = Color.black;

        [SerializeField]
        private float focusOutScale = 0.75f;

        private IMenuAction menuAction;
        private Text label;

        private void Awake()
        {
            menuAction = GetComponent<IMenuAction>();
            // GetComponentInChildren checks this GameObject first, so the required Text here is
            // found before any in children.
            label = GetComponentInChildren<Text>();
        }

        public void OnFocusIn()
        {
            label.color = focusInColor;
            // The Vector2 converts to a Vector3 with z set to 0, and x and y get the same factor.
            transform.localScale = new Vector2(focusInScale, focusInScale);
        }

        public void OnFocusOut()
        {
            label.color = focusOutColor;
            transform.localScale = new Vector2(focusOutScale, focusOutScale);
        }

        public void Submit()
        {
            menuAction.Execute();
        }
    }
}
