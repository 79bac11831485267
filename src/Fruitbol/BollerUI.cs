/*
 * Shows hover on a player model: on mouse enter every material slot of the skinned mesh becomes
 * the hover material, the highlight object appears and the shared mouseover panel is filled, and
 * on exit the team-and-gender default material returns and both are hidden.
 */
using UnityEngine;

namespace Fruitbol
{
    public class BollerUI : MonoBehaviour
    {
        private Boller boller;
        private int numMaterials;

        [Header("Selection materials")]
        public SkinnedMeshRenderer skin;
        public Material mouseoverMaterial;
        public GameObject mouseoverHighlight;

        /// <summary>
        /// Chooses among four manager materials by home or away team and by gender; it reads
        /// boller, so it only works after Start has fetched it.
        /// </summary>
        public Material defaultMaterial
        {
            get
            {
                if (boller.isHomeTeam)
                {
                    if (boller.stats.gender == Gender.m)
                    {
                        return FruitbolManager.instance.matHomeJalbero;
                    }
                    else
                    {
                        return FruitbolManager.instance.matHomeDorvodor;
                    }

                }
                else
                {
                    if (boller.stats.gender == Gender.m)
                    {
                        return FruitbolManager.instance.matAwayJalbero;
                    }
                    else
                    {
                        return FruitbolManager.instance.matAwayDorvodor;
                    }
                }
            }
        }

        #region event handlers
        void Start()
        {
            // Fetched first because defaultMaterial reads it.
            boller = GetComponent<Boller>();
            skin.material = defaultMaterial;
            // The slot count is taken once and reused so hover and exit replace every slot, not
            // only the first.
            numMaterials = skin.materials.Length;
            mouseoverHighlight.SetActive(false);
        }

        void OnMouseEnter()
        {
            if (UICamera.isOverUI)
            {
                return;
            }

            // The panel is filled only when hidden, so an open panel keeps the player it was set
            // for.
            if (!FruitbolManager.instance.bollerMouseover.gameObject.activeSelf)
            {
                FruitbolManager.instance.bollerMouseover.Set(boller);
            }

            Material[] mats = new Material[numMaterials];
            for (int i = 0; i < numMaterials; i++)
            {
                mats[i] = mouseoverMaterial;
            }
            skin.materials = mats;
            mouseoverHighlight.SetActive(true);
        }

        void OnMouseExit()
        {
            Material[] mats = new Material[numMaterials];
            for (int i = 0; i < numMaterials; i++)
            {
                mats[i] = defaultMaterial;
            }
            skin.materials = mats;
            mouseoverHighlight.SetActive(false);
            FruitbolManager.instance.bollerMouseover.gameObject.SetActive(false);
        }
        #endregion
    }
}
