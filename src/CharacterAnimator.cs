/*
 * Drives a character's Animator and the look of all its child SpriteRenderers. Awake caches the
 * renderers and their materials. A hit swaps every renderer to a shared flash material for 0.15
 * seconds, and OnEnable writes the cached materials back, so re-enabling the object also clears a
 * flash that was cut short. The Jump and Move bools are set by paired methods, while triggers go
 * through Try.
 */
using System.Collections;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

[System.Serializable]
public class CharacterAnimator : SerializedMonoBehaviour {

    protected Animator animator;

    private SpriteRenderer[] srs;
    private Material[] mats;

    public virtual void Attack() {}

    protected virtual void Awake() {


        srs = GetComponentsInChildren<SpriteRenderer>();
        mats = new Material[srs.Length];

        for(int i = 0; i < srs.Length; ++i) {
            // Saved by index so OnEnable can restore each renderer's own material.
            mats[i] = srs[i].material;
        }

        animator = GetComponent<Animator>();

    }

    public void Enable() {

        srs.ForEach(sr => {
            sr.enabled = true;
        });

    }

    public void Disable() {

        srs.ForEach(sr => {
            sr.enabled = false;
        });

    }

    public bool Try(string trigger, params string[] validStates) {

        // With no states given the trigger always fires. Otherwise it fires only if layer 0's
        // current state matches one of the names, and false means nothing was set.
        if(validStates.Length == 0) {
            animator.SetTrigger(trigger);
            return true;
        }

        for(int i = 0; i < validStates.Length; ++i) {
            var validState = validStates[i];

            if(!animator.GetCurrentAnimatorStateInfo(0).IsName(validState)) {
                continue;
            }

            animator.SetTrigger(trigger);
            return true;
        }

        return false;

    }


    public virtual void Invinsible(bool flag) {
        // Only alpha changes, 0.5 while invincible and 1 otherwise; the other color channels are
        // kept.
        var alpha = flag ? 0.5f : 1;

        for(int i = 0; i < srs.Length; ++i) {
            var sr = srs[i];
            var color = sr.color;
            color.a = alpha;
            sr.color = color;

        }
    }

    public virtual void Hited() {
        StartCoroutine(Hited_());
    }

    private IEnumerator Hited_() {

        var hitDuring = 0.15f;
        var flash = MonsterTable.GetFlashMaterial();

        for(int i = 0; i < srs.Length; ++i) {
            srs[i].material = flash;
        }

        yield return new WaitForSeconds(hitDuring);

        OnEnable();

    }

    private void OnEnable() {

        for(int i = 0; i < srs.Length; ++i) {
            srs[i].material = mats[i];
        }

    }

    public virtual void Jump() {
        animator.SetBool("Jump", true);
    }

    public virtual void Ground() {
        animator.SetBool("Jump", false);
    }

    public virtual void Move() {
        animator.SetBool("Move", true);
    }

    public virtual void Stop() {
        animator.SetBool("Move", false);
    }

    public virtual bool Dead() {
        // Calls Try without states, so this always sets Dead and returns true.
        return Try("Dead");
    }


}
