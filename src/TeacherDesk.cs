/*
 * Turns on one randomly chosen book from the list at Start; an empty list would throw.
 */
using UnityEngine;
using System.Collections.Generic;
public class TeacherDesk : MonoBehaviour
{
    public List<GameObject> books = new List<GameObject>();
    void Start()
    {
        books[Random.Range(0, books.Count)].SetActive(true);
    }
}
