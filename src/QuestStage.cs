/*
 * Base for hand-built stages. The platform sets come from child objects, subclasses react to named
 * events through Event, and Start turns the jungle background on.
 */
using UnityEngine;

public abstract class QuestStage : Stage {
    [SerializeField] private string m_stageId;
    public string stageId { get { return m_stageId; } }

    public abstract void Event(string eventId);

    protected virtual void Start()
    {
        background.EnableJungle();
    }

    protected override void GeneratePlatformSets()
    {
        GetComponentsInChildren<PlatformSet>().ForEach(AddPlatformSet);
    }
}
