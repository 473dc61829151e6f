/*
 * Keeps the SC balance only in SaveData, reading it on every query and raising OnSCAmountChanged
 * after each add or deduction so listeners can refresh.
 */
using UnityEngine;
using System;

public class ResourceManager : SingletonBehaviour<ResourceManager>
{
    public static Action OnSCAmountChanged;

    public static int CurrentSCAmount
    { get { return SaveData.GetSCAmount(); } }

    public static bool HasEnoughSC(int price)
    {
        // Equality counts as enough: a balance of 100 affords a price of 100.
        return SaveData.GetSCAmount() >= price;
    }

    public static void AddSC(int amount)
    {
        // Read, add, write back, then notify. A negative amount lowers the balance.
        int newAmount = SaveData.GetSCAmount() + amount;
        SaveData.SaveSCAmount(newAmount);
        if (OnSCAmountChanged != null)
            OnSCAmountChanged();
    }

    public static void DeductSC(int amount)
    {
        int newAmount = SaveData.GetSCAmount() - amount;
        SaveData.SaveSCAmount(newAmount);
        if (OnSCAmountChanged != null)
            OnSCAmountChanged();
    }
}
