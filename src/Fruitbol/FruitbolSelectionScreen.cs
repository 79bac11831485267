using System.Linq;
using UnityEngine;

namespace Fruitbol
{
    /// <summary>
    /// Opened by FruitbolManager before a match. Each of its FruitbolSelectionEntry children stands
    /// for one job, filled through the change panel; its FruitbolPineappleSelectionEntry children
    /// get random pineapples of the school. Play starts the match once a job has a student.
    /// </summary>
    public class FruitbolSelectionScreen : Panel
    {
        [Header("Teams")]
        public UILabel txtHome;
        public UILabel txtAway;

        [Header("Buttons")]
        public UIButton btnPlay;

        protected override void Start()
        {
            base.Start();
            EventDelegate.Add(btnPlay.onClick, Play);
        }

        protected override void SpecialEnable()
        {
            txtHome.text = Scenario.ScenarioManager.currentScenario.getTeam();
            txtAway.text = FruitbolManager.instance.away.GetName();

            FruitbolSelectionEntry[] entries = GetComponentsInChildren<FruitbolSelectionEntry>();
            for (int i = 0; i < entries.Length; i++)
            {
                entries[i].SetJobType((BollerStats.BollerJobType)i);
                entries[i].SetToNone();
            }

            FruitbolPineappleSelectionEntry[] fruitEntries = GetComponentsInChildren<FruitbolPineappleSelectionEntry>();
            Pineapple[] pineapples = StudentManager.instance.pineapples.OrderBy(p => Random.value).Take(fruitEntries.Length).ToArray();
            for (int i = 0; i < fruitEntries.Length; i++)
            {
                if (i < pineapples.Length)
                    fruitEntries[i].SetTo(new Fruit(pineapples[i]).id);
                else
                    fruitEntries[i].SetToNone();
            }
            TogglePlayButton();
        }

        /// <summary>
        /// Play shows while a job has a student: the manager opens this screen whenever one pupil may play.
        /// </summary>
        public void TogglePlayButton()
        {
            btnPlay.gameObject.SetActive(GetComponentsInChildren<FruitbolSelectionEntry>().Any(e => e.hasChild));
        }

        void Play()
        {
            BollerStats[] children = GetComponentsInChildren<FruitbolSelectionEntry>().Where(e => e.hasChild).Select(e => e.boller).ToArray();
            Fruit[] fruits = GetComponentsInChildren<FruitbolPineappleSelectionEntry>().Where(e => e.hasPineapple).Select(e => e.fruit).ToArray();
            PanelManager.instance.fruitbolChangePanel.gameObject.SetActive(false);
            Hide();
            FruitbolManager.instance.NewGame(children, fruits);
        }
    }
}
