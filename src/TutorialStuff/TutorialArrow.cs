/*
 * TutorialArrow shows an arrow with text over a target while its TutorialThing state is active.
 * Activate resolves the target, either passed in or found by GetTarget, and spawns the arrow
 * prefab under the tutorial panel. End and Sleep destroy the arrow, so activating again after
 * waking creates a new one.
 */
using UnityEngine;

namespace TutorialStuff
{
    public class TutorialArrow <T> : TutorialThing where T : MonoBehaviour
    {
        //The arrow game object
        private GameObject go;

        //The real deal target
        protected Transform realTarget;
        
        /**
         * @override TutorialThing()
         *
         * can be passed in without any target, will set it to the first object it finds of type 'T'
         */
        public TutorialArrow(string text, System.Func<bool> startTrigger, System.Func<bool> endTrigger) :
            base(text, startTrigger, endTrigger)
        {
        }

        public TutorialArrow(string text, Transform realTarget, System.Func<bool> startTrigger, System.Func<bool> endTrigger) :
            base(text, startTrigger, endTrigger)
        {
            this.realTarget = realTarget;
        }

        public TutorialArrow(string text, Transform realTarget, System.Func<bool> startTrigger, System.Func<bool> endTrigger, System.Func<bool> sleepTrigger, System.Func<bool> resumeTrigger) :
            base(text, startTrigger, endTrigger, sleepTrigger, resumeTrigger)
        {
            this.realTarget = realTarget;
        }
        /// <summary>
        /// This passes a null target, so Activate looks it up later with GetTarget.
        /// </summary>
        public TutorialArrow(string text, System.Func<bool> startTrigger, System.Func<bool> endTrigger, System.Func<bool> sleepTrigger, System.Func<bool> resumeTrigger) :
            this(text, null, startTrigger, endTrigger, sleepTrigger, resumeTrigger)
        {
        }
        public TutorialArrow(string text, System.Func<bool> startTrigger, ref TutorialManager.tutorialDelegate endEvent) :
            base(text, startTrigger, ref endEvent)
        {

        }

        protected override void Activate()
        {
            base.Activate();
            
            // A target found here is kept in realTarget, so later activations reuse it instead of
            // searching again.
            if (realTarget == null)
                realTarget = GetTarget();
            
            // NGUITools.AddChild instantiates the prefab as a child of the tutorial panel. The go
            // field keeps it so that End or Sleep can destroy it.
            go = NGUITools.AddChild(PanelManager.instance.tutorialPanel.gameObject, TutorialManager.instance.arrowPrefab);
            TutorialArrowUI arrow = go.GetComponent<TutorialArrowUI>();
            arrow.target = realTarget;
            arrow.txt.text = text;
        }

        //find the real target of the tutorial, to be overridden in child classes
        protected virtual Transform GetTarget()
        {
            // If no object of type T exists, FindObjectOfType returns null, and reading transform
            // then throws.
            return Object.FindObjectOfType<T>().transform;
        }

        //override default end
        protected override void End()
        {
            base.End();
            if(go != null)
                Object.Destroy(go);
        }

        //for sleeping
        protected override void Sleep()
        {
            base.Sleep();
            // The null check covers sleeping before any arrow was made, for example GoToSleep
            // called while pending.
            if (go != null)
                Object.Destroy(go);
        }
    }
}
