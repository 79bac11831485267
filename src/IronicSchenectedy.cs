using UnityEngine;
using System.Collections;

/// <summary>
/// The Ironic Schenectady spell on a teacher: its book prop is shown for duration seconds when the
/// spell is cast, and hidden again at the end or on a forced end.
/// </summary>
public class IronicSchenectedy : SpellAnimation
{
    public IronicBook book;
    public float duration = 3f;

    public void IronicShenectedy_StartEffect()
    {
        StopAllCoroutines();
        StartCoroutine(ShowBook());
    }

    private IEnumerator ShowBook()
    {
        if (book != null) book.gameObject.SetActive(true);
        yield return new WaitForSeconds(duration);
        if (book != null) book.gameObject.SetActive(false);
    }

    protected override void ForceEnd(SchoolEvent e)
    {
        StopAllCoroutines();
        if (book != null) book.gameObject.SetActive(false);
    }
}
