/*
 * Runs one two-question exercise screen in Unity's immediate-mode GUI: the player converts plan
 * measurements at a 1/200 scale into real length and width, justifies the answer, then sees
 * feedback. Start lays out every rectangle once in a shared array, and OnGUI redraws the whole
 * screen each frame from a set of boolean flags and a screen-layer counter. The main panel is
 * drawn before the bottom bar, so the bottom bar's buttons act on answer values parsed earlier in
 * the same OnGUI call. Finishing the second question records both questions and answers through
 * the GUI manager and loads the next level.
 */
using UnityEngine;

public class CGUIExercice4 : MonoBehaviour {
	
	CGameManager _gameManager;
	CGUIManager _guiManager;
	
	GUISkin m_guiSkin;
	[SerializeField] Texture2D m_txt2Zone2;
	[SerializeField] Texture2D m_txt2Gray;
	[SerializeField] Texture2D m_txtConstraint;
	Texture2D m_txt2Character;
	[SerializeField] Texture2D m_txt2CharacterQuestion;
	[SerializeField] Texture2D m_txt2CharacterPositive;
	[SerializeField] Texture2D m_txt2CharacterNegative;
	[SerializeField] Texture2D m_txt2Background;
	[SerializeField] Texture2D m_txt2BackgroundScreenshot;
	[SerializeField] Texture2D m_txt2GreenHorizontal;
	[SerializeField] Texture2D m_txt2WhiteCircle;
	[SerializeField] Texture2D m_txt2ProgressionFull;
	[SerializeField] Texture2D m_txt2ProgressionEmpty;
	[SerializeField] Texture2D m_txt2CloseButton;
	/// <summary>
	/// Seven textures passed to the progression SelectionGrid, filled in Start from
	/// _iCurrentProgressionLevel.
	/// </summary>
	Texture2D[] _progressionDots;
	
	
	/// <summary>
	/// Layout rectangles indexed by fixed slot numbers; only some of the 100 slots are assigned,
	/// and rectangles used inside a GUI group are relative to that group's origin.
	/// </summary>
	Rect[] _rHelpers;
	
	/// <summary>
	/// These flags, all false at first, drive the answer flow: entry fields while _bGotAnswered is
	/// false, then the justification field until _bGotExplained is set, then feedback.
	/// </summary>
	bool _bShowStart, _bShowQuestion2, _bGotAnswered, _bGotExplained;
	/// <summary>
	/// Decides how many dots Start fills and is also passed as the grid's selected index.
	/// </summary>
	int _iCurrentProgressionLevel = 4;
	int _iWidth, _iHeight, _iHalfHeight, _iAnswerLength, _iAnswerWidth;
	bool _bShowConstructionRulesButton, _bShowConstructionRules;
	bool _bShowIntro = true;
	/// <summary>
	/// 1 shows question 1 and 2 shows question 2; it is raised only by the Continue button after a
	/// correct first answer.
	/// </summary>
	int _iScreenLayer = 1;
	
	bool
		_bShowQuestion = true;
	/// <summary>
	/// _strAnswerNonEdited is the placeholder shown in the justification fields; an answer equal to
	/// it counts as unedited, and it also serves as the text field's control name.
	/// </summary>
	string 
		_strQuestion1 = "Quelles sont la longueur et la largeur réelles de la zone où sera construite la tribune ?",
		_strQuestion2 = "La réglementation impose une zone de sécurité, la longueur ne change pas mais que devient la largeur de la zone de construction ?",
		   _strAnswer = "<i>Entrer ici la justification</i>",
		  _strAnswer2 = "<i>Entrer ici la justification</i>",
		  _strAnswerNonEdited = "<i>Entrer ici la justification</i>",
		  _strStyleAnswer = "answer",
		 _strAnswerLength = string.Empty, _strAnswerWidth = string.Empty,
		_strTitle = "Modernisation d'un stade";
			   
