/*
 * Maps integer codes to user-interface text in English or French: menu labels, messages,
 * file-dialog filters and export format names. The constants name most of the codes, and Get
 * switches on the shared French flag to pick one of two parallel tables; the two-argument overload
 * sets that flag only for the length of one lookup. The first lookup of any kind runs
 * VerifyTables, which computes a sum from the combined French and English text of each code and
 * compares it with the Checksums array. On a mismatch it calls Fail, which starts the
 * Descend/Ascend recursion.
 */
using System;

internal class MenuStrings
{
	/// <summary>
	/// Each constant is a key for Get. The numbering has gaps (50, 52–72, 97, 126), and Get also
	/// answers code 86, which has no constant. Any string edit here must be matched by a new entry
	/// in Checksums.
	/// </summary>
	public const int CmdNew = 1;
	public const int CmdLoad = 2;
	public const int CmdSave = 3;
	public const int CmdSaveAs = 4;
	public const int CmdExportVrml1 = 5;
	public const int CmdExportObj = 6;
	public const int CmdExportOff = 7;
	public const int CmdHelp = 8;
	public const int CmdAbout = 9;
	public const int CmdQuit = 10;
	public const int CmdShapeManagement = 11;
	public const int CmdCurrentShape = 12;
	public const int CmdRemoveShape = 13;
	public const int CmdOperator = 14;
	public const int CmdGroupManagement = 15;
	public const int CmdCurrentGroup = 16;
	public const int CmdAddGroup = 17;
	public const int CmdRemoveGroup = 18;
	public const int CmdAppearance = 19;
	public const int CmdClassic = 20;
	public const int CmdTextured = 21;
	public const int CmdView = 22;
	public const int CmdX = 23;
	public const int CmdY = 24;
	public const int CmdZ = 25;
	public const int CmdShape = 26;
	public const int CmdDesign = 27;
	public const int CmdTranslation = 28;
	public const int CmdSize = 29;
	public const int CmdXSwivel = 30;
	public const int CmdYSwivel = 31;
	public const int CmdMirrorAxis = 32;
	public const int CmdMirrorShift = 33;
	public const int CmdRed = 34;
	public const int CmdGreen = 35;
	public const int CmdBlue = 36;
	public const int CmdMerge = 37;
	public const int CmdModifyContour = 38;
	public const int CmdProductName = 39;
	public const int CmdNoMirror = 40;
	public const int CmdXMirror = 41;
	public const int CmdYMirror = 42;
	public const int CmdZMirror = 43;
	public const int CmdUnion = 44;
	public const int CmdIntersection = 45;
	public const int CmdDifference1 = 46;
	public const int CmdDifference2 = 47;
	public const int CmdLanguage = 48;
	public const int CmdEnvmap = 49;
	/// <summary>
	/// Codes 52 to 72 are not in either table, so Get returns null for them.
	/// </summary>
	public const int CmdStretching = 51;
	/// <summary>
	/// Numbering resumes at 73 after the gap that follows CmdStretching.
	/// </summary>
	public const int CmdFinishModification = 73;
	public const int CmdResolution = 74;
	public const int CmdLeftRight = 75;
	public const int CmdTopBottom = 76;
	public const int CmdZoom = 77;
	public const int CmdNoName = 78;
	public const int MsgInternalError = 79;
	public const int MsgReadError = 80;
	public const int MsgWriteError = 81;
	/// <summary>
	/// Codes 82 and 83 map to the empty string in both languages, so VerifyTables skips them.
	/// </summary>
	public const int CmdBlank82 = 82;
	public const int CmdBlank83 = 83;
	public const int MsgFeatureUnavailable = 84;
	/// <summary>
	/// Both languages give the same text for this code and for CmdProductName.
	/// </summary>
	public const int CmdProductNameAlt = 85;
	/// <summary>
	/// Code 86 comes before this one, but only as a switch case ("export vrml 2"); no constant
	/// names it.
	/// </summary>
	public const int MsgSaveBeforeLeaving = 87;
	public const int CmdAnaglyphic = 88;
	public const int CmdAnaglyphicOffset = 89;
	public const int CmdAnaglyphicFocus = 90;
	public const int CmdAperture = 91;
	public const int CmdDrawBox = 92;
	/// <summary>
	/// Neither switch has a case for 93, so Get returns null for this code in both languages.
	/// </summary>
	public const int CmdReserved93 = 93;
	public const int CmdLicenseFor = 94;
	public const int CmdMergedModel = 95;
	public const int MsgMergeWait = 96;
	/// <summary>
	/// The text for this code and for WordShapes carries no number, so callers must build phrases
	/// such as a shape count around them.
	/// </summary>
	public const int WordOneShape = 98;
	public const int WordShapes = 99;
	public const int CmdEmptyModel = 100;
	public const int MsgVersionError = 101;
	public const int MsgLicenseError = 102;
	public const int MsgMergingProcessIn = 103;
	/// <summary>
	/// UnitSeconds and UnitSecond are separate entries, so the caller picks the plural or singular
	/// form.
	/// </summary>
	public const int UnitSeconds = 104;
	public const int UnitSecond = 105;
	public const int MsgDownloadedOn = 106;
	public const int CmdEditTexture = 107;
	public const int CmdEditor = 108;
	public const int CmdRemoveBox = 109;
	public const int CmdFinishAnaglyphic = 110;
	public const int MsgImageEditorError = 111;
	public const int MsgPressOkWhenDone = 112;
	public const int MsgRegenerateImage = 113;
	public const int CmdSelectExecutable = 114;
	/// <summary>
	/// The filter strings use the "label | pattern" pair format of Windows Forms file dialogs. The
	/// value for FilterAlneviaAndImages holds two such pairs.
	/// </summary>
	public const int FilterAlneviaFiles = 115;
	public const int FilterAlneviaAndImages = 116;
	public const int FilterExecutables = 117;
	public const int MsgLoading = 118;
	public const int MsgDemoTextureWarning = 119;
	public const int CmdRotation = 120;
	public const int CmdSetValue = 121;
	public const int CmdCartoon = 122;
	public const int CmdWireFrame = 123;
	public const int HintRotationKeys = 124;
	public const int HintSetValueKeys = 125;
	public const int CmdEditEmboss = 127;
	public const int CmdEmbossFront = 128;
	public const int CmdEmbossBack = 129;
	public const int CmdCopyTexture = 130;
	public const int CmdPasteTexture = 131;
	public const int CmdLoadTexture = 132;
	public const int MsgClipboardNoImage = 133;
	public const int MsgRegenerateImageWarning = 134;
	public const int FilterImages = 135;
	public const int MsgSaveBeforeExport = 136;
	public const int MsgExportDone = 137;
	public const int MsgInvalidProjectName = 138;
	public const int CmdExport = 139;
	/// <summary>
	/// Codes 140 to 150 are export format labels. Their text is the same in both tables.
	/// </summary>
	public const int FormatVrml1 = 140;
	public const int FormatVrml2 = 141;
	public const int FormatObj = 142;
	public const int FormatOff = 143;
	public const int Format3dsAsc = 144;
	public const int FormatDxf = 145;
	public const int FormatDirectX = 146;
	public const int FormatStl = 147;
	public const int FormatX3d = 148;
	public const int FormatCOpenGl = 149;
	public const int FormatSketchup = 150;
	/// <summary>
	/// The three Sketchup hint strings begin or end with newlines. This suggests they are joined
	/// around other text, such as a file name or a directory.
	/// </summary>
	public const int MsgSketchupHint = 151;
	public const int MsgSketchupHintTwo = 152;
	public const int MsgSketchupHintThree = 153;

