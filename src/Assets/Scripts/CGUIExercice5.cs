/*
 * Runs a three-question exercise about a stadium stand, drawn entirely with Unity's immediate-mode
 * GUI. An optional title screen and an intro screen lead to a working view with a screenshot, a
 * security-rules panel and a question panel. Start looks up the game and GUI managers, caches the
 * GUI size and skin, and computes every rectangle once; OnGUI then redraws the whole interface on
 * each GUI event from the state fields. _iMenuLevel selects the question, and within each question
 * _bGotAnswered and _bGotExplained step through three phases: answer, written justification, then
 * feedback. A correct answer records the question and justification with the GUI manager and moves
 * on (the last one loads the Conclusion scene); a wrong one records them and restarts the same
 * question.
 */
using UnityEngine;

/// <summary>
/// OnGUI reads the managers, textures and rectangles that Start fills in, so none of the drawing
/// works until Start has run.
/// </summary>
public class CGUIExercice5 : MonoBehaviour
{
    private CGameManager    _gameManager;
    private CGUIManager     _guiManager;

    /// <summary>
    /// Comes from the GUI manager and is assigned to GUI.skin at the top of every OnGUI pass, so
    /// the style names used below ("intro", "flat", "button_valider" and so on) resolve against it.
    /// </summary>
    private GUISkin m_guiSkin;

    /// <summary>
    /// Portrait shown in the question panel. It starts as the question image, switches to the
    /// positive or negative image during feedback, and goes back to the question image on continue
    /// or restart.
    /// </summary>
    private Texture2D m_txt2Character;
    [SerializeField] private Texture2D m_txt2CharacterQuestion;
    [SerializeField] private Texture2D m_txt2CharacterPositive;
    [SerializeField] private Texture2D m_txt2CharacterNegative;
    [SerializeField] private Texture2D m_txt2Background;

    [SerializeField] private Texture2D m_txt2BackgroundScreenshot;
    /// <summary>
    /// Indexed by _iSelectedScreenshot, as are m_txt2ScreenshotHelper, _rScreenshot and
    /// _rScreenshotHelpers; the two rectangle arrays are built with two entries each.
    /// </summary>
    [SerializeField] private Texture2D[] m_txt2Screenshot;
    [SerializeField] private Texture2D[] m_txt2ScreenshotHelper;

    [SerializeField] private Texture2D m_txt2Gray;
    [SerializeField] private Texture2D m_txt2GreenHorizontal;
    [SerializeField] private Texture2D m_txt2WhiteCircle;
    [SerializeField] private Texture2D m_txt2CameraIcon;
    [SerializeField] private Texture2D m_txt2ProgressionFull;
    [SerializeField] private Texture2D m_txt2ProgressionEmpty;
    [SerializeField] private Texture2D m_txt2CloseButton;
    [SerializeField] private Texture2D m_2txtRadioOff;
    [SerializeField] private Texture2D m_2txtRadioOn;

    private Texture2D[] _progressionDots;
    /// <summary>
    /// With 5, the loop in Start fills the first five of the seven dots, and OnGUI passes the same
    /// value as the selected index of the progression grid.
    /// </summary>
    private int     _iCurrentProgressionLevel   = 5;

    /// <summary>
    /// Sparse layout table: only some of its 100 slots are assigned in Start, and unassigned ones
    /// stay as zero rectangles. Many entries are in the local coordinates of a group opened on
    /// another entry.
    /// </summary>
    private Rect[] _rHelpers;
    private Rect[] _rScreenshotHelpers;
    private Rect[] _rScreenshot;
    private bool _bShowStart          = false;
    /// <summary>
    /// The start screen is off and the intro is on from the beginning, so the first thing drawn is
    /// the intro, and one "continue" click reaches the exercise.
    /// </summary>
    private bool _bShowIntro          = true;
    private bool _bShowQuestion       = true;
    private bool _bShowSecurityRules  = true;

    /// <summary>
    /// Phase flags shared by all three questions. Both false means answer input, answered only
    /// means justification input, and both true means feedback. They are cleared on every continue
    /// and restart.
    /// </summary>
    private bool _bGotAnswered        = false;
    private bool _bGotExplained       = false;
    /// <summary>
    /// Once true, it stays true for the rest of this component's life. It locks the close, toggle
    /// and camera buttons and shows the loading label.
    /// </summary>
    private bool _bIsLoadingNextScene = false;

    private int _iSelectedScreenshot;

    private int _iWidth;
    private int _iHeight;
    private int _iHalfHeight;

    /// <summary>
    /// 0 = seats per row, 1 = number of rows, 2 = whether 700 spectators fit. It only moves
    /// forward, and only through the continue buttons.
    /// </summary>
    private int _iMenuLevel = 0;

