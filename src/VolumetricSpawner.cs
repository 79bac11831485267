/*
 * Gives random spawn points inside the volume of a BoxCollider, either set through SetBoxCollider
 * or found on the same object.
 */
using UnityEngine;

public class VolumetricSpawner : MonoBehaviour
{
    protected BoxCollider _boxCollider;

    void Update()
    {
    }

    public void SetBoxCollider(BoxCollider col )
    {
        _boxCollider = col;
    }

    protected BoxCollider boxCollider
    {
        get
        {
            if (_boxCollider == null)
            {
                _boxCollider = gameObject.GetComponent<BoxCollider>();
            }
            return _boxCollider;
        }

        set
        {
        }
    }

	/// <summary>
	/// The box is centred on transform.position, with the collider's size taken as world units; the
	/// collider's centre offset and the object's rotation and scale are not applied. A size of (2,
	/// 4, 2) at the origin gives x in [-1, 1], y in [-2, 2] and z in [-1, 1].
	/// </summary>
	public Vector3 GetPosition(){	
		Vector3 originPost = transform.position;

		Vector3 bounds = boxCollider.size;

		Vector3 max = originPost + bounds / 2;


		Vector3 min = originPost - bounds / 2;

		Vector3 pos = new Vector3(Random.Range(min.x, max.x),
										Random.Range(min.y, max.y),
										Random.Range(min.z, max.z));

		return pos;
	}

    public void SpawnDropship()
    {

    }
}
