using System;
using System.Windows.Forms;
using System.IO;


partial class MainForm
{
	/// <summary>
	/// Clears the current scene and reloads the design named by ResourceTextTwo, with its optional
	/// front backdrop, then refreshes the view.
	/// </summary>
	public void LoadDocument(bool reload) {
		Cursor previousCursor = null;


		// The wait cursor is set only when the scene control exists, and the same check guards
		// restoring it at the end. Lines 28 and 31 do use SceneBuffer without a check, though.
		if (_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.SceneBuffer != null)
		{
			previousCursor = _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.SceneBuffer.Cursor;
			_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.SceneBuffer.Cursor = Cursors.WaitCursor;
		}

		_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik._sartbkIs0qvDlMDj0BLNokDrroO8wqw03fw6urx7K9t_2318wE._6IIAq6wDbOwFqDoIjH4n3fbmOyubLavmdpBo36yr39bpkOkErk();
		
		// The backdrop is cleared first so an image from the previous document does not stay when
		// the new one has none.
		_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.CameraCache._bcBBDituxqLgwiamlNl8xoOeIN_C1626yudNCpbwlMKqtwAtCD( null );

		_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.CameraCache._Ec8tp9hMjBehz1BB6fifAuGnbNJ8fDH_1rfIp0C9ApB1yN8mwD(true, true, true);

		_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.SceneBuffer.Text = _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.ResourceTextOne + ".alnevia - " + _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.ResourceTextThree;
		// The backdrop is optional: it is loaded only when a file named after the base path with
		// "_front_alnevia.jpg" exists next to the design.
		if ( File.Exists(_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.ResourceTextTwo + "_front_alnevia.jpg") )
		{
			_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.CameraCache._bcBBDituxqLgwiamlNl8xoOeIN_C1626yudNCpbwlMKqtwAtCD( _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.ResourceTextTwo + "_front_alnevia.jpg"  );

			_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.CameraCache._bcBCpkGMjBeKvkFDpg45vcvm9C_wrG2t0xL18uMmlMKuIKJK9x(3);
		}

		if (_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.ActiveScene._3GNBq2HgyBlbIdajNIA8HEnKjk9AoEncOrugn23Ii3Fvv_Kl5i != null )
		{
			_3GNBq2HgyBlbIdajNIA8HEnKjk9AoEncOrugn23Ii3Fvv_Kl5i._bcBEe7tsBEn3F6kH_eb_oAAyFGOt8kxcDh5KDJqKwpMt6A7L1p(118);
			_3GNBq2HgyBlbIdajNIA8HEnKjk9AoEncOrugn23Ii3Fvv_Kl5i.DisplayLabel.Refresh();
		}

		// The design is read from the base path plus ".alnevia", so ResourceTextTwo must already
		// hold the path without its extension.
		SessionReader reader = new SessionReader( _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.ResourceTextTwo + ".alnevia", false);

		// A length of zero is stored as -1, so a later compare against lastCode can tell an empty
		// result apart from one that was never set.
		lastCode = _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik._sartbkIs0qvDlMDj0BLNokDrroO8wqw03fw6urx7K9t_2318wE._bcBAek4KGwuvzv8zyp2JqcvtCCLBNby436rr5ulu2MKFcKrFGJ().Length;
		if (lastCode == 0 ) lastCode = -1;

		_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.CameraCache._bcB9p9aEFd50Frmj8A6LibDHogEdDNtM1EaG10fIkpbDaGA3aO(1);
		
		OnPageUpdate();


		if ( _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.SceneBuffer != null )
		{
			_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.SceneBuffer.Refresh();
			_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.SceneBuffer.Cursor = previousCursor;
		}
	}

