using System;
using System.Diagnostics;
using System.Windows.Forms;

/// <summary>
/// Actions des formulaire
/// </summary>
partial class MainForm
{
    // -------------------------------- Form Event
    /// <summary>
    /// Événements: Changement de langue
    /// </summary>
    protected void ApplyLanguage(PanelButton sender)
    {
        // The title is compared with entry 78 in both forms, read before the language flag flips,
        // so a title still at its default in either language counts as default.
        bool isDefaultTitle = Setup.DocumentPath.Equals(MenuStrings.Get(MenuStrings.CmdNoName, true))
            || Setup.DocumentPath.Equals(MenuStrings.Get(MenuStrings.CmdNoName, false));

        // Flipping the flag toggles between the two languages; every string fetched after this
        // line comes back in the new language.
        MenuStrings.French = !MenuStrings.French;

        try
        {
            // Opening under LocalMachine for writing needs rights the process may lack; the empty
            // catch lets the switch still apply for this session when the key is missing or access
            // is refused.
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\AlneviaDesigner\", true);
            if (key != null)
            {
                // The stored code follows the flag as flipped: true writes "fr", false writes
                // "en".
                if (MenuStrings.French)
                {
                    key.SetValue("language", "fr");
                }
                else
                {
                    key.SetValue("language", "en");
                }
                key.Close();
            }
        }
        catch
        {

        }

        // A user-chosen title is kept as is; only a default title is replaced by entry 78 in the
        // new language, and both title fields are set to it so the next switch still sees it as
        // default.
        if (isDefaultTitle)
        {
            Setup.DocumentName = MenuStrings.Get(MenuStrings.CmdNoName);
            Setup.DocumentPath = Setup.DocumentName;
        }

        // The window caption is rebuilt as title + ".alnevia - " + entry 85, e.g. "Model.alnevia
        // - <entry 85>".
        Setup.ProductTitle = MenuStrings.Get(MenuStrings.CmdProductNameAlt);
        Setup.Window.Text = Setup.DocumentName + ".alnevia - " + Setup.ProductTitle;
        // Both canvases are invalidated so text drawn on them is repainted in the new language.
        rotationKnob.Invalidate();
        setValueKnob.Invalidate();

        // UpdateDisplay runs last so it sees the new strings and the new caption.
        UpdateDisplay();

    }

    /// <summary>
    /// Indique que l'action est toujours disponible
    /// </summary>
    protected bool IsAlwaysEnabled(PanelButton sender)
    {
        return true;
    }

    /// <summary>
    /// Événements: Information
    /// </summary>
    protected void OpenInformationDocument(PanelButton sender)
    {
        try
        {
            // InstallDirectory is joined directly to "Doc\\informationAlnevia.html", so it must end
            // with a path separator. Process.Start opens the page with the shell's default handler
            // for .html; any failure is swallowed.
            Process.Start(Setup.InstallDirectory + "Doc\\informationAlnevia.html");
        }
        catch
        {

        }
    }


    /// <summary>
    /// Événements: Information
    /// </summary>
    protected bool AllowDocumentOpen(PanelButton sender)
    {
        return true;
    }

    /// <summary>
    /// Événements du form: Fermeture du formulaire
    /// </summary>
    public void Quit(PanelButton sender)
    {
        // answer stays No, and the program exits at once, unless the model has shapes with changes
        // since the last reset; then the user is asked whether to save before leaving.
        System.Windows.Forms.DialogResult answer = System.Windows.Forms.DialogResult.No;
        if (Setup.graphicsBridge.GetShapeCount() != 0)
        {
            // The change record holds one "*" per change, so a non-zero length means unsaved work.
            int wLenght = Setup.graphicsBridge.GetChangeRecord().Length;
            if (wLenght != 0)
            {
                answer = MessageBox.Show(MenuStrings.Get(MenuStrings.MsgSaveBeforeLeaving), "", System.Windows.Forms.MessageBoxButtons.YesNoCancel);
            }
        }

        if (answer == System.Windows.Forms.DialogResult.Yes)
        {
            // ClearActiveSlider runs before Application.Exit on both exit paths; ShowSaveNotice(null)
            // is added only on the Yes path.
            ClearActiveSlider();
            ShowSaveNotice(null);
            Application.Exit();
        }
        else if (answer == System.Windows.Forms.DialogResult.No)
        {
            ClearActiveSlider();
            Application.Exit();
        }
        else
        {
            // A result other than Yes or No keeps the window open and refreshes the panels.
            UpdateDisplay();
        }
    }

    /// <summary>
    /// Événements du form: Fermeture du formulaire
    /// </summary>
    protected bool CanQuit(PanelButton sender)
    {
        return true;
    }

    /// <summary>
    /// Événements: Sélection de la forme courante
    /// </summary>
    public void OnCurrentShapeChanged(PageTab tab)
    {
        // When the chosen shape is already the current one nothing is changed and only the
        // display refreshes.
        int shape = currentShape.GetValue();
        if (Setup.graphicsBridge.GetCurrentShape() == shape)
        {
            UpdateDisplay();
        }
        else
        {
            // Changing shape sets the new index, then the ready state on the preview before the
            // refresh, the same order used by the other actions here.
            Setup.graphicsBridge.SetCurrentShape(shape);
            Setup.Preview.SetDrawState(1);
            UpdateDisplay();
        }
    }