	/// <summary>
	/// Must run before the first OnGUI, which dereferences the managers and _rHelpers set here.
	/// </summary>
	void Start() {
		
		_gameManager = GameObject.Find("_game_manager").GetComponent<CGameManager>();
		_guiManager = GameObject.Find("_GUI_manager").GetComponent<CGUIManager>();
		_iWidth = _guiManager.GetGUIWidth();
		_iHeight = _guiManager.GetGUIHeight();
		m_guiSkin = _guiManager.GetGUISkin();
		m_txt2Character = m_txt2CharacterQuestion;
		
		// With a level of 4, slots 0 to 3 get the full texture and slots 4 to 6 the empty one.
		_progressionDots = new Texture2D[7];
		for (int x = 0; x < _progressionDots.Length; x++) {
			if (x < _iCurrentProgressionLevel) {
				_progressionDots[x] = m_txt2ProgressionFull;
			} else {
				_progressionDots[x] = m_txt2ProgressionEmpty;
			}							
		}
		
		// The illustration rectangle (14) depends on 0 and 9, and 32 depends on 14, so these
		// assignments must keep their order.
		_rHelpers = new Rect[100];
		_rHelpers[0] = new Rect(-5, -5, _iWidth + 10, 0);
		_rHelpers[2] = new Rect(-5, -5, _iWidth + 10, 90);
		_rHelpers[6] = new Rect(200, 10, 743, 69);
		_rHelpers[7] = new Rect(_iWidth - 600, 13, 220, 64);
		_rHelpers[8] = new Rect(_iWidth - 380, 13, 370, 64);
		_rHelpers[9] = new Rect(-5, _iHeight - 90, _iWidth + 10, 90);
		_rHelpers[10] = new Rect(25, _iHeight - 1100, 440, 1000);
		_rHelpers[5] = new Rect(_iWidth - 350, 150, 200, 90);
		
		_rHelpers[11] = new Rect(_iWidth - 700, _iHeight - 650, 650, 550);
		_rHelpers[12] = new Rect(_rHelpers[9].width - 418, 0, 408, 91);
		_rHelpers[13] = new Rect(-5, -5, _iWidth + 10, _iHeight + 10);

		// Rect 0 has zero height, so with _iHeight = 1080 the illustration is 1080 - 0 - 90 = 990
		// high.
		float fIllustrationHeight = _iHeight - _rHelpers[0].height - _rHelpers[9].height;
		// Width is derived from height by a fixed factor so the plan keeps its proportions at any
		// screen height.
		float fIllustrationWidth = 1.93870097f * fIllustrationHeight;

		// Anchored to the right screen edge, starting at rect 0's bottom (y = -5).
		_rHelpers[14] = new Rect(_iWidth - fIllustrationWidth, _rHelpers[0].yMax, fIllustrationWidth, fIllustrationHeight);
		// first screens
		_rHelpers[16] = new Rect(0, 0, _iWidth, _iHeight);
		_rHelpers[17] = new Rect(_iWidth - 350, 0, 340, 92);
		_rHelpers[18] = new Rect(15, 120, _rHelpers[10].width - 30, _rHelpers[10].height - 135);
		_rHelpers[19] = new Rect(30, _rHelpers[10].height - 395, 374, 374);
		_rHelpers[20] = new Rect(_rHelpers[10].width - 94, 30, 44.8f, 44.8f);
		_rHelpers[21] = new Rect(50, 250, _rHelpers[11].width - 100, 240);
		_rHelpers[23] = new Rect(_rHelpers[9].width - 588, 0, 286, 91);
		_rHelpers[22] = new Rect(_rHelpers[9].width - 288, 0, 278, 91);
		_rHelpers[24] = new Rect(20, 35, 420, 60);
		_rHelpers[25] = new Rect(20, 100, 600, 240);
		
		_rHelpers[26] = new Rect(30, 5, 290, 80);
		_rHelpers[27] = new Rect(360, 5, 570, 80);
		_rHelpers[28] = new Rect(_rHelpers[9].width - 340, 15, 300, 64);
		
		_rHelpers[29] = new Rect(370, 15, 140, 70);
		_rHelpers[30] = new Rect(370, 121, 140, 70);
		
		_rHelpers[31] = new Rect(0, 0, _iWidth, _iHeight);
		// Given as fractions of rect 14 because it is drawn inside that group, so the marked area
		// follows the plan when the screen size changes.
		_rHelpers[32] = new Rect(0.3884f * _rHelpers[14].width, 0.2551f * _rHelpers[14].height, 0.5768f * _rHelpers[14].width, 0.35f * _rHelpers[14].height);
		_rHelpers[33] = new Rect(_iWidth - 700, _iHeight - 320, 650, 220);
		_rHelpers[34] = new Rect(_rHelpers[33].width - 300, _rHelpers[33].height - 79, 260, 64);
		
		_rHelpers[50] = new Rect(-5, -5, _iWidth + 10, _iHeight + 10);
		
		// Placed 20 pixels right of the question panel and aligned with its bottom edge.
		_rHelpers[37] = new Rect(_rHelpers[10].xMax + 20, _rHelpers[10].yMax - 300, 700, 300);
		_rHelpers[38] = new Rect(15, 100, _rHelpers[37].width - 30, _rHelpers[37].height - 115);
		_rHelpers[39] = new Rect(_rHelpers[37].width - 94, 30, 64, 64);
	}
	
