using System;
using System.Windows.Forms;
using System.IO;


partial class MainForm
{
	/// <summary>
	/// Clears the current scene and reloads the design named by DocumentPath, with its optional
	/// front backdrop, then refreshes the view.
	/// </summary>
	public void LoadDocument(bool reload) {
		Cursor previousCursor = null;


		// The wait cursor is set only when the scene control exists, and the same check guards
		// restoring it at the end. Lines 28 and 31 do use Window without a check, though.
		if (Setup.Window != null)
		{
			previousCursor = Setup.Window.Cursor;
			Setup.Window.Cursor = Cursors.WaitCursor;
		}

		Setup.graphicsBridge.ResetState();
		
		// The backdrop is cleared first so an image from the previous document does not stay when
		// the new one has none.
		Setup.Preview.SetImagePath( null );

		Setup.Preview.ResetView(true, true, true);

		Setup.Window.Text = Setup.DocumentName + ".alnevia - " + Setup.ProductTitle;
		// The backdrop is optional: it is loaded only when a file named after the base path with
		// "_front_alnevia.jpg" exists next to the design.
		if ( File.Exists(Setup.DocumentPath + "_front_alnevia.jpg") )
		{
			Setup.Preview.SetImagePath( Setup.DocumentPath + "_front_alnevia.jpg"  );

			Setup.Preview.SetViewMode(3);
		}

		if (Setup.Panels.statusLine != null )
		{
			statusLine.SetText(MenuStrings.MsgLoading);
			statusLine.DisplayLabel.Refresh();
		}

		// The design is read from the base path plus ".alnevia", so DocumentPath must already
		// hold the path without its extension.
		SessionReader reader = new SessionReader( Setup.DocumentPath + ".alnevia", false);

		// A length of zero is stored as -1, so a later compare against loadedChangeCount can tell an empty
		// result apart from one that was never set.
		loadedChangeCount = Setup.graphicsBridge.GetChangeRecord().Length;
		if (loadedChangeCount == 0 ) loadedChangeCount = -1;

		Setup.Preview.SetDrawState(1);
		
		UpdateDisplay();


		if ( Setup.Window != null )
		{
			Setup.Window.Refresh();
			Setup.Window.Cursor = previousCursor;
		}
	}

