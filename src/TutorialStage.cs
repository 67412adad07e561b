/*
 * Runs the tutorial as a chain of scripted steps. Each step shows one monster and sets a skill's
 * damage, and it locks and shields the champion until its speech ends. The mage's death raises
 * "skill", the melee's death raises "ultimate", and the siege's death calls Clear, which
 * StageManager handles as a quest stage clear by fading out and exiting.
 */
using UnityEngine;

public class TutorialStage : QuestStage
{
    [SerializeField] private Monster mage;
    [SerializeField] private Monster melee;
    [SerializeField] private Monster siege;

    [SerializeField] private GameObject attackButton;
    [SerializeField] private GameObject ultimateButton;

    [SerializeField] private TransText speechScript;

    protected override void Awake()
    {
        // The monsters stay hidden until their step in Event shows them.
        base.Awake();

        mage.gameObject.SetActive(false);
        melee.gameObject.SetActive(false);
        siege.gameObject.SetActive(false);

    }

    protected override void Start()
    {
        base.Start();

        // 대사 출력
        SpeechDialog.FloatScript("stage_tutorial_move");
    }

    /// <summary>
    /// Of the three steps, only "attack" is not raised from inside this class. Unknown ids fall
    /// through the switch and are ignored.
    /// </summary>
    public override void Event(string eventId)
    {
        var champion = Champion.instance;

        switch (eventId)
        {
            case "attack":
                champion.skillA.SetDamage(1f);
                mage.gameObject.SetActive(true);
                mage.OnDead += () => Event("skill");

                // The lock and invincibility are undone in the speech callback, so the champion is
                // frozen and unhurt while the text is shown.
                champion.Lock();
                champion.Invinsible(true, this);
                SpeechDialog.FloatScript("stage_tutorial_attack", () =>
                {
                    attackButton.gameObject.SetActive(true);
                    champion.UnLock();
                    champion.Invinsible(false, this);
                });
                break;

            case "skill":
                champion.skill_B.SetDamage(500f);
                melee.gameObject.SetActive(true);
                melee.OnDead += () => Event("ultimate");

                speechScript.SetId("speech_stage_tutorial_skill");

                champion.Lock();
                champion.Invinsible(true, this);
                SpeechDialog.FloatScript("stage_tutorial_skill", () =>
                {
                    champion.UnLock();
                    champion.Invinsible(false, this);
                });
                break;

            case "ultimate":
                champion.skill_U.SetDamage(49980);
                siege.gameObject.SetActive(true);
                // Clear ends the tutorial, and no further step follows.
                siege.OnDead += Clear;

                speechScript.SetId("speech_stage_tutorial_ultimate");

                champion.Lock();
                champion.Invinsible(true, this);
                SpeechDialog.FloatScript("stage_tutorial_ultimate", () =>
                {
                    ultimateButton.gameObject.SetActive(true);
                    champion.UnLock();
                    champion.Invinsible(false, this);
                });
                break;
        }
    }
}
