using UnityEngine;
using System.Collections;

/// <summary>
/// Adds helpers for panels that list items in NGUI grids or tables: removing children and
/// repositioning the layout.
/// </summary>
public abstract class PanelWithGrid : Panel
{

    //F: Default function for removing items from a grid
    protected IEnumerator removeFromGrid(GameObject go, UITable table)
    {
        // Detaching first matters because Destroy only takes effect at the end of the frame; a
        // child still parented would be counted by the Reposition that follows.
        go.transform.parent = null;
        Destroy(go);
        yield return new WaitForEndOfFrame();
    }

    //F: Overloaded function for removing from a grid, instead of a table
    protected IEnumerator removeFromGrid(GameObject go, UIGrid table)
    {
        go.transform.parent = null;
        Destroy(go);
        yield return new WaitForEndOfFrame();
    }

    //F: Clears an out~dated grid and repositions it
    protected void ClearGrid(UIGrid grid)
    {
        foreach (var child in grid.GetChildList()) {
            // The coroutine runs up to its first yield at once, so each child is already detached
            // when Reposition is called below.
            StartCoroutine(removeFromGrid(child.gameObject, grid));
        }
        grid.Reposition();
    }

    //F: Clears an out~dated table and repositions it
    protected void ClearGrid(UITable table)
    {
        foreach (var child in table.GetChildList()) {
            StartCoroutine(removeFromGrid(child.gameObject, table));
        }
        table.Reposition();
    }

    //F: Clears out~dated table then repositions 
    protected void ClearGrid(UITable table, UIScrollView scrollView)
    {
        ClearGrid(table);
        // Resets the scroll view so the view returns to the start of the shortened list.
        scrollView.ResetPosition();
    }

    protected void Reposition(UITable table, UIScrollView scrollView)
    {
        table.Reposition();
        scrollView.ResetPosition();
    }

}
