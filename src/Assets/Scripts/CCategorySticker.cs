using UnityEngine;

[System.Serializable]
public class CCategorySticker
{
	[SerializeField]
	private int _iIndex;
	[SerializeField]
	private string _strLabel = string.Empty;
	[SerializeField]
	private Rect _rPosition;
	[SerializeField]
	private Rect _rTitlePosition;
	[SerializeField]
	private bool _bIsCorrect;
	private bool _bIsMarked;
	private bool _bToAssign;
	private int _iAssignedItems;
	[SerializeField]
	private Texture2D _txt2Plus;

	//	returns the unique index of the category
	public int GetIndex(){return _iIndex;}
	//	returns if user is marked this category
	public bool IsMarked(){return _bIsMarked;}
	//	marks/unmarks the current category
	public void SetMark(bool a_bValue){_bIsMarked = a_bValue;}
	//	this category is a correct answer
	public bool IsCorrect(){return _bIsCorrect;}
	//	the answer is correct and user has marked it
	public bool IsMarkedAndCorrect(){return (_bIsCorrect && _bIsMarked);}
	//	returns the position of this category in the asssignment mode
	public Rect GetTitlePosition(){return _rTitlePosition;}
	//	true if user is ready to assign stickers to this category
	public bool IsReadyToAssign (){return _bToAssign;}

	//	returns the index of the assignment to use it as vertical screen layout
	public int GetAssignmentIndex(){return _iAssignedItems;}
	//	increases the index by one
	public void IncreaseAssignmentIndex(){++_iAssignedItems;}

	public void RenderForSelection()
	{
		if (GUI.Button(_rPosition, _strLabel, (_bIsMarked == true ? "category_marked" : "category_unmarked")))
			_bIsMarked = (_bIsMarked == true ? false : true);
	}

	public void Render(bool a_bCheckAssignation)
	{
		//	check if assignment is activated
		if (a_bCheckAssignation == true && _rTitlePosition.Contains(Event.current.mousePosition))
		{
			//	enable assignment indicator
			GUI.Label(_rTitlePosition, _strLabel, "category_ghost");
			GUI.Label(_rTitlePosition, _txt2Plus, "category_plus");
			_bToAssign = true;
		}
		else	//	normal assignment indicator
		{
			GUI.Label(_rTitlePosition, _strLabel, "category_unmarked");
			_bToAssign = false;
		}
	}
}
