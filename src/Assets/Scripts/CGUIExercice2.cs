/*
 * Runs one immediate-mode GUI exercise screen that moves through a title intro, an instructions
 * page, a step where the player marks category stickers and validates them, and a step where
 * stickers are dragged onto categories, before loading the next scene. Start must run before OnGUI
 * because it finds the game, GUI and sticker managers by object name, builds the layout rectangles
 * and the progression dots. Each OnGUI pass draws the background and the content for the current
 * level, then the question panel and the feedback box. It then calls GenericDisplay, whose buttons
 * change the state that the next pass reads: the menu level, the intro, question and answered
 * flags, and the validation result.
 */
using UnityEngine;

public class CGUIExercice2 : MonoBehaviour {

    /// <summary>
    /// Looked up by GameObject name in Start; if any of the three objects is absent, the
    /// GetComponent call there throws and later calls fail.
    /// </summary>
    private CGameManager _gameManager;
    private CGUIManager  _guiManager;
    private CStickersManager _stickersManager;

    // GUI skin.
    private GUISkin m_guiSkin;

    // Images.
    private Texture2D m_txt2Character;
    /// <summary>
    /// Serialized textures come from the inspector, while m_txt2Character is not serialized and
    /// only gets a value when level 2 or a feedback branch assigns one.
    /// </summary>
    [SerializeField]
    private Texture2D m_txt2CharacterQuestion;
    [SerializeField]
    private Texture2D m_txt2CharacterPositive;
    [SerializeField]
    private Texture2D m_txt2CharacterNegative;
    [SerializeField]
    private Texture2D m_txt2CharacterSad;
    [SerializeField]
    private Texture2D m_txt2Background;
    [SerializeField]
    private Texture2D m_txt2BackgroundScreenshot;
    [SerializeField]
    private Texture2D m_txt2GreenHorizontal;
    [SerializeField]
    private Texture2D m_txt2WhiteCircle;
    [SerializeField]
    private Texture2D m_txt2ProgressionFull;
    [SerializeField]
    private Texture2D m_txt2ProgressionEmpty;
    [SerializeField]
    private Texture2D m_txt2CloseButton;
    [SerializeField]
    private Texture2D m_txt2Intro;
    [SerializeField]
    private Texture2D m_txt2Bulletin;
    [SerializeField]
    private Texture2D m_txt2Newspaper;
    [SerializeField]
    private Texture2D m_txt2CorkBoard;
    [SerializeField]
    private Texture2D m_txt2CorkBoardLined;
	
    // Helper rectangles.
    private Rect[] _rHelpers;
	
    // Exercice variables and constants.
	private bool   _bGotAnswered = false;
	private bool   _bShowIntro = true;
	private bool   _bShowQuestion = true;
	
	private int    _iWidth;
	private int    _iHeight;
	/// <summary>
	/// The intro's continue button sets this to 2, and from there it only moves to 3 and then 4.
	/// </summary>
	private int    _iMenuLevel = 0;
	/// <summary>
	/// Counts the filled dots, so a value of 2 fills dots 0 and 1 and leaves the other five empty.
	/// </summary>
	private int    _iCurrentProgressionLevel = 2;
    private Texture2D[] _progressionDots;
	
    /// <summary>
    /// None means no result is pending; the footer's validate and retry buttons set and clear it.
    /// </summary>
    private StickerSelectionValidation _eCategoryStickerSelectionValidation;
 	/// <summary>
 	/// Incremented on each validation that marks more than five stickers, and read by the retry
 	/// branch.
 	/// </summary>
 	private int _iTrialsWithManyPropositions = 0;
	
	// French texts.
	string _strTitle      = "Modernisation d'un stade";
	string _strConsigne   = "Lire attentivement l'interview de M. Dupont, l'architecte en charge du projet à la municipalité.";
	string _strQuestion1  = "Quelles sont les 5 contraintes données par M. Dupont ?";
    string _strQuestion2  = "Comment associer chaque fonction ci-contre à une des 5 contraintes ?";
    string _strAnswer     = string.Empty;
	
