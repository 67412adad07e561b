/*
 * Champion that plays a randomly tilted, skin-specific sword effect on each successful basic
 * attack and raises OnSkillA. Basic attacks are refused while the ultimate is running. A
 * successful skill B plays the same slow and animation as the ultimate.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Com.LuisPedroFonseca.ProCamera2D;
using Sirenix.OdinInspector;
using System;

public class MasterYi : Champion {

    [Header("Master Yi")]
    [SerializeField]
    private Vector3 effectAngle; 
    //이펙트 발생 시 각도 랜덤
    [SerializeField]
    private Transform swordEffect;
    /// <summary>
    /// Maps a skin id to its sword effect id; must contain selectedSkinId.
    /// </summary>
    [SerializeField]
    private Dictionary<string, string> swordEffectId;
    public event Action OnSkillA;

    public void GenSwordEffect() {
        // rotation.y is the quaternion component, so facing 0° adds 0 and a 180° turn about y adds
        // 180.
        var randAngle = new Vector3(
            UnityEngine.Random.Range(-effectAngle.x, effectAngle.x),
            transform.rotation.y * 180 + UnityEngine.Random.Range(-effectAngle.y, effectAngle.y),
            UnityEngine.Random.Range(-effectAngle.z, effectAngle.z)
        );
        EffectAnimator.Play(swordEffectId[selectedSkinId], this.swordEffect.transform.position, Quaternion.Euler(randAngle));
    }

    public override bool SkillA(Skill.Option option, IHitableObject target = null) {
        if(skill_U.isActiving) {
            return false;
        }
        if(!base.SkillA(option, target)) {
            return false;
        }
        GenSwordEffect();
        if(OnSkillA != null) OnSkillA();
        return true;
    }

    public override bool SkillB(Skill.Option option, IHitableObject target = null) {
        if(!base.SkillB(option, target)) {
            return false;
        }
        UltimateEffect();
        return true;
    }
}
