/*
 * Popup list for picking which child fills one fruitbol position. Set records the position and
 * opens the panel near that position's slot; SpecialEnable then rebuilds one row per child allowed
 * to play, each with stats made for that position and checked against the current slots. Choosing
 * a row puts the child in the slot and empties any other slot holding the same name, and two
 * checkboxes acting as radio buttons filter the rows to all players or athletes only.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace Fruitbol
{
    public class FruitbolChangePanel : PanelWithGrid
    {
        public UIWidget myWidget;

        [Header("Table")]
        public UITable table;
        public UIScrollView scrollView;

        [Header("Prefab")]
        public GameObject fruitbolChangeEntryPrefab;

        private List<FruitbolChangeEntry> entries = new List<FruitbolChangeEntry>();

        [HideInInspector]
        public BollerStats.BollerJobType jobType;

        [Header("Radio Butons")]
        public CheckBox btnShowAll;
        public CheckBox btnShowAthletes;

        #region overrides
        protected override void Start()
        {
            base.Start();
            btnShowAll.SetAction(ShowAll);
            btnShowAthletes.SetAction(ShowAthletes);
        }

        public void Set(BollerStats.BollerJobType jobType)
        {
            // Stored before SetStartingPos, since GetStartingPos finds the slot by jobType.
            this.jobType = jobType;
            SetStartingPos();
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            } else
            {
                // Activating an already active object raises no OnEnable, so it is called directly
                // to rebuild the list for the new position.
                OnEnable();
            }
        }

        protected override void SpecialEnable()
        {
            // Both the grid and the list are cleared so rows from an earlier opening don't pile
            // up.
            ClearGrid(table, scrollView);
            this.entries.Clear();

            // Gathered once and passed to every row so each can tell whether its child already
            // holds a slot.
            FruitbolSelectionEntry[] entries = FindObjectsOfType<FruitbolSelectionEntry>();
            foreach (Child c in (from Child c in StudentManager.instance.children where c.canPlayFruitbol select c))
            {
                FruitbolChangeEntry e = NGUITools.AddChild(table.gameObject, this.fruitbolChangeEntryPrefab).GetComponent<FruitbolChangeEntry>();
                e.Set(new BollerStats(c, jobType), entries);
                this.entries.Add(e);
            }
            table.Reposition();
            scrollView.ResetPosition();
            // Resets the filter to show all, matching the freshly built rows, which are all
            // active.
            btnShowAll.Toggle(true);
            btnShowAthletes.Toggle(false);
        }
        #endregion

        public void Select(FruitbolChangeEntry entry)
        {
            BollerStats boller = entry.boller;

            FruitbolSelectionEntry[] selectionEntries = PanelManager.instance.fruitbolSelectionScreen.GetComponentsInChildren<FruitbolSelectionEntry>();

            foreach (FruitbolSelectionEntry e in selectionEntries)
            {
                // The slot being changed takes the chosen child; any other slot with the same name
                // is emptied so one child never holds two positions. Matching here is by name
                // only.
                if (e.jobType == jobType)
                {
                    e.SetTo(boller);
                }
                else if (e.hasChild && e.boller.name == boller.name)
                {
                    e.SetToNone();
                }
            }
            Hide();
        }

        protected override Vector3 GetStartingPos()
        {
            // First throws InvalidOperationException if no slot has this jobType.
            UIWidget selectedPos = PanelManager.instance.fruitbolSelectionScreen.GetComponentsInChildren<FruitbolSelectionEntry>().First(e => e.jobType == jobType).GetComponent<UIWidget>();
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(Util.instance.uicamera.transform, selectedPos.transform);
            // Places the panel 50 units above the slot's top edge, relative to the UI camera; the
            // border checks below treat the screen as centered on zero.
            Vector3 startingPos = new Vector3(b.center.x, b.center.y + b.extents.y + 50, 0);
            float bumper = 20;

            // X bounds
            float left = startingPos.x - (myWidget.width / 2);
            float right = startingPos.x + (myWidget.width / 2);

            int leftBorder = Screen.width / -2;
            int rightBorder = Screen.width / 2;

            // Example: on a 1920-wide screen the borders are -960 and 960; a 400-wide panel
            // centered at x = -900 has left = -1100, so it moves to -960 + 200 + 20 = -740.
            if (left < leftBorder)
            {
                startingPos = new Vector3(leftBorder + (myWidget.width / 2) + bumper, startingPos.y, startingPos.z);
            }
            else if (right > rightBorder)
            {
                startingPos = new Vector3(rightBorder - (myWidget.width / 2) - bumper, startingPos.y, startingPos.z);
            }

            // Y bounds
            int topBorder = Screen.height / 2;

            // If the position plus the slot's height and a 32 margin passes the top border, the
            // panel is dropped to y = -32 instead.
            if (startingPos.y + selectedPos.height + 32 > topBorder)
            {
                startingPos.y = -32;
            }

            return startingPos;
        }

        private void ShowAll()
        {
            // Unchecking the other box is what makes the pair behave as radio buttons.
            btnShowAthletes.Toggle(false);
            foreach (FruitbolChangeEntry entry in this.entries)
            {
                entry.gameObject.SetActive(true);
            }
            table.Reposition();
            scrollView.ResetPosition();
        }
        private void ShowAthletes()
        {
            btnShowAll.Toggle(false);
            foreach (FruitbolChangeEntry entry in this.entries)
            {
                // Hidden rows stay in the list so ShowAll can bring them back; the table is
                // repositioned to close the gaps.
                entry.gameObject.SetActive(entry.boller.isAthlete);
            }
            table.Reposition();
            scrollView.ResetPosition();
        }
    }
}
