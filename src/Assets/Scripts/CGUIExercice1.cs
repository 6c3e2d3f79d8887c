/*
 * Runs a Unity immediate-mode GUI exercise: a title screen, a short dialogue, two free-text
 * questions, then a four-option multiple-choice question whose correct pick loads the "Exercice2"
 * level. Start reads the GUI size, skin and managers and builds the layout rectangles; OnGUI
 * redraws everything on each GUI event and moves through the exercise by flipping _bShowStart,
 * _bShowDialog2, _bShowQuestion, _bGotAnswered and _iMenuLevel. Each validated answer is passed to
 * CGUIManager through RegisterQuestion and RegisterAnswer before the level advances. OnGUI depends
 * on Start having filled _rHelpers and _guiManager, and wraps its drawing in FixGUIStart and
 * FixGUIEnd.
 */
using UnityEngine;
using System;

public class CGUIExercice1 : MonoBehaviour
{
		private CGameManager _gameManager;
		private CGUIManager _guiManager;
		private AudioSource _asGUIAudioSource;

		private GUISkin m_guiSkin;

		/// <summary>
		/// Portrait shown in the question box; set to the question image in Start and swapped to
		/// the positive or negative image once the choice question is judged.
		/// </summary>
		private Texture2D m_txt2Character;
		[SerializeField] private Texture2D m_txt2CharacterQuestion;
    [SerializeField] private Texture2D m_txt2CharacterPositive;
    [SerializeField] private Texture2D m_txt2CharacterNegative;
    [SerializeField] private Texture2D m_txt2CharacterSad;
		[SerializeField] private Texture2D m_txt2Background;
		[SerializeField] private Texture2D m_txt2BackgroundScreenshot;
		[SerializeField] private Texture2D m_txt2GreenHorizontal;
		[SerializeField] private Texture2D m_txt2WhiteCircle;
		[SerializeField] private Texture2D m_txt2Crowd;
		[SerializeField] private Texture2D m_txt2SoccerBall;
		[SerializeField] private Texture2D m_txt2ProgressionFull;
    [SerializeField] private Texture2D m_txt2ProgressionEmpty;
     [SerializeField] private Texture2D m_txt2CloseButton;
     [SerializeField] private Texture2D m_txt2NextButton;
     /// <summary>
     /// Seven dot textures for the progression strip, filled in Start: entries below
     /// _iCurrentProgressionLevel use the full texture and the rest use the empty one.
     /// </summary>
     private Texture2D[] _progressionDots;

    /// <summary>
    /// Also passed to SelectionGrid as the selected index, so with 1 only the first dot is full and
    /// index 1 is the highlighted cell.
    /// </summary>
    private int _iCurrentProgressionLevel = 1;

		/// <summary>
		/// Sparse layout table of 100 rects; only the indices assigned in Start are used and the
		/// rest stay zero-sized.
		/// </summary>
		private Rect[] _rHelpers;
		/// <summary>
		/// Four option buttons laid out in a 2x2 grid, indexed the same way as _gcOptions, which
		/// therefore needs at least four entries.
		/// </summary>
		private Rect[] _rOptions;

		private bool _bShowStart = true, _bShowIntro = false, _bShowQuestion = false;
		private bool _bGotAnswered = false;

    private int _iWidth;
    private int _iHeight;
    private int _iHalfHeight;
    /// <summary>
    /// 0 shows the dialogue, 1 and 2 the free-text questions, 3 the multiple-choice question.
    /// </summary>
    private int _iMenuLevel = 0;
    private bool _bShowDialog2 = false;
    /// <summary>
    /// -1 means nothing picked; the Valider button for the choice question only appears once this
    /// is 0 or more.
    /// </summary>
    [SerializeField] private int _iSelectedAnswer = -1;

		[SerializeField] private GUIContent[] _gcOptions;

		private TouchScreenKeyboard _touchKeyboard;

    private string _strDialog1 = "S'il vous plaît, laissez moi passer, j’aimerais voir le match de football…";
    private string _strDialog2 = "Mais d’après vous quel est mon problème ?";

