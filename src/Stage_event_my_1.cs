/*
 * Clears the stage once every listed monster has died. Awake counts the monsters, each death
 * decrements the count, and at zero the "All Kill" event fires.
 */
using UnityEngine;

public class Stage_event_my_1 : QuestStage
{
    [SerializeField] private Monster[] monsters;
    private int monsterCount;

    protected override void Awake()
    {
        base.Awake();

        monsterCount = monsters.Length;
        monsters.ForEach(m =>
        {
            m.OnDead += () =>
            {
                monsterCount--;
                if (monsterCount == 0)
                {
                    Event("All Kill");
                }
            };
        });
    }

    public override void Event(string eventId)
    {
        // Other event ids are ignored. With an empty monsters array no death fires, so this case
        // is never reached that way.
        switch (eventId)
        {
            case "All Kill":
                {
                    Clear();
                    break;
                }
        }
    }
}
