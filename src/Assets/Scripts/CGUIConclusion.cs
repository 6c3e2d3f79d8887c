/*
 * Draws a full-screen immediate-mode GUI for a closing step, in one of three modes chosen by
 * boolean flags: an intro recap of earlier answers, a sticker-selection question on a cork board,
 * and an end screen with a print button. Start finds the game, GUI and sticker managers by object
 * name, puts the stickers into selection mode and precomputes the layout rectangles into
 * _rHelpers. OnGUI then redraws every frame: the background, the content for the current mode, the
 * optional question panel, and GenericDisplay for the header and footer bars and their buttons.
 * Validating compares the sticker manager's counts of marked and correct stickers against seven.
 * It stores an outcome enum and a message, which ShowFeedback shows until the player retries or
 * continues.
 */
using UnityEngine;

public class CGUIConclusion : MonoBehaviour
{
	/// <summary>
	/// Resolved in Start through GameObject.Find and then used without null checks, so Start must
	/// have run before OnGUI draws anything.
	/// </summary>
	CGameManager		_gameManager =				null;
	CGUIManager			_guiManager =				null;
	CStickersManager	_stickersManager =			null;

	GUISkin				m_guiSkin;

	/// <summary>
	/// The character image in the question panel. Start sets it to the question texture,
	/// ShowFeedback swaps in the positive or negative texture, and Retry restores the question
	/// texture.
	/// </summary>
	Texture2D			m_txt2Character;
	[SerializeField]	Texture2D		m_txt2CharacterQuestion;
	[SerializeField]	Texture2D		m_txt2CharacterPositive;
	[SerializeField]	Texture2D		m_txt2CharacterNegative;
	[SerializeField]	Texture2D		m_txt2CharacterSad;
	[SerializeField]	Texture2D		m_txt2Background;
	[SerializeField]	Texture2D		m_txt2BackgroundScreenshot;
	[SerializeField]	Texture2D		m_txt2GreenHorizontal;
	[SerializeField]	Texture2D		m_txt2WhiteCircle;
	[SerializeField]	Texture2D		m_txt2CloseButton;
	[SerializeField]	Texture2D		m_txt2ProgressionFull;
	[SerializeField]	Texture2D		m_txt2ProgressionEmpty;

	/// <summary>
	/// Layout table addressed by fixed slot numbers. Slots that Start never assigns keep the
	/// default zero Rect. Several slots hold coordinates relative to a GUI group rather than to the
	/// screen.
	/// </summary>
	Rect[]				_rHelpers;
	
	string				_strTitle =					"Modernisation d'un stade";

	[SerializeField]	Texture2D	m_txt2CorkBoard;

	/// <summary>
	/// Mode flags. _bShowIntro takes priority in OnGUI. With these initial values (intro false, end
	/// true), the first frame shows the end screen and its print button.
	/// </summary>
	bool				_bShowIntro =				false;
	bool				_bShowQuestion =			false;
	bool				_bShowEnd =					true;

	/// <summary>
	/// Set by the Validate button. While true, the feedback box is shown and Continue or Retry
	/// replaces Validate.
	/// </summary>
	bool				_bGotAnswered =				false;

	/// <summary>
	/// Counts Validate clicks that had more than seven stickers marked. Retry checks this count
	/// against 2, so the extra marking step starts with the third over-selection.
	/// </summary>
	int					_iTrialsWithManyPropositions =	0;

	string				_strAnswer =				string.Empty;

	string                  _strQuestion14=         "Quelles sont les contraintes que nous avons pu résoudre ? \nSélectionner les propositions en cliquant dessus...";

	string[]			_strPostIts =				new string[13];

	int				_iWidth, _iHeight;
	int				_iMenuLevel;
	/// <summary>
	/// With 5, dots 0 to 4 use the full texture and dots 5 and 6 the empty one. The same value is
	/// the highlighted cell of the selection grid.
	/// </summary>
	int				_iCurrentProgressionLevel =		5;
	Texture2D[]		_progressionDots;

	/// <summary>
	/// None means no feedback is pending. Any other value makes ShowFeedback draw a message.
	/// </summary>
	StickerSelectionValidation      _eStickerSelectionValidation= StickerSelectionValidation.None;

