/*
 * Keeps the coin balance in PlayerPrefs and announces each change to OnCoinChange subscribers; Add
 * and Sub reject negative amounts, and Sub also refuses to go below zero.
 */
using UnityEngine;


public class CoinDelegateAction
{
	/// <summary>
	/// Starts as an empty lambda so it can be invoked with no subscribers.
	/// </summary>
	public static System.Action<int> OnCoinChange = a => {};
	
	public static int Get()
	{
		return PlayerPrefs.GetInt(CommonData.Instance.COIN_KEY,0);
	}
	
	
	public static bool Add(int coin)
	{
		if(coin < 0)
		{
			return false;
		}
		
		InnerChange(Get() + coin);
		
		return true;
	}
	
	public static bool Sub(int coin)
	{
		if(coin < 0)
		{
			return false;
		}
		else if( Get() - coin < 0 )
		{
			return false;
		}
		
		InnerChange(Get() - coin);

		
		return true;
	}
	
	public static void InnerChange(int coin)
	{
		PlayerPrefs.SetInt(CommonData.Instance.COIN_KEY,coin);
		PlayerPrefs.Save();
		OnCoinChange(PlayerPrefs.GetInt(CommonData.Instance.COIN_KEY,0));

	}

	public static void CoinChange()
	{
		OnCoinChange(PlayerPrefs.GetInt(CommonData.Instance.COIN_KEY,0));
	}

}