    /// <summary>
    /// Événements: Sélection de la forme courante
    /// </summary>
    public bool CanChangeCurrentShape(PageTab tab)
    {
        // The maximum is set to 0 before the real count, so the control is reset before the
        // current value is applied against the new range.
        currentShape.SetMaximum(0f);

        currentShape.SetMaximum(Setup.graphicsBridge.GetShapeCount());
        currentShape.SetScaledValue(Setup.graphicsBridge.GetCurrentShape());

        // Label text is entry 12, then "current/total", e.g. "<entry 12> 3/7".
        currentShape.SetCaption(MenuStrings.Get(MenuStrings.CmdCurrentShape) + " "
            + Setup.graphicsBridge.GetCurrentShape() + "/"
            + Setup.graphicsBridge.GetShapeCount());

        // Shape selection is enabled only while no contour is being sketched, the shape count is
        // non-zero and the view is not being dragged. The label is refreshed each time
        // availability is asked.
        return !(Setup.Preview.GetDrawState() == 2)
            && Setup.graphicsBridge.GetShapeCount() != 0
            && !Setup.Preview.IsInteracting();
    }

    /// <summary>
    /// Événements: Suppression de la forme
    /// </summary>
    public void RemoveShape(PanelButton sender)
    {
        Setup.graphicsBridge.RemoveShape();
        Setup.Preview.ResetView(false, false, false);
        Setup.Preview.SetDrawState(1);
        UpdateDisplay();
    }

    /// <summary>
    /// Événements: Suppression de la forme
    /// </summary>
    public bool CanRemoveShape(PanelButton sender)
    {
        // Removing also needs a current shape other than 0, on top of the current-shape conditions.
        return !(Setup.Preview.GetDrawState() == 2)
            && Setup.graphicsBridge.GetShapeCount() != 0
            && Setup.graphicsBridge.GetCurrentShape() != 0
            && !Setup.Preview.IsInteracting();
    }

    /// <summary>
    /// Événements: Sélection de l'opérateur
    /// </summary>
    protected void OnOperatorChanged(PageTab tab)
    {
        // The index chosen in operatorList is handed on, then the preview is set ready and the
        // panels refreshed.
        Setup.graphicsBridge.SetOperator(operatorList.GetValue());
        Setup.Preview.SetDrawState(1);
        UpdateDisplay();
    }

    /// <summary>
    /// Événements: Sélection de l'opérateur
    /// </summary>
    protected bool CanChangeOperator(PageTab tab)
    {
        // Indices 0 to 3 map to entries 44 to 47. Any other index leaves the previous text in
        // place.
        operatorList.SetScaledValue(Setup.graphicsBridge.GetOperator());
        if (operatorList.GetValue() == 0)
        {
            operatorList.SetCaption(MenuStrings.Get(MenuStrings.CmdUnion));
        }
        if (operatorList.GetValue() == 1)
        {
            operatorList.SetCaption(MenuStrings.Get(MenuStrings.CmdIntersection));
        }
        if (operatorList.GetValue() == 2)
        {
            operatorList.SetCaption(MenuStrings.Get(MenuStrings.CmdDifference1));
        }
        if (operatorList.GetValue() == 3)
        {
            operatorList.SetCaption(MenuStrings.Get(MenuStrings.CmdDifference2));
        }

        // The operator can be chosen only when the current shape is above 1 and the same preview
        // conditions hold.
        return !(Setup.Preview.GetDrawState() == 2)
            && Setup.graphicsBridge.GetCurrentShape() > 1
            && !Setup.Preview.IsInteracting();
    }

    /// <summary>
    /// Événements: Fusion
    /// </summary>
    public void Merge(PanelButton sender)
    {
        // Si la rubrique est déjà existant
        if (Setup.Panels.statusLine != null)
        {
            // Shown only when the status line exists; without it the merge still runs.
            statusLine.SetText(MenuStrings.MsgMergeWait);
        }

        Setup.graphicsBridge.ProcessPending();

        Setup.Preview.SetDrawState(1);
        UpdateDisplay();
    }

    /// <summary>
    /// Événements: Fusion
    /// </summary>
    public bool CanMerge(PanelButton sender)
    {
        // Enabled whenever no merge is running, without the preview checks used by the other
        // actions.
        return !Setup.graphicsBridge.IsBusy();
    }

    /// <summary>
    /// Événements: Sélection du groupe courant
    /// </summary>
    public bool CanChangeCurrentGroup(PageTab tab)
    {
        // The control is set up with 1 first, matching the one-based value set next.
        currentGroup.SetMinimum(1f);
        currentGroup.SetMaximum(Setup.graphicsBridge.GetGroupCount());
        // The stored index is zero-based and shown one-based: index 0 of 4 displays as "1/4".
        currentGroup.SetScaledValue(Setup.graphicsBridge.GetCurrentGroup() + 1);

        currentGroup.SetCaption(MenuStrings.Get(MenuStrings.CmdCurrentGroup) + " "
            + (Setup.graphicsBridge.GetCurrentGroup() + 1) + "/"
            + Setup.graphicsBridge.GetGroupCount());

        // Preview selection needs more than one entry; with one or none there is nothing to move
        // between.
        return !(Setup.Preview.GetDrawState() == 2)
            && Setup.graphicsBridge.GetGroupCount() > 1
            && !Setup.Preview.IsInteracting();
    }
}
