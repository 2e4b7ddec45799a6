/// <summary>
/// Harmful wind-attack effect that sets its conflict type to WINDATTACK and its priority to 3 when
/// constructed.
/// </summary>
public class WindAttributeAttackDownAdditionalEffect : AdditionalHarmfulEffect{
    public WindAttributeAttackDownAdditionalEffect(){
        this.additionalEffectType = ConflictRelationType.WINDATTACK;
        this.Priority = 3;
    }
}
