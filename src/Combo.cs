using System;
using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// Kill streak of one champion. Each kill adds one and refills life; when life runs out the combo
/// drops to 0. Damage grows by damagePerCombo for each combo up to maxCombo.
/// </summary>
public class Combo : MonoBehaviour
{
    public event Action OnUpdate;
    public event Action OnIncrease;

    [SerializeField]
    private float m_refreshLife = 3f;
    [SerializeField]
    private int maxCombo = 50;
    [SerializeField]
    private float damagePerCombo = 0.01f;

    [ShowInInspector, ReadOnly]
    public int combo { get; private set; }
    [ShowInInspector, ReadOnly]
    public float life { get; private set; }
    public float refreshLife { get { return m_refreshLife; } }
    // Example: combo 20 with 0.01 per combo gives 0.2, i.e. 20% more damage.
    public float damageIncrease { get { return Mathf.Min(combo, maxCombo) * damagePerCombo; } }

    private Champion owner;

    public void SetOwner(Champion owner)
    {
        if (this.owner != null)
        {
            this.owner.OnKill -= Increase;
        }
        this.owner = owner;
        owner.OnKill += Increase;
    }

    public bool IsMax()
    {
        return combo >= maxCombo;
    }

    private void Increase(IHitableObject target)
    {
        ++combo;
        life = refreshLife;
        OnIncrease?.Invoke();
        OnUpdate?.Invoke();
    }

    void Update()
    {
        if (combo == 0)
        {
            return;
        }

        life -= Time.deltaTime;
        if (life > 0)
        {
            return;
        }

        life = 0;
        combo = 0;
        OnUpdate?.Invoke();
    }

    private void OnDestroy()
    {
        if (owner != null)
        {
            owner.OnKill -= Increase;
        }
    }
}