    private string _strQuestion1 = "<size=38>En observant ma situation, quel est le problème à résoudre ?</size>";
    private string _strQuestion2 = "<size=38>Quelles solutions sont envisageables pour résoudre le problème ?</size>";
    private string _strQuestion3 = "<size=38>Quelle est la solution la plus pertinente ?</size>";
    private string _strAnswer1 = "<i>Entrer ici la réponse</i>";
    private string _strAnswer2 = "<i>Entrer ici la réponse</i>";
    /// <summary>
    /// Placeholder text: an answer still equal to this counts as unedited and hides Valider and
    /// Effacer. It is also used as the text field's control name.
    /// </summary>
    private string _strAnswerNonEdited = "<i>Entrer ici la réponse</i>";
    /// <summary>
    /// Style for the answer text field, passed by reference to ClearAnswerIfFocused, which can
    /// therefore replace it.
    /// </summary>
    private string _strStyleAnswer = "answer";
    private string _strTitle = "Modernisation d'un stade";

    private bool _bInitialized = false;
    /// <summary>
    /// Cleared the first time the question panel is opened and never set again, after which a still
    /// ball is drawn at _rHelpers[15].
    /// </summary>
    private bool _bAllowAnimatedBall = true;

    /// <summary>
    /// Animation state for ShowAnimatedSoccerBall: direction is +1 or -1, delta is the phase that
    /// drives both x and y, and start X is re-rolled at each bounce.
    /// </summary>
    private float _fSoccerBallDirection = 1.0f;
    private float _fSoccerBallXMin, _fSoccerBallXMax;
    private float _fSoccerBallDeltaX;
    private float _fSoccerBallStartX;
    private Rect _rSoccerBall;

    public float _fRateIncrement = 0.03f;
    public float _fIncrementDx;
    public float _fFactorSpeed = 0.1f;


    void Start()
		{
				// Get Components
				_gameManager = GameObject.Find("_game_manager").GetComponent<CGameManager>();
        _guiManager = GameObject.Find("_GUI_manager").GetComponent<CGUIManager>();
        _asGUIAudioSource = this.GetComponent<AudioSource>();

        // Get GUI size
        _iWidth = _guiManager.GetGUIWidth();
        _iHeight = _guiManager.GetGUIHeight();

        // Get skin
        m_guiSkin = _guiManager.GetGUISkin();

        m_txt2Character = m_txt2CharacterQuestion;

        _progressionDots = new Texture2D[7];
        for (int i = 0; i < _progressionDots.Length; i++)
        {
          if (i < _iCurrentProgressionLevel)
          {
            _progressionDots[i] = m_txt2ProgressionFull;
          }
          else
          {
            _progressionDots[i] = m_txt2ProgressionEmpty;
          }
        }

				_rHelpers = new Rect[100];
        // Full-screen background rect with a 5-pixel bleed on each side.
        _rHelpers[0] = new Rect(-5, -5, _iWidth + 10, _iHeight + 10);

        _rHelpers[2] = new Rect(-5, -5, _iWidth + 10, 90);

        _rHelpers[6] = new Rect(200, 10, 743, 69); // title
        _rHelpers[7] = new Rect(_iWidth - 600, 13, 220, 64); // top right button
        _rHelpers[8] = new Rect(_iWidth - 380, 13, 370, 64); // progression

        _rHelpers[9] = new Rect(-5, _iHeight - 90, _iWidth + 10, 90); // bottom button bar

        _rHelpers[10] = new Rect(25, _iHeight - 1100, 440, 1000); // Question box bottom left
        _rHelpers[11] = new Rect(_iWidth - 700, _iHeight - 500, 650, 400); // Answer box bottom right

        // Recommencer
        _rHelpers[12] = new Rect(_rHelpers[9].width - 418, 0, 408, 91);
        // Crowd
        _rHelpers[13] = new Rect(0.5f * (_iWidth - (1.7f * (_iHeight - 305 - _rHelpers[9].height))), 305, (1.7f * (_iHeight - 305 - _rHelpers[9].height)), _iHeight - 305 - _rHelpers[9].height);
        // Bubble
        _rHelpers[14] = new Rect(0.5f * _iWidth + 90, 470, 337.5f, 337.5f);
        // Soccer ball
        _rHelpers[15] = new Rect(0.5f * _iWidth - 56, 352, 110f, 110f);

        // character
        _rHelpers[16] = new Rect(0.5f * _iWidth - 241, _iHeight - 700, 483f, 483f);
        // Positioned relative to the bubble rect's own size rather than the screen.
        _rHelpers[17] = new Rect(_rHelpers[14].width - 56 - 30, _rHelpers[14].height - 56 - 30, 78f, 78f);

        // Continuer
        _rHelpers[18] = new Rect(_iWidth - 350, 0, 340, 92);

        // Rects 19 to 21 are drawn inside BeginGroup(_rHelpers[10]), so they use box-local
        // coordinates: the text area is 410 by 865 for the 440 by 1000 box.
        _rHelpers[19] = new Rect(15, 120, _rHelpers[10].width - 30, _rHelpers[10].height - 135);
        // Portrait at y = 1000 - 10 - 350 - 35 = 605 inside the question box.
        _rHelpers[20] = new Rect(30, _rHelpers[10].height - 10 - 350 - 35, 374f, 374f);
        // Close button at x = 440 - 80 - 14 = 346, near the box's top-right corner.
        _rHelpers[21] = new Rect(_rHelpers[10].width - 80 - 14, 30, 44.8f, 44.8f);

        // Local to the answer box _rHelpers[11]: 550 wide for its 650 width.
        _rHelpers[22] = new Rect(50, 100, _rHelpers[11].width - 100, 270); // answer text area

        // Rects 12, 18, 23, 24 and 27 are drawn inside the bottom bar group, so x is measured from
        // the bar's left edge, anchored to its right end via _rHelpers[9].width.
        _rHelpers[23] = new Rect(_rHelpers[9].width - 288, 0, 278, 91); // Valider btn
        _rHelpers[24] = new Rect(_rHelpers[9].width - 588, 0, 286, 91); // effacer btn

        _rHelpers[25] = new Rect(20, 35, 420, 60);
        _rHelpers[26] = new Rect(20, 100, 600, 240);

        _rHelpers[27] = new Rect(30, 5, 290, 80); // Question btn

        // Only its size matters; OnGUI overwrites x and y for each option image.
        _rHelpers[30] = new Rect(0, 0, 400, 400);
        _rHelpers[31] = new Rect(0, 0, _iWidth, _iHeight);

        // Options
        _rOptions = new Rect[4];
        _rOptions[0] = new Rect(520, 300, 510, 300);
        _rOptions[1] = new Rect(1200, 300, 510, 300);
        _rOptions[2] = new Rect(520, 690, 510, 300);
        _rOptions[3] = new Rect(1200, 690, 510, 300);

    }

