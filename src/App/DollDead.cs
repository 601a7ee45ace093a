/*
 * Triggers game over and the game-over sound when this object collides with anything tagged Dead;
 * the sound is skipped if there is no SoundManager instance.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityGame.Core;

namespace UnityGame.App
{
    /// <summary>
    /// 死んだ時
    /// </summary>
    public class DollDead : MonoBehaviour
    {
        private void OnCollisionEnter2D(Collision2D collision)
        {
            if (collision.collider.CompareTag("Dead"))
            {
                GameController.Instance.ToGameOver();
                SoundManager.Instance?.PlaySe(SoundManager.Se.GameOver);
            }
        }
    }
}
