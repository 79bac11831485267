/*
 * Draws a hover label that follows a player's mouseover anchor on screen and shows the player's
 * name with agility, speed and strength text. Set stores the player, places and activates the
 * label and fills its text. Update then keeps it positioned over the player every frame.
 */
using UnityEngine;

namespace Fruitbol
{
    public class BollerMouseover : MonoBehaviour
    {
        Boller boller;
        public UILabel txtName;

        public void Set(Boller boller)
        {
            this.boller = boller;
            // The world-space anchor is converted to a UI position through Util.
            transform.position = Util.instance.transformFromWorldSpace(boller.mouseoverUIPos.position);
            gameObject.SetActive(true);
            txtName.text = boller.getName() + "\n\n" + BollerStats.GetAgility(boller.stats, true) + "\n" + BollerStats.GetSpeed(boller.stats, true) + "\n" + BollerStats.GetStrength(boller.stats, true);
        }

        void Update()
        {
            if (transform != null && transform.gameObject.activeSelf)
            {
                // The label is moved every frame so it tracks the player as it runs.
                transform.position = Util.instance.transformFromWorldSpace(boller.mouseoverUIPos.position);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
