/*
 * Shows the letters S, P, Q and R one by one on a TextMesh placed at a classroom chalkboard, plays
 * crack particles, and then destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class SPQR : MonoBehaviour
{
    /// <summary>
    /// Seconds the full word stays visible after the last letter is added.
    /// </summary>
    const float extraLife = 2f;

    private TextMesh txt;
    public  ParticleSystem cracksParticles;

    List<string> spqars = new List<string>() { "S", "P", "Q", "R"};
    int count = 0;
    float duration = 0.4f;

    IEnumerator Spell()
    {
        while (count < spqars.Count)
        {
            txt.text += spqars[count];
            count++;

            yield return new WaitForSeconds(duration);
        }

        yield return new WaitForSeconds(extraLife);

        Destroy(gameObject);
    }

    /// <summary>
    /// Set must be called to start the effect, and it fetches the TextMesh before the coroutine
    /// uses it. The letters face away from the board and appear at its memorizer spot.
    /// </summary>
    public void Set(Teacher teacher, Aquilizer aquilizer)
    {
        transform.forward = -teacher.GetClassroom().chalkboard.transform.forward;
        transform.position = teacher.GetClassroom().chalkboard.memorizerSpot.transform.position;

        cracksParticles.transform.LookAt(cracksParticles.transform.position - teacher.GetClassroom().chalkboard.transform.forward);
        cracksParticles.Play();

        txt = GetComponent<TextMesh>();
        txt.color = ColorManager.History;
        // Spreads the effect duration over the four letters; for example, a 2-second effect shows
        // one letter every 0.5 seconds.
        duration = aquilizer.effect.duration / spqars.Count;

        StartCoroutine(Spell());
    }
}
