/// <summary>
/// 根据条件初始化player的状态
/// </summary>
public class BattlePlayerAttackModeSetter {

	private AttackMode attackMode;

	public BattlePlayerAttackModeSetter ()
	{

	}


	public AttackMode SetBattlePlayerAttackMode(int attackDistanceType){
		// Only 1 maps to Long; every other value, including 0 and negatives, gives Short.
		if(attackDistanceType==1) { attackMode=AttackMode.Long;}
		else{ attackMode=AttackMode.Short;}

		return attackMode;
	}
}
