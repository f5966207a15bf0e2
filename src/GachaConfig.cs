/*
 * Runs weighted random draws for two gacha pools. Each pool is three parallel arrays indexed
 * together: a weight, a reward type and a count. GetGoodIndex picks an index by weight, and Gacha
 * reads the type and count at that index, redrawing while a pet result is already owned.
 */
using UnityEngine;

public class GachaConfig {

	//扭蛋概率数值
	private static float[] lolipopGachaFactor = new float[] {
		0.03f, 0.05f, 0.09f, 0.09f, 0.01f, 0.02f, 0.03f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.06f, 0.06f, 0.02f, 0.02f, 0.02f, 0.03f, 0.02f, 0.05f, 0.03f
	};
	
	/// <summary>
	/// Entries line up with lolipopGachaFactor and lolipopGachaGoodCount by index, so all three
	/// must stay 21 long; the gold egg arrays likewise stay 23 long.
	/// </summary>
	private static int[] lolipopGachaGoodType = new int[] {
		2, 2, 2, 2, 1, 1, 1, 3, 3, 3, 3, 3, 4, 4, 4, 4, 4, 5, 5, 6, 6
	};
	
	private static int[] lolipopGachaGoodCount = new int[] {
		4888, 2888, 1888, 888, 40, 20, 10, 6, 5, 1, 2, 3, 1, 3, 5, 6, 7, 1, 2, 5000, 8000
	};
	
	private static float[] goldeggGachaFactor = new float[] {
		0.05f, 0.06f, 0.1f, 0.1f,0.04f, 0.1f, 0.1f, 0.01f, 0.01f, 0.01f, 0.01f, 0.01f, 0.08f, 0.08f, 0.08f, 0.04f, 0.04f, 0.04f, 0.04f, 0.08f, 0.04f, 0.1f, 0.06f
	};
	
	private static int[] goldeggGachaGoodType = new int[] {
		2,2,2,2,1,1,1,3,3,3,3,3,4,4,4,4,4,4,4,5,5,6,6
	};
	
	private static int[] goldeggGachaGoodCount = new int[] {
		8888,6888,4888,2888,68,48,28,6,5,1,2,3,5,6,7,9,10,11,12,1,2,5000,8000
	};
	
	/// <summary>
	/// type = 1:金蛋， 2：棒棒糖
	/// </summary>
	public static Gacha_Return Gacha(int type, int[] ownPetId) {
		if (type == 1) {
			int gachaIndex = GetGoodIndex(goldeggGachaFactor);
			Gacha_Return gr = new Gacha_Return();
			gr.gacha_type = goldeggGachaGoodType[gachaIndex];
			gr.gacha_value = goldeggGachaGoodCount[gachaIndex];
			if (gr.gacha_type == RewardItemAttribute.DT_REWARD_PET) {
				// For a pet result, the count is compared as a pet id against ownPetId. The whole
				// draw repeats until the result is not owned or is another type.
				while (IsGachaOwnPet(goldeggGachaGoodCount[gachaIndex], ownPetId)) {
					gachaIndex = GetGoodIndex(goldeggGachaFactor);
					gr.gacha_type = goldeggGachaGoodType[gachaIndex];
					gr.gacha_value = goldeggGachaGoodCount[gachaIndex];
				}
			}
			return gr;
		}
		if (type == 2) {
			int gachaIndex = GetGoodIndex(lolipopGachaFactor);
			Gacha_Return gr = new Gacha_Return();
			gr.gacha_type = lolipopGachaGoodType[gachaIndex];
			gr.gacha_value = lolipopGachaGoodCount[gachaIndex];
			if (gr.gacha_type == RewardItemAttribute.DT_REWARD_PET) {
				while (IsGachaOwnPet(lolipopGachaGoodCount[gachaIndex], ownPetId)) {
					gachaIndex = GetGoodIndex(lolipopGachaFactor);
					gr.gacha_type = lolipopGachaGoodType[gachaIndex];
					gr.gacha_value = lolipopGachaGoodCount[gachaIndex];
				}
			}
			return gr;
		}
		// Any type other than 1 or 2 yields null.
		return null;
	}
	
	private static bool IsGachaOwnPet(int gachaId, int[] ownpet) {
		if (ownpet == null || ownpet.Length < 1) {
			return false;
		}
		for (int i = 0; i < ownpet.Length; i++) {
			if (ownpet[i] == gachaId) {
				return true;
			}
		}
		return false;
	}
	
	///
	///扭蛋
	/// <param name="prob">The array of all goods prob</param>
	private static int GetGoodIndex(float[] prob) {
		int index = 0;
		// Weights are relative: the lolipop ones total about 1.13, and the draw covers that total
		// in steps of 0.001. For example, r = 0.1 falls in [Sum(prob,2)=0.08, Sum(prob,3)=0.17),
		// giving index 2; if no band matches, index stays 0.
		int sum = (int)(Sum(prob, prob.Length) * 1000);
		float r = (float)Random.Range(0, sum) / 1000;
		for (int i = 0; i < prob.Length; i++) {
			float bottomValue = Sum(prob, i);
			float topValue = Sum(prob, i + 1);
			if (r >= bottomValue && r < topValue) {
				index = i;
				break;
			}
		}
		return index;
	}
	
	public static float Sum(float[] value, int index) {
		float sum = 0;
		for (int i = 0; i < index; i++) {
			sum += value[i];
		}
		return sum;
	}
}