	/// <summary>
	/// Selects the table used by the one-argument Get. Any caller can change this static flag for
	/// the whole program.
	/// </summary>
	public static bool French = false;
	/// <summary>
	/// Set to true before the first VerifyTables run, so the check runs at most once per process.
	/// </summary>
	public static bool TablesVerified = false;

	/// <summary>
	/// Saves French, sets it to the requested language, looks the code up and restores the saved
	/// value. The global setting is unchanged once the call returns.
	/// </summary>
	public static string Get(int code, bool french)
	{
		bool previous = French;
		French = french;
		string text = Get(code);
		French = previous;
		return text;
	}

	/// <summary>
	/// Returns the text for code in the language chosen by French. It returns null for any code
	/// with no case, for example 93 or a negative number, and "" for code 0.
	/// </summary>
	public static string Get(int code)
	{
		// The flag must be set before VerifyTables runs. VerifyTables calls back into Get, and
		// that nested call sees the flag as already true instead of starting the check again.
		if (!TablesVerified) {
			TablesVerified = true;
			VerifyTables();
		}
		// Stays null unless a case below assigns it, which is how unknown codes produce null.
		string text = null;
		// This English block and the French block below each test French. The flag does not change
		// between the two tests, so exactly one switch runs.
		if (!French) {
			switch (code) {
				case 0: text = ""; break;
				case 1: text = "new"; break;
				case 2: text = "load"; break;
				case 3: text = "save"; break;
				case 4: text = "save as"; break;
				case 5: text = "export vrml 1"; break;
				// This case is placed out of numeric order next to the other export entries.
				// Switch order does not affect the result.
				case 86: text = "export vrml 2"; break;
				case 6: text = "export obj"; break;
				case 7: text = "export off"; break;
				case 8: text = "help"; break;
				case 9: text = "about"; break;
				case 10: text = "quit"; break;
				case 11: text = "shape management"; break;
				case 12: text = "current shape"; break;
				case 13: text = "remove shape (del)"; break;
				case 14: text = "operator"; break;
				case 15: text = "group management"; break;
				case 16: text = "current group"; break;
				case 17: text = "add group"; break;
				case 18: text = "remove group"; break;
				case 19: text = "appearence"; break;
				case 20: text = "classic"; break;
				case 21: text = "textured"; break;
				case 22: text = "view"; break;
				case 23: text = "x (p3/f5)"; break;
				case 24: text = "y (p7/f6)"; break;
				case 25: text = "z (p1/f7)"; break;
				case 26: text = "shape (p0/f8)"; break;
				case 27: text = "design"; break;
				case 28: text = "translation (5/6)"; break;
				case 29: text = "size (7/8)"; break;
				case 30: text = "x swivel"; break;
				case 31: text = "y swivel"; break;
				case 32: text = "mirror axis"; break;
				case 33: text = "mirror shift"; break;
				case 34: text = "red"; break;
				case 35: text = "green"; break;
				case 36: text = "blue"; break;
				case 37: text = "merge (space)"; break;
				case 38: text = "modify contour (enter)"; break;
				case 39: text = "Alnevia Designer"; break;
				case 40: text = "no mirror"; break;
				case 41: text = "x mirror"; break;
				case 42: text = "y mirror"; break;
				case 43: text = "z mirror"; break;
				case 44: text = "union"; break;
				case 45: text = "intersection"; break;
				case 46: text = "difference 1"; break;
				case 47: text = "difference 2"; break;
				case 48: text = "language: english"; break;
				case 49: text = "envmap"; break;
				case 51: text = "stretching"; break;
				case 73: text = "finish modification"; break;
				case 74: text = "resolution"; break;
				case 75: text = "left right"; break;
				case 76: text = "top bottom"; break;
				case 77: text = "zoom"; break;
				case 78: text = "noName"; break;
				case 79: text = "An unknown internal error occured. You should save and quit."; break;
				case 80: text = "An error occured while reading the file."; break;
				case 81: text = "An error occured while writing a file. Warning."; break;
				case 82: text = ""; break;
				case 83: text = ""; break;
				case 84: text = "Sorry, this feature is not available in this version."; break;
				case 85: text = "Alnevia Designer"; break;
				case 87: text = "Do you want to save before leaving?"; break;
				case 88: text = "anaglyphic"; break;
				case 89: text = "anaglyphic offset"; break;
				case 90: text = "anaglyphic focus"; break;
				case 91: text = "aperture"; break;
				case 92: text = "draw box"; break;
				case 94: text = "license for"; break;
				case 95: text = "merged model"; break;
				case 96: text = "please wait (merging process)"; break;
				case 98: text = "one shape"; break;
				case 99: text = "shapes"; break;
				case 100: text = "empty model"; break;
				case 102: text = "error in license information"; break;
				case 101: text = "error in version information"; break;
				case 103: text = "merging process in"; break;
				case 104: text = "seconds"; break;
				case 105: text = "second"; break;
				case 106: text = "downloaded on"; break;
				case 107: text = "edit texture"; break;
				case 108: text = "editor: "; break;
				case 109: text = "remove box"; break;
				case 110: text = "finish anaglyphic"; break;
				case 111: text = "An error occured while launching the image editor."; break;
				case 112: text = "Press OK when your work on the image editor is finished."; break;
				case 113: text = "Do you want to regenerate the image?"; break;
				case 114: text = "select a new executable"; break;
				case 115: text = "alnevia files (*.alnevia) | *.alnevia"; break;
				case 116: text = "alnevia files (*.alnevia) | *.alnevia | images files (*.*)| *.*"; break;
				case 117: text = "executable files (*.exe) | *.exe "; break;
				case 118: text = "loading, please wait..."; break;
				case 119: text = "Sorry, the texture will not be updated in this demo version."; break;
				case 120: text = "rotation"; break;
				case 121: text = "set value"; break;
				case 122: text = "cartoon"; break;
				case 123: text = "wire frame"; break;
				case 124: text = "(p4/p6/p8/p2/f1/f2/f3/f4)"; break;
				case 125: text = "(-/+/pgUp/pgDn/1/2/3/4/ctl)"; break;
				case 127: text = "edit emboss"; break;
				case 128: text = "emboss front"; break;
				case 129: text = "emboss back"; break;
				case 130: text = "copy texture"; break;
				case 131: text = "paste texture"; break;
				case 132: text = "load texture"; break;
				case 133: text = "Pasting the texture is impossible because the clipboard does not contain an image."; break;
				case 134: text = "Do you want to regenerate the image? Warning! If yes, the current one will be erased."; break;
				case 135: text = "images files (*.*)| *.*"; break;
				case 136: text = "Before exporting, you should save the current project."; break;
				case 137: text = "The export has been done in"; break;
				case 138: text = "The project name cannot be 'noName'. Please try again."; break;
				case 139: text = "export"; break;
				case 140: text = "VRML 1 (.wrl)"; break;
				case 141: text = "VRML 2/97 (.wrl)"; break;
				case 142: text = "Maya OBJ (.obj)"; break;
				case 143: text = "OFF (.off)"; break;
				case 144: text = "3DS ASC (.asc)"; break;
				case 145: text = "DXF (.dxf)"; break;
				case 146: text = "DirectX (.x)"; break;
				case 147: text = "STL (.stl)"; break;
				case 148: text = "X3D (.x3d)"; break;
				case 149: text = "C OpenGL (.c)"; break;
				case 150: text = "Sketckup"; break;
				case 151: text = "If not already done, you should install yourself the file\n"; break;
				case 152: text = "\nin the directory called Plugins of Google Sketchup application, for instance\n"; break;
				case 153: text = "Now you can select the menu 'Plugins>Alnevia import' in SketchUp.\n"; break;
			}
		}
		// This is a separate if rather than an else, but it is still exclusive with the English
		// block, because both test the same unchanged flag.
		if (French) {
			switch (code) {
				case 0: text = ""; break;
				case 1: text = "nouveau"; break;
				case 2: text = "charger"; break;
				case 3: text = "sauver"; break;
				case 4: text = "sauver sous"; break;
				case 5: text = "exporter vrml 1"; break;
				case 86: text = "exporter vrml 2"; break;
				case 6: text = "exporter obj"; break;
				case 7: text = "exporter off"; break;
				case 8: text = "aide"; break;
				case 9: text = "à propos"; break;
				case 10: text = "quitter"; break;
				case 11: text = "gestion formes"; break;
				case 12: text = "forme en cours"; break;
				case 13: text = "détruire forme (suppr)"; break;
				case 14: text = "operateur"; break;
				case 15: text = "gestion groupes"; break;
				case 16: text = "groupe en cours"; break;
				case 17: text = "ajouter groupe"; break;
				case 18: text = "détruire groupe"; break;
				case 19: text = "apparence"; break;
				case 20: text = "classique"; break;
				case 21: text = "texturé"; break;
				case 22: text = "vue"; break;
				case 23: text = "x (p3/f5)"; break;
				case 24: text = "y (p7/f6)"; break;
				case 25: text = "z (p1/f7)"; break;
				case 26: text = "forme (p0/f8)"; break;
				case 27: text = "conception"; break;
				case 28: text = "translation (5/6)"; break;
				case 29: text = "taille (7/8)"; break;
				case 30: text = "pivot x"; break;
				case 31: text = "pivot y"; break;
				case 32: text = "axe du miroir"; break;
				case 33: text = "décalage miroir"; break;
				case 34: text = "rouge"; break;
				case 35: text = "vert"; break;
				case 36: text = "bleu"; break;
				case 37: text = "fusionner (espace)"; break;
				case 38: text = "modifier contour (entrée)"; break;
				case 39: text = "Alnevia Designer"; break;
				case 40: text = "aucun miroir"; break;
				case 41: text = "miroir x"; break;
				case 42: text = "miroir y"; break;
				case 43: text = "miroir z"; break;
				case 44: text = "union"; break;
				case 45: text = "intersection"; break;
				case 46: text = "difference 1"; break;
				case 47: text = "difference 2"; break;
				case 48: text = "langage : français"; break;
				case 49: text = "environnement"; break;
				case 51: text = "écartement"; break;
				case 73: text = "terminer modification"; break;
				case 74: text = "résolution"; break;
				case 75: text = "gauche droite"; break;
				case 76: text = "haut bas"; break;
				case 77: text = "zoom"; break;
				case 78: text = "sansNom"; break;
				case 79: text = "Une erreur interne de nature inconnue s'est produit. Vous devrier sauver et quitter."; break;
				case 80: text = "Une erreur s'est produite lors du chargement du fichier."; break;
				case 81: text = "Une erreur s'est produite lors de la sauvegarde d'un fichier. Attention."; break;
				case 82: text = ""; break;
				case 83: text = ""; break;
				case 84: text = "Cette fonctionalité n'est pas disponible dans la version."; break;
				case 85: text = "Alnevia Designer"; break;
				case 87: text = "Souhaitez-vous sauver avant de quitter ?"; break;
				case 88: text = "anaglyphe"; break;
				case 89: text = "décal. anaglyphe"; break;
				case 90: text = "focus anaglyphe"; break;
				case 91: text = "ouverture"; break;
				case 92: text = "dessin boîte"; break;
				case 94: text = "licence d'utilisation pour"; break;
				case 95: text = "modèle fusionné"; break;
				case 96: text = "patientez (fusion en cours)"; break;
				case 98: text = "une forme"; break;
				case 99: text = "formes"; break;
				case 100: text = "model vide"; break;
				case 102: text = "erreur dans la licence"; break;
				case 101: text = "erreur dans le numéro de version"; break;
				case 103: text = "fusion dans"; break;
				case 104: text = "secondes"; break;
				case 105: text = "seconde"; break;
				case 106: text = "téléchargé sur"; break;
				case 107: text = "éditer texture"; break;
				case 108: text = "éditeur : "; break;
				case 109: text = "suppression boîte"; break;
				case 110: text = "terminer anaglyphe"; break;
				case 111: text = "Une erreur s'est produite au lancement de l'éditeur d'image."; break;
				case 112: text = "Validez quand votre travail avec l'éditeur d'image est terminé."; break;
				case 113: text = "Voulez-vous regénérer l'image ?"; break;
				case 114: text = "choisissez un nouvel exécutable"; break;
				case 115: text = "fichiers alnevia (*.alnevia) | *.alnevia"; break;
				case 116: text = "fichiers alnevia (*.alnevia) | *.alnevia | fichiers image (*.*)| *.*"; break;
				case 117: text = "exécutable (*.exe) | *.exe "; break;
				case 118: text = "chargement en cours, merci de patienter..."; break;
				case 119: text = "Attention. La texture ne sera pas mise à jour dans cette version de démonstration."; break;
				case 120: text = "rotation"; break;
				case 121: text = "réglage valeur"; break;
				case 122: text = "dessin"; break;
				case 123: text = "fil de fer"; break;
				case 124: text = "(p4/p6/p8/p2/f1/f2/f3/f4)"; break;
				case 125: text = "(-/+/pgHt/pgBs/1/2/3/4/ctl)"; break;
				case 127: text = "éditer relief"; break;
				case 128: text = "relief devant"; break;
				case 129: text = "relief derrière"; break;
				case 130: text = "copier texture"; break;
				case 131: text = "coller texture"; break;
				case 132: text = "charger texture"; break;
				case 133: text = "Coller la texture est impossible car le presse-papier ne contient pas d'image."; break;
				case 134: text = "Voulez-vous regénérer l'image ? Attention ! Si oui, l'image actuelle sera effacée."; break;
				case 135: text = "fichiers image (*.*)| *.*"; break;
				case 136: text = "Avant d'exporter, vous devez sauver le projet en cours."; break;
				case 137: text = "L'export a été réalisé dans"; break;
				case 138: text = "Le nom du projet ne peut etre 'sansNom'. Merci de recommencer."; break;
				case 139: text = "exporter"; break;
				case 140: text = "VRML 1 (.wrl)"; break;
				case 141: text = "VRML 2/97 (.wrl)"; break;
				case 142: text = "Maya OBJ (.obj)"; break;
				case 143: text = "OFF (.off)"; break;
				case 144: text = "3DS ASC (.asc)"; break;
				case 145: text = "DXF (.dxf)"; break;
				case 146: text = "DirectX (.x)"; break;
				case 147: text = "STL (.stl)"; break;
				case 148: text = "X3D (.x3d)"; break;
				case 149: text = "C OpenGL (.c)"; break;
				case 150: text = "Sketckup"; break;
				case 151: text = "Si ce n'est pas fait, vous devrez installer vous même le fichier\n"; break;
				case 152: text = "\ndans le répertoire Plugins de Google Sketchup, par exemple\n"; break;
				case 153: text = "Vous pouvez selectionner le menu 'Plugins>Alnevia import' dans SketchUp.\n"; break;
			}
		}
		// The caller gets null when the code has no case in the active language.
		return text;
	}