	//=============================================================================
    void Start() {
		// Initiate game manager.
		_gameManager  = GameObject.Find("_game_manager").GetComponent<CGameManager>();
		_guiManager   = GameObject.Find("_GUI_manager").GetComponent<CGUIManager>();
		_stickersManager   = GameObject.Find("_stickers_manager").GetComponent<CStickersManager>();
		_stickersManager.SetStickerSelectionMode(false);
		_stickersManager.ResetStickerPositions();
		
		// Manage sizes.
		_iWidth  = _guiManager.GetGUIWidth();
		_iHeight = _guiManager.GetGUIHeight();
		
		// Initiate GUI skin.
		m_guiSkin  = _guiManager.GetGUISkin();
		
		// Seven dots drawn as one row by the SelectionGrid in GenericDisplay.
		_progressionDots = new Texture2D[7];
		for (int x = 0; x < _progressionDots.Length; x++)
        {
			if (x < _iCurrentProgressionLevel)
                _progressionDots[x] = m_txt2ProgressionFull;
            else
                _progressionDots[x] = m_txt2ProgressionEmpty;
		}

        
        // Define rectangles.
		_rHelpers     = new Rect[100];
		// A sparse table of 100 slots where unassigned indices stay zero-size rects; several
		// entries, such as 19 to 21 and 25 to 27, are offsets inside a group rect rather than
		// screen positions.
		_rHelpers[0]  = new Rect(      -5f,         -5f, _iWidth +  10f, _iHeight + 10f);
		_rHelpers[2]  = new Rect(      -5f,         -5f, _iWidth +  10f,           90f);
		_rHelpers[6]  = new Rect(     200f,         10f,          743f,           69f);
		_rHelpers[7]  = new Rect(_iWidth - 600, 13f,          220f,           64f);
		_rHelpers[8]  = new Rect(_iWidth - 380, 13f,          370f,           64f);
		_rHelpers[9]  = new Rect(      -5f, _iHeight - 90, _iWidth +  10f,           90f);
		_rHelpers[10] = new Rect(      25f, _iHeight - 1100f,          440f,         1000f);
		_rHelpers[11] = new Rect(_iWidth - 700, _iHeight - 500f,          650f,          400f);
		_rHelpers[12] = new Rect(_iWidth - 350, 0, 340f, 92f);
		_rHelpers[5]  = new Rect(_rHelpers[9].width - 418, 0,            408f,    91f);   
		// Width keeps a 1.7 aspect over the space between y = 305 and the 90-pixel footer; with a
		// height of 1080 it is 1.7 × 685 = 1164.5, centred horizontally.
		float _fWidth = 1.7f*(_iHeight - 305f-_rHelpers[9].height);
		_rHelpers[13] = new Rect((_iWidth-_fWidth)/2f,      305f,               _fWidth,  _iHeight - 305f-_rHelpers[9].height);    
		_rHelpers[14] = new Rect(_iWidth/2f-719, _iHeight/2f-719, 1438f, 1438f);
		// Centres a 1400-pixel square on the free area to the right of the 440-pixel question
		// panel.
		_rHelpers[15] = new Rect(_rHelpers[10].xMax+(_iWidth-_rHelpers[10].width)/2f-700f, _iHeight/2f-700f, 1400f, 1400f);
		_rHelpers[18] = new Rect(_iWidth - 350, 0, 340f, 92f);
		_rHelpers[19] = new Rect(15f, 120f, _rHelpers[10].width - 30f, _rHelpers[10].height  - 135f);
		_rHelpers[20] = new Rect(30f, _rHelpers[10].height - 395f, 374f, 374f);
		_rHelpers[21] = new Rect(_rHelpers[10].width - 94f,          30f,          44.8f,           44.8f);
		_rHelpers[25] = new Rect(      20f,         35f,          420f,           60f);
		_rHelpers[26] = new Rect(      20f,        100f,          600f,          240f);
		_rHelpers[27] = new Rect(      30f,          5f,          290f,           80f);
		_rHelpers[29] = new Rect(_rHelpers[9].width - 288, 0.0f,          278f,     91f);
        _rHelpers[30] = new Rect(       0f,          0f,          400f,          400f);
        _rHelpers[31] = new Rect(       0f,          0f,          _iWidth, _iHeight);
        _rHelpers[32] = new Rect((_iWidth -_fWidth)/2f,305f,  _fWidth*0.8f, (_iHeight - 305f-_rHelpers[9].height)*0.8f);
        _rHelpers[33] = new Rect(     500,_iHeight - 350,         1600f,          120f); // Description interactive tache.
        _rHelpers[34] = new Rect(_rHelpers[10].xMax + (_iWidth - _rHelpers[10].width) / 2f - 710f, // Description interactive page.
                                  _iHeight / 2f - 430f, 1420f, 860f); 
    }

