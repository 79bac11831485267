using UnityEngine;

//The type of button we're dealing with
public enum LedgerButtonType { hireTeachers, schoolQuests, pin, students, teachers, specialFaculty, budget, dailyReport}

//What kind of "Mrs," "Mr," "Ms," they're affiliated with
public enum MarriageState { mr, mrs, miss, ms }
