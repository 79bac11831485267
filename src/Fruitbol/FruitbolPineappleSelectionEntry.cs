/*
 * One fruit slot in the selection screen; it shows either a fruit id or a grayed "none" state with
 * an X.
 */
using UnityEngine;

namespace Fruitbol {
    public class FruitbolPineappleSelectionEntry : MonoBehaviour {
        bool _hasPineapple;

        public UILabel txtName;
        public GameObject portrait;
        public GameObject x;

        public bool hasPineapple {
            get => _hasPineapple;
        }

        public Fruit fruit {
            // Builds a new Fruit from the label text on each call, so it only means something
            // while hasPineapple is true. After SetToNone the label holds the none text.
            get => new Fruit(txtName.text);
        }

        public void SetToNone() {
            // [i] is NGUI italic markup.
            txtName.text = "[i]" + Localizer.LookUp("fruitbol_selection_entry_none");
            txtName.color = Color.gray;
            _hasPineapple = false;
            portrait.gameObject.SetActive(false);
            x.gameObject.SetActive(true);
        }

        public void SetTo(string id) {
            txtName.text = id;
            txtName.color = Color.white;
            _hasPineapple = true;
            portrait.gameObject.SetActive(true);
            x.gameObject.SetActive(false);
        }
    }
}
