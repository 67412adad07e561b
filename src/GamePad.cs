/*
 * Turns on-screen button presses into events for the player controller. Skill, jump and potion
 * buttons raise their event once per press. The arrow buttons set a held direction instead, and
 * Update raises OnPressLeft, OnPressRight or OnStop again on every frame for as long as that
 * direction holds. Awake subscribes handlers that also set the direction, so code raising these
 * events moves the same state.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class GamePad : MonoBehaviour
{
    enum ArrowState
    {
        Left,
        Stop,
        Right,
    }

    public event Action OnPressLeft;
    public event Action OnPressRight;
    public event Action OnPressPosion;
    public event Action OnPressJump;
    public event Action OnPressDownA;
    public event Action OnPressUpA;
    public event Action OnPressB;
    public event Action OnPressU;
    public event Action OnStop;

    [SerializeField]
    bool editorMode = true;

    /// <summary>
    /// Held direction; Update raises the matching event each frame while it holds.
    /// </summary>
    ArrowState state = ArrowState.Stop;

    void Awake()
    {
        // Builds outside the editor always run with editorMode off, whatever the inspector says.
        if (!Application.isEditor)
        {
            editorMode = false;
        }

        OnPressLeft += () => state = ArrowState.Left;
        OnPressRight += () => state = ArrowState.Right;
        OnStop += () => state = ArrowState.Stop;
    }

    void Update()
    {
        if (OnPressLeft != null && state == ArrowState.Left)
        {
            OnPressLeft();
        }

        if (OnPressRight != null && state == ArrowState.Right)
        {
            OnPressRight();
        }

        // While no arrow is held, OnStop fires on every frame, not only once on release.
        if (OnStop != null && state == ArrowState.Stop)
        {
            OnStop();
        }
    }

    /// <summary>
    /// These flags let a release keep moving when the opposite arrow is still held down.
    /// </summary>
    bool isLeftPressed;
    bool isRightPressed;

    public void PressUpSkillA()
    {
        if(OnPressUpA != null)
        {
            OnPressUpA();
        }
    }

    public void PressPosion()
    {
        if (OnPressPosion != null)
        {
            OnPressPosion();
        }
    }

    public void PressJump()
    {
        if(OnPressJump != null)
        {
            OnPressJump();
        }
    }

    public void PressSkillA()
    {
        if(OnPressDownA != null)
        {
            OnPressDownA();
        }
    }

    public void PressSkillB()
    {
        if (OnPressB != null)
        {
            OnPressB();
        }
    }

    public void PressSkillU()
    {
        if (OnPressU != null)
        {
            OnPressU();
        }
    }

    public void PressLeft()
    {
        isLeftPressed = true;
        state = ArrowState.Left;
    }

    public void PressRight()
    {
        isRightPressed = true;
        state = ArrowState.Right;
    }

    public void ReleaseLeft()
    {
        isLeftPressed = false;
        // Awake subscribes a handler to OnStop, so after Awake the null check passes. Releasing
        // left while right is held leaves the state unchanged.
        if(!isRightPressed && OnStop != null)
        {
            state = ArrowState.Stop;
        }
    }

    public void ReleaseRight()
    {
        isRightPressed = false;
        if(!isLeftPressed && OnStop != null)
        {
            state = ArrowState.Stop;
        }
    }
}
