/*
 * One row in the position change list: Set shows a player's name, trait texts and athlete icon,
 * and checks the selection slots to mark whether the player already fills any position and whether
 * it is the position being changed. Clicking the row hands it to the change panel's Select.
 */
using UnityEngine;

namespace Fruitbol
{
    public class FruitbolChangeEntry : MonoBehaviour
    {
        public BollerStats boller;

        // UI vars
        public UILabel txtName;
        public UILabel txtAgility;
        public UILabel txtSpeed;
        public UILabel txtStrength;
        public GameObject iconAthlete;
        public GameObject iconAssigned;

        private UIButton btn;

        public void Set(BollerStats boller, FruitbolSelectionEntry[] entries)
        {
            btn = GetComponent<UIButton>();

            this.boller = boller;
            txtName.text = boller.name;

            bool assigned = false;
            bool playerAssigned = false;
            for (int i = 0; i < entries.Length; i++)
            {
                // Equals matches by name and traits only, so this finds the player in any slot;
                // assigned narrows it to a slot of this row's own job, which comes from the
                // panel's current jobType.
                if (entries[i].hasChild && entries[i].boller.Equals(boller))
                {
                    playerAssigned = true;
                    if (entries[i].boller.jobTitle.jobType == boller.jobTitle.jobType)
                    {
                        assigned = true;
                    }
                }
            }

            iconAssigned.SetActive(playerAssigned);
            iconAthlete.SetActive(boller.isAthlete);

            // Traits of the player already holding this position are shown in white against the
            // green button.
            txtAgility.text = BollerStats.GetAgility(boller, !assigned);
            txtSpeed.text = BollerStats.GetSpeed(boller, !assigned);
            txtStrength.text = BollerStats.GetStrength(boller, !assigned);

            if (assigned)
            {
                btn.defaultColor = ColorManager.Green;
            }
            else
            {
                btn.defaultColor = ColorManager.DarkGray;
            }
            btn.UpdateColor(true);
        }

        #region event handlers
        void OnClick()
        {
            PanelManager.instance.fruitbolChangePanel.Select(this);
        }
        #endregion
    }
}
