/*
 * Defines soft-currency pack data and IAP IDs. Pack IDs map to the SCPacks array by subtracting
 * one.
 */
using UnityEngine;


public class IAPDefinitionSCPack
{
	public string Name;
	public int Amount;
	public int BonusAmount;
	
	public IAPDefinitionSCPack(string name, int amount, int bonusAmount)
	{
		Name = name;
		Amount = amount;
		BonusAmount = bonusAmount;
	}
	
	public int GetFullAmount()
	{
		return Amount + BonusAmount;
	}
	
	public int GetBonusPercent()
	{
		// Integer-truncated bonus as a share of the base amount: 3000 on 6000 gives 50, and 150 on
		// 1500 gives 10.
		return (int)(((float)BonusAmount / (float)Amount) * 100.0f);
	}
}

public class IAPDefinitionCharacter
{
	public string Name;
	
	public IAPDefinitionCharacter(string name, string price)
	{
		Name = name;
	}
}

public static class IAPDefinitions
{
	public static IAPDefinitionSCPack [] SCPacks = new IAPDefinitionSCPack [] {	new IAPDefinitionSCPack("SC Pack 1", 600, 0), 
																				new IAPDefinitionSCPack("SC Pack 2", 1500, 150), 
																				new IAPDefinitionSCPack("SC Pack 3", 3000, 750), 
																				new IAPDefinitionSCPack("SC Pack 4", 6000, 3000)};
	
	
	public enum IAP_ID
	{
		SCPack01 = 1,
		SCPack02 = 2,
		SCPack03 = 3,
		SCPack04 = 4,
		
		UnlimitedDash = 50,
	}
	
	public static IAPDefinitionSCPack GetSCPackDefinition(IAP_ID id)
	{
		// SCPack03 (3) reads index 2. Only IDs with a matching array entry are valid here.
		return SCPacks[(int)id-1];
	}
}