    private string _strQuestion1            = "Chaque spectateur a besoin de 80 cm pour être assis sans gêner ses voisins de côté. \nQuel est le nombre de spectateurs que l'on peut placer dans une longueur de tribune, en respectant les règles de sécurité ?";
    private string _strQuestion2            = "Chaque spectateur a besoin de 1 m pour être assis sans gêner ses voisins de devant et derrière. \nQuel est le nombre de rangées de spectateurs que l'on peut placer dans une largeur de tribune de 11 m. ?";
    private string _strQuestion3            = "La commune souhaite accueillir 700 spectateurs. \nLa tribune est-elle suffisante pour accueillir ces spectateurs ?";

    /// <summary>
    /// _strAnswer starts equal to _strAnswerNonEdited. Comparing the two tells whether the
    /// justification has been edited, and the placeholder text also serves as the text field's
    /// control name.
    /// </summary>
    private string _strAnswer               = "<i>Entrer ici la justification</i>";
    private string _strAnswerNonEdited      = "<i>Entrer ici la justification</i>";

    /// <summary>
    /// Passed by ref to the GUI manager together with the answer, so the style of the justification
    /// field can be changed from there.
    /// </summary>
    private string _strStyleAnswer          = "answer";

    /// <summary>
    /// Raw text from the answer fields. They are only parsed into the int fields while feedback is
    /// drawn.
    /// </summary>
    private string _strAnswerSeats          = string.Empty;
    private string _strAnswerRows           = string.Empty;
    private int _iAnswerSeats               = 0;
    private int _iAnswerRows                = 0;
    /// <summary>
    /// -1 means nothing has been chosen, 0 means VRAI and 1 means FAUX. The validate button for
    /// question 3 stays hidden while the value is -1.
    /// </summary>
    private int _iAnswerCapacity            = -1;

    private string _strTitle = "Modernisation d'un stade";