	void Start()
	{
		_gameManager = GameObject.Find("_game_manager").GetComponent<CGameManager>();
		_guiManager = GameObject.Find("_GUI_manager").GetComponent<CGUIManager>();
		_stickersManager = GameObject.Find("_stickers_manager").GetComponent<CStickersManager>();
		// Places the stickers at their good positions, turns off category selection and turns on
		// sticker selection before the first draw, so clicks on the board mark single stickers.
		_stickersManager.SetStickersGoodPosition();
		_stickersManager.SetCategorySelectionMode(false);
		_stickersManager.SetStickerSelectionMode(true);

		_iWidth =								_guiManager.GetGUIWidth();
		_iHeight =								_guiManager.GetGUIHeight();
		m_guiSkin =								_guiManager.GetGUISkin();

		_progressionDots = new Texture2D[7];
		for (int x = 0; x < _progressionDots.Length; x++)
		{
			if (x < _iCurrentProgressionLevel)
			{
				_progressionDots[x] =			m_txt2ProgressionFull;
			}
			else
			{
				_progressionDots[x] =			m_txt2ProgressionEmpty;
			}
		}

		m_txt2Character =						m_txt2CharacterQuestion;

		_rHelpers =								new Rect[100];
		// The background slots (0 and 31) span the screen; slot 0 is oversized by 5 px on each
		// side.
		_rHelpers[ 0] =							new Rect(-5, -5, _iWidth + 10, _iHeight + 10);

		// Top bar, 90 px tall. Slots 6 to 8 are drawn inside this bar's group, so their
		// coordinates are relative to it.
		_rHelpers[ 2] =							new Rect(-5, -5, _iWidth + 10, 90);

		_rHelpers[ 6] =							new Rect(350, 10, 743, 69);
		_rHelpers[ 7] =							new Rect(_iWidth - 600, 13, 220, 64);
		_rHelpers[ 8] =							new Rect(_iWidth - 380, 13, 370, 64);

		_rHelpers[ 9] =							new Rect(-5, _iHeight - 90, _iWidth + 10, 90);

		// Question panel: 1000 px tall, with its bottom 100 px above the screen bottom. Slots 19
		// to 21 are relative to it. Slot 11 is the feedback box, and slots 22 to 26 are relative
		// to that box.
		_rHelpers[10] =							new Rect(25, _iHeight - 1100, 440, 1000);
		_rHelpers[11] =							new Rect(_iWidth - 700, _iHeight - 500, 650, 400);
		// Relative to the bottom bar group: right-aligned 10 px from its right edge, because the
		// bar is 10 px wider than the screen and starts at -5.
		_rHelpers[12] =							new Rect(_rHelpers[9].width - 418, 0, 408, 91);

		// Fills the space from y = 305 down to the bottom bar at a 1.7 aspect ratio, centred. For
		// a height of 1080: 1080 - 305 - 90 = 685 px high and 1164.5 px wide.
		float		fHeight =					_iHeight - 305 - _rHelpers[9].height;
		float		fWidth =					1.7f * fHeight;
		_rHelpers[13] =							new Rect((_iWidth - fWidth) / 2, 305, fWidth, fHeight);

		_rHelpers[14] =							new Rect(_iWidth*0.5f+90, 470, 324, 324);
		_rHelpers[15] =							new Rect(-56 + _iWidth*0.5f, 352, 110, 110);
		_rHelpers[16] =							new Rect(_iWidth*0.5f-241, 626, 483, 483);
		_rHelpers[17] =							new Rect(_rHelpers[14].width-86, _rHelpers[14].height-86, 78, 78);
		_rHelpers[18] =							new Rect(_iWidth - 350, 0, 340, 92);

		_rHelpers[19] =							new Rect(15, 120, _rHelpers[10].width - 30, _rHelpers[10].height - 135);
		_rHelpers[20] =							new Rect(30, _rHelpers[10].height - 395, 374, 374);
		_rHelpers[21] =							new Rect(_rHelpers[10].width - 94, 30, 64, 64);

		_rHelpers[22] =							new Rect(50, 100, _rHelpers[11].width - 100, 200);
		_rHelpers[23] =							new Rect(40, _rHelpers[11].height - 79, 260, 64);
		_rHelpers[24] =							new Rect(_rHelpers[11].width - 300, _rHelpers[11].height - 79, 260, 64);
		_rHelpers[25] =							new Rect(20, 35, 420, 60);
		_rHelpers[26] =							new Rect(20, 100, 600, 240);
		_rHelpers[27] =							new Rect(30, 5, 290, 80);
		_rHelpers[29] =							new Rect(_rHelpers[9].width - 288, 0, 278, 91);

		_rHelpers[30] =							new Rect(0, 0, 400, 400);

		_rHelpers[31] =							new Rect(0, 0, _iWidth, _iHeight);

		//Recapitulatif
		_rHelpers[34] =							new Rect(_rHelpers[10].xMax+0.5f*(_iWidth-_rHelpers[10].width)-710, 0.5f*_iHeight-430, 1420, 860);
		_rHelpers[35] =							new Rect(_iWidth - 286, 0, 276, 92);

		// Recap group. Slots 37 to 60 are row rectangles relative to it, stepping down from its
		// top.
		_rHelpers[36] =							new Rect(10, 80, _iWidth, _iHeight*0.8f);

		_rHelpers[37] =							new Rect(0, 25, _iWidth, 100);
		_rHelpers[38] =							new Rect(_rHelpers[36].x, _rHelpers[36].y + 50, _iWidth*0.9f, 50);
		_rHelpers[39] =							new Rect(_rHelpers[36].x, _rHelpers[36].y + 100, _iWidth*0.9f, 50);
		_rHelpers[41] =							new Rect(_rHelpers[36].x, _rHelpers[36].y + 150, _iWidth*0.9f, 50);
		_rHelpers[42] =							new Rect(_rHelpers[36].x, _rHelpers[36].y + 200, _iWidth*0.9f, 50);
		_rHelpers[43] =							new Rect(_rHelpers[36].x, _rHelpers[36].y + 250, _iWidth*0.9f, 50);
		_rHelpers[44] =							new Rect(_rHelpers[36].x, _rHelpers[36].y + 300, _iWidth*0.9f, 50);
		_rHelpers[45] =							new Rect(_rHelpers[36].x, _rHelpers[36].y + 350, _iWidth*0.9f, 50);
		_rHelpers[46] =							new Rect(_rHelpers[36].x, _rHelpers[36].y + 400, _iWidth*0.9f, 50);
		_rHelpers[47] =							new Rect(_rHelpers[36].x, _rHelpers[36].y + 450, _iWidth*0.9f, 50);
		_rHelpers[48] =							new Rect(_rHelpers[36].x, _rHelpers[36].y + 500, _iWidth*0.9f, 50);
		_rHelpers[49] =							new Rect(_rHelpers[36].x, _rHelpers[36].y + 550, _iWidth*0.9f, 50);

		_rHelpers[50] =							new Rect(_rHelpers[36].x, _rHelpers[36].y + 600, _iWidth*0.9f, 50);
		_rHelpers[51] =							new Rect(_rHelpers[36].x, _rHelpers[36].y + 700, _iWidth*0.9f, 50);
		_rHelpers[52] =							new Rect(_rHelpers[36].x, _rHelpers[36].y + 750, _iWidth*0.9f, 50);
		_rHelpers[53] =							new Rect(_rHelpers[36].x, _rHelpers[36].y + 800, _iWidth*0.9f, 50);
		_rHelpers[54] =							new Rect(_rHelpers[36].x, _rHelpers[36].y + 850, _iWidth*0.9f, 50);
		_rHelpers[55] =							new Rect(_rHelpers[36].x, _rHelpers[36].y + 900, _iWidth*0.9f, 50);
		_rHelpers[56] =							new Rect(_rHelpers[36].x, _rHelpers[36].y + 950, _iWidth*0.9f, 50);
		_rHelpers[57] =							new Rect(_rHelpers[36].x, _rHelpers[36].y + 1000, _iWidth*0.9f, 50);
		_rHelpers[58] =							new Rect(_rHelpers[36].x, _rHelpers[36].y + 1050, _iWidth*0.9f, 50);
		_rHelpers[59] =							new Rect(_rHelpers[36].x, _rHelpers[36].y + 1100, _iWidth*0.9f, 50);
		_rHelpers[60] =							new Rect(_rHelpers[36].x, _rHelpers[36].y + 1150, _iWidth*0.9f, 50);
		// Hint line directly under the top bar, in screen coordinates.
		_rHelpers[61] =							new Rect(10, _rHelpers[2].height, _iWidth, 100);
	}

