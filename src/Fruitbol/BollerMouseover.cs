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
            transform.position = Util.instance.transformFromWorldSpace(boller.mouseoverUIPos.position);
            gameObject.SetActive(true);
            string stats_vals = boller.getName();
            string stat_names = BollerStats.GetAgility(boller.stats, true);
            string stat_names_1 = BollerStats.GetSpeed(boller.stats, true);
            string stat_names_2 = BollerStats.GetStrength(boller.stats, true);
            txtName.text = stats_vals + "\n\n" + stat_names + "\n" + stat_names_1 + "\n" + stat_names_2;
        }

        void Update()
        {
            if (transform != null && transform.gameObject.activeSelf)
            {
                transform.position = Util.instance.transformFromWorldSpace(boller.mouseoverUIPos.position);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
