/*
 * Plain data record for one upgrade; when isMainUpgrade is set, the inspector hides the level,
 * value and price fields.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class UpgradeData
{
    public string id;

    public bool isMainUpgrade;
    public Tier unlockTier;

    [HideIf("isMainUpgrade")]
    public int maxLevel;
    [HideIf("isMainUpgrade")]
    public float value;
    [HideIf("isMainUpgrade")]
    public int initialPrice;
    [HideIf("isMainUpgrade")]
    public int priceStep;
}