	protected void OpenDocument( _3n8Gn9tuxiFKe0NqMOG7MB3Ha259ga_FF8Auc7COxpFseg60hz label ) 
	{
		ResetLayout();
		OpenFileDialog dialog = new OpenFileDialog();
		dialog.Title = MenuStrings._bcBEe7tzBEn3F6HH_eb_odAyFGOtokxcDh5lDJqKwp2t6A7L1_(2);
		dialog.Filter = MenuStrings._bcBEe7tzBEn3F6HH_eb_odAyFGOtokxcDh5lDJqKwp2t6A7L1_(116);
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
		_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik._sartbkIs0qvDlMDj0BLNokDrroO8wqw03fw6urx7K9t_2318wE._6IIAq6wDbOwFqDoIjH4n3fbmOyubLavmdpBo36yr39bpkOkErk();

		_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.ResourceTextOne = MenuStrings._bcBEe7tzBEn3F6HH_eb_odAyFGOtokxcDh5lDJqKwp2t6A7L1_(78);
		_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.ResourceTextTwo = _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.ResourceTextOne;
		_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.SceneBuffer.Text = _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.ResourceTextOne + ".alnevia - " + _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.ResourceTextThree;

		_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.CameraCache._Ec8tp9hMjBehz1BB6fifAuGnbNJ8fDH_1rfIp0C9ApB1yN8mwD(true, true, true);

		_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.CameraCache._bcB9p9aEFd50Frmj8A6LibDHogEdDNtM1EaG10fIkpbDaGA3aO(0);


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
			MessageBox.Show( MenuStrings._bcBEe7tzBEn3F6HH_eb_odAyFGOtokxcDh5lDJqKwp2t6A7L1_(80));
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
			_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.CameraCache._bcBBDituxqLgwiamlNl8xoOeIN_C1626yudNCpbwlMKqtwAtCD( fileName );

			_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.ActiveScene.OnPageUpdate();

			_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.SceneBuffer.Invalidate();

			_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.CameraCache._bcBCpkGMjBeKvkFDpg45vcvm9C_wrG2t0xL18uMmlMKuIKJK9x(3);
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

			_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.ResourceTextTwo = name;
			_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.ResourceTextOne = name;

			// ResourceTextTwo keeps the full base path for loading files, while ResourceTextOne
			// keeps only the file part for the title. Both separators are checked, so "C:\d/box"
			// also yields "box".
			int index = name.LastIndexOf(@"\");
			if (index != -1 )
			{
				name = name.Substring(index+1, name.Length - index - 1);
				_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.ResourceTextOne = name;
			}

			index = name.LastIndexOf("/");
			if (index != -1 )
			{
				name = name.Substring(index+1, name.Length - index - 1);
				_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.ResourceTextOne = name;
			}

			_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.SceneBuffer.Text = _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.ResourceTextOne + ".alnevia - " + _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.ResourceTextThree;

			LoadDocument(true);

			return;
		}

		OnPageUpdate();
	}

	protected bool CanOpenDocument( _3n8Gn9tuxiFKe0NqMOG7MB3Ha259ga_FF8Auc7COxpFseg60hz label ) 
	{
		return true;
	}

	protected void UpdateDocumentState( _3n8Gn9tuxiFKe0NqMOG7MB3Ha259ga_FF8Auc7COxpFseg60hz label, bool resetLayout ) 
	{
	}

	protected void ShowInfoMessage( _3n8Gn9tuxiFKe0NqMOG7MB3Ha259ga_FF8Auc7COxpFseg60hz label ) 
	{
		MessageBox.Show( MenuStrings._bcBEe7tzBEn3F6HH_eb_odAyFGOtokxcDh5lDJqKwp2t6A7L1_(84));
	}

	protected bool CanSaveDocument( _3n8Gn9tuxiFKe0NqMOG7MB3Ha259ga_FF8Auc7COxpFseg60hz label ) 
	{
		bool result = true;
		result = result && _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik._sartbkIs0qvDlMDj0BLNokDrroO8wqw03fw6urx7K9t_2318wE._bcBEf9H8eEAEJEJOh5G7LMNg84OAmdke2CGxnqNrExAlCL4HeN() != 0;
		// Saving stays disabled while the document still has the default untitled name, even if it
		// has content.
		result = result &&  _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.ResourceTextOne.Equals(MenuStrings._bcBEe7tzBEn3F6HH_eb_odAyFGOtokxcDh5lDJqKwp2t6A7L1_(78)) != true;
		result = result == true ? true : false;

		return result;
	}

	protected void ShowUnsavedNotice( _3n8Gn9tuxiFKe0NqMOG7MB3Ha259ga_FF8Auc7COxpFseg60hz label ) 
	{
		MessageBox.Show( MenuStrings._bcBEe7tzBEn3F6HH_eb_odAyFGOtokxcDh5lDJqKwp2t6A7L1_(84));
	}


	protected bool HasPages( _3n8Gn9tuxiFKe0NqMOG7MB3Ha259ga_FF8Auc7COxpFseg60hz label ) 
	{
		bool result = true;
		result = result && _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik._sartbkIs0qvDlMDj0BLNokDrroO8wqw03fw6urx7K9t_2318wE._bcBEf9H8eEAEJEJOh5G7LMNg84OAmdke2CGxnqNrExAlCL4HeN() != 0;
		result = result == true ? true : false;

		return result;
	}

	protected void ShowActionNotice( _3n8Gn9tuxiFKe0NqMOG7MB3Ha259ga_FF8Auc7COxpFseg60hz label ) 
	{
		MessageBox.Show( MenuStrings._bcBEe7tzBEn3F6HH_eb_odAyFGOtokxcDh5lDJqKwp2t6A7L1_(84));
	}


	protected bool CanShowActionNotice( _3n8Gn9tuxiFKe0NqMOG7MB3Ha259ga_FF8Auc7COxpFseg60hz label ) 
	{
		if (_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik._sartbkIs0qvDlMDj0BLNokDrroO8wqw03fw6urx7K9t_2318wE._bcBEf9H8eEAEJEJOh5G7LMNg84OAmdke2CGxnqNrExAlCL4HeN() != 0 ) return true;
		return false;
	}

