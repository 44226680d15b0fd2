using UnityEngine;

/// <summary>
/// 인게임 : 회수한 영혼 2배 
/// </summary>
public class CoinDoubler : MonoBehaviour 
{
    public GameResultManager _resultManager;

    /// <summary>
    /// Only forwards to _resultManager.IncreaseCoinDouble.
    /// </summary>
    public void eventOnCoinDouble()
    {
        _resultManager.IncreaseCoinDouble();
    }
}
