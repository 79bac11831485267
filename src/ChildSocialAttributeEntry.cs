/*
 * Attribute row for social attributes that remembers the other student in the relationship, so
 * clicking the row selects that student.
 */
using UnityEngine;

public class ChildSocialAttributeEntry : ChildAttributeEntry
{
    private Student student;
    
    public override void Set(ChildAttributes.ChildAttribute attribute)
    {
        base.Set(attribute);

        student = ((ChildAttributes.ChildSocialAttribute) attribute).other;
    }
    
    void OnClick()
    {
        if (student is Child) SchoolAgentUI.SelectChild((Child) student);
        else SchoolAgentUI.SelectPineapple((Pineapple) student);
    }
}
