using System;

namespace TutorialStuff
{
    public abstract class TutorialThing
    {
        //Will the condition for starting the tutorial thing
        protected Func<bool> startTrigger;

        //Will the condition for ending the tutorial thing
        protected Func<bool> endTrigger;

        // Will the condition for the tutorial thing sleeping
        protected Func<bool> sleepTrigger;

        // Will the condition for the tutorial thing resuming
        protected Func<bool> resumeTrigger;

        //The text that the tutorial thing will display
        protected string text;

        //The current status of the tutorial thing
        private TutorialState tutorialState = TutorialState.pending;

        private enum TutorialState
        {
            active,
            pending,
            sleeping,
            done
        }

        /**
         * @param text              string that is displayed at some point during the tutorial
         * @param startTrigger      what determines when the tutorial thing will start displaying
         * @param endTrigger        what determines when tutorial thing will stop displaying
         */
        public TutorialThing(string text, Func<bool> startTrigger, Func<bool> endTrigger)
        {
            this.text = text;
            this.startTrigger = () => startTrigger() && SpecialStart();
            this.endTrigger = () => endTrigger() && SpecialEnd();
        }
        
        public TutorialThing(string text, Func<bool> startTrigger, Func<bool> endTrigger, Func<bool> sleepTrigger, Func<bool> resumeTrigger)
        {
            this.text = text;
            this.startTrigger = () => startTrigger() && SpecialStart();
            this.endTrigger = () => endTrigger() && SpecialEnd();
            this.sleepTrigger = () => sleepTrigger() && SpecialSleep();
            this.resumeTrigger = () => resumeTrigger() && SpecialResume();
        }

        public TutorialThing(string text, Func<bool> startTrigger, ref TutorialManager.tutorialDelegate endEvent)
        {
            this.text = text;
            this.startTrigger = () => startTrigger() && SpecialStart();
            endEvent += EndEvent;
        }

        public TutorialThing(string text, ref TutorialManager.tutorialDelegate startEvent, ref TutorialManager.tutorialDelegate endEvent)
        {
            this.text = text;
            startEvent += ActivateEvent;
            endEvent += EndEvent;
        }

        public TutorialThing(string text, ref TutorialManager.tutorialDelegate startEvent, Func<bool> endTrigger)
        {
            this.text = text;
            startEvent += ActivateEvent;
            this.endTrigger = () => endTrigger() && SpecialEnd();
        }
        
        public TutorialThing(string text, Func<bool> endTrigger,  ref TutorialManager.tutorialDelegate startEvent, bool end)
        {
            this.text = text;
            this.endTrigger = () => endTrigger() && SpecialEnd();
            startEvent += ActivateEvent;
        }
        
        /**
         * friendly method that returns whether this tutorial thing is manifest or not
         */
        public bool isActive { get { return tutorialState.Equals(TutorialState.active); } }

        /**
         * allows extra conditions on the start of this tutorial thing besides startTrigger
         */
        protected virtual bool SpecialStart()
        {
            return true; 
        }

        /**
         * allows extra condition for ending of this tutorial thing besides endTrigger
         */
        protected virtual bool SpecialEnd()
        {
            return true;
        }

        protected virtual bool SpecialSleep()
        {
            return true;
        }

        protected virtual bool SpecialResume()
        {
            return true;
        }

        private void CheckActive()
        {
            if (!CheckEndTrigger())
                CheckSleepTrigger();
        }

        private void CheckSleeping()
        {
            if (resumeTrigger != null && resumeTrigger())
                tutorialState = TutorialState.pending;
        }

        private void CheckPending()
        {
            if (startTrigger != null && startTrigger())
                Activate();
        }

        private void CheckSleepTrigger()
        {
            if (sleepTrigger != null && sleepTrigger())
                Sleep();
        }

        private void ActivateEvent()
        {
            if (Scenario.ScenarioManager.currentScenario.tutorialsEnabled && !isDone())
                Activate();
        }
        
        private void EndEvent()
        {
            if (Scenario.ScenarioManager.currentScenario.tutorialsEnabled && !isDone() && isActive)
                End();
        }
        
        public void GoToSleep()
        {
            if (isDone())
                return;
            else if (isActive)
                End();
            else
                Sleep();
        }

        public void WakeUp()
        {
            if (isDone())
                return;
            tutorialState = TutorialState.pending;
        }

        private bool CheckEndTrigger()
        {
            if (endTrigger != null && endTrigger())
            {
                End();
                return true;
            }
            return false;
        }

        protected virtual void Activate()
        {
            tutorialState = TutorialState.active;
        }

        protected virtual void End()
        {
            tutorialState = TutorialState.done;
        }

        protected virtual void Sleep()
        {
            tutorialState = TutorialState.sleeping;
        }
        
        public void Update () {
			switch(tutorialState)
			{
				case TutorialState.active:
					CheckActive();
					break;
				case TutorialState.done:
					break;
                case TutorialState.sleeping:
                    CheckSleeping();
                    break;
                case TutorialState.pending:
                    CheckPending();
                    break;
            }
        }

        //---------------------------------Called by children------------------------------//
        
        /**
         * Sets the end trigger of this tutorial thing to the given function
         */
        public void SetEndTrigger(Func<bool> endTrigger)
        {
            this.endTrigger = () => endTrigger() && SpecialEnd();
        }

        /**
         * Sets the end trigger of this tutorial thing to its sleep condition
         */
        public void SetEndTrigger()
        {
            if (sleepTrigger == null)
            endTrigger = () => SpecialSleep();
            else
            endTrigger = () => sleepTrigger() && SpecialSleep();
        }

        /**
         * Friendly method that returns whether this tutorial thing is done
         */
        public bool isDone()
        {
            return tutorialState.Equals(TutorialState.done);
        }
    }
}