    //=============================================================================
    void OnGUI() { 
        // Fix GUI.
        _guiManager.FixGUIStart();
        GUI.skin = m_guiSkin;
        
        string strQuestion = string.Empty;
        string strLabel    = string.Empty;

        // The screenshot background is used only while the intro title is up.
        GUI.DrawTexture(_rHelpers[0], _bShowIntro ? m_txt2BackgroundScreenshot : m_txt2Background, ScaleMode.ScaleAndCrop);
        // Buttons for missions.
		if (_bShowIntro) {
            GUI.Label(_rHelpers[31], "<size=90>A la découverte du projet de construction de la tribune.</size>", "intro");
		}
		else if (_iMenuLevel == 0) {
            GUI.Label(_rHelpers[14], m_txt2Intro, "flat");
		}
        else if (_iMenuLevel == 1) {
            GUI.Label(_rHelpers[15], m_txt2Bulletin, "flat");
        }
        else if (_iMenuLevel == 2) {
            GUI.Label(_rHelpers[15], m_txt2Newspaper, "flat");
			m_txt2Character      = m_txt2CharacterPositive;
            strQuestion = _strConsigne;
            strLabel = " Consigne";
        }
        else if (_iMenuLevel == 3) {
			strQuestion = _strQuestion1;
			strLabel    = " Question  4/14";
            
            GUI.DrawTexture(_rHelpers[34], m_txt2CorkBoard, ScaleMode.StretchToFill);
			GUI.BeginGroup(_rHelpers[34]);
			_stickersManager.RenderCategoryStickers();
			GUI.EndGroup();
        }
        else if (_iMenuLevel == 4) {
            GUI.DrawTexture(_rHelpers[34], m_txt2CorkBoardLined, ScaleMode.StretchToFill);
			GUI.BeginGroup(_rHelpers[34]);
			_stickersManager.RenderCategoryStickers();
			_stickersManager.RenderStickers();
			_stickersManager.ManageStickerDragging();
			GUI.EndGroup();
			strQuestion = _strQuestion2;
			strLabel    = " Question  5/14";
        }
        
        // The question panel appears from level 2 onward until its close button or the footer
        // toggle hides it.
        if (_iMenuLevel > 1 && _bShowQuestion) { // First questions here.
            GUI.Box(_rHelpers[10], strLabel, "question_border");

            GUI.BeginGroup(_rHelpers[10]);
            GUI.Label(_rHelpers[19], strQuestion, "question_container");
            GUI.Label(_rHelpers[20], m_txt2Character, "flat");
            
            // The close button's rect is relative to the question group, so it sits near that
            // panel's top-right corner.
            if (GUI.Button(_rHelpers[21], m_txt2CloseButton, "flat"))
                _bShowQuestion = false;
            
            GUI.EndGroup();
        }
        // Levels 3 and 4 draw feedback here, but only the footer buttons in GenericDisplay set or
        // clear _bGotAnswered.
        if (_bGotAnswered) {
			if (_iMenuLevel == 3) {
				GUI.BeginGroup(_rHelpers[11], string.Empty, "feedback_container");
				// When the validation is None, the group is drawn empty.
				if (_eCategoryStickerSelectionValidation == StickerSelectionValidation.Correct) {
					m_txt2Character = m_txt2CharacterPositive;
                    GUI.Label(_rHelpers[25], "BRAVO !", "good_answer");
					GUI.Label(_rHelpers[26], _strAnswer, "feedback");
				}
				else if (_eCategoryStickerSelectionValidation != StickerSelectionValidation.None) {
					m_txt2Character = m_txt2CharacterNegative;
                    GUI.Label(_rHelpers[25], "Et non...", "bad_answer");
					GUI.Label(_rHelpers[26], _strAnswer, "feedback");
				}
				GUI.EndGroup();
			}
			else if (_iMenuLevel == 4) {
				GUI.BeginGroup(_rHelpers[11], string.Empty, "feedback_container");
                m_txt2Character = m_txt2CharacterPositive;
                GUI.Label(_rHelpers[25], "BRAVO !", "good_answer");
                GUI.Label(_rHelpers[26], "Le bureau d’études va devoir prendre en compte toutes ces fonctions.", "feedback");
				GUI.EndGroup();
			}
		}

        // Display generic elements.
        GenericDisplay();
				
        // Fix GUI.
        _guiManager.FixGUIEnd();
	}
		
