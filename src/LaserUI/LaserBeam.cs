/*
 * Draws a straight two-point beam from the teacher's laser anchor to the child's and keeps it
 * aimed each frame. Set wires up both ends, plays the laser sound, lets the subclass initialise
 * through StartStuff and starts a three-second lifetime. Update re-aims and calls UpdateStuff
 * until the child is gone or inactive, at which point the beam destroys itself.
 */
using UnityEngine;
using System.Collections;
using Lasers;

namespace LaserUI
{
    [RequireComponent(typeof(LineRenderer))]
    public abstract class LaserBeam : MonoBehaviour
    {
        private Child _child;
        private Teacher _teacher;

        protected Child child { get { return _child; } }
        protected Teacher teacher { get { return _teacher; } }

        protected LineRenderer lineRenderer;

        protected Vector3 startPosition { get { return _teacher.ui.laserPosition.position; } }
        protected Vector3 endPosition { get { return _child.ui.laserPosition.position; } }

        protected abstract void StartStuff();
        protected abstract void UpdateStuff();

        public abstract LaserType GetLaserType();

        void Awake()
        {
            lineRenderer = GetComponent<LineRenderer>();
        }

        void Update()
        {
            // Unity's overloaded == makes destroyed objects compare equal to null, so a destroyed
            // child also ends the beam. For the same reason, Set has to run before the first
            // Update.
            if (_child == null || _child.gameObject == null || !_child.gameObject.activeSelf)
            {
                End();
                return;
            }
            // Once End has destroyed the object, or while it is inactive, no aiming or subclass
            // update happens.
            if (!gameObject.activeSelf) return;
            aimLaser();
            UpdateStuff();
        }

        private void aimLaser()
        {
            lineRenderer.SetPosition(0, startPosition);
            lineRenderer.SetPosition(1, endPosition);
        }

        public void Set(Child child, Teacher teacher)
        {
            // Teacher and child are stored first because startPosition and endPosition read them
            // inside StartStuff and aimLaser.
            _teacher = teacher;
            _child = child;

            _teacher.teacherRig.audioSource.PlayOneShot(LaserManager.instance.laserSound);

            lineRenderer.SetVertexCount(2);
            lineRenderer.transform.position = Vector3.zero;
            StartStuff();
            aimLaser();
            StartCoroutine(Exist());
        }

        public void End()
        {
            Destroy(gameObject);
        }

        private IEnumerator Exist()
        {
            // Every beam lives at most three seconds, even if the child stays valid.
            yield return new WaitForSeconds(3f);
            if (gameObject != null)
                End();
        }
    }
}
