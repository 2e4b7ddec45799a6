/*
 * Drives a gacha result animation built with the pumpkin MovieClip display library by jumping
 * named child clips to frames chosen from public fields. Init must run after resultList, rarity
 * and box_get are set, because it reads resultList at once and hooks the "seat_set" and
 * "get_box_ev" events on rootMc. The first "seat_set" event paints every seat with the rarity
 * frame, and each later one shows one result per seat.
 */
using UnityEngine;
using pumpkin;
using pumpkin.display;
using pumpkin.events;

public class GachaUniswf : MonoBehaviour {

	public int rarity = 1;
	public int bg = 1;
	public int box_get = 1; //ボックスの上に表示する文字が石か枠かチケットか？
	public int[] resultList;

	private bool seatSetFlg = true;

	private MovieClip seat_anim04;

	public MovieClip rootMc;
	public void Init(){

		rootMc.addEventListener("seat_set",seat_setFnc);


		//背景のライトバリエーション処理
		MovieClip bg_mc = rootMc.getChildByName("bg_grd") as MovieClip;
		// Picks background frame 1 when the last result is below 4 and frame 2 otherwise, so
		// resultList must not be empty here.
		bg_mc.gotoAndStop(resultList[resultList.Length - 1] < 4 ? 1 : 2);

		//箱表記のバリエーション処理
		rootMc.addEventListener("get_box_ev",box_getFnc);
		
	}

	/// <summary>
	/// Seat count per group: entry i is how many "seat_result_" clips sit under "seat_set" i+1,
	/// e.g. group 7 has 19.
	/// </summary>
	private int[] id_list = new int[]{2,2,2,2,3,3,19,10};

	private void seat_setFnc(CEvent e){
		MovieClip tmp = e.currentTarget as MovieClip; 

		int n = 0;
		// Cleared on first use, so the rarity pass runs once and every later event takes the
		// result branch.
		if(seatSetFlg){
			seatSetFlg = false;
			MovieClip bulkedMC = tmp.getChildByName("seat_anim02") as MovieClip;
			for(int i=0;i<id_list.Length;i++){
				n = i+1;
				MovieClip mBulkedMC = bulkedMC.getChildByName("seat_set"+n) as MovieClip;
				for(int j=1,l=id_list[i];j<=l;j++){
					MovieClip mSeatMC = mBulkedMC.getChildByName("seat_result_"+j) as MovieClip;
					MovieClip mMC = mSeatMC.getChildByName("seat_result_base") as MovieClip;
					mMC.gotoAndStop(rarity);
				}
			}
		}else{
		//テキストの設定
			seat_anim04 = tmp.getChildByName("seat_anim04") as MovieClip;
			seat_anim04.gotoAndStop(resultList.Length);
			setSeat();
		}//if
	}

	private void setSeat(){
		int n = 0;
		for(int i=0;i<resultList.Length;i++){
			n = i+1;
			// Zero-pads to two digits by keeping the last two characters: n=3 gives "03", n=12
			// gives "012" then "12".
			string idStr="0"+n;
			idStr = idStr.Substring(idStr.Length-2,2);
			idStr = "seat_base02_"+idStr;
			MovieClip mSeatMC = seat_anim04.getChildByName(idStr) as MovieClip;
			MovieClip mMC = mSeatMC.getChildByName("seat_result_base02") as MovieClip;
			mMC.gotoAndStop(resultList[i]);
		}
	}
	/// <summary>
	/// Shows box_get's frame on the "box_get" clip, which sits under "seat_anim_white".
	/// </summary>
	private void box_getFnc(CEvent e){
		MovieClip tmp = e.currentTarget as MovieClip; 
		MovieClip root = tmp.getChildByName("seat_anim_white") as MovieClip;
		MovieClip ch = root.getChildByName("box_get") as MovieClip;
		ch.gotoAndStop(box_get);
	}	
}
