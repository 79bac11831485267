/*
 * Holds one fruitbol player's name, gender, build, position and three three-level traits, built
 * either at random or from a Child's attributes. The nested BollerJob pairs a position type with a
 * localization key, and a static table maps each BollerJobType to its BollerJob for both
 * constructors to look up. Static helpers turn a trait into colored localized text, while
 * powerLevel sums the traits into a score from -3 to 3 that isAthlete tests. Equality compares
 * only name and traits, which the change list uses to find a child already placed in a slot.
 */
using System;
using System.Collections.Generic;
namespace Fruitbol
{
    public struct BollerStats : IEquatable<BollerStats>
    {
        /// <summary>
        /// Member order matters: WeightedRandomRoll's results 0, 1 and 2 are cast straight into
        /// this enum and the two below, so the good trait must stay at 1 and the bad one at 2.
        /// </summary>
        public enum Strength
        {
            normal,
            strong,
            weak
        }
        public enum Speed
        {
            normal,
            fast,
            slow
        }
        public enum Agility
        {
            normal,
            agile,
            clumsy
        }
        public enum BollerJobType
        {
            keyGrip,
            provost,
            flanker1,
            flanker2,
            ranger1,
            ranger2
        }

        /// <summary>
        /// Pairs the key used to build a localized job name with the position it stands for;
        /// flanker1 and flanker2, and ranger1 and ranger2, share a key, so they show the same name
        /// and differ only by jobType.
        /// </summary>
        public struct BollerJob
        {
            public string lookUpKey;
            public BollerJobType jobType;

            public BollerJob(string lookUpKey, BollerJobType jobType)
            {
                this.lookUpKey = lookUpKey;
                this.jobType = jobType;
            }

            private static BollerJob keyGrip = new BollerJob("key_grip", BollerJobType.keyGrip);
            private static BollerJob flanker1 = new BollerJob("flanker", BollerJobType.flanker1);
            private static BollerJob flanker2 = new BollerJob("flanker", BollerJobType.flanker2);
            private static BollerJob provost = new BollerJob("provost", BollerJobType.provost);
            private static BollerJob ranger1 = new BollerJob("ranger", BollerJobType.ranger1);
            private static BollerJob ranger2 = new BollerJob("ranger", BollerJobType.ranger2);

            /// <summary>
            /// Must stay below the six static instances, because static fields initialize in text
            /// order; placed above them, the table would hold default BollerJob values with null
            /// keys.
            /// </summary>
            private static Dictionary<BollerJobType, BollerJob> _jobTitles = new Dictionary<BollerJobType, BollerJob>()
        {
            { BollerJobType.keyGrip, keyGrip },
            { BollerJobType.flanker1, flanker1 },
            { BollerJobType.flanker2, flanker2 },
            { BollerJobType.provost, provost },
            { BollerJobType.ranger1, ranger1 },
            { BollerJobType.ranger2, ranger2 }
        };

            public string getName()
            {
                // Builds the key by prefix, so keyGrip looks up "fruitbol_job_key_grip".
                return Localizer.LookUp("fruitbol_job_" + lookUpKey);
            }

            public static Dictionary<BollerJobType, BollerJob> jobTitles
            {
                get { return _jobTitles; }
            }
        }

        public Strength strength;
        public Agility agility;
        public Speed speed;
        public string name;
        public BollerJob jobTitle;
        public Gender gender;
        public bool isFat;

        /// <summary>
        /// Builds a random player for the given position.
        /// </summary>
        public BollerStats(BollerJobType job)
        {
            // Every field is assigned first because a struct constructor cannot call the instance
            // method WeightedRandomRoll until all fields have values; the three traits are
            // overwritten below.
            strength = Strength.normal;
            agility = Agility.normal;
            speed = Speed.normal;
            name = String.Empty;
            gender = Gender.m;
            // About a one-in-four chance of a fat build, since the roll must exceed 0.75.
            isFat = UnityEngine.Random.Range(0f, 1f) > 0.75f;
            // Throws KeyNotFoundException only for a value outside the six listed job types.
            jobTitle = BollerJob.jobTitles[job];

            // Each roll maps 0, 1 and 2 to normal, the good trait and the bad trait, so a random
            // player is good at a trait 37.5% of the time and bad at it 12.5%.
            strength = (Strength)WeightedRandomRoll();
            agility = (Agility)WeightedRandomRoll();
            speed = (Speed)WeightedRandomRoll();

            Name randomName = NameGenerator.generate();
            name = randomName.first + " " + randomName.last;
            gender = UnityEngine.Random.Range(0, 1f) > 0.5f ? Gender.m : Gender.f;
        }

