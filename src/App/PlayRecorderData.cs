/*
 * Holds one player's play record as settable properties with no logic. Strings start as null and
 * numbers as zero until they are set.
 */
using UnityGame.Core;
using LitJson;
using UnityEngine;

namespace UnityGame.App
{
    /// <summary>
    /// プレイ記録データ
    /// </summary>
    public class PlayRecorderData
    {
        public string Name { get; set; }  // 名前
        public string Guid { get; set; }  // Guid
        public int Score { get; set; }  // スコア
        public int PlayCount { get; set; }  // まだゲームプレイ回数
        public int ContinueNum { get; set; }  // 現在のコンティニュー数
        public int TotalMoney { get; set; }  // 総合資金
        public float PlayTime { get; set; }  // プレイ時間
    }
}
