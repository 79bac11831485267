/*
 * Clicking plays the launch sound, starts the match through FruitbolManager and hides the button
 * itself.
 */
using UnityEngine;

namespace Fruitbol
{
    public class FruitbolLaunchButton : MonoBehaviour
    {
        public AudioClip launchSound;

        void OnClick()
        {
            UISoundManager.instance.Play(launchSound);
            FruitbolManager.instance.BeginGame();
            gameObject.SetActive(false);
        }
    }
}
