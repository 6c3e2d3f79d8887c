/*
 * Runs a two-question tribune-inclination exercise with Unity's immediate-mode GUI. OnGUI redraws
 * every frame from boolean flags plus _iMenuLevel, which together act as a state machine: intro,
 * then question 1 (slider, written justification, feedback), then question 2, then the Conclusion
 * level. Layout rects are built once in Start in the virtual GUI size from CGUIManager, and each
 * draw is wrapped in its FixGUIStart/FixGUIEnd matrix calls. Answers go to CGUIManager as
 * "degrees|text" strings. Camera buttons only change _iActiveCamera; Update then enables that
 * camera and disables the previous one.
 */
using UnityEngine;

/**
 * @file CGUIExercice6.cs
 * @brief Gestion de l'interface utilisateur
 */

public class CGUIExercice6 : MonoBehaviour 
{
	
	//references
	private CGameManager _gameManager;
	private CGUIManager _guiManager;
	
	//GUI
	private GUISkin m_guiSkin;
	private Texture2D m_txt2Character;
	
	[SerializeField]
	private Texture2D m_txt2CharacterQuestion;
	[SerializeField]
	private Texture2D m_txt2CharacterPositive;
	[SerializeField]
    private Texture2D m_txt2CharacterNegative;
	[SerializeField]
	private Texture2D m_txt2Background;
	[SerializeField]
	private Texture2D m_txt2BackgroundScreenshot;
	[SerializeField]					
	private Texture2D m_txt2GreenHorizontal;
	[SerializeField]
	private Texture2D m_txt2WhiteCircle;
	[SerializeField]
	private Texture2D m_txt2CameraIcon;
	[SerializeField]
	private Texture2D m_txt2ProgressionFull;
	[SerializeField]
	private Texture2D m_txt2ProgressionEmpty;			
	[SerializeField]
    private GUIContent m_gcGreenIndicator;
	[SerializeField]
    private GUIContent m_gcRedIndicator;
	[SerializeField]
	private Texture2D m_txt2CloseButton;
	
	/// <summary>
	/// Number of filled dots out of seven in the progression bar; with 6, Start fills dots 0 to 5
	/// and leaves dot 6 empty.
	/// </summary>
	private int _iCurrentProgressionLevel = 6; 
	private Texture2D[] _progressionDots;
	
	/// <summary>
	/// Layout rects in virtual GUI units, addressed by fixed slot numbers; only some of the 100
	/// slots are filled in Start, and rects drawn inside a BeginGroup are relative to that group's
	/// origin.
	/// </summary>
	private Rect[] _rHelpers;
	
	private bool _bShowIntro = true;
	private bool _bShowStart;
	private bool _bShowQuestion;
	
	//answer
	private bool _bGotExplained;
	/// <summary>
	/// _bGotAnswered freezes the angle once it is validated; _bGotExplained is set once the
	/// justification is validated and switches the panel to feedback and the continue button.
	/// </summary>
	private bool _bGotAnswered;
	
	private string _strAnswer1 = "<i>Entrer ici la justification</i>";
	private string _strAnswer2 = "<i>Entrer ici la justification</i>";
	private string _strStyleAnswer = "answer";
	/// <summary>
	/// Also used as the text field's control name, so ClearAnswerIfFocused can match the focused
	/// control's name against the current text and detect a field that still holds the placeholder.
	/// </summary>
	private string _strAnswerNonEdited = "<i>Entrer ici la justification</i>";
	
	//camera controls
	[SerializeField]
    private Camera[] _cameras;
	[SerializeField]
	private string[] _camerasNames;
	
	
	private int _iActiveCamera;
	/// <summary>
	/// Trails _iActiveCamera until Update applies the switch; the two differing means a camera
	/// change is pending.
	/// </summary>
	private int _iLastActiveCamera;
	
	private int _iWidth;
	private int _iHeight;
	private int _iHalfHeight;
	
	//degrees
	private float _fDegrees;
	
	//questions
	private string _strQuestion1 = "Quelle est la valeur minimale de l'angle d'inclinaison à partir duquel les spectateurs voient le match sans être gênés ?";
	private string _strQuestion2 = "Quelle est la valeur maximale de l'\u0019angle d'\u0019inclinaison permettant à chaque spectateur de voir le match sans être gêné tout en respectant les règles de sécurité ?";
	/// <summary>
	/// 0 for the first question (minimum angle), 1 for the second (maximum angle).
	/// </summary>
	private int _iMenuLevel;
	
	//thresholds
	public float _fVisibilityThreshold = 30.0f;
	public float _fSecurityThreshold = 45.0f;

