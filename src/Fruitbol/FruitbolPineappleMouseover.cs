/*
 * Floating NGUI label that shows a hovered fruit's id and follows the fruit's marker point on
 * screen every frame; FruitbolPineappleUI opens it with Set and hides it.
 */
using UnityEngine;

namespace Fruitbol {
    public class FruitbolPineappleMouseover : MonoBehaviour {
        FruitbolPineapple fruit;
        public UILabel txtName;

        public void Set(FruitbolPineapple fruit) {
            this.fruit = fruit;
            transform.position = Util.instance.transformFromWorldSpace(fruit.mouseoverUIPos.position);

            gameObject.SetActive(true);
            txtName.text = fruit.fruit.id;
        }

        void Update() {
            if (transform != null && fruit != null && fruit.gameObject != null) {
                transform.position = Util.instance.transformFromWorldSpace(fruit.mouseoverUIPos.position);
            }
        }
    }
}