	void OnGUI()
	{
		string		strTextQuestion = string.Empty;
		string		strNumberQuestion = string.Empty;

		// All drawing sits between the GUI manager's FixGUIStart and FixGUIEnd, which must stay
		// paired each frame. The rectangles use the width and height read from that same manager.
		_guiManager.FixGUIStart();
		GUI.skin =								m_guiSkin;

		GUI.DrawTexture(_rHelpers[31], _bShowIntro ? m_txt2BackgroundScreenshot : m_txt2Background, ScaleMode.ScaleAndCrop);
		if (_bShowIntro)
		{
			GUI.Label(_rHelpers[31], string.Empty, "intro");
			GUI.BeginGroup(_rHelpers[36]);
			ShowAnswers();
			GUI.EndGroup();
		}
		else if (!_bShowEnd)
		{
			// The question texts are filled only here. In any other mode the question panel, if
			// open, shows empty strings.
			if (_iMenuLevel == 0)
			{
				strNumberQuestion =				" Question  14/14";
				strTextQuestion =				_strQuestion14;

				GUI.DrawTexture(_rHelpers[34], m_txt2CorkBoard, ScaleMode.StretchToFill);
				// Stickers are rendered inside the cork board's group, so their positions are
				// relative to the board's top-left corner.
				GUI.BeginGroup(_rHelpers[34]);
				_stickersManager.RenderCategoryStickers();
				_stickersManager.RenderStickers();
				GUI.EndGroup();
			}
		}

		if (_iMenuLevel >= 0 && !_bShowIntro && _bShowQuestion)
		{
			GUI.Box(_rHelpers[10], strNumberQuestion, "question_border");
			GUI.BeginGroup(_rHelpers[10]);
			GUI.Label(_rHelpers[19], strTextQuestion, "question_container");
			GUI.Label(_rHelpers[20], m_txt2Character, "flat");
			if (GUI.Button(_rHelpers[21], m_txt2CloseButton, "flat"))
			{
				_bShowQuestion =				false;
			}
			GUI.EndGroup();
		}

		// IMGUI draws in call order, so the bars and the feedback box drawn last appear over the
		// board and the panel.
		GenericDisplay();
		_guiManager.FixGUIEnd();
	}

