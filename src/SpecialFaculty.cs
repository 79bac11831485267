/*
 * Base for named staff members. OnEnable plays the appear effect, moves the agent to its spawn
 * point and runs school-open behavior, and Setup stores name, gender and marital status. Unique
 * IDs are always 0 and Equals matches by runtime type, so each staff type is handled as a single
 * instance.
 */
using UnityEngine;

[RequireComponent(typeof(ExtentsDisintegrationEffect))]
[RequireComponent(typeof(AppearCenterOutEffect))]
public abstract class SpecialFaculty : SchoolAgent
{
    public Gender gender;

    protected string myName;

    private MarriageState marriageState;

    private AppearCenterOutEffect spawnEffect;

    public abstract string GetJobTitle();

    public abstract string GetSpriteName();

    public abstract SpecialFacultyType GetSpecialFacultyType();

    public abstract Vector3 GetSpawnPosition();

    protected abstract string GetUniqueTag();

    public enum SpecialFacultyType
    {
        gymCoach,
        librarian,
        policeOfficer,
        vicePrincipal
    }

    public abstract void Hire();

    protected abstract void OnSchooolOpen();

    protected override void OnEnable()
    {
        spawnEffect = GetComponent<AppearCenterOutEffect>();
        spawnEffect.reverse = false;
        spawnEffect.StartEffect();

        // Placed at the spawn point before base.OnEnable and OnSchooolOpen run.
        transform.position = GetSpawnPosition();
        base.OnEnable();
        OnSchooolOpen();
    }

    public virtual void Setup(string myName, Gender gender)
    {
        // Draws a random marital status when the caller supplies none.
        MarriageState marriageState = Util.GetRandomMaritalStatus();
        Setup(myName, gender, marriageState);
    }

    public virtual void Setup(string myName, Gender gender, MarriageState marriageState)
    {
        this.myName = myName;
        this.gender = gender;
        this.marriageState = marriageState;
        uniqueID = GetUniqueID();
    }

    protected virtual string GetHonorific()
    {
        string honorific;
        // Male gets mr, other non-female genders get mx, and a female gets miss, mrs or ms by
        // marital status; any other female marital state returns the text ERROR.
        if (gender == Gender.m)
        {
            honorific = Localizer.LookUp("mr") + " ";
        }
        else if (gender == Gender.f)
        {
            if (marriageState == MarriageState.miss )
            {
                honorific = Localizer.LookUp("miss") + " ";
            }
            else if (marriageState == MarriageState.mrs)
            {
                honorific = Localizer.LookUp("mrs") + " ";
            }
            else if (marriageState == MarriageState.ms)
            {
                honorific = Localizer.LookUp("ms") + " ";
            }
            else
            {
                honorific = "ERROR";
            }
        }
        else
        {
            honorific = Localizer.LookUp("mx") + " ";
        }
        return honorific;
    }

    protected sealed override bool isInCorrectClassroom()
    {
        // Staff are never counted as being in the correct classroom.
        return false;
    }

    public sealed override string getName()
    {
        return GetHonorific() + myName;
    }

    protected sealed override string GetTag()
    {
        var retVal = GetUniqueTag();
        // Male gets one suffix and every other gender the other, so the save keys depend on
        // gender.
        if (gender == Gender.m)
        {
            retVal += "Alter";
        }
        else
        {
            retVal += "Watkins";
        }
        return retVal;
    }

    public string GetTagPublic()
    {
        return GetTag();
    }

    public sealed override int GetUniqueID()
    {
        return 0;
    }

    public override void Save()
    {
        base.Save();
        // Keys join the unique tag, gender suffix, ID 0 and field name; "isMarried" holds the
        // MarriageState as an int.
        var tag = GetTag() + uniqueID.ToString();
        ES2.Save(gender, GetPath(tag + "gender"));
        ES2.Save((int) marriageState, GetPath(tag + "isMarried"));
        ES2.Save(myName, GetPath(tag + "myName"));
    }

    public override void Load(int id)
    {
        base.Load(id);
        // GetTag runs before gender is loaded, so the key uses the gender already on the object.
        var tag = GetTag() + id.ToString();
        gender = ES2.Load<Gender>(GetPath(tag + "gender"));
        marriageState = (MarriageState) ES2.Load<int>(GetPath(tag + "isMarried"));
        myName = ES2.Load<string>(GetPath(tag + "myName"));
    }

    public virtual void Fire()
    {
        // Overrides such as the librarian's call this first.
        PanelManager.instance.pinPanel.RemoveEntry(this);

    }

    public override bool Equals(SchoolAgent agent)
    {
        // Any two staff objects of the same concrete class count as equal.
        if (agent is SpecialFaculty)
            return agent.GetType().Equals(GetType());
        return false;
    }
}