    void OnGUI()
    {

      // Every draw call below sits between FixGUIStart and FixGUIEnd on _guiManager.
      _guiManager.FixGUIStart();

      GUI.skin = m_guiSkin;

      if (_bShowStart)
      {
        GUI.DrawTexture(_rHelpers[0], m_txt2BackgroundScreenshot, ScaleMode.ScaleAndCrop);

        GUI.Label(_rHelpers[31], "<size=100> Modernisation d'un stade</size>", "intro");
      }
      else
      {
        GUI.DrawTexture(_rHelpers[0], m_txt2Background, ScaleMode.ScaleAndCrop);

        // At level 3 the ball, crowd and character are not drawn, leaving the screen to the option
        // grid.
        if (_iMenuLevel != 3)
        {
          if (_bAllowAnimatedBall)
          {
            ShowAnimatedSoccerBall();
          }
          else
          {
            GUI.DrawTexture(_rHelpers[15], m_txt2SoccerBall, ScaleMode.StretchToFill);
          }

          GUI.DrawTexture(_rHelpers[13], m_txt2Crowd, ScaleMode.StretchToFill);

          GUI.Label(_rHelpers[16], m_txt2CharacterSad, "flat");
        }

      if (_iMenuLevel == 0 || _iMenuLevel == 1)
      {
        GUI.Label(_rHelpers[16], m_txt2CharacterSad, "flat");

        // An empty group styled as "dialog" shows the bubble with its text; Dialog2 replaces
        // Dialog1 after the first Continuer press.
        GUI.BeginGroup(_rHelpers[14], _bShowDialog2 ? _strDialog2 : _strDialog1, "dialog");
        GUI.EndGroup();
      }

			if (_bShowQuestion)
			{
				if (_iMenuLevel == 1 || _iMenuLevel == 2)
				{
					// Question numbers are fixed text: level 1 is 1/14, level 2 is 2/14 and level
					// 3 is 3/14.
					string _strNumQuestion = "1/14";
					if (_iMenuLevel == 2)
					{
						_strNumQuestion = "2/14";
					}

					GUI.Box(_rHelpers[10], "Question " + _strNumQuestion, "question_border");

					GUI.BeginGroup(_rHelpers[10]);
						GUI.Label(_rHelpers[19], _iMenuLevel == 1 ? _strQuestion1 : _strQuestion2, "question_container");
						GUI.Label(_rHelpers[20], m_txt2Character, "flat");
						if (GUI.Button(_rHelpers[21], m_txt2CloseButton, "flat"))
						{
							_bShowQuestion = false;
						}
					GUI.EndGroup();

					GUI.BeginGroup(_rHelpers[11], "Réponse :", "feedback_container");
						if (_iMenuLevel == 1)
						{
              // The control name and the placeholder string are the same value, and
              // ClearAnswerIfFocused receives the answer and style by reference, so it may rewrite
              // either after the field is drawn.
              GUI.SetNextControlName(_strAnswerNonEdited);
							_strAnswer1 = GUI.TextField(_rHelpers[22], _strAnswer1, _strStyleAnswer);
              _guiManager.ClearAnswerIfFocused(ref _strAnswer1, _strAnswerNonEdited, ref _strStyleAnswer);
            }
						else
						{
              GUI.SetNextControlName(_strAnswerNonEdited);
							_strAnswer2 = GUI.TextField(_rHelpers[22], _strAnswer2, _strStyleAnswer);
              _guiManager.ClearAnswerIfFocused(ref _strAnswer2, _strAnswerNonEdited, ref _strStyleAnswer);
            }
					GUI.EndGroup();
				}
				else if (_iMenuLevel == 3)
				{
					// Iterates from the last option down, so lower-index options and their images
					// are drawn after, and over, higher-index ones.
					for (int i = _rOptions.Length - 1; i >= 0; i--)
					{
						if (GUI.Button(_rOptions[i], _gcOptions[i].text, i == _iSelectedAnswer ? "option_selected" : "option"))
						{
							// Once validated, clicks no longer change the selection until
							// Recommencer resets _bGotAnswered.
							if (!_bGotAnswered)
							{
								_iSelectedAnswer = i;
							}
						}
						// Image anchored to the option's bottom-right: for option 0 (xMax 1030,
						// yMax 600) the 400x400 image sits at (850, 220), reaching above the
						// button.
						_rHelpers[30].x = _rOptions[i].xMax - 180;
						_rHelpers[30].y = _rOptions[i].yMax - 380;

						GUI.Label(_rHelpers[30], _gcOptions[i].image, "flat");
					}

					GUI.Box(_rHelpers[10], "Question  3/14", "question_border");

					GUI.BeginGroup(_rHelpers[10]);
						GUI.Label(_rHelpers[19], _strQuestion3, "question_container");
						GUI.Label(_rHelpers[20], m_txt2Character, "flat");
						if (GUI.Button(_rHelpers[21], m_txt2CloseButton, "flat"))
						{
							_bShowQuestion = false;
						}
					GUI.EndGroup();

          if (_bGotAnswered)
          {
            GUI.BeginGroup(_rHelpers[11], string.Empty, "feedback_container");
            // Index 2 is the only answer judged correct.
            if (_iSelectedAnswer == 2) // valide !
            {
              m_txt2Character = m_txt2CharacterPositive;
              GUI.Label(_rHelpers[25], "BRAVO !", "good_answer");
              GUI.Label(_rHelpers[26], "Il s'agit bien de la solution que nous allons envisager.", "feedback");
            }
            else // non valide !
            {
              m_txt2Character = m_txt2CharacterNegative;
              // Default text for any index other than 0, 1 or 3.
              string _strFeedback = "...";
              GUI.Label(_rHelpers[25], "Et non...", "bad_answer");

              if (_iSelectedAnswer == 0) _strFeedback = "Les premiers arrivés prennent leur place. Et si les plus petits arrivent en dernier ? Ce n’est pas la meilleure solution.";
              else if (_iSelectedAnswer == 1) _strFeedback = "Cette technique est fatigante ! Ce n’est pas la meilleure solution.";
              else if (_iSelectedAnswer == 3) _strFeedback = "Il peut y avoir des personnes plus grandes devant des plus petites ! Ce n’est pas la meilleure solution.";
              
              GUI.Label(_rHelpers[26], _strFeedback, "feedback");
            }

            GUI.EndGroup();
          }
				}
			}
      }

    GUI.DrawTexture(_rHelpers[2], m_txt2GreenHorizontal, ScaleMode.StretchToFill);
    if (!_bShowIntro && !_bShowStart)
    {
      GUI.BeginGroup(_rHelpers[2]);

      GUI.Label(_rHelpers[6], _strTitle, "title");
      GUI.Label(_rHelpers[7], "Progression", "top_button");
      // The grid's return value is ignored, so clicking a dot has no effect.
      GUI.SelectionGrid(_rHelpers[8], _iCurrentProgressionLevel, _progressionDots, _progressionDots.Length, "flat");

      GUI.EndGroup();
    }

    GUI.DrawTexture(_rHelpers[9], m_txt2GreenHorizontal, ScaleMode.StretchToFill);

  	// Everything up to the EndGroup below is laid out in bottom-bar coordinates.
  	GUI.BeginGroup(_rHelpers[9]);

  		if (_iMenuLevel != 0)
  		{
  			// Hidden at level 0; the button toggles the question panel.
  			if (GUI.Button(_rHelpers[27], new GUIContent("  Question", m_txt2WhiteCircle), "left_button"))
  			{
  				_bShowQuestion = !_bShowQuestion;
          if (_bShowQuestion)
          {
            _bAllowAnimatedBall = false;
          }
  			}
  		}

  		// Valider for the choice question: _iSelectedAnswer is only set at level 3, so it shows
  		// only after a pick there and before validation.
  		if (_bShowQuestion && !_bGotAnswered && _iSelectedAnswer >= 0)
  		{
				if (GUI.Button(_rHelpers[23], string.Empty, "button_valider"))
				{
          _bGotAnswered = (_iSelectedAnswer >= 0);
        }
  		}

  		if (_bShowStart)
  		{
  			// Leaving the title screen also plays the attached AudioSource, which must be present
  			// on this object.
  			if (GUI.Button(_rHelpers[18], string.Empty, "button_continuer"))
  			{
  				_bShowStart = false;
          _asGUIAudioSource.Play();
  			}
  		}
      else
  		{
        // After the title screen, this Continuer press shows the second dialogue line, enters
        // level 1 and opens its question; once _bShowDialog2 is set it never reappears.
        if (!_bShowDialog2)
        {
          if (GUI.Button(_rHelpers[18], string.Empty, "button_continuer"))
          {
            _bShowDialog2 = true;
            _iMenuLevel = 1;
            m_txt2Character = m_txt2CharacterQuestion;
            _bShowQuestion = true;
          }
        }
      }

      // After judging: a correct pick offers Continuer (rect 18) to record it and load Exercice2,
      // and a wrong pick offers Recommencer (rect 12) to record it and choose again.
      if (_iMenuLevel == 3 && _bGotAnswered)
      {
        if (_iSelectedAnswer == 2)
        {
          if (GUI.Button(_rHelpers[18], string.Empty, "button_continuer"))
          {
            _guiManager.RegisterQuestion(1, 3, ref _strQuestion3);

            // The correct answer is stored with a "Bonne réponse : " prefix; wrong ones are stored
            // as the bare option text.
            string _strAnswerTemp = "Bonne réponse : " + _gcOptions[_iSelectedAnswer].text;
            _guiManager.RegisterAnswer(1, 3, ref _strAnswerTemp);

            _gameManager.LoadLevel("Exercice2");
          }
        }
        else
        {
          if (GUI.Button(_rHelpers[12], string.Empty, "button_recommencer"))
          {
            _guiManager.RegisterQuestion(1, 3, ref _strQuestion3);

            string _strAnswerTemp = _gcOptions[_iSelectedAnswer].text;
            _guiManager.RegisterAnswer(1, 3, ref _strAnswerTemp);

            m_txt2Character = m_txt2CharacterQuestion;

            // Clearing both lets the player pick again and brings the Valider button back.
            _bGotAnswered = false;
            _iSelectedAnswer = -1;
          }
        }
      }

      if (!_bShowIntro && !_bShowStart)
      {
        // Valider and Effacer for the free-text levels appear only while the current answer is
        // non-empty and differs from the placeholder.
        if (_bShowQuestion && _iMenuLevel != 3)
        {
          if (_iMenuLevel == 1)
          {
            if (_strAnswer1.Length > 0 && _strAnswer1 != _strAnswerNonEdited)
            {
              if (GUI.Button(_rHelpers[23], string.Empty, "button_valider"))
              {
                // Repeats the visibility check at click time before recording the answer.
                if (_strAnswer1.Length != 0 && _strAnswer1 != _strAnswerNonEdited)
                {
                  _guiManager.RegisterQuestion(1, 1, ref _strQuestion1);
                  _guiManager.RegisterAnswer(1, 1, ref _strAnswer1);
                  // Focus is reset when leaving level 1 so the level-2 field, which has the same
                  // control name, starts unfocused.
                  _guiManager.ResetFocus();
                  _iMenuLevel = 2;
                }
              }

              // Effacer restores the placeholder, which hides both buttons on the next GUI event.
              if (GUI.Button(_rHelpers[24], string.Empty, "button_effacer"))
              {
                _strAnswer1 = _strAnswerNonEdited;
                _guiManager.ResetFocus();
              }
            }
          }
          else
          {
            if (_strAnswer2.Length > 0 && _strAnswer2 != _strAnswerNonEdited)
            {
              if (GUI.Button(_rHelpers[23], string.Empty, "button_valider"))
              {
                if (_strAnswer2.Length != 0 && _strAnswer2 != _strAnswerNonEdited)
                {
                  _guiManager.RegisterQuestion(1, 2, ref _strQuestion2);
                  _guiManager.RegisterAnswer(1, 2, ref _strAnswer2);
                  // The panel stays open, so the choice question appears immediately at level 3.
                  _iMenuLevel = 3;
                }
              }

              if (GUI.Button(_rHelpers[24], string.Empty, "button_effacer"))
              {
                _strAnswer2 = _strAnswerNonEdited;
                _guiManager.ResetFocus();
              }

            }
          }
        }
      }
    GUI.EndGroup();
    _guiManager.FixGUIEnd();
  }

