using UnityEngine;

/// <summary>
/// A particle made of an object: over the run it travels from startPos to endPos (while
/// lerpPosition is set), and at the end it spawns toSpawn where it stands: all of them with
/// spawnAll, else one picked at random.
/// </summary>
public class FauxParticleEffect : UpdatingSelfTimedEffect
{
    public Vector3 startPos;
    public Vector3 endPos;
    public bool lerpPosition = true;
    public GameObject[] toSpawn = new GameObject[0];
    protected bool spawnAll = true;

    public override void StartEffect()
    {
        ModifyEffectUpdate(Travel, true);
        base.StartEffect();
    }

    private void Travel()
    {
        if (lerpPosition) transform.position = Vector3.Lerp(startPos, endPos, PercentComplete);
    }

    protected override void OnEffectEnd()
    {
        Travel();
        SpawnThings();
        base.OnEffectEnd();
    }

    protected virtual void SpawnThings()
    {
        if (toSpawn == null || toSpawn.Length == 0) return;

        if (spawnAll)
        {
            foreach (GameObject thing in toSpawn)
                Instantiate(thing, transform.position, Quaternion.identity);
        }
        else
        {
            Instantiate(toSpawn[Random.Range(0, toSpawn.Length)], transform.position, Quaternion.identity);
        }
    }
}
