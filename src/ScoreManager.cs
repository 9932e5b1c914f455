/*
 * Holds the score, which Reset sets to zero, and publishes the last awakened instance through
 * Instance.
 */
using UnityEngine;

namespace SgLib
{
    public class ScoreManager : MonoBehaviour
    {
        public static ScoreManager Instance { get; private set; }
        public int Score { get; private set; }

        void Awake()
        {
            Instance = this;
        }

        public void Reset()
        {
            Score = 0;
        }
    }
}
