using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class Zapper
{
    private bool childExists {
        get {
            return _child != null && _child.gameObject != null && _child.gameObject.activeSelf;
        }
    }
    // The child corresponding to the zap.
    protected Child _child;
    public Child child {
        get {
            return _child;
        }
    }
    protected SchoolAgent agent;

    //
    // Various conditions and responses that are useful to have defined somewhere.
    //

    // There may be some arbitrary conditions for a given special zap.
    // This will also include checks for whether our child is valid to be zapped. e.g. wall walkers are only a valid target if they are walking the wall.
    protected abstract bool SpecialZapStartCondition();
    // Do whatever to make the world reflect that the zap failed.
    protected abstract void SpecialZapFail();
    // Used for both selection of valid targets and for periodically checking valid states while shooting.
    public abstract bool IsValidTarget(SchoolAgent agent, Child child);

    //
    // Lifecycle functions. The StartZap() function kicks off an animation and then calls Zap(), after which EndZap() is called.
    //

    public void StartZap(SchoolAgent agent, Child child) {
        this.agent = agent;
        if(SpecialZapStartCondition()) {
            this._child = child;
            
            agent.currentTask = new AI.ZapAI(agent, child);
            
            StartAnimation();
            agent.StartCoroutine(PrepareToZap());
            SpecialStart();
        } else {
            SpecialZapFail();
        }
    }

    protected virtual void SpecialStart() {}

    // Some task-specific condition for whether or not we're good to continue our zap.
    // This will primarily be used to check that an 'untargetable' child isn't in the middle of an untargetable action.
    protected bool SpecialZapStillOK() {
        return agent != null && childExists && IsValidTarget(agent, _child);
    }

    // Do whatever to start the zap animation. After this is over Zap() will be called.
    protected abstract void StartAnimation();

    // Do whatever needs to happen to stop the zapping (visually). This ends the Persisting zap.
    protected abstract void EndZap();

    // Just build the beam, doesn't start any iterative calls.
    protected abstract void BuildZapBeam();

    // Invoke whatever should be invoked to update system state. This is called 0.25 seconds into the zap.
    protected abstract void ZapEffect();

    // Looks up what type of entry to retrieve.
    protected abstract string GetLookupPrefix();

    protected abstract string getLookUp();

    public abstract string getSpriteName();
    
    //
    // Helper functions
    //

    private void Zap() {
        ZapUI();
        ZapEffect();
        // Retrieve that message, if they are still being selected!
        if(PanelManager.instance.childMouseover.gameObject.activeSelf) {
            PanelManager.instance.childMouseover.SetZapMessage(agent.ui);
        }
    }

    private void ZapUI() {
        BuildZapBeam();
        agent.StartCoroutine(PersistZap());
    }

    /**
     * Used to buffer before initially zapping. The intention being that the zaps are performed on an interval instead of 'as quickly as you gain resources'.
     */
    IEnumerator PrepareToZap() {
        yield return new WaitForSeconds(0.25f);
        if(childExists && IsValidTarget(agent, child)) {
            Zap();
        } else {
            EndZap();
        }
    }

    /**
     * Used to persist the zap before ending it.
     */
    IEnumerator PersistZap() {
        yield return new WaitForSeconds(1.5f);
        EndZap();
    }

    //
    // Required Zap subclass methods.
    //

    public string getExplanation() {
        return(Localizer.LookUp(GetLookupPrefix() + "_" + getLookUp() + "_explanation"));
    }

    public string getName() {
        return(Localizer.LookUp(GetLookupPrefix() + "_" + getLookUp() + "_name"));
    }

    public abstract string GetSuccessMessage();

    //
    // Handling delay messaging for failures and lack of success/need to retry.
    //

    // Positioning of the laser. Used to help resolve issues with line-of-sight.
    // No idea what happens if you call this when you don't need to.
    // Also no idea if this is actually ok to be the _correct_ one to use for invalid cases.
    // Probably not, if we ever managed to do multiple laserBones at the same time.
    private Vector3 GetTargeterPosition() {
        if(agent == null || agent.gameObject == null || !agent.gameObject.activeSelf) {
            return(Vector3.zero);
        }
        return(GetSpecialTargeterPosition());
    }

    protected abstract Vector3 GetSpecialTargeterPosition();
    protected abstract string GetSpecialFailureMessage(Child target);
    protected abstract string GetCannotMessage();

    public virtual string GetFailureMessage(Child target) {
        if(Physics.Linecast(GetTargeterPosition(), target.childUI.laserLinecastPos.position)) {
            return(GetCannotMessage() + " (" + Localizer.LookUp("zapper_no_los") + ")");
        }
        return GetCannotMessage() + " (" + GetSpecialFailureMessage(target) + ")";
    }
}
