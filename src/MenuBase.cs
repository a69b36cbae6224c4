/*
 * Shared base for the menu screens: Start slides the main panel in from the right, growing it from
 * half scale while fading its canvas group from 0 to 1. TransitionToLevel plays the reverse before
 * loading the next scene. Each frame, Update switches StateManager.Instance.MenuInputType between
 * KeyboardMouse and Joystick on mouse movement or gamepad navigation, toggling the cursor and
 * whether the canvas group takes pointer raycasts. The shown subclasses call base.Start and
 * base.Update from their own Start and Update and change scenes through TransitionToLevel.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Runtime.InteropServices;
using InControl;

public class MenuBase : MonoBehaviour
{
    // Public
    [DllImport("user32.dll")]
    public static extern bool SetCursorPos(int X, int Y);
    /// <summary>
    /// Optional; when unassigned, Start skips the slide-in and TransitionToLevel loads the scene at
    /// once.
    /// </summary>
    public GameObject mainPanel;
    public CanvasGroup mainCanvasGroup;
    /// <summary>
    /// When false, Start leaves panel and alpha as placed; TransitionToLevel still animates.
    /// </summary>
    public bool animate = true;

    // Private
    private const float moveBy = 600f;
    /// <summary>
    /// Panel scale at the hidden end of both tweens: it grows from 0.5 to full size on entry and
    /// shrinks back to 0.5 on exit, each over 0.25 seconds.
    /// </summary>
    private const float scaleTo = 0.5f;
    /// <summary>
    /// Mouse position from the previous frame, which Update compares against to detect pointer
    /// movement.
    /// </summary>
    private Vector3 lastMousePosition = Vector3.zero;

    /// <summary>
    /// Called by name through the onupdate argument of the iTween value tweens, so renaming it
    /// breaks both fades.
    /// </summary>
    public void SetMainCanvasAlpha(float alpha)
    {
        mainCanvasGroup.alpha = alpha;
    }

    protected bool IsBackWasPressed()
    {
        // Like the gamepad check, Escape counts only on the frame it is pressed.
        if (InputManager.ActiveDevice.Action2.WasPressed || Input.GetKeyDown(KeyCode.Escape))
        {
            return true;
        }
        return false;
    }

    public void Start()
    {
        iTween.Init(this.gameObject);
        if (mainPanel && animate)
        {
            Hashtable args = new Hashtable();
            // MoveFrom places the panel 600 units to the right of where it sits and tweens it
            // back, so it slides in from the right.
            args.Add("position", mainPanel.transform.position + new Vector3(moveBy, 0, 0));
            args.Add("time", 0.25f);
            iTween.MoveFrom(mainPanel, args);
            iTween.ScaleFrom(mainPanel, new Vector3(scaleTo, scaleTo, scaleTo), 0.25f);
        }
        if (mainCanvasGroup && animate)
        {
            // Fades alpha from 0 to 1 by calling SetMainCanvasAlpha on this object with each
            // intermediate value.
            Hashtable args = new Hashtable();
            args.Add("from", 0f);
            args.Add("to", 1f);
            args.Add("time", 0.25f);
            args.Add("onupdatetarget", this.gameObject);
            args.Add("onupdate", "SetMainCanvasAlpha");
            iTween.ValueTo(mainCanvasGroup.gameObject, args);
        }

        // Seeds the comparison so the first Update does not read the starting pointer position as
        // movement.
        lastMousePosition = Input.mousePosition;
        switch (StateManager.Instance.MenuInputType)
        {
            case InputType.KeyboardMouse:
                if (Debug.isDebugBuild) Debug.Log("Init menu for KeyboardMouse");
                // Pointer raycasts are taken only in KeyboardMouse mode; Update flips this
                // whenever the input type changes.
                mainCanvasGroup.blocksRaycasts = true;
                break;
            case InputType.Joystick:
                mainCanvasGroup.blocksRaycasts = false;
                break;
        }

        // DelayedInit waits 0.1 seconds, then in KeyboardMouse mode clears the EventSystem
        // selection, including any button a subclass selected in its own Start before calling
        // base.Start.
        StartCoroutine(DelayedInit());
    }

    IEnumerator DelayedInit ()
    {
        yield return new WaitForSeconds(0.1f);
        if (StateManager.Instance.MenuInputType == InputType.KeyboardMouse)
        {
            EventSystem.current.SetSelectedGameObject(null);
        }
    }

    /// <summary>
    /// iTween calls this by name when the exit move finishes, passing the scene name given as
    /// oncompleteparams.
    /// </summary>
    public void OnTransitionComplete (string levelName)
    {
        Application.LoadLevel(levelName);
    }

    protected void TransitionToLevel(string levelName)
    {
        // Interaction is cut first, so no further click can start a second transition during the
        // 0.25-second exit.
        mainCanvasGroup.interactable = false;
        mainCanvasGroup.blocksRaycasts = false;

        if (mainPanel)
        {
            Hashtable args = new Hashtable();
            // Moves 600 units left while shrinking to 0.5; the scene loads only when this move
            // completes.
            args.Add("position", mainPanel.transform.position - new Vector3(moveBy, 0, 0));
            args.Add("time", 0.25f);
            args.Add("oncompletetarget", this.gameObject);
            args.Add("oncomplete", "OnTransitionComplete");
            args.Add("oncompleteparams", levelName);
            iTween.MoveTo(mainPanel, args);
            iTween.ScaleTo(mainPanel, new Vector3(scaleTo, scaleTo, scaleTo), 0.25f);
        }
        else
        {
            // Without a panel the scene loads immediately.
            Application.LoadLevel(levelName);
        }

        if (mainCanvasGroup)
        {
            // The fade from 1 to 0 runs alongside the exit move.
            Hashtable args = new Hashtable();
            args.Add("from", 1f);
            args.Add("to", 0f);
            args.Add("time", 0.25f);
            args.Add("onupdatetarget", this.gameObject);
            args.Add("onupdate", "SetMainCanvasAlpha");
            iTween.ValueTo(mainCanvasGroup.gameObject, args);
        }
    }

    public void Update()
    {
        var device = InputManager.ActiveDevice;

        // Any pointer movement since the last frame switches to KeyboardMouse mode, shows the
        // cursor, drops the gamepad selection and lets the canvas take pointer raycasts again.
        if (Input.mousePosition != lastMousePosition && StateManager.Instance.MenuInputType != InputType.KeyboardMouse)
        {
            if (Debug.isDebugBuild) Debug.Log("Enable mouse");
            Cursor.visible = true;
            StateManager.Instance.MenuInputType = InputType.KeyboardMouse;
            EventSystem.current.SetSelectedGameObject(null);
            mainCanvasGroup.blocksRaycasts = true;
        }
        // Check if joystick navigation has taken place. Disable mouse pointer if so.
        else if (device.IsAttached && device.IsKnown && device.IsSupportedOnThisPlatform)
        {
            // A stick direction change, a held D-pad or an Action1 press counts as gamepad use; a
            // frame with mouse movement never reaches this check, and only the first such frame
            // outside Joystick mode hides the cursor.
            if (device.Direction.HasChanged || device.DPad.State || device.Action1.WasPressed)
            {
                if (StateManager.Instance.MenuInputType != InputType.Joystick)
                {
                    if (Debug.isDebugBuild) Debug.Log("Disable mouse");
                    Cursor.visible = false;
                    mainCanvasGroup.blocksRaycasts = false;
                    StateManager.Instance.MenuInputType = InputType.Joystick;
                }
            }
        }

        // Updated every frame, even when no mode changes, so movement is always measured against
        // the previous frame.
        lastMousePosition = Input.mousePosition;
    }
}