	//text
	private string _strTitle = "Modelisation d'un stade"; 

	public int GetActiveCamera()
	{
		return _iActiveCamera;	
	}
	
	public bool IsCameraChanged()
	{
		// True from the moment OnGUI picks a new camera until the next Update enables it and
		// catches _iLastActiveCamera up.
		return !(_iActiveCamera == _iLastActiveCamera);	
	}
	
	private void Start () 
	{              
		//get references
		_gameManager = GameObject.Find("_game_manager").GetComponent< CGameManager>();
		// Both objects must exist under these exact names; GameObject.Find returns null otherwise
		// and the GetComponent call throws.
		_guiManager = GameObject.Find("_GUI_manager").GetComponent< CGUIManager >();
		
		//get screen dimensions
		_iWidth = _guiManager.GetGUIWidth();
		// Virtual design size computed by CGUIManager in Awake (1920 wide or 1280 high depending
		// on aspect ratio); every rect below uses these units and FixGUIStart scales them to the
		// screen.
		_iHeight = _guiManager.GetGUIHeight();
		
		//get gui
		m_guiSkin = _guiManager.GetGUISkin();
		m_txt2Character = m_txt2CharacterQuestion;
		
		//fill array of progression dots
		_progressionDots = new Texture2D[7];
		for(int x=0;x<_progressionDots.Length;x++)
		{
			// With the level at 6, indexes 0 to 5 get the full texture and index 6 the empty one.
			if(x<_iCurrentProgressionLevel)
				_progressionDots[x] = m_txt2ProgressionFull;
			else
				_progressionDots[x] = m_txt2ProgressionEmpty;
		}
		
		//rects definitions
		_rHelpers = new Rect[100];
		//rMainGUI
		_rHelpers[ 0] = new Rect (0,0,_iWidth,_iHeight);
		//rTopbar
		_rHelpers[ 2] = new Rect (-5,-5,_iWidth+10,90);
		_rHelpers[ 5] = new Rect (20,0,235,90);
		_rHelpers[ 6] = new Rect (200,10,743,69);
		_rHelpers[ 7] = new Rect (_iWidth-600,13,220,64);
		_rHelpers[ 8] = new Rect (_iWidth-380,13,370,64);
		//rBottombar
		_rHelpers[ 9] = new Rect (-5,_iHeight-90,_iWidth+10,90);
		//question container
		_rHelpers[10] = new Rect (25,_iHeight-1100,440,1000);
		//slider
		_rHelpers[11] = new Rect(_iWidth-150,150,100,400);
		//answer container
		_rHelpers[12] = new Rect(_iWidth-700,_iHeight-500,650,400);
		//upper right icons container
		_rHelpers[13] = new Rect(_rHelpers[9].width-418,0,408,91);
		// Full-screen rect shared by the intro and start labels.
		_rHelpers[14] = new Rect(0,0,_iWidth,_iHeight);
		_rHelpers[15] = new Rect(_iWidth-350,0,340,92);
		//question container content
		_rHelpers[16] = new Rect(15,120,_rHelpers[10].width-30,_rHelpers[10].height-135);
		// Illustration anchored to the box bottom: y = 1000-395 = 605, so the 374-high image ends
		// 21 above the bottom edge.
		_rHelpers[17] = new Rect(30,_rHelpers[10].height-395,374,374);
		_rHelpers[18] = new Rect(_rHelpers[10].width-94,30,64,64);
		//slider
		_rHelpers[19] = new Rect(25,15,_rHelpers[11].width-50,_rHelpers[11].height-100);
		// Value label pinned near the slider container bottom: with a 400-high container, y = 330.
		_rHelpers[20] = new Rect(10,_rHelpers[11].height-70,_rHelpers[11].width-20,60);
		//answer container (intermediate)
		_rHelpers[21] = new Rect(500,1030,750,65);
		_rHelpers[22] = new Rect(500,1100,750,65);
		//answer container (final)
		_rHelpers[23] = new Rect(20,35,600,60);
		_rHelpers[24] = new Rect(20,100,600,240);
		// Shorter track for the second question: the 100x400 container gives a 50x240 track, 60
		// shorter than slot 19.
		_rHelpers[25] = new Rect(25,15,_rHelpers[11].width-50,_rHelpers[11].height-160);
		_rHelpers[26] = new Rect(_iWidth-420,150,200,200);
		_rHelpers[27] = new Rect(30,5,290,80);
		// Answer text field inside the 650x400 answer container: 550x250 at x=50.
		_rHelpers[28] = new Rect(50,100,_rHelpers[12].width-100,250);
		//bottom left buttons
		_rHelpers[29] = new Rect(360,5,270,80);
		//validate button
		_rHelpers[30] = new Rect(_rHelpers[9].width-288,0,278,91);
		//eraser button
		_rHelpers[31] = new Rect(_rHelpers[9].width-588,0,286,91);
		
		
		//make sure the current camera is enabled
		_cameras[_iActiveCamera].enabled = true;
	
	}
	

