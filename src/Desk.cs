/*
 * A desk holds one student per block A to E and saves and restores that schedule through Easy
 * Save, keyed by its uniqueID. Desks register with DeskManager on start, and ClassWarfare fills
 * the students map through the classrooms and clears it with unenroll. The owning classroom is
 * found by searching every classroom's desk list. A book is shown at class start when the student
 * seated for the current block is in class.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class Desk : MonoBehaviour 
{
    public Dictionary<Block, Student> students = new Dictionary<Block, Student>();
    public Classroom classroom
    {
        get
        {
            // Searched on every access; null when no classroom lists this desk.
            return SchoolRoomManager.instance.classrooms.FirstOrDefault(c => c.desks.Contains(this));
        }
    }
    public Transform pineappleSeat;
    public Transform chairSeat;
    public List<GameObject> books = new List<GameObject>();

    public int uniqueID;

    void Start()
    {
        DeskManager.instance.desks.Add(this);
        // Computed after this desk is added, while its own ID is still 0, so the first registered
        // desk gets 1 and each later one gets the current maximum plus one.
        uniqueID = GetUniqueID();
        // All five blocks must be keys, since unenrollFromBlock, OnClassStart and ClassWarfare
        // index the dictionary directly.
        students.Add(Block.A, null);
        students.Add(Block.B, null);
        students.Add(Block.C, null);
        students.Add(Block.D, null);
        students.Add(Block.E, null);

        // Each child collider gets a DeskFurniture so that hovering over the desk counts as
        // hovering over its classroom.
        foreach (BoxCollider c in GetComponentsInChildren<BoxCollider>())
            c.gameObject.AddComponent<DeskFurniture>();
    }

    int GetUniqueID()
    {
        return DeskManager.instance.desks.Max(d => d.uniqueID) + 1;
    }
    
    /// <summary>
    /// Clears this student from every block they hold here, hides the books and gives the student a
    /// fresh root task.
    /// </summary>
    public void unenroll(Student student)
    {
        unenrollFromBlock(Block.A, student);
        unenrollFromBlock(Block.B, student);
        unenrollFromBlock(Block.C, student);
        unenrollFromBlock(Block.D, student);
        unenrollFromBlock(Block.E, student);
        HideBook();
        student.currentTask = new AI.MetaRootTask(student);
    }

    void unenrollFromBlock(Block b, Student s)
    {
        if (students[b] != null && students[b].Equals(s))
            students[b] = null;
    }

    public void unenroll()
    {
        students[Block.A] = null;
        students[Block.B] = null;
        students[Block.C] = null;
        students[Block.D] = null;
        students[Block.E] = null;
        HideBook();
    }

    /// <summary>
    /// Shows one random book only when the student for the current block is set and in class;
    /// otherwise the books are hidden.
    /// </summary>
    public void OnClassStart()
    {
        Block block;
        TimeManager.instance.getCurrentBlock(out block);
        if (students[block] != null && students[block].isInClass)
            books[UnityEngine.Random.Range(0, books.Count)].SetActive(true);
        else
            HideBook();
    }

    public void OnClassEnd()
    {
        HideBook();
    }

    void HideBook()
    {
        foreach (GameObject b in books)
            if (b.activeSelf)
                b.SetActive(false);
    }

    /// <summary>
    /// Pineapples sit 0.25 units higher and Children 0.14 units forward along the chair; other
    /// students use the seat position unchanged.
    /// </summary>
    public Vector3 GetSeatPosition(Student student)
    {
        Vector3 pos = chairSeat.position;
        if (student is Pineapple)
            pos.y += 0.25f;
        else if (student is Child)
            pos += chairSeat.forward * 0.14f;
        return pos;
    }

    public void Save()
    {
        // The save tag is built from uniqueID, so a desk must have the same uniqueID on load for
        // its schedule to match.
        ES2.Save(GetSaveData(), GetPath() + "students");
    }

    public void Load(int id)
    {
        Dictionary<Block, int> schedule = ES2.LoadDictionary<Block, int>(GetPath() + "students");
        foreach (Block b in schedule.Keys)
        {
            // -1 marks an empty block. First throws if no loaded student has the saved ID, so
            // students must be loaded before desks.
            if (schedule[b] >= 0)
                students[b] = StudentManager.instance.students.First(s => s.uniqueID == schedule[b]);
        }
    }

    string GetPath() { return Util.saveFile + "?tag=" + "desk" + uniqueID; }

    Dictionary<Block, int> GetSaveData()
    {
        Dictionary<Block, int> data = new Dictionary<Block, int>();
        foreach (Block b in students.Keys)
        {
            if (students[b] == null)
                data.Add(b, -1);
            else
                data.Add(b, students[b].uniqueID);
        }
        return data;
    }
}
