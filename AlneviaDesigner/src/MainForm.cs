internal partial class MainForm {
	/// <summary>
	/// Root slot of the panel tree; LayoutControls starts each layout pass from the same field on
	/// Setup.Panels rather than from this instance.
	/// </summary>
	private PanelSlot outerSlot;
	private PanelSlot fileSlot;
	private LocalizedLabel fileSpacer;
	private LocalizedLabel fileTitle;
	private PanelButton homeButton;
	private PanelButton newButton;
	private PanelButton quitButton;
	private PanelButton loadButton;
	private PanelButton saveButton;
	private PanelButton saveAsButton;
	private PageTab exportFormat;
	private PanelButton exportButton;
	private PanelButton helpPageButton;
	private PanelButton languageButton;
	private PanelButton aboutPageButton;
	private PanelButton helpButton;
	private PanelSlot shapeSlot;
	private LocalizedLabel shapeSpacer;
	private LocalizedLabel shapeTitle;
	public PageTab metricsTab;
	private PanelButton metricsButton;
	private PageTab operatorList;
	public PanelButton mergeButton;
	private PanelButton removeShapeButton;
	private PageTab currentShape;
	private PanelSlot groupSlot;
	private LocalizedLabel groupSpacer;
	private LocalizedLabel groupTitle;
	public PageTab pageTab;
	private PanelButton pageButton;
	private PanelButton pageScrollButton;
	private PanelButton addGroupButton;
	private PanelButton removeGroupButton;
	private PageTab currentGroup;
	private PanelSlot appearanceSlot;
	private LocalizedLabel appearanceSpacer;
	private LocalizedLabel appearanceTitle;
	private PanelButton anaglyphButton;
	private PageTab gridSize;
	private PageTab anaglyphOffset;
	private PageTab anaglyphFocus;
	private PageTab aperture;
	private PanelButton drawBoxButton;
	private PageTab gridStyle;
	private PanelButton gridButton;
	private PageTab styleList;
	private PanelSlot viewSlot;
	private LocalizedLabel viewSpacer;
	private LocalizedLabel viewTitle;
	private PanelButton xViewButton;
	private PanelButton yViewButton;
	private PanelButton zViewButton;
	public PanelButton shapeViewButton;
	public PanelButton optionsButton;
	private PageTab leftRight;
	private PageTab topBottom;
	private PageTab zoom;
	private PanelSlot designSlot;
	private LocalizedLabel designSpacer;
	private LocalizedLabel designTitle;
	public PageTab translation;
	public PageTab size;
	private PageTab stretching;
	private PageTab xSwivel;
	private PageTab ySwivel;
	private PageTab sensorMin;
	private PageTab sensorMax;
	private PageTab mirrorAxis;
	private PageTab mirrorShift;
	private PanelButton modifyContourButton;
	private PageTab red;
	private PageTab green;
	private PageTab blue;
	private PanelButton editEmbossButton;
	private PageTab embossFront;
	private PageTab embossBack;
	private PageTab resolution;
	private PanelButton loadTextureButton;
	private PanelButton editTextureButton;
	private PanelButton imageEditorButton;
	private PanelButton copyTextureButton;
	private PanelButton pasteTextureButton;
	public LocalizedLabel descriptionLabel;
	public LocalizedLabel licenseLabel;
	public LocalizedLabel statusLine;
	/// <summary>
	/// Both knobs are placed by LayoutControls near the bottom corners of the window, with the
	/// rotation knob on the left and the set-value knob on the right.
	/// </summary>
	public RotaryKnob rotationKnob;
	public RotaryKnob setValueKnob;

	/// <summary>
	/// Delegates to SetActiveSlider with no slider, so any slider chosen earlier is dropped.
	/// </summary>
	protected void ClearActiveSlider() {
		SetActiveSlider(null, true);
	}

	/// <summary>
	/// Matches the EventHandler signature, so it can be attached to window events as well as called
	/// directly. It sizes a square preview between two 156-pixel columns and anchors the labels and
	/// knobs to it. For a 1000×700 client area: the free width is 688, the height is 652, and side
	/// = min(688-16, 652) = 652, rounded down to 640. The margin is (688-640)/2 = 24, so the
	/// preview sits at (180, 24).
	/// </summary>
	protected void LayoutControls(object sender, System.EventArgs e) {
		int columnWidth = 156;
		int freeWidth = Setup.Window.ClientSize.Width - columnWidth * 2;
		// Three 16-pixel strips are taken off the height: space above the preview, below it, and
		// the bottom edge.
		int height = Setup.Window.ClientSize.Height - 16 - 16 - 16;
		int side = freeWidth - 16;
		if (height < side) side = height;
		// The preview never shrinks below 128 pixels, even when the window is smaller than that.
		if (side < 128) side = 128;
		// Integer division followed by multiplication rounds the side down to a multiple of 16,
		// for example 652 becomes 640.
		side /= 16;
		side *= 16;
		int margin = (Setup.Window.ClientSize.Width - columnWidth * 2 - side) / 2;
		// On narrow windows the margin could be zero or negative, so it is clamped to 8.
		if (margin < 8) margin = 8;
		// The description sits directly under the preview, and the license line sits 13 pixels
		// below it, both as wide as the preview.
		descriptionLabel.DisplayLabel.Location = new System.Drawing.Point(columnWidth + margin, 24 + side);
		descriptionLabel.DisplayLabel.Width = side;
		licenseLabel.DisplayLabel.Location = new System.Drawing.Point(columnWidth + margin, 24 + side + 13);
		licenseLabel.DisplayLabel.Width = side;
		// The status line sits in the 24-pixel strip above the preview and is indented 8 pixels
		// further.
		statusLine.DisplayLabel.Location = new System.Drawing.Point(columnWidth + margin + 8, 8);
		statusLine.DisplayLabel.Width = side;
		Setup.Preview.Location = new System.Drawing.Point(columnWidth + margin, 24);
		Setup.Preview.Size = new System.Drawing.Size(side, side);
		Setup.Preview.Width = side;
		Setup.Preview.Height = side;
		// The license text is cleared on every layout pass.
		licenseLabel.SetText("");
		int knobX, knobY;
		knobX = 16;
		// Places the 128-pixel knob 24 pixels above the bottom edge. The clamp keeps it at y 498
		// or lower, so a 600-pixel-high window gives 498 instead of 448.
		knobY = Setup.Window.ClientSize.Height - 16 - 128 - 8;
		if (knobY <= 498) knobY = 498;
		rotationKnob.Location = new System.Drawing.Point(knobX, knobY);
		// Measured from the right edge, with x clamped to at least 300.
		knobX = Setup.Window.ClientSize.Width - 128 - 16 - 4;
		knobY = Setup.Window.ClientSize.Height - 16 - 128 - 8;
		if (knobX <= 300) knobX = 300;
		if (knobY <= 498) knobY = 498;
		setValueKnob.Location = new System.Drawing.Point(knobX, knobY);
		// The static column positions are zeroed on every call, before the root slot's
		// UpdateLayout runs.
		PanelSlot.LeftColumnX = 0;
		PanelSlot.LeftColumnY = 0;
		PanelSlot.RightColumnX = 0;
		PanelSlot.RightColumnY = 0;
		Setup.Panels.outerSlot.UpdateLayout();
	}

	protected void NewModel(PanelButton button) {
		ClearActiveSlider();
		// Resets the change count first, before the graphics state and document name are replaced.
		loadedChangeCount = -1;
		Setup.graphicsBridge.ResetState();
		Setup.DocumentName = MenuStrings.Get(MenuStrings.CmdNoName);
		// An unnamed document uses its display name as its path too.
		Setup.DocumentPath = Setup.DocumentName;
		// The window title is the resource text plus ".alnevia - " plus a second resource text.
		Setup.Window.Text = Setup.DocumentName + ".alnevia - " + Setup.ProductTitle;
		// Resets all three view flags, sets the draw state to 0, and clears the image path before
		// the panels refresh.
		Setup.Preview.ResetView(true, true, true);
		Setup.Preview.SetDrawState(0);
		Setup.Preview.SetImagePath(null);
		Setup.Panels.UpdateDisplay();
		Setup.Window.Invalidate();
		// Content is reloaded only when the preview reports that it needs a redraw.
		if (Setup.Preview.needsRedraw) {
			ReloadContent(null);
		}
		// Runs last, so the display reflects any content reloaded just above.
		UpdateDisplay();
	}
}