	void GenericDisplay()
	{
		GUI.DrawTexture(_rHelpers[2], m_txt2GreenHorizontal, ScaleMode.StretchToFill);
		GUI.BeginGroup(_rHelpers[2]);
		GUI.Label(_rHelpers[6], _strTitle, "title_middle");
		GUI.Label(_rHelpers[7], "Progression", "top_button");
		// The return value is discarded, so clicks never change the progression. Cell 5, the first
		// empty dot, stays highlighted.
		GUI.SelectionGrid(_rHelpers[8], _iCurrentProgressionLevel, _progressionDots, _progressionDots.Length, "flat");
		GUI.EndGroup();

		GUIStyle style = new GUIStyle();
		style.fontSize = 50;
		GUI.Label(_rHelpers[61],
		          "Cliquez sur \"Imprimer\" pour générer le document \"Partie2.pdf\"",style);

		GUI.DrawTexture(_rHelpers[9], m_txt2GreenHorizontal, ScaleMode.StretchToFill);
		// This group stays open until the EndGroup after the print button, so every button in
		// between uses bar-relative rectangles.
		GUI.BeginGroup(_rHelpers[9]);
		if (!_bShowIntro && !_bShowEnd)
		{
			if (GUI.Button(_rHelpers[27], new GUIContent("  Question", m_txt2WhiteCircle), "left_button"))
			{
				_bShowQuestion = !_bShowQuestion;
			}

			if (!_bGotAnswered)
			{
				if (GUI.Button(_rHelpers[29], string.Empty, "button_valider"))
				{
					int			iNumberOfMarkedStickers =							_stickersManager.GetNumberOfMarkedStickers();
					int			iNumberOfCorrectStickers =							_stickersManager.GetNumberOfCorrectStickers();
					// Exactly seven must be marked before correctness is checked. For example, 8
					// marked gives MuchSelected even if all 7 correct ones are among them, and 7
					// marked with 6 correct gives Incorrect.
					if (iNumberOfMarkedStickers < 7)
					{
						_eStickerSelectionValidation =											StickerSelectionValidation.LessSelected;
						_strAnswer =															"Il manque des contraintes vérifiées.";
					}
					else if (iNumberOfMarkedStickers > 7)
					{
						_eStickerSelectionValidation =											StickerSelectionValidation.MuchSelected;
						_strAnswer =															"Vous avez sélectionné trop  de contraintes.";
						_iTrialsWithManyPropositions++;
					}
					else if (iNumberOfCorrectStickers == 7)
					{
						_eStickerSelectionValidation =											StickerSelectionValidation.Correct;
						_strAnswer =															"Toutes les contraintes que nous avons vérifiées ont été sélectionnées.";
					}
					else
					{
						_eStickerSelectionValidation =											StickerSelectionValidation.Incorrect;
						_strAnswer =															"Il manque des fonctions vérifiées.";
					}
					// Set for every outcome, so Validate disappears until Retry clears this flag.
					_bGotAnswered =								true;
				}
			}
			else if (_eStickerSelectionValidation == StickerSelectionValidation.Correct)
			{
				if (GUI.Button(_rHelpers[18], string.Empty, "button_continuer"))
				{
					_bShowQuestion =							false;
					_bShowEnd =									true;
				}
			}
			else if (_eStickerSelectionValidation != StickerSelectionValidation.None)
			{
				if (GUI.Button(_rHelpers[12], string.Empty, "button_recommencer"))
				{
					m_txt2Character =							m_txt2CharacterQuestion;
					_bGotAnswered =								false;

                    	// Too few or wrong: only the incorrect marks are cleared, so correctly
                    	// marked stickers carry over to the next try.
                    	if (_eStickerSelectionValidation == StickerSelectionValidation.LessSelected || _eStickerSelectionValidation == StickerSelectionValidation.Incorrect)
                    	{
                            _stickersManager.UnMarkInCorrectStickers();
                            _eStickerSelectionValidation =				StickerSelectionValidation.None;
                    	}
                    	else if (_eStickerSelectionValidation == StickerSelectionValidation.MuchSelected)
                    	{
                            // Too many: keeps only the first correct mark, and from the third
                            // over-selection on it also marks every correct sticker. In both paths
                            // the outcome ends as None, so the next Validate click decides the
                            // result.
                            _stickersManager.UnMarkAllButFirstCorrectStickers();
                    		if (_iTrialsWithManyPropositions > 2)
                    		{
                                _stickersManager.MarkOnlyCorrectStickers();
                                _eStickerSelectionValidation =				StickerSelectionValidation.Correct;
                    		}
                            _eStickerSelectionValidation =				StickerSelectionValidation.None;
                    	}
	                }
			}
		}

		if (_bShowIntro)
		{
			if (GUI.Button(_rHelpers[18], string.Empty, "button_continuer"))
			{
				_bShowIntro =										false;
			}
		}

		if (_bShowEnd)
		{
			// PrintResults is called on every click; nothing here limits repeats.
			if (GUI.Button(_rHelpers[35], string.Empty, "button_imprimer"))
			{
				_guiManager.PrintResults();
			}
		}

		GUI.EndGroup();

		// Drawn after the bottom group is closed, so the feedback box uses screen coordinates.
		if (!_bShowIntro && !_bShowEnd && _bGotAnswered)
		{
			ShowFeedback();
		}
	}


