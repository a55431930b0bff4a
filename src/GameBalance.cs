/*
 * Holds game balance data: prices and sprites for three kinds of items, reward tiers and the ad
 * reward. The asset is loaded from Resources on first access to Instance.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "Scriptables/GameBalance", fileName = "GameBalance.asset")]
public class GameBalance : ScriptableObject
{
    #region Singleton

    private static GameBalance instance;
    public static GameBalance Instance
    {
        get
        {
            if (instance == null)
            {
                // The asset must sit in a Resources folder under the name GameBalance; if it is
                // absent the result is null and each later access tries the load again.
                instance = Resources.Load<GameBalance>(nameof(GameBalance));
            }
            return instance;
        }
    }

    #endregion

    [Header("Коктейли: цены и спрайты")]
    public GameElementData[] coctails;

    [Header("Добавки: цены и спрайты")]
    public GameElementData[] additions;

    [Header("Стикеры: цены и спрайты")]
    public GameElementData[] stickers;

    [Header("Награды за количество добавок")]
    public RewardData[] rewards;

    [Header("Награда за просмотр рекламы")]
    public int adsReward;

    [Serializable]
    public class GameElementData
    {
        public int index;
        public int price;
        public Sprite sprite;
    }

    [Serializable]
    public class RewardData
    {
        /// <summary>
        /// Pairs a count of additions with the reward granted for it.
        /// </summary>
        public int additions;
        public int reward;
    }
}