	/// <summary>
	/// Sets the tab text for the current zoom step as a side effect, so calling it just to check
	/// enabled state still updates the label.
	/// </summary>
	protected bool CanChangeZoom( PageTab tab ) 
	{
		// The scaled value is rounded to the nearest whole step. Values outside 0 to 10 leave
		// textId at 0, so the tab shows the text for id 0.
		int zoom = (int)( tab.GetScaledValue() + 0.5);

		int textId = 0;

		switch (zoom)
		{
			case 0: textId = 140; break;
			case 1: textId = 141; break;
			case 2: textId = 142; break;
			case 3: textId = 143; break;
			case 4: textId = 144; break;
			case 5: textId = 145; break;
			case 6: textId = 146; break;
			case 7: textId = 147; break;
			case 8: textId = 148; break;
			case 9: textId = 149; break;
			case 10: textId = 150; break;
		}

		tab.SetPageText( MenuStrings._bcBEe7tzBEn3F6HH_eb_odAyFGOtokxcDh5lDJqKwp2t6A7L1_(textId) );

		if (_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik._sartbkIs0qvDlMDj0BLNokDrroO8wqw03fw6urx7K9t_2318wE._bcBEf9H8eEAEJEJOh5G7LMNg84OAmdke2CGxnqNrExAlCL4HeN() != 0 ) return true;
		return false;
	}


	protected void OnZoomChanged( PageTab tab ) 
	{
	}


	protected void ShowEditNotice( _3n8Gn9tuxiFKe0NqMOG7MB3Ha259ga_FF8Auc7COxpFseg60hz label ) 
	{
		MessageBox.Show( MenuStrings._bcBEe7tzBEn3F6HH_eb_odAyFGOtokxcDh5lDJqKwp2t6A7L1_(84));
	}

	protected bool CanShowEditNotice( _3n8Gn9tuxiFKe0NqMOG7MB3Ha259ga_FF8Auc7COxpFseg60hz label ) 
	{
		if (_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik._sartbkIs0qvDlMDj0BLNokDrroO8wqw03fw6urx7K9t_2318wE._bcBEf9H8eEAEJEJOh5G7LMNg84OAmdke2CGxnqNrExAlCL4HeN() != 0 ) return true;
		return false;
	}

	protected void ShowTipNotice( _3n8Gn9tuxiFKe0NqMOG7MB3Ha259ga_FF8Auc7COxpFseg60hz label ) 
	{
		MessageBox.Show( MenuStrings._bcBEe7tzBEn3F6HH_eb_odAyFGOtokxcDh5lDJqKwp2t6A7L1_(84));
	}

	protected bool CanShowTipNotice( _3n8Gn9tuxiFKe0NqMOG7MB3Ha259ga_FF8Auc7COxpFseg60hz label ) 
	{
		bool result = true;
		result = result && _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik._sartbkIs0qvDlMDj0BLNokDrroO8wqw03fw6urx7K9t_2318wE._bcBEf9H8eEAEJEJOh5G7LMNg84OAmdke2CGxnqNrExAlCL4HeN() != 0;
		result = result == true ? true : false;

		return result;
	}

	protected void ShowWarningNotice( _3n8Gn9tuxiFKe0NqMOG7MB3Ha259ga_FF8Auc7COxpFseg60hz label ) 
	{
		MessageBox.Show( MenuStrings._bcBEe7tzBEn3F6HH_eb_odAyFGOtokxcDh5lDJqKwp2t6A7L1_(84));
	}

	protected bool CanShowWarningNotice( _3n8Gn9tuxiFKe0NqMOG7MB3Ha259ga_FF8Auc7COxpFseg60hz label ) 
	{
		bool result = true;
		result = result && _3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik._sartbkIs0qvDlMDj0BLNokDrroO8wqw03fw6urx7K9t_2318wE._bcBEf9H8eEAEJEJOh5G7LMNg84OAmdke2CGxnqNrExAlCL4HeN() != 0;
		result = result == true ? true : false;

		return result;
	}

	protected void OpenHelp( _3n8Gn9tuxiFKe0NqMOG7MB3Ha259ga_FF8Auc7COxpFseg60hz label ) 
	{
		try {
			// Errors from starting the help page, such as a missing file or no program for it, are
			// ignored. LogDirectory must end with a separator for this path to join correctly.
			System.Diagnostics.Process.Start(_3n85fktwqwIllFv_ABraE_guaAbKojKck7wKApAayFOnyeABik.LogDirectory + @"Doc\helpAlnevia.html");
		} catch {
		}
	}

	protected bool CanOpenHelp( _3n8Gn9tuxiFKe0NqMOG7MB3Ha259ga_FF8Auc7COxpFseg60hz label ) 
	{
		return true;
	}
}
