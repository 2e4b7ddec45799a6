/// <summary>
/// Harmful wind-defense effect that sets its conflict type to WINDDENFENSE and its priority to 3
/// when constructed.
/// </summary>
public class WindAttributeDefenseDownAdditionalEffect : AdditionalHarmfulEffect{
    public WindAttributeDefenseDownAdditionalEffect(){
        this.additionalEffectType = ConflictRelationType.WINDDENFENSE;
        this.Priority = 3;
    }
}
