/*
 * Runs one map quiz screen in Unity's immediate-mode GUI. It shows an intro, then a stadium map
 * where the player picks one of four zones, justifies the choice in a text field and gets
 * right-or-wrong feedback. Start fetches the game and GUI managers from named scene objects and
 * computes the layout rectangles into _rHelpers and _rZones, which OnGUI relies on. OnGUI redraws
 * the whole screen on every GUI event from a few boolean flags and the selected zone, and button
 * clicks only change those flags. The GUI manager supplies size, skin and focus handling and
 * receives the question and answer; zone 2 continues to the Exercice4 level, while any other zone
 * offers a retry that resets the flags.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Keeps all exercise state in fields, because the immediate-mode GUI keeps none between calls. The
/// serialized textures must be assigned in the Inspector, and m_txt2SelectedZone needs one overlay
/// per zone, indexed by zone number minus one.
/// </summary>
public class CGUIExercice3 : MonoBehaviour
{
    // Game manager
    private CGameManager _gameManager;
    // GUI
    private CGUIManager _guiManager;
    /// <summary>
    /// Taken from the GUI manager in Start and applied at the top of every OnGUI call.
    /// </summary>
    private GUISkin m_guiSkin;
    // Textures
    [SerializeField]
    private Texture2D m_txt2MapScreenshot;
    [SerializeField]
    private Texture2D m_txt2Gray;
    [SerializeField]
    private Texture2D m_txt2Zones;
    [SerializeField]
    private Texture2D[] m_txt2SelectedZone;
    /// <summary>
    /// Not serialized: Start sets it to the question portrait, and the feedback branch swaps in the
    /// positive or negative one.
    /// </summary>
    private Texture2D m_txt2Character;
    [SerializeField]
    private Texture2D m_txt2CharacterQuestion;
    [SerializeField]
    private Texture2D m_txt2CharacterPositive;
    [SerializeField]
    private Texture2D m_txt2CharacterNegative;
    // Shared textures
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
    // GUI support
    private Texture2D[] _progressionDots;
    /// <summary>
    /// Number of filled dots in the seven-dot progress bar. With 3, Start fills indices 0–2 with
    /// the full texture and 3–6 with the empty one. OnGUI also passes it as the SelectionGrid's
    /// selected index and ignores the return value, so clicking a dot changes nothing.
    /// </summary>
    private int _iCurrentProgressionLevel = 3;
    // GUI Group rects
    private Rect[] _rHelpers;
    // GUI status variables
    private bool _bShowStart = false;
    /// <summary>
    /// Stages run as intro, then zone choice, then _bGotAnswered (justification), then
    /// _bGotExplained (feedback), then continue or retry. _bShowQuestion only hides or shows the
    /// map overlays and panels within those stages.
    /// </summary>
    private bool _bShowIntro = true;
    private bool _bShowQuestion = true;
    private bool _bGotAnswered = false;
    private bool _bGotExplained = false;
    /// <summary>
    /// 0 means no zone is chosen, and 1 to 4 match the buttons "Zone 1" to "Zone 4". Because the
    /// field is serialized, an Inspector value can start with a zone already selected.
    /// </summary>
    [SerializeField]
    private int _iSelectedZone = 0;
    // Content to display
    private string _strQuestion1 = "Observons attentivement le stade et la piste… Quelle est la zone la plus appropriée pour construire la tribune ?";
    /// <summary>
    /// Placeholder text. Comparing _strAnswer against _strAnswerNonEdited is how the code tells
    /// whether the player has typed a justification.
    /// </summary>
    private string _strAnswer = "<i>Entrer ici la justification</i>";
    private string _strAnswerNonEdited = "<i>Entrer ici la justification</i>";
    /// <summary>
    /// Skin style name for the answer field, passed by reference to the GUI manager, which may
    /// replace it.
    /// </summary>
    private string _strStyleAnswer = "answer";
    private string _strTitle = "Modernisation d'un stade";
    // Exercice specific variables
    private Rect[] _rZones;
    private int _iWidth, _iHeight, _iHalfHeight;

    // Use this for initialization
    void Start ()
	{
        // Retrieving remote managers
        _gameManager = GameObject.Find("_game_manager").GetComponent<CGameManager>();
        // Both objects must exist under these exact names; if Find returns null, the GetComponent
        // call throws.
        _guiManager = GameObject.Find("_GUI_manager").GetComponent<CGUIManager>();
        // GUI Width and height
        _iWidth = _guiManager.GetGUIWidth();
        _iHeight = _guiManager.GetGUIHeight();
        // Retrieve GUISkin
        m_guiSkin = _guiManager.GetGUISkin();

        // Attribute character
        m_txt2Character = m_txt2CharacterQuestion;

        // Dot progression helper
        _progressionDots = new Texture2D[7];
        // Builds the dot textures once, so the progress bar never changes while this screen runs.
        for (int x = 0; x < _progressionDots.Length; x++)
        {
            if (x < _iCurrentProgressionLevel)
            {
                _progressionDots[x] = m_txt2ProgressionFull;
            }
            else
            {
                _progressionDots[x] = m_txt2ProgressionEmpty;
            }
        }

        // GUI placeholders
        _rHelpers = new Rect[100];

        // Global top rect
        _rHelpers[0] = new Rect(-5, -5, _iWidth + 10, 100);
        // Contener for top buttons
        _rHelpers[2] = new Rect(-5, -5, _iWidth + 10, 90);
        // Global back button
        _rHelpers[5] = new Rect(20, 0, 235, 90);
        // Title
        _rHelpers[6] = new Rect(200, 10, 743, 69);
        // Progression label
        _rHelpers[7] = new Rect(_iWidth - 600, 13, 220, 64);
        // Progression
        _rHelpers[8] = new Rect(_iWidth - 380, 13, 370, 64);
        // Contener for bottom buttons
        _rHelpers[9] = new Rect(-5, _iHeight - 90, _iWidth + 10, 90);
        // Global question rect
        _rHelpers[10] = new Rect(25, _iHeight - 150 - 950, 440, 1000);
        // Help rect
        _rHelpers[11] = new Rect(_iWidth - 700, _iHeight - 500, 650, 400);
        // End button
        _rHelpers[12] = new Rect(_rHelpers[9].width - 418, 0, 408, 91);
        // Full screen background
        _rHelpers[13] = new Rect(-5, -5, _iWidth + 10, _iHeight + 10);

        // Find the global space for the plane image while not overlapping panel and progress bar
        float fUsefullHeight = _iHeight - _rHelpers[0].height - _rHelpers[9].height;
        // Height left between the 100-pixel top bar and the 90-pixel bottom bar, with the map kept
        // at 1.9387 width per unit of height. For example, a GUI height of 1080 gives 890 usable
        // pixels and a width of about 1725.
        float fCalculatedWidth = 1.9387f * fUsefullHeight;
        // The map's right edge sits 250 pixels beyond the GUI's right side. Its top is the top
        // bar's yMax: −5 + 100 = 95.
        _rHelpers[14] = new Rect(_iWidth + 250.0f - fCalculatedWidth, _rHelpers[0].yMax, fCalculatedWidth, fUsefullHeight);
        // Center rect
        _rHelpers[15] = new Rect(0, 0, 0.51789f * _rHelpers[14].width, 0.53877f * _rHelpers[14].height);
        // The zone overlay is sized as fractions of the map, then recentred on the map's centre,
        // shifted 100 pixels right and 20 up. Setting center keeps the size and moves only the
        // position.
        _rHelpers[15].center = _rHelpers[14].center + new Vector2(100.0f, -20.0f);

        // Intro rect
        _rHelpers[16] = new Rect(0, 0, _iWidth, _iHeight);
        // Top help button position
        _rHelpers[17] = new Rect(_iWidth - 350, 0, 340, 92);

        // Help index
        _rHelpers[18] = new Rect(15, 120, _rHelpers[10].width - 30, _rHelpers[10].height - 135);
        // Coordinates here are relative to the question box _rHelpers[10]. The portrait starts at
        // y = 1000 − 395 = 605, so its 374-pixel square ends at 979, inside the 1000-high box.
        _rHelpers[19] = new Rect(30, _rHelpers[10].height - 395, 374, 374);
        // Close button near the question box's top right: x = 440 − 94 = 346.
        _rHelpers[20] = new Rect(_rHelpers[10].width - 94, 30, 44.8f, 44.8f);

        // Decryption index
        _rHelpers[21] = new Rect(50, 120, _rHelpers[11].width - 100, 230);
        _rHelpers[22] = new Rect(40, _rHelpers[11].height - 79, 260, 64);

        // Feedback
        _rHelpers[24] = new Rect(20, 35, 420, 60);
        // Verdict title and explanation text, placed relative to the feedback box _rHelpers[11].
        _rHelpers[25] = new Rect(20, 100, 600, 240);

        // Left bottom button
        _rHelpers[26] = new Rect(30, 5, 290, 80);
        // Back button
        _rHelpers[27] = new Rect(_rHelpers[9].width - 588, 0, 286.0f, 91);
        // Next button
        _rHelpers[28] = new Rect(_rHelpers[9].width - 288, 0, 278.0f, 91);

        // Full screen locker
        _rHelpers[31] = new Rect(0, 0, _iWidth, _iHeight);

        // Full screen locker
        _rHelpers[50] = new Rect(-5, -5, _iWidth + 10, _iHeight + 10);

        // Zones selection
        _rZones = new Rect[4];
        // Zones are relative to _rHelpers[15] because OnGUI draws them inside BeginGroup on that
        // rect. Zone 1 is a left column 31% wide and full height.
        _rZones[0] = new Rect(0, 0, 0.31f * _rHelpers[15].width, _rHelpers[15].height);
        // Zone 2 is a top strip starting at 33.86% of the width, 31.8% wide and 16.2% tall.
        _rZones[1] = new Rect(0.3386f * _rHelpers[15].width, 0, 0.318f * _rHelpers[15].width, 0.162f * _rHelpers[15].height);
        // Zone 3 mirrors zone 1 on the right: 0.6872 + 0.31 = 0.9972 of the width.
        _rZones[2] = new Rect(0.6872f * _rHelpers[15].width, 0, 0.31f * _rHelpers[15].width, _rHelpers[15].height);
        // Zone 4 is a bottom strip starting at 83.8% of the height; 0.838 + 0.162 = 1, so it ends
        // at the group's bottom edge.
        _rZones[3] = new Rect(0.3386f * _rHelpers[15].width, 0.838f * _rHelpers[15].height, 0.318f * _rHelpers[15].width, 0.162f * _rHelpers[15].height);
    }

    /// <summary>
    /// Redraws the current stage on every GUI event: either the intro, or the map with the question
    /// box and feedback panel, then the top and bottom bars. Zone buttons still draw after an
    /// answer but ignore clicks while _bGotAnswered is set. Button handlers only flip flags, so
    /// stage changes appear on the next event.
    /// </summary>
    void OnGUI()
    {
        // Fix fucked up GUI
        _guiManager.FixGUIStart();

        // GUI Skin
        GUI.skin = m_guiSkin;

        // Intro screen
        if (_bShowIntro)
        {
            //Background
            GUI.DrawTexture(_rHelpers[16], m_txt2BackgroundScreenshot, ScaleMode.ScaleAndCrop);
            // Explanations
            GUI.Label(_rHelpers[16], "La tribune doit s’intégrer avec les abords du stade.", "intro");
        }
        else
        {
            //Background
            GUI.DrawTexture(_rHelpers[13], m_txt2Gray, ScaleMode.StretchToFill);
            // Plane background
            GUI.DrawTexture(_rHelpers[14], m_txt2MapScreenshot, ScaleMode.StretchToFill);
            // Question
            if (_bShowQuestion)
            {
                // Zones
                GUI.DrawTexture(_rHelpers[15], m_txt2Zones, ScaleMode.StretchToFill);

                // Selected zone
                if (_iSelectedZone > 0)
                    GUI.DrawTexture(_rHelpers[15], m_txt2SelectedZone[_iSelectedZone - 1], ScaleMode.StretchToFill);

                // Start of zones selection group
                GUI.BeginGroup(_rHelpers[15]);

                // Left zone
                if (GUI.Button(_rZones[0], "Zone 1", "button_zone") && !_bGotAnswered)
                    _iSelectedZone = 1;
                // Top zone
                if (GUI.Button(_rZones[1], "Zone 2", "button_zone") && !_bGotAnswered)
                    _iSelectedZone = 2;
                // Right zone
                if (GUI.Button(_rZones[2], "Zone 3", "button_zone") && !_bGotAnswered)
                    _iSelectedZone = 3;
                // Bottom zone
                if (GUI.Button(_rZones[3], "Zone 4", "button_zone") && !_bGotAnswered)
                    _iSelectedZone = 4;

                // End of zones selection group
                GUI.EndGroup();

                // Help box
                GUI.Box(_rHelpers[10], "Question  6/14", "question_border");
                // Start of group
                GUI.BeginGroup(_rHelpers[10]);

                // Help
                GUI.Label(_rHelpers[18], _strQuestion1, "question_container");
                // Character for level 1
                GUI.Label(_rHelpers[19], m_txt2Character, "flat");
                // Close button
                if (GUI.Button(_rHelpers[20], m_txt2CloseButton, "flat"))
                    _bShowQuestion = false;

                // End of group
                GUI.EndGroup();

                // Feedback answer
                if (_bGotAnswered)
                {
                    // Construct the answer
                    if (!_bGotExplained)
                    {
                        // Help box
                        GUI.BeginGroup(_rHelpers[11], "La zone " + _iSelectedZone + " a été sélectionnée.\nJustifier ce choix :", "feedback_container");
                        // Answer
                        GUI.SetNextControlName(_strAnswerNonEdited);
                        // TextField returns the edited string on each call, so it must be assigned
                        // back or typing would be lost.
                        _strAnswer = GUI.TextField(_rHelpers[21], _strAnswer, _strStyleAnswer);
                        // The placeholder also serves as the control name set just above. The same
                        // string is passed here together with the answer and the style by
                        // reference, so this call may replace either of them.
                        _guiManager.ClearAnswerIfFocused(ref _strAnswer, _strAnswerNonEdited, ref _strStyleAnswer);
                        // End of group
                        GUI.EndGroup();
                    }
                    // After feedback
                    else
                    {
                        // Help box
                        GUI.BeginGroup(_rHelpers[11],string.Empty, "feedback_container");

                        // Right answer
                        if (_iSelectedZone == 2)
                        {
                            // The portrait label was already drawn earlier in this call, so the
                            // new portrait shows from the next GUI event.
                            m_txt2Character = m_txt2CharacterPositive;
                            // Explanations
                            GUI.Label(_rHelpers[24], "BRAVO !", "good_answer");
                            GUI.Label(_rHelpers[25], "Oui, la tribune est effectivement à placer en zone 2.\nC'est le seul espace libre assez grand pour construire. De plus, il permet de voir le match et la piste de course en ligne dans de bonnes conditions.", "feedback");
                        }
                        // Wrong answer - Same side but with insufficient space
                        else if (_iSelectedZone == 4)
                        {
                            // Zones 4, 1 and 3 share the negative portrait and differ only in the
                            // explanation text. Zone 0 cannot reach this panel, because validating
                            // requires a selected zone.
                            m_txt2Character = m_txt2CharacterNegative;
                            // Explanations
                            GUI.Label(_rHelpers[24], "Eh non...", "bad_answer");
                            GUI.Label(_rHelpers[25], "La zone 4 a une bonne longueur mais la largeur est insuffisante pour y construire une tribune, de plus elle est située à l’opposé de la piste d’athlétisme de course en ligne.", "feedback");
                        }
                        // Wrong answer - Wrong side
                        else if (_iSelectedZone == 1 || _iSelectedZone == 3)
                        {
                            m_txt2Character = m_txt2CharacterNegative;
                            // Explanations
                            GUI.Label(_rHelpers[24], "Eh non...", "bad_answer");
                            GUI.Label(_rHelpers[25], "Cette zone ne permettra pas aux spectateurs de voir correctement l'action qui se déroule de l'autre côté du terrain.", "feedback");
                        }

                        // End of group
                        GUI.EndGroup();
                    }
                }
            }
        }

        // Navigation - Top
        // --------------------
        GUI.DrawTexture(_rHelpers[2], m_txt2GreenHorizontal, ScaleMode.StretchToFill);
        // Start of top buttons group
        GUI.BeginGroup(_rHelpers[2]);

        // Title
        if (!_bShowIntro && !_bShowStart)
            GUI.Label(_rHelpers[6], _strTitle, "title");

        // Progression label
        GUI.Label(_rHelpers[7], "Progression", "top_button");
        // Progression
        GUI.SelectionGrid(_rHelpers[8], _iCurrentProgressionLevel, _progressionDots, _progressionDots.Length, "flat");

        // End of top buttons group
        GUI.EndGroup();

        // Navigation - Bottom
        // --------------------
        GUI.DrawTexture(_rHelpers[9], m_txt2GreenHorizontal, ScaleMode.StretchToFill);
        // Start of bottom buttons group
        GUI.BeginGroup(_rHelpers[9]);

        // Bottom buttons
        if (!_bShowIntro && !_bShowStart)
        {
            // Left button
            if (GUI.Button(_rHelpers[26], new GUIContent("  Question", m_txt2WhiteCircle), "left_button"))
            {
                // Toggling hides or shows the zone overlay, the question box and the feedback
                // panel together, without changing any answer state.
                _bShowQuestion = !_bShowQuestion;
            }

            // The zone check comes before GUI.Button, so the short-circuit keeps the first Valider
            // button from being drawn at all until a zone is chosen.
            if (_bShowQuestion && !_bGotAnswered)
            {
                // Valider button
                if (_iSelectedZone > 0 && GUI.Button(_rHelpers[28], string.Empty, "button_valider"))
                {
                    // Setting this flag locks the zone buttons and opens the justification panel.
                    _bGotAnswered = true;
                    // Records the question and the current answer right at validation, when the
                    // answer still holds the placeholder. It is recorded again later with the same
                    // 3, 1 arguments.
                    _guiManager.RegisterQuestion(3, 1, ref _strQuestion1);
                    _guiManager.RegisterAnswer(3, 1, ref _strAnswer);
                }
            }

            // Start of answer group
            if (_bGotAnswered)
            {
                // Construct the answer
                if (!_bGotExplained)
                {
                    // Valider & Cancel buttons
                    if (_strAnswer.Length > 0 && _strAnswer != _strAnswerNonEdited)
                    {
                        // Valider button
                        if (GUI.Button(_rHelpers[28], string.Empty, "button_valider") && _strAnswer.Length > 0)
                        {
                            // Ready to continue
                            _bGotExplained = true;
                        }

                        // Effacer appears alongside Valider only after the text differs from the
                        // placeholder. It restores the placeholder and resets focus, so both
                        // buttons disappear again.
                        if (GUI.Button(_rHelpers[27], string.Empty, "button_effacer"))
                        {
                            _bGotExplained = false;
                            _strAnswer = _strAnswerNonEdited;
                            _guiManager.ResetFocus();
                        }
                    }
                }
                // Feedback checks
                else
                {
                    // Good answer
                    if (_iSelectedZone == 2)
                    {
                        // Continuer button
                        if (GUI.Button(_rHelpers[17], string.Empty, "button_continuer"))
                        {
                            // Store Question and Answer
                            _guiManager.RegisterQuestion(3, 1, ref _strQuestion1);
                            // On the correct zone, the final justification is recorded before
                            // loading the next level.
                            _guiManager.RegisterAnswer(3, 1, ref _strAnswer);

                            // Exercice 4
                            _gameManager.LoadLevel("Exercice4");
                        }
                    }
                    // Wrong answer - Same side but with insufficient space
                    else if (_iSelectedZone == 4)
                    {
                        // Recommencer button
                        if (GUI.Button(_rHelpers[12], string.Empty, "button_recommencer"))
                        {
                            // Store Question and Answer
                            _guiManager.RegisterQuestion(3, 1, ref _strQuestion1);
                            // On retry, the answer is recorded only if the player replaced the
                            // placeholder text.
                            if (_strAnswer != _strAnswerNonEdited)
                                _guiManager.RegisterAnswer(3, 1, ref _strAnswer);

                            // Story character
                            m_txt2Character = m_txt2CharacterQuestion;

                            // Reset level variables
                            _bGotAnswered = false;
                            // Clearing both flags and setting the zone to 0 returns to zone
                            // choice: the buttons respond again, the selected overlay disappears
                            // and Valider stays hidden until a new zone is picked.
                            _bGotExplained = false;
                            _strAnswer = _strAnswerNonEdited;
                            _guiManager.ResetFocus();
                            _iSelectedZone = 0;
                        }
                    }
                    // Wrong answer - Wrong side
                    else if (_iSelectedZone == 1 || _iSelectedZone == 3)
                    {
                        // Recommencer button
                        if (GUI.Button(_rHelpers[12], string.Empty, "button_recommencer"))
                        {
                            // Store Question and Answer
                            _guiManager.RegisterQuestion(3, 1, ref _strQuestion1);
                            // Same record-and-reset sequence as for zone 4, applied to zones 1 and
                            // 3.
                            if (_strAnswer != _strAnswerNonEdited)
                                _guiManager.RegisterAnswer(3, 1, ref _strAnswer);

                            // Story character
                            m_txt2Character = m_txt2CharacterQuestion;

                            // Reset level variables
                            _bGotAnswered = false;
                            _bGotExplained = false;
                            _strAnswer = _strAnswerNonEdited;
                            _guiManager.ResetFocus();
                            _iSelectedZone = 0;
                        }
                    }
                }
            }
            // End of answer group
        }

        // Continuer button for start
        if (_bShowStart)
        {
            if (GUI.Button(_rHelpers[17], string.Empty, "button_continuer"))
            {
                _bShowStart = false;
                _bShowIntro = true;
            }
        }
        else if (_bShowIntro)
        {
            // Continuer button for intro
            if (GUI.Button(_rHelpers[17], string.Empty, "button_continuer"))
            {
                // Leaving the intro reveals the map with the question box open, since
                // _bShowQuestion starts true.
                _bShowIntro = false;
            }
        }

        // End of bottom buttons group
        GUI.EndGroup();

        // Fix fucked up GUI
        _guiManager.FixGUIEnd();
    }
}
