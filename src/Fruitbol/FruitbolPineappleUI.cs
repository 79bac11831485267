/*
 * Hover feedback for a fruit. On mouse enter it swaps every material slot to the highlight
 * material, shows the highlight object and opens the shared name mouseover; on exit it restores
 * all of these.
 */
using UnityEngine;

namespace Fruitbol {
    public class FruitbolPineappleUI : MonoBehaviour {
        private FruitbolPineapple fruit;

        [Header("Selection materials")]
        public SkinnedMeshRenderer skin;
        public Material defaultMaterial;
        public Material mouseoverMaterial;
        public GameObject mouseoverHighlight;

        void OnEnable() {
            skin.material = defaultMaterial;
            mouseoverHighlight.SetActive(false);
            fruit = GetComponent<FruitbolPineapple>();
        }

        void OnMouseEnter() {
            // so it won't highlight if we're clicking a UI button on top of it.
            if (UICamera.isOverUI) return;

            // The mouseover is shared by all fruit, so it is only set when it is not already
            // showing.
            if (!FruitbolManager.instance.pineappleMouseover.gameObject.activeSelf) {
                FruitbolManager.instance.pineappleMouseover.Set(fruit);
            }

            // Every slot of the skinned mesh is replaced, so fruit with several materials
            // highlight completely.
            Material[] mats = new Material[skin.materials.Length];

            for (int i = 0; i < skin.materials.Length; i++) {
                mats[i] = mouseoverMaterial;
            }

            skin.materials = mats;
            mouseoverHighlight.SetActive(true);
        }

        void OnMouseExit() {
            Material[] mats = new Material[skin.materials.Length];

            for (int i = 0; i < skin.materials.Length; i++) {
                mats[i] = defaultMaterial;
            }

            skin.materials = mats;
            mouseoverHighlight.SetActive(false);

            FruitbolManager.instance.pineappleMouseover.gameObject.SetActive(false);
        }
    }
}
