/*
 * Champion whose skill B and ultimate hits each trigger BombB, a brief time slow and a small
 * camera shake.
 */
using UnityEngine;
using UnityEngine.UI;
using Com.LuisPedroFonseca.ProCamera2D;

public class Jinx : Champion {

    public override bool SkillB(Skill.Option option, IHitableObject target = null) {
        option.OnHit += BombB;
        return base.SkillB(option, target);
    }

    public override bool SkillU(Skill.Option option, IHitableObject target = null) {
        option.OnHit += BombB;
        return base.SkillU(option, target);
    }

    /// <summary>
    /// Each hit requests its own 0.25 time scale for 0.14 through TimeManager.
    /// </summary>
    private void BombB(IHitableObject target) {
        TimeManager.instance.AddTimeScale(0.25f, 0.14f);
        ProCamera2DShake.Instance.Shake("Explosion(Small)");
    }

    private void BombU(IHitableObject target) {
        TimeManager.instance.AddTimeScale(0.25f, 0.14f);
        ProCamera2DShake.Instance.Shake("Explosion(Small)");
    }
}
