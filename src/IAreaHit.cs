/// <summary>
/// Contract with one method, Active, taking an Attack and a TargetTags value.
/// </summary>
public interface IAreaHit {
	void Active(Attack attack, TargetTags targetTags);
}
