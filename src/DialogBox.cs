using UnityEngine;

/// <summary>
/// A dialog box made from a template; the templates are kept in Templates.
/// </summary>
public class DialogBox : MonoBehaviour
{
    private static UITemplates<DialogBox> templates;

    public static UITemplates<DialogBox> Templates
    {
        get
        {
            if (templates == null)
            {
                templates = new UITemplates<DialogBox>();
            }
            return templates;
        }
    }
}
