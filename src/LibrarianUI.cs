/// <summary>
/// Selecting the librarian runs the shared selection, then opens the librarian panel.
/// </summary>
public class LibrarianUI : SpecialFacultyUI
{
    protected override void Select()
    {
        base.Select();
        PanelManager.instance.librarianPanel.Set();
    }
}
