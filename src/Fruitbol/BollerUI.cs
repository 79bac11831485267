using UnityEngine;

namespace Fruitbol
{
    public class BollerUI : MonoBehaviour
    {
        private Boller boller;

        [Header("Selection materials")]
        public SkinnedMeshRenderer skin;
        public Material mouseoverMaterial;
        public GameObject mouseoverHighlight;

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
            boller = GetComponent<Boller>();
            skin.material = defaultMaterial;
            mouseoverHighlight.SetActive(false);
        }

        void OnMouseEnter()
        {
            if (UICamera.isOverUI)
            {
                return;
            }

            if (!FruitbolManager.instance.bollerMouseover.gameObject.activeSelf)
            {
                FruitbolManager.instance.bollerMouseover.Set(boller);
            }

            Material[] mats = new Material[skin.materials.Length];
            for (int i = 0; i < skin.materials.Length; i++)
            {
                mats[i] = mouseoverMaterial;
            }
            skin.materials = mats;
            mouseoverHighlight.SetActive(true);
        }

        void OnMouseExit()
        {
            Material[] mats = new Material[skin.materials.Length];
            for (int i = 0; i < skin.materials.Length; i++)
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