        /// <summary>
        /// Takes traits from the child's attributes instead of rolling; within each pair the good
        /// attribute is tested first, so a child tagged both Strong and Weak becomes strong.
        /// </summary>
        public BollerStats(Child child, BollerJobType job)
        {
            if (child.hasAttributeType(ChildAttributes.ChildAttributeType.Strong))
            {
                strength = Strength.strong;
            }
            else if (child.hasAttributeType(ChildAttributes.ChildAttributeType.Weak))
            {
                strength = Strength.weak;
            }
            else
            {
                strength = Strength.normal;
            }

            if (child.hasAttributeType(ChildAttributes.ChildAttributeType.Agile))
            {
                agility = Agility.agile;
            }
            else if (child.hasAttributeType(ChildAttributes.ChildAttributeType.Clumsy))
            {
                agility = Agility.clumsy;
            }
            else
            {
                agility = Agility.normal;
            }

            if (child.hasAttributeType(ChildAttributes.ChildAttributeType.Fast))
            {
                speed = Speed.fast;
            }
            else if (child.hasAttributeType(ChildAttributes.ChildAttributeType.Slow))
            {
                speed = Speed.slow;
            }
            else
            {
                speed = Speed.normal;
            }

            name = child.getName();
            jobTitle = BollerJob.jobTitles[job];
            gender = child.gender;
            isFat = child.meshData.isFat;
        }

        /// <summary>
        /// Returns localized trait text, green for the good value and light red for the bad one
        /// when colorize is set, white otherwise; a normal trait gives an empty string so nothing
        /// is shown for it. GetSpeed and GetStrength follow the same pattern.
        /// </summary>
        public static string GetAgility(BollerStats b, bool colorize)
        {
            if (b.agility == Agility.agile)
            {
                return ColorManager.ColorSomeWords(Localizer.LookUp("agile_name"), colorize ? ColorManager.Green : UnityEngine.Color.white);
            }
            else if (b.agility == Agility.clumsy)
            {
                return ColorManager.ColorSomeWords(Localizer.LookUp("clumsy_name"), colorize ? ColorManager.RedLight : UnityEngine.Color.white);
            }
            return String.Empty;
        }
        public static string GetSpeed(BollerStats b, bool colorize)
        {
            if (b.speed == Speed.fast)
            {
                return ColorManager.ColorSomeWords(Localizer.LookUp("fast_name"), colorize ? ColorManager.Green : UnityEngine.Color.white);
            }
            else if (b.speed == Speed.slow)
            {
                return ColorManager.ColorSomeWords(Localizer.LookUp("slow_name"), colorize ? ColorManager.RedLight : UnityEngine.Color.white);
            }
            return String.Empty;
        }
        public static string GetStrength(BollerStats b, bool colorize)
        {
            if (b.strength == Strength.strong)
            {
                return ColorManager.ColorSomeWords(Localizer.LookUp("strong_name"), colorize ? ColorManager.Green : UnityEngine.Color.white);
            }
            else if (b.strength == Strength.weak)
            {
                return ColorManager.ColorSomeWords(Localizer.LookUp("weak_name"), colorize ? ColorManager.RedLight : UnityEngine.Color.white);
            }
            return String.Empty;
        }

        /// <summary>
        /// Scores each trait as +1 good, 0 normal and -1 bad and sums them; for example strong,
        /// clumsy and fast give 1 - 1 + 1 = 1.
        /// </summary>
        public int powerLevel
        {
            get
            {
                int strPwr;
                switch (strength)
                {
                    case Strength.normal:
                        strPwr = 0;
                        break;
                    case Strength.strong:
                        strPwr = 1;
                        break;
                    default:
                        strPwr = -1;
                        break;
                }
                int agiPwr;
                switch (agility)
                {
                    case Agility.normal:
                        agiPwr = 0;
                        break;
                    case Agility.agile:
                        agiPwr = 1;
                        break;
                    default:
                        agiPwr = -1;
                        break;
                }
                int speedPwr;
                switch (speed)
                {
                    case Speed.normal:
                        speedPwr = 0;
                        break;
                    case Speed.fast:
                        speedPwr = 1;
                        break;
                    default:
                        speedPwr = -1;
                        break;
                }


                return strPwr + agiPwr + speedPwr;
            }
        }
        public bool isAthlete
        {
            get
            {
                // Needs a net positive score, so one good trait offset by one bad trait (score 0)
                // does not count as an athlete.
                return powerLevel > 0;
            }
        }

        // 0 == 50%
        // 1 == 37.5%
        // 2 == 12.5%
        private int WeightedRandomRoll()
        {
            // The float overload of Random.Range includes both ends, so rand lies in [0, 1];
            // thresholds are tested from the top down.
            float rand = UnityEngine.Random.Range(0f, 1f);

            if (rand > 0.5f)
            {
                return 0;
            }
            else if (rand > 0.125f)
            {
                return 1;
            }
            else
            {
                return 2;
            }
        }

        public bool Equals(BollerStats b)
        {
            // Job, gender and build are ignored, so the same child made for two positions compares
            // equal; FruitbolChangeEntry relies on this and checks the job separately.
            return b.name == name && agility == b.agility && speed == b.speed && strength == b.strength;
        }
    }
}
