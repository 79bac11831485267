using System;
using System.Linq;
using UnityEngine;

namespace Fruitbol
{
    /// <summary>
    /// Match banner: both team names, the bollers each side still has standing, and the game clock.
    /// </summary>
    public class FruitbolStatusUI : MonoBehaviour
    {
        [Header("Teams")]
        public UILabel txtHome;
        public UILabel txtAway;

        [Header("Score")]
        public UILabel txtHomeScore;
        public UILabel txtAwayScore;

        [Header("Time")]
        public UILabel txtTime;

        /// <summary>
        /// Shows the banner and refreshes it. Bollers call this as they are knocked out, before they
        /// leave the manager's map, so the score counts the bollers that are not KO.
        /// </summary>
        public void Set()
        {
            gameObject.SetActive(true);
            FruitbolManager m = FruitbolManager.instance;
            txtHome.text = m.home.GetName();
            txtAway.text = m.away.GetName();
            txtHomeScore.text = m.bollers[m.home].Values.Count(b => !b.isKO).ToString();
            txtAwayScore.text = m.bollers[m.away].Values.Count(b => !b.isKO).ToString();
            SetTime();
        }

        void Update()
        {
            SetTime();
        }

        void SetTime()
        {
            TimeSpan t = FruitbolManager.instance.time.Subtract(FruitbolManager.instance.startTime);
            txtTime.text = string.Format("{0}:{1:00}", (int)t.TotalMinutes, t.Seconds);
        }
    }
}
