/*
 * Holds a tooltip object and a grade label for a hover handler whose body is empty.
 */
using UnityEngine;

public class BudgetLabelGrade : MonoBehaviour {

  public GameObject tooltip;
  public UILabel txtGrade;

  void OnHover(bool isOver) {
  }

}