	/**
	 * @brief OnGUI 
	 * 
	 * This is eh method that draws the GUI
	 **/
	private void OnGUI()
	{
		//prepare GUI for display
		_guiManager.FixGUIStart();
		
		//set our skin
		GUI.skin = m_guiSkin;
		
		//Welcome to the activity!
		if(_bShowStart)
			GUI.Label(_rHelpers[14],"<size=100>EXERCICE 6 :</size>   \n\n" +
				"<size=70><i>Résoudre les contraintes liées à la visibilité des spectateurs et à la sécurité</i></size>","intro");
		
		//Welcome to this module!
		if(_bShowIntro)
		{
			GUI.DrawTexture ( _rHelpers[ 0], m_txt2BackgroundScreenshot, ScaleMode.ScaleAndCrop );
			GUI.Label(_rHelpers[14], "La tribune doit permettre à tous les spectateurs de voir le match en toute sécurité.", "intro");
		}
		
		else if ( _iMenuLevel == 0 )
		{
			//Set title
			_strTitle = "Modernisation d'un stade";
		
			//Question container
			if ( _bShowQuestion ) 
			{
				//question border
				GUI.Box(_rHelpers[10],"Question  12/14","question_border");
				
				// Rects 16 to 18 below are relative to the question box origin.
				GUI.BeginGroup(_rHelpers[10]);
				
				//question text
				GUI.Label(_rHelpers[16],_strQuestion1, "question_container");
				
				//illustration
				GUI.Label(_rHelpers[17],m_txt2Character,"flat");
				
				//close button
				if (GUI.Button(_rHelpers[18], m_txt2CloseButton, "flat")){ _bShowQuestion = false; }
				
				GUI.EndGroup();
				
				//slider container
				GUI.BeginGroup(_rHelpers[11],string.Empty,"slider_container");
				
				// Once the angle is validated the slider is no longer drawn, freezing the value
				// while the label still shows it. VerticalSlider puts 60 at the top and 0 at the
				// bottom, and the label truncates, so 29.9 shows as 29°.
				if ( _bGotAnswered == false )
				//slider
					_fDegrees = GUI.VerticalSlider(_rHelpers[19],_fDegrees,60.0f,0.0f,"flat","slider_circle");
				
				//slider value
					GUI.Label(_rHelpers[20],((int)_fDegrees).ToString()+"°","slider_value");
				
				GUI.EndGroup();
				
				
					//explanation box final
					if ( _bGotAnswered )
					{
						// Before a justification is validated the panel holds the text field;
						// afterwards it shows the verdict.
						if ( _bGotExplained == false )
						{
						
							GUI.BeginGroup(_rHelpers[12],"Justifier ce choix :","feedback_container");
							
							// Because the field carries the placeholder's name,
							// ClearAnswerIfFocused empties it and switches to the answer_edited
							// style when it gains focus while still holding the placeholder; on a
							// repaint with nothing focused, an empty field gets the placeholder
							// back.
							GUI.SetNextControlName(_strAnswerNonEdited);
							_strAnswer1 = GUI.TextField(_rHelpers[28], _strAnswer1, _strStyleAnswer);
							
							_guiManager.ClearAnswerIfFocused(ref _strAnswer1,_strAnswerNonEdited,ref _strStyleAnswer);
							
							GUI.EndGroup();
						
						}
						else
						{
							GUI.BeginGroup(_rHelpers[12],string.Empty,"feedback_container");
							
							// Compares the unrounded angle with the threshold, 30 by default: 30.4
							// passes, while 29.9 (shown as 29°) fails.
							if(_fDegrees >= _fVisibilityThreshold)
							{
								// The illustration was already drawn earlier in this pass, so the
								// new portrait appears from the next OnGUI pass.
								m_txt2Character = m_txt2CharacterPositive;
								GUI.Label(_rHelpers[23], "BONNE RÉPONSE !", "good_answer");
								GUI.Label(_rHelpers[24], "Avec une telle inclinaison maximale, tous les spectateurs peuvent voir la ligne de touche en bordure du terrain.", "feedback");
							}
							else
							{
								m_txt2Character = m_txt2CharacterNegative;
								GUI.Label(_rHelpers[23], "A REVOIR", "bad_answer");
								GUI.Label(_rHelpers[24], "" +
									"Tous les spectateurs ne peuvent pas voir la ligne de touche en bordure de terrain. Ils ne peuvent pas voir entièrement le match?&", 
									"feedback");
							}
							
							GUI.EndGroup();
						
						}
						
					}
			} 
		}
		else if(_iMenuLevel == 1)
		{
			//Set title
			_strTitle = "Modernisation d'un stade";
		
			//Question container
			if ( _bShowQuestion ) 
			{
				//question border
				GUI.Box(_rHelpers[10],"Question 13/14","question_border");
				
				GUI.BeginGroup(_rHelpers[10]);
				
				//question text
				GUI.Label(_rHelpers[16],_strQuestion2, "question_container");
				
				//illustration
				GUI.Label(_rHelpers[17],m_txt2Character,"flat");
				
				//close button
				if (GUI.Button(_rHelpers[18], m_txt2CloseButton, "flat")){ _bShowQuestion = false; }
				
				GUI.EndGroup();
				
				//slider container
				GUI.BeginGroup(_rHelpers[11],string.Empty,"slider_container");
				
				// Question 2's slider bottoms out 0.5 above the visibility threshold: with 30 the
				// lowest value is 30.5, displayed as 30°.
				if ( _bGotAnswered == false )
				//slider
					_fDegrees = GUI.VerticalSlider(_rHelpers[25],_fDegrees,60.0f,_fVisibilityThreshold+0.5f,"flat","slider_circle");
					
				//slider value
					GUI.Label(_rHelpers[20], ((int)_fDegrees).ToString()+"°","slider_value");
				
				GUI.EndGroup();
				
				
				//explanation box final
					if ( _bGotAnswered && _bGotExplained == false )
					{
						GUI.BeginGroup(_rHelpers[12],"Justifier ce choix :","feedback_container");
						
						GUI.SetNextControlName(_strAnswerNonEdited);
						_strAnswer2 = GUI.TextField(_rHelpers[28], _strAnswer2, _strStyleAnswer);
						_guiManager.ClearAnswerIfFocused(ref _strAnswer2,_strAnswerNonEdited,ref _strStyleAnswer);
						
						GUI.EndGroup();
						
					}
			} 
			}
		
		//top bar
		GUI.DrawTexture(_rHelpers[2], m_txt2GreenHorizontal, ScaleMode.StretchToFill);
		// Rects 6 to 8 are relative to the top bar, which overhangs the screen by 5 on each side.
		GUI.BeginGroup(_rHelpers[2]);
		
			//title text
			if(!_bShowIntro && !_bShowStart)
				GUI.Label(_rHelpers[6], _strTitle, "title");
		
			//top right icons
			GUI.Label(_rHelpers[7],"progression","top_button");
			// Display only: the returned selection is discarded, so clicks do not change the
			// progression; all seven dots sit in one row.
			GUI.SelectionGrid(_rHelpers[8], _iCurrentProgressionLevel, _progressionDots, _progressionDots.Length, "flat");
		
		
		GUI.EndGroup();
		
		
		//bottom bar
		GUI.DrawTexture(_rHelpers[9], m_txt2GreenHorizontal, ScaleMode.StretchToFill);
		// Everything up to the final EndGroup is positioned relative to the bottom bar.
		GUI.BeginGroup(_rHelpers[9]);
			
		//show start button
		if(_bShowStart)
			if(GUI.Button(_rHelpers[15],string.Empty, "button_continuer"))
			{
				_bShowStart = false;
				_bShowIntro = true;
			}
		
		//show intro button
		if(_bShowIntro)
		{	
			// Leaving the intro opens the question panel and requests camera 1; Update performs
			// the switch, so at least two cameras are needed.
			if(GUI.Button(_rHelpers[15],string.Empty, "button_continuer"))
			{
				_bShowIntro = false;
				_bShowQuestion = true;
				_iActiveCamera = 1;
			}
		}
		if(!_bShowIntro && !_bShowStart)
		{
		
			//bottom left buttons
			if(GUI.Button(_rHelpers[27], new GUIContent("  Question",m_txt2WhiteCircle), "left_button"))
				_bShowQuestion = !_bShowQuestion;
			
			if(GUI.Button(_rHelpers[29], new GUIContent("  Camera",m_txt2CameraIcon), "left_button"))
			{
				// Wraps to 0 after the last index of _camerasNames, so _cameras needs at least as
				// many entries as _camerasNames.
				if(_iActiveCamera < _camerasNames.Length-1)
					_iActiveCamera++;
				else
					_iActiveCamera = 0;
			}
			
			if(_bShowQuestion)
			{
				
				if(!_bGotAnswered && GUI.Button(_rHelpers[30],string.Empty, "button_valider"))
				{
					_bGotAnswered = true;
					// Moves keyboard focus to a control named reset, taking it off the answer
					// field.
					_guiManager.ResetFocus();
				}
				
				if(_iMenuLevel == 0)
				{
					if ( _bGotAnswered ) 
					{
						if ( !_bGotExplained )
						{
							// The validate and eraser buttons appear only once the text differs
							// from the placeholder and is non-empty.
							if ( _strAnswer1.Length > 0 && _strAnswer1 != _strAnswerNonEdited  )
							{
								if (GUI.Button(_rHelpers[30],string.Empty, "button_valider"))
								{
									if ( _strAnswer1.Length > 0 )
									{
										_bGotExplained = true;
										_guiManager.ResetFocus();
									}
								} 
								// On question 1 the eraser only restores the placeholder; the
								// angle stays validated.
								if (GUI.Button(_rHelpers[31],string.Empty, "button_effacer")){ _bGotExplained = false; _strAnswer1 = _strAnswerNonEdited; _guiManager.ResetFocus();}
							}
						}
						else
						{
							if ( GUI.Button(_rHelpers[15],string.Empty, "button_continuer") )
							{									
								//registrer question & answer
								_guiManager.RegisterQuestion(6,1,ref _strQuestion1);
								// Stored as truncated degrees, a bar, then the text: 35.7 with
								// "abc" gives "35|abc". CGUIManager turns exercise 6, question 1
								// into zero-based indexes 5 and 0.
								string strAnswer = ((int)_fDegrees).ToString()+"|"+_strAnswer1;
								_guiManager.RegisterAnswer(6,1,ref strAnswer);
								
								//reset
								_iMenuLevel = 1;
								m_txt2Character = m_txt2CharacterQuestion;
								// Starts question 2's slider at its minimum, 30.5 with the default
								// threshold; _strAnswer1 keeps its text.
								_fDegrees = _fVisibilityThreshold+0.5f;
								_bGotAnswered = false;
								_bGotExplained = false;
							}
						}
					}
				}
				else if(_iMenuLevel == 1)
				{	
					if ( _bGotAnswered ) 
					{
						if ( !_bGotExplained )
						{
							if ( _strAnswer2.Length > 0 && _strAnswer2 != _strAnswerNonEdited  )
							{
								if (GUI.Button(_rHelpers[30],string.Empty, "button_valider"))
								{
									if ( _strAnswer2.Length > 0 )
									{
										_bGotExplained = true;
										_guiManager.ResetFocus();
									}
								} 
								if (GUI.Button(_rHelpers[31],string.Empty, "button_effacer"))
								{
									_bGotExplained = false; 
									// Here the eraser also unlocks the angle and returns it to the
									// slider minimum, sending the user back to the slider step.
									_bGotAnswered = false;
									_strAnswer2 = _strAnswerNonEdited; 
									_fDegrees = _fVisibilityThreshold+0.5f;
									_guiManager.ResetFocus();
								}
							}
						}
						else
						{
							if ( GUI.Button(_rHelpers[15],string.Empty, "button_continuer") )
							{									
								//registrer question & answer
								_guiManager.RegisterQuestion(6,2,ref _strQuestion2);
								string strAnswer = ((int)_fDegrees).ToString()+"|"+_strAnswer2;
								// Registered as exercise 6, question 2 just before the Conclusion
								// level is loaded.
								_guiManager.RegisterAnswer(6,2,ref strAnswer);
								
								//load next level
								_gameManager.LoadLevel("Conclusion");
							}
						}
					}
				}
			
			
			}
		}
		// Closes the bottom bar group before the GUI matrix is restored.
		GUI.EndGroup();
		
		//fix GUI back to initial matrix stack
		_guiManager.FixGUIEnd();
	}
	
	
	/**
	 * @brief Gestion des caméras
	 * 
	 * Active la caméra sélectionnée et désactive la précédente
	 **/
	private void Update()
	{
		//handle camera views
		if(_iActiveCamera != _iLastActiveCamera)
			{
				// Enables the new camera before disabling the previous one; the check above keeps
				// the two indexes distinct, so the newly chosen camera is never the one turned
				// off.
				_cameras[_iActiveCamera].enabled = true;
				_cameras[_iLastActiveCamera].enabled = false;

			// Catching up makes IsCameraChanged return false until the next switch.
			_iLastActiveCamera = _iActiveCamera;
			}
	}
	
	public float GetInclinationDegrees()
	{
		// Raw slider angle, not truncated: for example 30.5 right after question 2 starts.
		return _fDegrees;	
	}
}
