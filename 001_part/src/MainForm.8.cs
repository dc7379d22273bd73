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
			// Each MenuButton takes a text index, a click action and a predicate deciding whether
			// the button is enabled.
			loadButton=new MenuButton
			(1
			,new MenuButton.ClickAction(LoadContent)
			,new MenuButton.EnabledPredicate(CanLoadContent)
			);

			statusLabel=new MenuButton
			(2
			,new MenuButton.ClickAction(OpenDocument)
			,new MenuButton.EnabledPredicate(CanOpenDocument)
			);

			backButton=new MenuButton
			(3
			,new MenuButton.ClickAction(ShowInfoMessage)
			,new MenuButton.EnabledPredicate(CanSaveDocument)
			);

			nextButton=new MenuButton
			(4
			,new MenuButton.ClickAction(ShowUnsavedNotice)
			,new MenuButton.EnabledPredicate(HasPages)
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
			,new PageTab.EnabledPredicate(CanChangeZoom)
			);

			gridHeader=new MenuButton
			(139
			,new MenuButton.ClickAction(ShowActionNotice)
			,new MenuButton.EnabledPredicate(CanShowActionNotice)
			);

			splitterPanelTwo=new MenuButton
			(108
			,new MenuButton.ClickAction(ToggleSecondarySplit)
			,new MenuButton.EnabledPredicate(CanToggleSecondarySplit)
			);

			closeButton=new MenuButton
			(48
			,new MenuButton.ClickAction(ApplyLanguage)
			,new MenuButton.EnabledPredicate(AllowNavigation)
			);

			searchBox=new MenuButton
			(8
			,new MenuButton.ClickAction(OpenHelp)
			,new MenuButton.EnabledPredicate(AllowNavigation)
			);

			menuStrip=new MenuButton
			(9
			,new MenuButton.ClickAction(OpenInformationDocument)
			,new MenuButton.EnabledPredicate(AllowDocumentOpen)
			);

			exitButton=new MenuButton
			(10
			,new MenuButton.ClickAction(HandleExitDialogResult)
			,new MenuButton.EnabledPredicate(CanExit)
			);
			// Closes the group opened by cursorState; the next group must not start before this
			// call or its controls would land in the wrong slot.
			cursorState.PopSlot();
			
			exportSlot=new PanelSlot(0);
			exportHost=new LocalizedLabel(0);
			exportHostTwo=new LocalizedLabel(27);
			
			progressBar=new MenuButton
			(38
			,new MenuButton.ClickAction(ShowProgressNotice)
			,new MenuButton.EnabledPredicate(CanShowProgressNotice)
			);

			Controller=new PageTab
			(28
			,-1.5
			,1.5
			,0.5
			,false
			,new PageTab.ValueChangedHandler(OnControllerChanged)
			,new PageTab.EnabledPredicate(CanChangeController)
			);
			
			// The initial value 0.23076923076923078 equals 3/13, inside the 0.1 to 4 range.
			Target=new PageTab
			(29
			,0.1
			,4
			,0.23076923076923078
			,false
			,new PageTab.ValueChangedHandler(OnTargetChanged)
			,new PageTab.EnabledPredicate(CanChangeTarget)
			);
			
			Sensor=new PageTab
			(51
			,0
			,0.5
			,0
			,false
			,new PageTab.ValueChangedHandler(OnSensorChanged)
			,new PageTab.EnabledPredicate(CanChangeSensor)
			);
			
			offsetX=new PageTab
			(30
			,-2
			,2
			,0.5
			,false
			,new PageTab.ValueChangedHandler(OnOffsetXChanged)
			,new PageTab.EnabledPredicate(CanChangeOffsetX)
			);
			
			offsetY=new PageTab
			(31
			,-2
			,2
			,0.5
			,false
			,new PageTab.ValueChangedHandler(OnOffsetYChanged)
			,new PageTab.EnabledPredicate(CanChangeOffsetY)
			);
			
			Counter=new PageTab
			(32
			,0
			,3
			,0
			,true
			,new PageTab.ValueChangedHandler(OnCounterChanged)
			,new PageTab.EnabledPredicate(CanChangeCounter)
			);

			Timer=new PageTab
			(33
			,-1.5
			,1.5
			,0.5
			,false
			,new PageTab.ValueChangedHandler(OnTimerChanged)
			,new PageTab.EnabledPredicate(CanChangeTimer)
			);

			dropdownItem=new PageTab
			(34
			,0
			,1
			,0.8
			,false
			,new PageTab.ValueChangedHandler(OnDropdownItemChanged)
			,new PageTab.EnabledPredicate(CanChangeDropdownItem)
			);

			dropdownItemTwo=new PageTab
			(35
			,0
			,1
			,0.8
			,false
			,new PageTab.ValueChangedHandler(OnDropdownItemTwoChanged)
			,new PageTab.EnabledPredicate(CanChangeDropdownItemTwo)
			);
			
			caretItem=new PageTab
			(36
			,0
			,1
			,0.8
			,false
			,new PageTab.ValueChangedHandler(OnCaretItemChanged)
			,new PageTab.EnabledPredicate(CanChangeCaretItem)
			);
			
			zoomButton=new MenuButton
			(127
			,new MenuButton.ClickAction(ResetZoom)
			,new MenuButton.EnabledPredicate(CanResetZoom)
			);

			sliderControl=new PageTab
			(128
			,0
			,8
			,0.8
			,true
			,new PageTab.ValueChangedHandler(OnSliderChanged)
			,new PageTab.EnabledPredicate(CanChangeSlider)
			);

			secondarySlider=new PageTab
			(129
			,0
			,8
			,0.8
			,true
			,new PageTab.ValueChangedHandler(OnSecondarySliderChanged)
			,new PageTab.EnabledPredicate(CanChangeSecondarySlider)
			);
			
			exportSlot.PopSlot();

			metricsSlot=new PanelSlot(1);
			metricsHost=new LocalizedLabel(0);
			metricsHostTwo=new LocalizedLabel(11);
			 
			previewPanel=new MenuButton
			(37
			,new MenuButton.ClickAction(ResetCanvasState)
			,new MenuButton.EnabledPredicate(CanResetCanvasState)
			);
			
			resetButton=new MenuButton
			(13
			,new MenuButton.ClickAction(ResetSession)
			,new MenuButton.EnabledPredicate(CanResetSession)
			);
			
			// Minimum and maximum are both 0 here and the initial value is 1, outside that range.
			pageSelector=new PageTab
			(12
			,0
			,0
			,1
			,true
			,new PageTab.ValueChangedHandler(OnPageSelectorChanged)
			,new PageTab.EnabledPredicate(CanChangePageSelector)
			);
			
			recentItems=new PageTab
			(14
			,0
			,3
			,0
			,true
			,new PageTab.ValueChangedHandler(UpdateStatusText)
			,new PageTab.EnabledPredicate(CanUpdateStatus)
			);
			metricsSlot.PopSlot();

			pageSlot=new PanelSlot(1);
			pageHost=new LocalizedLabel(0);
			pageHostTwo=new LocalizedLabel(15);
			
			addPageButton=new MenuButton
			(17
			,new MenuButton.ClickAction(AddPage)
			,new MenuButton.EnabledPredicate(CanAddPage)
			);
			
			removePageButton=new MenuButton
			(18
			,new MenuButton.ClickAction(RemovePage)
			,new MenuButton.EnabledPredicate(CanRemovePage)
			);
			
			// Minimum, maximum and initial value are all 1.
			previewEntry=new PageTab
			(16
			,1
			,1
			,1
			,true
			,new PageTab.ValueChangedHandler(OnPreviewEntryChanged)
			,new PageTab.EnabledPredicate(ValidatePreviewEntry)
			);
			
			displayScale=new PageTab
			(74
			,0
			,7
			,0.5
			,true
			,new PageTab.ValueChangedHandler(OnDisplayScaleChanged)
			,new PageTab.EnabledPredicate(CanChangeDisplayScale)
			);

			pageSlot.PopSlot();

			

			themeSlot=new PanelSlot(1);
			themeHost=new LocalizedLabel(0);
			themeHostTwo=new LocalizedLabel(22);
			
			printButton=new MenuButton
			(23
			,new MenuButton.ClickAction(Print)
			,new MenuButton.EnabledPredicate(CanPrint)
			);
			
			shareButton=new MenuButton
			(24
			,new MenuButton.ClickAction(Share)
			,new MenuButton.EnabledPredicate(CanShare)
			);
			
			undoButton=new MenuButton
			(25
			,new MenuButton.ClickAction(Undo)
			,new MenuButton.EnabledPredicate(CanUndo)
			);
			
			redoButton=new MenuButton
			(26
			,new MenuButton.ClickAction(Redo)
			,new MenuButton.EnabledPredicate(CanRedo)
			);

			columnList=new PageTab
			(75
			,-1.5
			,1.5
			,0.5
			,false
			,new PageTab.ValueChangedHandler(OnColumnsChanged)
			,new PageTab.EnabledPredicate(CanChangeColumns)
			);
			
			rowList=new PageTab
			(76
			,-1.5
			,1.5
			,0.5
			,false
			,new PageTab.ValueChangedHandler(OnRowsChanged)
			,new PageTab.EnabledPredicate(CanChangeRows)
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
			,new PageTab.EnabledPredicate(CanChangeCells)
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
			,new PageTab.ValueChangedHandler(OnLanguageSelected)
			,new PageTab.EnabledPredicate(CanSelectLanguage)
			);
			
			scrollButton=new MenuButton
			(132
			,new MenuButton.ClickAction(Scroll)
			,new MenuButton.EnabledPredicate(CanScroll)
			);
			
			splitterPanel=new MenuButton
			(107
			,new MenuButton.ClickAction(ToggleSplit)
			,new MenuButton.EnabledPredicate(CanToggleSplit)
			);
			
			hintLabel=new MenuButton
			(130
			,new MenuButton.ClickAction(ShowHint)
			,new MenuButton.EnabledPredicate(CanShowHint)
			);
			
			hintLabelTwo=new MenuButton
			(131
			,new MenuButton.ClickAction(ShowHintTwo)
			,new MenuButton.EnabledPredicate(CanShowHintTwo)
			);
			
			saveButton=new MenuButton
			(88
			,new MenuButton.ClickAction(SaveLayout)
			,new MenuButton.EnabledPredicate(CanSaveLayout)
			);
			
			snapMode=new PageTab
			(89
			,-5
			,5
			,0.75
			,false
			,new PageTab.ValueChangedHandler(SetSnapMode)
			,new PageTab.EnabledPredicate(CanSetSnapMode)
			);

			// The initial value 0.75 lies outside the -0.075 to 0.075 range.
			gridMode=new PageTab
			(90
			,-0.075
			,0.075
			,0.75
			,false
			,new PageTab.ValueChangedHandler(SetGridMode)
			,new PageTab.EnabledPredicate(CanSetGridMode)
			);

			opacity=new PageTab
			(91
			,0.3
			,1
			,1
			,false
			,new PageTab.ValueChangedHandler(SetOpacity)
			,new PageTab.EnabledPredicate(CanSetOpacity)
			);
			
			resetViewButton=new MenuButton
			(92
			,new MenuButton.ClickAction(ResetView)
			,new MenuButton.EnabledPredicate(CanResetView)
			);
			
			// Closing the last inner group before the title labels keeps those labels outside
			// every inner group.
			tabMetrics.PopSlot();
			leftPanelHost=new LocalizedLabel(0);
			leftPanelHost.SetText(AppState.BuildInfo.GetTitle());
			rightPanelHost=new LocalizedLabel(0);
			// The label text is set twice, so after the next line it holds only the empty string.
			rightPanelHost.SetText(MenuStrings.Get(94) + " " + AppState.BuildInfo.GetVersion());
			rightPanelHost.SetText("");
			footerHost=new LocalizedLabel(0);
			
			// The two RotaryKnob views differ only in the constructor flag; both are added to
			// SceneBuffer before the outer slot is closed.
			MainCanvas=new RotaryKnob(true);
			AppState.SceneBuffer.Controls.Add(MainCanvas);
			
			PreviewCanvas=new RotaryKnob(false);
			AppState.SceneBuffer.Controls.Add(PreviewCanvas);
			
			// Closes the outermost group opened first in this method.
			layoutState.PopSlot();
			
			// The preview control is created after every slot is closed and is added to
			// SceneBuffer only after the colours are set further down.
			AppState.CameraCache=new AlneviaPreviewControl();
			
			// Running the layout once by hand places the controls at the current size, because
			// Resize fires only on later size changes.
			LayoutControls(null, null);
			AppState.SceneBuffer.Resize+=new EventHandler(LayoutControls); 

			// The timer is kept only in a local variable; it ticks every 1000 ms, i.e. once per
			// second, on the UI thread because it is a Windows Forms timer.
			var w = new System.Windows.Forms.Timer();
			w.Interval=1000;				
			w.Tick += new EventHandler(OnTimerTick);
			w.Enabled=true;

			

			// White text on black applies to SceneBuffer; child controls that do not set their own
			// colours take these ambient values.
			AppState.SceneBuffer.ForeColor=System.Drawing.Color.White;
			AppState.SceneBuffer.BackColor=System.Drawing.Color.Black;
			AppState.SceneBuffer.Controls.Add(AppState.CameraCache);
			
			// Called last, so every control, view and the preview control exist before the first
			// page refresh.
			OnPageUpdate(); 
		} //,InitializeControls()
}
