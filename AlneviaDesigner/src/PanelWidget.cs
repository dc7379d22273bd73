using System.Windows.Forms;
using System.Drawing;

/// <summary>
/// Classe parente pour la gestion des boutons
/// </summary>
class PanelWidget
{
	/// <summary>
	/// Contrôle autre appelant les contrôles enfants pour le mettre à jour
	/// </summary>
	public Control HostControl;

	/// <summary>
	/// Position gauche
	/// </summary>
	public int Left = 0;

	/// <summary>
	/// Position haute
	/// </summary>
	public int Top = 0;

	/// <summary>
	/// Largeur
	/// </summary>
	public int Width = 0;

	/// <summary>
	/// Hauteur
	/// </summary>
	public int Height = 0;

	/// <summary>
	/// Bouton actif ou non
	/// </summary>
	public bool IsEnabled = true;

	/// <summary>
	/// Intermédiaire pour l'accès aux boutons enfants
	/// </summary>
	public PanelWidget Parent = null;

	/// <summary>
	/// Constructeur par défaut
	/// </summary>
	public PanelWidget()
	{
	}

	/// <summary>
	/// Remplir les paramètes d'affichage
	/// </summary>
	/// <param name="control">Contrôle parent à placer</param>
	/// <param name="x">Position en X</param>
	/// <param name="y">Position en Y</param>
	/// <param name="width">Largeur</param>
	/// <param name="height">Hauteur</param>
	protected void ApplyBounds(Control control, int x, int y, int width, int height)
	{
		// Column 0 stacks widgets down the left column, any other column down the right one. For
		// example, x = 8 with LeftColumnX 10 gives Left 18.
		if (PanelSlot.CurrentColumn == PanelSlot.LeftColumn)
		{
			x += PanelSlot.LeftColumnX;
			y += PanelSlot.LeftColumnY;
		}
		else
		{
			x += PanelSlot.RightColumnX;
			y += PanelSlot.RightColumnY;
		}

		// Retaille et repositionnement
		if (control != null)
		{
			// The bounds are still recorded when the control is null, so layout can be worked out
			// without a host control.
			control.Location = new Point(x, y);
			control.Size = new Size(width, height);
		}

		// Enregister les paramètres
		Left = x;
		Top = y;
		Width = width;
		Height = height;
	}

	/// <summary>
	/// Mise à jour des paramètres d'affichage
	/// </summary>
	public virtual void UpdateDisplay()
	{
		// Méthode à redéfinir dans les classes enfants
	}

	/// <summary>
	/// Mise à jour des paramètres uniquement pour les sous-boutons
	/// </summary>
	public virtual void UpdateLayout()
	{
		// Méthode à redéfinir dans les classes enfants
	}

	/// <summary>
	/// Activer ou désactiver le bouton
	/// </summary>
	/// <param name="enabled">Est à true le bouton est actif sinon false</param>
	public virtual void SetEnabled(bool enabled)
	{
		// The base class only triggers a refresh; a subclass override that does not call base
		// skips UpdateDisplay.
		IsEnabled = enabled;

		UpdateDisplay();
	}
	
	/// <summary>
	/// Vérifier si le bouton est actif
	/// </summary>
	/// <returns>Est à true si le bouton et tous les autres de l'arborescence au dessus de lui sont actifs sinon false</returns>
	public bool IsChainEnabled()
	{
		PanelWidget w = this;

		// The walk stops at the first disabled ancestor. A root with a null Parent ends the loop;
		// a Parent cycle would never end.
		while (w != null)
		{
			if (!w.IsEnabled)
				return false;

			w = w.Parent;
		}

		return true;
	}
}