	/// <summary>
	/// Can run several times per frame, so each button click is handled in the pass where
	/// GUI.Button returns true.
	/// </summary>
	void OnGUI() {
		
		// Paired with FixGUIEnd at the end of the method; every GUI call in between sits inside
		// that bracket.
		_guiManager.FixGUIStart();
		GUI.skin = m_guiSkin;
		
		// The start screen shows only while _bShowStart is set; its Continue button switches to
		// the intro.
		if (_bShowStart) {
			
			GUI.DrawTexture(_rHelpers[50], m_txt2Background);
			GUI.Label(_rHelpers[31], "<size=100>EXERCICE 4 :</size>   \n\n<size=70><i>Résoudre les contraintes liées à l'environnement de la tribune (Partie 2)</i></size>", "intro");
			
		} else if (_bShowIntro) {
			
			GUI.DrawTexture(_rHelpers[16], m_txt2BackgroundScreenshot, ScaleMode.ScaleAndCrop);
			GUI.Label(_rHelpers[16], "La tribune doit respecter les règles de construction locales.", "intro");
			
		} else {
			
			// Gray fill first, then the plan on top, so the question panels below are drawn over
			// both.
			GUI.DrawTexture(_rHelpers[13], m_txt2Gray);
			GUI.DrawTexture(_rHelpers[14], m_txt2Zone2);
			
			if (_iScreenLayer == 1) {
				if (_bShowQuestion) {
					
					GUI.BeginGroup(_rHelpers[14]);
						// An empty button used only to draw the "area_measure" style over the
						// plan; its click result is ignored.
						GUI.Button(_rHelpers[32], string.Empty, "area_measure");
					GUI.EndGroup();
					GUI.Label(_rHelpers[5], "Echelle 1/200");
					GUI.Box(_rHelpers[10], "Question  7/14", "question_border");
					GUI.BeginGroup(_rHelpers[10]);
						GUI.Label(_rHelpers[18], _strQuestion1, "question_container");
						GUI.Label(_rHelpers[19], m_txt2Character, "flat");
						if (GUI.Button(_rHelpers[20], m_txt2CloseButton, "flat")) {
							_bShowQuestion = false;
							_bShowConstructionRules = false;
						}
					GUI.EndGroup();
					
					// Step 1 of the flow: two free-text fields, with the units written in the
					// group's own label text.
					if (!_bGotAnswered) {
						
						GUI.BeginGroup(_rHelpers[33], "La longueur est de                m\n\n\nLa largeur est de                   m", "feedback_container");
							_strAnswerLength = GUI.TextField(_rHelpers[29], _strAnswerLength, "answer_edited");
							_strAnswerWidth = GUI.TextField(_rHelpers[30], _strAnswerWidth, "answer_edited");
						GUI.EndGroup();
						
					} else if (!_bGotExplained) {
						
						GUI.BeginGroup(_rHelpers[11], "Réponse indiquée :\n" + "une longueur de " + _strAnswerLength + " m.\n" + "une largeur de " + _strAnswerWidth + " m.\n\n" + "Justifier ce choix :", "feedback_container");
							// SetNextControlName must come directly before the TextField it names;
							// the placeholder string is also passed to ClearAnswerIfFocused.
							GUI.SetNextControlName(_strAnswerNonEdited);
							_strAnswer = GUI.TextField(_rHelpers[21], _strAnswer, _strStyleAnswer);
							_guiManager.ClearAnswerIfFocused(ref _strAnswer, _strAnswerNonEdited, ref _strStyleAnswer);
						GUI.EndGroup();
					
					} else {
						
						GUI.BeginGroup(_rHelpers[11], string.Empty, "feedback_container");
						
						// TryParse sets the value to 0 when parsing fails, so empty, decimal or
						// non-numeric input is judged wrong; the results are also read later in
						// this call by the bottom-bar buttons.
						int.TryParse(_strAnswerLength, out _iAnswerLength);
						int.TryParse(_strAnswerWidth, out _iAnswerWidth);
						
						// Expected values follow the shown scale: 30 cm × 200 = 60 m and 8 cm ×
						// 200 = 16 m.
						if (_iAnswerLength == 60 && _iAnswerWidth == 16) {
							m_txt2Character = m_txt2CharacterPositive;
							GUI.Label(_rHelpers[24], "BRAVO !", "good_answer");
							GUI.Label(_rHelpers[25], "D'après l'échelle sur le plan, 1 cm représente 200 cm, soit 2 m dans la réalité.\n" 
							                          + "Ainsi, la longueur de 30 cm sur le plan représente 30 x 200 = 6 000 cm ou <b>60 m</b>. \n"
							                          + "La largeur de 8 cm sur le plan représente 8 x 200 = 1 600 cm ou <b>16 m.</b>",
							           	"feedback");
						} else {
							m_txt2Character = m_txt2CharacterNegative;
							GUI.Label(_rHelpers[24], "Eh non...", "bad_answer");
							GUI.Label(_rHelpers[25], "Attention à l’échelle sur ce plan  : 1 cm représente 200 cm, soit 2 m dans la réalité.","feedback");
						}
	
						GUI.EndGroup();
						
					}

				}
				
			} else if (_iScreenLayer == 2) {
				// Same three-step flow as question 1, but it writes the justification to
				// _strAnswer2 and uses its own expected width.
				if (_bShowQuestion2) {
					
					GUI.BeginGroup(_rHelpers[14]);
						GUI.Button(_rHelpers[32], string.Empty, "area_measure");
					GUI.EndGroup();
					GUI.Label(_rHelpers[5], "Echelle 1/200");
					
					// Turned on when moving to question 2, and turned off by either close button.
					if (_bShowConstructionRules) {
						GUI.BeginGroup(_rHelpers[14]);
							GUI.DrawTexture(_rHelpers[32], m_txtConstraint);
						GUI.EndGroup();
						GUI.Box(_rHelpers[37], "Règle de construction", "question_border");
						GUI.BeginGroup(_rHelpers[37]);
							GUI.Label(_rHelpers[38], "<size=28>La règle de construction dans la ville impose qu'il doit y avoir au minimum 5 mètres entre la construction et la limite de propriété.</size>", "question_container");
						GUI.EndGroup();
					}
					
					GUI.Box(_rHelpers[10], "Question  8/14", "question_border");
					GUI.BeginGroup(_rHelpers[10]);
						GUI.Label(_rHelpers[18], _strQuestion2, "question_container");
						GUI.Label(_rHelpers[19], m_txt2Character, "flat");
						if (GUI.Button(_rHelpers[20], m_txt2CloseButton, "flat")) {
							_bShowQuestion2 = false;
							_bShowConstructionRules = false;
						}
					GUI.EndGroup();
					
					if (!_bGotAnswered) {
						
						GUI.BeginGroup(_rHelpers[33], "La longueur est de                m\n\n\nLa largeur est de                   m", "feedback_container");
							_strAnswerLength = GUI.TextField(_rHelpers[29], _strAnswerLength, "answer_edited");
							_strAnswerWidth = GUI.TextField(_rHelpers[30], _strAnswerWidth, "answer_edited");
						GUI.EndGroup();
						
					} else if (!_bGotExplained) {
						
						GUI.BeginGroup(_rHelpers[11], "Réponse indiquée :\n" + "une longueur de " + _strAnswerLength + " m.\n" + "une largeur de " + _strAnswerWidth + " m.\n\n" + "Justifier ce choix :", "feedback_container");
							GUI.SetNextControlName(_strAnswerNonEdited);
							_strAnswer2 = GUI.TextField(_rHelpers[21], _strAnswer2, _strStyleAnswer);
							_guiManager.ClearAnswerIfFocused(ref _strAnswer2, _strAnswerNonEdited, ref _strStyleAnswer);
						GUI.EndGroup();
					
					} else {

						GUI.BeginGroup(_rHelpers[11], string.Empty, "feedback_container");
						
						int.TryParse(_strAnswerLength, out _iAnswerLength);
						int.TryParse(_strAnswerWidth, out _iAnswerWidth);
						
						// 16 m minus the 5 m setback gives 11 m, while the length stays at 60 m.
						if (_iAnswerLength == 60 && _iAnswerWidth == 11) {
							m_txt2Character = m_txt2CharacterPositive;
							GUI.Label(_rHelpers[24], "BRAVO !", "good_answer");
							GUI.Label(_rHelpers[25], "La règle de construction imposant 5 mètres de distance entre la construction et la limite de propriété, la largeur de la zone est de 16 m - 5 m = 11 m",
								"feedback");
						} else {
							m_txt2Character = m_txt2CharacterNegative;
							GUI.Label(_rHelpers[24], "Eh non...", "bad_answer");
							GUI.Label(_rHelpers[25], "La largeur de la zone est de 16 m - la distance de securité.","feedback");
						}
						
						GUI.EndGroup();						
					
					}
					
				}
			}
		}
		
		// The top bar is drawn on every screen, including the start and intro screens.
		GUI.DrawTexture(_rHelpers[2], m_txt2GreenHorizontal);
		GUI.BeginGroup(_rHelpers[2]);
			if (!_bShowIntro && !_bShowStart) GUI.Label(_rHelpers[6], _strTitle, "title");
			GUI.Label(_rHelpers[7], "Progression", "top_button");						
			// The grid's return value is discarded, so clicking a dot does not change the
			// progression level.
			GUI.SelectionGrid(_rHelpers[8],
				_iCurrentProgressionLevel,
				_progressionDots,
				_progressionDots.Length,"flat");
		GUI.EndGroup();
			
		GUI.DrawTexture(_rHelpers[9], m_txt2GreenHorizontal);
		GUI.BeginGroup(_rHelpers[9]);
			// Start and intro share rect 17 for their Continue buttons; clearing _bShowStart
			// before the intro check lets the intro button appear in the same pass.
			if (_bShowStart) {
				if (GUI.Button(_rHelpers[17], string.Empty, "button_continuer")) {
					_bShowStart = false;
					_bShowIntro = true;
				}
			}
			if (_bShowIntro) {
				if (GUI.Button(_rHelpers[17], string.Empty, "button_continuer")) {
					_bShowIntro = false;
				}
			}
			if (!_bShowIntro && !_bShowStart) {
				
				// Toggles only the current layer's question flag, so a hidden question can be
				// shown again.
				if (GUI.Button(_rHelpers[26], new GUIContent("  Question", m_txt2WhiteCircle), "left_button")) {
					if (_iScreenLayer == 1) {
						_bShowQuestion = !_bShowQuestion;
					} else if (_iScreenLayer == 2) {
						_bShowQuestion2 = !_bShowQuestion2;
					}
				}
				
				// Hiding the current question also hides the validate, continue and retry buttons
				// until it is shown again.
				if (_bShowQuestion || _bShowQuestion2) {
				
					if (_bShowConstructionRulesButton) {
						if (GUI.Button(_rHelpers[27], new GUIContent("  Règle de Construction", m_txt2WhiteCircle), "left_button")) {
							_bShowConstructionRules = !_bShowConstructionRules;
						}
					}
					
					// Validate appears only when both fields contain text; the content is checked
					// only at the feedback step.
					if (!_bGotAnswered) {
						
						if (_strAnswerLength.Length > 0 && _strAnswerWidth.Length > 0) {
							if (GUI.Button(_rHelpers[22], string.Empty, "button_valider")) {
								_bGotAnswered = true;
							}
						}
						
					} else if (!_bGotExplained) {
						
						if (_iScreenLayer == 1) {
							// Buttons appear only after the player types something other than the
							// placeholder; Erase restores the placeholder and resets focus through
							// the GUI manager.
							if (_strAnswer.Length > 0 && _strAnswer != _strAnswerNonEdited) {
								if (GUI.Button(_rHelpers[22], string.Empty, "button_valider")) {
									if (_strAnswer.Length != 0) _bGotExplained = true;
								}
								if (GUI.Button(_rHelpers[23], string.Empty, "button_effacer")) {
									_bGotExplained = false;
									_strAnswer = _strAnswerNonEdited;
									_guiManager.ResetFocus();
								}
							}
						} else if (_iScreenLayer == 2) {
							if (_strAnswer2.Length > 0 && _strAnswer2 != _strAnswerNonEdited) {
								if (GUI.Button(_rHelpers[22], string.Empty, "button_valider")) {
									if (_strAnswer2.Length != 0) _bGotExplained = true;
								}
								if (GUI.Button(_rHelpers[23], string.Empty, "button_effacer")) {
									_bGotExplained = false;
									_strAnswer2 = _strAnswerNonEdited;
									_guiManager.ResetFocus();
								}
							}
						}
						
					} else {
							// The values compared here were parsed in the feedback branch earlier
							// in this OnGUI call.
							if (_bShowQuestion) {
								if (_iAnswerLength == 60 && _iAnswerWidth == 16) {
									if (GUI.Button(_rHelpers[17], string.Empty, "button_continuer")) {
										// Question 1 is filed under ids (4, 1) on both Continue
										// and Retry, so each attempt is recorded.
										_guiManager.RegisterQuestion(4, 1, ref _strQuestion1);
										_guiManager.RegisterAnswer(4, 1, ref _strAnswer);
										
										// Reset so these stale values cannot satisfy the question
										// 2 checks before question 2 is answered.
										_iAnswerLength = 0;
										_iAnswerWidth = 0;
										
										_bShowQuestion = false;
										_bShowQuestion2 = true;
										_bShowConstructionRulesButton = true;
										_bShowConstructionRules = true;
										m_txt2Character = m_txt2CharacterQuestion;
										
										_bGotAnswered = false;
										_bGotExplained = false;
										_strAnswerLength = string.Empty;
										_strAnswerWidth = string.Empty;
										
										// Moves to layer 2 only after every per-question flag and
										// input has been cleared, so question 2 starts at the
										// entry step with the rules panel open.
										_iScreenLayer++;
									}
								} else {
									// Retry keeps the same layer and restores the placeholder,
									// empty fields and question portrait, returning to the entry
									// step.
									if (GUI.Button(_rHelpers[12], string.Empty, "button_recommencer")) {
										
										_guiManager.RegisterQuestion(4, 1, ref _strQuestion1);
										_guiManager.RegisterAnswer(4, 1, ref _strAnswer);
										
										m_txt2Character = m_txt2CharacterQuestion;
										_bGotAnswered = false;
										_bGotExplained = false;
                                        
										_strAnswer = _strAnswerNonEdited;
										_guiManager.ResetFocus();
										_strAnswerLength = string.Empty;
										_strAnswerWidth = string.Empty;
										_iAnswerLength = 0;
										_iAnswerWidth = 0;
									}
								}
							}
							if (_bShowQuestion2) {
								// Checked separately from question 1; _bShowQuestion is false by
								// now, so only this block can act on layer 2.
								if (_iAnswerLength == 60 && _iAnswerWidth == 11) {
									if (GUI.Button(_rHelpers[17], string.Empty, "button_continuer"))
									{
										_guiManager.RegisterQuestion(4, 2, ref _strQuestion2);
										_guiManager.RegisterAnswer(4, 2, ref _strAnswer2);
										
										_bShowQuestion2 = false;
										_bShowConstructionRulesButton = true;
										
										// Records question 2 under (4, 2), then hands control to
										// the game manager to load the next exercise scene.
										_gameManager.LoadLevel("Exercice5");
									}
								} else {
									if (GUI.Button(_rHelpers[12], string.Empty, "button_recommencer")) {

										_guiManager.RegisterQuestion(4, 2, ref _strQuestion2);
										_guiManager.RegisterAnswer(4, 2, ref _strAnswer2);
										
										m_txt2Character = m_txt2CharacterQuestion;
										_bGotAnswered = false;
										_bGotExplained = false;

										_strAnswer2 = _strAnswerNonEdited;
										_guiManager.ResetFocus();
										_strAnswerLength = string.Empty;
										_strAnswerWidth = string.Empty;
										_iAnswerLength = 0;
										_iAnswerWidth = 0;
									}
								}
							}
					
					}
					
				}
			}
		GUI.EndGroup();
		
		// Closes the bracket opened by FixGUIStart; every group begun above is ended before this
		// call.
		_guiManager.FixGUIEnd();	
	}
}