	/// <summary>
	/// Checks every code from 0 up to one less than the length of Checksums. If an entry's computed
	/// sum differs from the stored one, it calls Fail. Codes at or beyond that length are never
	/// checked.
	/// </summary>
	public static void VerifyTables()
	{
		// GetLength(0) on a one-dimensional array is its length, so the table has one slot per
		// code checked.
		for (int i = 0; i < Checksums.GetLength(0); i++) {
			// The French text comes first, then the English. In C#, concatenating two nulls gives
			// "", so a code missing from both tables yields an empty string, never null.
			string text = Get(i, true) + Get(i, false);
			// Codes with no text in either language, or with only empty strings, are skipped.
			// Their stored value is never compared, whatever it holds.
			if (text != null && !text.Equals("")) {
				// Integer division seeds the sum. For i = 5 the seed is 5 - 2 = 3. The next loop
				// overwrites the seed whenever the text has at least one character.
				int sum = i - i / 2;
				for (int j = 0; j < text.Length; j++) {
					// This simplifies to sum = text[j] * 2. Each pass discards the previous value,
					// so after the loop sum is twice the code of the last character only. For a
					// text ending in 'a' (97), sum is 194 whatever came before.
					sum -= sum - text[j] * 2;
				}
				// Always true here, because empty text was filtered out above. It adds the first
				// character's code.
				if (text.Length >= 1) {
					sum += text[0];
				}
				// For i = 5 this adds 5/4 + 5%3 = 1 + 2 = 3.
				sum += i / 4 + i % 3;
				// Squares the sum and multiplies by the value of CmdAddGroup (17), so sum becomes
				// 17 × sum². Renumbering that constant would change every expected checksum.
				sum *= sum * CmdAddGroup;
				// Weights the second character by 256. A one-character text skips this term.
				if (text.Length >= 2) {
					sum += 256 * text[1];
				}
				// Subtracts the value of CmdZMirror (43). As above, changing that constant
				// invalidates the whole Checksums table.
				sum -= CmdZMirror;
				// Comparison is per code. A single changed character in either language's text for
				// that code is enough to change the result and trigger Fail.
				if (Checksums[i] != sum) {
					Fail();
				}
			}
		}
	}

