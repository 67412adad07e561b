/// <summary>
/// Skill whose two activation forms both do nothing.
/// </summary>
public class Skill_Null : Skill 
{
    protected override void Active(Attack attack, IHitableObject target)
    {

    }

    protected override void Active(Attack attack, TargetTags targetTags)
    {

    }
}
