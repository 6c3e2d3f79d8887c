using UnityEngine;

/**
 * @file CGUIManager.cs
 * @brief Gestion des affichages d'interface
 */

public class CGUIManager : MonoBehaviour 
{

	private CGameManager _gameManager;
	private CTextCaptureManager _TextCapture;
	
	//GUI
	[SerializeField]
	private GUISkin m_guiSkin;

	//GUI fix
	private Vector3 _v3Scale;
	private Vector3 _v3Scale2;
	private Vector3 _v3Translate = Vector3.zero;
	private Matrix4x4 _m4guiMatrix;
	private Matrix4x4 _m4guiMatrix2;
	private float _fDeviceScale;
	private Rect _rHelper;
	
	//screen dimension
	private int _iGUIwidth;
	private int _iGUIheight;
	
	//Gizmo management
	private bool _bShowNodes = true;
	
	public bool _bShowGUI = true;
	
	//accesseurs publics
	
	public int GetGUIWidth()
	{
		return _iGUIwidth;	
	}
	
	public int GetGUIHeight()
	{
		return _iGUIheight;	
	}
	
	public GUISkin GetGUISkin()
	{
		return m_guiSkin;	
	}
	
	public void SetShowNodes(bool a_bValue)
	{
		_bShowNodes = a_bValue;	
	}
	
	public bool IsShowingNodes()
	{
		return _bShowNodes;	
	}
	
	public void FixGUIStart()
	{
		_m4guiMatrix = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS(_v3Translate, Quaternion.identity, _v3Scale);
	}
	
	public void FixGUIEnd()
	{
		GUI.matrix = _m4guiMatrix;
	}
	
	public Rect FixRect(Rect a_rect) 
	{
		_rHelper.Set(_fDeviceScale*a_rect.x,_fDeviceScale*a_rect.y,_fDeviceScale*a_rect.width,_fDeviceScale*a_rect.height);
		return _rHelper;	
	}
	
	public Rect FixBackground(float a_fFactor)
	{
		float f = _iGUIheight * Mathf.Pow(_iGUIwidth,-1);
		if(f <= a_fFactor)
			return new Rect (-5,0,_iGUIwidth+10,_iGUIwidth*a_fFactor);
		else
			return new Rect (0,0,_iGUIheight/a_fFactor,_iGUIheight);
	}
	
	private void Awake()
	{
		int _width = 1920; // GUI width that was used for original designs (aspect ration #1:2, smaller value and the device will get bigger)
		int _height = 1280; // GUI height that was used for original designs (aspect ration #2:3, smaller value and the device will get bigger)
		
		DontDestroyOnLoad(this);
		
		if(Screen.width * Mathf.Pow(Screen.height,-1) < 1.5)
		{
			_fDeviceScale = Screen.width * Mathf.Pow(_width,-1);
			_iGUIwidth = _width;
			_iGUIheight = (int)(_width * (Screen.height * Mathf.Pow(Screen.width,-1)));
		}	
		else
		{
			_fDeviceScale = Screen.height * Mathf.Pow(_height,-1);
			_iGUIwidth = (int)(_height * (Screen.width * Mathf.Pow(Screen.height,-1)));
			_iGUIheight = _height;
		}
		_v3Scale.x = _fDeviceScale;
		_v3Scale.y = _fDeviceScale;
		_v3Scale.z = 1.0f;
	}
	
	/**
	 * @brief Récupeation des références
	 * 
	 * initialise les variables de références (obligatoire si les éléments sont instanciés, sinon utiliser Awake)
	 **/
	private void Start ()
	{
		//récupérer les références
		_gameManager = GameObject.Find("_game_manager").GetComponent< CGameManager>();
		_TextCapture = new CTextCaptureManager(ref _gameManager);
	}
	/**
	* @Brief : Conversion de coordonnees ecran en coordonnees espace
	* @Param : 2dscreenspace 
 	**/
	public Vector2 ScreenToSpace(Vector2 a_v2position)
	{
		a_v2position.y = Screen.height - a_v2position.y; // Fixing Screenspace to Spacescreen
		return(a_v2position);
	}
	
	public float FixSpeed(float a_fSpeed)
	{
		a_fSpeed *= Mathf.Pow(_fDeviceScale,-1);	
		return a_fSpeed;
	}
	
	public void RegisterQuestion (int a_iExercise, int a_iQuestion, ref string a_rstrQuestion)
	{
		_TextCapture.RegisterQuestion(a_iExercise-1,a_iQuestion-1,ref a_rstrQuestion);
	}
	public void RegisterAnswer (int a_iExercise, int a_iQuestion, ref string a_rstrAnswer)
	{
		_TextCapture.RegisterAnswer(a_iExercise-1,a_iQuestion-1,ref a_rstrAnswer);
	}
	public string GetQuestion (int a_iExercise, int a_iQuestion)
	{
		return (_TextCapture.GetQuestion(a_iExercise-1,a_iQuestion-1));
	}
	public string GetAnswer(int a_iExercise, int a_iQuestion, int a_iTrial)
	{
		return (_TextCapture.GetAnswer(a_iExercise-1,a_iQuestion-1,a_iTrial-1));
	}
	
	public void SaveAllAnswers()
	{
		_TextCapture.SaveAllAnswers();
	}
	
	public void PrintResults()
	{
		_TextCapture.Print();
	}
	
	public void GetAnswers( ref string[] a_rAnswers )
	{
		_TextCapture.GetAnswers( ref a_rAnswers );
	}
	
	public void ClearAnswerIfFocused(ref string a_rStringAnswer, string a_strDefaultText, ref string a_rstrAnswerStyle)
	{
		//start change answer
		if(Event.current.type == EventType.Repaint)
		{
			if(GUI.GetNameOfFocusedControl() != string.Empty)
			{
				//set focus
				if(GUI.GetNameOfFocusedControl() == a_rStringAnswer && a_rStringAnswer == a_strDefaultText)
				{
					a_rStringAnswer = string.Empty;
					a_rstrAnswerStyle = "answer_edited";	
				}
			}
			else
			{
				if(a_rStringAnswer == string.Empty)
					a_rStringAnswer = a_strDefaultText;
			}
		}
		
		if(a_rStringAnswer == a_strDefaultText)
			a_rstrAnswerStyle = "answer";
	}	
	
	public void CustomTextField(ref string a_strAnswer, ref string a_strAnswerNonEdited, ref string a_strStyleAnswer, ref Rect a_rRect, int a_iAnswer)
	{
		//set unique next control name
		string answerName = "answer"+a_iAnswer;
		GUI.SetNextControlName(answerName);
				
		a_strAnswer = GUI.TextField(a_rRect, a_strAnswer, a_strStyleAnswer);
				
		//custom default text - start
		if(a_strAnswer == string.Empty || a_strAnswer == a_strAnswerNonEdited)
		{
			if(GUI.GetNameOfFocusedControl()!=answerName)
				GUI.Label(a_rRect, a_strAnswerNonEdited,"answer");
			else
				a_strStyleAnswer = "answer_edited";
		}
		else
			a_strStyleAnswer = "answer_edited";
		//custom default text - end
	}
	
	public void ResetFocus()
	{
		GUI.SetNextControlName("reset");
		GUI.FocusControl("reset");
	}
	
}
