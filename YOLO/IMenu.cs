/*
 * Declares the three roles a menu is built from. These are an action run on submit, an input
 * source raising navigation events, and an option that can gain focus, lose focus and be
 * submitted.
 */
using System;

namespace YOLO
{
    public interface IMenuAction
    {
        void Execute();
    }

    public interface IMenuInput
    {
        event Action WhenNextOption;
        event Action WhenPrevOption;
        event Action WhenSubmitOption;
    }

    public interface IMenuOption
    {
        void OnFocusIn();
        void OnFocusOut();
        void Submit();
    }
}
