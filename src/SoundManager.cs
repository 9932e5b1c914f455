/*
 * Publishes the last awakened instance and plays a given clip once through the AudioSource on its
 * own object.
 */
using UnityEngine;

namespace SgLib
{
    public class SoundManager : MonoBehaviour
    {
        public static SoundManager Instance { get; private set; }
        public AudioClip gameOver;

        void Awake()
        {
            Instance = this;
        }

        public void PlaySound(AudioClip clip)
        {
            GetComponent<AudioSource>().PlayOneShot(clip);
        }
    }
}
