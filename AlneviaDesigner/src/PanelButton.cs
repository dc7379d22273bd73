using System;
using System.Windows.Forms;
using System.Drawing;

/// <summary>
/// Bouton pour un widget
/// </summary>
class PanelButton : PanelWidget
{
	/// <summary>
	/// Méthode de rappel de validation du bouton
	/// </summary>
	/// <remarks>
	/// La méthode du délégué retourne une valeur booléenne. Si la valeur est <code>true</code>
	/// la méthode enregistrée pour le clic est appelée. Si la valeur est <code>false</code> elle
	/// ne sera pas appelée. La même valeur sert à activer ou désactiver le bouton lors de la
	/// mise à jour de l'affichage.
	/// </remarks>
	/// <param name="sender">Bouton concerné</param>
	public delegate bool ClickFilter(PanelButton sender);

    /// <summary>
	/// Méthode de rappel pour un bouton cliqué
	/// </summary>
	/// <param name="sender">Objet défencadeur de l'événement Click</param>
	public delegate void ClickAction(PanelButton sender);
	
	/// <summary>
	/// Contrôle Windows Forms label pour le texte du bouton
	/// </summary>
	public Label Label;

	/// <summary>
	/// Méthode de rappel pour bouton cliqué
	/// </summary>
	public ClickAction Clicked;

	/// <summary>
	/// Méthode de rappel de validation du bouton
	/// </summary>
	public ClickFilter Filter;

	/// <summary>
	/// Identifiant texte
	/// </summary>
	private int _messageId;

	/// <summary>
	/// Indique si le bouton est survolé par la souris
	/// </summary>
	private bool _isHovered = false;

	/// <summary>
	/// Constructeur
	/// </summary>
	/// <param name="messageId">Identifiant texte</param>
	/// <param name="clicked">Méthode de rappel lors du clic souris</param>
	/// <param name="filter">Méthode de rappel de validation du bouton</param>
	public PanelButton(int messageId, ClickAction clicked,
		 ClickFilter filter)
	{
		// Caption is read from MenuStrings by id; the id is kept so UpdateDisplay can read it again
		// after a language change.
		string w;

		_messageId = messageId;
		w = MenuStrings.Get(_messageId);

		Label = new Label();
		// HostControl is set before AddWidget so the panel sees the label when the widget is
		// registered.
		this.HostControl = Label;
		Label.Text = w;
		Label.FlatStyle = FlatStyle.System;
		Label.Font = new Font("Arial", 8F, FontStyle.Regular, GraphicsUnit.Point);
		// Placement depends on PanelSlot's current mode and offsets, so the label must be laid out
		// before the widget is added to the active slot.
		LayoutLabel();

		PanelSlot.CurrentSlot.AddChild(this);
		Label.Click += new EventHandler(OnLabelClick);
		Label.MouseEnter += new EventHandler(OnHoverStart);
		Label.MouseLeave += new EventHandler(OnHoverEnd);

		// The callbacks are stored after the events are hooked, but no click can arrive inside the
		// constructor, so the order is harmless.
		Clicked = clicked;
		Filter = filter;
	}

	/// <summary>
	/// Définie les paramètres d'affichage de l'étiquette
	/// </summary>
	protected void LayoutLabel()
	{
		int x, y, w, h;
			
		x = 8;
		y = 0;
		w = 140;
		h = 14;

		ApplyBounds(Label, x, y, w, h);
	}

	/// <summary>
	/// Méthode pour la mise à jour des paramètres d'affichage du bouton
	/// </summary>
	public override void UpdateLayout()
	{
		// Mise à jour de ses paramètres
		LayoutLabel();
	}
		
	/// <summary>
	/// Clic souris sur le bouton
	/// </summary>
	/// <param name="sender">Objet envoyeur de l'évémenement</param>
	/// <param name="e">Arguments de l'événement</param>
	protected void OnLabelClick(Object sender, System.EventArgs e)
	{
		if (Clicked == null) // Vérifier qu'une méthode de rappel a bien été défini
			return;

		// With no filter, the click always goes through; the filter is checked on each click, not
		// only at page update.
		bool b = true; // Est à true si aucun délégué n'est défini

		// Vérifier si un délégué est définit
		if (Filter != null)
		{
			if (!Filter(this))
				b = false;
		}

		// Appeler la méthode de rappel
		if (b)
			Clicked(this);
	}
		
	/// <summary>
	/// Curseur sur le bouton
	/// </summary>
	/// <param name="sender">Objet envoyeur de l'évémenement</param>
	/// <param name="e">Arguments de l'événement</param>
	public void OnHoverStart(object sender, System.EventArgs e)
	{
		_isHovered = true;

		// The hover flag is kept even when disabled, so SetEnabled(true) can restore the hover
		// colour later.
		if (!IsChainEnabled())
			return;

		((Label)sender).ForeColor = Color.DarkGray;
	}

	/// <summary>
	/// Curseur en dehors du bouton
	/// </summary>
	/// <param name="sender">Objet envoyeur de l'évémenement</param>
	/// <param name="e">Arguments de l'événement</param>
	public void OnHoverEnd(object sender, System.EventArgs e)
	{
		_isHovered = false;

		if (!IsChainEnabled())
		{
			// A disabled chain keeps the dim grey text instead of going back to white.
			Label.ForeColor = Color.FromArgb(255, 48, 48, 48);
			Label.BackColor = Color.Black;
			return;
		}

		Label.ForeColor = Color.White;
		Label.BackColor = Color.Black;
	}

	/// <summary>
	/// Mise à jour du texte et de l'état du bouton
	/// </summary>
	public override void UpdateDisplay()
	{
		string w;

		w = MenuStrings.Get(_messageId);
		Label.Text = w;
		
		// The same filter that blocks clicks also greys the button on each page update, so both
		// stay in step.
		if (Filter != null)
			SetEnabled(Filter(this));
	}
		
	/// <summary>
	/// Méthode permettant d'activer ou désactiver le bouton
	/// </summary>
	/// <param name="enabled">Valeur booléenne à true le bouton est actif sinon false</param>
	public override void SetEnabled(bool enabled)
	{
		IsEnabled = enabled;

		// A disabled button shows "..." in place of its caption; the real text only comes back on
		// the next UpdateDisplay or SetMessageId.
		if (!IsEnabled)
		{
			Label.ForeColor = Color.FromArgb(255, 48, 48, 48);
			Label.BackColor = Color.Black;
			Label.Text = "...";
			return;
		}

		if (_isHovered)
		{
			Label.ForeColor = Color.DarkGray;
		}
		else
		{
			Label.ForeColor = Color.White;
		}

		Label.BackColor = Color.Black;
	}

	/// <summary>
	/// Modifie l'étiquette du bouton
	/// </summary>
	/// <param name="messageId">Identifiant texte</param>
	public void SetMessageId(int messageId)
	{
		// The id is saved even when disabled, so the next page update shows the new caption.
		_messageId = messageId;

		if (!IsChainEnabled())
			return;

		string w;

		w = MenuStrings.Get(_messageId);

		Label.Text = w;
	}

	/// <summary>
	/// Modifie l'étiquette du bouton
	/// </summary>
	/// <param name="text">Texte de l'étiquette du bouton</param>
	public void SetCustomText(string text)
	{
		// Id 0 is stored, so a later UpdateDisplay replaces the custom text with
		// MenuStrings.Get(0).
		this._messageId = 0;

		if (!IsChainEnabled())
			return;

		Label.Text = text;
	}
}
