/// <summary>
/// A helpful effect with no behaviour of its own, whose constructor sets neither a conflict type
/// nor a priority.
/// </summary>
public class MultiActionAdditionalEffect : AdditionalHelpfulEffect {
	public MultiActionAdditionalEffect() {}
	
	public override void AddAdditionalEffect()
	{
		base.AddAdditionalEffect();
	}
}
