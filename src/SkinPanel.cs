/*
 * Skin carousel for one champion: SetChampion builds one skin card and one nav button per skin,
 * and the holder is scrolled so the chosen card sits centred while nearby cards fade in and the
 * rest fade out. Nav clicks, purchases, Left/Right and drags all end in SetIndex, which rebuilds
 * the fade sets, moves the highlight, tweens the holder, updates the shown full sprite and saves
 * the index. The chosen index is kept per champion in PlayerPrefs and restored when that skin is
 * owned. Awake must run before SetChampion because it creates the lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using System;
using Sirenix.OdinInspector;
using Sirenix.Serialization;

public class SkinPanel : MonoBehaviour
{
    [Header("Components")]
    [SerializeField] private UI_ChampionSkin skinUIPrefab;
    [SerializeField] private Button navElementPrefab;

    [SerializeField] private Transform skinHolder;
    [SerializeField] private Transform navHolder;
    [SerializeField] private Image selectedSkinImage;
    /// <summary>
    /// Cards shown around the focus; each side gets (maxDisplayElement - 1) / 2, so 3 gives one
    /// neighbour per side.
    /// </summary>
    [SerializeField] private int maxDisplayElement = 3;
    /// <summary>
    /// flip is the accumulated horizontal drag that steps one card; movingTime is the length of the
    /// scroll tween.
    /// </summary>
    [SerializeField] private float flip, movingTime, minDragDelta;

    private List<Button> navElements;
    private List<UI_ChampionSkin> skins;

    // 현재 focus한 스킨
    private int focusingIndex;
    /// <summary>
    /// Indices set visible or hidden by the latest fade pass.
    /// </summary>
    private HashSet<int> fadeIns;
    private HashSet<int> fadeOuts;
    private int index;
    private float dragDelta;
    private Tweener moving;
    private ChampionCard champion;
    /// <summary>
    /// False until the first SetIndex after Initialize, so the first positioning plays no flip
    /// sound.
    /// </summary>
    bool isIndexed;

    public ChampionSkin selectedSkin { get; private set; }
    void Awake()
    {
        fadeIns = new HashSet<int>();
        fadeOuts = new HashSet<int>();
        navElements = new List<Button>();
        skins = new List<UI_ChampionSkin>();
    }
    public void SetChampion(ChampionCard champion)
    {
        this.champion = champion;
        // The previous champion's cards and buttons are destroyed before the new set is built.
        foreach (var skinUI in skins)
        {
            Destroy(skinUI.gameObject);
        }
        foreach (var navElement in navElements)
        {
            Destroy(navElement.gameObject);
        }
        skins.Clear();
        navElements.Clear();
        // Saved skin index for this champion, 0 when none was stored.
        var index = PlayerPrefs.GetInt("skin_" + champion.id, 0);
        foreach (var skin in champion.skins)
        {
            var skinUI = Instantiate(skinUIPrefab, skinHolder);

            skinUI.gameObject.SetActive(true);
            skinUI.SetSkin(skin);
            // The index is looked up when the event fires, from the live list, so it matches the
            // card's position.
            skinUI.OnPurchased += delegate
            {
                int i = skins.IndexOf(skinUI);
                SetIndex(i);
            };
            skins.Add(skinUI);

            var navElement = Instantiate(navElementPrefab, navHolder);
            navElement.gameObject.SetActive(true);
            navElement.onClick.AddListener(() =>
            {
                int i = navElements.IndexOf(navElement);
                SetIndex(i);
            });
            navElements.Add(navElement);
            navElement.interactable = true;
        }
        // The saved skin is restored only if owned; otherwise the first skin is focused.
        if(champion.skins[index].isPurchased)
        {
            Initialize(index);
        }
        else
        {
            Initialize(0);
        }
    }
    // Button Event
    public void Left()
    {
        // Stops at the first card; Right likewise stops at the last.
        if (index == 0)
            return;
        SetIndex(index - 1);
    }
    // Button Event
    public void Right()
    {
        if (index == skins.Count - 1)
            return;
        SetIndex(index + 1);
    }
    private void Initialize(int index)
    {
        this.index = index;
        // With maxDisplayElement 3, half is 1, so cards index-1 to index+1 fade in and the rest
        // fade out.
        var half = (maxDisplayElement - 1) / 2;
        // fade 대상 찾기
        for (int i = 0; i < skins.Count; i++)
        {
            // The isInitialize flag snaps scale with no tween.
            skins[i].Highlight(i == index, true);
            if (i == index)
                continue;
            if (index - half <= i && i <= index + half)
            {
                fadeIns.Add(i);
                skins[i].Fade(true);
            }
            else
            {
                fadeOuts.Add(i);
                skins[i].Fade(false);
            }
        }
        // Keeps the next SetIndex silent; it also runs with zero tween time so the carousel snaps
        // into place.
        isIndexed = false;
        // this.index already equals index here, so SetIndex skips its highlight swap.
        SetIndex(index, 0);
        navElements[index].interactable = false;

        // Uses selectedSkin as SetIndex just set it.
        selectedSkinImage.sprite = SpriteStorage.GetChampionFullSprite(selectedSkin.championId, selectedSkin.id);
        skins[index].Highlight(true);
    }
    private void SetIndex(int index)
    {
        SetIndex(index, movingTime);
    }
    // 스킨 인덱스를 조정, 캐러셀 이동, showUp, fadeOut 스킨 조정
    private void SetIndex(int index, float movingTime)
    {
        // Sound plays only when moving to a different card after the panel has been positioned
        // once.
        if (isIndexed && this.index != index)
        {
            AudioManager.PlaySound("flip");
        }
        isIndexed = true;
        fadeIns.Clear();
        fadeOuts.Clear();
        var half = (maxDisplayElement - 1) / 2;
        // Both sets start empty each call, so every card lands in exactly one of them by its
        // distance from the new index.
        for (int i = 0; i < skins.Count; i++)
        {
            // Fade In이 대상
            if (index - half <= i && i <= index + half)
            {
                if (fadeIns.Contains(i))
                    continue;
                fadeOuts.Remove(i);
                fadeIns.Add(i);
                skins[i].Fade(true);
            }
            // FadeOut이 대상
            else
            {
                if (fadeOuts.Contains(i))
                    continue;
                fadeIns.Remove(i);
                fadeOuts.Add(i);
                skins[i].Fade(false);
            }
        }
        foreach (int i in fadeIns)
        {
            skins[i].Fade(true);
        }
        foreach (int i in fadeOuts)
        {
            skins[i].Fade(false);
        }
        // 인덱스가 바뀌었다면
        // highlight 변경
        if (this.index != index)
        {
            skins[this.index].Highlight(false);
            skins[index].Highlight(true);
        }
        // 스킨 캐러셀 움직이기
        float sum = 0;
        for (int i = 0; i < index; i++)
        {
            sum += skins[i].GetWidth();
        }
        sum += skins[index].GetWidth() / 2;
        // A running scroll is killed so two tweens do not drive the holder's x at once.
        if (moving != null && moving.IsPlaying())
        {
            moving.Kill();
        }
        moving = skinHolder.transform.DOLocalMoveX(-sum, movingTime);

        // selected 이미지 바꾸기
        if (skins[index].skin.isPurchased)
        {
            selectedSkin = skins[index].skin;
            selectedSkinImage.sprite = SpriteStorage.GetChampionFullSprite(champion.id, skins[index].skin.id);
            PlayerPrefs.SetInt("skin_" + champion.id, index);
        }
        // nav button 바꾸기
        navElements[this.index].interactable = true;
        navElements[index].interactable = false;

        // Assigned last because every step above reads this.index as the previous card.
        this.index = index;
    }
    public void BeginDrag(BaseEventData eventData)
    {
        dragDelta = 0;
    }
    public void Drag(BaseEventData eventData)
    {
        // Drag accumulates; e.g. with flip 50, moves of +30 then +25 reach 55, step left once and
        // reset to 0.
        var e = (PointerEventData)eventData;
        dragDelta += e.delta.x;
        if (flip < dragDelta && index != 0)
        {
            dragDelta = 0;
            Left();
        }
        else if (flip < -dragDelta && index != skins.Count - 1)
        {
            dragDelta = 0;
            Right();
        }
    }
    public void EndDrag(BaseEventData eventData)
    {
        // Re-runs SetIndex on the current card to settle the carousel after a drag; no sound since
        // the index is unchanged.
        dragDelta = 0;
        SetIndex(index);
    }
}
