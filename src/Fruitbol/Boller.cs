/*
 * Implements a Fruitbol player agent driven by a chain of nested task classes. Init stores the
 * stats and team and starts GoToFruitbolStart, which walks to the team's start slot and then idles
 * in WaitForFruitbolGame. HitByPineapple either starts a LaunchTask aimed at a random standing
 * opponent or knocks this player out. After throwing, the player alternates between random points
 * on its own court and throwable pineapples, with GoToPointOnCourt.End choosing the next task. A
 * knocked-out player becomes a physics body, is removed from the manager's team roster and stops
 * updating.
 */
using System.Collections.Generic;
using System.Linq;
using Fruitbol;
using UnityEngine;
using AI;

namespace Fruitbol
{
    [RequireComponent(typeof(BollerUI))]
    [RequireComponent(typeof(Rigidbody))]

    public class Boller : SchoolAgent
    {

        #region child classes
        public class GoToFruitbolStart : AI.MoveTask
        {
            public GoToFruitbolStart(SchoolAgent agent)
            : base(agent)
            {
                // Start is called from the constructor, so creating the task also begins it.
                Start();
            }

            Boller boller { get { return (Boller)agent; } }

            protected override Vector3 GetDestination()
            {
                // The job type's enum value indexes the start-position array. Gym builds 6 slots
                // per side, so job values must stay below 6.
                int courtIndex = (int)boller.stats.jobTitle.jobType;

                bool isHome = boller.isHomeTeam;
                Vector3[] courtArray = isHome ? FruitbolManager.instance.gym.bollerHomes : FruitbolManager.instance.gym.bollerAways;
                return courtArray[courtIndex];

            }

            protected override void End()
            {
                boller.moveState = MoveState.normal;
                // Leaving the pending state here raises GetMaxSpeed from its pending rate, and the
                // player then waits idle.
                agent.currentTask = new WaitForFruitbolGame(agent);
            }
        }

        public class WaitForFruitbolGame : AI.IdleTask
        {
            public WaitForFruitbolGame(SchoolAgent agent) : base(agent) { }

            protected override void End()
            {
                // Each time the idle task ends it is replaced by a fresh one, so the player keeps
                // waiting until something else, such as HitByPineapple, assigns currentTask.
                agent.currentTask = new WaitForFruitbolGame(agent);
            }
        }

        public class LaunchTask : AI.IdleTask
        {
            FruitbolPineapple pineappple;

            public LaunchTask(SchoolAgent agent, FruitbolPineapple pineappple) : base(agent, 1f)
            {
                this.pineappple = pineappple;
                Launch();
            }

            Boller boller { get { return (Boller)agent; } }

            void Launch()
            {
                Team otherTeam = boller.isHomeTeam ? FruitbolManager.instance.away : FruitbolManager.instance.home;
                Dictionary<BollerStats.BollerJobType, Boller> bollers = FruitbolManager.instance.bollers[otherTeam];
                // Targets come from the opposing roster's keys, and KO removes entries from that
                // roster.
                BollerStats.BollerJobType[] ids = FruitbolManager.instance.bollers[otherTeam].Keys.ToArray();
                // If the opposing roster is empty, nothing is thrown, and the task still runs to
                // End.
                if (ids.Length > 0)
                {
                    BollerStats.BollerJobType targetJob = ids[Random.Range(0, ids.Length)];
                    Vector3 targetPos = bollers[targetJob].transform.position;
                    if (bollers[targetJob].isKO)
                    {
                        Debug.LogError(boller.getName() + " is targetting " + bollers[targetJob].getName() + " who is KO'd");
                    }
                    if (pineappple != null)
                    {
                        // The throwing state lasts until End sets it back to normal.
                        boller.moveState = MoveState.throwing;
                        boller.animator.SetTrigger("throw");
                        // The player's strength stat is passed to the pineapple's Launch along
                        // with the target position.
                        pineappple.Launch(boller, targetPos, boller.stats.strength);
                    }
                }
            }

            protected override void End()
            {
                if (boller.isKO) return; // KO'd and throwing pineapple after the whistle blows - don't move!
                boller.moveState = MoveState.normal;
                // After a throw the player starts wandering its own court.
                boller.currentTask = new GoToRandomCourt(boller);
            }
        }

