/*
 * Links a boss platform to its fight. When the BossEvent intro ends, it starts the boss battle,
 * activates leftWall and fires OnEnterChampion. When the child JungleMonster dies, it fires
 * OnClear and runs a clear sequence: explosion effects, three bomb sounds, two gems tweened to the
 * champion, then a slow-motion ramp back to normal speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BossPlatformSet : PlatformSet {
    public event System.Action OnClear;
    public event System.Action OnEnterChampion;

    [SerializeField]
    private BossEvent bossEvent;

    [SerializeField]
    private GameObject leftWall;

    public JungleMonster boss { get; private set; }

    private void Start() {
        // A JungleMonster must be among the children; BossEvent also reads this property when its
        // intro starts.
        boss = GetComponentInChildren<JungleMonster>();
        boss.OnDead += Clear;
        bossEvent.OnEndEvent += () => {
            boss.StartBattle();
            leftWall.gameObject.SetActive( true );

            if( OnEnterChampion != null )
                OnEnterChampion();
        };
    }

    private void Clear() {
        StartCoroutine( Clearing() );
    }

    private bool isEntered = false;

    private IEnumerator Clearing() {
        if( OnClear != null )
            OnClear();

        EffectAnimator.Play( "pang", boss.GetPosition(), 7 * Vector3.one );
        EffectAnimator.Play( "pang", boss.GetPosition(), 10 * Vector3.one );
        EffectAnimator.Play( "pang", boss.GetPosition(), 20 * Vector3.one );
        AudioManager.PlaySound( "bomb" );
        yield return new WaitForSeconds( 0.1f );

        AudioManager.PlaySound( "bomb" );
        yield return new WaitForSeconds( 0.1f );

        AudioManager.PlaySound( "bomb" );

        int gemCount = 2;
        for( int i = 0 ; i < gemCount ; i++ ) {
            Gem gem = Instantiate( ItemTable.GetGem() );
            gem.transform.position = boss.GetPosition();

            // The target is the champion's position sampled once here, so a gem does not follow
            // later movement.
            DOTween.To( () => gem.transform.position, v => gem.transform.position = v, Champion.instance.GetPosition(), 1f );

            yield return new WaitForSeconds( 0.1f );
        }

        // The 0.05 is replaced by 0.1 before any yield. Scale then steps 0.1 to 1.0, and each
        // scaled wait of 0.3 times the scale lasts about 0.3 real seconds, so the ramp takes about
        // 3 s.
        Time.timeScale = 0.05f;
        for( int i = 1 ; i <= 10 ; i++ ) {
            Time.timeScale = 0.1f * i;
            yield return new WaitForSeconds( 0.3f * Time.timeScale );
        }
    }
}
