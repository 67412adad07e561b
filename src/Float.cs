using System;

/// <summary>
/// Observable float. + and - change this instance and return it, so `x += v` keeps the
/// subscriptions on x.
/// </summary>
public class Float
{
    public event Action OnUpdate;

    private float value_;
    public float value
    {
        get { return value_; }
        set
        {
            if (value_ == value) return;
            value_ = value;
            OnUpdate?.Invoke();
        }
    }

    public Float()
    {
    }

    public static Float operator +(Float f, float value)
    {
        f.value += value;
        return f;
    }

    public static Float operator -(Float f, float value)
    {
        f.value -= value;
        return f;
    }

    public static implicit operator float(Float f)
    {
        return f.value;
    }

    public override string ToString()
    {
        return value.ToString();
    }
}