        public abstract class GoToPointOnCourt : AI.MoveTask
        {
            public GoToPointOnCourt(SchoolAgent agent) : base(agent)
            {
                Start();
            }

            protected Boller boller { get { return (Boller)agent; } }

            protected sealed override void End()
            {
                // The scene is searched on every End, and a pineapple counts as available if
                // CanBeThrownBy accepts this player.
                bool pineappleAvailable = Object.FindObjectsOfType<FruitbolPineapple>().FirstOrDefault(p => p.CanBeThrownBy(boller)) != null;
                if (pineappleAvailable)
                {
                    // End is sealed, so both subclasses share this rule: head for a pineapple if
                    // one is throwable, otherwise go to another random point.
                    agent.currentTask = new GoToPineapple(agent);
                }
                else
                {
                    agent.currentTask = new GoToRandomCourt(agent);
                }
            }
        }

        public class GoToRandomCourt : GoToPointOnCourt
        {
            public GoToRandomCourt(SchoolAgent agent)
            : base(agent)
            {
                Start();
            }

            protected sealed override Vector3 GetDestination()
            {
                Vector3 randomPosition = boller.court.bounds.randomPoint();
                return randomPosition;
            }
        }

        public class GoToPineapple : GoToPointOnCourt
        {
            public GoToPineapple(SchoolAgent agent) : base(agent)
            {
                Start();
            }

            protected override Vector3 GetDestination()
            {
                // This subclass is only chosen after End found at least one throwable pineapple,
                // and the search runs again here to pick one at random.
                FruitbolPineapple[] pines = Object.FindObjectsOfType<FruitbolPineapple>().Where(p => p.CanBeThrownBy(boller)).ToArray();
                return pines[Random.Range(0, pines.Length)].transform.position;
            }
        }

        #endregion child classes

        internal enum MoveState
        {
            pending,
            normal,
            dodging,
            throwing
        }

        public bool isKO = false;
        /// <summary>
        /// Players start as pending, which GetMaxSpeed caps at 2 until they reach their start spot.
        /// </summary>
        internal MoveState moveState = MoveState.pending;

        public BollerStats stats;
        public Team team;

        public BoxCollider court
        {
            get
            {
                if (isHomeTeam)
                {
                    return FruitbolManager.instance.gym.homeCourt;
                }
                else
                {
                    return FruitbolManager.instance.gym.awayCourt;
                }
            }
        }

        public bool isHomeTeam
        {
            get
            {
                return team.Equals(FruitbolManager.instance.home);
            }
        }

        private Rigidbody rbody;

        protected override void Start()
        {
            base.Start();
            rbody = GetComponent<Rigidbody>();
            rbody.detectCollisions = true;
            rbody.mass = 0.1f;
            // The body starts kinematic with no gravity, and only KO turns physics on.
            ToggleRigidBody(false);
            name = getName();
        }

        void ToggleRigidBody(bool isOn)
        {
            rbody.isKinematic = !isOn;
            rbody.useGravity = isOn;
        }

        public void Init(BollerStats stats, Team team)
        {
            this.stats = stats;
            this.team = team;
            // The task chain starts here, not in startAI, so a player does nothing until Init is
            // called.
            FruitbolAIStart();
        }

        public override string getName()
        {
            return stats.name;
        }

        protected override bool isInCorrectClassroom()
        {
            return false;
        }

        protected override string GetTag()
        {
            return "boller";
        }

        public override int GetUniqueID()
        {
            // Every player returns 0 here, which is why Equals also compares names.
            return 0;
        }

        protected override SchoolEventType eventICareAboutAtSchoolOpen()
        {
            return SchoolEventType.SchoolOpen;
        }

        protected override float GetMaxSpeed()
        {
            float speed;
            // Worked speeds: pending is 2, fast is 6 (12 when dodging), slow is 4 (8 when
            // dodging), and any other speed is 2 (4 when dodging).
            if (moveState == MoveState.pending)
            {
                speed = 2;
            }
            else
            {
                // set speed
                if (stats.speed == BollerStats.Speed.fast)
                {
                    speed = 6;
                }
                else if (stats.speed == BollerStats.Speed.slow)
                {
                    speed = 4;
                }
                else
                {
                    speed = 2;
                }
                if (moveState == MoveState.dodging)
                {
                    speed *= 2;
                }
            }
            return speed;
        }