	//=============================================================================
	void GenericDisplay() {
		// Header and footer are drawn after the level content, so they paint over it.
		GUI.DrawTexture(_rHelpers[2], m_txt2GreenHorizontal, ScaleMode.StretchToFill);
		GUI.BeginGroup(_rHelpers[2]);
		GUI.Label(_rHelpers[6], _strTitle, "title_middle");
		GUI.Label(_rHelpers[7], "Progression", "top_button");
		// The grid's return value is discarded, so clicking a dot does not change the progression
		// level; it only highlights the dot at that index.
		GUI.SelectionGrid(_rHelpers[8], _iCurrentProgressionLevel, _progressionDots, _progressionDots.Length, "flat");
		GUI.EndGroup();
		
		GUI.DrawTexture(_rHelpers[9], m_txt2GreenHorizontal, ScaleMode.StretchToFill);
		// Everything up to the final EndGroup is placed relative to the footer rect, so rects 18,
		// 12 and 5 are footer offsets.
		GUI.BeginGroup(_rHelpers[9]);
		
		if (_iMenuLevel > 1) {
			// The button is labelled Consigne at level 2 and Question at later levels, and it
			// shows or hides the question panel.
			if (GUI.Button(_rHelpers[27], new GUIContent(_iMenuLevel==2?"  Consigne":"  Question",m_txt2WhiteCircle), "left_button"))
                _bShowQuestion = !_bShowQuestion;
			// Level 3 shows the validate button only until an answer is recorded, and the checks
			// below go in order. For example, 5 marked with 4 correct gives Incorrect, while 6
			// marked gives MuchSelected whatever the correct count is.
			if (_iMenuLevel == 3 && !_bGotAnswered && GUI.Button(_rHelpers[29], string.Empty, "button_valider")) {
				int _iNumberOfSelectedStickers = _stickersManager.GetNumberOfMarkedCategoryStickers();
				int _iNumberOfCorrectStickers  = _stickersManager.GetNumberOfCorrectCategoryStickers();
				if (_iNumberOfSelectedStickers < 5) {
					_eCategoryStickerSelectionValidation = StickerSelectionValidation.LessSelected;
					_strAnswer = "Il manque des contraintes.";
				}
				else if (_iNumberOfSelectedStickers > 5) {
					_eCategoryStickerSelectionValidation = StickerSelectionValidation.MuchSelected;
					_strAnswer = "Vous avez sélectionné trop de contraintes.";
					_iTrialsWithManyPropositions++;
				}
				else if (_iNumberOfCorrectStickers == 5) {
					_eCategoryStickerSelectionValidation = StickerSelectionValidation.Correct;
					_strAnswer = "Les bonnes contraintes ont été sélectionnées.";
				}
				else {
					_eCategoryStickerSelectionValidation = StickerSelectionValidation.Incorrect;
					_strAnswer = "Elles ne sont pas les bonnes contraintes.";
				}
				_bGotAnswered = true;
			}
			
			// At level 4 the validate button appears only once the sticker manager reports that
			// every sticker is assigned.
			if (_iMenuLevel == 4 && _stickersManager.AreAllStickersAssigned()) {
				if (!_bGotAnswered && GUI.Button(_rHelpers[29], string.Empty, "button_valider")) {
                    _bGotAnswered = true;
				}
			}
		}
		
		// Leaving the intro skips levels 0 and 1 and goes straight to the instructions at level 2.
		if (_bShowIntro) {
            if (GUI.Button(_rHelpers[18], string.Empty, "button_continuer")) {
                _bShowIntro = false;
				_iMenuLevel = 2;
			}
		}
		else if (_iMenuLevel < 3) {
            // Continue advances only from level 2 to level 3 and reopens the question panel;
            // levels 3 and 4 advance through the feedback buttons instead.
            if (GUI.Button(_rHelpers[18], string.Empty, "button_continuer")) {
				_iMenuLevel++;
                _bShowQuestion = true;
            }
		}

		// Feedback.
		if (_bGotAnswered) {
			if (_iMenuLevel == 3) {
				if (_eCategoryStickerSelectionValidation == StickerSelectionValidation.Correct) {
					// Only a correct level-3 answer turns off category selection and moves to
					// level 4, and clearing _bGotAnswered lets level 4 show its own validate
					// button.
					if (GUI.Button(_rHelpers[12], string.Empty, "button_continuer")) {
						// Deactivate stickers.
						_stickersManager.SetCategorySelectionMode(false);
						// Next question.
						_iMenuLevel = 4;
						_bGotAnswered = false;
					}
				}
				else if (_eCategoryStickerSelectionValidation != StickerSelectionValidation.None) {
					// The retry button clears the answered flag so validate shows again, and
					// resets the character to the question pose.
					if (GUI.Button(_rHelpers[5], string.Empty, "button_recommencer")) {
						// All back to normal.
						m_txt2Character      = m_txt2CharacterQuestion;
						_bGotAnswered = false;
						// Too few or wrong marks keep only the correct stickers marked, then clear
						// the result so the next validation computes it again.
						if (_eCategoryStickerSelectionValidation == StickerSelectionValidation.LessSelected ||
							_eCategoryStickerSelectionValidation == StickerSelectionValidation.Incorrect) {
							_stickersManager.UnMarkInCorrectCategoryStickers();
							_eCategoryStickerSelectionValidation = StickerSelectionValidation.None;
						}
						else if (_eCategoryStickerSelectionValidation == StickerSelectionValidation.MuchSelected) {
							// Too many marks keep only the first correct sticker, and after more
							// than two such attempts every correct sticker is marked.
							_stickersManager.UnMarkAllButFirstCorrectCategoryStickers();
							if (_iTrialsWithManyPropositions > 2) {
								_stickersManager.MarkOnlyCorrectCategoryStickers();
								_eCategoryStickerSelectionValidation = StickerSelectionValidation.Correct;
							}
							_eCategoryStickerSelectionValidation = StickerSelectionValidation.None;
						}
					}
				}
			}
			else if (_iMenuLevel == 4) {
				// Continue at level 4 loads the "Exercice3" scene through the game manager.
				if (GUI.Button(_rHelpers[12], string.Empty, "button_continuer")) {
					_gameManager.LoadLevel("Exercice3");
				}
			}
		}
		
		// Closes the footer group opened at the top of this section.
		GUI.EndGroup();
	}
}
