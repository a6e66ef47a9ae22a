/*
 * Menu option that shows focus by swapping the sprite of its Image and rescaling its transform.
 * When submitted, it runs the IMenuAction on the same GameObject. Focus in and focus out each set
 * both the sprite and the scale, so calling either one fully determines the look.
 */
using UnityEngine;
using UnityEngine.UI;

namespace YOLO
{
    [RequireComponent(typeof(Image))]
    [RequireComponent(typeof(IMenuAction))]
    public class MenuImageOption : MonoBehaviour, IMenuOption
    {
        [SerializeField]
        private Sprite focusInSprite;

        [SerializeField]
        private float focusInScale = 1.0f;

        [SerializeField]
        private Sprite focusOutSprite;

        [SerializeField]
        private float focusOutScale = 0.75f;

        private IMenuAction menuAction;
        private Image label;

        private void Awake()
        {
            // Both components are cached once here, so OnFocusIn, OnFocusOut and Submit must not
            // be called before Awake.
            menuAction = GetComponent<IMenuAction>();
            label = GetComponent<Image>();
        }

        public void OnFocusIn()
        {
            label.sprite = focusInSprite;
            // The Vector2 converts to a Vector3 with z set to 0, and x and y get the same factor;
            // the defaults are 1 when focused and 0.75 when not.
            transform.localScale = new Vector2(focusInScale, focusInScale);
        }

        public void OnFocusOut()
        {
            label.sprite = focusOutSprite;
            transform.localScale = new Vector2(focusOutScale, focusOutScale);
        }

        public void Submit()
        {
            menuAction.Execute();
        }
    }
}
