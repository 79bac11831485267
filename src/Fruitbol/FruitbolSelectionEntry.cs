/*
 * One student slot in the selection screen, tied to a single job type. Its buttons clear the slot
 * or open the change panel for that job. SetTo and SetToNone fill in the name, the face by gender
 * and the stat lines, then ask the screen to recheck its play button.
 */
using UnityEngine;

namespace Fruitbol {
    public class FruitbolSelectionEntry : MonoBehaviour {
        [Header("Header")]
        public UILabel txtJob;
        public UILabel txtName;

        [Header("Faces")]
        public UISprite jalbero;
        public UISprite dorvodor;
        public UILabel x;

        [Header("Stats")]
        public UILabel txtStats;

        [Header("Buttons")]
        public UIButton btnChange;
        public UIButton btnRemove;

        // enum type for the boller
        [HideInInspector]
        public BollerStats.BollerJobType jobType;

        /// <summary>
        /// hasChild, not boller, tells whether the slot is filled, because SetToNone clears only
        /// the flag.
        /// </summary>
        public bool hasChild;
        public BollerStats boller;

        /// <summary>
        /// Button handlers are attached in Start, so they only work once the entry has started.
        /// </summary>
        void Start() {
            EventDelegate.Add(btnRemove.onClick, SetToNone);
            EventDelegate.Add(btnChange.onClick, Change);
        }

        public void SetJobType(BollerStats.BollerJobType jobType) {
            this.jobType = jobType;
            txtJob.text = BollerStats.BollerJob.jobTitles[jobType].getName();
        }

        /// <summary>
        /// Opens the change panel for this slot's job type.
        /// </summary>
        void Change() {
            PanelManager.instance.fruitbolChangePanel.Set(jobType);
        }

        public void SetToNone() {
            hasChild = false;
            txtName.text = "[i]" + Localizer.LookUp("fruitbol_selection_entry_none");
            txtName.color = Color.gray;
            jalbero.gameObject.SetActive(false);
            dorvodor.gameObject.SetActive(false);
            x.gameObject.SetActive(true);
            btnRemove.gameObject.SetActive(false);
            txtStats.text = string.Empty;
            // Called after every change so the screen can re-evaluate whether play is allowed.
            PanelManager.instance.fruitbolSelectionScreen.TogglePlayButton();
        }

        public void SetTo(BollerStats boller) {
            hasChild = true;
            this.boller = boller;
            txtName.text = boller.name;
            txtName.color = Color.white;
            jalbero.gameObject.SetActive(boller.gender == Gender.m);
            dorvodor.gameObject.SetActive(boller.gender == Gender.f);
            x.gameObject.SetActive(false);
            btnRemove.gameObject.SetActive(true);
            // The three stats are fetched as text and shown one per line: agility, speed,
            // strength.
            string agility = BollerStats.GetAgility(boller, true);
            string speed = BollerStats.GetSpeed(boller, true);
            string strength = BollerStats.GetStrength(boller, true);
            txtStats.text = agility + "\n" + speed + "\n" + strength;
            PanelManager.instance.fruitbolSelectionScreen.TogglePlayButton();
        }
    }
}
