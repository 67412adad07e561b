/*
 * Models one buff applied to a Champion, built from BuffData that is either passed in or looked up
 * in BuffTable, plus a translated description. Active adds the buff's value to the owner's
 * buffValue field that matches its type, or toggles invincibility or heals, and hands timed buffs
 * to BuffManager. Destroy subtracts the same amounts and clears owner, so it needs Active to have
 * run first.
 */
using UnityEngine;

using System;

public class Buff {

    public event Action OnActived;

    public string id { get; private set; }

    public BuffType type { get; private set; }
    public float value { get; private set; }

    public bool hasDuring { get; private set; }
    public float during { get; private set; }
    public float remainingTime => BuffManager.GetRemainingTime(this);

    public Champion owner { get; private set; }

    //아이콘
    private string iconId;

    //SO
    private bool hasDefaultName;
    private BuffData buffData;
    private TransString content;

    public Buff(BuffData buffData) {
        Initialize(buffData.buffId, buffData.buffId, buffData);
    }

    public Buff(string id) {
        var data = BuffTable.GetBuffData(id);
        Initialize(id, id, data);
    }

    /// <summary>
    /// Data comes from id, but the sprite comes from iconId, so a buff can show another buff's
    /// icon.
    /// </summary>
    public Buff(string id, string iconId) {
        var data = BuffTable.GetBuffData(id);
        Initialize(id, iconId, data);
    }

    private void Initialize(string id, string iconId, BuffData buffData) {

        this.id = id;
        this.iconId = iconId;

        type = buffData.type;
        hasDuring = buffData.hasDuring;
        during = buffData.during;
        value = buffData.value;
        hasDefaultName = buffData.hasDefaultName;

        // The template key follows the type, e.g. Damage reads bf_Damage. The lambda reads value
        // at format time, so 0.15 displays as 15.
        var template = Translator.GetText($"bf_{type}");
        var miniContent = new TransString(template);
        miniContent.AddParam("value", () => value * 100);

        if(!hasDuring) {
            content = miniContent;
            return;
        }

        // Timed buffs nest the type text inside the bf_during template as its value parameter.
        content = new TransString(Translator.GetText("bf_during"));
        content.AddParam("during", () => during);
        content.AddParam("value", () => miniContent);

    }

    public void Active(Champion owner) {

        this.owner = owner;

        // Only buffs with a duration get a timer here.
        if(hasDuring)
            BuffManager.Actived(this, during);

        //S
        if(type == BuffType.Coin) {
            owner.buffValue.coin += value;
        }

        //AD
        if(type == BuffType.Damage) {
            owner.buffValue.damage += value;
            owner.UpdateDamage();
        }

        //HP
        if(type == BuffType.Hp) {
            owner.buffValue.hp += value;
            owner.UpdateMaxHp();
        }

        //CT
        if(type == BuffType.Cooltime) {
            owner.buffValue.cooltime += value;
        }

        //SP
        if(type == BuffType.Speed) {
            owner.buffValue.speed += value;
        }

        //IVS
        if(type == BuffType.Invinsible) {
            owner.Invinsible(true, this);
        }

        if(type == BuffType.Heal) {
            // One-time effect with no undo in Destroy; the cast truncates, e.g. maxHp 205 and
            // value 0.25 heal 51.
            owner.Heal((int) (owner.maxHp * value));
        }

        OnActived?.Invoke();

    }


    /// <summary>
    /// Reverses Active with the same value, which is only set in Initialize; owner must still be
    /// set from Active.
    /// </summary>
    public void Destroy() {

        //S
        if(type == BuffType.Coin) {
            owner.buffValue.coin -= value;
        }

        //AD
        if(type == BuffType.Damage) {
            owner.buffValue.damage -= value;
        }

        //HP
        if(type == BuffType.Hp) {
            owner.buffValue.hp -= value;
        }

        //CT
        if(type == BuffType.Cooltime) {
            owner.buffValue.cooltime -= value;
        }

        //SP
        if(type == BuffType.Speed) {
            owner.buffValue.speed -= value;
        }

        //IVS
        if(type == BuffType.Invinsible) {
            owner.Invinsible(false, this);
        }

        owner = null;
    }

    public string GetContent() {
        return content;
    }

    public string GetName() {

        if(hasDefaultName) {
            // With hasDefaultName the id must contain '_': for atk_b the name is the translation
            // of atk plus " B", and any parts after the second are ignored.
            var sp = id.Split('_');
            var baseId = sp[0];
            var suffix = sp[1];

            return Translator.GetText(baseId) + " " + suffix.ToUpper();
        }

        return Translator.GetText(id);

    }


    public Sprite GetSprite() {
        return SpriteStorage.GetBuffIcon(iconId);
    }

}
