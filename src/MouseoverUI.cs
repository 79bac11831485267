/*
 * Base for hover cards that follow a school agent on screen. Set stores the agent, places the card
 * at the agent's mouseover anchor and shows the agent's name, and Update keeps the card at that
 * anchor each frame.
 */
using UnityEngine;

public abstract class MouseoverUI : MonoBehaviour
{
    public UILabel txtName;
    protected SchoolAgent agent;

    public virtual void Set(SchoolAgent agent)
    {
        this.agent = agent;
        transform.position = Util.instance.transformFromWorldSpace(agent.mouseoverUIPos.position);
        gameObject.SetActive(true);
        txtName.text = agent.getName();
    }

    protected virtual void Update()
    {
        // The card hides itself once its agent is gone or inactive.
        if (agent == null || !(agent.gameObject.activeSelf))
        {
            gameObject.SetActive(false);
            return;
        }

        if (transform != null && transform.gameObject.activeSelf)
            transform.position = Util.instance.transformFromWorldSpace(agent.mouseoverUIPos.position);
    }
}
