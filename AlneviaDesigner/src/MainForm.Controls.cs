using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Media;


partial class MainForm
{
		/// <summary>
		/// Builds every panel, button, slider and view in one pass; each group is opened by a
		/// PanelSlot and closed by PopSlot, so controls created between the two belong to that
		/// group.
		/// </summary>
		public void InitializeControls()
		{
			// The outer slot stays open until the two drawing views are added, so they nest inside
			// it alongside every inner group.
			layoutState=new PanelSlot(0);
			// The constructor argument of PanelSlot is passed as written, 0 for this group and for
			// the export group, 1 for the later groups.
			cursorState=new PanelSlot(0);
			leftHost=new LocalizedLabel(0);
			rightHost=new LocalizedLabel(39);
			// Each PanelButton takes a text index, a click action and a predicate deciding whether
			// the button is enabled.
			loadButton=new PanelButton
			(1
			,new PanelButton.ClickAction(LoadContent)
			,new PanelButton.ClickFilter(CanLoadContent)
			);

			statusLabel=new PanelButton
			(2
			,new PanelButton.ClickAction(OpenDocument)
			,new PanelButton.ClickFilter(CanOpenDocument)
			);

			backButton=new PanelButton
			(3
			,new PanelButton.ClickAction(ShowInfoMessage)
			,new PanelButton.ClickFilter(CanSaveDocument)
			);

			nextButton=new PanelButton
			(4
			,new PanelButton.ClickAction(ShowUnsavedNotice)
			,new PanelButton.ClickFilter(HasPages)
			);

			// PageTab arguments read as text index, minimum, maximum, initial value, a flag, a
			// change handler and an enabled predicate; the flag is true on the sliders whose
			// ranges are whole numbers.
			gridView=new PageTab
			(139
			,0
			,10
			,0
			,true
			,new PageTab.ValueChangedHandler(OnZoomChanged)
			,new PageTab.EnabledStateHandler(CanChangeZoom)
			);

			gridHeader=new PanelButton
			(139
			,new PanelButton.ClickAction(ShowActionNotice)
			,new PanelButton.ClickFilter(CanShowActionNotice)
			);

			splitterPanelTwo=new PanelButton
			(108
			,new PanelButton.ClickAction(MenuBtnImageEditor_Click)
			,new PanelButton.ClickFilter(MenuBtnImageEditorisEnabled)
			);

			closeButton=new PanelButton
			(48
			,new PanelButton.ClickAction(ApplyLanguage)
			,new PanelButton.ClickFilter(AllowNavigation)
			);

			searchBox=new PanelButton
			(8
			,new PanelButton.ClickAction(OpenHelp)
			,new PanelButton.ClickFilter(AllowNavigation)
			);

			menuStrip=new PanelButton
			(9
			,new PanelButton.ClickAction(OpenInformationDocument)
			,new PanelButton.ClickFilter(AllowDocumentOpen)
			);

			exitButton=new PanelButton
			(10
			,new PanelButton.ClickAction(HandleExitDialogResult)
			,new PanelButton.ClickFilter(CanHandleExit)
			);
			// Closes the group opened by cursorState; the next group must not start before this
			// call or its controls would land in the wrong slot.
			cursorState.PopSlot();
			
			exportSlot=new PanelSlot(0);
			exportHost=new LocalizedLabel(0);
			exportHostTwo=new LocalizedLabel(27);
			
			progressBar=new PanelButton
			(38
			,new PanelButton.ClickAction(Reset)
			,new PanelButton.ClickFilter(CanReset)
			);

			Controller=new PageTab
			(28
			,-1.5
			,1.5
			,0.5
			,false
			,new PageTab.ValueChangedHandler(OnControllerChanged)
			,new PageTab.EnabledStateHandler(UpdateController)
			);
			
			// The initial value 0.23076923076923078 equals 3/13, inside the 0.1 to 4 range.
			Target=new PageTab
			(29
			,0.1
			,4
			,0.23076923076923078
			,false
			,new PageTab.ValueChangedHandler(OnTargetChanged)
			,new PageTab.EnabledStateHandler(UpdateTarget)
			);
			
			Sensor=new PageTab
			(51
			,0
			,0.5
			,0
			,false
			,new PageTab.ValueChangedHandler(OnSensorChanged)
			,new PageTab.EnabledStateHandler(UpdateSensor)
			);
			
			offsetX=new PageTab
			(30
			,-2
			,2
			,0.5
			,false
			,new PageTab.ValueChangedHandler(OnPrimaryChanged)
			,new PageTab.EnabledStateHandler(UpdatePrimary)
			);
			
			offsetY=new PageTab
			(31
			,-2
			,2
			,0.5
			,false
			,new PageTab.ValueChangedHandler(OnSecondaryChanged)
			,new PageTab.EnabledStateHandler(UpdateSecondary)
			);
			
			Counter=new PageTab
			(32
			,0
			,3
			,0
			,true
			,new PageTab.ValueChangedHandler(OnCounterChanged)
			,new PageTab.EnabledStateHandler(UpdateCounter)
			);

			Timer=new PageTab
			(33
			,-1.5
			,1.5
			,0.5
			,false
			,new PageTab.ValueChangedHandler(OnTimerChanged)
			,new PageTab.EnabledStateHandler(CanUseTimer)
			);

			dropdownItem=new PageTab
			(34
			,0
			,1
			,0.8
			,false
			,new PageTab.ValueChangedHandler(OnDropdownItemChanged)
			,new PageTab.EnabledStateHandler(CanChangeDropdownItem)
			);

			dropdownItemTwo=new PageTab
			(35
			,0
			,1
			,0.8
			,false
			,new PageTab.ValueChangedHandler(OnDropdownItemTwoChanged)
			,new PageTab.EnabledStateHandler(CanChangeDropdownItemTwo)
			);
			
			caretItem=new PageTab
			(36
			,0
			,1
			,0.8
			,false
			,new PageTab.ValueChangedHandler(OnCaretItemChanged)
			,new PageTab.EnabledStateHandler(CanChangeCaretItem)
			);
			
			zoomButton=new PanelButton
			(127
			,new PanelButton.ClickAction(EditMap)
			,new PanelButton.ClickFilter(CanEditMap)
			);

			sliderControl=new PageTab
			(128
			,0
			,8
			,0.8
			,true
			,new PageTab.ValueChangedHandler(ApplyPrimaryAmount)
			,new PageTab.EnabledStateHandler(UpdatePrimaryAmount)
			);

			secondarySlider=new PageTab
			(129
			,0
			,8
			,0.8
			,true
			,new PageTab.ValueChangedHandler(ApplySecondaryAmount)
			,new PageTab.EnabledStateHandler(UpdateSecondaryAmount)
			);
			
			exportSlot.PopSlot();

			metricsSlot=new PanelSlot(1);
			metricsHost=new LocalizedLabel(0);
			metricsHostTwo=new LocalizedLabel(11);
			 
			previewPanel=new PanelButton
			(37
			,new PanelButton.ClickAction(ResetCanvasState)
			,new PanelButton.ClickFilter(CanResetCanvasState)
			);
			
			resetButton=new PanelButton
			(13
			,new PanelButton.ClickAction(ResetSession)
			,new PanelButton.ClickFilter(CanResetSession)
			);
			
			// Minimum and maximum are both 0 here and the initial value is 1, outside that range.
			pageSelector=new PageTab
			(12
			,0
			,0
			,1
			,true
			,new PageTab.ValueChangedHandler(ApplyPageSelection)
			,new PageTab.EnabledStateHandler(CanApplyPageSelection)
			);
			
			recentItems=new PageTab
			(14
			,0
			,3
			,0
			,true
			,new PageTab.ValueChangedHandler(UpdateStatusText)
			,new PageTab.EnabledStateHandler(CanUpdateStatus)
			);
			metricsSlot.PopSlot();

			pageSlot=new PanelSlot(1);
			pageHost=new LocalizedLabel(0);
			pageHostTwo=new LocalizedLabel(15);
			
			addPageButton=new PanelButton
			(17
			,new PanelButton.ClickAction(MenuBtnDescripcio_Click)
			,new PanelButton.ClickFilter(MenuBtnDescripcioisEnabled)
			);
			
			removePageButton=new PanelButton
			(18
			,new PanelButton.ClickAction(MenuBtnCreacions_Click)
			,new PanelButton.ClickFilter(CanRemovePage)
			);
			
			// Minimum, maximum and initial value are all 1.
			previewEntry=new PageTab
			(16
			,1
			,1
			,1
			,true
			,new PageTab.ValueChangedHandler(OnPreviewEntryChanged)
			,new PageTab.EnabledStateHandler(ValidatePreviewEntry)
			);
			
			displayScale=new PageTab
			(74
			,0
			,7
			,0.5
			,true
			,new PageTab.ValueChangedHandler(MenuBtnReload_Click)
			,new PageTab.EnabledStateHandler(MenuBtnReloadisEnabled)
			);

			pageSlot.PopSlot();

			

			themeSlot=new PanelSlot(1);
			themeHost=new LocalizedLabel(0);
			themeHostTwo=new LocalizedLabel(22);
			
			printButton=new PanelButton
			(23
			,new PanelButton.ClickAction(RotateY)
			,new PanelButton.ClickFilter(CanRotateY)
			);
			
			shareButton=new PanelButton
			(24
			,new PanelButton.ClickAction(RotateX)
			,new PanelButton.ClickFilter(CanRotateX)
			);
			
			undoButton=new PanelButton
			(25
			,new PanelButton.ClickAction(OnClickFlipView)
			,new PanelButton.ClickFilter(CheckFlipView)
			);
			
			redoButton=new PanelButton
			(26
			,new PanelButton.ClickAction(ResetView)
			,new PanelButton.ClickFilter(CanResetView)
			);

			columnList=new PageTab
			(75
			,-1.5
			,1.5
			,0.5
			,false
			,new PageTab.ValueChangedHandler(OnColumnsChanged)
			,new PageTab.EnabledStateHandler(CanChangeColumns)
			);
			
			rowList=new PageTab
			(76
			,-1.5
			,1.5
			,0.5
			,false
			,new PageTab.ValueChangedHandler(OnRowsChanged)
			,new PageTab.EnabledStateHandler(CanChangeRows)
			);
			
			// The minimum 2.5 is larger than the maximum 0.1; the initial value 0.625 equals
			// 2.5/4.
			cellList=new PageTab
			(77
			,2.5
			,0.1
			,0.625
			,false
			,new PageTab.ValueChangedHandler(OnCellsChanged)
			,new PageTab.EnabledStateHandler(CanChangeCells)
			);
			themeSlot.PopSlot();

			
			tabMetrics=new PanelSlot(1);
			tabHost=new LocalizedLabel(0);
			tabHostTwo=new LocalizedLabel(19);
			
			languageList=new PageTab
			(20
			,0
			,4
			,0.45
			,true
			,new PageTab.ValueChangedHandler(MenuListLanguage_Click)
			,new PageTab.EnabledStateHandler(MenuListLanguageisEnabled)
			);
			
			scrollButton=new PanelButton
			(132
			,new PanelButton.ClickAction(LoadImage)
			,new PanelButton.ClickFilter(CanLoadImage)
			);
			
			splitterPanel=new PanelButton
			(107
			,new PanelButton.ClickAction(MenuBtnScreenshot_Click)
			,new PanelButton.ClickFilter(MenuBtnScreenshotisEnabled)
			);
			
			hintLabel=new PanelButton
			(130
			,new PanelButton.ClickAction(MenuBtnJoin_Click)
			,new PanelButton.ClickFilter(CanCopy)
			);
			
			hintLabelTwo=new PanelButton
			(131
			,new PanelButton.ClickAction(PasteImage)
			,new PanelButton.ClickFilter(CanPasteImage)
			);
			
			saveButton=new PanelButton
			(88
			,new PanelButton.ClickAction(ToggleEditMode)
			,new PanelButton.ClickFilter(CanToggleEditMode)
			);
			
			snapMode=new PageTab
			(89
			,-5
			,5
			,0.75
			,false
			,new PageTab.ValueChangedHandler(SetSnapMode)
			,new PageTab.EnabledStateHandler(CanSetSnapMode)
			);

			// The initial value 0.75 lies outside the -0.075 to 0.075 range.
			gridMode=new PageTab
			(90
			,-0.075
			,0.075
			,0.75
			,false
			,new PageTab.ValueChangedHandler(SetGridMode)
			,new PageTab.EnabledStateHandler(CanSetGridMode)
			);

			opacity=new PageTab
			(91
			,0.3
			,1
			,1
			,false
			,new PageTab.ValueChangedHandler(SetDetailLevel)
			,new PageTab.EnabledStateHandler(CanSetDetailLevel)
			);
			
			resetViewButton=new PanelButton
			(92
			,new PanelButton.ClickAction(ToggleAxes)
			,new PanelButton.ClickFilter(CanToggleAxes)
			);
			
			// Closing the last inner group before the title labels keeps those labels outside
			// every inner group.
			tabMetrics.PopSlot();
			leftPanelHost=new LocalizedLabel(0);
			leftPanelHost.SetText(Setup.graphicsBridge.GetDescription());
			rightPanelHost=new LocalizedLabel(0);
			// The label text is set twice, so after the next line it holds only the empty string.
			rightPanelHost.SetText(MenuStrings.Get(94) + " " + Setup.graphicsBridge.GetVersionString());
			rightPanelHost.SetText("");
			titlePanelHost=new LocalizedLabel(0);
			
			// The two RotaryKnob views differ only in the constructor flag; both are added to
			// SceneBuffer before the outer slot is closed.
			MainCanvas=new RotaryKnob(true);
			Setup.SceneBuffer.Controls.Add(MainCanvas);
			
			PreviewCanvas=new RotaryKnob(false);
			Setup.SceneBuffer.Controls.Add(PreviewCanvas);
			
			// Closes the outermost group opened first in this method.
			layoutState.PopSlot();
			
			// The preview control is created after every slot is closed and is added to
			// SceneBuffer only after the colours are set further down.
			Setup.CameraCache=new AlneviaPreviewControl();
			
			// Running the layout once by hand places the controls at the current size, because
			// Resize fires only on later size changes.
			LayoutControls(null, null);
			Setup.SceneBuffer.Resize+=new EventHandler(LayoutControls); 

			// The timer is kept only in a local variable; it ticks every 1000 ms, i.e. once per
			// second, on the UI thread because it is a Windows Forms timer.
			var w = new System.Windows.Forms.Timer();
			w.Interval=1000;				
			w.Tick += new EventHandler(OnTimedEvent);
			w.Enabled=true;

			

			// White text on black applies to SceneBuffer; child controls that do not set their own
			// colours take these ambient values.
			Setup.SceneBuffer.ForeColor=System.Drawing.Color.White;
			Setup.SceneBuffer.BackColor=System.Drawing.Color.Black;
			Setup.SceneBuffer.Controls.Add(Setup.CameraCache);
			
			// Called last, so every control, view and the preview control exist before the first
			// page refresh.
			OnPageUpdate(); 
		} //,InitializeControls()
}