    private void Start()
    {
        // Both objects are looked up by name, and the result of Find is used directly, so they
        // must exist in the scene when Start runs.
        _gameManager = GameObject.Find("_game_manager").GetComponent<CGameManager>();
        _guiManager  = GameObject.Find("_GUI_manager").GetComponent<CGUIManager>();

        // All layout below is in the GUI manager's width and height units, not raw screen pixels.
        _iWidth     = _guiManager.GetGUIWidth();
        _iHeight    = _guiManager.GetGUIHeight();

        m_guiSkin = _guiManager.GetGUISkin();

        m_txt2Character = m_txt2CharacterQuestion;

        // Seven dots; with _iCurrentProgressionLevel at 5, indices 0 to 4 get the full texture and
        // 5 and 6 get the empty one.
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

        // Zero height, so its yMax is -5. It only serves as the top edge for the screenshot
        // rectangles.
        _rHelpers[0] = new Rect(-5, -5, _iWidth + 10, 0);
        // Top bar: 90 high and extended 5 units past the left, right and top edges so no border
        // shows.
        _rHelpers[2] = new Rect(-5, -5, _iWidth + 10, 90);
        _rHelpers[6] = new Rect(200, 10, 743, 69);
        _rHelpers[7] = new Rect(_iWidth - 200 - 400, 13, 220, 64);
        _rHelpers[8] = new Rect(_iWidth - 380, 13, 370, 64);
        // Bottom bar, mirroring the top bar along the bottom edge. [12], [22] and [23] take their
        // x from its width.
        _rHelpers[9] = new Rect(-5, _iHeight - 90, _iWidth + 10, 90);

        // Question panel, 440×1000, ending 100 above the bottom. [5], [18], [19], [20] and [37]
        // are computed from it, so it must be assigned before them.
        _rHelpers[10] = new Rect(25, _iHeight - 1100, 440, 1000);
        _rHelpers[5] = new Rect(_rHelpers[10].xMax + 35, _rHelpers[10].y - 15, 200, 90);

        // Larger feedback/justification panel in the lower right. [21] and [30] take their width
        // from it.
        _rHelpers[11] = new Rect(_iWidth - 700, _iHeight - 650, 650, 550);
        // Restart button, local to the bottom bar and right-aligned: with a GUI width of 1920, x =
        // 1930 - 418 = 1512.
        _rHelpers[12] = new Rect(_rHelpers[9].width - 408 - 10, 0, 408, 91);

        _rHelpers[13] = new Rect(-5, -5, _iWidth + 10, _iHeight + 10);

        _rHelpers[16] = new Rect(0, 0, _iWidth, _iHeight);
        _rHelpers[17] = new Rect(_iWidth - 300 - 30, _iHeight - 224, 300, 120);
        // [18] to [20] are local to the question panel group: the text area below a 120-unit title
        // with a 15-unit margin (here 410×865), the 374-unit portrait near the bottom, and the
        // close button in the top-right corner.
        _rHelpers[18] = new Rect(15, 120, _rHelpers[10].width - 30, _rHelpers[10].height - 120 - 15);
        _rHelpers[19] = new Rect(30, _rHelpers[10].height - 395, 374, 374);
        _rHelpers[20] = new Rect(_rHelpers[10].width - 94, 30, 44.8f, 44.8f);
        _rHelpers[21] = new Rect(50, 250, _rHelpers[11].width - 100, 250);

        // Validate and erase buttons, local to the bottom bar. Erase sits just to the left of
        // validate.
        _rHelpers[22] = new Rect(_rHelpers[9].width - 278 - 10, 0, 278, 91);
        _rHelpers[23] = new Rect(_rHelpers[9].width - 588, 0, 286, 91);

        // Verdict line and explanation text, local to the feedback panel [11].
        _rHelpers[24] = new Rect(20, 35, 420, 60);
        _rHelpers[25] = new Rect(20, 100, 600, 240);

        // Question, security-rule and camera buttons along the left of the bottom bar, in
        // bar-local coordinates.
        _rHelpers[26] = new Rect(30, 5, 290, 80);
        _rHelpers[27] = new Rect(360, 5, 470, 80);
        _rHelpers[36] = new Rect(860, 5, 270, 80);

        // Continue button, also drawn inside the bottom bar group. It is used both for the
        // start/intro screens and after a correct answer.
        _rHelpers[28] = new Rect(_iWidth - 340 - 10, 0, 340, 92);

        // Smaller answer-entry panel. [30], [34] and [35] are local to it (text field and the
        // VRAI/FAUX radio buttons).
        _rHelpers[29] = new Rect(_iWidth - 700, _iHeight - 400, 650, 300);
        _rHelpers[30] = new Rect(50, 125, _rHelpers[11].width - 100, 70);
        _rHelpers[33] = new Rect(_rHelpers[29].width - 300, _rHelpers[29].height - 64 - 15, 260, 64);
        _rHelpers[34] = new Rect(50, 125, 200, 70);
        _rHelpers[35] = new Rect(300, 125, 200, 70);

        // Full-screen rectangles: [31] holds the start text and the loading label, and [50] holds
        // the start background with the same 5-unit overflow as the bars.
        _rHelpers[31] = new Rect(0, 0, _iWidth, _iHeight);
        _rHelpers[50] = new Rect(-5, -5, _iWidth + 10, _iHeight + 10);

        // Security-rules panel, to the right of and bottom-aligned with the question panel: x =
        // 465 + 40 = 505, y = (H - 100) - 600. [38] and [39] are local to it.
        _rHelpers[37] = new Rect(_rHelpers[10].xMax + 40, _rHelpers[10].yMax - 600, 600, 600);
        _rHelpers[38] = new Rect(15, 120, _rHelpers[37].width - 30, _rHelpers[37].height - 120 - 15);
        _rHelpers[39] = new Rect(_rHelpers[37].width - 94, 30, 44.8f, 44.8f);

        // Screenshot
        float _fScreenshotHeight = _iHeight - _rHelpers[0].height - _rHelpers[9].height;
        // Height is the GUI height minus the zero-height top helper and the 90-high bottom bar,
        // and width is 1.9387 times that. With a height of 1080: 990 high and about 1919.3 wide.
        float _fScreenshotWidth = 1.9387f * _fScreenshotHeight;

        _rScreenshot = new Rect[2];

        // Both screenshots are the same size and top-aligned at -5, but [0] is shifted 50 right
        // and [1] 50 left of right-alignment. With a width of 1920, x is about 50.7 and -49.3
        // respectively.
        _rScreenshot[0] = new Rect(_iWidth + 50 - _fScreenshotWidth, _rHelpers[0].yMax, _fScreenshotWidth, _fScreenshotHeight);
        _rScreenshot[1] = new Rect(_iWidth - _fScreenshotWidth - 50f, _rHelpers[0].yMax, _fScreenshotWidth, _fScreenshotHeight);

        _rScreenshotHelpers = new Rect[2];
        // Overlay rectangles given as fractions of their screenshot's size. They are drawn inside
        // a group opened on that screenshot, so they are local to it and scale with it.
        _rScreenshotHelpers[0] = new Rect(0.3563f * _rScreenshot[0].width, 0.3306f * _rScreenshot[0].height, 0.6021f * _rScreenshot[0].width, 0.3592f * _rScreenshot[0].height);
        _rScreenshotHelpers[1] = new Rect(0.4158f * _rScreenshot[1].width, 0.1949f * _rScreenshot[1].height, 0.5747f * _rScreenshot[1].width, 0.6857f * _rScreenshot[1].height);
    }


