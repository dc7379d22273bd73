/*
 * Builds the designer's side panel in one pass: six groups of titled buttons and sliders, each
 * button wired to a click action and an enabled predicate, and each slider wired to a change
 * handler and an enabled predicate. Grouping depends on call order alone. A PanelSlot opens a
 * group in the left or right column, the controls built after it go into that group, and PopSlot
 * closes it. An outer slot encloses every group. After the panel come three text labels, two
 * rotary knobs placed straight on the window, and the preview control. Last, the layout runs once
 * and is hooked to resizing, a one-second timer starts, the window colours are set and the display
 * is refreshed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Media;


partial class MainForm
{
		/// <summary>
		/// No panel control is passed to a slot or to Window here, so moving a constructor call
		/// between another group's PanelSlot and PopSlot moves the control into that group.
		/// </summary>
		public void InitializeControls()
		{
			// The outer slot opens first and stays open until after both knobs are built, so the
			// inner slots and the labels below are created inside it.
			outerSlot=new PanelSlot(PanelSlot.LeftColumn);
			// The file and design groups fill the left column, the later groups the right one.
			fileSlot=new PanelSlot(PanelSlot.LeftColumn);
			// Every group starts the same way, with a spacer label and then a title label. The
			// design, shape, group, view and appearance groups repeat this pattern.
			fileSpacer=new LocalizedLabel(0);
			fileTitle=new LocalizedLabel(MenuStrings.CmdProductName);
			// Each PanelButton takes a text index, a click action and a predicate deciding whether
			// the button is enabled.
			newButton=new PanelButton
			(MenuStrings.CmdNew
			,new PanelButton.ClickAction(NewModel)
			,new PanelButton.ClickFilter(CanNewModel)
			);

			// The load and save buttons each have their own enabled predicate, so each one's
			// enabled state is decided separately.
			loadButton=new PanelButton
			(MenuStrings.CmdLoad
			,new PanelButton.ClickAction(OpenDocument)
			,new PanelButton.ClickFilter(CanOpenDocument)
			);

			saveButton=new PanelButton
			(MenuStrings.CmdSave
			,new PanelButton.ClickAction(ShowSaveNotice)
			,new PanelButton.ClickFilter(CanSave)
			);

			saveAsButton=new PanelButton
			(MenuStrings.CmdSaveAs
			,new PanelButton.ClickAction(ShowSaveAsNotice)
			,new PanelButton.ClickFilter(CanSaveAs)
			);

			// PageTab arguments read as text index, minimum, maximum, default point (the share of
			// the range that pressing the slider's button sets), a flag, a change handler and an
			// enabled predicate; the flag is true on the sliders whose ranges are whole numbers.
			exportFormat=new PageTab
			(MenuStrings.CmdExport
			,0
			,10
			,0
			,true
			,new PageTab.ValueChangedHandler(OnExportFormatChanged)
			,new PageTab.EnabledStateHandler(CanChangeExportFormat)
			);

			// The export button shares its text index with the export format slider above it. Only
			// the click action and the predicate tell them apart.
			exportButton=new PanelButton
			(MenuStrings.CmdExport
			,new PanelButton.ClickAction(ShowExportNotice)
			,new PanelButton.ClickFilter(CanExport)
			);

			imageEditorButton=new PanelButton
			(MenuStrings.CmdEditor
			,new PanelButton.ClickAction(ChooseImageEditor)
			,new PanelButton.ClickFilter(CanChooseImageEditor)
			);

			// The language and help buttons share IsAlwaysEnabled as their predicate.
			languageButton=new PanelButton
			(MenuStrings.CmdLanguage
			,new PanelButton.ClickAction(ApplyLanguage)
			,new PanelButton.ClickFilter(IsAlwaysEnabled)
			);

			helpPageButton=new PanelButton
			(MenuStrings.CmdHelp
			,new PanelButton.ClickAction(OpenHelp)
			,new PanelButton.ClickFilter(IsAlwaysEnabled)
			);

			aboutPageButton=new PanelButton
			(MenuStrings.CmdAbout
			,new PanelButton.ClickAction(OpenInformationDocument)
			,new PanelButton.ClickFilter(AllowDocumentOpen)
			);

			quitButton=new PanelButton
			(MenuStrings.CmdQuit
			,new PanelButton.ClickAction(Quit)
			,new PanelButton.ClickFilter(CanQuit)
			);
			// Closes the group opened by fileSlot; the next group must not start before this
			// call or its controls would land in the wrong slot.
			fileSlot.PopSlot();
			
			// The design group also fills the left column. It is opened only after the file group
			// is closed.
			designSlot=new PanelSlot(PanelSlot.LeftColumn);
			designSpacer=new LocalizedLabel(0);
			designTitle=new LocalizedLabel(MenuStrings.CmdDesign);
			
			modifyContourButton=new PanelButton
			(MenuStrings.CmdModifyContour
			,new PanelButton.ClickAction(ModifyContour)
			,new PanelButton.ClickFilter(CanModifyContour)
			);

			// Using the default point as a share of the range, -1.5 + 3 * 0.5 gives a starting
			// translation of 0.
			translation=new PageTab
			(MenuStrings.CmdTranslation
			,-1.5
			,1.5
			,0.5
			,false
			,new PageTab.ValueChangedHandler(OnTranslationChanged)
			,new PageTab.EnabledStateHandler(CanChangeTranslation)
			);
			
			// The default point 0.23076923076923078 equals 3/13, which gives 1.0 in the 0.1 to 4 range.
			size=new PageTab
			(MenuStrings.CmdSize
			,0.1
			,4
			,0.23076923076923078
			,false
			,new PageTab.ValueChangedHandler(OnSizeChanged)
			,new PageTab.EnabledStateHandler(CanChangeSize)
			);
			
			// The default point 0 sits at the range minimum, so stretching starts at 0.
			stretching=new PageTab
			(MenuStrings.CmdStretching
			,0
			,0.5
			,0
			,false
			,new PageTab.ValueChangedHandler(OnStretchingChanged)
			,new PageTab.EnabledStateHandler(CanChangeStretching)
			);
			
			// -2 + 4 * 0.5 gives 0, so the X swivel starts centred. The Y swivel below uses the
			// same numbers.
			xSwivel=new PageTab
			(MenuStrings.CmdXSwivel
			,-2
			,2
			,0.5
			,false
			,new PageTab.ValueChangedHandler(OnXSwivelChanged)
			,new PageTab.EnabledStateHandler(CanChangeXSwivel)
			);
			
			ySwivel=new PageTab
			(MenuStrings.CmdYSwivel
			,-2
			,2
			,0.5
			,false
			,new PageTab.ValueChangedHandler(OnYSwivelChanged)
			,new PageTab.EnabledStateHandler(CanChangeYSwivel)
			);
			
			// This slider takes whole numbers from 0 to 3 and starts at 0, the first value.
			mirrorAxis=new PageTab
			(MenuStrings.CmdMirrorAxis
			,0
			,3
			,0
			,true
			,new PageTab.ValueChangedHandler(OnMirrorAxisChanged)
			,new PageTab.EnabledStateHandler(CanChangeMirrorAxis)
			);

			// The mirror shift uses the same range and default point as the translation, so it
			// also starts at 0.
			mirrorShift=new PageTab
			(MenuStrings.CmdMirrorShift
			,-1.5
			,1.5
			,0.5
			,false
			,new PageTab.ValueChangedHandler(OnMirrorShiftChanged)
			,new PageTab.EnabledStateHandler(CanChangeMirrorShift)
			);

			// The red, green and blue sliders share the range 0 to 1 and the default point 0.8, so
			// all three channels start at 0.8.
			red=new PageTab
			(MenuStrings.CmdRed
			,0
			,1
			,0.8
			,false
			,new PageTab.ValueChangedHandler(OnRedChanged)
			,new PageTab.EnabledStateHandler(CanChangeRed)
			);

			green=new PageTab
			(MenuStrings.CmdGreen
			,0
			,1
			,0.8
			,false
			,new PageTab.ValueChangedHandler(OnGreenChanged)
			,new PageTab.EnabledStateHandler(CanChangeGreen)
			);
			
			blue=new PageTab
			(MenuStrings.CmdBlue
			,0
			,1
			,0.8
			,false
			,new PageTab.ValueChangedHandler(OnBlueChanged)
			,new PageTab.EnabledStateHandler(CanChangeBlue)
			);
			
			// The emboss edit button comes before the two emboss sliders it sits beside.
			editEmbossButton=new PanelButton
			(MenuStrings.CmdEditEmboss
			,new PanelButton.ClickAction(EditMap)
			,new PanelButton.ClickFilter(CanEditMap)
			);

			// The front and back emboss sliders get identical arguments and differ only in their
			// handlers and predicates.
			embossFront=new PageTab
			(MenuStrings.CmdEmbossFront
			,0
			,8
			,0.8
			,true
			,new PageTab.ValueChangedHandler(OnEmbossFrontChanged)
			,new PageTab.EnabledStateHandler(CanChangeEmbossFront)
			);

			embossBack=new PageTab
			(MenuStrings.CmdEmbossBack
			,0
			,8
			,0.8
			,true
			,new PageTab.ValueChangedHandler(OnEmbossBackChanged)
			,new PageTab.EnabledStateHandler(CanChangeEmbossBack)
			);
			
			designSlot.PopSlot();

			// From this group on, slots go into the right column.
			shapeSlot=new PanelSlot(PanelSlot.RightColumn);
			shapeSpacer=new LocalizedLabel(0);
			shapeTitle=new LocalizedLabel(MenuStrings.CmdShapeManagement);
			 
			mergeButton=new PanelButton
			(MenuStrings.CmdMerge
			,new PanelButton.ClickAction(Merge)
			,new PanelButton.ClickFilter(CanMerge)
			);
			
			removeShapeButton=new PanelButton
			(MenuStrings.CmdRemoveShape
			,new PanelButton.ClickAction(RemoveShape)
			,new PanelButton.ClickFilter(CanRemoveShape)
			);
			
			// Minimum and maximum are both 0 here; the maximum follows the shape count.
			currentShape=new PageTab
			(MenuStrings.CmdCurrentShape
			,0
			,0
			,1
			,true
			,new PageTab.ValueChangedHandler(OnCurrentShapeChanged)
			,new PageTab.EnabledStateHandler(CanChangeCurrentShape)
			);
			
			// The operator slider takes whole numbers from 0 to 3 and starts at the minimum, 0.
			operatorList=new PageTab
			(MenuStrings.CmdOperator
			,0
			,3
			,0
			,true
			,new PageTab.ValueChangedHandler(OnOperatorChanged)
			,new PageTab.EnabledStateHandler(CanChangeOperator)
			);
			shapeSlot.PopSlot();

			groupSlot=new PanelSlot(PanelSlot.RightColumn);
			groupSpacer=new LocalizedLabel(0);
			groupTitle=new LocalizedLabel(MenuStrings.CmdGroupManagement);
			
			addGroupButton=new PanelButton
			(MenuStrings.CmdAddGroup
			,new PanelButton.ClickAction(AddGroup)
			,new PanelButton.ClickFilter(CanAddGroup)
			);
			
			removeGroupButton=new PanelButton
			(MenuStrings.CmdRemoveGroup
			,new PanelButton.ClickAction(RemoveGroup)
			,new PanelButton.ClickFilter(CanRemoveGroup)
			);
			
			// Minimum, maximum and default point are all 1; the maximum follows the group count.
			currentGroup=new PageTab
			(MenuStrings.CmdCurrentGroup
			,1
			,1
			,1
			,true
			,new PageTab.ValueChangedHandler(OnCurrentGroupChanged)
			,new PageTab.EnabledStateHandler(CanChangeCurrentGroup)
			);
			
			// The resolution slider takes whole numbers from 0 to 7.
			resolution=new PageTab
			(MenuStrings.CmdResolution
			,0
			,7
			,0.5
			,true
			,new PageTab.ValueChangedHandler(OnResolutionChanged)
			,new PageTab.EnabledStateHandler(CanChangeResolution)
			);

			groupSlot.PopSlot();

			

			viewSlot=new PanelSlot(PanelSlot.RightColumn);
			viewSpacer=new LocalizedLabel(0);
			viewTitle=new LocalizedLabel(MenuStrings.CmdView);
			
			// The four view buttons each pair their own Show action with a matching Can predicate.
			xViewButton=new PanelButton
			(MenuStrings.CmdX
			,new PanelButton.ClickAction(ShowXView)
			,new PanelButton.ClickFilter(CanShowXView)
			);
			
			yViewButton=new PanelButton
			(MenuStrings.CmdY
			,new PanelButton.ClickAction(ShowYView)
			,new PanelButton.ClickFilter(CanShowYView)
			);
			
			zViewButton=new PanelButton
			(MenuStrings.CmdZ
			,new PanelButton.ClickAction(ShowZView)
			,new PanelButton.ClickFilter(CanShowZView)
			);
			
			shapeViewButton=new PanelButton
			(MenuStrings.CmdShape
			,new PanelButton.ClickAction(ShowShapeView)
			,new PanelButton.ClickFilter(CanShowShapeView)
			);

			// Left-right and top-bottom use the same numbers as the translation slider: -1.5 + 3 *
			// 0.5 gives 0.
			leftRight=new PageTab
			(MenuStrings.CmdLeftRight
			,-1.5
			,1.5
			,0.5
			,false
			,new PageTab.ValueChangedHandler(OnLeftRightChanged)
			,new PageTab.EnabledStateHandler(CanChangeLeftRight)
			);
			
			topBottom=new PageTab
			(MenuStrings.CmdTopBottom
			,-1.5
			,1.5
			,0.5
			,false
			,new PageTab.ValueChangedHandler(OnTopBottomChanged)
			,new PageTab.EnabledStateHandler(CanChangeTopBottom)
			);
			
			// The minimum 2.5 is larger than the maximum 0.1; the default point 0.625 gives
			// 1.0 (2.5 - 2.4 * 0.625).
			zoom=new PageTab
			(MenuStrings.CmdZoom
			,2.5
			,0.1
			,0.625
			,false
			,new PageTab.ValueChangedHandler(OnZoomChanged)
			,new PageTab.EnabledStateHandler(CanChangeZoom)
			);
			viewSlot.PopSlot();

			
			appearanceSlot=new PanelSlot(PanelSlot.RightColumn);
			appearanceSpacer=new LocalizedLabel(0);
			appearanceTitle=new LocalizedLabel(MenuStrings.CmdAppearance);
			
			// The style slider takes whole numbers from 0 to 4 and uses the CmdClassic text index
			// as its label.
			styleList=new PageTab
			(MenuStrings.CmdClassic
			,0
			,4
			,0.45
			,true
			,new PageTab.ValueChangedHandler(OnStyleChanged)
			,new PageTab.EnabledStateHandler(CanChangeStyle)
			);
			
			loadTextureButton=new PanelButton
			(MenuStrings.CmdLoadTexture
			,new PanelButton.ClickAction(LoadTexture)
			,new PanelButton.ClickFilter(CanLoadTexture)
			);
			
			editTextureButton=new PanelButton
			(MenuStrings.CmdEditTexture
			,new PanelButton.ClickAction(EditTexture)
			,new PanelButton.ClickFilter(CanEditTexture)
			);
			
			copyTextureButton=new PanelButton
			(MenuStrings.CmdCopyTexture
			,new PanelButton.ClickAction(CopyTexture)
			,new PanelButton.ClickFilter(CanCopyTexture)
			);
			
			pasteTextureButton=new PanelButton
			(MenuStrings.CmdPasteTexture
			,new PanelButton.ClickAction(PasteTexture)
			,new PanelButton.ClickFilter(CanPasteTexture)
			);
			
			anaglyphButton=new PanelButton
			(MenuStrings.CmdAnaglyphic
			,new PanelButton.ClickAction(ToggleAnaglyph)
			,new PanelButton.ClickFilter(CanToggleAnaglyph)
			);
			
			// The default point gives -5 + 10 * 0.75 = 2.5 as the starting anaglyph offset.
			anaglyphOffset=new PageTab
			(MenuStrings.CmdAnaglyphicOffset
			,-5
			,5
			,0.75
			,false
			,new PageTab.ValueChangedHandler(OnAnaglyphOffsetChanged)
			,new PageTab.EnabledStateHandler(CanChangeAnaglyphOffset)
			);

			// The default point 0.75 gives 0.0375 in the -0.075 to 0.075 range.
			anaglyphFocus=new PageTab
			(MenuStrings.CmdAnaglyphicFocus
			,-0.075
			,0.075
			,0.75
			,false
			,new PageTab.ValueChangedHandler(OnAnaglyphFocusChanged)
			,new PageTab.EnabledStateHandler(CanChangeAnaglyphFocus)
			);

			// A default point of 1 puts the aperture at its maximum, 1, with 0.3 as the lowest
			// value.
			aperture=new PageTab
			(MenuStrings.CmdAperture
			,0.3
			,1
			,1
			,false
			,new PageTab.ValueChangedHandler(OnApertureChanged)
			,new PageTab.EnabledStateHandler(CanChangeAperture)
			);
			
			drawBoxButton=new PanelButton
			(MenuStrings.CmdDrawBox
			,new PanelButton.ClickAction(ToggleBox)
			,new PanelButton.ClickFilter(CanToggleBox)
			);
			
			// The description, license and status labels are created after this call. They sit
			// outside every group slot but are still inside the outer slot.
			appearanceSlot.PopSlot();
			descriptionLabel=new LocalizedLabel(0);
			// The description comes from Setup.graphicsBridge, so the bridge must exist before
			// InitializeControls runs.
			descriptionLabel.SetText(Setup.graphicsBridge.GetDescription());
			licenseLabel=new LocalizedLabel(0);
			licenseLabel.SetText(MenuStrings.Get(MenuStrings.CmdLicenseFor) + " " + Setup.graphicsBridge.GetVersionString());
			licenseLabel.SetText("");
			statusLine=new LocalizedLabel(0);
			
			// The two RotaryKnob views differ only in the constructor flag; both are added to
			// Window before the outer slot is closed.
			rotationKnob=new RotaryKnob(true);
			// The knobs are the only controls in the panel section added to Window here. The other
			// controls are not added anywhere in this method.
			Setup.Window.Controls.Add(rotationKnob);
			
			setValueKnob=new RotaryKnob(false);
			Setup.Window.Controls.Add(setValueKnob);
			
			// This closes the slot opened first, once the knobs are built.
			outerSlot.PopSlot();
			
			// The preview control is created after every slot is closed and is added to
			// Window only after the colours are set further down.
			Setup.Preview=new AlneviaPreviewControl();
			
			// The first call passes null for both sender and event arguments, so LayoutControls
			// must not depend on them. The Resize hook then reruns it every time the window
			// changes size.
			LayoutControls(null, null);
			Setup.Window.Resize+=new EventHandler(LayoutControls); 

			// The type is fully qualified because System.Threading is also imported and has its
			// own Timer, so a bare Timer would be ambiguous. A Windows Forms timer raises Tick on
			// the UI thread.
			var w = new System.Windows.Forms.Timer();
			// The interval is in milliseconds, so OnTimedEvent runs about once a second after
			// Enabled starts the timer. The timer is kept only in this local variable.
			w.Interval=1000;				
			w.Tick += new EventHandler(OnTimedEvent);
			w.Enabled=true;

			

			// White text on black applies to Window; child controls that do not set their own
			// colours take these ambient values.
			Setup.Window.ForeColor=System.Drawing.Color.White;
			// These window colours are set before the preview is added, so the preview joins a
			// window that already uses them.
			Setup.Window.BackColor=System.Drawing.Color.Black;
			Setup.Window.Controls.Add(Setup.Preview);
			
			// This refresh comes last, after every control exists and the first layout has run, so
			// anything UpdateDisplay reads from the panel is already built.
			UpdateDisplay(); 
		} //,InitializeControls()
}