        /// <summary>
        /// Left empty so that the base AI start does not begin a school task chain for players.
        /// </summary>
        public override void startAI() { }

        void FruitbolAIStart()
        {
            currentTask = new GoToFruitbolStart(this);
        }

        #region Boring AI stuff
        protected override void LateUpdate()
        {
            // Base LateUpdate is skipped for inactive or knocked-out players and once the match is
            // done.
            if (gameObject == null || !gameObject.activeSelf || isKO || FruitbolManager.instance.done)
            {
                return;
            }
            base.LateUpdate();
        }
        #endregion bollerAI

        #region What happens when you get mega-uppercutted?!!

        public void HitByPineapple(FruitbolPineapple p, Boller thrower)
        {
            // Hits only count while the game state is playing.
            if (FruitbolManager.instance.gameState != FruitbolManager.GameState.playing) return;
            if (!isKO)
            {
                // pineapple was not thrown yet!
                if (thrower == null || thrower.team.Equals(team))
                {
                    currentTask = new LaunchTask(this, p);
                }
                else
                {
                    float dodgePercent;
                    if (stats.agility == BollerStats.Agility.agile)
                    {
                        // 40 percent chance of dodging leg sweep
                        dodgePercent = .4f;
                    }
                    else if (stats.agility == BollerStats.Agility.normal)
                    {
                        // 25 percent chance of dodging leg sweep
                        dodgePercent = .25f;
                    }
                    else
                    {
                        // Any other agility dodges 10% of the time.
                        dodgePercent = .1f;
                    }
                    // For example, an agile player drawing 0.3 (below 0.4) dodges and throws the
                    // same pineapple back, while a draw of 0.5 means a KO.
                    if (Random.Range(0f, 1f) < dodgePercent)
                    {
                        if (FruitbolDebug.fruitbolDebug) Debug.Log(getName() + " dodges!");
                        currentTask = new LaunchTask(this, p);
                    }
                    else
                    {
                        if (FruitbolDebug.fruitbolDebug) Debug.Log(getName() + " KO!");
                        // The pineapple's rigidbody is passed so that KO can copy its velocity
                        // onto this player.
                        KO(p.rb);
                    }
                }
            }
        }

        protected override void Update()
        {
            // Once knocked out, or when the match or scenario is done, the player gets no further
            // updates.
            if (isKO || FruitbolManager.instance.done || Scenario.ScenarioManager.currentScenario.isDone) return;
            // Falling below y = -1 counts as a KO, with no velocity copied.
            if (transform.position.y < -1)
            {
                KO(null);
            }
            else
            {
                Decelerate();
                base.Update();
            }
        }

        void Decelerate()
        {
            if (nav.hasPath)
            {
                // Within 2 units of the path's end the acceleration rises from 12 to 50, so the
                // agent slows down sooner near its target.
                if (nav.remainingDistance < 2)
                {
                    nav.acceleration = 50;
                }
                else
                {
                    nav.acceleration = 12;
                }
            }
        }

        void KO(Rigidbody pineapple)
        {
            // This guard ensures the KO effects run only once per player.
            if (isKO) return;
            ToggleRigidBody(true);
            if (pineapple != null)
            {
                rbody.velocity = pineapple.velocity;
            }
            Stop();
            isKO = true;
            nav.enabled = false;
            animator.Stop();
            PanelManager.instance.fruitbolStatusUI.Set();
            // Removing the player from the roster drops them from the scoreboard count in SetScore
            // and from the target pool in LaunchTask.
            FruitbolManager.instance.bollers[team].Remove(stats.jobTitle.jobType);
            FruitbolManager.instance.gym.SetScore();
            FruitbolManager.instance.DoImpact(this);
        }
        #endregion

        public override bool Equals(SchoolAgent agent)
        {
            // Because GetUniqueID is always 0, the name comparison is what tells players apart.
            return base.Equals(agent) && agent.getName() == getName();
        }

    }
}
