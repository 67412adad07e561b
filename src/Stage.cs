/*
 * Runs a level built from platform sets laid left to right along x. Initialize needs Awake to have
 * made the pool dictionary and found the background. It routes champion score, gem and coin events
 * into the shared global data, then either takes the quest stage's own child sets or builds a
 * prefab sequence from the tier's generating data. Each time the newest set raises OnVisible,
 * NextSetOn spawns the following slot beside it from a pool and hooks up jungle and boss events.
 * Update keeps progress current every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Sirenix.OdinInspector;

public abstract class Stage : MonoBehaviour
{
    public event Action OnUpdateScore;
    public event Action OnClear;
    public event Action OnInitialize;
    public event Action OnEnterJungle;
    public event Action OnExitJungle;
    public event Action<Buff> OnAcquireBuff;
    private event Action OnUpdateIndex;

    public Champion champion { get; private set; }

    [SerializeField] private float platformInterval;
    [SerializeField] protected UI_Monster monsterUI;
    [SerializeField] private Animator clearAnimator;
    public bool isInitialized { get; private set; }
    
    /// <summary>
    /// Score and gold read straight from the shared global data. stageGold counts only the coins
    /// taken in this stage.
    /// </summary>
    public int score { get { return globalData.score; } }
    public int gold { get { return globalData.gold; } }
    public float progress { get; private set; }
    /// <summary>
    /// platformSets and platformPositions are parallel lists, kept in the same order by
    /// AddPlatformSet.
    /// </summary>
    protected List<PlatformSet> platformSets;
    private List<float> platformPositions;
    private StageManager.GlobalData globalData;
    private Coroutine progressUpdating;
    private int maxIndex;

    /// <summary>
    /// index is the slot most recently spawned by NextSetOn, or 0 before the first call. Until the
    /// last slot is reached, the current set is slot index - 1.
    /// </summary>
    private int index;
    private int mapLength;
    private float lastPositionX;
    protected abstract void GeneratePlatformSets();

    private Transform platformHolder;
    protected BackgroundHandler background;

    private PlatformSet[] platformSetPrefabs;
    private Dictionary<PlatformSet, GameObjectPool<PlatformSet>> platformSetDict;
    private PlatformSet prevSet;
    private PlatformSet currentSet;
    private PlatformSet nextSet;

    [Header("Skill Charged")]
    [SerializeField] private bool skillBCharged = true;
    [SerializeField] private bool skillUCharged = true;

    protected virtual void Awake()
    {
        platformSetDict = new Dictionary<PlatformSet, GameObjectPool<PlatformSet>>();
        background = GetComponentInChildren<BackgroundHandler>();

        platformHolder = transform;
    }

    public int stageGold { get; private set; }
    public float stageElapsedTime { get { return Time.timeSinceLevelLoad; } }

    public virtual void Initialize(StageManager.GlobalData globalData, Champion champion)
    {
        this.globalData = globalData;
        this.champion = champion;

        // GameManager Init
        champion.OnIncreaseScore += (int score) =>
        {
            globalData.score += score;
            OnUpdateScore?.Invoke();
        };

        champion.transform.position = transform.position + new Vector3(3, 6);
        
        champion.OnAcquireGem += globalData.GetGem;

        champion.OnAcquireCoin += delegate
        {
            stageGold += 1;
            globalData.GetCoin();
        };

        if (!skillBCharged) champion.skill_B.ClearCharge();
        if (!skillUCharged) champion.skill_U.ClearCharge();

        platformSets = new List<PlatformSet>();
        platformPositions = new List<float>();

        // Quest stages use their own child sets in order, so mapLength is their count and nothing
        // is pooled or spawned.
        if (this is QuestStage)
        {
            GeneratePlatformSets();
            mapLength = platformSets.Count;

            currentSet = platformSets[0];
        }
        else
        {
            var generatingData = TierTable.GetPlatformGeneratingData(StageManager.currentTier);
            mapLength = generatingData.mapLength;
            platformSetPrefabs = new PlatformSet[mapLength];

            // Stores a prefab in its slot and makes one pool per distinct prefab, so a middle set
            // repeated in several slots shares a single pool. Pooled copies are parented to the
            // stage and kept inactive.
            Action<int, PlatformSet> assign = (i, set) =>
            {
                platformSetPrefabs[i] = set;

                if (!platformSetDict.ContainsKey(set))
                {
                    platformSetDict.Add(set, new GameObjectPool<PlatformSet>(set, 1, s =>
                    {
                        s.transform.SetParent(transform);
                        s.gameObject.SetActive(false);
                    }, null));
                }
            };

            // Example: mapLength 5 puts src in slot 0, boss in slot 4, the jungle set (if any) in
            // slot 2, and random middles in slots 1 and 3. With mapLength 1, the boss assignment
            // replaces src in slot 0.
            var lastIndex = mapLength - 1;
            var jungleIndex = mapLength / 2;

            // first platform
            assign(0, generatingData.src);

            // boss platform
            assign(lastIndex, generatingData.boss);
            
            // jungle platform
            if(generatingData.jungle != null)
            {
                assign(jungleIndex, generatingData.jungle);
            }

            // sequential platform
            for(var i = 1; i < mapLength - 1; i++)
            {
                // Skipping the jungle slot keeps a random middle from overwriting it.
                if (generatingData.jungle != null && i == jungleIndex) continue;
                assign(i, generatingData.middles.Random());
            }

            // create platform set
            var firstPrefab = platformSetPrefabs[index];
            currentSet = platformSetDict[firstPrefab].GetPooledObject();

            currentSet.Visit();
            currentSet.transform.localPosition = Vector3.zero;
            AddPlatformSet(currentSet);

            // This set becoming visible starts the chain of NextSetOn calls that spawns the rest.
            currentSet.OnVisible += NextSetOn;
        }

        isInitialized = true;
        OnInitialize?.Invoke();

        Resources.UnloadUnusedAssets();
    }

    private void NextSetOn()
    {
        // The set spawned by the previous call becomes current. On the first call nextSet is still
        // null, so the src set stays current.
        currentSet = nextSet ? nextSet : currentSet;
    
        // At the last slot nothing more is spawned, though the current set has still advanced.
        if(index == mapLength - 1)
        {
            return;
        }

        index++;
        var prefab = platformSetPrefabs[index];
        var genPool = platformSetDict[prefab];
        // The new set starts one interval past the current set's right edge, at the same height.
        // For example, a current set at x 10 with width 20 and platformInterval 2 gives x 32.
        var generated = genPool.GetPooledObject(new Vector3(currentSet.transform.position.x + currentSet.width + platformInterval, currentSet.transform.position.y));

        generated.Visit();

        // Moving the handler to the newest set means only that set triggers the next spawn.
        if(nextSet != null)
        {
            nextSet.OnVisible -= NextSetOn;
        }

        nextSet = generated;
        nextSet.OnVisible += NextSetOn;
        AddPlatformSet(generated);

        if(generated is JunglePlatformSet)
        {
            var jungleSet = (JunglePlatformSet)generated;
            // Entering the jungle shows the boss in the monster UI, forwards the boss's dropped
            // buff to OnAcquireBuff, and stops this stage's coroutines, including
            // ProgressUpdating. Exiting hides the UI and restarts ProgressUpdating.
            jungleSet.OnEnterJungle += () =>
            {
                monsterUI.gameObject.SetActive(true);
                monsterUI.SetMonster(jungleSet.boss);
                jungleSet.boss.OnKilled += buff => OnAcquireBuff(buff);
                OnEnterJungle?.Invoke();
                StopAllCoroutines();
            };

            jungleSet.OnClear += () =>
            {
                clearAnimator.SetTrigger("Float");
            };

            jungleSet.OnExitJungle += () =>
            {
                monsterUI.gameObject.SetActive(false);
                StartCoroutine(ProgressUpdating());
                OnExitJungle?.Invoke();
            };
        }

        if (generated is BossPlatformSet)
        {
            var bossSet = (BossPlatformSet)generated;
            bossSet.OnEnterChampion += () =>
            {
                monsterUI.gameObject.SetActive(true);
                monsterUI.SetMonster(bossSet.boss);

                // Every set except the last one added is left. That last one is this boss set,
                // since the boss fills the final slot.
                for (var i = 0; i < platformSets.Count - 1; i++)
                {
                    platformSets[i].Leave();
                }

                StopAllCoroutines();
            };

            bossSet.OnClear += Clear;
        }

        // With mapLength 12: center 6, quarter 3. Slots up to 3 have no jungle, 4 to 6 have
        // jungle, 7 to 9 do not, and 10 on have jungle.
        var center = mapLength / 2;
        var quarter = center / 2;

        // The bands are measured from index - 1, the slot of the set that just became current.
        if (index - 1 < quarter)
        {
            JungleBackground(false);
        }
        else if (center + quarter < index - 1)
        {
            JungleBackground(true);
        }
        else if (center < index - 1)
        {
            JungleBackground(false);
        }
        else
        {
            JungleBackground(true);
        }
    }

    private void StartProgressUpdating()
    {
        // The handle is kept so StopProgressUpdating can stop this one coroutine rather than all
        // of them.
        progressUpdating = StartCoroutine(ProgressUpdating());
    }

    private void StopProgressUpdating()
    {
        StopCoroutine(progressUpdating);
    }

    protected int GetChampionPositionIndex()
    {
        return index;
    }

    protected PlatformSet GetCurrentPlatformSet()
    {
        // Returns the prefab assigned to the slot at index, not the instance spawned from it.
        return platformSetPrefabs[index];
    }

    protected virtual void Update()
    {
        // Runs every frame and relies on Initialize having set currentSet and champion.
        progress = GetProgress();
    }

    /// <summary>
    /// The sets before the champion's, plus its fraction across the current one.
    /// </summary>
    private float GetProgress()
    {
        // Example: mapLength 10, index 3 and the champion halfway across the current set give 2/10
        // + 0.5/10 = 0.25.
        var left = currentSet.transform.position.x + currentSet.left;
        var right = currentSet.transform.position.x + currentSet.right;
        var setProgress = Mathf.InverseLerp(left, right, champion.transform.position.x) / mapLength;

        return ((float)(GetChampionPositionIndex() - 1) / mapLength) + setProgress;
    }

    protected IEnumerator ProgressUpdating()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();

            progress = Mathf.InverseLerp(0, lastPositionX, champion.transform.position.x);
            var index = GetChampionPositionIndex();

            // The same share as in Update.
            progress = GetProgress();

            // ignore same index
            if (this.index == index) continue;

            // Moving forward from slot i to j leaves set i - 1 (none when i is 0) and visits set j
            // + 1 if it exists. Moving back leaves set i + 1.
            if (this.index < index)
            {
                if (this.index != 0)
                {
                    platformSets[this.index - 1].Leave();
                }

                if (index + 1 < platformSets.Count)
                {
                    platformSets[index + 1].Visit();
                }
            }

            if(index < this.index)
            {
                if(this.index + 1 < platformSets.Count)
                {
                    platformSets[this.index + 1].Leave();
                }
            }

            // Uses the same band scheme as NextSetOn, but on the index itself and the set count.
            // With 12 sets, slots 0 to 2 and 7 to 9 get no jungle, while 3 to 6 and 10 onward do.
            var len = platformSets.Count;
            var half = len / 2;
            var quarter = half / 2;

            if (index < quarter)
            {
                JungleBackground(false);
            }
            else if (half + quarter < index)
            {
                JungleBackground(true);
            }
            else if(half < index)
            {
                JungleBackground(false);
            }
            else
            {
                JungleBackground(true);
            }

            this.index = index;
        }
    }

    protected virtual PlatformSet GeneratePlatformSet(PlatformSet prefab)
    {
        // The prefab is activated before copying, so the copy is created active and runs its Awake
        // at once before being switched off below.
        prefab.gameObject.SetActive(true);

        float platformPositionX;
        if (platformSets.Count == 0)
        {
            // First
            platformPositionX = 0;
        }
        else
        {
            // Last in current platformSets
            var prev = platformSets.Last();
            var pos = prev.transform.localPosition.x;
            // Each set starts after the previous one's width plus a fixed 1.28 and
            // platformInterval. For example, a previous set at 0 with width 20 and interval 2 puts
            // this one at 23.28.
            platformPositionX = pos + prev.width + 1.28f + platformInterval;
        }

        var set = Instantiate(prefab, new Vector3(transform.position.x + platformPositionX, transform.position.y), Quaternion.identity, platformHolder);

        set.gameObject.SetActive(false);

        AddPlatformSet(set);
        return set;
    }

    protected void AddPlatformSet(PlatformSet platformSet)
    {
        platformSets.Add(platformSet);
        // Records the world x at the time of adding. BinarySearch needs these values in ascending
        // order.
        platformPositions.Add(platformSet.transform.position.x);
    }

    private int BinarySearch(int leftIndex, int rightIndex, float value)
    {
        // Finds the last slot between leftIndex and rightIndex whose recorded x is at most value;
        // it requires leftIndex < rightIndex. Example: positions 0, 23, 46 and value 30 narrow to
        // slots 1 and 2, and since 30 < 46 it returns 1. A value below every position returns
        // leftIndex.
        if(leftIndex + 1 == rightIndex)
        {
            return (value < platformPositions[rightIndex]) ? leftIndex : rightIndex;
        }

        var midIndex = (leftIndex + rightIndex) / 2;
        var midValue = platformPositions[midIndex];

        if(midValue < value)
        {
            return BinarySearch(midIndex, rightIndex, value);
        }
        else if(value < midValue)
        {
            return BinarySearch(leftIndex, midIndex, value);
        }
        else
        {
            return midIndex;
        }
    }

    public void JungleBackground(bool flag)
    {
        if (flag)
        {
            background.EnableJungle();
        }
        else
        {
            background.DisableJungle();
        }
    }

    public virtual void Clear()
    {
        // Plays the clear animation and notifies listeners. A boss set's OnClear leads here, and
        // quest subclasses call it directly.
        clearAnimator.SetTrigger("Float");
        OnClear?.Invoke();
    }
}
