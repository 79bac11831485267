/*
 * A teacher that starts at the fixed union XP, is paid the maximum salary, and ignores Fire.
 */
using UnityEngine;

public class UnionTeacher : Teacher {
	public const int unionXP = 5;

	public override void Setup(string myName, Gender gender, SubjectType subjectType){
		_xp = unionXP;
		base.Setup(myName,gender,subjectType);
		_salary = maxSalary; //Add more money than normal thats the point
		
		
		
	}

	public override void Fire(){
		//ummm Can't be fired.
	}

}