  private void ShowAnimatedCharacter()
  {
  }

  /// <summary>
  /// Moves the ball along a sine arc between two x bounds around the screen centre, bouncing by
  /// flipping direction and re-rolling its start x.
  /// </summary>
  private void ShowAnimatedSoccerBall()
  {

    // Bounds depend on _iWidth, so they are set on the first call rather than at field
    // initialisation.
    if (!_bInitialized)
    {
      _rSoccerBall = new Rect(0, 0, 110, 100);
      _fSoccerBallXMin = 0.5f * _iWidth - 650;
      _fSoccerBallXMax = 0.5f * _iWidth + 500;
      _fSoccerBallStartX = UnityEngine.Random.Range(_fSoccerBallXMin, 0.5f * _iWidth);
      _bInitialized = true;
    }

    // Phase steps by _fFactorSpeed at most once per _fRateIncrement seconds: with 0.1 every 0.03 s
    // that is about 3.3 per second, or about 167 px/s horizontally at 50 px per unit.
    if (Time.time > _fIncrementDx)
    {
      _fIncrementDx = Time.time + _fRateIncrement;
      _fSoccerBallDeltaX += _fSoccerBallDirection * _fFactorSpeed;
    }
    
    // y runs from 300 to 900 as the sine of the phase runs from 1 to -1.
    float _fY = 600 - 300 * (float)Math.Sin(_fSoccerBallDeltaX);
    float _fX = _fSoccerBallStartX + _fSoccerBallDeltaX * 50;
    
    // keep in bounds
    if (_fX > _fSoccerBallXMax)
    {
      _fSoccerBallDirection = -1;
      _fSoccerBallStartX = UnityEngine.Random.Range(_fSoccerBallXMin, 0.5f * _iWidth);
    }
    else if (_fX < _fSoccerBallXMin)
    {
      _fSoccerBallDirection = 1;
      _fSoccerBallStartX = UnityEngine.Random.Range(_fSoccerBallXMin, 0.5f * _iWidth);
    }

    // draw it
    if (_fSoccerBallXMin < _fX && _fX < _fSoccerBallXMax)
    {
      _rSoccerBall.x = _fX;
      _rSoccerBall.y = _fY;

      GUI.DrawTexture(_rSoccerBall, m_txt2SoccerBall, ScaleMode.StretchToFill);
    }
  }
}
