internal partial class MainForm {
	private PanelSlot layoutState;
	private PanelSlot cursorState;
	private LocalizedLabel leftHost;
	private LocalizedLabel rightHost;
	private PanelButton homeButton;
	private PanelButton loadButton;
	private PanelButton exitButton;
	private PanelButton statusLabel;
	private PanelButton backButton;
	private PanelButton nextButton;
	private PageTab gridView;
	private PanelButton gridHeader;
	private PanelButton searchBox;
	private PanelButton closeButton;
	private PanelButton menuStrip;
	private PanelButton helpButton;
	private PanelSlot metricsSlot;
	private LocalizedLabel metricsHost;
	private LocalizedLabel metricsHostTwo;
	public PageTab metricsTab;
	private PanelButton metricsButton;
	private PageTab recentItems;
	public PanelButton previewPanel;
	private PanelButton resetButton;
	private PageTab pageSelector;
	private PanelSlot pageSlot;
	private LocalizedLabel pageHost;
	private LocalizedLabel pageHostTwo;
	public PageTab pageTab;
	private PanelButton pageButton;
	private PanelButton pageScrollButton;
	private PanelButton addPageButton;
	private PanelButton removePageButton;
	private PageTab previewEntry;
	private PanelSlot tabMetrics;
	private LocalizedLabel tabHost;
	private LocalizedLabel tabHostTwo;
	private PanelButton saveButton;
	private PageTab gridSize;
	private PageTab snapMode;
	private PageTab gridMode;
	private PageTab opacity;
	private PanelButton resetViewButton;
	private PageTab gridStyle;
	private PanelButton gridButton;
	private PageTab languageList;
	private PanelSlot themeSlot;
	private LocalizedLabel themeHost;
	private LocalizedLabel themeHostTwo;
	private PanelButton printButton;
	private PanelButton shareButton;
	private PanelButton undoButton;
	public PanelButton redoButton;
	public PanelButton optionsButton;
	private PageTab columnList;
	private PageTab rowList;
	private PageTab cellList;
	private PanelSlot exportSlot;
	private LocalizedLabel exportHost;
	private LocalizedLabel exportHostTwo;
	public PageTab Controller;
	public PageTab Target;
	private PageTab Sensor;
	private PageTab offsetX;
	private PageTab offsetY;
	private PageTab sensorMin;
	private PageTab sensorMax;
	private PageTab Counter;
	private PageTab Timer;
	private PanelButton progressBar;
	private PageTab dropdownItem;
	private PageTab dropdownItemTwo;
	private PageTab caretItem;
	private PanelButton zoomButton;
	private PageTab sliderControl;
	private PageTab secondarySlider;
	private PageTab displayScale;
	private PanelButton scrollButton;
	private PanelButton splitterPanel;
	private PanelButton splitterPanelTwo;
	private PanelButton hintLabel;
	private PanelButton hintLabelTwo;
	public LocalizedLabel leftPanelHost;
	public LocalizedLabel rightPanelHost;
	public LocalizedLabel titlePanelHost;
	public RotaryKnob MainCanvas;
	public RotaryKnob PreviewCanvas;

	/// <summary>
	/// Passing null with true clears the current selection.
	/// </summary>
	protected void ResetLayout() {
		SelectContent(null, true);
	}

	protected void LayoutControls(object sender, System.EventArgs e) {
		int w = 156;
		int free = Setup.SceneBuffer.ClientSize.Width - w * 2;
		// Vertical room for the square viewport is the client height minus three 16-pixel margins.
		int t = Setup.SceneBuffer.ClientSize.Height - 16 - 16 - 16;
		// Side of the square viewport: the smaller of the free width less 16 and the free height,
		// but at least 128.
		int h = free - 16;
		if (t < h) h = t;
		if (h < 128) h = 128;
		// Rounds the side down to a multiple of 16; for example 500 becomes 496.
		h /= 16;
		h *= 16;
		// Offset that centres the square between the two 156-pixel side columns, kept at 8 or
		// more.
		int y = (Setup.SceneBuffer.ClientSize.Width - w * 2 - h) / 2;
		if (y < 8) y = 8;
		// The two labels sit directly under the viewport, 13 pixels apart, and share its width.
		leftPanelHost.DisplayLabel.Location = new System.Drawing.Point(w + y, 24 + h);
		leftPanelHost.DisplayLabel.Width = h;
		rightPanelHost.DisplayLabel.Location = new System.Drawing.Point(w + y, 24 + h + 13);
		rightPanelHost.DisplayLabel.Width = h;
		titlePanelHost.DisplayLabel.Location = new System.Drawing.Point(w + y + 8, 8);
		titlePanelHost.DisplayLabel.Width = h;
		Setup.CameraCache.Location = new System.Drawing.Point(w + y, 24);
		Setup.CameraCache.Size = new System.Drawing.Size(h, h);
		Setup.CameraCache.Width = h;
		Setup.CameraCache.Height = h;
		rightPanelHost.SetText("");
		int i, j;
		i = 16;
		j = Setup.SceneBuffer.ClientSize.Height - 16 - 128 - 8;
		// The knob's top edge is held at 498 or lower on screen so it stays clear of content above
		// it in short windows.
		if (j <= 498) j = 498;
		MainCanvas.Location = new System.Drawing.Point(i, j);
		i = Setup.SceneBuffer.ClientSize.Width - 128 - 16 - 4;
		j = Setup.SceneBuffer.ClientSize.Height - 16 - 128 - 8;
		// The right knob is held at x 300 or more so that in narrow windows it does not overlap
		// the left knob at x 16.
		if (i <= 300) i = 300;
		if (j <= 498) j = 498;
		PreviewCanvas.Location = new System.Drawing.Point(i, j);
		// Static panel offsets and sizes are zeroed so UpdateLayout rebuilds them from scratch
		// rather than adding to values from the previous size.
		PanelSlot.FixedOffset = 0;
		PanelSlot.AccumulatedOffset = 0;
		PanelSlot.PanelWidth = 0;
		PanelSlot.s_InnerY_GUICalc = 0;
		Setup.ActiveScene.layoutState.ReinitializeTrack();
	}

	protected void LoadContent(PanelButton button) {
		ResetLayout();
		// -1 marks that no code has been seen since the load.
		lastCode = -1;
		Setup.graphicsBridge.ResetState();
		Setup.ResourceTextOne = MenuStrings.Get(78);
		Setup.ResourceTextTwo = Setup.ResourceTextOne;
		// The window title is the resource text plus ".alnevia - " plus a second resource text.
		Setup.SceneBuffer.Text = Setup.ResourceTextOne + ".alnevia - " + Setup.ResourceTextThree;
		Setup.CameraCache.ResetView(true, true, true);
		Setup.CameraCache.SetDrawState(0);
		Setup.CameraCache.SetImagePath(null);
		Setup.ActiveScene.OnPageUpdate();
		Setup.SceneBuffer.Invalidate();
		// Content is reloaded only when the reset view reports that it needs a relayout.
		if (Setup.CameraCache.needsRedraw) {
			ReloadContent(null);
		}
		OnPageUpdate();
	}
}