	protected void OpenDocument( PanelButton label ) 
	{
		ClearActiveSlider();
		OpenFileDialog dialog = new OpenFileDialog();
		dialog.Title = MenuStrings.Get(MenuStrings.CmdLoad);
		dialog.Filter = MenuStrings.Get(MenuStrings.FilterAlneviaAndImages);
		dialog.DefaultExt = "*.alnevia";
		dialog.FileName = "*.alnevia";
		dialog.RestoreDirectory = true;
		bool result = false;
		// result is always false at this point, so cancelling the dialog always returns before any
		// state is reset.
		if ( !result && dialog.ShowDialog() != DialogResult.OK ) return;
		String fileName = dialog.FileName;

		// The old state is cleared and the default name restored before the extension is checked,
		// so even an unsupported file leaves an empty untitled document.
		Setup.graphicsBridge.ResetState();

		Setup.DocumentName = MenuStrings.Get(MenuStrings.CmdNoName);
		Setup.DocumentPath = Setup.DocumentName;
		Setup.Window.Text = Setup.DocumentName + ".alnevia - " + Setup.ProductTitle;

		Setup.Preview.ResetView(true, true, true);

		Setup.Preview.SetDrawState(0);


		// Any other extension only shows a notice and falls through; an empty name is excluded so
		// a blank path gives no notice. The check is case-sensitive, so mixed case like ".Jpg" is
		// not treated as an image here.
		if (fileName != null && !fileName.EndsWith(".jpg") 
			&& !fileName.EndsWith(".jpeg") 
			&& !fileName.EndsWith(".bmp") 
			&& !fileName.EndsWith(".png") 
			&& !fileName.EndsWith(".gif") 
			&& !fileName.EndsWith(".JPG") 
			&& !fileName.EndsWith(".JPEG") 
			&& !fileName.EndsWith(".BMP") 
			&& !fileName.EndsWith(".PNG") 
			&& !fileName.EndsWith(".GIF") 
			&& !fileName.EndsWith(".alnevia") 
			&& !fileName.Equals("") ) 
		{
			MessageBox.Show( MenuStrings.Get(MenuStrings.MsgReadError));
		}

		// An image is loaded as the backdrop only, and the method returns without reading a
		// design, so the title keeps the default name set above.
		if (fileName.EndsWith(".jpg") 
			|| fileName.EndsWith(".jpeg") 
			|| fileName.EndsWith(".bmp") 
			|| fileName.EndsWith(".png") 
			|| fileName.EndsWith(".gif") 
			|| fileName.EndsWith(".JPG") 
			|| fileName.EndsWith(".JPEG") 
			|| fileName.EndsWith(".BMP") 
			|| fileName.EndsWith(".PNG") 
			|| fileName.EndsWith(".GIF")) 
		{
			Setup.Preview.SetImagePath( fileName );

			Setup.Panels.UpdateDisplay();

			Setup.Window.Invalidate();

			Setup.Preview.SetViewMode(3);
			return;
		}

		// Here result means "not a design file": anything that is not an image or ".alnevia"
		// skips the load and only refreshes the page.
		if ( !result && !fileName.EndsWith(".alnevia") ) result = true;

		if ( !result )
		{
			string name = fileName;
			// Only reached when the name ends with ".alnevia", so stripping that suffix cannot
			// underflow. For "C:\d\box.alnevia" the base path becomes "C:\d\box".
			name = name.Substring(0, name.Length - ".alnevia".Length );

			Setup.DocumentPath = name;
			Setup.DocumentName = name;

			// DocumentPath keeps the full base path for loading files, while DocumentName
			// keeps only the file part for the title. Both separators are checked, so "C:\d/box"
			// also yields "box".
			int index = name.LastIndexOf(@"\");
			if (index != -1 )
			{
				name = name.Substring(index+1, name.Length - index - 1);
				Setup.DocumentName = name;
			}

			index = name.LastIndexOf("/");
			if (index != -1 )
			{
				name = name.Substring(index+1, name.Length - index - 1);
				Setup.DocumentName = name;
			}

			Setup.Window.Text = Setup.DocumentName + ".alnevia - " + Setup.ProductTitle;

			LoadDocument(true);

			return;
		}

		UpdateDisplay();
	}

	protected bool CanOpenDocument( PanelButton label ) 
	{
		return true;
	}

	protected void UpdateDocumentState( PanelButton label, bool resetLayout ) 
	{
	}

	protected void ShowSaveNotice( PanelButton label ) 
	{
		MessageBox.Show( MenuStrings.Get(MenuStrings.MsgFeatureUnavailable));
	}

	protected bool CanSave( PanelButton label ) 
	{
		bool result = true;
		result = result && Setup.graphicsBridge.GetShapeCount() != 0;
		// Saving stays disabled while the document still has the default untitled name, even if it
		// has content.
		result = result &&  Setup.DocumentName.Equals(MenuStrings.Get(MenuStrings.CmdNoName)) != true;

		return result;
	}

	protected void ShowSaveAsNotice( PanelButton label ) 
	{
		MessageBox.Show( MenuStrings.Get(MenuStrings.MsgFeatureUnavailable));
	}


	protected bool CanSaveAs( PanelButton label ) 
	{
		bool result = true;
		result = result && Setup.graphicsBridge.GetShapeCount() != 0;

		return result;
	}

	protected void ShowExportNotice( PanelButton label ) 
	{
		MessageBox.Show( MenuStrings.Get(MenuStrings.MsgFeatureUnavailable));
	}


	protected bool CanExport( PanelButton label ) 
	{
		if (Setup.graphicsBridge.GetShapeCount() != 0 ) return true;
		return false;
	}

	/// <summary>
	/// Sets the tab text for the current export format as a side effect, so calling it just to check
	/// enabled state still updates the label.
	/// </summary>
	protected bool CanChangeExportFormat( PageTab tab ) 
	{
		// The scaled value is rounded to the nearest whole step. Values outside 0 to 10 leave
		// textId at 0, so the tab shows the text for id 0.
		int format = (int)( tab.GetScaledValue() + 0.5);

		int textId = 0;

		switch (format)
		{
			case 0: textId = MenuStrings.FormatVrml1; break;
			case 1: textId = MenuStrings.FormatVrml2; break;
			case 2: textId = MenuStrings.FormatObj; break;
			case 3: textId = MenuStrings.FormatOff; break;
			case 4: textId = MenuStrings.Format3dsAsc; break;
			case 5: textId = MenuStrings.FormatDxf; break;
			case 6: textId = MenuStrings.FormatDirectX; break;
			case 7: textId = MenuStrings.FormatStl; break;
			case 8: textId = MenuStrings.FormatX3d; break;
			case 9: textId = MenuStrings.FormatCOpenGl; break;
			case 10: textId = MenuStrings.FormatSketchup; break;
		}

		tab.SetCaption( MenuStrings.Get(textId) );

		if (Setup.graphicsBridge.GetShapeCount() != 0 ) return true;
		return false;
	}


	protected void OnExportFormatChanged( PageTab tab ) 
	{
	}


	protected void ShowEditNotice( PanelButton label ) 
	{
		MessageBox.Show( MenuStrings.Get(MenuStrings.MsgFeatureUnavailable));
	}

	protected bool CanShowEditNotice( PanelButton label ) 
	{
		if (Setup.graphicsBridge.GetShapeCount() != 0 ) return true;
		return false;
	}

	protected void ShowTipNotice( PanelButton label ) 
	{
		MessageBox.Show( MenuStrings.Get(MenuStrings.MsgFeatureUnavailable));
	}

	protected bool CanShowTipNotice( PanelButton label ) 
	{
		bool result = true;
		result = result && Setup.graphicsBridge.GetShapeCount() != 0;

		return result;
	}

	protected void ShowWarningNotice( PanelButton label ) 
	{
		MessageBox.Show( MenuStrings.Get(MenuStrings.MsgFeatureUnavailable));
	}

	protected bool CanShowWarningNotice( PanelButton label ) 
	{
		bool result = true;
		result = result && Setup.graphicsBridge.GetShapeCount() != 0;

		return result;
	}

	protected void OpenHelp( PanelButton label ) 
	{
		try {
			// Errors from starting the help page, such as a missing file or no program for it, are
			// ignored. InstallDirectory must end with a separator for this path to join correctly.
			System.Diagnostics.Process.Start(Setup.InstallDirectory + @"Doc\helpAlnevia.html");
		} catch {
		}
	}

	protected bool CanOpenHelp( PanelButton label ) 
	{
		return true;
	}
}
