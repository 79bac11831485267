/*
 * One grade record holding subject, grade, block and teacher as plain values, so the struct keeps
 * no object references.
 */
using UnityEngine;

/*
 * This script contains the data structure used to represent an orderly trend of subject, and block/grade given.
 */

/*See the GradePage and scripts which call GradePage to see how this is used.*/
public struct GradeData
{
	/*The subject this grade was given to.*/
	public SubjectType subjectType;
	/*The grade given. May change to be based on percentage in the future, rather than letter value.*/
	public int grade;
	/*The block the grade is given to. Can lookup the block to get the style of 'tag:value' we usually see in grade pages and such.*/
	public int _block;
	/*Teacher. This might be a way certain events cause rivalries involving students with grades and the like - such as a student who is close to you
	 * complaining over getting a lower grade. The player ideally may switch to viewing grades for each teacher.*/
	public int teacher;

	#region Constructors
	public GradeData( SubjectType subjectType, int grade, int block, Teacher teacher )
	{
		this.subjectType = subjectType;
		this.grade = grade;
		// The block is stored as an int and cast back to the Block enum by the block property.
		_block = block;
		// Only the teacher's uniqueID is kept; the second constructor takes that id directly.
		this.teacher = teacher.uniqueID;
	}
	public GradeData( SubjectType subjectType, int grade, int block, int teacher )
	{
		this.subjectType = subjectType;
		this.grade = grade;
		_block = block;
		// Stores the id as given, without checking it against any teacher.
		this.teacher = teacher;
	}
	#endregion

	/*Shortcut for getting the block as an enum.*/
	public Block block{ get{ return (Block)_block; } }
}
