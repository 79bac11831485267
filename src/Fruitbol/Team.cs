using System;
using System.Collections.Generic;

namespace Fruitbol
{
    /// <summary>
    /// One side of a match: a school, one boller per job and the fruit it starts with. Two teams
    /// are equal when they play for the same school; home and away never share one.
    /// </summary>
    public struct Team : IEquatable<Team>
    {
        /// <summary>
        /// Fruit slots per side, as many as the gym's fruit start positions.
        /// </summary>
        public const int numFruits = 3;

        public School school;
        public Dictionary<BollerStats.BollerJobType, BollerStats> bollers;
        public Fruit[] fruits;

        /// <summary>
        /// The player's team: the chosen students, keyed by their jobs, and the chosen fruit.
        /// </summary>
        public Team(BollerStats[] children, Fruit[] pineapples)
        {
            school = Scenario.ScenarioManager.currentScenario.GetSchool();
            bollers = new Dictionary<BollerStats.BollerJobType, BollerStats>();
            foreach (BollerStats b in children)
            {
                bollers[b.jobTitle.jobType] = b;
            }
            fruits = pineapples;
        }

        /// <summary>
        /// A rival team: a random boller for every job and random fruit.
        /// </summary>
        public Team(School away)
        {
            school = away;
            bollers = new Dictionary<BollerStats.BollerJobType, BollerStats>();
            foreach (BollerStats.BollerJobType job in Enum.GetValues(typeof(BollerStats.BollerJobType)))
            {
                bollers.Add(job, new BollerStats(job));
            }
            fruits = new Fruit[numFruits];
            for (int i = 0; i < numFruits; i++)
            {
                fruits[i] = new Fruit(true);
            }
        }

        public string GetName()
        {
            return school.team;
        }

        public bool Equals(Team team)
        {
            return school.Equals(team.school);
        }
    }
}
