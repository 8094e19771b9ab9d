/*
 * Holds a multiplier m; GetNegativeAmount returns -m³/10 raised by the given percentage, so m 2
 * and 50 give -1.2.
 */
using UnityEngine;

public class GameModifier : GameClass {
		
	public float currentMultiplier;

	public float GetCurrentMultiplier()
	{
		return currentMultiplier;
	}

	public float GetPositiveAmount(float percentage)
	{
		return ((4-(GetCurrentMultiplier()))/3f)*2f;
	}

	public float GetNegativeAmount(float percentage)
	{
		return (GetCurrentMultiplier() *GetCurrentMultiplier() * GetCurrentMultiplier()/10f) * -1f * (1+(percentage/100f));
	}
}
