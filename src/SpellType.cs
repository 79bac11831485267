using UnityEngine;

/// <summary>
/// The Spell of... enum type.
/// </summary>
public enum SpellType { Televiser, Memorizer, IambicSynecdoche, IronicSchenectady, Quantification, Trigonomancy, InvisibleHand, Wetereologi, Laundeyat, Covalency, ChandrasekharLimit, Aquilizer, Prereq, Punish }
