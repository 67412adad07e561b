/*
 * Runs a boss intro the first time a collider tagged "Champion" enters the trigger. It clamps the
 * camera boundaries to camArea, turns ProCamera2D off and tweens Camera.main itself: zoom while
 * panning to the boss, hold, then pan to the champion-boss midpoint and restore the original size.
 * Meanwhile the champion is locked and invincible, the game pad is hidden and a name banner rises
 * after curtainPreDelay. On completion ProCamera2D takes over again with the boss added as a
 * target, and OnEndEvent fires, which BossPlatformSet uses to start the battle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Com.LuisPedroFonseca.ProCamera2D;

public class BossEvent : MonoBehaviour {
    [SerializeField]
    private float zoomValue = 3f;
    [SerializeField]
    private float zoomDuring = 1f;
    [SerializeField]
    private float zoomAfterDelay = 1f;
    [SerializeField]
    private float bossRightMargin;

    [SerializeField]
    private BoxCollider2D camArea;
    [SerializeField]
    private ProCamera2DNumericBoundaries camOption;

    private Text nameText;
    private Animator nameAnimator;
    private const float curtainPreDelay = 1f;

    private GamePad gamePad;
    private BossPlatformSet bossPlatformSet;

    public event System.Action OnEndEvent;

    private void Start() {
        // GameObject.Find only finds active objects, so "Boss Appear" must be active at Start; it
        // is hidden right away and shown again by Curtain.
        nameAnimator = GameObject.Find( "Boss Appear" ).GetComponent<Animator>();
        nameAnimator.gameObject.SetActive( false );

        // includeInactive must be true because the banner was deactivated on the line above.
        nameText = nameAnimator.GetComponentInChildren<Text>(true);

        bossPlatformSet = FindObjectOfType<BossPlatformSet>();
        gamePad = FindObjectOfType<GamePad>();
    }

    /// <summary>
    /// Set only after ActiveEvent has run, so any later trigger entry is ignored and the intro
    /// plays at most once per instance.
    /// </summary>
    private bool isActived = false;

    private void OnTriggerEnter2D( Collider2D collision ) {
        if( isActived )
            return;

        if( collision.tag != "Champion" )
            return;

        ActiveEvent( collision.GetComponentInParent<Champion>() );
        isActived = true;
    }

    private IEnumerator Curtain() {
        yield return new WaitForSeconds( curtainPreDelay );

        nameAnimator.gameObject.SetActive( true );
        nameAnimator.SetTrigger( "Float" );
    }

    private void ActiveEvent( Champion champion ) {
        // Clears held left and right input before the pad is hidden for the intro.
        GamePad pad = FindObjectOfType<GamePad>();
        pad.ReleaseLeft();
        pad.ReleaseRight();

        AudioManager.PlayMusic( "bgm_boss", 0.3f );

        JungleMonster boss = bossPlatformSet.boss;

        float left, right, top, bottom;
        left = camArea.bounds.min.x;
        right = camArea.bounds.max.x;
        top = camArea.bounds.max.y;
        bottom = camArea.bounds.min.y;

        camOption.LeftBoundary = left;
        camOption.RightBoundary = right;
        camOption.TopBoundary = top;
        camOption.BottomBoundary = bottom;

        // ProCamera2D is disabled so it does not override the tweens that move Camera.main below.
        ProCamera2D.Instance.enabled = false;

        float originalOrthoSize = Camera.main.orthographicSize;
        Sequence sequence = DOTween.Sequence();

        champion.Stop();
        champion.Lock();
        champion.Invinsible( true, this );

        nameText.text = boss.GetName();
        gamePad.gameObject.SetActive( false );

        StartCoroutine( Curtain() );

        sequence.Append( Camera.main.DOOrthoSize( zoomValue, zoomDuring ) );
        // Puts the camera centre bossRightMargin to the left of the boss, so the boss sits that
        // far right of centre.
        sequence.Join( Camera.main.transform.DOMoveX( boss.transform.position.x - bossRightMargin, zoomDuring ) );
        sequence.OnPlay( boss.Growl );
        sequence.AppendInterval( zoomAfterDelay );
        {
            // Computed when the sequence is built, from positions at trigger time, not when the
            // second pan starts.
            float midpointX = ( champion.transform.position.x + boss.transform.position.x ) / 2;

            sequence.Append( Camera.main.transform.DOMoveX( midpointX, zoomDuring ) );
            sequence.Join( Camera.main.DOOrthoSize( originalOrthoSize, zoomDuring ) );

            sequence.OnComplete( () => {
                gamePad.gameObject.SetActive( true );

                nameAnimator.gameObject.SetActive( false );

                // Snaps ProCamera2D to where the tweens left the camera, so re-enabling it does
                // not jump.
                ProCamera2D.Instance.MoveCameraInstantlyToPosition( Camera.main.transform.position );
                ProCamera2D.Instance.AddCameraTarget( boss.transform );
                ProCamera2D.Instance.CameraTargets[0].TargetOffset.x = 0;

                ProCamera2D.Instance.enabled = true;
                camOption.enabled = true;

                champion.UnLock();
                champion.Invinsible( false, this );

                if( OnEndEvent != null )
                    OnEndEvent();
            } );
        }
    }
}
