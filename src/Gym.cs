/*
 * Defines the gym room for Fruitbol, holding the two courts, four spawn-area colliders and the
 * scoreboard text. Start samples random start positions once inside the fruit and player spawn
 * boxes, flattening y to 0, then disables those colliders. The player and fruit code read these
 * arrays by index. Scoreboard methods read the manager's time and team rosters, and hover and
 * click pass through to SpecialRoom only while no Fruitbol game is running.
 */
using UnityEngine;
using Fruitbol;

public class Gym : SpecialRoom
{

    public BoxCollider homeCourt;
    public BoxCollider awayCourt;

    [Header("Fruit")]
    public BoxCollider homeCourtFruit;
    public BoxCollider awayCourtFruit;
    [Header("Bollers")]
    public BoxCollider homeCourtBoller;
    public BoxCollider awayCourtBoller;

    Vector3[] _fruitHomes;
    Vector3[] _fruitAways;
    Vector3[] _bollerHomes;
    Vector3[] _bollerAways;

    [Header("Scoreboard")]
    public TextMesh txtMinute;
    public TextMesh txtSecond;
    public TextMesh txtHome;
    public TextMesh txtAway;

    [Header("Coach spawn")]
    public Transform coachSpawnPosition;

    public enum Axis
    {
        x,
        y,
        z,
    }
    public Axis longAxis
    {
        get
        {
            // Any nonzero y rotation returns x; for example, 90 degrees gives x and 0 gives z.
            if (transform.rotation.eulerAngles.y != 0)
            {
                return Axis.x;
            }
            else
            {
                return Axis.z;
            }
        }
    }

    public Vector3[] fruitHomes { get { return _fruitHomes; } }
    public Vector3[] fruitAways { get { return _fruitAways; } }
    public Vector3[] bollerHomes { get { return _bollerHomes; } }
    public Vector3[] bollerAways { get { return _bollerAways; } }

    protected override void Start()
    {
        // The type is set before base.Start so that registration uses the Gym key.
        roomType = RoomType.Gym;
        base.Start();
        _fruitAways = GetStartPositions(awayCourtFruit, Team.numFruits);
        _fruitHomes = GetStartPositions(homeCourtFruit, Team.numFruits);
        // Six slots are made per side, and GoToFruitbolStart indexes them by the player's job
        // type.
        _bollerAways = GetStartPositions(awayCourtBoller, 6);
        _bollerHomes = GetStartPositions(homeCourtBoller, 6);
        // Sampling happens before disabling, because a disabled collider reports empty bounds.
        awayCourtFruit.enabled = false;
        homeCourtFruit.enabled = false;
        awayCourtBoller.enabled = false;
        homeCourtBoller.enabled = false;
    }

    Vector3[] GetStartPositions(BoxCollider court, int count)
    {
        Vector3[] positions = new Vector3[count];
        for (int i = 0; i < positions.Length; i++)
        {
            Vector3 p = court.bounds.randomPoint();
            // Points are drawn independently with y forced to 0, so two start positions can land
            // close together.
            p.y = 0;
            positions[i] = p;
        }
        return positions;
    }

    public void SetTime()
    {
        txtMinute.text = AddAZero(FruitbolManager.instance.time.Minute);
        txtSecond.text = AddAZero(FruitbolManager.instance.time.Second);
    }

    string AddAZero (int i)
    {
        // Values 0 to 9 are padded to two digits, for example 7 becomes "07".
        if (i < 10) return "0" + i.ToString();
        return i.ToString();
    }

    public void SetScore()
    {
        // The score shown is the number of players still in each roster, since KO removes
        // knocked-out players.
        txtHome.text = FruitbolManager.instance.bollers[FruitbolManager.instance.home].Count.ToString();
        txtAway.text = FruitbolManager.instance.bollers[FruitbolManager.instance.away].Count.ToString();
    }

    public void ClearScore()
    {
        // Clears all four scoreboard fields, both scores and the time.
        txtHome.text = string.Empty;
        txtAway.text = string.Empty;
        txtMinute.text = string.Empty;
        txtSecond.text = string.Empty;
    }

    protected override SpecialFaculty.SpecialFacultyType GetSpecialFaculty()
    {
        return SpecialFaculty.SpecialFacultyType.gymCoach;
    }

    protected override void OnMouseEnter()
    {
        // During Fruitbol the gym ignores hover and click, so the coach cannot be selected through
        // the room.
        if (!FruitbolManager.instance.doingFruitbol)
        {
            base.OnMouseEnter();
        }
    }

    public override void Click()
    {
        if (!FruitbolManager.instance.doingFruitbol)
        {
            base.Click();
        }
    }
}
