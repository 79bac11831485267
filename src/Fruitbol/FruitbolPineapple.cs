/*
 * Physics fruit that bollers pick up and throw. The manager spawns it into a team slot. Throws are
 * aimed with a ballistic launch angle that is raised to clear the net. It reports hits on bollers
 * while a match is playing and becomes free to pick up once it comes to rest. A fruit that ends up
 * off both courts leaves the manager's list, asks for a replacement in the same slot and destroys
 * itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fruitbol {
    [RequireComponent(typeof(Rigidbody))]
    [RequireComponent(typeof(FruitbolPineappleUI))]
    [RequireComponent(typeof(AudioSource))]
    [RequireComponent(typeof(BoxCollider))]
    public class FruitbolPineapple : MonoBehaviour {
        /// <summary>
        /// Height of the net top; BallisticVel places its net sample point at this height.
        /// </summary>
        private const float netHeight = 1.1f;

        // where the UI mouseover appears. could be better positioned as a child of this game object, but this is fine.
        public Transform mouseoverUIPos;

        public Fruit fruit;
        public Team team;
        private int index;
        private Gym gym;

        private BoxCollider _col;

        public BoxCollider col {
            get => _col;
        }

        /// <summary>
        /// Projects the fruit onto the floor and returns the court whose bounds contain it,
        /// checking away first; null means it is off both courts.
        /// </summary>
        BoxCollider court {
            get {
                Vector3 pos = new Vector3(transform.position.x, 0, transform.position.z);
                if (gym.awayCourt.bounds.Contains(pos)) {
                    return gym.awayCourt;
                }
                if (gym.homeCourt.bounds.Contains(pos)) {
                    return gym.homeCourt;
                }
                return null;
            }
        }

        private AudioSource audioSource;
        /// <summary>
        /// The boller who last threw this fruit. It is null while the fruit rests, which makes hits
        /// inert and lets the fruit be picked up.
        /// </summary>
        private Boller thrownBy;

        private Rigidbody _rb;

        public Rigidbody rb {
            get => _rb;
        }

        void Start() {
            _rb = GetComponent<Rigidbody>();
            _col = GetComponent<BoxCollider>();
            audioSource = GetComponent<AudioSource>();
            name = fruit.id;
        }

        /// <summary>
        /// Returns a velocity of magnitude v0 toward target. The angle starts as the steep solution
        /// of the flat-ground range equation, atan((v0² + sqrt(v0⁴ − g²d²)) / (g·d)). For v0 10, g
        /// 9.81 and d 8: (100 + 62) / 78.5 ≈ 2.06, about 1.12 rad. When v0⁴ &lt; g²d² the target is
        /// out of range and 0.78 rad is used.
        /// </summary>
        Vector3 BallisticVel(Vector3 target, float v0) {
            // get gravity
            float g = Physics.gravity.magnitude;

            // find target position
            Vector3 targ = target;

            // vector from self to target
            float dist = Vector3.Distance(transform.position, targ);
            Vector3 toTarget = targ - transform.position;

            float sqrtTerm = g * (g * Mathf.Pow(dist, 2f));
            float v0_pow4 = Mathf.Pow(v0, 4f);

            float angle;
            // if not possible, we just don't do it. bollers will try again
            if (v0_pow4 < sqrtTerm) angle = 0.78f;
            else {
                angle = Mathf.Atan((
                        Mathf.Pow(v0, 2f) + Mathf.Sqrt(v0_pow4 - sqrtTerm)
                    ) / (g * dist)
                );

                // raycast between the pineapple and the target
                int mask = 1 << LayerMask.NameToLayer("Walls");
                Vector3 dir = targ - transform.position;

                RaycastHit hitInfo;
                // hit a wall
                if (Physics.Raycast(transform.position, dir, out hitInfo, dist, mask) && hitInfo.collider.gameObject.name == "net") {
                    Vector3 wallPos = new Vector3(hitInfo.point.x, netHeight, hitInfo.point.z);
                    float d_net = Vector3.Distance(transform.position, wallPos);

                    // check angle for given wall
                    GetAngle(ref angle, 1.0f, v0, d_net);
                } else {
                    angle = 0.1f;
                }
            }

            // flatten target vector & apply angle
            targ = toTarget;
            // The vertical part is replaced by dist·tan(angle), so the target's own height
            // difference is dropped. Normalizing and scaling by v0 keeps the speed fixed.
            targ.y = dist * Mathf.Tan(angle);
            // return velocity
            return v0 * targ.normalized;
        }

        /// <summary>
        /// Raises theta in 0.01 steps until getPositionAtNet gives at least 1. If theta reaches 90
        /// degrees, the loop stops with theta set to 10 degrees.
        /// </summary>
        private void GetAngle(ref float theta, float netHeight, float v0, float d_net) {
            bool gaveUp = false;
            while (getPositionAtNet(theta, v0, d_net) < 1 && !gaveUp) {
                theta += 0.01f;
                if (theta >= 90 * Mathf.Deg2Rad) {
                    gaveUp = true;
                    // give it a placeholder value
                    theta = 10f * Mathf.Deg2Rad;
                }
            }
        }

        // get the position of the pineapple at the net, given time and launch angle
        float getPositionAtNet(float theta, float v0, float d_net) {
            // Height above the launch point after d_net of travel: d·tanθ − g·d² / (2(v0·cosθ)²).
            // For θ 0.1, v0 10 and d 4: 0.40 − 157 / 198 ≈ −0.39. That is below 1, so GetAngle
            // keeps raising the angle.
            return d_net * (Mathf.Tan(theta)) - Physics.gravity.magnitude * Mathf.Pow(d_net, 2) / (2 * Mathf.Pow(v0 * Mathf.Cos(theta), 2));
        }

        /// <summary>
        /// Speed is 12 for strong, 10 for normal and 8 for anything else. The collider is resized
        /// before the velocity is applied.
        /// </summary>
        public void Launch(Boller thrower, Vector3 target, BollerStats.Strength strength) {
            thrownBy = thrower;
            transform.LookAt(target);

            float velocity;
            if (strength == BollerStats.Strength.normal) velocity = 10;
            else if (strength == BollerStats.Strength.strong) velocity = 12;
            else velocity = 8;

            SetColliderSize(strength);

            _rb.velocity = BallisticVel(target, velocity);
            
            audioSource.Play();
        }

        /// <summary>
        /// Hits count only while playing. The thrower is passed along, or null for a fruit that was
        /// at rest.
        /// </summary>
        void OnCollisionEnter(Collision col) {
            if (FruitbolManager.instance.gameState != FruitbolManager.GameState.playing) return;

            Boller hit = col.gameObject.GetComponent<Boller>();

            if (hit != null) {
                if (FruitbolDebug.fruitbolDebug) {
                    Debug.Log("collision with: " + hit.getName() + (thrownBy == null ? " (inert)" : " (thrown by: " + thrownBy.getName() + ")"));
                }
                hit.HitByPineapple(this, thrownBy);
            }
            if (_col.size.x <= 0.6f) {
                // resize the collider
                SetColliderSize(BollerStats.Strength.normal);
            }
        }

        /// <summary>
        /// Runs right after Instantiate and before Start, which names the object from fruit.id.
        /// index keeps the slot so a respawn returns to it.
        /// </summary>
        public void Init(Team team, int count) {
            gym = FindObjectOfType<Gym>();
            this.team = team;
            fruit = team.fruits[count];
            index = count;
        }

        /// <summary>
        /// count indexes the gym's home or away spawn array and must lie within it.
        /// </summary>
        public static Vector3 GetSpawnPos(Team team, int count) {
            Gym gym = FindObjectOfType<Gym>();

            Vector3[] spawns = team.Equals(FruitbolManager.instance.home) ? gym.fruitHomes : gym.fruitAways;
            return spawns[count];
        }

        /// <summary>
        /// Off-court fruit is replaced once it falls below the floor or stops. It is removed from
        /// the list before SpawnPineapple adds the new one, so each slot keeps a single entry.
        /// </summary>
        private void Update() {
            if (FruitbolManager.instance.gameState != FruitbolManager.GameState.playing) return;

            // can be stolen
            if (rb.velocity.magnitude < 0.1f) {
                thrownBy = null;
            }

            // outside of court, we delete the pineapple
            if (court == null) {
                if (transform.position.y < 0 || rb.velocity.magnitude < 0.1f) {
                    FruitbolManager.instance.fruits.Remove(this);
                    FruitbolManager.instance.SpawnPineapple(team, index);
                    Destroy(gameObject);
                }
            }
        }

        private void OnDestroy() {
            StopAllCoroutines();
        }

        private void OnDisable() {
            StopAllCoroutines();
        }

        /// <summary>
        /// Strong throws get the narrower 0.6 footprint; every other strength uses 1 by 1, with the
        /// height unchanged.
        /// </summary>
        private void SetColliderSize(BollerStats.Strength str) {
            if (str == BollerStats.Strength.strong) {
                _col.size = new Vector3(0.6f, 0.681769f, 0.6f);
            } else {
                _col.size = new Vector3(1f, 0.681769f, 1f);
            }
        }

        /// <summary>
        /// A fruit can be thrown only when it is on the same court as the boller and no throw of it
        /// is still moving.
        /// </summary>
        public bool CanBeThrownBy(Boller boller) {
            if (court == null) return false;
            if (!court.Equals(boller.court)) return false;
            return thrownBy == null;
        }
    }
}