    private void OnGUI()
    {
        // Paired with FixGUIEnd at the end. OnGUI has no early return, so both run on every pass.
        _guiManager.FixGUIStart();
        GUI.skin = m_guiSkin;

        // Three mutually exclusive screens: start first, then intro, then the exercise. Only the
        // continue buttons at the end of OnGUI move from one to the next.
        if (_bShowStart)
        {
            GUI.DrawTexture(_rHelpers[50], m_txt2Background, ScaleMode.StretchToFill);
            GUI.Label(_rHelpers[31], "<size=100>EXERCICE 5 :</size>   \n\n<size=70><i>Résoudre les contraintes liées à la capacité et à la sécurité de la tribune</i></size>", "intro");
        }
        else if (_bShowIntro)
        {
            GUI.DrawTexture(_rHelpers[16], m_txt2BackgroundScreenshot, ScaleMode.ScaleAndCrop);
            GUI.Label(_rHelpers[16], "La tribune doit accueillir 700 spectateurs tout en respectant les normes de sécurité pour une évacuation rapide.", "intro");
        }
        else
        {
            /// Background layout
            GUI.DrawTexture(_rHelpers[13], m_txt2Gray, ScaleMode.StretchToFill);

            /// Screenshot
            GUI.DrawTexture(_rScreenshot[_iSelectedScreenshot], m_txt2Screenshot[_iSelectedScreenshot], ScaleMode.StretchToFill);

            if (_bShowQuestion)
            {
                // The group makes the overlay coordinates relative to the current screenshot, so
                // switching cameras moves the overlay with it.
                GUI.BeginGroup(_rScreenshot[_iSelectedScreenshot]);
                GUI.DrawTexture(_rScreenshotHelpers[_iSelectedScreenshot], m_txt2ScreenshotHelper[_iSelectedScreenshot]);
                GUI.EndGroup();
            }

            // Drawn at every question level while the flag is set. Only level 0 offers the
            // bottom-bar toggle, and continuing from level 0 clears the flag.
            if (_bShowSecurityRules)
            {
                GUI.Box(_rHelpers[37], "Règles de sécurité", "question_border");

                GUI.BeginGroup(_rHelpers[37]);
                GUI.Label(_rHelpers[38], "Afin de permettre l'évacuation en cas d'urgence, la tribune doit comporter des allées pour circuler facilement : une allée de 2 mètres de large à chaque extrémité de la tribune ainsi que 2 allées centrales de 2 mètres de largeur.", "question_container");
                if (GUI.Button(_rHelpers[39], m_txt2CloseButton, "flat"))
                {
                    _bShowSecurityRules = false;
                }
                GUI.EndGroup();
            }

            // Each level repeats the same three-phase layout: question panel, then answer entry,
            // justification, or feedback depending on the phase flags.
            if (_iMenuLevel == 0)
            {
                if (_bShowQuestion)
                {
                    GUI.Box(_rHelpers[10], "Question  9/14", "question_border");

                    GUI.BeginGroup(_rHelpers[10]);
                    GUI.Label(_rHelpers[18], _strQuestion1, "question_container");
                    // The portrait is drawn before the feedback branch below changes
                    // m_txt2Character, so the new expression appears from the next GUI pass on.
                    GUI.Label(_rHelpers[19], m_txt2Character, "flat");
                    if (GUI.Button(_rHelpers[20], m_txt2CloseButton, "flat"))
                    {
                        // Closing is refused while the next scene loads, like the other panel
                        // toggles.
                        if (!_bIsLoadingNextScene) { _bShowQuestion = false; }
                    }
                    GUI.EndGroup();                    

                    if (!_bGotAnswered)
                    {
                        GUI.BeginGroup(_rHelpers[29], "Le nombre de spectateurs dans une rangée est de :", "feedback_container");
                        // GUI.TextField returns the edited text on every event, so the result must
                        // be stored back each pass or typing is lost.
                        _strAnswerSeats = GUI.TextField(_rHelpers[30], _strAnswerSeats, "answer_edited");
                        GUI.EndGroup();
                    }
                    else if (!_bGotExplained)
                    {
                        GUI.BeginGroup(_rHelpers[11], "Le nombre indiqué de spectateurs dans une rangée : " + _strAnswerSeats + "\n\n\nJustifier ce choix : \n", "feedback_container");
                        // Names the justification field with the placeholder text, so the GUI
                        // manager can find it by that name.
                        GUI.SetNextControlName(_strAnswerNonEdited);
	                    _strAnswer = GUI.TextField(_rHelpers[21], _strAnswer, _strStyleAnswer);
                        // Both the answer and its style are passed by ref, so after this call they
                        // may hold different values from what the field returned.
                        _guiManager.ClearAnswerIfFocused(ref _strAnswer, _strAnswerNonEdited, ref _strStyleAnswer);
                        GUI.EndGroup();
                    }
                    else
                    {
                        GUI.BeginGroup(_rHelpers[11], "", "feedback_container");

                        // Reparsed on every pass. int.TryParse accepts surrounding whitespace, so
                        // " 65 " gives 65, while "65.0" or letters fail and leave 0, which then
                        // takes the wrong-answer branch.
                        int.TryParse(_strAnswerSeats, out _iAnswerSeats);

                        // Expected value from the feedback text: a 60 m stand minus four 2 m
                        // aisles is 52 m, and 52 / 0.8 = 65 seats.
                        if (_iAnswerSeats == 65)
                        {
                            m_txt2Character = m_txt2CharacterPositive;

                            GUI.Label(_rHelpers[24], "BRAVO !", "good_answer");
                            GUI.Label(_rHelpers[25], "La longueur est celle de la tribune 52 m (60 m moins 4 allées de 2 m) et la largeur d’un siège de 0,8 m.\nI y a donc 52 : 0,8 = 65 sièges.", "feedback");
                        }
                        else
                        {
                            m_txt2Character = m_txt2CharacterNegative;

                            GUI.Label(_rHelpers[24], "Eh non…", "bad_answer");
                            GUI.Label(_rHelpers[25], "La distance totale à considérer est la longueur de la tribune moins la longueur de toutes les allées.", "feedback");
                        }

                        GUI.EndGroup();
                    }

                }
            }
            else if (_iMenuLevel == 1)
            {
                if (_bShowQuestion)
                {
                    GUI.Box(_rHelpers[10], "Question 10/14", "question_border");

                    GUI.BeginGroup(_rHelpers[10]);
                    GUI.Label(_rHelpers[18], _strQuestion2, "question_container");
                    GUI.Label(_rHelpers[19], m_txt2Character, "flat");
                    if (GUI.Button(_rHelpers[20], m_txt2CloseButton, "flat"))
                    {
                        if (!_bIsLoadingNextScene) { _bShowQuestion = false; }
                    }
                    GUI.EndGroup();

                    if (!_bGotAnswered)
                    {
                        GUI.BeginGroup(_rHelpers[29], "Le nombre de rangées de spectateurs est de :", "feedback_container");
                        _strAnswerRows = GUI.TextField(_rHelpers[30], _strAnswerRows, "answer_edited");
                        GUI.EndGroup();
                    }
                    else if (!_bGotExplained)
                    {
                        GUI.BeginGroup(_rHelpers[11], "Le nombre indiqué de rangées de spectateurs : " + _strAnswerRows + ".\n\n\nJustifier ce choix : \n", "feedback_container");
                        GUI.SetNextControlName(_strAnswerNonEdited);
                        _strAnswer = GUI.TextField(_rHelpers[21], _strAnswer, _strStyleAnswer);
                        _guiManager.ClearAnswerIfFocused(ref _strAnswer, _strAnswerNonEdited, ref _strStyleAnswer);
                        GUI.EndGroup();
                    }
                    else
                    {
                        GUI.BeginGroup(_rHelpers[11], "", "feedback_container");

                        int.TryParse(_strAnswerRows, out _iAnswerRows);

                        // Expected value: an 11 m width with 1 m per row gives 11 rows.
                        if (_iAnswerRows == 11)
                        {
                            m_txt2Character = m_txt2CharacterPositive;

                            GUI.Label(_rHelpers[24], "BRAVO !", "good_answer");
                            GUI.Label(_rHelpers[25], "La distance à considérer est la largeur de la tribune : 11 m et la distance entre 2 rangées est de 1 m.\nIl y a donc 11 : 1 = 11 rangées de spectateurs.", "feedback");
                        }
                        else
                        {
                            m_txt2Character = m_txt2CharacterNegative;

                            GUI.Label(_rHelpers[24], "ERREUR…", "bad_answer");
                            GUI.Label(_rHelpers[25], "La distance à considérer est la largeur de la tribune.", "feedback");
                        }

                        GUI.EndGroup();
                    }

                }
            }
            else if (_iMenuLevel == 2)
            {
                if (_bShowQuestion)
                {
                    GUI.Box(_rHelpers[10], "Question 11/14", "question_border");

                    GUI.BeginGroup(_rHelpers[10]);
                    GUI.Label(_rHelpers[18], _strQuestion3, "question_container");
                    GUI.Label(_rHelpers[19], m_txt2Character, "flat");
                    if (GUI.Button(_rHelpers[20], m_txt2CloseButton, "flat"))
                    {
                        if (!_bIsLoadingNextScene) { _bShowQuestion = false; }
                    }
                    GUI.EndGroup();

                    if (!_bGotAnswered)
                    {
                        GUI.BeginGroup(_rHelpers[29], "La tribune peut accueillir un minimum de 700 spectateurs.", "feedback_container");

                        // Hand-made radio pair: each button shows the "on" image when
                        // _iAnswerCapacity equals its value, and clicking selects that value.
                        if (GUI.Button(_rHelpers[34], new GUIContent("  VRAI", _iAnswerCapacity == 0 ? m_2txtRadioOn : m_2txtRadioOff), "radio_button"))
                        {
                            if (_iAnswerCapacity != 0)
                            {
                                _iAnswerCapacity = 0;
                            }
                        }

                        if (GUI.Button(_rHelpers[35], new GUIContent("  FAUX", _iAnswerCapacity == 1 ? m_2txtRadioOn : m_2txtRadioOff), "radio_button"))
                        {
                            if (_iAnswerCapacity != 1)
                            {
                                _iAnswerCapacity = 1;
                            }
                        }

                        GUI.EndGroup();
                    }
                    else if (!_bGotExplained)
                    {
                        // By this phase validation has required a choice, so the value is 0 or 1
                        // and the header shows VRAI or FAUX accordingly.
                        GUI.BeginGroup(_rHelpers[11], "Réponse indiquée : " + ((_iAnswerCapacity == 0) ? "VRAI" : "FAUX") + ".\n\n\n\nJustifier ce choix : \n", "feedback_container");
                        GUI.SetNextControlName(_strAnswerNonEdited);
                        _strAnswer = GUI.TextField(_rHelpers[21], _strAnswer, _strStyleAnswer);
                        _guiManager.ClearAnswerIfFocused(ref _strAnswer, _strAnswerNonEdited, ref _strStyleAnswer);
                        GUI.EndGroup();
                    }
                    else
                    {
                        GUI.BeginGroup(_rHelpers[11], "", "feedback_container");

                        // VRAI is correct: 11 rows × 65 seats = 715, which is at least 700.
                        if (_iAnswerCapacity == 0)
                        {
                            m_txt2Character = m_txt2CharacterPositive;

                            GUI.Label(_rHelpers[24], "BRAVO !", "good_answer");
                            GUI.Label(_rHelpers[25], "La tribune peut contenir 11 rangées de 65 sièges, 11 x 65 = <b>715</b> sièges au total.", "feedback");
                        }
                        else if (_iAnswerCapacity == 1)
                        {
                            m_txt2Character = m_txt2CharacterNegative;

                            GUI.Label(_rHelpers[24], "Eh non...", "bad_answer");
                            GUI.Label(_rHelpers[25], "Combien la tribune peut-elle contenir de rangées de spectateurs ? Combien de spectateurs par rangée ?", "feedback");
                        }

                        GUI.EndGroup();
                    }
                }
            }
        }

        // Top bar
        GUI.DrawTexture(_rHelpers[2], m_txt2GreenHorizontal, ScaleMode.StretchToFill);
        // Top-bar group; [6], [7] and [8] are local to it.
        GUI.BeginGroup(_rHelpers[2]);

        if (!_bShowIntro && !_bShowStart)
        {
            GUI.Label(_rHelpers[6], _strTitle, "title");
        }
        GUI.Label(_rHelpers[7], "Progression", "top_button");
        // The grid's return value is discarded, so clicking a dot never changes the progression
        // level.
        GUI.SelectionGrid(_rHelpers[8], _iCurrentProgressionLevel, _progressionDots, _progressionDots.Length, "flat");

        GUI.EndGroup();

        // Bottom bar
        GUI.DrawTexture(_rHelpers[9], m_txt2GreenHorizontal, ScaleMode.StretchToFill);
        // This group stays open until after the start/intro continue buttons, which are therefore
        // also in bottom-bar coordinates.
        GUI.BeginGroup(_rHelpers[9]);

        if (!_bShowIntro && !_bShowStart)
        {
            // Hiding the question panel also hides every validate, continue and restart button
            // below, because each of them is inside an _bShowQuestion check.
            if (GUI.Button(_rHelpers[26], new GUIContent("  Question", m_txt2WhiteCircle), "left_button"))
            {
                if (!_bIsLoadingNextScene) { _bShowQuestion = !_bShowQuestion; }
            }

            if (_iMenuLevel == 0)
            {
                if (GUI.Button(_rHelpers[27], new GUIContent("  Règle de Sécurité", m_txt2WhiteCircle), "left_button"))
                {
                    if (!_bIsLoadingNextScene) { _bShowSecurityRules = !_bShowSecurityRules; }
                }
            }

            // Cycles through the screenshots and wraps to 0 after the last; with two textures it
            // goes 0, 1, 0.
            if (GUI.Button(_rHelpers[36], new GUIContent("  Camera", m_txt2CameraIcon), "left_button"))
            {
                if (!_bIsLoadingNextScene)
                {
                    if (_iSelectedScreenshot < m_txt2Screenshot.Length - 1)
                    {
                        _iSelectedScreenshot++;
                    }
                    else
                    {
                        _iSelectedScreenshot = 0;
                    }
                }
            }

            if (_iMenuLevel == 0)
            {
                if (_bShowQuestion)
                {
                    if (!_bGotAnswered)
                    {
                        // Validate only appears once something has been typed.
                        if (_strAnswerSeats.Length > 0)
                        {
                            if (GUI.Button(_rHelpers[22], string.Empty, "button_valider"))
                            {
                                _bGotAnswered = true;
                                _guiManager.ResetFocus();
                                // Resets the justification to the placeholder before its phase
                                // starts, so that phase's validate button stays hidden until the
                                // text is edited.
                                _strAnswer = _strAnswerNonEdited;
                            }
                        }
                    }
                    else if (!_bGotExplained)
                    {
                        // Validate and erase both appear only once the justification is non-empty
                        // and differs from the placeholder.
                        if (_strAnswer.Length > 0 && _strAnswer != _strAnswerNonEdited)
                        {

                            if (GUI.Button(_rHelpers[22], string.Empty, "button_valider") && _strAnswer.Length != 0)
                            {
                                _bGotExplained = true;
                                _guiManager.ResetFocus();
                            }

                            if (GUI.Button(_rHelpers[23], string.Empty, "button_effacer"))
                            {
                                _bGotExplained = false;
                                _strAnswer = _strAnswerNonEdited;
                                _guiManager.ResetFocus();
                            }
                        }
                    }
                    else if (_iAnswerSeats == 65)
                    {
                        // _iAnswerSeats was parsed by the feedback drawing earlier in this same
                        // pass, so this check matches the verdict shown.
                        if (GUI.Button(_rHelpers[28], string.Empty, "button_continuer"))
                        {
			                // Records the question text and the justification under (5, 1); the
			                // later levels use (5, 2) and (5, 3).
			                _guiManager.RegisterQuestion(5, 1, ref _strQuestion1);
                            _guiManager.RegisterAnswer(5, 1, ref _strAnswer);
                            _guiManager.ResetFocus();
                            _bGotAnswered       = false;
                            _bGotExplained      = false;
                            _strAnswer          = _strAnswerNonEdited;
                            m_txt2Character     = m_txt2CharacterQuestion;
                            _bShowSecurityRules = false;
                            // Level 1 starts on the second screenshot with the rules panel closed,
                            // and its bottom bar has no rules toggle.
                            _iSelectedScreenshot= 1;
                            _iMenuLevel         = 1;
                        }
                    }
                    else
                    {
                        // Restart still records the attempt, then returns to answer entry on the
                        // same level with the input and parsed value cleared.
                        if (GUI.Button(_rHelpers[12], string.Empty, "button_recommencer"))
                        {
			                _guiManager.RegisterQuestion(5, 1, ref _strQuestion1);
                            _guiManager.RegisterAnswer(5, 1, ref _strAnswer);
                            m_txt2Character = m_txt2CharacterQuestion;
                            _bGotAnswered   = false;
                            _bGotExplained  = false;
                            _strAnswer      = _strAnswerNonEdited;
                            _guiManager.ResetFocus();
                            _strAnswerSeats = string.Empty;
                            _iAnswerSeats   = 0;
                        }
                    }
                }
            }
            else if (_iMenuLevel == 1)
            {
                if (_bShowQuestion)
                {
                    if (!_bGotAnswered)
                    {
                        if (_strAnswerRows.Length > 0)
                        {
                            if (GUI.Button(_rHelpers[22], string.Empty, "button_valider"))
                            {
                                _bGotAnswered = true;
                                _guiManager.ResetFocus();
                            }
                        }
                    }
                    else if (!_bGotExplained)
                    {
                        if (_strAnswer.Length > 0 && _strAnswer != _strAnswerNonEdited)
                        {

                            if (GUI.Button(_rHelpers[22], string.Empty, "button_valider") && _strAnswer.Length != 0)
                            {
                                _bGotExplained = true;
                                _guiManager.ResetFocus();
                            }

                            if (GUI.Button(_rHelpers[23], string.Empty, "button_effacer"))
                            {
                                _bGotExplained  = false;
                                _strAnswer      = _strAnswerNonEdited;
                                _guiManager.ResetFocus();
                            }
                        }
                    }
                    else if (_iAnswerRows == 11)
                    {
                        if (GUI.Button(_rHelpers[28], string.Empty, "button_continuer"))
                        {
			                _guiManager.RegisterQuestion(5, 2, ref _strQuestion2);
                            _guiManager.RegisterAnswer(5, 2, ref _strAnswer);
                            _guiManager.ResetFocus();
                            _bGotAnswered   = false;
                            _bGotExplained  = false;
                            // Left empty here; level 2's validate sets the placeholder before its
                            // justification phase starts.
                            _strAnswer      = string.Empty;
                            m_txt2Character = m_txt2CharacterQuestion;
                            _iMenuLevel     = 2;
                        }
                    }
                    else
                    {
                        if (GUI.Button(_rHelpers[12], string.Empty, "button_recommencer"))
                        {
			                _guiManager.RegisterQuestion(5, 2, ref _strQuestion2);
                            _guiManager.RegisterAnswer(5, 2, ref _strAnswer);
                            _guiManager.ResetFocus();
                            m_txt2Character = m_txt2CharacterQuestion;
                            _bGotAnswered       = false;
                            _bGotExplained      = false;
                            _strAnswer          = _strAnswerNonEdited;
                            _guiManager.ResetFocus();
                            _strAnswerRows      = string.Empty;
                            _iAnswerRows        = 0;
                        }
                    }
                }
            }
            else if (_iMenuLevel == 2)
            {
                if (_bShowQuestion)
                {
                    if (!_bGotAnswered)
                    {
                        // Requires a radio choice; -1 means none has been made.
                        if (_iAnswerCapacity >= 0)
                        {
                            if (GUI.Button(_rHelpers[22], string.Empty, "button_valider"))
                            {
                                _bGotAnswered = true;
                                _strAnswer = _strAnswerNonEdited;
                                _guiManager.ResetFocus();
                            }
                        }
                    }
                    else if (!_bGotExplained)
                    {
                        if (_strAnswer.Length > 0 && _strAnswer != _strAnswerNonEdited)
                        {

                            if (GUI.Button(_rHelpers[22], string.Empty, "button_valider") && _strAnswer.Length != 0)
                            {
                                _bGotExplained = true;
                                _guiManager.ResetFocus();
                            }

                            if (GUI.Button(_rHelpers[23], string.Empty, "button_effacer"))
                            {
                                _bGotExplained = false;
                                _strAnswer = _strAnswerNonEdited;
                                _guiManager.ResetFocus();
                            }
                        }
                    }
                    else if (_iAnswerCapacity == 0)
                    {
                        // Only one load can be started: the button disappears once the flag is
                        // set.
                        if (!_bIsLoadingNextScene)
                        {
                            if (GUI.Button(_rHelpers[28], string.Empty, "button_continuer"))
                            {
								_guiManager.RegisterQuestion(5, 3, ref _strQuestion3);
								_guiManager.RegisterAnswer(5, 3, ref _strAnswer);
                                // Set before LoadLevel so that the loading label shows and the
                                // other buttons are locked from the next pass on.
                                _bIsLoadingNextScene = true;
                                _gameManager.LoadLevel("Conclusion");
                            }
                        }
                    }
                    else if (_iAnswerCapacity == 1)
                    {
                        if (GUI.Button(_rHelpers[12], string.Empty, "button_recommencer"))
                        {
                            _guiManager.RegisterQuestion(5, 3, ref _strQuestion3);
							_guiManager.RegisterAnswer(5, 3, ref _strAnswer);
                            m_txt2Character  = m_txt2CharacterQuestion;
                            _bGotAnswered   = false;
                            _bGotExplained  = false;
                            _strAnswer      = _strAnswerNonEdited;
                            _guiManager.ResetFocus();
                            // Clears the radio choice, which also hides validate again until a new
                            // choice is made.
                            _iAnswerCapacity = -1;
                        }
                    }
                }
            }
        }

        // Screen transitions: the start screen leads to the intro, and the intro leads to the
        // exercise, each with the continue button in the bottom bar.
        if (_bShowStart)
        {
            if (GUI.Button(_rHelpers[28], string.Empty, "button_continuer"))
            {
                _bShowStart = false;
                _bShowIntro = true;
            }
        }
        else if (_bShowIntro)
        {
            if (GUI.Button(_rHelpers[28], string.Empty, "button_continuer"))
            {
                _bShowIntro = false;
            }
        }
            
        GUI.EndGroup();

        // Drawn after every other control, so the loading text appears on top of the whole
        // interface.
        if (_bIsLoadingNextScene)
        {
            GUI.Label(_rHelpers[31], "<size=70><b><i>chargement ...</i></b></size>", "intro");
        }

        _guiManager.FixGUIEnd();
    }
}