	void ShowAnswers()
	{
		// Filled through ref by the GUI manager. Entries 0 to 5 are shown under questions 6 to 11,
		// each below that question's fixed answer text. This runs on every frame while the intro
		// is visible.
		string[] pAnswers=new string[20];
		_guiManager.GetAnswers(ref pAnswers);

		string		strQuestion6 =						"6. Quelle est la zone la plus adaptée à la construction d'une tribune ?";
		string      strAnswer6=    "La zone 2";
		string		strHelper6 =					pAnswers[0];

		string		strQuestion7 =						"7. Quelle est la longueur (en m) de la tribune ?";
		string      strAnswer7=                     "60";
		string      strQuestion7b=                	"Quelle est la largeur (en m) de la tribune ?";
		string      strAnswer7b=    "16";
		string		strHelper7 =					pAnswers[1];

		string		strQuestion8 =						"8. Quelle est la longueur réelle (en m) de la tribune ?";
		string      strAnswer8 =                	"60";
		string      strQuestion8b=                 	"Quelle est la largeur réelle (en m) de la tribune ?";
		string      strAnswer8b =               "11";
		string		strHelper8 =					pAnswers[2];

		string		strQuestion9 =						"9. Combien de spectateurs une rangée peut-elle accueillir au maximum ?";
		string      strAnswer9 =                 "65";
		string		strHelper9 =					pAnswers[3];


		string		strQuestion10 =						"10. Combien y'a-t-il de rangées au maximum ?";
		string       strAnswer10 =                  "11";
		string		strHelper10 =					pAnswers[4];

		string		strQuestion11 =						"11. La tribune peut accueillir plus de 700 spectateurs. VRAI ou FAUX ?";
		string      strAnswer11 =                   "VRAI";
		string		strHelper11 =					pAnswers[5];

		// Rows follow slot order: question, fixed answer, second part where there is one, then the
		// matching pAnswers entry.
		GUI.Label(_rHelpers[37], "Récapitulatif", "flat");

		GUI.Label(_rHelpers[38], strQuestion6, "flat");
		GUI.Label(_rHelpers[39], strAnswer6, "flat");
		GUI.Label(_rHelpers[41], strHelper6, "flat");

		GUI.Label(_rHelpers[42], strQuestion7, "flat");
		GUI.Label(_rHelpers[43], strAnswer7, "flat");
		GUI.Label(_rHelpers[44], strQuestion7b, "flat");
		GUI.Label(_rHelpers[45], strAnswer7b, "flat");
		GUI.Label(_rHelpers[46], strHelper7, "flat");

		GUI.Label(_rHelpers[47], strQuestion8, "flat");
		GUI.Label(_rHelpers[48], strAnswer8, "flat");
		GUI.Label(_rHelpers[49], strQuestion8b, "flat");
		GUI.Label(_rHelpers[50], strAnswer8b, "flat");
		GUI.Label(_rHelpers[51], strHelper8, "flat");

		GUI.Label(_rHelpers[52], strQuestion9, "flat");
		GUI.Label(_rHelpers[53], strAnswer9, "flat");
		GUI.Label(_rHelpers[54], strHelper9, "flat");

		GUI.Label(_rHelpers[55], strQuestion10, "flat");
		GUI.Label(_rHelpers[56], strAnswer10, "flat");
		GUI.Label(_rHelpers[57], strHelper10, "flat");

		GUI.Label(_rHelpers[58], strQuestion11, "flat");
		GUI.Label(_rHelpers[59], strAnswer11, "flat");
		GUI.Label(_rHelpers[60], strHelper11, "flat");
	}



	void ShowFeedback()
	{
		GUI.BeginGroup(_rHelpers[11], string.Empty, "feedback_container");

			// Swapping the character texture here is a side effect that lasts after the feedback
			// box closes, until Retry resets it. For None the group draws only its empty
			// container.
			if (_eStickerSelectionValidation == StickerSelectionValidation.Correct)
			{
				m_txt2Character =						m_txt2CharacterPositive;
				GUI.Label(_rHelpers[25], "BRAVO !", "good_answer");
				GUI.Label(_rHelpers[26], _strAnswer, "feedback");
			}
			else if (_eStickerSelectionValidation != StickerSelectionValidation.None)
			{
				m_txt2Character =						m_txt2CharacterNegative;
				GUI.Label(_rHelpers[25], "Et non...", "bad_answer");
				GUI.Label(_rHelpers[26], _strAnswer, "feedback");
			}

		GUI.EndGroup();
	}
}