	/// <summary>
	/// Starts the mutual recursion with depth 2 and ignores its result.
	/// </summary>
	protected static void Fail()
	{
		Descend(2);
	}

	/// <summary>
	/// Returns 1 only for a negative depth. Otherwise it hands double the depth to Ascend.
	/// </summary>
	protected static int Descend(int depth)
	{
		if (depth < 0) {
			return 1;
		}
		// Descend(2) calls Ascend(4), which calls Descend(2) again. The depth alternates between 2
		// and 4, never drops below zero, and the calls do not return.
		return Ascend(depth * 2);
	}

	/// <summary>
	/// Mirror of Descend: it halves the depth and calls Descend. Starting from any non-negative
	/// depth, the pair only ever passes non-negative values, so neither base case is reached.
	/// </summary>
	protected static int Ascend(int depth)
	{
		if (depth < 0) {
			return 1;
		}
		return Descend(depth / 2);
	}

	/// <summary>
	/// Expected sums indexed by code, read only by VerifyTables. Entries for codes whose combined
	/// text is empty are never compared.
	/// </summary>
	private static int[] Checksums = new int[] {0, 2098990, 1566798, 1733102, 2071742, 724345, 1706809, 1632910, 1822462, 3574137, 2088677, 1979470, 1630606, 647737, 2040341, 1967961, 1902949, 1844886, 1888533, 1599701, 1598677, 1777510, 2257657, 750726, 750726, 765006, 655061, 1823998, 750553, 753222, 1934662, 1946069, 1961350, 2024805, 1801966, 2084581, 1650782, 669721, 722041, 1578073, 1949141, 2097454, 2073790, 2085605, 2110617, 1947349, 776537, 798110, 1853717, 1970265, 0, 3483118, 0, 2083030, 0, 0, 1835065, 1779814, 2083557, 2269982, 2219350, 0, 0, 0, 0, 1735406, 1915022, 1844630, 2065849, 2130222, 0, 0, 2156185, 2168238, 2189977, 2143142, 2013177, 2243830, 1944021, 687870, 701334, 687870, 0, 0, 576613, 1714430, 883669, 927673, 1747225, 2214117, 2158745, 1949141, 2290638, 628918, 2230037, 2110873, 832697, 0, 2051542, 2182885, 2122790, 2087909, 2064313, 2088677, 2391006, 2002590, 2299678, 3669830, 1810149, 2523622, 2025846, 735589, 753222, 1023961, 1866678, 1822462, 827350, 670489, 856878, 630501, 2280805, 2106558, 2132181, 1923289, 431801, 419902, 2304089, 4190982, 2480613, 2229013, 1924825, 1936198, 1923033, 661606, 799646, 842174, 656853, 1883749, 719481, 2332885, 735374, 721502, 671214, 684345, 502902, 616958, 627685, 708278, 748501, 608997, 2039061, 364814, 108857, 380885};
}
