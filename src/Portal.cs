/*
 * Fills a slider over guagingTime seconds while a champion stands in the trigger, then raises
 * OnEvent with that champion once the slider is full. Leaving the trigger cancels and resets the
 * gauge. StopGuage both stops the coroutine and hides the slider, and Awake calls it so the slider
 * starts hidden.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Portal : MonoBehaviour
{
    public event Action<Champion> OnEvent;

    [SerializeField] private float guagingTime;
    [SerializeField] private Slider slider;

    protected virtual void Awake()
    {
        StopGuage();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag != "Champion") return;
        var champion = collision.GetComponentInParent<Champion>();

        if(champion == null)
        {
            throw new System.Exception("Why champion is Null??");
        }

        StartGuage(champion);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag != "Champion") return;
        StopGuage();
    }

    private IEnumerator Guaging(Champion champion)
    {
        var srcTime = Time.time;
        var dstTime = Time.time + guagingTime;

        while (true)
        {
            var curTime = Time.time;
            // Example: with guagingTime 2, one second in gives 0.5. With guagingTime 0,
            // InverseLerp returns 0 and the loop ends on its first pass.
            var progress = Mathf.InverseLerp(srcTime, dstTime, curTime);

            slider.value = progress;

            if (dstTime <= curTime) break;
            yield return new WaitForEndOfFrame();
        }

        // StopAllCoroutines here does not halt this step, which runs on to the invoke because no
        // yield follows.
        StopGuage();

        OnEvent?.Invoke(champion);
    }

    private void StartGuage(Champion champion)
    {
        slider.gameObject.SetActive(true);
        StartCoroutine(Guaging(champion));
    }

    private void StopGuage()
    {
        StopAllCoroutines();
        slider.value = 0;
        slider.gameObject.SetActive(false);
    }
}
