/*
 * Holds game-wide tuning values and player state as static fields, and derives gun attack, fire
 * interval and stage stars from them. ParseConfig must run before the getters, since it fills the
 * arrays and base values they read. lvArr_Strengthen holds strengthen levels, indexed by the
 * type's value minus one. ChangeTiLi keeps energy in range and refreshes the energy UI.
 */
using UnityEngine;
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;

public class AO_Param {
	private const string TAG = "AO_Param ";

	static int gunInitAtk;//初始攻击力

	public static int[] lvArr_Strengthen = new int[6];//加强等级，下标代表类型，对应强化类型

	public static int gunHpMax;

	public static int skillWashSpendDiamond = 50;//洗技能消耗的钻石

	public static List<int> customStarList = new List<int>();//选关界面保存已通过关卡的星数

	public static int[] passCustomStarArr;//每种星级的要求

	static float gunSendTime;


	public static int[] exchageRateArr;//国库兑换的比例

	static float violentAddGunAtkPer;//狂暴增加攻击力的百分比

	public static int angerValueMax;//怒气最大值

	public static int tiliLimitMax;//体力限制的最大值
	public static int tiliRestoreTime;//体力恢复点数所需要的时间，单位是秒
	public static int tiliResstorePoint;//恢复体力的点数

	public static AO_Skill skill_frozen;//冰冻技能
	public static AO_Skill skill_lock;//锁定技能
	public static AO_Skill skill_more;//分裂技能
	public static AO_Skill skill_violent;//狂暴技能

	public static void ParseConfig(Happy_BuYu.Data.BY_ConfGameData data) {
		gunInitAtk = data.AO_gunInitAtk;
		gunHpMax = data.AO_gunHp;
		passCustomStarArr = Sdk.Tools.splitStrToIntArr(data.AO_passCustomStar, ",", false);
		gunSendTime = data.AO_gunSendTime;

		exchageRateArr = Sdk.Tools.splitStrToIntArr(data.AO_exchangerate, ",", false);
		violentAddGunAtkPer = data.AO_violentAddGunAtkPer;
		angerValueMax = data.AO_angerValueMax;
		tiliLimitMax = data.AO_energyLimitMax;
		tiliRestoreTime = data.AO_energyRestoreTime;
		tiliResstorePoint = data.AO_energyResstorePoint;

		pointXArr = Sdk.Tools.splitStrToIntArr(data.AO_pointXArrStr, ",", false);
		pointYArr = Sdk.Tools.splitStrToIntArr(data.AO_pointYArrStr, ",", false);
	}



	/// <summary>
	/// Compares the gun's remaining HP with the first two thresholds: at least element 0 gives 3
	/// stars, at least element 1 gives 2, otherwise 1. For example, thresholds 80,50 with HP 60
	/// give 2.
	/// </summary>
	public static int GetPassCustomStarCount() {//获取过关时的星数
		int count = 1;
		if (AO_GameMain.self.gunHp >= passCustomStarArr [0]) {
			count = 3;
		} else if (AO_GameMain.self.gunHp >= passCustomStarArr [1]) {
			count = 2;
		}
		return count;
	}
	public static int GetGunAtkValue(bool isViolent) {
		int atk = gunInitAtk;
		if(isViolent) {//是狂暴技能状态，则增加攻击力
			atk = gunInitAtk + (int)(gunInitAtk * violentAddGunAtkPer);
		}

		//加强之后的属性加成		
		Happy_BuYu.GlobalVO.AO_StrengthenData.Type_AO_Strengthen type;
		type = Happy_BuYu.GlobalVO.AO_StrengthenData.Type_AO_Strengthen.Type_1;
		atk += (int)AO_StrengthenDataConf.GetAddValue_AO_Strengthen(type, lvArr_Strengthen[(int)type-1]);

		type = Happy_BuYu.GlobalVO.AO_StrengthenData.Type_AO_Strengthen.Type_5;
		// The Type_5 value is scaled by 100 and compared with a roll from 1 to 9999, so a value of
		// 10 gives 1000 chances in 9999 of a critical hit.
		float value = AO_StrengthenDataConf.GetAddValue_AO_Strengthen(type, lvArr_Strengthen[(int)type-1])*100;
		int randValue = Random.Range(1, 10000);
		float percent = 0;
		if(value >= randValue) {
			percent = 150;//暴击时加强150%
		}

		type = Happy_BuYu.GlobalVO.AO_StrengthenData.Type_AO_Strengthen.Type_6;
		float valueB = AO_StrengthenDataConf.GetAddValue_AO_Strengthen(type, lvArr_Strengthen[(int)type-1]);
		percent += valueB;
		// The Type_6 value is added to the percent, and the multiplier applies only above 100. A
		// crit with 20 multiplies atk by 1.7, while 20 without a crit leaves atk unchanged.
		if(percent > 100) {
			atk = (int)(atk * percent / 100);
		}
		return atk;
	}

	public static float GetFireIntervalTime() {//获取发炮间隔时间
		float time = gunSendTime;//炮的发送时间间隔

		//加强之后的属性加成
		Happy_BuYu.GlobalVO.AO_StrengthenData.Type_AO_Strengthen type;
		type = Happy_BuYu.GlobalVO.AO_StrengthenData.Type_AO_Strengthen.Type_2;
		// The Type_2 value is treated as milliseconds, so 200 shortens a 0.5 s interval to 0.3 s.
		time -= AO_StrengthenDataConf.GetAddValue_AO_Strengthen(type, lvArr_Strengthen[(int)type-1])/1000f;

		return time;
	}


	public static int[] pointXArr;
	public static int[] pointYArr;

	public static int bean_Cur;//当前豆的数量
	public static int tiliValueCur;//当前体力的数量

	public static void ChangeTiLi(int value, bool isLimit) {//当发生了消耗或增加体力时调用
		tiliValueCur += value;
		if(value > 0) {//增加体力
			if(tiliValueCur > tiliLimitMax && isLimit) {
				tiliValueCur = tiliLimitMax;
			}
		} else if(value < 0) {//消耗体力
			if(tiliValueCur < 0) {
				tiliValueCur = 0;
			}
			// Restarts the countdown only when this spend drops energy from at or above the cap to
			// below it. With cap 5, going from 5 to 4 restarts it, while 4 to 3 does not.
			if(tiliValueCur < tiliLimitMax && tiliValueCur - value >= tiliLimitMax && AO_TiLi.self != null) {
				//开始计时倒计时
				AO_TiLi.self.StartTiLiTime();
			}
		}
		if(AO_TiLi.self != null) {
			AO_TiLi.self.SetTiLiUILabel();
		}
	}


	public static int passMaxCustomNum;//通过的最大关卡数
	public static long tiliTime;//体力倒计时

	public static int skillPoint;//技能点
}
