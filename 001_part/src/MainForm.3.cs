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
    protected void ApplyLanguage(_3n8Gn9tuxiFKe0NqMOG7MB3Ha259ga_FF8Auc7COxpFseg60hz sender)
    {
        // The title is compared with entry 78 in both forms, read before the language flag flips,
        // so a title still at its default in either language counts as default.
        bool isDefaultTitle = _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.ResourceTextTwo.Equals(MenuStrings._bcBEe7tzBEn3F6HH_eb_odAyFGOtokxcDh5lDJqKwp2t6A7L1_(78, true))
            || _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.ResourceTextTwo.Equals(MenuStrings._bcBEe7tzBEn3F6HH_eb_odAyFGOtokxcDh5lDJqKwp2t6A7L1_(78, false));

        // Flipping the flag toggles between the two languages; every string fetched after this
        // line comes back in the new language.
        MenuStrings._saItuG7uF1K2rN_Boxh37kA_ro58DOtCdOnL4Fn9oGgiOBuswE = !MenuStrings._saItuG7uF1K2rN_Boxh37kA_ro58DOtCdOnL4Fn9oGgiOBuswE;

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
                if (MenuStrings._saItuG7uF1K2rN_Boxh37kA_ro58DOtCdOnL4Fn9oGgiOBuswE)
                {
                    key.SetValue("language", "fr");
                }
                else
                {
                    key.SetValue("language", "en");
                }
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
            _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.ResourceTextOne = MenuStrings._bcBEe7tzBEn3F6HH_eb_odAyFGOtokxcDh5lDJqKwp2t6A7L1_(78);
            _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.ResourceTextTwo = _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.ResourceTextOne;
        }

        // The window caption is rebuilt as title + ".alnevia - " + entry 85, e.g. "Model.alnevia
        // - <entry 85>".
        _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.ResourceTextThree = MenuStrings._bcBEe7tzBEn3F6HH_eb_odAyFGOtokxcDh5lDJqKwp2t6A7L1_(85);
        ((Control)_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.SceneBuffer).Text = _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.ResourceTextOne + ".alnevia - " + _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.ResourceTextThree;
        // Both canvases are invalidated so text drawn on them is repainted in the new language.
        MainCanvas.Invalidate();
        PreviewCanvas.Invalidate();

        // OnPageUpdate runs last so it sees the new strings and the new caption.
        OnPageUpdate();

    }

    /// <summary>
    /// Indique que l'action est toujours disponible
    /// </summary>
    protected bool AllowNavigation(_3n8Gn9tuxiFKe0NqMOG7MB3Ha259ga_FF8Auc7COxpFseg60hz sender)
    {
        return true;
    }

    /// <summary>
    /// Événements: Information
    /// </summary>
    protected void OpenInformationDocument(_3n8Gn9tuxiFKe0NqMOG7MB3Ha259ga_FF8Auc7COxpFseg60hz sender)
    {
        try
        {
            // LogDirectory is joined directly to "Doc\\informationAlnevia.html", so it must end
            // with a path separator. Process.Start opens the page with the shell's default handler
            // for .html; any failure is swallowed.
            Process.Start(_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.LogDirectory + "Doc\\informationAlnevia.html");
        }
        catch
        {

        }
    }


    /// <summary>
    /// Événements: Information
    /// </summary>
    protected bool AllowDocumentOpen(_3n8Gn9tuxiFKe0NqMOG7MB3Ha259ga_FF8Auc7COxpFseg60hz sender)
    {
        return true;
    }

    /// <summary>
    /// Événements du form: Fermeture du formulaire
    /// </summary>
    public void HandleExitDialogResult(_3n8Gn9tuxiFKe0NqMOG7MB3Ha259ga_FF8Auc7COxpFseg60hz sender)
    {
        // wRes starts at No and nothing below reassigns it, so the No branch runs unless this
        // initial value changes; the Yes and cancel branches are reached only if it does.
        System.Windows.Forms.DialogResult wRes = System.Windows.Forms.DialogResult.No;
        if (_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik._sartbkIs0qvDlMDj0BLNokDrroO8wqw03fw6urx7K9t_2318wE._bcBEf9H8eEAEJEJOh5G7LMNg84OAmdke2CGxnqNrExAlCL4HeN() != 0)
        {
            // The length is read into a local that nothing uses; only the call itself takes effect
            // here.
            int wLenght = _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik._sartbkIs0qvDlMDj0BLNokDrroO8wqw03fw6urx7K9t_2318wE._bcBAek4KGwuvzv8zyp2JqcvtCCLBNby436rr5ulu2MKFcKrFGJ().Length;
        }

        if (wRes == System.Windows.Forms.DialogResult.Yes)
        {
            // ResetLayout runs before Application.Exit on both exit paths; ShowInfoMessage(null)
            // is added only on the Yes path.
            ResetLayout();
            ShowInfoMessage(null);
            Application.Exit();
        }
        else if (wRes == System.Windows.Forms.DialogResult.No)
        {
            ResetLayout();
            Application.Exit();
        }
        else
        {
            // A result other than Yes or No keeps the window open and refreshes the page state.
            OnPageUpdate();
        }
    }

    /// <summary>
    /// Événements du form: Fermeture du formulaire
    /// </summary>
    protected bool CanHandleExit(_3n8Gn9tuxiFKe0NqMOG7MB3Ha259ga_FF8Auc7COxpFseg60hz sender)
    {
        return true;
    }

    /// <summary>
    /// Événements: Sélection de la page
    /// </summary>
    public void ApplyPageSelection(_3n8Ahhww9iFK62MuCtG7Ma2zyh89gai83c70c7C8Cy6Fwg60qc tab)
    {
        // When the chosen index equals the current page nothing is changed and only the display
        // refreshes.
        int wSelIndex = _6n9Aekt03y_h7vuCvhE7ixNOaAoa5wjrA8wda7lshuFeb8JmI9._bcBCglGwLw5sCsOOzLrj55Ng8t2a6_xK1ba6orspw7uGCL41Cs();
        if (_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik._sartbkIs0qvDlMDj0BLNokDrroO8wqw03fw6urx7K9t_2318wE._bcBADN4wwE97FEHH_6AIhyJOIdmpokxtolNembrGMz2t6hFJeL() == wSelIndex)
        {
            OnPageUpdate();
        }
        else
        {
            // Changing page sets the new index, then sets 1 on CameraCache before the refresh, the
            // same order used by the other actions here.
            _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik._sartbkIs0qvDlMDj0BLNokDrroO8wqw03fw6urx7K9t_2318wE._bcBADN4wwE97FEkH_6AIhyJOIdmp8kxtolNembrGMzMt6hFJeL(wSelIndex);
            _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.CameraCache._bcB9p9aEFd50Frmj8A6LibDHogEdDNtM1EaG10fIkpbDaGA3aO(1);
            OnPageUpdate();
        }
    }

    /// <summary>
    /// Événements: Sélection de la page
    /// </summary>
    public bool CanApplyPageSelection(_3n8Ahhww9iFK62MuCtG7Ma2zyh89gai83c70c7C8Cy6Fwg60qc tab)
    {
        // The maximum is set to 0 before the real count, so the control is reset before the
        // current value is applied against the new range.
        _6n9Aekt03y_h7vuCvhE7ixNOaAoa5wjrA8wda7lshuFeb8JmI9.SetMaximum(0f);

        _6n9Aekt03y_h7vuCvhE7ixNOaAoa5wjrA8wda7lshuFeb8JmI9.SetMaximum(_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik._sartbkIs0qvDlMDj0BLNokDrroO8wqw03fw6urx7K9t_2318wE._bcBan2Iw9usCizbjwE0LBs8p95aGlzeqdF6w61g2l5ugqaeEbO());
        _6n9Aekt03y_h7vuCvhE7ixNOaAoa5wjrA8wda7lshuFeb8JmI9.SetScaledValue(_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik._sartbkIs0qvDlMDj0BLNokDrroO8wqw03fw6urx7K9t_2318wE._bcBADN4wwE97FEHH_6AIhyJOIdmpokxtolNembrGMz2t6hFJeL());

        // Label text is entry 12, then "current/total", e.g. "<entry 12> 3/7".
        _6n9Aekt03y_h7vuCvhE7ixNOaAoa5wjrA8wda7lshuFeb8JmI9.SetPageText(MenuStrings._bcBEe7tzBEn3F6HH_eb_odAyFGOtokxcDh5lDJqKwp2t6A7L1_(12) + " "
            + _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik._sartbkIs0qvDlMDj0BLNokDrroO8wqw03fw6urx7K9t_2318wE._bcBADN4wwE97FEHH_6AIhyJOIdmpokxtolNembrGMz2t6hFJeL() + "/"
            + _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik._sartbkIs0qvDlMDj0BLNokDrroO8wqw03fw6urx7K9t_2318wE._bcBan2Iw9usCizbjwE0LBs8p95aGlzeqdF6w61g2l5ugqaeEbO());

        // Page selection is enabled only when the CameraCache state is not 2, the page count is
        // non-zero and the CameraCache flag is false. The label is refreshed each time
        // availability is asked.
        return !(_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.CameraCache._bcB9p9aEFd50Frmj8A0LibDHogEdDNtM1EaGz0fIkpbDaGA3aO() == 2)
            && _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik._sartbkIs0qvDlMDj0BLNokDrroO8wqw03fw6urx7K9t_2318wE._bcBan2Iw9usCizbjwE0LBs8p95aGlzeqdF6w61g2l5ugqaeEbO() != 0
            && !_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.CameraCache._1GOyhD4hyddfN_i51h4oAuHCuMx8zOaKhqCN08Cnvx57nOd7oa;
    }

    /// <summary>
    /// Événements: Réinitialisation de la session
    /// </summary>
    public void ResetSession(_3n8Gn9tuxiFKe0NqMOG7MB3Ha259ga_FF8Auc7COxpFseg60hz sender)
    {
        _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik._sartbkIs0qvDlMDj0BLNokDrroO8wqw03fw6urx7K9t_2318wE._Ec6B7AshFq1fJdFevmJmB8nHd8qeO0kh6fqBCoOsDx61whazKy();
        _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.CameraCache._Ec8tp9hMjBehz1BB6fifAuGnbNJ8fDH_1rfIp0C9ApB1yN8mwD(false, false, false);
        _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.CameraCache._bcB9p9aEFd50Frmj8A6LibDHogEdDNtM1EaG10fIkpbDaGA3aO(1);
        OnPageUpdate();
    }

    /// <summary>
    /// Événements: Réinitialisation de la session
    /// </summary>
    public bool CanResetSession(_3n8Gn9tuxiFKe0NqMOG7MB3Ha259ga_FF8Auc7COxpFseg60hz sender)
    {
        // Reset also needs a current index other than 0, on top of the page-selection conditions.
        return !(_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.CameraCache._bcB9p9aEFd50Frmj8A0LibDHogEdDNtM1EaGz0fIkpbDaGA3aO() == 2)
            && _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik._sartbkIs0qvDlMDj0BLNokDrroO8wqw03fw6urx7K9t_2318wE._bcBan2Iw9usCizbjwE0LBs8p95aGlzeqdF6w61g2l5ugqaeEbO() != 0
            && _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik._sartbkIs0qvDlMDj0BLNokDrroO8wqw03fw6urx7K9t_2318wE._bcBADN4wwE97FEHH_6AIhyJOIdmpokxtolNembrGMz2t6hFJeL() != 0
            && !_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.CameraCache._1GOyhD4hyddfN_i51h4oAuHCuMx8zOaKhqCN08Cnvx57nOd7oa;
    }

    /// <summary>
    /// Événements: Sélection du type
    /// </summary>
    protected void UpdateStatusText(_3n8Ahhww9iFK62MuCtG7Ma2zyh89gai83c70c7C8Cy6Fwg60qc tab)
    {
        // The index chosen in recentItems is handed on, then CameraCache is set to 1 and the page
        // refreshed.
        _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik._sartbkIs0qvDlMDj0BLNokDrroO8wqw03fw6urx7K9t_2318wE._bcBq0A7MpB9uCsl9dsd_JI8g8tt2FBaaNea6j7MqFEj7aL4C_t(recentItems._bcBCglGwLw5sCsOOzLrj55Ng8t2a6_xK1ba6orspw7uGCL41Cs());
        _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.CameraCache._bcB9p9aEFd50Frmj8A6LibDHogEdDNtM1EaG10fIkpbDaGA3aO(1);
        OnPageUpdate();
    }

    /// <summary>
    /// Événements: Sélection du type
    /// </summary>
    protected bool CanUpdateStatus(_3n8Ahhww9iFK62MuCtG7Ma2zyh89gai83c70c7C8Cy6Fwg60qc tab)
    {
        // Indices 0 to 3 map to entries 44 to 47. Any other index leaves the previous text in
        // place.
        recentItems.SetScaledValue(_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik._sartbkIs0qvDlMDj0BLNokDrroO8wqw03fw6urx7K9t_2318wE._bcBq0A7MpB9sCsl9dsd_JINg8tt2FBaaNba6j7MqFEj7CL4C_t());
        if (recentItems._bcBCglGwLw5sCsOOzLrj55Ng8t2a6_xK1ba6orspw7uGCL41Cs() == 0)
        {
            recentItems.SetPageText(MenuStrings._bcBEe7tzBEn3F6HH_eb_odAyFGOtokxcDh5lDJqKwp2t6A7L1_(44));
        }
        if (recentItems._bcBCglGwLw5sCsOOzLrj55Ng8t2a6_xK1ba6orspw7uGCL41Cs() == 1)
        {
            recentItems.SetPageText(MenuStrings._bcBEe7tzBEn3F6HH_eb_odAyFGOtokxcDh5lDJqKwp2t6A7L1_(45));
        }
        if (recentItems._bcBCglGwLw5sCsOOzLrj55Ng8t2a6_xK1ba6orspw7uGCL41Cs() == 2)
        {
            recentItems.SetPageText(MenuStrings._bcBEe7tzBEn3F6HH_eb_odAyFGOtokxcDh5lDJqKwp2t6A7L1_(46));
        }
        if (recentItems._bcBCglGwLw5sCsOOzLrj55Ng8t2a6_xK1ba6orspw7uGCL41Cs() == 3)
        {
            recentItems.SetPageText(MenuStrings._bcBEe7tzBEn3F6HH_eb_odAyFGOtokxcDh5lDJqKwp2t6A7L1_(47));
        }

        // The type can be chosen only when the current index is above 1 and the same CameraCache
        // conditions hold.
        return !(_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.CameraCache._bcB9p9aEFd50Frmj8A0LibDHogEdDNtM1EaGz0fIkpbDaGA3aO() == 2)
            && _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik._sartbkIs0qvDlMDj0BLNokDrroO8wqw03fw6urx7K9t_2318wE._bcBADN4wwE97FEHH_6AIhyJOIdmpokxtolNembrGMz2t6hFJeL() > 1
            && !_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.CameraCache._1GOyhD4hyddfN_i51h4oAuHCuMx8zOaKhqCN08Cnvx57nOd7oa;
    }

    /// <summary>
    /// Événements: Cliquer sur le bouton
    /// </summary>
    public void ResetCanvasState(_3n8Gn9tuxiFKe0NqMOG7MB3Ha259ga_FF8Auc7COxpFseg60hz sender)
    {
        // Si la rubrique est déjà existant
        if (_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.ActiveScene._3GNBq2HgyBlbIdajNIA8HEnKjk9AoEncOrugn23Ii3Fvv_Kl5i != null)
        {
            // Called only when the ActiveScene member is not null, so a canvas with no such entry
            // skips this step and still resets.
            _3GNBq2HgyBlbIdajNIA8HEnKjk9AoEncOrugn23Ii3Fvv_Kl5i._bcBEe7tsBEn3F6kH_eb_oAAyFGOt8kxcDh5KDJqKwpMt6A7L1p(96);
        }

        _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik._sartbkIs0qvDlMDj0BLNokDrroO8wqw03fw6urx7K9t_2318wE._6z6cn9aoHb7N8N9rk2fx3JlKOe3zIm1sjwbo0nL074_tLMomin();

        _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.CameraCache._bcB9p9aEFd50Frmj8A6LibDHogEdDNtM1EaG10fIkpbDaGA3aO(1);
        OnPageUpdate();
    }

    /// <summary>
    /// Événements: Cliquer sur le bouton
    /// </summary>
    public bool CanResetCanvasState(_3n8Gn9tuxiFKe0NqMOG7MB3Ha259ga_FF8Auc7COxpFseg60hz sender)
    {
        // Enabled whenever that call returns false, without the CameraCache checks used by the
        // other actions.
        return !_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik._sartbkIs0qvDlMDj0BLNokDrroO8wqw03fw6urx7K9t_2318wE._3OhB5FGgxK5JJ70zyId_6yv6q9_K7tf_aaxf5peKMlN56EJ23t();
    }

    /// <summary>
    /// Événements: Sélection de l'aperçu
    /// </summary>
    public bool ValidatePreviewEntry(_3n8Ahhww9iFK62MuCtG7Ma2zyh89gai83c70c7C8Cy6Fwg60qc tab)
    {
        // The control is set up with 1 first, matching the one-based value set next.
        _6n9AektF9BtA7vuCvhE7ixNOa58fK4jrA8wda7lshuFawIDoI9._bcBCglGw2BluCsOOzLra558g8t2a6_xD9ea6orspwbrOaL41Cs(1f);
        _6n9AektF9BtA7vuCvhE7ixNOa58fK4jrA8wda7lshuFawIDoI9.SetMaximum(_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik._sartbkIs0qvDlMDj0BLNokDrroO8wqw03fw6urx7K9t_2318wE._bcBan2Iw9usO6a_bwE0LBs8p95aGN1BKCF6w61g2l5ugqzD1HA());
        // The stored index is zero-based and shown one-based: index 0 of 4 displays as "1/4".
        _6n9AektF9BtA7vuCvhE7ixNOa58fK4jrA8wda7lshuFawIDoI9.SetScaledValue(_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik._sartbkIs0qvDlMDj0BLNokDrroO8wqw03fw6urx7K9t_2318wE._bcBOqiG7wE97FEHH_Bh3EOJOIdmpokxADtogmbrGMz2t6kzc_3() + 1);

        _6n9AektF9BtA7vuCvhE7ixNOa58fK4jrA8wda7lshuFawIDoI9.SetPageText(MenuStrings._bcBEe7tzBEn3F6HH_eb_odAyFGOtokxcDh5lDJqKwp2t6A7L1_(16) + " "
            + (_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik._sartbkIs0qvDlMDj0BLNokDrroO8wqw03fw6urx7K9t_2318wE._bcBOqiG7wE97FEHH_Bh3EOJOIdmpokxADtogmbrGMz2t6kzc_3() + 1) + "/"
            + _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik._sartbkIs0qvDlMDj0BLNokDrroO8wqw03fw6urx7K9t_2318wE._bcBan2Iw9usO6a_bwE0LBs8p95aGN1BKCF6w61g2l5ugqzD1HA());

        // Preview selection needs more than one entry; with one or none there is nothing to move
        // between.
        return !(_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.CameraCache._bcB9p9aEFd50Frmj8A0LibDHogEdDNtM1EaGz0fIkpbDaGA3aO() == 2)
            && _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik._sartbkIs0qvDlMDj0BLNokDrroO8wqw03fw6urx7K9t_2318wE._bcBan2Iw9usO6a_bwE0LBs8p95aGN1BKCF6w61g2l5ugqzD1HA() > 1
            && !_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.CameraCache._1GOyhD4hyddfN_i51h4oAuHCuMx8zOaKhqCN08Cnvx57nOd7oa;
    }
}
