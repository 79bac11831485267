// Stand-in for the MKGlow camera glow effect: a component that can be told to reload; nothing is rendered.
using UnityEngine;

namespace MKGlowSystem
{
    public class MKGlow : MonoBehaviour
    {
        /// <summary>How many times the glow system was (re)loaded.</summary>
        public int loads { get; private set; }

        public void ReloadMKGlowSystem()
        {
            loads++;
        }
    }
}
